/*
 * Merges several interactable components on one object into a single interactable that forwards to
 * whichever of them is selected. On enable it registers each listed component as a state, disables
 * and initializes it, and puts the object and its children on layer 29, which the trigger and
 * click queries search. Each read of IsActive reselects a state: the first active state in
 * registration order wins, but it replaces the current state only once that state has ended. Use,
 * IconName and InteractTime then read from the current state's component.
 */
using System;
using System.Linq;
using GALMEZA.Patterns;
using GALMEZA.Portable;
using GALMEZA.Portable.Save;
using UnityEngine;
using UnityEngine.UI;

namespace GALMEZA.Game.Interact
{
    public class InteractableStateMachine : InteractableBase
    {
        /// <summary>
        /// Filled in the inspector or by the Find menu; every entry is dereferenced during
        /// initialization, so none may be null.
        /// </summary>
        public InteractableBase[] allInteractable;

        private FiniteStateMachine<InteractableStateMachine, InteractableBase> finiteStateMachine;

        public IconPath MenuIconPath = IconPath.MenuIcon;


        /// <summary>
        /// Inspector-visible icon name of the selected state, written only when SelectStates
        /// switches states.
        /// </summary>
        public string CurrentState;

        /// <summary>
        /// Mirrors written on each IsActive read: whether the current state's component is active,
        /// and below, whether no state was selected.
        /// </summary>
        public bool _isActive;
        public bool _isNull;
     
        private void OnEnable()
        {
            InitializeStateMachine();
            Patterns.Base.SetLayerRecursive(gameObject, 29);
        }
        public void InitializeStateMachine()
        {
            finiteStateMachine = new FiniteStateMachine<InteractableStateMachine, InteractableBase>(this);//all state will in this

            foreach (var interactableBase in allInteractable)
            {
                finiteStateMachine.RegisterState(new InteractableState(interactableBase));
                interactableBase.enabled = false; //our state machine will activate objects
                interactableBase.Initialize();
            }
        }
        public override void Use()
        {
          // Needs a selected state; reading IsActive first refreshes the selection.
          finiteStateMachine.CurrentState.StateID.Use();
        }


        public int ActiveCount
        {
            get
            {
                return allInteractable.Count(x => x.IsActive);
            }
        }

        public InteractableBase[] GetAllActive()
        {
            return allInteractable.Where(x => x.IsActive).ToArray();
        }

        [ContextMenu("SelectStates")]
        public void SelectStates()
        {
            if(finiteStateMachine == null)
                return;

            for (int i = 0; i < finiteStateMachine.StatesList.Count; i++)
            {
                var state = finiteStateMachine.StatesList[i];
                if (state.IsActive())
                {
                    // Switches only when nothing is selected, or when a different state is active
                    // and the current one has ended. Example: with A then B registered, B current
                    // and both active, A is found first, but B has not ended, so B stays.
                    if (finiteStateMachine.CurrentState == null || (finiteStateMachine.CurrentState != state && finiteStateMachine.CurrentState.IsEnded()))
                    {
                        CurrentState = state.StateID.IconName.ToString();

                        if(finiteStateMachine.CurrentState != null)
                            UnHightlight();

                        finiteStateMachine.ChangeState(state.StateID);
                    }
                    // Returns even when no switch happened, so only the first active state is ever
                    // considered.
                    return;
                }
            }
            // With no active state the selection is cleared, so IsActive reports false.
            finiteStateMachine.ChangeState((FSMState<InteractableStateMachine, InteractableBase>)null);
        }

        public override bool IsActive
        {
            get
            {
                if (!enabled || !gameObject.activeInHierarchy)
                    return false;
                
                SelectStates();
                _isNull = finiteStateMachine.CurrentState == null;
                if (!_isNull)
                {
                    _isActive = finiteStateMachine.CurrentState.StateID.IsActive;
                }
                return finiteStateMachine.CurrentState != null && finiteStateMachine.CurrentState.StateID.IsActive;
            }
        }

        /// <summary>
        /// With more than one active component, the menu icon stands for the group; otherwise the
        /// selected component's icon is shown.
        /// </summary>
        public override IconPath IconName => ActiveCount > 1 ? MenuIconPath : finiteStateMachine.CurrentState.StateID.IconName;

        public override float InteractTime => finiteStateMachine.CurrentState.StateID.InteractTime;

        [ContextMenu("Find Interactables")]
        void Find()
        {
            // Leaves out this machine itself, so it never registers as its own state.
            allInteractable = GetComponents<InteractableBase>().Where(x => x != this).ToArray();
            foreach (var interactableBase in allInteractable)
            {
                interactableBase.enabled = false;
            }
        }
    }
}
