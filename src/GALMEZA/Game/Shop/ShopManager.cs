using System;
using GALMEZA.Portable.Singletons;

namespace GALMEZA.Game.Shop
{
    /// <summary>
    /// The in-game shop and its connection to the store's billing.
    /// </summary>
    public class ShopManager : AutoSingletonMonoBehaviour<ShopManager>
    {
        public static event Action OnShopActivate;

        /// <summary>
        /// Connects the billing if it is not connected; the callback, if any, learns whether it is.
        /// </summary>
        public void CallConnect(Action<bool> onConnected)
        {
            if (!UM_InAppPurchaseManager.Client.IsConnected)
            {
                UM_InAppPurchaseManager.Client.Connect();
            }
            onConnected?.Invoke(UM_InAppPurchaseManager.Client.IsConnected);
        }
    }
}
