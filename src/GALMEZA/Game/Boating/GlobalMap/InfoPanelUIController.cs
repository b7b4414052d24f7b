/*
 * Island details panel on the world map. SetInfo shows the name, the PVP flag and one pooled
 * resource slot per island data entry, and it enables the swim buttons only if the player has a
 * boat. SwimButton starts a path from the map pointer to the island and hides the panel.
 */
using GALMEZA.Game.DataBase;
using GALMEZA.Portable.Pool;
using GALMEZA.Portable.Singletons;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace GALMEZA.Game.Boating.GlobalMap
{
    public class InfoPanelUIController : MonoBehaviour
    {

        public Text NameText;
        public Text PvpText;
        
        public Transform resourcesRoot;
        public GameObject prefab;
        private IslandInfo _info;


        public void SetInfo(IslandInfo info)
        {
            _info = info;
            // UnityEngine.Object converts to bool, so a null info hides the panel. An info with no
            // data shows the panel with the previous texts left in place.
            gameObject.SetActive(info);
            if(info == null || info.IslandDatas.Length==0)
            {
                return;
            }
            NameText.text = info.IslandDatas[0].DisplayName;
            PvpText.text = info.IslandDatas[0].PvpEnabled? "Enabled" : "Disabled";
            // Pooled slots from an earlier island are returned before new ones are spawned, so
            // each opening shows one slot per entry.
            SmartPool.Instance.DespawnAll(resourcesRoot);
            foreach(var i in info.IslandDatas)
            {
                var item = SmartPool.Instance.Spawn(prefab, resourcesRoot, Vector3.one);

                var simple = item.GetComponent<SimpleUISlot>();
                simple.Clear();
                simple.Init(string.Empty, i.Resources.ToSprite(), Color.white);
            }
            var ConnectedToBoat = SingletonMonoBehaviour<BoatManager>.Instance.boatController != null;

            SetSwimButtons(ConnectedToBoat);

            Debug.Log("InfoPanelUIController-> SetInfo");
        }
        public GameObject DriftButton, _swimButton, _swimPanel, _tipPanel;


        public void SwimButton(bool passive)
        {
            Debug.Log("InfoPanelUIController-> SwimButton");
            // The target is the island position shifted by half its size. _info is read here,
            // before SetInfo(null) clears it.
            SingletonMonoBehaviour<PathManager>.Instance.Initialize(SingletonMonoBehaviour<GlobalMapController>.Instance.PointerTransform.position, _info.gameObject.transform.position + _info.size / 2f, passive, _info );
            SetInfo(null);
        }

        public void SetSwimButtons(bool state)
        {
            _swimPanel.SetActive(state);
            _tipPanel.SetActive(!state);
        }

    }
}
