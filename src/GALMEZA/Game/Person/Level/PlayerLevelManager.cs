/*
 * Tracks player experience and derives a fractional level from an exponential curve, raising
 * events whenever experience is assigned. Gains are scaled by a stored experience rate. A running
 * per-second average of raw gains feeds a per-minute figure. Experience is saved and loaded per
 * save slot id through SafePlayerPrefs.
 */
using UnityEngine;
using System;
using GALMEZA.Portable.Singletons;
using GALMEZA.Game.SaveLoadModule;
using GALMEZA.Patterns;
using GALMEZA.Game.Craft;
using GALMEZA.Game.DataBase;
using System.Collections.Generic;

namespace GALMEZA.Game.Person.Level {
    public class PlayerLevelManager : SingletonMonoBehaviour<PlayerLevelManager> {
        float _experience;
        public static event Action<int> OnPlayerLevelUp = a => { };
        public static event Action<float> OnAddExperience = a => { };
        public const string EXPERIENCE_KEY = "EXPERIENCE";
        public const string EXPERIENCE_RATE_KEY = "EXPERIENCE_RATE_KEY";

        float _experienceRate;
        float _averageTime;
        float _averageValue;

        /// <summary>
        /// Experience needed for a level is 0 up to level 1, then 50·2^(0.2070683·(level−1)) − 50,
        /// so level 2 needs about 7.72.
        /// </summary>
        public static float ExpToLevel(float level) {
            if(level <= 1) {
                return 0;
            }
            return 50 * Mathf.Pow(2, 0.2070683f * (level - 1)) - 50;
        }
        /// <summary>
        /// Counts the whole levels whose threshold is reached, then adds the fraction of the way to
        /// the next level. Example: 3.86 experience passes level 1 (0) but not level 2 (7.72),
        /// giving 1.5.
        /// </summary>
        public float CurrentLevel {
            get {
                float level = 0;
                while(_experience >= ExpToLevel(level + 1)) {
                    level++;
                }
                level += (_experience - ExpToLevel(level)) / (ExpToLevel(level + 1) - ExpToLevel(level));

                return level;
            }
        }

        public float Experience {
            get {
                return _experience;
            }

            set {
                var beforeLevel = CurrentLevel;
                _experience = value;

                var newLevel = CurrentLevel;
                // Compares integer parts, so the event also fires when experience drops below a
                // level, for example on load.
                if((int)newLevel != (int)beforeLevel) {
                    OnPlayerLevelUp.Invoke((int)newLevel);
                }
                OnAddExperience.Invoke(CurrentLevel);
            }
        }

        public float ExperienceRate {
            get {
                // Zero marks the rate as not yet read, so the stored value (default 1) is loaded
                // on first use.
                if(_experienceRate == 0) {
                    _experienceRate = SafePlayerPrefs.GetFloat(EXPERIENCE_RATE_KEY, 1f);
                }
                return _experienceRate;
            }

            set {
                SafePlayerPrefs.SetFloat(EXPERIENCE_RATE_KEY, value);
                _experienceRate = value;
            }
        }

        public void UpdateUI() {
            OnAddExperience.Invoke(CurrentLevel);
        }

        public void AddExperience(int value) {
            Experience += value * ExperienceRate;
            // The average tracks the raw value, not the rate-scaled gain.
            AddAverageExp(value);
        }

        public float GetAverageExpMin() {
            return (_averageValue * 60).Round(0.1f);
        }

        void AddAverageExp(float value) {
            if(_averageTime == 0) {
                _averageTime = Time.time;
                return;
            }
            // The previous per-second average is turned back into a total at the last time, the
            // new value is added, and the sum is divided by the current time. Example: an average
            // of 0.5 at 10 s plus 5 at 20 s gives (5 + 5) / 20 = 0.5.
            _averageValue = (_averageValue * _averageTime + value) / Time.time;
            _averageTime = Time.time;
        }

        public void OnEnable() {
            SaveController.OnSave += Serialize;
            SaveController.OnLoad += Deserialize;
            CraftManager.OnTakeItem += () => { };
            DataBaseManager.OnGetDrop += OnGetDrop;
        }

        private void OnDisable() {
            SaveController.OnSave -= Serialize;
            SaveController.OnLoad -= Deserialize;
            DataBaseManager.OnGetDrop -= OnGetDrop;
        }

        private void OnGetDrop(List<InventoryRecord> list) {
            AddExperience(list.Count);
        }

        void Serialize(int id) {
            SafePlayerPrefs.SetFloat(EXPERIENCE_KEY + id, Experience);
        }

        void Deserialize(int id) {
            // Goes through the Experience setter, so loading fires both experience events.
            Experience = SafePlayerPrefs.GetFloat(EXPERIENCE_KEY + id, 0);
        }

        public float  GetExpToNextLevel(int experience) {
            return (experience - ExpToLevel((int)CurrentLevel)) / (ExpToLevel((int)CurrentLevel + 1) - ExpToLevel((int)CurrentLevel));
        }
    }
}
