/*
 * Wreck time event under OFFLINE_DELAYED_WRECK. A new TimeEvent gets 24 * 60 (1440) and 60 and is
 * initialized with Notify, while resetting an existing one always passes false.
 */
using UnityEngine;

namespace GALMEZA.Game.ShipWreck
{
    public class OfflineWreckEvent : GameTimeEvent
    {
        public override string EVENT_KEY => "OFFLINE_DELAYED_WRECK";
        public bool Notify;

        public override void Initialize()
        {
            if (this.TimeEvent != null)
            {
                TimeEvent.Dispose();
                TimeEvent.Delete();
                TimeEvent.Initialization(false);
            }
            else
            {
                this.TimeEvent = new TimeEvent(EVENT_KEY, 24 * 60, 60);
                TimeEvent.Initialization(Notify);
            }
        }
    }
}
