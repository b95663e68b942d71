// Stand-in for Prime31's Google Play In-App Billing plug-in (GoogleIAB, GoogleIABManager events,
// GooglePurchase, GoogleSkuInfo, Prime31.Utils) backed by a local fake store: the host fills the
// catalogue GoogleIAB.products (sku -> local price); bought skus stay owned until consumed. A
// purchase is declined as "User canceled" unless a test has called GoogleIAB.SetPaysForTest(true).
// Answers are raised at once on the GoogleIABManager events, but a purchase is answered on the
// next frame, after the store's purchase screen, as on a device.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using UnityEngine;

public static class GoogleIAB
{
    public static Dictionary<string, string> products = new Dictionary<string, string>();
    static readonly Dictionary<string, GooglePurchase> owned = new Dictionary<string, GooglePurchase>();
    static bool pays;
    static int orders;

    /// <summary>Only tests call this: true makes the next purchases pay.</summary>
    public static void SetPaysForTest(bool pay) { pays = pay; }

    /// <summary>Forgets owned skus and the pay flag; the catalogue stays.</summary>
    public static void ResetForTest() { owned.Clear(); pays = false; orders = 0; }

    /// <summary>
    /// The publicKey argument is ignored in this stub, and billing is always reported as supported;
    /// the plug-in uses the key to check purchase signatures.
    /// </summary>
    public static void init(string publicKey)
    {
        Debug.Log("GoogleIAB: init, billing supported");
        GoogleIABManager.RaiseBillingSupported();
    }

    public static void queryInventory(string[] skus)
    {
        skus = skus ?? new string[0];
        Debug.Log("GoogleIAB: queryInventory " + string.Join(", ", skus));
        var purchases = new List<GooglePurchase>();
        var infos = new List<GoogleSkuInfo>();
        var seen = new HashSet<string>();
        foreach (string sku in skus)
        {
            if (sku == null || !seen.Add(sku)) continue;
            if (owned.TryGetValue(sku, out GooglePurchase p)) purchases.Add(p);
            if (products.TryGetValue(sku, out string price))
                infos.Add(new GoogleSkuInfo { productId = sku, price = price, title = sku });
        }
        GoogleIABManager.RaiseQuerySucceeded(purchases, infos);
    }

    public static void purchaseProduct(string sku)
    {
        Debug.Log("GoogleIAB: purchaseProduct " + sku);
        Host.RunLater(() => answerPurchase(sku));
    }

    static void answerPurchase(string sku)
    {
        if (sku == null || !products.ContainsKey(sku)) { GoogleIABManager.RaisePurchaseFailed("Unable to buy item (response: 4:Item Unavailable)"); return; }
        if (owned.ContainsKey(sku)) { GoogleIABManager.RaisePurchaseFailed("Unable to buy item (response: 7:Item Already Owned)"); return; }
        if (!pays) { GoogleIABManager.RaisePurchaseFailed("User canceled"); return; }

        orders++;
        string orderId = "GPA.0000-0000-" + orders.ToString("D4");
        string token = Hash(sku + "/" + orderId).Substring(0, 24);
        string json = JsonSerializer.Serialize(new { orderId, productId = sku, purchaseState = 0, purchaseToken = token });
        var purchase = new GooglePurchase
        {
            productId = sku, orderId = orderId, purchaseToken = token, purchaseState = 0,
            originalJson = json, signature = Hash(json)
        };
        owned[sku] = purchase;
        GoogleIABManager.RaiseAwaitingVerification(json, purchase.signature);
    }

    public static void consumeProduct(string sku)
    {
        Debug.Log("GoogleIAB: consumeProduct " + sku);
        if (sku != null && owned.Remove(sku, out GooglePurchase p)) GoogleIABManager.RaiseConsumeSucceeded(p);
        else GoogleIABManager.RaiseConsumeFailed("Item not owned: " + sku);
    }

    // Not a real signature: a SHA-256 of the text, base64.
    static string Hash(string text)
    {
        return Convert.ToBase64String(SHA256.HashData(Encoding.UTF8.GetBytes(text)));
    }
}

/// <summary>
/// In this stub a paid purchase raises only purchaseCompleteAwaitingVerificationEvent, so
/// purchaseSucceededEvent, billingNotSupportedEvent and queryInventoryFailedEvent are never raised.
/// The plug-in raises purchaseSucceededEvent once it has checked the purchase.
/// </summary>
public class GoogleIABManager
{
    public static event Action billingSupportedEvent;
    public static event Action<string> billingNotSupportedEvent;
    public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
    public static event Action<string> queryInventoryFailedEvent;
    public static event Action<string, string> purchaseCompleteAwaitingVerificationEvent;
    public static event Action<GooglePurchase> purchaseSucceededEvent;
    public static event Action<string> purchaseFailedEvent;
    public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
    public static event Action<string> consumePurchaseFailedEvent;

    internal static void RaiseBillingSupported() { billingSupportedEvent?.Invoke(); }
    internal static void RaiseQuerySucceeded(List<GooglePurchase> p, List<GoogleSkuInfo> s) { queryInventorySucceededEvent?.Invoke(p, s); }
    internal static void RaiseAwaitingVerification(string data, string sig) { purchaseCompleteAwaitingVerificationEvent?.Invoke(data, sig); }
    internal static void RaisePurchaseFailed(string error)
    {
        Debug.Log("GoogleIAB: purchase failed: " + error);
        purchaseFailedEvent?.Invoke(error);
    }
    internal static void RaiseConsumeSucceeded(GooglePurchase p) { consumePurchaseSucceededEvent?.Invoke(p); }
    internal static void RaiseConsumeFailed(string error) { consumePurchaseFailedEvent?.Invoke(error); }
}

public class GooglePurchase
{
    public string productId, orderId, purchaseToken, originalJson, signature;
    public int purchaseState;

    public override string ToString()
    {
        return "<GooglePurchase> productId: " + productId + ", orderId: " + orderId + ", purchaseState: " + purchaseState;
    }
}

public class GoogleSkuInfo
{
    public string productId, price, title;

    public override string ToString()
    {
        return "<GoogleSkuInfo> productId: " + productId + ", title: " + title + ", price: " + price;
    }
}

namespace Prime31
{
    public static class Utils
    {
        /// <summary>Logs the object; a list is logged element by element.</summary>
        public static void logObject(object obj)
        {
            if (obj is IEnumerable list && !(obj is string))
            {
                int i = 0;
                foreach (object o in list) Debug.Log("[" + i++ + "] " + o);
                if (i == 0) Debug.Log("(empty " + obj.GetType().Name + ")");
                return;
            }
            Debug.Log(obj == null ? "null" : obj.ToString());
        }
    }
}
