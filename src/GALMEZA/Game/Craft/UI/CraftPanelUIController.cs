/*
 * Runs the craft panel. It keeps the chosen recipe pivots, shows their results and ingredients,
 * and switches between the check, progress and take views. SetCraftInfo is the entry point, called
 * from recipe slots, from Initialize and whenever the multiplier changes. While CraftManager
 * reports an active craft, it updates nothing on screen. The start, cancel, accelerate and take
 * buttons forward to CraftManager, and starting uses the stored pivots.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using External.CSTime.Scripts;
using GALMEZA.Game.DataBase;
using GALMEZA.Patterns;
using GALMEZA.Portable.Pool;
using GALMEZA.Portable.Singletons;
using GALMEZA.Portable.UI;
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;
using Workbench = GALMEZA.Game.Enums.Workbench;

namespace GALMEZA.Game.Craft.UI
{
	public partial class CraftPanelUIController : UIControllerParent
	{
		[SerializeField] private CraftCheckUIController checkPanelController;

		[SerializeField] public CraftProgressUIConroller craftProgressController;

		[SerializeField] private Transform _resultsRoot;

		[SerializeField] private GameObject _resourcePrefab;

		/// <summary>
		/// SetCraftInfo stores these pivots even when an active craft blocks the redraw, and
		/// StartCraft and multiplier updates read them later.
		/// </summary>
		private CraftPivot[] _activePivot;

		[SerializeField] private Text PanelName;

		[Space(10)] public GameObject TakePanel;

		public override void Initialize()
		{
			base.Initialize();
			SetCraftInfo(_activePivot);
		}

		/// <summary>
		/// The panel listens for multiplier changes only while enabled, so a hidden panel is not
		/// rebuilt.
		/// </summary>
		private void OnEnable()
		{
			CraftManager.OnMultiplierChange += UpdateResourcesSlots;
		}

		private void OnDisable()
		{
			CraftManager.OnMultiplierChange -= UpdateResourcesSlots;
		}

		public void UpdateResourcesSlots(int factor)
		{
			SetCraftInfo(_activePivot);

			// The time shown is the first pivot's Time times the factor, so Time 60 with factor 3
			// shows "180".
			checkPanelController.UpdateCraftTime((_activePivot.First().Time * factor).ToString());
		}

		private List<SimpleUISlot> _resultSlots = new List<SimpleUISlot>();

		public void SpawnResults(CraftPivot[] pivots)
		{
			SmartPool.Instance.DespawnAll(_resultsRoot);

			if (pivots == null)
				return;

			foreach (var pivot in pivots)
			{
				var instance = SmartPool.Instance.Spawn(
					_resourcePrefab,
					_resultsRoot, Vector3.one);
				var slot = instance.GetComponent<SimpleUISlot>();

				_resultSlots.Add(slot);

				slot.Clear();
				// The count label appears only when the total is above one. For example,
				// ResultCount 2 with multiplier 2 shows "x4", and a single item shows no text.
				slot.Init(pivot.ResultCount * CraftManager.Instance.CurrentMultiplier > 1
					? "x" + pivot.ResultCount * CraftManager.Instance.CurrentMultiplier
					: string.Empty, pivot.ResultId.ToSprite(), Color.white);

				slot.SetCallback((obj) =>
				{
					CraftManager.Instance.RecepiesUiController.CreateSlotsByResult((int) obj);
				}, pivot.ResultId);
			}
		}

		public void SetCraftInfo(CraftPivot[] pivot)
		{
			_activePivot = pivot;

			// With a craft already running, this only logs the state. The stored pivots are
			// already replaced, but the views are left as they are.
			if (CraftManager.Instance.HasActiveCraft)
			{
				Debug.LogWarning("ActiveCraftingData: " + CraftManager.Instance.ActiveCraftingData);
				Debug.LogWarning("ActiveWorkbench: " + CraftManager.Instance.ActiveWorkbench);
				return;
			}

			SpawnResults(pivot);
			CreateRecipeSlots(pivot);

			// Null or empty pivots hide the child views and clear the title. Otherwise the title
			// is the first pivot's localized result name.
			if (pivot == null || pivot.Length == 0)
			{
				SetState(CraftStates.None);
				if (PanelName)
					PanelName.text = string.Empty;
			}
			else
			{
				SetState(CraftStates.Recipie);
				if (PanelName)
					PanelName.text = Localization.GetItemName(pivot[0].ResultId.IdToName()).InsertSymbol(' ');
			}
		}

		/// <summary>
		/// TakePanel is visible only in Take. None and Take show no child controller.
		/// </summary>
		public void SetState(CraftStates craftState)
		{
			Debug.Log("[CraftProgressUIController] -> Set State " + craftState);

			switch (craftState)
			{
				case CraftStates.None:
				SetActiveController(null);
				TakePanel.SetActive(false);
				break;
				case CraftStates.Recipie:
				SetActiveController(checkPanelController);
				TakePanel.SetActive(false);
				break;
				case CraftStates.Progress:
				SetActiveController(craftProgressController);
				TakePanel.SetActive(false);
				break;
				case CraftStates.Take:
				SetActiveController(null);
				TakePanel.SetActive(true);
				break;
			}
		}

		public void TakeCrafted()
		{
			CraftManager.Instance.TakeCrafted();
		}

		public void StartCraft()
		{
			CraftManager.Instance.StartCraft(_activePivot);
		}

		public void CancelCraft()
		{
			CraftManager.Instance.CancelCraft();
		}

		public void AccelerateCraft()
		{
			CraftManager.Instance.AccelerateCraft();
		}

		public override ControllerNames Name { get; }

		public enum CraftStates
		{
			None = 0,
			Recipie = 1,
			Progress = 2,
			Take = 3,
		}
	}
}
