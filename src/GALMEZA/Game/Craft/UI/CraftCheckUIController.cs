/*
 * Fills the recipe check panel with one pooled slot per required resource, each showing owned and
 * needed amounts. It also shows either the craft button or why crafting is blocked, plus the craft
 * time and a localized description. Needed amounts are ResourceCount times
 * CraftManager.CurrentMultiplier, so the slots have to be respawned when the multiplier changes.
 * Clicking a resource slot asks the recipes controller to list the recipes that produce that
 * resource.
 */
using System;
using GALMEZA.Game.DataBase;
using GALMEZA.Portable.Pool;
using GALMEZA.Portable.Singletons;
using GALMEZA.Portable.UI;
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;

namespace GALMEZA.Game.Craft.UI
{
	public class CraftCheckUIController : UIController
	{
		[SerializeField] private Transform _resourcesRoot;
		[SerializeField] private GameObject _resourcePrefab;

		[SerializeField] private GameObject ActivateButton;
		[SerializeField] private Text NotEnoughtText;

		[SerializeField] [Header("Multiplier")] private Text TimerText;

		[Header("Description")]
		[SerializeField] private Text DescriptionText;

		public static event Action OnCraftInfoSet;

		/// <summary>
		/// Old slots are despawned before the null check, so passing null records just empties the
		/// root.
		/// </summary>
		public void SpawnRecepies(CraftRecord[] records, Transform root = null)
		{
			if (root == null)
				root = _resourcesRoot;

			SmartPool.Instance.DespawnAll(root);

			if (records == null)
				return;

			foreach (var record in records)
			{
				var instance = SmartPool.Instance.Spawn(
					_resourcePrefab,
					root, Vector3.one);
				var slot = instance.GetComponent<SimpleUISlot>();

				// A missing inventory record counts as 0 owned. For example, ResourceCount 2 with
				// multiplier 3 and no record shows "0/6" in red.
				var inventoryRecord =
					DataBaseManager.GameDataBase.GetRecord<InventoryRecord>(x => x.Id == record.ResourceId);

				if (inventoryRecord == null)
				{
					Debug.Log("Not Found! inventoryRecord.id: " + record.ResourceId);
				}
				
				var count = string.Format("{0}/{1}", inventoryRecord == null ? 0 : inventoryRecord.Count,
					record.ResourceCount * CraftManager.Instance.CurrentMultiplier);

				slot.Clear();
				slot.Init(count, record.ResourceId.ToSprite(), Color.white);
				slot.SetTextColor(inventoryRecord == null || inventoryRecord.Count <
					record.ResourceCount * CraftManager.Instance.CurrentMultiplier
					? Color.red + Color.grey
					: Color.white);
				
				slot.SetCallback((obj) =>
				{
					CraftManager.Instance.RecepiesUiController.CreateSlotsByResult((int) obj);
				}, record.ResourceId);
			}
		}

		/// <summary>
		/// Only Yes shows the button and raises OnCraftInfoSet. The other three states hide it and
		/// show the reason in red. A value not listed here changes nothing.
		/// </summary>
		public void SetActiveCraftButton(CraftManager.CanCraftResult state, CraftPivot pivot)
		{
			switch (state)
			{
				case CraftManager.CanCraftResult.Yes:
				ActivateButton.SetActive(true);
				NotEnoughtText.enabled = false;
					
					OnCraftInfoSet?.Invoke();
					
				break;
				case CraftManager.CanCraftResult.Resources:
				ActivateButton.SetActive(false);
				NotEnoughtText.enabled = true;
				NotEnoughtText.text = "Not enought resources.";
				NotEnoughtText.color = Color.red + Color.gray;
				break;
				case CraftManager.CanCraftResult.Workbench:
				ActivateButton.SetActive(false);
				NotEnoughtText.enabled = true;
				NotEnoughtText.color = Color.red + Color.gray;
				NotEnoughtText.text = "I need a " + (Enums.Workbench) pivot.WorkbenchType;
				break;
				case CraftManager.CanCraftResult.PlayerLevel:
				ActivateButton.SetActive(false);
				NotEnoughtText.enabled = true;
				NotEnoughtText.color = Color.red + Color.gray;
				NotEnoughtText.text = "Level " + pivot.PlayerLevel;
				break;
			}
		}

		public void ChangeMultiplier(int delta)
		{
			CraftManager.Instance.ChangeMultiplier(delta);
		}

		public void UpdateCraftTime(string text)
		{
			TimerText.text = text;
		}

		public void InitializeDescription(string recordName)
		{
			// The description is looked up in the "Description." localization category under the
			// item's cleaned name.
			DescriptionText.text = Localization.GetValueWithinCategory("Description.", recordName.ClearName());
		}

		public override ControllerNames Name { get; }
	}
}
