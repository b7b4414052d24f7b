/*
 * Feed menu entry for a tamed creature. It is offered only when the creature is tamed, alive, and
 * either below 30% health or below 80% hunger. Using it logs an analytics event and adds 40 health
 * and 500 hunger.
 */
namespace GALMEZA.Game.AI.Tame
{
    using GALMEZA.Game.Interact;
    using GALMEZA.Services.Analytics;

    public class FeedTameState : InteractableBase
    {
        public SmartAITame Entity;

        public override bool IsActive
        {
            get
            {
                return Entity && IsFeedEnabled;
            }
        }

        public bool IsFeedEnabled
        {
            get
            {
                // Either condition is enough: a Health.Percents of 0.9 with a Hunger.Percents of
                // 0.5 still shows the option.
                return Entity.IsTamed && !Entity.IsDead &&
                       (Entity.Health.Percents < 0.3f || Entity.Hunger.Percents < 0.8f);
            }
        }
        public override IconPath IconName
        {
            get
            {
                return IconPath.FeedIcon;
            }
        }

        public override string MenuName
        {
            get
            {
                return "Feed";
            }
        }

        public override void Use()
        {
            AnalyticsService.SendEvent("Game", "AnimalFeed", "0", GA_ContentGroup.None);

            Entity.Health.CurrentValue += 40;
            Entity.Hunger.CurrentValue += 500;
        }
    }
}
