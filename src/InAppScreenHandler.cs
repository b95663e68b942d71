/*
 * Drives the store screen. On enable it shows either the cash or the coin panel according to
 * Constants.CashSelected, slides the screen in, and subscribes to InAppHandler's static events,
 * which it drops again on disable. Offer handlers start a Google Play purchase through
 * InAppHandler. After InAppHandler verifies and credits a purchase, CashPurchased fires and the
 * balances shown are re-read from PreferenceManager.
 */
using UnityEngine;

public class InAppScreenHandler : MonoBehaviour
{
    public TextMesh coinCurrency;
    public TextMesh cashCurrency;

    public GameObject CoinsPanel;
    public GameObject CashPanel;
    // Use this for initialization
    void Start()
    {
        // initialize is guarded by a static flag, so calling it here as well as from
        // InAppHandler.Start sets billing up once.
        InAppHandler.initialize();
        reloadCash();
    }
    private void OnEnable()
    {
        Debug.Log(Constants.CashSelected);
        if (Constants.CashSelected)
        {
            CashPanel.SetActive(true);
            CoinsPanel.SetActive(false);
        }
        else
        {
            CoinsPanel.SetActive(true);
            CashPanel.SetActive(false);
        }
        LeanTween.moveLocalY(gameObject, 20, 1)
              .setEase(LeanTweenType.easeInBack);
        // These are static events, so removing the handlers in OnDisable matters; without it each
        // re-enable would add another handler and the balances would refresh once per stale
        // subscription.
        InAppHandler.AdStatusRecieved += AdStatus;
        InAppHandler.CashPurchased += updateCash;
    }

    private void OnDisable()
    {
        InAppHandler.AdStatusRecieved -= AdStatus;
        InAppHandler.CashPurchased -= updateCash;
    }
    /// <summary>
    /// Ignores the amount c and re-reads both balances, because the same event fires for coin packs
    /// and cash packs.
    /// </summary>
    void updateCash(int c)
    {
        print("Coins bought" + c);
        reloadCash();
    }

    void reloadCash()
    {
        coinCurrency.text = "" + PreferenceManager.getPlayerCoins();
        cashCurrency.text = "" + PreferenceManager.getPlayerCash();
    }

    private void AdStatus(bool status)
    {
        print("Ad Status = " + status);
        if (status)
        {
            PreferenceManager.AdsRemoved = true;
        }
    }

    void Offer1Selected()
    {
        InAppHandler.Purchase_Cash1();
        GA.API.Design.NewEvent("Level" + PreferenceManager.getLevelNumber() + ":Store:Coins25");
    }
    void Offer2Selected()
    {
        InAppHandler.Purchase_Cash2();
        GA.API.Design.NewEvent("Level" + PreferenceManager.getLevelNumber() + ":Store:Coins75");
    }
    void Offer3Selected()
    {
        InAppHandler.Purchase_Cash3();
        GA.API.Design.NewEvent("Level" + PreferenceManager.getLevelNumber() + ":Store:Coins150");
    }
    void Offer4Selected()
    {
        InAppHandler.Purchase_Cash4();
        GA.API.Design.NewEvent("Level" + PreferenceManager.getLevelNumber() + ":Store:Coins275");
    }
    void Offer5Selected()
    {
        InAppHandler.Purchase_Cash5();
        GA.API.Design.NewEvent("Level" + PreferenceManager.getLevelNumber() + ":Store:Cash50000");
    }

    public void OnClosePressed()
    {
        LeanTween.moveLocalY(gameObject, 500, 1)
              .setEase(LeanTweenType.easeSpring);
        gameObject.SetActive(false);
    }
}
