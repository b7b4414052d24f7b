using System;
using GALMEZA.Game.Interact;
using GALMEZA.Game.SaveLoadModule;
using UnityEngine;

namespace GALMEZA.Game.Environment
{
    /// <summary>
    /// Brings a taken drop back after its respawn time. When it comes back is kept per save slot and
    /// handler id, so a drop taken before a restart stays away until then. Without a respawn time the
    /// drop does not come back.
    /// </summary>
    public class RespawnModule : MonoBehaviour
    {
        private const string RESPAWN_KEY = "RESPAWN_TIME";

        [SerializeField] private float _respawnTime;
        [SerializeField] private InstanceSave _instanceSave;

        private int _saveId;

        private InstanceSave InstanceSave
        {
            get
            {
                if (_instanceSave == null)
                {
                    _instanceSave = GetComponent<InstanceSave>();
                }

                if (_instanceSave == null)
                {
                    _instanceSave = gameObject.AddComponent<InstanceSave>();
                }

                return _instanceSave;
            }
        }

        private string Key => RESPAWN_KEY + InstanceSave.HandlerId;

        public void InitializeRespawn(float respawnTime)
        {
            _respawnTime = respawnTime;
        }

        /// <summary>
        /// Called when the drop is taken: remembers when it comes back and waits for it.
        /// </summary>
        public void Save(int saveId)
        {
            if (_respawnTime <= 0)
            {
                return;
            }

            _saveId = saveId;
            SaveController.WriteKey(Key, TimeManager.CurrentDateTime.AddSeconds(_respawnTime), saveId);
            Invoke(nameof(Respawn), _respawnTime);
        }

        /// <summary>
        /// Called at the start: a drop taken earlier stays hidden until its time has come.
        /// </summary>
        public void Load(int saveId)
        {
            if (!SaveController.HasKey(Key, saveId))
            {
                return;
            }

            _saveId = saveId;
            float secondsLeft = (float)(SaveController.GetKey<DateTime>(Key, saveId) - TimeManager.CurrentDateTime).TotalSeconds;
            if (secondsLeft <= 0)
            {
                Respawn();
                return;
            }

            GetComponent<DropBase>().IsPickupAble = false;
            gameObject.SetActive(false);
            Invoke(nameof(Respawn), secondsLeft);
        }

        private void Respawn()
        {
            SaveController.DeleteKey(Key, _saveId);
            gameObject.SetActive(true);
            GetComponent<DropBase>().IsPickupAble = true;
            Debug.Log("[RespawnModule] -> Respawn " + name);
        }
    }
}
