/*
 * Wreck time event under the key FIRST_WRECK. An existing TimeEvent is disposed, deleted and
 * initialized again; otherwise a new one is built with 0 and 60 and initialized with false.
 */
using UnityEngine;

namespace GALMEZA.Game.ShipWreck
{
    public class FirstWreckEvent : GameTimeEvent
    {
        public override string EVENT_KEY => "FIRST_WRECK";

        public override void Initialize()
        {
            if (TimeEvent != null)
            {
                TimeEvent.Dispose();
                TimeEvent.Delete();
                TimeEvent.Initialization(false);
            }
            else
            {
                TimeEvent = new TimeEvent(EVENT_KEY, 0, 60);
                TimeEvent.Initialization(false);
            }
        }
    }
}
