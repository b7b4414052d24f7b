/*
 * Listens for finished store purchases and forwards each successful one to BillingManager as a
 * fresh purchase. It remembers the last purchase signature and drops a successful result that
 * repeats it, so the same purchase is not granted twice in a row.
 */
using UnityEngine;
using GALMEZA.Portable.Singletons;
using GALMEZA.Game.Shop;
using GALMEZA.Game.DataBase;
using GALMEZA.Services.Analytics;
using GALMEZA.Services.Billings;

namespace GALMEZA.Services.Billings
{
    public class InAppListener : SingletonMonoBehaviour<InAppListener>
    {

        /// <summary>
        /// The subscription follows the component's enabled state, so a disabled listener receives
        /// no results.
        /// </summary>
        void OnEnable()
        {
            UM_InAppPurchaseManager.Client.OnPurchaseFinished += OnPurchaseFinishedHandler;
        }

        void OnDisable()
        {
            UM_InAppPurchaseManager.Client.OnPurchaseFinished -= OnPurchaseFinishedHandler;
        }

        string LastOrderId;
        string LastSignature;

        private void OnPurchaseFinishedHandler(UM_PurchaseResult result)
        {
            // Only back-to-back repeats are caught, because just the single most recent signature
            // is kept.
            if (result.isSuccess && LastSignature == result.Google_PurchaseInfo.Signature)
            {
                Debug.Log("[InAppListener] Block by Signature.");
                return;
            }

            // Stored on success and on failure, so a failed result also replaces the remembered
            // signature.
            LastSignature = result.Google_PurchaseInfo?.Signature;
            LastOrderId = result.Google_PurchaseInfo?.OrderId;

            Debug.Log(string.Format("[InAppListener] -> OnPurchaseFinished Id: {0} | Result: {1} | IsProductPurchased {2} ",
                result.product.id,
                result.isSuccess,
                UM_InAppPurchaseManager.Client.IsProductPurchased(result.product)));

            if (result.isSuccess)
            {
                ProcessPurchasedProduct(result);
            }
        }

        public void ProcessPurchasedProduct(UM_PurchaseResult result)
        {
            // Passing true skips the IsPurchased check and raises OnProductProcessed for this
            // purchase.
            BillingManager.Instance.ProcessPurcachedProduct(result.product, true);
        }
    }
}
