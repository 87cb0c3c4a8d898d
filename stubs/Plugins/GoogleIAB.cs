// Stand-in for the prime31 Google In-App Billing (v3) plug-in (GoogleIAB, GoogleIABManager events, GoogleSkuInfo): billing is supported, products are listed, every purchase fails unless a test makes it pay.
using System;

// What the store knows about one product.
public class GoogleSkuInfo
{
    public string productId;
    public string price;
}

// The plug-in's answers. The stand-in raises them synchronously, inside the GoogleIAB call that asked.
public static class GoogleIABManager
{
    public static event Action billingSupportedEvent;
    public static event Action<string> billingNotSupportedEvent;
    public static event Action<GoogleSkuInfo[]> queryInventorySucceededEvent;
    public static event Action<string> queryInventoryFailedEvent;
    public static event Action<string> purchaseSucceededEvent;          // productId
    public static event Action<string> purchaseFailedEvent;             // error message
    public static event Action<string> consumePurchaseSucceededEvent;   // productId

    internal static void RaiseBillingSupported() => billingSupportedEvent?.Invoke();
    internal static void RaiseQueryInventorySucceeded(GoogleSkuInfo[] skus) => queryInventorySucceededEvent?.Invoke(skus);
    internal static void RaisePurchaseSucceeded(string productId) => purchaseSucceededEvent?.Invoke(productId);
    internal static void RaisePurchaseFailed(string error) => purchaseFailedEvent?.Invoke(error);
    internal static void RaiseConsumePurchaseSucceeded(string productId) => consumePurchaseSucceededEvent?.Invoke(productId);
}

public static class GoogleIAB
{
    // Only a test sets this: purchases succeed instead of failing.
    public static bool testPays;

    // Only a test sets this: no call gets any answer (the store never replies, for time-out tests).
    public static bool testSilent;

    public static void init(string publicKey)
    {
        if (testSilent) return;
        GoogleIABManager.RaiseBillingSupported();
    }

    // One GoogleSkuInfo per requested sku, priced by its place in the request: $0.99, $1.99, $3.99, then $4.99, $5.99, ...
    public static void queryInventory(string[] skus)
    {
        if (testSilent) return;
        skus = skus ?? new string[0];
        var infos = new GoogleSkuInfo[skus.Length];
        for (int i = 0; i < skus.Length; i++)
            infos[i] = new GoogleSkuInfo { productId = skus[i], price = Price(i) };
        GoogleIABManager.RaiseQueryInventorySucceeded(infos);
    }

    public static void purchaseProduct(string sku)
    {
        if (testSilent) return;
        if (testPays) GoogleIABManager.RaisePurchaseSucceeded(sku);
        else GoogleIABManager.RaisePurchaseFailed("Purchase failed.");
    }

    public static void consumeProduct(string sku)
    {
        if (testSilent) return;
        GoogleIABManager.RaiseConsumePurchaseSucceeded(sku);
    }

    static string Price(int index) => index switch
    {
        0 => "$0.99",
        1 => "$1.99",
        2 => "$3.99",
        _ => "$" + (index + 1) + ".99",
    };
}
