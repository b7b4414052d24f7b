using System;
using GALMEZA.Portable.UI;

namespace GALMEZA.Game.UI
{
    /// <summary>
    /// The full-screen player menu that holds the inventory, craft and shop screens.
    /// </summary>
    public class PlayerCanvasUIController : UIControllerParent
    {
        /// <summary>
        /// Raised when the player menu opens (true) or closes (false).
        /// </summary>
        public static event Action<bool> OnActivateInventory;

        public override ControllerNames Name => ControllerNames.PlayerMenu;

        public override void OnActivate(bool state)
        {
            base.OnActivate(state);
            OnActivateInventory?.Invoke(state);
        }
    }
}
