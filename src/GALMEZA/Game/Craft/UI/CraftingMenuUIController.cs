/*
 * Root controller of the crafting menu. Activating it clears the button indicator. Both activation
 * and deactivation reset CraftManager's active workbench. Initialize calls Initialize on each
 * child controller in array order.
 */
using GALMEZA.Patterns;
using GALMEZA.Portable.UI;
using GALMEZA.Portable.UI.Animations;
using UnityEngine;

namespace GALMEZA.Game.Craft.UI
{
	public class CraftingMenuUIController : UIController
	{
		[SerializeField] private UIController[] _uiControllers;
		public GameButtonIndicator ButtonIndicator;

		public override ControllerNames Name
		{
			get { return ControllerNames.GameCraft; }
		}

		public override void OnActivate(bool state)
		{
			if (state)
			{
				ButtonIndicator.Indicate(null);
			}

			CraftManager.Instance.ActiveWorkbench = null;
		}

		public override void Initialize()
		{
			foreach (var controller in _uiControllers)
			{
				controller.Initialize();
			}
		}
	}
}
