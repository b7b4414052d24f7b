/*
 * Times and charges a trip. Each frame it drains energy while travel is active and switches to
 * passive speed when energy runs out. It also shows the estimated time left, wears down boat
 * durability by the distance moved, and signals arrival through the static OnTimeFinished event.
 * Speed and time estimate use the same divider: MinValue for passive travel and MaxValue for
 * active travel.
 */
using GALMEZA.Game.DataBase;
using GALMEZA.Game.Person;
using PG.Portable.Singletons;
using GALMEZA.Reusable;
using System;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

namespace GALMEZA.Game.Boating.GlobalMap
{
    public class PathTimeController : MonoBehaviour
    {
        [SerializeField]
        NavMeshAgent _agent;
        public PathUIController _UiController;
        public RangedFloatValue distanceDivider = new RangedFloatValue(1, 50, 50);
        public static event Action OnTimeFinished;

        /// <summary>
        /// Remaining distance divided by the current speed; for example, 500 units left at a
        /// divider of 50 give 10 seconds. It reads PathManager.Instance.Data, so Data must exist
        /// while this is evaluated.
        /// </summary>
        public float SecondsToTarget => BoatManager.Instance.boatController._agent.remainingDistance / (PathManager.Instance.Data.Passive ? distanceDivider.MinValue : distanceDivider.MaxValue);

        public void SetActive(NavMeshAgent agent)
        {
            _agent = agent;
            // Unity's object-to-bool conversion gives false for a null or destroyed agent; the UI
            // controller receives the same conversion.
            bool state = (bool)agent;
            if (state)
            {
                _agent.speed = PathManager.Instance.Data.Passive ? distanceDivider.MinValue : distanceDivider.MaxValue;
            }
            _UiController.SetActive(agent);
        }
        public void UpdateController()
        {
            if(_agent != null)
            {
                if(!PathManager.Instance.Data.Passive)
                {
                    // Drains one energy point per 1.2 seconds of active travel. Once energy
                    // reaches zero the trip turns passive, and this branch no longer runs for it.
                    PlayerStats.Instance.Energy.CurrentValue -= Time.deltaTime / 1.2f;
                    PathManager.Instance.Data.Passive = PlayerStats.Instance.Energy.CurrentValue <= 0;
                    _agent.speed = PathManager.Instance.Data.Passive ? distanceDivider.MinValue : distanceDivider.MaxValue;
                }

                // Skips results that are infinite or NaN, such as those from a zero divider or an
                // infinite remaining distance.
                if(!float.IsInfinity(SecondsToTarget) && !float.IsNaN(SecondsToTarget))
                {
                    _UiController.UpdateTimer(TimeManager.CurrentDateTime.AddSeconds(SecondsToTarget) - TimeManager.CurrentDateTime);
                }

                BoatManager.Instance.boatController._durability.CurrentValue -= BoatManager.Instance.boatController._agent.desiredVelocity.magnitude * Time.deltaTime;

                // Arrival disables this controller and finishes the trip.
                if (BoatManager.Instance.boatController._agent.remainingDistance < BoatManager.Instance.boatController._agent.stoppingDistance)
                {
                    // Clearing the agent first stops this block from firing again on the next
                    // frame; PathManager.Finish then handles the event.
                    SetActive(null);
                    OnTimeFinished?.Invoke();
                }
            }

        }
    }

}
