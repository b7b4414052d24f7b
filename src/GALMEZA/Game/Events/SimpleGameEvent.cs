/*
 * Base event component carrying an end time and an event name. Subclasses override SetActive and
 * InCondition, and by default the condition is unmet.
 */
using System;
using UnityEngine;
namespace GALMEZA.Game.Events
{
    public class SimpleGameEvent : MonoBehaviour
    {
        public DateTime EndTime;
        public GameEvents EventName;
        public virtual void SetActive(bool state)
        {

        }
        public virtual bool InCondition()
        {
            return false;
        }
        public void EnterAction()
        {

        }
        public void ExitAction()
        {

        }
    }
}
