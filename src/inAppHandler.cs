/*
 * Wraps Google Play in-app billing for fourteen products: seven coin packs and seven cash packs,
 * each an ID constant paired with an amount constant. initialize starts billing once. When billing
 * is reported supported, the inventory is queried, prices are stored in Constants.InApp_PriceList,
 * and owned purchases are sent to the server for verification. A verified product is consumed, its
 * amount is added through PreferenceManager, and CashPurchased is raised. Billing events reach
 * this object only while it is enabled.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class InAppHandler : MonoBehaviour
{
    /// <summary>
    /// Product IDs passed to Google Play. The seven coin IDs come first and the seven cash IDs
    /// follow; every inventory query below lists all fourteen in that order.
    /// </summary>
    public const String InAppID_Coins1 = "psb0001";
    public const String InAppID_Coins2 = "psb0002";
    public const String InAppID_Coins3 = "psb0003";
    public const String InAppID_Coins4 = "psb0004";
    public const String InAppID_Coins5 = "psb0005";
    public const String InAppID_Coins6 = "psb0006";
    public const String InAppID_Coins7 = "psb0007";


    public const String InAppID_Cash1 = "psb0008";
    public const String InAppID_Cash2 = "psb0009";
    public const String InAppID_Cash3 = "psb0010";
    public const String InAppID_Cash4 = "psb0011";
    public const String InAppID_Cash5 = "psb0012";
    public const String InAppID_Cash6 = "psb0013";
    public const String InAppID_Cash7 = "psb0014";

    /// <summary>
    /// Amounts credited by updateDataOnInAppSuccess for the matching IDs by number. For example,
    /// InAppID_Coins1 gives 15 coins and InAppID_Cash1 gives 3750 cash.
    /// </summary>
    public const int Coins1 = 15;
    public const int Coins2 = 30;
    public const int Coins3 = 80;
    public const int Coins4 = 165;
    public const int Coins5 = 250;
    public const int Coins6 = 520;
    public const int Coins7 = 900;

    public const int Cash1 = 3750;
    public const int Cash2 = 7500;
    public const int Cash3 = 20000;
    public const int Cash4 = 41250;
    public const int Cash5 = 62500;
    public const int Cash6 = 130000;
    public const int Cash7 = 225000;

    /// <summary>
    /// Static so the guard holds across instances and scene loads; both Start here and the store
    /// screen call initialize.
    /// </summary>
    static bool initialized = false;
    public static bool ShouldQueryInventory = false;
    /// <summary>
    /// While false, each finished or failed inventory query raises AdStatusRecieved(false).
    /// </summary>
    public static bool areAdsDisabled = false;
    /// <summary>
    /// The events initialised with an empty delegate can be raised without a null check, even when
    /// no listener is attached.
    /// </summary>
    public static event Action<bool> AdStatusRecieved = delegate { };
    public static event Action<int> CashPurchased = delegate { };
    public static event Action InAppCanceled = delegate { };
    public static event Action InAppCompleted = delegate { };
    public static event Action ContinuePurchased;
    public static event Action AirstrikePurchased;

    bool doneInit = false;
    bool shownOnce = false;
    // Use this for initialization
    public void Start()
    {
        // Keeps this handler, and the billing subscriptions made in OnEnable, alive across scene
        // loads.
        DontDestroyOnLoad(this);
        initialize();
    }

    public static void initialize()
    {
        if (!initialized)
        {
            // Google
            String base64EncodedPublicKey = "YOUR_GOOGLE_PLAY_LICENSE_KEY";

            // Reached once per run because of the static flag; later calls only log.
            GoogleIAB.init(base64EncodedPublicKey);
            Debug.Log("after init");
            initialized = true;
        }
        else
        {
            Debug.Log("InAppHandler: InApp Already initialized.");
        }
    }
    void OnEnable()
    {
        // Google
        GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
        GoogleIABManager.billingNotSupportedEvent += billingNotSupportedEvent;
        GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
        GoogleIABManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
        GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += purchaseCompleteAwaitingVerificationEvent;
        GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
        GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
        GoogleIABManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
        GoogleIABManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;

    }
    private void AdStatus(bool status)
    {
        print("Ad Status = " + status);
    }


    void OnDisable()
    {
        // Google

        GoogleIABManager.billingSupportedEvent -= billingSupportedEvent;
        GoogleIABManager.billingNotSupportedEvent -= billingNotSupportedEvent;
        GoogleIABManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
        GoogleIABManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
        GoogleIABManager.purchaseCompleteAwaitingVerificationEvent -= purchaseCompleteAwaitingVerificationEvent;
        GoogleIABManager.purchaseSucceededEvent -= purchaseSucceededEvent;
        GoogleIABManager.purchaseFailedEvent -= purchaseFailedEvent;
        GoogleIABManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
        GoogleIABManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;
    }


    void OnDestroy()
    {
    }

    #region Prime31Events

    void itemDataRequestFailedEvent()
    {
        Debug.Log("InAppHandler: itemDataRequestFailedEvent");
    }


    void purchaseUpdatesRequestFailedEvent()
    {
        Debug.Log("InAppHandler: purchaseUpdatesRequestFailedEvent");
    }


    void onSdkAvailableEvent(bool isTestMode)
    {
        Debug.Log("InAppHandler: onSdkAvailableEvent. isTestMode: " + isTestMode);
    }


    void onGetUserIdResponseEvent(string userId)
    {
        Debug.Log("InAppHandler: onGetUserIdResponseEvent: " + userId);
    }

    #endregion

    #region GoogleIABEvents

    void billingSupportedEvent()
    {
        Debug.Log("InAppHandler: billingSupportedEvent");
        // Once billing is confirmed, all fourteen product IDs are queried so that prices and owned
        // purchases arrive in queryInventorySucceededEvent.
        ShouldQueryInventory = true;
        GoogleIAB.queryInventory(
            new string[]{ InAppID_Coins1,
                          InAppID_Coins2,
                          InAppID_Coins3,
                          InAppID_Coins4,
                          InAppID_Coins5,
                          InAppID_Coins6,
                          InAppID_Coins7,
                            InAppID_Cash1,
                          InAppID_Cash2,
                          InAppID_Cash3,
                          InAppID_Cash4,
                          InAppID_Cash5,
                          InAppID_Cash6,
                          InAppID_Cash7
            }
            );
    }


    void billingNotSupportedEvent(string error)
    {
        Debug.Log("InAppHandler: billingNotSupportedEvent: " + error);

    }


    /// <summary>
    /// Only logs; crediting waits for server verification, which
    /// purchaseCompleteAwaitingVerificationEvent starts.
    /// </summary>
    void purchaseSucceededEvent(GooglePurchase purchase)
    {
        Debug.Log("InAppHandler: purchaseSucceededEvent: " + purchase);
    }


    void queryInventorySucceededEvent(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
    {
        Debug.Log(string.Format("InAppHandler: queryInventorySucceededEvent. total purchases: {0}, total skus: {1}", purchases.Count, skus.Count));
        Prime31.Utils.logObject(purchases);
        Prime31.Utils.logObject(skus);


        // Each SKU's price string is stored under its product ID in the shared
        // Constants.InApp_PriceList.
        for (int i = 0; i < skus.Count; i++)
        {
            // Set by key, so a second query only refreshes the price.
            Constants.InApp_PriceList[skus[i].productId] = skus[i].price;
            Debug.LogError("InAppHandler: InAPPGw ..." + skus[i].productId + " _____ " + skus[i].price);
        }


        // Every owned purchase goes through server verification again. On success it is consumed
        // and credited, so a purchase still owned from an earlier run gets credited here.
        for (int i = 0; i < purchases.Count; i++)
        {
            GooglePurchase gPurchase = purchases[i];
            verifyReceiptForAndroid(gPurchase.originalJson, gPurchase.signature);
        }
        // Raised after every successful or failed query while areAdsDisabled is false; the store
        // screen acts only on true.
        if (!areAdsDisabled)
        {
            AdStatusRecieved(false);
        }
    }

    /// <summary>
    /// Consumes Google's fixed test product so that it can be bought again during testing.
    /// </summary>
    public static void consumeAndroidTestPurchase()
    {
        GoogleIAB.consumeProduct("android.test.purchased");
        Debug.Log("InAppHandler: consumeAndroidTestPurchase code");
    }
    void queryInventoryFailedEvent(string error)
    {
        Debug.Log("InAppHandler: queryInventoryFailedEvent: " + error);
        if (!areAdsDisabled)
        {
            AdStatusRecieved(false);
        }
    }


    void purchaseCompleteAwaitingVerificationEvent(string purchaseData, string signature)
    {
        Debug.Log("InAppHandler: purchaseCompleteAwaitingVerificationEvent. purchaseData: " + purchaseData + ", signature: " + signature);
        // Purchases awaiting verification take the same server check as owned inventory, so both
        // paths credit through updateDataOnInAppSuccess.
        verifyReceiptForAndroid(purchaseData, signature);
    }

    public void verifyReceiptForAndroid(string purchaseData, string signature)
    {
        Debug.Log("InAppHandler: verifyReceiptForAndroid. purchaseData: " + purchaseData + ", signature: " + signature);

        // The callback gets a status code, a message and the SKU. Only Success credits anything;
        // any other code just logs and leaves the purchase unconsumed.
        ServerCallHandler.VerifyInappPurchase(this, purchaseData, signature, delegate (ServerConstants.ResponceStatusCodes code, string msg, string sku)
        {
            switch (code)
            {
                case ServerConstants.ResponceStatusCodes.Success:
                    ServerCallHandler.PrintMessageInLog("Verification Success: " + msg);
                    Debug.Log("InAppHandler: Purchase successful with Product_id: " + sku);
                    updateDataOnInAppSuccess(sku);
                    break;
                default:
                    ServerCallHandler.PrintMessageInLog("InAppHandler: Verification Failed: " + msg);
                    Debug.Log("InAppHandler: Verification Failed: " + sku);
                    break;
            }
        });
    }

    void updateDataOnInAppSuccess(String purchase)
    {
        Debug.Log("InAppHandler: purchaseSucceededEvent: " + purchase);
        // InAppCompleted fires once and is then reset to an empty delegate, so its listeners are
        // dropped after the first verified purchase and must subscribe again for the next one.
        InAppCompleted();
        InAppCompleted = delegate { };
        // Matches the SKU against each ID in order. The matching branch consumes the product so it
        // can be bought again, adds the paired amount and raises CashPurchased with it; for
        // example, InAppID_Cash3 adds 20000 cash and raises CashPurchased(20000). An unknown SKU
        // matches nothing and credits nothing, though InAppCompleted has already fired.
        if (purchase.Equals(InAppID_Coins1))
        {
            Debug.Log("InAppHandler: purchase : psb0001");
            GoogleIAB.consumeProduct(InAppID_Coins1);
            PreferenceManager.incrementPlayerCoins(Coins1);
            CashPurchased(Coins1);

        }
        else if (purchase.Equals(InAppID_Coins2))
        {
            GoogleIAB.consumeProduct(InAppID_Coins2);
            PreferenceManager.incrementPlayerCoins(Coins2);
            CashPurchased(Coins2);

        }
        else if (purchase.Equals(InAppID_Coins3))
        {
            GoogleIAB.consumeProduct(InAppID_Coins3);
            PreferenceManager.incrementPlayerCoins(Coins3);
            CashPurchased(Coins3);

        }
        else if (purchase.Equals(InAppID_Coins4))
        {
            GoogleIAB.consumeProduct(InAppID_Coins4);
            PreferenceManager.incrementPlayerCoins(Coins4);
            CashPurchased(Coins4);

        }
        else if (purchase.Equals(InAppID_Coins5))
        {
            GoogleIAB.consumeProduct(InAppID_Coins5);
            PreferenceManager.incrementPlayerCoins(Coins5);
            CashPurchased(Coins5);

        }
        else if (purchase.Equals(InAppID_Coins6))
        {
            GoogleIAB.consumeProduct(InAppID_Coins6);
            PreferenceManager.incrementPlayerCoins(Coins6);
            CashPurchased(Coins6);

        }
        else if (purchase.Equals(InAppID_Coins7))
        {
            GoogleIAB.consumeProduct(InAppID_Coins7);
            PreferenceManager.incrementPlayerCoins(Coins7);
            CashPurchased(Coins7);

        }
        else if (purchase.Equals(InAppID_Cash1))
        {
            GoogleIAB.consumeProduct(InAppID_Cash1);
            // Cash branches call incrementPlayerCash while coin branches call
            // incrementPlayerCoins. CashPurchased carries only the amount, so its listeners cannot
            // tell coins from cash.
            PreferenceManager.incrementPlayerCash(Cash1);
            CashPurchased(Cash1);
        }
        else if (purchase.Equals(InAppID_Cash2))
        {
            GoogleIAB.consumeProduct(InAppID_Cash2);
            PreferenceManager.incrementPlayerCash(Cash2);
            CashPurchased(Cash2);
        }
        else if (purchase.Equals(InAppID_Cash3))
        {
            GoogleIAB.consumeProduct(InAppID_Cash3);
            PreferenceManager.incrementPlayerCash(Cash3);
            CashPurchased(Cash3);
        }
        else if (purchase.Equals(InAppID_Cash4))
        {
            GoogleIAB.consumeProduct(InAppID_Cash4);
            PreferenceManager.incrementPlayerCash(Cash4);
            CashPurchased(Cash4);
        }
        else if (purchase.Equals(InAppID_Cash5))
        {
            GoogleIAB.consumeProduct(InAppID_Cash5);
            PreferenceManager.incrementPlayerCash(Cash5);
            CashPurchased(Cash5);
        }
        else if (purchase.Equals(InAppID_Cash6))
        {
            GoogleIAB.consumeProduct(InAppID_Cash6);
            PreferenceManager.incrementPlayerCash(Cash6);
            CashPurchased(Cash6);
        }
        else if (purchase.Equals(InAppID_Cash7))
        {
            GoogleIAB.consumeProduct(InAppID_Cash7);
            PreferenceManager.incrementPlayerCash(Cash7);
            CashPurchased(Cash7);
        }
    }


    void purchaseFailedEvent(string error)
    {
        Debug.Log("InAppHandler: purchaseFailedEvent: " + error);
        // An already-owned error means an earlier purchase of the product was never consumed.
        // Re-querying the inventory sends it through verification, which consumes and credits it.
        if (error.Contains("Item Already Owned"))
        {
            Debug.Log("InAppHandler: Item Already Owned, now querying");
            GoogleIAB.queryInventory(
            new string[]{ InAppID_Coins1,
                          InAppID_Coins2,
                          InAppID_Coins3,
                          InAppID_Coins4,
                          InAppID_Coins5,
                          InAppID_Coins6,
                          InAppID_Coins7,
                            InAppID_Cash1,
                          InAppID_Cash2,
                          InAppID_Cash3,
                          InAppID_Cash4,
                          InAppID_Cash5,
                          InAppID_Cash6,
                          InAppID_Cash7
            }
            );
        }
        else
        {
            // Any other failure is treated as a cancel: InAppCanceled fires once and its listeners
            // are then cleared, matching how InAppCompleted behaves on success.
            InAppCanceled();
            InAppCanceled = delegate { };
        }

    }


    void consumePurchaseSucceededEvent(GooglePurchase purchase)
    {
        Debug.Log("InAppHandler: consumePurchaseSucceededEvent: " + purchase);
    }


    void consumePurchaseFailedEvent(string error)
    {
        Debug.Log("InAppHandler: consumePurchaseFailedEvent: " + error);
    }

    #endregion


    public static void Purchase_AdRemoval()
    {
        Debug.Log("InAppHandler: Purchasing ad removal");
    }

    /// <summary>
    /// Each Purchase_ method only starts the Google Play purchase flow for one ID. Crediting
    /// happens later, after the server verifies the result.
    /// </summary>
    public static void Purchase_Cash1()
    {
        GoogleIAB.purchaseProduct(InAppID_Cash1);
    }
    public static void Purchase_Cash2()
    {
        GoogleIAB.purchaseProduct(InAppID_Cash2);
    }
    public static void Purchase_Cash3()
    {
        GoogleIAB.purchaseProduct(InAppID_Cash3);
    }
    public static void Purchase_Cash4()
    {
        GoogleIAB.purchaseProduct(InAppID_Cash4);
    }
    public static void Purchase_Cash5()
    {
        GoogleIAB.purchaseProduct(InAppID_Cash5);
    }
    public static void Purchase_Cash6()
    {
        GoogleIAB.purchaseProduct(InAppID_Cash6);
    }
    public static void Purchase_Cash7()
    {
        GoogleIAB.purchaseProduct(InAppID_Cash7);
    }
    public static void Purchase_Coins1()
    {
        GoogleIAB.purchaseProduct(InAppID_Coins1);
    }
    public static void Purchase_Coins2()
    {
        GoogleIAB.purchaseProduct(InAppID_Coins2);
    }
    public static void Purchase_Coins3()
    {
        GoogleIAB.purchaseProduct(InAppID_Coins3);
    }
    public static void Purchase_Coins4()
    {
        GoogleIAB.purchaseProduct(InAppID_Coins4);
    }
    public static void Purchase_Coins5()
    {
        GoogleIAB.purchaseProduct(InAppID_Coins5);
    }
    public static void Purchase_Coins6()
    {
        GoogleIAB.purchaseProduct(InAppID_Coins6);
    }
    public static void Purchase_Coins7()
    {
        GoogleIAB.purchaseProduct(InAppID_Coins7);
    }

    /// <summary>
    /// Restoring runs the same inventory query as the one after billing starts, so owned products
    /// found are verified, consumed and credited through the same path.
    /// </summary>
    public static void RestorePurchases()
    {
        GoogleIAB.queryInventory(
            new string[]{
                        InAppID_Coins1,
                          InAppID_Coins2,
                          InAppID_Coins3,
                          InAppID_Coins4,
                          InAppID_Coins5,
                          InAppID_Coins6,
                          InAppID_Coins7,
                   InAppID_Cash1,
                          InAppID_Cash2,
                          InAppID_Cash3,
                          InAppID_Cash4,
                          InAppID_Cash5,
                          InAppID_Cash6,
                          InAppID_Cash7
            });
    }
    #region IOS Methods

    /// <summary>
    /// Raises CashPurchased with the paired amount for the first four coin IDs and the first four
    /// cash IDs. It neither consumes the product nor changes stored balances, and other IDs are
    /// ignored.
    /// </summary>
    void purchaseSuccessfulEvent_iOS(String productID)
    {
        Debug.Log("*****purchaseSuccessfulEvent: " + productID);

        if (productID.Equals(InAppID_Coins1))
        {
            CashPurchased(Coins1);
        }
        else if (productID.Equals(InAppID_Coins2))
        {
            CashPurchased(Coins2);
        }
        else if (productID.Equals(InAppID_Coins3))
        {
            CashPurchased(Coins3);
        }
        else if (productID.Equals(InAppID_Coins4))
        {
            CashPurchased(Coins4);
        }


        else if (productID.Equals(InAppID_Cash1))
        {
            CashPurchased(Cash1);
        }
        else if (productID.Equals(InAppID_Cash2))
        {
            CashPurchased(Cash2);
        }
        else if (productID.Equals(InAppID_Cash3))
        {
            CashPurchased(Cash3);
        }
        else if (productID.Equals(InAppID_Cash4))
        {
            CashPurchased(Cash4);
        }
    }

    void purchaseFailureEvent_iOS(String productID)
    {
        Debug.Log("IOS: ******Store purchase fail");
    }
}
#endregion
