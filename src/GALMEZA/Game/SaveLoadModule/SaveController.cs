using System;
using System.Globalization;
using GALMEZA.Portable.Singletons;
using UnityEngine;

namespace GALMEZA.Game.SaveLoadModule
{
    /// <summary>
    /// The save slots: a key store per slot id kept in the data folder, and the save and load events.
    /// </summary>
    public class SaveController : SingletonMonoBehaviour<SaveController>
    {
        private const string SAVE_EXIST_KEY = "SaveExist";

        private static int _globalSaveId;

        public static event Action<int> OnSaveIdChange;
        public static event Action<int> OnSave;
        public static event Action<int> OnLoad;

        private bool _started;

        /// <summary>
        /// The slot in use. The setter stores the id, then raises OnSaveIdChange; once the game
        /// has started, a slot that has a save is loaded.
        /// </summary>
        public static int GlobalSaveId
        {
            get { return _globalSaveId; }
            set
            {
                _globalSaveId = value;
                OnSaveIdChange?.Invoke(value);
                if (HasInstance && Instance._started)
                {
                    Instance.Load(value);
                }
            }
        }

        private void Start()
        {
            _started = true;
            Load(GlobalSaveId);
        }

        public static bool IsSaveExist(int id)
        {
            return HasKey(SAVE_EXIST_KEY, id);
        }

        /// <summary>
        /// Raises OnSave for the slot, then marks that the slot has a save.
        /// </summary>
        public void SaveAll(int id)
        {
            OnSave?.Invoke(id);
            WriteKey(SAVE_EXIST_KEY, true, id);
            Debug.Log($"[SaveController] -> SaveAll {id}");
        }

        private void Load(int id)
        {
            if (!IsSaveExist(id))
            {
                return;
            }
            Debug.Log($"[SaveController] -> Load {id}");
            OnLoad?.Invoke(id);
        }

        private static string SlotKey(string key, int id)
        {
            return $"Save{id}_{key}";
        }

        public static void WriteKey<T>(string key, T value)
        {
            WriteKey(key, value, GlobalSaveId);
        }

        public static void WriteKey<T>(string key, T value, int id)
        {
            string text = value is DateTime time
                ? time.ToString("o", CultureInfo.InvariantCulture)
                : Convert.ToString(value, CultureInfo.InvariantCulture);
            PlayerPrefs.SetString(SlotKey(key, id), text);
        }

        public static string GetKey(string key, int id)
        {
            return GetKey<string>(key, id);
        }

        public static T GetKey<T>(string key)
        {
            return GetKey<T>(key, GlobalSaveId);
        }

        /// <summary>
        /// The stored value, or default when the slot has no such key.
        /// </summary>
        public static T GetKey<T>(string key, int id)
        {
            if (!HasKey(key, id))
            {
                return default(T);
            }
            string text = PlayerPrefs.GetString(SlotKey(key, id));
            if (typeof(T) == typeof(DateTime))
            {
                return (T)(object)DateTime.Parse(text, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
            }
            return (T)Convert.ChangeType(text, typeof(T), CultureInfo.InvariantCulture);
        }

        public static bool HasKey(string key, int id)
        {
            return PlayerPrefs.HasKey(SlotKey(key, id));
        }

        public static void DeleteKey(string key)
        {
            DeleteKey(key, GlobalSaveId);
        }

        public static void DeleteKey(string key, int id)
        {
            PlayerPrefs.DeleteKey(SlotKey(key, id));
        }
    }
}
