/*
 * Shows the configured helper message, sets the helper canvas order to 10 and reports completion
 * at once, without waiting for the message to close.
 */
using GALMEZA.Game.DataBase;
using GALMEZA.Game.HelperSystem.Utils;
using PG.Portable.Singletons;
using System;
using UnityEngine;

namespace GALMEZA.Game.HelperSystem.Actions
{
    public class ActionBasic : AbstractHelperAction
    {
        private const int DEFAULT_CANVAS_ORDER = 10;
        private bool _activateOptionalBlock = true;

        public ActionBasic(Action<HelperMessageType> callback, HelperMessageType messageType)
        {
            this.OnCompleteAction = callback;
            _messageType = messageType;
        }

        /// <summary>
        /// Runs the two-argument constructor first, then overrides the flag passed to ShowMessage,
        /// which otherwise stays true.
        /// </summary>
        public ActionBasic(Action<HelperMessageType> callback, HelperMessageType messageType, bool activateOptionalBlock)
            : this(callback, messageType)
        {
            this._activateOptionalBlock = activateOptionalBlock;
        }

        public override void Execute()
        {
            // Without a HelperController instance, nothing is shown and the callback is never
            // raised.
            if (AutoSingletonMonoBehaviour<HelperController>.Instance)
            {
                AutoSingletonMonoBehaviour<HelperController>.Instance.UIController.ShowMessage(GetData(), _activateOptionalBlock);
                AutoSingletonMonoBehaviour<HelperController>.Instance.UIController.SetCanvasOrder(DEFAULT_CANVAS_ORDER);
                this.RaiseOnCompleteAction();
            }
        }
    }
}
