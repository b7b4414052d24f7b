/*
 * Links timed wreck events to wreck generators on the global map. When the player starts, every
 * event and generator is initialized, and each time the map becomes active every event checks
 * itself and may call AddEvent or RemoveEvent. Active maps an event key to the generator showing
 * it. Update writes each active event's remaining time on that generator's island pointer. On
 * save, generators found in Active are saved and all others delete their saved state.
 */
using GALMEZA.Game.Boating.GlobalMap;
using GALMEZA.Game.DataBase;
using GALMEZA.Game.Person;
using GALMEZA.Game.UI;
using PG.Portable.Singletons;
using System.Collections.Generic;
using UnityEngine;

namespace GALMEZA.Game.ShipWreck
{
    public class WreckManager : MonoBehaviour
    {
        public ShipWreckGenerator[] Awalible;
        public GameTimeEvent[] AllEvents;
        /// <summary>
        /// The two lengths agree: 3600 seconds equal 60 minutes.
        /// </summary>
        public const int WRECK_SECONDS_LENGTH = 3600;
        public const int WRECK_MINUTES_LENGTH = 60;
        public const string WRECK_KEY = "WRECK_INSTANCE";
        public Dictionary<string, ShipWreckGenerator> Active = new Dictionary<string, ShipWreckGenerator>();

        public void OnEnable()
        {
            GlobalMapController.OnGlobalMapSetActive += ListenSetActive;
            PlayerStats.OnPlayerStart += Initialize;
            SaveLoadModule.SaveController.OnSave += Save;
        }
        private void OnDisable()
        {
            GlobalMapController.OnGlobalMapSetActive -= ListenSetActive;
            PlayerStats.OnPlayerStart -= Initialize;
            SaveLoadModule.SaveController.OnSave -= Save;
        }

        [ContextMenu("Initialize")]
        public void Initialize()
        {
            // Recreates Active if it is null, so the loops and AddEvent can rely on it.
            if (Active == null) { Active = new Dictionary<string, ShipWreckGenerator>(); }
            foreach (var e in AllEvents)
            {
                e.Initialize();
            }
            foreach (var s in Awalible)
            {
                s.Initialize();
            }
            // Runs the same check as opening the map, so events are evaluated right after
            // initialization.
            ListenSetActive(true);
        }

        void ListenSetActive(bool state)
        {
            if (state)
            {
                foreach (var e in AllEvents)
                {
                    e.CheckIsActive(this);
                }
            }
        }
        public void AddEvent(string Key, ShipWreckGenerator gen)
        {
            // Only the first generator for a key is used; repeat calls, such as each map opening
            // during an active event, change nothing. A generator whose Load returns false is
            // switched on directly.
            if (!Active.ContainsKey(Key))
            {
                GlobalMapController.Instance.infoPanel.SetInfo(gen.info);
                GlobalMapController.Instance._LookController.SetFocus(gen.transform.position);
                Debug.Log("SetActive true" + Key);
                if (!gen.Load())
                {
                    gen.SetActive(true);
                }

                Active.Add(Key, gen);
            }
        }
        public void RemoveEvent(string Key)
        {

            if (Active.ContainsKey(Key))
            {
                Debug.LogError("SetActive false" + Key);
                Active[Key].SetActive(false);
                // Clears the pointer title as well, since Update stops writing it once the key is
                // gone.
                Active[Key].info.pointer.SetTitle(null);
                Active.Remove(Key);
            }
        }
        private void Update()
        {
            foreach (var e in AllEvents)
            {
                if (Active.ContainsKey(e.EVENT_KEY))
                {
                    Active[e.EVENT_KEY].info.pointer.SetTitle(e.TimeEvent.SecondsToEndString());
                }
            }
        }

        private void Save(int i)
        {
            foreach (var w in Awalible)
            {
                if (Active.ContainsValue(w))
                {
                    w.Save();
                }
                else
                {
                    w.Delete();
                }
            }
        }
    }
}
