// Stand-in for Stan's Assets Ultimate Mobile in-app purchases: the store's products (the catalogue
// that the plug-in's settings hold; the start program fills it) and the billing connection. It
// answers unpaid: nothing is owned and no purchase goes through.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UM_InAppProduct
{
    public string id;
}

public class UM_InAppClient
{
    public bool IsConnected { get; private set; }

    public void Connect()
    {
        IsConnected = true;
        Debug.Log("[UM_InAppPurchaseManager] -> Connected");
    }
}

public static class UM_InAppPurchaseManager
{
    public static readonly UM_InAppClient Client = new UM_InAppClient();
    public static List<UM_InAppProduct> InAppProducts { get; } = new List<UM_InAppProduct>();

    public static UM_InAppProduct GetProductById(string id) => InAppProducts.FirstOrDefault(p => p.id == id);
}
