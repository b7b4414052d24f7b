using System;
using GALMEZA.Portable.Singletons;

namespace GALMEZA.Game.Chests
{
    /// <summary>
    /// Keeps the chest that the player has open and tells the screens when its contents change.
    /// </summary>
    public class ChestController : SingletonMonoBehaviour<ChestController>
    {
        /// <summary>
        /// Raised with the chest whose contents (or the inventory beside it) have changed.
        /// </summary>
        public static event Action<ChestBase> OnChestUpdate;
    }
}
