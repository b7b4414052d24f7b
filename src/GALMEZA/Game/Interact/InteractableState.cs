/*
 * Wraps one InteractableBase as a state of the interactable state machine: the wrapped component
 * is the state's key, its IsActive flag decides both active and ended, and entering forwards to
 * OnStateEnter.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GALMEZA.Game.Interact 
{
    public class InteractableState : FSMState<InteractableStateMachine, InteractableBase>
    {
        public InteractableBase _InteractableID;

        public InteractableState(InteractableBase interactableID) => _InteractableID = interactableID;

        public override InteractableBase StateID => _InteractableID;

        public override bool IsActive() => _InteractableID.IsActive;

        public override bool IsEnded() => !_InteractableID.IsActive;

        public override void Enter() => _InteractableID.OnStateEnter();    
    }
}
