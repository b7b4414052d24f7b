using GALMEZA.Game.DataBase;

namespace GALMEZA.Game.Craft.UI
{
	public partial class CraftPanelUIController
	{
		/// <summary>
		/// Shows what the selected recipe needs against what the player has, whether it can be
		/// crafted, its time at the current multiplier and its description; an empty selection
		/// clears the list.
		/// </summary>
		private void CreateRecipeSlots(CraftPivot[] pivot)
		{
			if (pivot == null || pivot.Length == 0)
			{
				checkPanelController.SpawnRecepies(null);
				return;
			}

			var records = DataBaseManager.BalanceDataBase.GetRecords<CraftRecord, CraftRecord>(x => x.RecepieId == pivot[0].RecepieId);
			checkPanelController.SpawnRecepies(records);
			checkPanelController.SetActiveCraftButton(CraftManager.Instance.CanCraft(pivot, records), pivot[0]);
			checkPanelController.UpdateCraftTime((pivot[0].Time * CraftManager.Instance.CurrentMultiplier).ToString());
			checkPanelController.InitializeDescription(pivot[0].ResultId.IdToName());
		}
	}
}
