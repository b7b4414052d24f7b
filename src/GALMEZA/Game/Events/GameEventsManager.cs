/*
 * While enabled, listens for the global map being shown or hidden and unsubscribes on disable. The
 * handler has an empty body, so the event arrays are only exposed for the inspector.
 */
using System.Collections.Generic;
using UnityEngine;
using GALMEZA.Game.Boating.GlobalMap;
namespace GALMEZA.Game.Events
{
    public class GameEventsManager : MonoBehaviour
    {
        public SimpleGameEvent[] array;
        public List<SimpleGameEvent> _ActiveEvents;
        private void OnEnable()
        {
            GlobalMapController.OnGlobalMapSetActive += GlobalMap;
        }
        private void OnDisable()
        {
            GlobalMapController.OnGlobalMapSetActive -= GlobalMap;
        }
        void GlobalMap(bool state)
        {

        }
    }
}
