/*
 * Menu entry that returns a tamed creature to its default behaviour. It is shown only while the
 * behaviour's state machine is in Stay, and using it changes the state to Idle.
 */
namespace GALMEZA.Game.AI.Tame
{
    using GALMEZA.Game.Interact;
    using GALMEZA.Game.Player;

    using UnityEngine;

    public class OrderDefaultTameState : InteractableBase
    {
        public SmartAITame Entity;

        public override bool IsActive
        {
            get
            {
                // Unlike the Stay order, this check does not look at IsDead.
                return Entity && Entity.IsTamed && Entity.Entity._Behaviour.CheckState(States.Stay);
            }
        }

        public override string MenuName
        {
            get
            {
                return "Order: Default";
            }
        }

        public override IconPath IconName
        {
            get
            {
                return IconPath.MenuIcon;
            }
        }

        public override void Use()
        {
               Entity.Entity._Behaviour.StateMachine.ChangeState(States.Idle);
        }
    }
}
