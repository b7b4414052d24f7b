using System;
using UnityEngine;

namespace GALMEZA.Game.HelperSystem
{
    /// <summary>
    /// Takes the player's actions that the game reports and passes them to the helper's steps.
    /// </summary>
    public class HelperEventListener
    {
        public event Action<HelperEventType> OnEventReported;

        public void ReportEvent(HelperEventType eventType)
        {
            Debug.Log("[HelperEventListener] -> ReportEvent " + eventType);
            OnEventReported?.Invoke(eventType);
        }
    }
}
