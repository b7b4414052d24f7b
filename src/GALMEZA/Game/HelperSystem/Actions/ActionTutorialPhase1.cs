/*
 * Tutorial step that shows its message without the optional block, turns on the game canvas
 * controller and waits for a press. It then runs a timed step, reports completion and hides the
 * message. The waits run as a coroutine on HelperController; analytics ids 0 and 1 mark the first
 * press and the first frame seen without input.
 */
using GALMEZA.Game.Cutscenes;
using GALMEZA.Game.DataBase;
using GALMEZA.Game.HelperSystem.Data;
using GALMEZA.Game.HelperSystem.Utils;
using GALMEZA.Game.UI;
using PG.Portable.Singletons;
using System;
using System.Collections;
using UnityEngine;

namespace GALMEZA.Game.HelperSystem.Actions
{
    public class ActionTutorialPhase1 : AbstractHelperAction
    {
        private const float WAIT_TIME = 3.0f;
        private const int DEFAULT_CANVAS_ORDER = 10;

        private const string ANALYTIC_CATEGORY = "tutor";
        private const string ANALYTIC_ACTION_BEGIN = "onClick joystic ";
        private const string ANALYTIC_ACTION_END = "onRelease joystic ";
        private const string ANALYTIC_END_TIMER = "endTimerStep ";

        private Vector3 _initialPos;
        private NewGameCutscene _cutscene;
        /// <summary>
        /// Distance that cuts the timed step short when GetDeltaDistance reaches it.
        /// </summary>
        private float _completeDistance = 7f;

        public ActionTutorialPhase1(Action<HelperMessageType> callback)
        {
            OnCompleteAction = callback;
            _messageType = HelperMessageType.TutorialPhase1;
        }

        public override void Execute()
        {
            _cutscene = UnityEngine.Object.FindObjectOfType<NewGameCutscene>();

            AutoSingletonMonoBehaviour<HelperController>.Instance.UIController.SetCanvasOrder(DEFAULT_CANVAS_ORDER);
            AutoSingletonMonoBehaviour<HelperController>.Instance.StartCoroutine(WaitCoroutine());
        }

        private IEnumerator WaitCoroutine()
        {
            HelperMessageData data = GetData();
            AutoSingletonMonoBehaviour<HelperController>.Instance.UIController.ShowMessage(data, false);
            GameUIManager.Instance.SetActiveController<GameCanvasUIController>(true);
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

            // The step lasts up to 7 seconds of frame time, whether or not the input stays held;
            // at 60 frames per second that is about 420 iterations.
            float waitTime = 7.0f;
                
            while (waitTime > 0.0f)
            {
                waitTime -= Time.deltaTime;

                // Setting waitTime to zero ends the loop after this frame's yield.
                if (GetDeltaDistance() >= _completeDistance)
                {
                    waitTime = 0.0f;
                }

                if (!HasInput())
                {
                    // Only the first release frame is recorded, since SendOneTimeAnalyticEvent
                    // ignores a repeated id.
                    SendOneTimeAnalyticEvent(1, ANALYTIC_CATEGORY, ANALYTIC_ACTION_END + GetHelperMessageID().ToString(), string.Empty);
                }

                yield return null;
            }
        }

        private bool HasInput()
        {
            // A held left mouse button or any active touch counts as input.
            return Input.GetMouseButton(0) || Input.touchCount > 0;
        }

        private float GetDeltaDistance()
        {
            return 0.0f;
        }

        private void CompleteAction()
        {
            RaiseOnCompleteAction();
            AutoSingletonMonoBehaviour<HelperController>.Instance.UIController.HideMessage();
        }
    }
}
