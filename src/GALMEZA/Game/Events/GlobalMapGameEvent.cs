/*
 * A game event whose condition holds until a PlayerPrefs key marks it demoted. Only whether the
 * key exists carries the flag; its stored value is never read.
 */
using UnityEngine;
namespace GALMEZA.Game.Events
{
    public class GlobalMapGameEvent : SimpleGameEvent
    {
        public const string GLOBAL_MAP_KEY = "GLOBAL_MAP_KEY";
        public GameObject[] prefabs;
        public Transform[] locations;
        public bool IsDemoted
        {
            get { return PlayerPrefs.HasKey(GLOBAL_MAP_KEY); }
            set
            {
                if (value)
                {
                    // Any stored value would do, because the getter checks only HasKey; setting
                    // false removes the key to restore the condition.
                    PlayerPrefs.SetString(GLOBAL_MAP_KEY, string.Empty);
                }
                else
                {
                    PlayerPrefs.DeleteKey(GLOBAL_MAP_KEY);
                }
            }
        }
        public override bool InCondition()
        {
            return !IsDemoted;
        }
    }
}
