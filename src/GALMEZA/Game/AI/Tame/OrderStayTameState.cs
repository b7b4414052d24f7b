/*
 * Menu entry that orders a tamed, living creature to stay. It is hidden once the behaviour is
 * already in Stay. Using it switches the state machine to Stay, after which the default order
 * becomes available.
 */
namespace GALMEZA.Game.AI.Tame
{
    using GALMEZA.Game.Interact;
    using GALMEZA.Game.Player;

    using UnityEngine;

    public class OrderStayTameState : InteractableBase
    {
        public SmartAITame Entity;

        public override bool IsActive
        {
            get
            {
                return Entity && Entity.IsTamed && !Entity.IsDead && !Entity.Entity._Behaviour.CheckState(States.Stay);
            }
        }

        public override string MenuName
        {
            get
            {
                return "Order: Stay";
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
            Entity.Entity._Behaviour.StateMachine.ChangeState(States.Stay);
        }
    }
}
