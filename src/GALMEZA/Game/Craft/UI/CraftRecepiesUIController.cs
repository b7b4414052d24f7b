/*
 * Lists craftable recipes as pooled slots under one root, filtered either by a tab's item type or
 * by a single result id. Clicking a slot passes every listed recipe with the same RecepieId to the
 * panel controller's SetCraftInfo. _craftSlots tracks the spawned slots, and ClearSlots empties it
 * together with the pool.
 */
using System.Collections.Generic;
using System.Linq;
using GALMEZA.Game.DataBase;
using GALMEZA.Game.Person.Level;
using GALMEZA.Patterns;
using GALMEZA.Portable.Pool;
using GALMEZA.Portable.Singletons;
using GALMEZA.Portable.UI;
using SmartLocalization;
using UnityEngine;

namespace GALMEZA.Game.Craft.UI
{
	public class CraftRecepiesUIController : UIController
	{
		[SerializeField] private Transform _rootTransform;
		[SerializeField] private GameObject _craftPrefab;
		[SerializeField]private GameButtonGroup _tabsGroup;
		/// <summary>
		/// Remembers the last tab so that Initialize and the parameterless CreateSlots rebuild the
		/// same list. 0 means no type filter.
		/// </summary>
		public int lastType = 0;

		private List<SimpleUISlot> _craftSlots = new List<SimpleUISlot>();
		
		public int SlotsTotal
		{
			get => _craftSlots.Count;
		}

		public void CreateSlots()
		{
			CreateSlots(lastType);
		}
		
		public void CreateSlots(int itemType)
		{
			Debug.Log("[CraftRecepiesUIController] -> ListenChestUpdate: " + itemType);
			ClearSlots();

			lastType = itemType;
			
			var playerLevel = (int) PlayerLevelManager.Instance.CurrentLevel;

			// The workbench type comes from the active workbench's first balance entry, or
			// Workbench.Null when no workbench is active.
			var avalible = CraftManager.Instance.GetAvalibleRecepies(
				(int) (CraftManager.Instance.ActiveWorkbench == null ? Enums.Workbench.Null : 
					CraftManager.Instance.ActiveWorkbench.WbBalances.FirstOrDefault(x => true).WorkbenchType));

			if (itemType != 0)
			{
				// The type is the result id divided by one million. For example, ResultId 12000005
				// gives 12, which is kept only when itemType is 2.
				avalible.RemoveAll(pivot => !(pivot.ResultId / 1000000 == 10 + itemType));
			}
			
			foreach (var recepie in avalible)
			{
				var instance = SmartPool.Instance.Spawn(
					_craftPrefab,
					_rootTransform, Vector3.one);
				var slot = instance.GetComponent<SimpleUISlot>();
				
				_craftSlots.Add(slot);
				
				slot.Clear();
				
				var sprite = recepie.ResultId.ToSprite();
				// Recipes above the player's level are still listed, but greyed out.
				Color color = recepie.PlayerLevel <= playerLevel ? Color.white : Color.grey;
				
				// Text appears only when the result has no sprite: the spaced item name, then a
				// line break, then the recipe id.
				slot.Init(
					sprite
						? string.Empty
						: recepie.ResultId.IdToName().InsertSymbol(' ') + "\n" + recepie.RecepieId,
					sprite,
					color);
				
				slot.SetCallback((obj) =>
				{
					// The filter runs on the captured list at click time, so recipes that share a
					// RecepieId reach the panel together.
					CraftManager.Instance.PanelUiController.SetCraftInfo(avalible.Where(x => x.RecepieId == recepie.RecepieId).ToArray());
				}, null);

				slot.BackdroundColor = color;
			}
		}

		public void CreateSlotsByResult(int resultId)
		{
			ClearSlots();

			// The tab selection is cleared because a list by result no longer matches any tab.
			_tabsGroup.SetActiveToggle(null);
			// This searches all recipes, not just the ones available at the current workbench.
			var avalible = CraftManager.Instance.GetAllRecepies();

			avalible.RemoveAll(pivot => !(pivot.ResultId == resultId));

			foreach (var recepie in avalible)
			{
				var instance = SmartPool.Instance.Spawn(
					_craftPrefab,
					_rootTransform, Vector3.one);
				var slot = instance.GetComponent<SimpleUISlot>();

				slot.Clear();

				_craftSlots.Add(slot);
				
				slot.SetCallback((obj) =>
				{
					CraftManager.Instance.PanelUiController.SetCraftInfo(avalible.Where(x => x.RecepieId == recepie.RecepieId).ToArray());
				}, null);

				var name = recepie.ResultId.IdToName();
				
				slot.Init(name, name.ToSprite(), Color.white);
			}
		}

		public void ClearSlots()
		{
			SmartPool.Instance.DespawnAll(_rootTransform);
			
			_craftSlots.Clear();
		}

		public override ControllerNames Name { get; }

		public override void Initialize()
		{
			CreateSlots(lastType);
		}
	}
}
