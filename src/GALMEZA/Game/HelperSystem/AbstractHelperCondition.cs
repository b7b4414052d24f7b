/*
 * Base for helper conditions: pairs a message type, set by the subclass, with an availability
 * check each subclass implements.
 */
using GALMEZA.Game.DataBase;
using GALMEZA.Game.HelperSystem.Utils;
using PG.Portable.Singletons;
using UnityEngine;

namespace GALMEZA.Game.HelperSystem
{
    public abstract class AbstractHelperCondition : IHelperUnit
    {
        protected HelperMessageType _messageType;

        public abstract bool IsAvailable();

        public HelperMessageType GetHelperMessageID()
        {
            return _messageType;
        }
    }
}
