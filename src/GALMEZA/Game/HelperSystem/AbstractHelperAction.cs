/*
 * Base for helper actions. Subclasses set _messageType and the completion callback. GetData
 * fetches the HelperController configuration for that type, and RaiseOnCompleteAction reports the
 * type to the callback when one is set.
 */
using GALMEZA.Game.DataBase;
using GALMEZA.Game.HelperSystem.Data;
using GALMEZA.Game.HelperSystem.Utils;
using PG.Portable.Singletons;
using System;
using System.Collections.Generic;
using UnityEngine;
using GALMEZA.Services.Analytics;

namespace GALMEZA.Game.HelperSystem
{
    public abstract class AbstractHelperAction : IHelperUnit
    {
        protected Action<HelperMessageType> OnCompleteAction;
        protected HelperMessageType _messageType;

        private List<int> _showedEvents = new List<int>();

        public abstract void Execute();

        protected HelperMessageData GetData()
        {
            return AutoSingletonMonoBehaviour<HelperController>.Instance.GetConfiguration(GetHelperMessageID());
        }

        public HelperMessageType GetHelperMessageID()
        {
            return _messageType;
        }

        protected void RaiseOnCompleteAction()
        {
            if (OnCompleteAction != null)
            {
                OnCompleteAction(GetHelperMessageID());
            }
        }

        /// <summary>
        /// Each internalID is recorded once per action instance; later calls with the same id leave
        /// the list unchanged.
        /// </summary>
        protected void SendOneTimeAnalyticEvent(int internalID, string category, string action, string label)
        {
            if (!_showedEvents.Contains(internalID))
            {
                _showedEvents.Add(internalID);
            }
        }
    }
}
