/*
 * Wreck time event under GAME_DELAYED_WRECK, with three cases. An initialized TimeEvent is
 * disposed, deleted and initialized again. Otherwise a new one is built with 0 when PlayerPrefs
 * has no value under the key, and with 90 when it does. A TimeEvent that exists but is not yet
 * initialized is replaced.
 */
using UnityEngine;

namespace GALMEZA.Game.ShipWreck
{
    public class RegularWreckEvent : GameTimeEvent
    {
        public override string EVENT_KEY => "GAME_DELAYED_WRECK";

        public override void Initialize()
        {
            if (this.TimeEvent != null && this.TimeEvent.IsInited)
            {
                TimeEvent.Dispose();
                TimeEvent.Delete();
                TimeEvent.Initialization(false);
            }
            else if(!PlayerPrefs.HasKey(EVENT_KEY))
            {
                this.TimeEvent = new TimeEvent(EVENT_KEY, 0, 60);
                TimeEvent.Initialization(false);
            }
            else
            {
                this.TimeEvent = new TimeEvent(EVENT_KEY, 90, 60);
                TimeEvent.Initialization(false);
            }
        }
    }
}
