// Stand-in for Stan's Assets Ultimate Mobile in-app purchases: the store's products (the catalogue
// that the plug-in's settings hold; the start program fills it), the billing connection and
// purchases. It answers unpaid: nothing is owned, nothing is restored and a purchase fails; only a
// test's own call in the test's code (Pays, which no typed line reaches) makes the store take the
// payment, and a paid purchase finishes once. A product not in the catalogue is refused.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UM_InAppProduct
{
    public string id;
    public string DisplayName;
    public string Title;
    public float ActualPriceValue;
    public bool IsPurchased => false;
}

public class UM_BillingConnectionResult
{
    public bool isSuccess;
}

public class GooglePurchaseInfo
{
    public string Signature;
    public string OrderId;
}

public class UM_PurchaseResult
{
    public UM_InAppProduct product;
    public bool isSuccess;
    /// <summary>The store's receipt of a paid purchase; a failed one has none.</summary>
    public GooglePurchaseInfo Google_PurchaseInfo;
}

public class UM_InAppClient
{
    int _orders;

    public bool IsConnected { get; private set; }

    /// <summary>Stand-in only: whether the store takes the payment of a purchase (a test's own call).</summary>
    public bool Pays { get; set; }

    public event Action<UM_BillingConnectionResult> OnServiceConnected;
    public event Action<UM_PurchaseResult> OnPurchaseFinished;

    public void Connect()
    {
        IsConnected = true;
        Debug.Log("[UM_InAppPurchaseManager] -> Connected");
        OnServiceConnected?.Invoke(new UM_BillingConnectionResult { isSuccess = true });
    }

    public void RestorePurchases() => Debug.Log("[UM_InAppPurchaseManager] -> RestorePurchases: none owned");

    public bool IsProductPurchased(UM_InAppProduct product) => false;

    /// <summary>
    /// Buys the product: unpaid unless the store pays, then with a receipt of its own; an id that
    /// is not in the catalogue is refused and nobody hears of it.
    /// </summary>
    public void Purchase(string productId)
    {
        var result = new UM_PurchaseResult { product = UM_InAppPurchaseManager.GetProductById(productId), isSuccess = Pays };
        if (result.product == null)
        {
            Debug.Log($"[UM_InAppPurchaseManager] -> Purchase {productId}: no such product");
            return;
        }
        if (Pays)
        {
            _orders++;
            result.Google_PurchaseInfo = new GooglePurchaseInfo { OrderId = "GPA." + _orders, Signature = productId + "#" + _orders };
        }
        Debug.Log($"[UM_InAppPurchaseManager] -> Purchase {productId}: {(Pays ? "paid" : "not paid")}");
        OnPurchaseFinished?.Invoke(result);
    }
}

public static class UM_InAppPurchaseManager
{
    public static readonly UM_InAppClient Client = new UM_InAppClient();
    public static List<UM_InAppProduct> InAppProducts { get; } = new List<UM_InAppProduct>();

    public static UM_InAppProduct GetProductById(string id) => InAppProducts.FirstOrDefault(p => p.id == id);
}
