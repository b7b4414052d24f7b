/*
 * Tutorial step for the touch pad. It shows its message, waits for a press, then waits until
 * enough movement on the Screen Touch axes has built up. Finally it records id 2, reports
 * completion and hides the message. Unlike phase 1, it leaves the game canvas controller as it is.
 */
using GALMEZA.Game.Cutscenes;
using GALMEZA.Game.DataBase;
using GALMEZA.Game.HelperSystem.Data;
using GALMEZA.Game.HelperSystem.Utils;
using GALMEZA.Game.UI;
using PG.Portable.Singletons;
using System;
using System.Collections;
using CnControls;
using UnityEngine;

namespace GALMEZA.Game.HelperSystem.Actions
{
    public class ActionTutorialPhase2 : AbstractHelperAction
    {
        private const float WAIT_TIME = 3.0f;
        private const int DEFAULT_CANVAS_ORDER = 10;

        private const string ANALYTIC_CATEGORY = "tutor";
        private const string ANALYTIC_ACTION_BEGIN = "onClick touchPad ";
        private const string ANALYTIC_ACTION_END = "onRelease touchPad ";
        private const string ANALYTIC_END_TIMER = "endTimerStep ";

        public ActionTutorialPhase2(Action<HelperMessageType> callback)
        {
            OnCompleteAction = callback;
            _messageType = HelperMessageType.TutorialPhase2;
        }

        public override void Execute()
        {
            AutoSingletonMonoBehaviour<HelperController>.Instance.UIController.SetCanvasOrder(DEFAULT_CANVAS_ORDER);
            AutoSingletonMonoBehaviour<HelperController>.Instance.StartCoroutine(WaitCoroutine());
        }

        private IEnumerator WaitCoroutine()
        {
            HelperMessageData data = GetData();
            AutoSingletonMonoBehaviour<HelperController>.Instance.UIController.ShowMessage(data, false);
            yield return WaitForInput();
            CompleteAction();
        }

        private IEnumerator WaitForInput()
        {
            while (!HasInput())
            {
                yield return null;
            }

            SendOneTimeAnalyticEvent(0, ANALYTIC_CATEGORY, ANALYTIC_ACTION_BEGIN + GetHelperMessageID().ToString(), string.Empty);

            float total = 0;
            // Sums the absolute X and Y axis values times frame time until the total reaches 10.
            // If both axes read 1 in magnitude, the total grows by 2 per second, so the step takes
            // 5 seconds. Holding still adds nothing, so the step waits for movement.
            while (total < 10)
            {
                total += Mathf.Abs(CnInputManager.GetAxis("Screen Touch X")) * Time.deltaTime;
                total += Mathf.Abs(CnInputManager.GetAxis("Screen Touch Y")) * Time.deltaTime;                
                yield return null;
            }
        }

        private bool HasInput()
        {
            return Input.GetMouseButton(0) || Input.touchCount > 0;
        }

        private void CompleteAction()
        {
            // Id 2 marks the end of the step, separate from the press id 0 recorded earlier.
            SendOneTimeAnalyticEvent(2, ANALYTIC_CATEGORY, ANALYTIC_END_TIMER + GetHelperMessageID().ToString(), string.Empty);
            RaiseOnCompleteAction();
            AutoSingletonMonoBehaviour<HelperController>.Instance.UIController.HideMessage();
        }
    }
}
