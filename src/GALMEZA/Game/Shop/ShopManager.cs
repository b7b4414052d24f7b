using System;
using GALMEZA.Game.Tips;
using GALMEZA.Portable.Singletons;
using UnityEngine;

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

        /// <summary>
        /// Gives the rewards of an offer: each row adds its ItemCount of its currency with the row's
        /// chance; then tells the listeners.
        /// </summary>
        public static void Activate(params ShopBalance[] balances)
        {
            foreach (var balance in balances)
            {
                if (UnityEngine.Random.value <= balance.Chance)
                {
                    Wallet.AddCurrency(balance.ShopKey, balance.ItemCount);
                    Debug.Log($"[ShopManager] -> Activate: {balance.ShopKey} x{balance.ItemCount}");
                }
            }
            OnShopActivate?.Invoke();
        }

        /// <summary>
        /// Tells the player that the soft currency has run out.
        /// </summary>
        public static void SetSoftError()
        {
            Debug.Log("[ShopManager] -> Not enough SOFT");
            AutoSingletonMonoBehaviour<TipsManager>.Instance.AddTip("Not enough coins!");
        }
    }
}
