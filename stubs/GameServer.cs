// Stand-in for the game's own back-end server client (ServerCallHandler, ServerConstants): answers
// locally and synchronously. A purchase is verified when it carries a signature; its sku is read
// from the purchase JSON. UpgradeItems answers from the cash/gold deltas it is sent.
using System;
using System.Text.Json;
using UnityEngine;

public class ServerConstants
{
    public enum ResponceStatusCodes { Success, Failure, InvalidSignature, InvalidData, NetworkError }
}

public static class ServerCallHandler
{
    public static void VerifyInappPurchase(MonoBehaviour obj, string purchaseData, string signature,
        Action<ServerConstants.ResponceStatusCodes, string, string> callback)
    {
        string sku = "";
        try
        {
            using (JsonDocument doc = JsonDocument.Parse(purchaseData ?? ""))
                if (doc.RootElement.ValueKind == JsonValueKind.Object &&
                    doc.RootElement.TryGetProperty("productId", out JsonElement id) && id.ValueKind == JsonValueKind.String)
                    sku = id.GetString();
        }
        catch (JsonException) { }
        Debug.Log("Server: VerifyInappPurchase " + (sku == "" ? "(no productId)" : sku));

        if (string.IsNullOrEmpty(signature))
            callback?.Invoke(ServerConstants.ResponceStatusCodes.InvalidSignature, "missing signature", sku);
        else if (sku == "")
            callback?.Invoke(ServerConstants.ResponceStatusCodes.InvalidData, "purchase data has no productId", sku);
        else
            callback?.Invoke(ServerConstants.ResponceStatusCodes.Success, "purchase of " + sku + " verified", sku);
    }

    public static void UpgradeItems(MonoBehaviour obj, int cashDelta, int goldDelta,
        Action<ServerConstants.ResponceStatusCodes, string> callback)
    {
        Debug.Log("Server: UpgradeItems cash " + cashDelta + " gold " + goldDelta);
        if (cashDelta == 0 && goldDelta == 0)
            callback?.Invoke(ServerConstants.ResponceStatusCodes.Failure, "nothing to upgrade");
        else
            callback?.Invoke(ServerConstants.ResponceStatusCodes.Success, "cash " + cashDelta + " gold " + goldDelta);
    }

    public static void PrintMessageInLog(string message)
    {
        Debug.Log(message);
    }
}
