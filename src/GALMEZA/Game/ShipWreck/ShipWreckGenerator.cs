using GALMEZA.Game.Boating.GlobalMap;
using GALMEZA.Game.SaveLoadModule;
using UnityEngine;

namespace GALMEZA.Game.ShipWreck
{
    /// <summary>
    /// One place where a wreck can lie: its island marker on the map, shown while a wreck is there,
    /// and the wreck kept in the save slot.
    /// </summary>
    public class ShipWreckGenerator : MonoBehaviour
    {
        public IslandInfo info;

        private string Key => WreckManager.WRECK_KEY + name;

        /// <summary>
        /// No wreck lies here until one is placed.
        /// </summary>
        public void Initialize()
        {
            info.SetActive(false);
        }

        public void SetActive(bool state)
        {
            Debug.Log($"[ShipWreckGenerator] -> SetActive {name} {state}");
            info.SetActive(state);
        }

        public void Save()
        {
            SaveController.WriteKey(Key, true);
        }

        /// <summary>
        /// Places the saved wreck; false when none was saved here.
        /// </summary>
        public bool Load()
        {
            if (!SaveController.GetKey<bool>(Key))
            {
                return false;
            }
            SetActive(true);
            return true;
        }

        public void Delete()
        {
            SaveController.DeleteKey(Key);
        }
    }
}
