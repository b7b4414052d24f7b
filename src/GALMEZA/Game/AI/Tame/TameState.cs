/*
 * Interaction offered on an untamed animal with low health. Using it opens the player canvas,
 * inventory and farm panels with an animal-feed slot, then makes this animal the shared
 * SmartAITame.CurrentTame, so moving an item in the farm panel tames it.
 */
using GALMEZA.Game.Farm.UI;
using GALMEZA.Game.Interact;
using GALMEZA.Game.UI;
using UnityEngine;

namespace GALMEZA.Game.AI.Tame
{
    public class TameState : InteractableBase
    {
        public const float TameHealth = 0.05f;

        public SmartAITame Entity;

        public override float InteractTime => 1f;

        public override bool IsActive => Entity && IsTameEnabled;

        /// <summary>
        /// Enabled only while health Percents is below TameHealth (0.05) and the animal is not
        /// tamed.
        /// </summary>
        public bool IsTameEnabled => Entity && Entity.Health.Percents < TameHealth && !Entity.IsTamed;

        public override IconPath IconName => IconPath.FeedIcon;

        public override string MenuName => "Tame";

        public override void Use()
        {
            Debug.Log("TameEnabled");
            OpenInventory();
        }

        public void OpenInventory()
        {
            FarmUIController farmController = GameUIManager.Instance
                .SetActiveController<PlayerCanvasUIController>(true)
                .SetActiveController<InventoryMenuUIController>(true)
                .SetActiveController<FarmUIController>(true);
            farmController.Initialize("AnimalFeed");
            farmController.SpawnSlot(true);
            // Set after the farm panel is initialized and its slot spawned.
            SmartAITame.CurrentTame = Entity;
        }
    }
}
