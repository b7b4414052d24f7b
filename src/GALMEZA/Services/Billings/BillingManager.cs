/*
 * Restores store purchases and turns each purchased product into shop rewards. It finds the
 * product's ShopPivot record by store id, then every ShopBalance row with that ShopId, and passes
 * them to ShopManager.Activate. Start runs Init. If the store client is not connected yet, Init
 * processes what it already knows, subscribes a one-shot handler and connects. When the connection
 * finishes, the same restore runs again.
 */
using GALMEZA.Game.Shop;
using GALMEZA.Portable.Singletons;
using GALMEZA.Services.Analytics;
using System;
using System.Collections.Generic;
using System.Net.Security;
using System.Net.Sockets;
using UnityEngine;

namespace GALMEZA.Services.Billings
{
    public class BillingManager : SingletonMonoBehaviour<BillingManager>
    {
        private Socket _billingSocket;
        private string _certFileName = "cert.pfx";
        private string _certPassword = "CERT_PASSWORD_PLACEHOLDER";
        private SslStream _sslStream;
        private string _certPath;

        private byte[] _messageData;
        private UM_PurchaseResult _purchaseResult;
        private bool _isProductPurchased;
        private bool _isProductSubscripted;
        private float _verifyTimer;
        private Action<int> _walletHandler;

        private List<long> _paymentIdList = new List<long>();
        private List<long> _delayedPaymentIdList = new List<long>();

        public static string BILLING_SERVER_IP = "203.0.113.35";
        public static int BILLING_PORT = 8092;

        public static float VERIFY_PAYMENT_TIME = 5 * 60; //5 min.

        public static bool IsConected { get { return UM_InAppPurchaseManager.Client.IsConnected; } }

        protected void Start()
        {
            Init();
        }

        private void Init()
        {
            if (IsConected)
            {
                Debug.Log("[Billings] -> Already connected.");
                return;
            }

            // Runs before Connect so purchases the client already reports are granted without
            // waiting for the connection.
            RestorePurchases();
            AndroidInAppPurchaseManager.Client.RetrieveProducDetails();
            // Subscribe before Connect so the completion event cannot be missed.
            UM_InAppPurchaseManager.Client.OnServiceConnected += OnBillingConnectFinishedAction;
            UM_InAppPurchaseManager.Client.Connect();
        }

        void OnBillingConnectFinishedAction(UM_BillingConnectionResult result)
        {
            // Unsubscribing makes the handler run once per Connect call. Restore and product
            // details run whether the connection succeeded or failed.
            UM_InAppPurchaseManager.Client.OnServiceConnected -= OnBillingConnectFinishedAction;
            Debug.Log("[BillingManager] " + (result.isSuccess ? "Connected" : "Failed to connect"));
            RestorePurchases();
            AndroidInAppPurchaseManager.Client.RetrieveProducDetails();
        }

       

        void RestorePurchases()
        {
            Debug.Log("[BillingManager] -> RestorePurchases");
            // The default false flag lets ProcessPurcachedProduct accept only products whose own
            // IsPurchased is true, and keeps OnProductProcessed silent for restored items.
            foreach (var product in UM_InAppPurchaseManager.InAppProducts)
            {
                if (UM_InAppPurchaseManager.Client.IsProductPurchased(product))
                {
                    Debug.Log("[BillingManager] -> RestorePurchases: " + product.id);
                    ProcessPurcachedProduct(product);
                }
            }

            // Also asks the store client for its own restore, after the local pass.
            UM_InAppPurchaseManager.Client.RestorePurchases();
        }

        public static event Action<UM_InAppProduct> OnProductProcessed;

        public void ProcessPurcachedProduct(UM_InAppProduct product, bool isProductPurchased = false)
        {
            // A caller that has just completed a purchase passes true, so the product is processed
            // even before product.IsPurchased reports it.
            if (!product.IsPurchased && !isProductPurchased)
            {
                Debug.Log("[BillingManager] -> Break Purcached Process. product !IsPurchased " + product.id);
                return;
            }

            Debug.Log("[BillingManager] -> ProcessPurcachedProduct " + product.id);
            // The store product id is matched against ShopPivot.ShopName. The pivot's ShopId then
            // selects the rows to grant.
            ShopPivot shopPivot = Game.DataBase.DataBaseManager.BalanceDataBase.GetRecord<ShopPivot, ShopPivot>(x => x.ShopName == product.id);
            if (shopPivot == null)
            {
                Debug.Log("[BillingManager] ->  Damaged ShopPivot. Not found: " + product.id);
                return;
            }

            ShopBalance[] shopBalances = Game.DataBase.DataBaseManager.BalanceDataBase.GetRecords<ShopBalance, ShopBalance>(x => x.ShopId == shopPivot.ShopId);
            if (shopBalances == null)
            {
                Debug.Log("[BillingManager] -> Damaged ShopBalance. Not found. " + shopPivot.ShopId);
                return;
            }

            ShopManager.Activate(shopBalances);

            // Only a purchase just made is reported; a restored one was reported when it was bought.
            if (isProductPurchased && OnProductProcessed != null)
            {
                OnProductProcessed(product);
            }
        }
    }
}
