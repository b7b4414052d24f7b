using System;
using UnityEngine;

namespace GALMEZA.Game.Person.AnimatorEvents
{
    /// <summary>
    /// Sits on the attack layer's default state and tells when the animator enters it again.
    /// </summary>
    public class AttackAnimatorEvents : StateMachineBehaviour
    {
        public static event Action OnDefaultStateEnter;

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            if (OnDefaultStateEnter != null)
            {
                OnDefaultStateEnter();
            }
        }
    }
}
