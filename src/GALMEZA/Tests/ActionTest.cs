/*
 * Editor test of static event delegate assignment: copying one event's delegate into another and
 * then adding to the source leaves the copy unchanged.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

namespace GALMEZA.Tests
{
    public class ActionTest : MonoBehaviour
    {

        public void OnEnable()
        {
            _act1 = _act2;
        }

        public static event Action _act1 = () => { Debug.Log("act1"); };
        public static event Action _act2 = () => { Debug.Log("act2"); };
        public static event Action _act3 = () => { Debug.Log("act3"); };

        [ContextMenu("Call")]
        public void Call()
        {
            _act1 = _act2;

            // Delegates are immutable, so _act1 keeps only the act2 handler; the log reads |ACT
            // 1|, act2, |ACT 2|, act2, act3.
            _act2 += _act3;
            Debug.Log("|ACT 1|");
            _act1();
            Debug.Log("|ACT 2|");
            _act2();
        }
    }
}
