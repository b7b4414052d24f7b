using System;
using GALMEZA.Portable.UI;

namespace GALMEZA.Game.Person.Equip.UI
{
    /// <summary>
    /// The equipment tab of the inventory screen, with the preview of the character.
    /// </summary>
    public class EquipSystemUIController : UIController
    {
        /// <summary>
        /// Raised when the tab is shown (true) or hidden (false): the preview camera follows it.
        /// </summary>
        public static event Action<bool> OnSupermanSetActive;

        public override void OnActivate(bool state)
        {
            base.OnActivate(state);
            OnSupermanSetActive?.Invoke(state);
        }
    }
}
