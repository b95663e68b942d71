/*
 * Drives the main menu end to end: each test starts from Play.Fresh or Play.Menu, taps UI handlers
 * by object path and method name through Play.Tap, advances simulated time with Host.Run or
 * Host.Step, and then reads saved progress and balances, label text, shown panels and recorded ad
 * and billing calls. Progress, balances, energy, the chosen mode and level, and the ad and billing
 * counters are static or kept in PlayerPrefs, which is why several tests zero a counter, clear a
 * key or clear the log before counting. The first group follows whole player journeys; the later
 * group pins the edge rules those journeys rest on, such as which cash pack covers a shortfall,
 * when ads load, how energy regenerates and when the rating prompt appears.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The menu, the store, purchases and ads, started as the player starts them.
/// </summary>
public class MenuTests
{
    /// <summary>
    /// Seeds a returning player (cinematic seen, 25 coins, 300 cash, 130 XP) and boots from the
    /// first scene, expecting the menu within 0.2 simulated seconds and no logged errors.
    /// </summary>
    [Fact]
    public void MenuOpensWithItemOneLevelOneBalancesAndBars()
    {
        Play.Fresh();
        // Marking the cinematic as played sends the start to the menu; the cinematic test among
        // the mission tests starts without it and lands in the Cinematics scene instead.
        PreferenceManager.SetCineMaticHasPlayed();
        PreferenceManager.incrementPlayerCoins(25);
        PreferenceManager.incrementPlayerCash(300);
        PlayerPrefs.SetInt("XPPoints", 130);
        Scenes.Start();
        // One frame is expected to show exactly one loading dot; the 0.2 s that follow finish
        // loading the Menu scene.
        Host.Step();
        Assert.Equal("Loading.", Play.Text("LoadingText"));
        Host.Run(0.2f);

        Assert.Equal("Menu", Application.loadedLevelName);
        // Nothing above sets items or progress, so a new profile is expected to own and equip item
        // 1 and to start escape progress at level 1.
        Assert.True(PreferenceManager.getitemBought(1));
        Assert.Equal(1, PreferenceManager.getItemEquipped());
        Assert.Equal(1, PreferenceManager.getEscapeLevel());
        Assert.Equal("25", Play.Text("MainMenu/Coins"));
        Assert.Equal("300", Play.Text("MainMenu/Cash"));
        // 130 XP reads as level 2 with the bar at 0.3: at 100 points a level, as the level-up
        // tests also use, that is level 2 plus 30 of its next 100.
        Assert.Equal("2", Play.Text("XPLevel"));
        Assert.Equal(0.3f, GameObject.Find("XPBar").transform.localScale.x, 3);
        // Energy starts full, so the energy bar's scale is 1.
        Assert.Equal(1f, Play.Get<EnergyBar>("EnergyBar").bar.localScale.x, 3);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void PlayGoesToLevelOneFirstThenModesAndTheModeButtons()
    {
        // firstLaunch makes the first Play skip the mode screen and load escape level 1 in the
        // mission scene within 3 s.
        Play.Menu(firstLaunch: true);
        Play.Tap("MainMenu", "OnPlayButtonPressed");
        Host.Run(3f);
        Assert.Equal("office environment", Application.loadedLevelName);
        Assert.Equal(1, Constants.Selected_Level);

        // "next" from the mission replays Play, which now opens the mode screen.
        Play.Tap("HUD", "OnNextPressed");
        Host.Run(0.5f);
        MainMenu menu = Play.Get<MainMenu>("MainMenu");
        Assert.Equal(MainMenu.View.MODES, menu.currentView);
        Assert.True(Play.Active("ModeButtons"));
        // The next-pressed flag set by the HUD is expected to be cleared once the menu has acted
        // on it.
        Assert.False(Constants.OnNextPressed);

        // Riot opens its own level list in place of the main one after a 0.6 s transition and
        // records RIOT as the selected mode.
        Play.Tap("MainMenu", "OnRiotPressed");
        Host.Run(0.6f);
        Assert.Equal(Constants.GAME_MODE.RIOT, Constants.SelectedGameMode);
        Assert.Equal(MainMenu.View.LEVELS, menu.currentView);
        Assert.True(Play.Shown(menu.RiotLevelScreen));
        Assert.False(Play.Shown(menu.LevelsMain));

        // Survival has no level list: tapping it records the mode and loads the mission scene
        // directly within 3 s.
        Play.Tap("MainMenu", "OnSurvivalPressed");
        Host.Run(3f);
        Assert.Equal(Constants.GAME_MODE.SURVIVAL, Constants.SelectedGameMode);
        Assert.Equal("office environment", Application.loadedLevelName);
        Assert.Empty(Host.Errors);
    }

    /// <summary>
    /// The asserts run right after Play with no time passed, so the level buttons must take their
    /// lock state from saved progress during that tap.
    /// </summary>
    [Fact]
    public void LevelButtonsFollowProgressAndStartTheirLevel()
    {
        Play.Menu();
        // Unlocking level 3 leaves button 3 active and button 4 locked, since progress 3 opens
        // levels 1 to 3.
        PreferenceManager.setLevelUnlocked(3);
        Play.Tap("MainMenu", "OnPlayButtonPressed");
        Assert.True(Play.Get<LevelButtonController>("EscapeLevels/3").activeState.activeSelf);
        Assert.True(Play.Get<LevelButtonController>("EscapeLevels/4").lockedState.activeSelf);

        // The escape list is opened before its level 3 button is tapped; that tap then selects
        // level 3 and loads the mission scene.
        Play.Tap("MainMenu", "OnEscapePressed");
        Play.Tap("EscapeLevels/3", "OnPlayPressed");
        Host.Run(3f);
        Assert.Equal(3, Constants.Selected_Level);
        Assert.Equal("office environment", Application.loadedLevelName);
    }

    [Fact]
    public void StartingSpendsEnergyFadesAndLoadsOrOpensTheEnergyPanel()
    {
        MainMenu menu = Play.Menu();
        // Ten uses empty the bar (10 is full, as the refill test shows), so this start is refused,
        // the Menu scene stays and the energy panel is shown instead.
        for (int i = 0; i < 10; i++)
            EnergyManager.UseEnergy();
        Play.Tap("MainMenu", "OnPlayButtonPressed");
        Play.Tap("MainMenu", "OnEscapePressed");
        Play.Tap("EscapeLevels/1", "OnPlayPressed");
        Host.Run(3f);
        Assert.Equal("Menu", Application.loadedLevelName);
        Assert.True(Play.Shown(menu.Energy));

        // After a refill the start takes one energy at once, 10 to 9, then the fade overlay runs
        // during the next second and the level is loaded by 3 s.
        EnergyManager.FillEnergy();
        Play.Tap("EscapeLevels/1", "OnPlayPressed");
        Assert.Equal(9, EnergyManager.EnergyValue);
        Host.Run(1f);
        Assert.True(menu.fadeOverlay.fading);
        Host.Run(2f);
        Assert.Equal("office environment", Application.loadedLevelName);
    }

    [Fact]
    public void BackLeavesEachViewThenQuits()
    {
        MainMenu menu = Play.Menu();
        // From the store, back returns straight to the start view with the play button shown
        // again.
        Play.Tap("MainMenu", "onStorePressed");
        Assert.Equal(MainMenu.View.STORE, menu.currentView);
        Play.Tap("MainMenu", "OnBackButtonPressed");
        Assert.Equal(MainMenu.View.START, menu.currentView);
        Assert.True(Play.Active("PlayButton"));

        Play.Tap("MainMenu", "OnPlayButtonPressed");
        Play.Tap("MainMenu", "OnEscapePressed");
        // From a level list, back steps up to the mode view; after its 0.6 s transition the main
        // list panel is shown and the level screen hidden, and a further back returns to the start
        // view.
        Play.Tap("MainMenu", "OnBackButtonPressed");
        Assert.Equal(MainMenu.View.MODES, menu.currentView);
        Host.Run(0.6f);
        Assert.True(Play.Shown(menu.LevelsMain));
        Assert.False(Play.Shown(menu.LevelScreen));
        Play.Tap("MainMenu", "OnBackButtonPressed");
        Assert.Equal(MainMenu.View.START, menu.currentView);
        // Application.QuitCalled counts quit calls, and none of the backs so far may have quit.
        Assert.Equal(0, Application.QuitCalled);

        // Back on the start view quits exactly once.
        Play.Tap("MainMenu", "OnBackButtonPressed");
        Assert.Equal(1, Application.QuitCalled);
    }

    [Fact]
    public void EnergyPanelShowsTheWaitAndRefillsForTenCoins()
    {
        MainMenu menu = Play.Menu();
        EnergyManager.UseEnergy();
        EnergyManager.UseEnergy();
        Play.Tap("MainMenu", "OnEnergyPressed");
        // After two uses the wait text reads 2, and the fill button is offered because the bar is
        // not full.
        Assert.Equal("2", Play.Text("EnergyTime"));
        Assert.True(Play.Active("EnergyFillButton"));

        // 12 coins cover the 10-coin refill: energy goes back to 10, 2 coins remain, the menu
        // balance shows 2 and the refill sound plays once.
        PreferenceManager.incrementPlayerCoins(12);
        Play.Tap("MainMenu", "OnEnergyRefillPressed");
        Assert.Equal(10, EnergyManager.EnergyValue);
        Assert.Equal(2, PreferenceManager.getPlayerCoins());
        Assert.Equal("2", Play.Text("MainMenu/Coins"));
        Assert.Single(menu.energyRefillSound.played);

        // With 2 coins left the next refill cannot be paid, so energy stays at 9 and the in-app
        // panel opens to sell coins.
        EnergyManager.UseEnergy();
        Play.Tap("MainMenu", "OnEnergyRefillPressed");
        Assert.Equal(9, EnergyManager.EnergyValue);
        Assert.True(Play.Active("InAppPanel"));
    }

    [Fact]
    public void LevelUpScreenThenRateUsOpensTheStore()
    {
        MainMenu menu = Play.Menu();
        // 100 XP matches the level 2 being announced; after the 0.6 s transition the panel shows 2
        // and the level-up sound has played once.
        PlayerPrefs.SetInt("XPPoints", 100);
        GameObject.Find("MainMenu").SendMessage("ShowLevelUpScreen", 2);
        Host.Run(0.6f);
        Assert.Equal("2", Play.Text("LevelUpValue"));
        Assert.True(Play.Shown(menu.LevelUp));
        Assert.Single(menu.levelUpSound.played);

        // Continuing hides the level-up panel and, at level 2, brings up the rating prompt within
        // 1.2 s.
        Play.Tap("MainMenu", "OnLevelUpContinuePressed");
        Host.Run(1.2f);
        Assert.False(Play.Shown(menu.LevelUp));
        Assert.True(Play.Shown(menu.RateUs));

        // Answering yes opens the store page exactly once and saves that the player has rated.
        Play.Tap("MainMenu", "RateUsYES");
        Assert.Equal("market://details?id=com.example.breakoutgame", Application.OpenedURLs.Single());
        Assert.True(PreferenceManager.HasRatedUs);
    }

    [Fact]
    public void StoreOpensAtTheEquippedItemBuysWhenTheLevelIsReachedAndEquips()
    {
        MainMenu menu = Play.Menu();
        // With item 3 bought and equipped, opening the store is expected to scroll to 0.2; the
        // scroll area keeps its value within 0 to 1.
        PreferenceManager.setitemBought(3);
        PreferenceManager.setItemEquipped(3);
        Play.Tap("MainMenu", "onStorePressed");
        Assert.Equal(0.2f, Play.Get<tk2dUIScrollableArea>("ScrollArea").Value, 3);

        // 6000 cash would pay for item 2, but item 2 is locked until level 2, so the tap only
        // shows the level it needs and buys nothing.
        PreferenceManager.incrementPlayerCash(6000);
        Play.Tap("Item2", "buyItem");
        Assert.Contains("Reach Level 2", Play.Text("Item2/UnlockMessage"));
        Assert.False(PreferenceManager.getitemBought(2));

        // Once level 2 is unlocked the same tap buys it and leaves 1000 cash, so item 2 costs
        // 5000; the Equip button then appears.
        PreferenceManager.setLevelUnlocked(2);
        Play.Tap("Item2", "buyItem");
        Assert.True(PreferenceManager.getitemBought(2));
        Assert.Equal("1000", Play.Text("MainMenu/Cash"));
        Assert.True(Play.Active("Item2/Equip"));

        // Equipping moves both the store's equipped marker and the weapon shown on the menu player
        // from item 3 to item 2, leaving only one of each active.
        Play.Tap("Item2", "setEquipped");
        Assert.Equal(2, PreferenceManager.getItemEquipped());
        Assert.True(Play.Active("Item2/Equipped"));
        Assert.False(Play.Active("Item3/Equipped"));
        Assert.True(Play.Active("MenuPlayer/Weapon2"));
        Assert.False(Play.Active("MenuPlayer/Weapon3"));
    }

    [Fact]
    public void ShortOfCashBuysTheSmallestPackAndACancelOpensTheCashPage()
    {
        MainMenu menu = Play.Menu();
        PreferenceManager.setLevelUnlocked(2);
        // 1000 cash against item 2's 5000 leaves 4000 to find; the 3750 pack is too small, so the
        // 7500 pack is the one tried, and it is logged as a failure here.
        PreferenceManager.incrementPlayerCash(1000);
        Play.Tap("Item2", "buyItem");
        Assert.Equal(1, Play.Events("Fail:BuyCash7500"));
        // After the failure the in-app view opens on its cash page within 1.5 s, and cash is left
        // at 1000.
        Host.Run(1.5f);
        Assert.True(menu.isIAPView);
        Assert.True(Play.Shown(menu.IAPScreen));
        Assert.True(Play.Shown(menu.IAPScreen.GetComponent<IAPScreenManager>().CashPanel));
        Assert.Equal(1000, PreferenceManager.getPlayerCash());
    }

    [Fact]
    public void IapScreenSlidesPagesStartsOffersAndShowsLocalPrices()
    {
        MainMenu menu = Play.Menu();
        IAPScreenManager iap = Play.Get<IAPScreenManager>("IAPScreen");
        // Prices are filled from billing as local strings once the menu is open, without any
        // purchase.
        Assert.Equal("$0.99", Play.Text("Price_psb0001"));
        Assert.Equal("$1.99", Play.Text("Price_psb0009"));

        // The coins page takes two slides: into the in-app screen (0.6 s), then onto the coins
        // page (0.9 s), which hides the coins button.
        Play.Tap("MainMenu", "OnAdCoinsPressed");
        Host.Run(0.6f);
        Play.Tap("IAPScreen", "onGetCoins");
        Host.Run(0.9f);
        Assert.True(Play.Shown(iap.CoinsPanel));
        Assert.False(Play.Shown(iap.CoinsButton));
        // Offer 1 on the coins page starts the 15-gold pack; with billing not set to pay it ends
        // in one failure event.
        Play.Tap("IAPScreen", "Offer1Selected");
        Assert.Equal(1, Play.Events("IAPScreen:AddGold:BuyGold15:Fail"));

        // The first back leaves the coins page but stays in the in-app view with the coins button
        // back; the second closes the in-app screen itself.
        Play.Tap("MainMenu", "OnBackButtonPressed");
        Host.Run(1.1f);
        Assert.True(menu.isIAPView);
        Assert.False(Play.Shown(iap.CoinsPanel));
        Assert.True(Play.Shown(iap.CoinsButton));
        Play.Tap("MainMenu", "OnBackButtonPressed");
        Host.Run(2.1f);
        Assert.False(menu.isIAPView);
        Assert.False(Play.Shown(iap.IAPScreen));
    }

    [Fact]
    public void InAppPanelBuysCashPacksRefreshesBalancesAndCloses()
    {
        Play.Menu();
        PreferenceManager.incrementPlayerCoins(5);
        // 5 coins cannot pay the 10-coin refill, so the in-app panel opens on its coins offers.
        Play.Tap("MainMenu", "OnEnergyRefillPressed");
        Assert.True(Play.Active("InAppPanel/CoinsOffers"));
        Assert.False(Play.Active("InAppPanel/CashOffers"));

        // With billing set to pay, offer 1 credits 3750 cash at once; both the panel's and the
        // menu's labels update, and coins stay at 5.
        GoogleIAB.SetPaysForTest(true);
        Play.Tap("InAppPanel", "Offer1Selected");
        Assert.Equal(3750, PreferenceManager.getPlayerCash());
        Assert.Equal("3750", Play.Text("InAppPanel/Cash"));
        Assert.Equal("5", Play.Text("InAppPanel/Coins"));
        Assert.Equal("3750", Play.Text("MainMenu/Cash"));

        Play.Tap("InAppPanel", "OnClosePressed");
        Assert.False(Play.Active("InAppPanel"));
    }

    [Fact]
    public void BillingFillsPricesAndCreditsAnOwnedPurchaseOnce()
    {
        Play.Fresh();
        PreferenceManager.SetCineMaticHasPlayed();
        // The coin purchase is paid and stepped before Scenes.Start, so it is found as owned when
        // billing starts up and credited then.
        GoogleIAB.SetPaysForTest(true);
        GoogleIAB.purchaseProduct(InAppHandler.InAppID_Coins2);
        Host.Step();
        Scenes.Start();
        Host.Run(0.2f);
        // The price list holds 14 products once the inventory has arrived.
        Assert.Equal(14, Constants.InApp_PriceList.Count);
        Assert.Equal(InAppHandler.Coins2, PreferenceManager.getPlayerCoins());

        // Consumed, so the next query credits nothing more and the pack can be bought again.
        InAppHandler.RestorePurchases();
        Assert.Equal(InAppHandler.Coins2, PreferenceManager.getPlayerCoins());
        // Host.Step lets the new purchase's result arrive before the balance is read.
        InAppHandler.Purchase_Coins2();
        Host.Step();
        Assert.Equal(2 * InAppHandler.Coins2, PreferenceManager.getPlayerCoins());
    }

    [Fact]
    public void AdsRequestLoadAndShow()
    {
        Play.Menu();
        // Requesting loads one interstitial; showing it is expected to load the next one, giving
        // one show and two loads.
        AdManager.RequestAdMobInterstitial();
        Assert.True(AdManager.interstitial.IsLoaded());
        AdManager.ShowAdmobInterstitial();
        Assert.Equal(1, GoogleMobileAds.Api.InterstitialAd.ShowCount);
        Assert.Equal(2, GoogleMobileAds.Api.InterstitialAd.LoadCount);

        // The second load while one is pending adds no request; Host.Step then lets that ad become
        // ready before it is shown.
        AdManager.LoadMopub();
        AdManager.LoadMopub();
        Assert.Equal(new[] { AdManager.MP_AllInterstitial }, MoPubAndroid.requests);
        Host.Step();
        AdManager.ShowMopub();
        Assert.Equal(1, MoPubAndroid.shows);

        // A placement is passed to the component on the UpsightManager object, which records it
        // once.
        AdManager.ShowPHContent(AdManager.PH_MAINMENU);
        Assert.Equal(AdManager.PH_MAINMENU, Play.Get<UpsightAdmanager>("UpsightManager").requests.Single());
    }

    [Fact]
    public void LeaderboardAnalyticsAndTapstreamSession()
    {
        // These counters are static, so they are zeroed here to count only what opening the menu
        // and the tap below do.
        PlayServicesManager.LeaderboardShows = 0;
        Tapstream.SessionsCreated = 0;
        Play.Menu();
        // Opening the menu starts one analytics session and logs one menu-screen event; the
        // leaderboard button then shows the board once.
        Assert.Equal(1, Tapstream.SessionsCreated);
        Assert.Equal(1, Play.Events("SplashStart:MainMenuScreen"));
        Play.Tap("MainMenu", "OnLeaderboardPressed");
        Assert.Equal(1, PlayServicesManager.LeaderboardShows);
    }

    // Rules the menu jobs rest on.

    [Fact]
    public void ShortfallPicksTheSmallestCoveringPackAtItsEdgesAndNoneBeyondTheLargest()
    {
        // Item 2 costs 5000, so 1250 cash is 3750 short and the 3750 pack covers it exactly; one
        // cash less makes it 3751 short and the 7500 pack is chosen.
        Play.Menu();
        PreferenceManager.setLevelUnlocked(2);
        PreferenceManager.setRiotLevelUnlocked(2);
        PreferenceManager.incrementPlayerCash(1250);
        Play.Tap("Item2", "buyItem");
        Assert.NotEqual(0, Play.Events("Fail:BuyCash3750"));
        PreferenceManager.decrementPlayerCash(1);
        Play.Tap("Item2", "buyItem");
        Assert.Equal(1, Play.Events("Fail:BuyCash7500"));

        // Item 3 is paid in gold and opened by riot level 2: with 35 coins the 15-gold pack covers
        // it exactly, so it costs 50, and at 34 the gap is 16 and the 30 pack is chosen.
        PreferenceManager.incrementPlayerCoins(35);
        Play.Tap("Item3", "buyItem");
        Assert.Equal(1, Play.Events("Fail:BuyGold15"));
        PreferenceManager.decrementPlayerCoins(1);
        Play.Tap("Item3", "buyItem");
        Assert.Equal(1, Play.Events("Fail:BuyGold30"));

        // At a cost of 300000 no pack covers the gap, so no purchase is started at all; the log is
        // cleared first so only this tap's lines are searched.
        Play.Get<StoreItemSctipt>("Item2").itemCost = 300000;
        Debug.Lines.Clear();
        Play.Tap("Item2", "buyItem");
        Assert.DoesNotContain(Debug.Lines, line => line.Contains("purchaseProduct"));
    }

    [Fact]
    public void UnpaidPurchaseCreditsNothingAndOpensTheCoinsPage()
    {
        MainMenu menu = Play.Menu();
        // With billing not set to pay, a gold buy with no coins credits nothing, buys nothing and
        // opens the coins page of the in-app screen after 1.5 s.
        PreferenceManager.setRiotLevelUnlocked(2);
        Play.Tap("Item3", "buyItem");
        Host.Run(1.5f);
        Assert.Equal(0, PreferenceManager.getPlayerCoins());
        Assert.False(PreferenceManager.getitemBought(3));
        Assert.True(menu.isIAPView);
        Assert.True(Play.Shown(Play.Get<IAPScreenManager>("IAPScreen").CoinsPanel));
    }

    [Fact]
    public void PaidPurchaseIsVerifiedCreditedOnceAndConsumedButAnUnsignedOneIsNot()
    {
        Play.Menu();
        // Offer 2 is the Coins2 pack; paid twice it credits twice, so each purchase is consumed
        // after crediting.
        GoogleIAB.SetPaysForTest(true);
        Play.Tap("IAPScreen", "Offer2Selected");
        Assert.Equal(InAppHandler.Coins2, PreferenceManager.getPlayerCoins());
        Assert.Equal(1, Play.Events(":BuyGold30:Success"));
        Play.Tap("IAPScreen", "Offer2Selected");
        Assert.Equal(2 * InAppHandler.Coins2, PreferenceManager.getPlayerCoins());

        // A receipt with an empty signature is refused, so the product in it adds no cash.
        InAppHandler handler = Object.FindObjectOfType<InAppHandler>();
        handler.verifyReceiptForAndroid("{\"productId\":\"psb0008\"}", "");
        Assert.Equal(0, PreferenceManager.getPlayerCash());
    }

    [Fact]
    public void RepeatedInventoryQueriesAndAnAlreadyOwnedItemCreditOnceWithoutThrowing()
    {
        Play.Menu();
        // Two inventory queries in a row must not credit anything twice or fail, and the price
        // list still holds the Cash1 price.
        InAppHandler.RestorePurchases();
        InAppHandler.RestorePurchases();
        Assert.Equal("$0.99", Constants.InApp_PriceList[InAppHandler.InAppID_Cash1]);

        // Bought while the handler was away: the next purchase is refused as owned, re-queried,
        // verified and credited.
        GameObject billing = Object.FindObjectOfType<InAppHandler>().gameObject;
        // With the handler's object inactive the paid Cash1 purchase is not credited, so cash is
        // still 0 when the object is active again.
        billing.SetActive(false);
        GoogleIAB.SetPaysForTest(true);
        InAppHandler.Purchase_Cash1();
        Host.Step();
        billing.SetActive(true);
        Assert.Equal(0, PreferenceManager.getPlayerCash());
        // This second purchase of the same product is the one refused as owned; its recovery
        // credits Cash1 once, with no logged error.
        InAppHandler.Purchase_Cash1();
        Host.Step();
        Assert.Equal(InAppHandler.Cash1, PreferenceManager.getPlayerCash());
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void NoAdOnceRemovedAndMoPubLoadsVideoEveryThirdCall()
    {
        Play.Menu();
        // With ads removed each ad call made here does nothing: no interstitial is created, no
        // request or show is recorded, and no placement reaches the UpsightManager object.
        PreferenceManager.AdsRemoved = true;
        AdManager.RequestAdMobInterstitial();
        AdManager.ShowAdmobInterstitial();
        AdManager.LoadMopub();
        AdManager.LoadMopub();
        AdManager.ShowMopub();
        AdManager.ShowPHContent(AdManager.PH_STOREOPEN);
        Assert.Null(AdManager.interstitial);
        Assert.Empty(MoPubAndroid.requests);
        Assert.Equal(0, MoPubAndroid.shows);
        Assert.Empty(Play.Get<UpsightAdmanager>("UpsightManager").requests);

        PreferenceManager.AdsRemoved = false;
        // Deleting the stored count restarts the cycle, and each call marks the last ad as shown
        // so the next load is allowed. Seven calls give six requests, with video second and fifth,
        // three apart.
        PlayerPrefs.DeleteKey(AdManager.AD_COUNT_PREFERENCE);
        for (int call = 1; call <= 7; call++)
        {
            AdManager.LoadMopub();
            MoPubAndroidManager.INTERSTITIAL_AD_STATE = MoPubAndroidManager.INTERSTITIAL_STATES.SHOWN;
        }
        string i = AdManager.MP_AllInterstitial, v = AdManager.MP_VIDEO;
        Assert.Equal(new[] { i, v, i, i, v, i }, MoPubAndroid.requests);

        // A loading or ready ad blocks the next request.
        MoPubAndroidManager.INTERSTITIAL_AD_STATE = MoPubAndroidManager.INTERSTITIAL_STATES.READY;
        AdManager.LoadMopub();
        Assert.Equal(6, MoPubAndroid.requests.Count);
    }

    [Fact]
    public void EnergyRegeneratesEveryTenMinutesAndARefillNeedsCoinsAndRoom()
    {
        Play.Menu();
        for (int i = 0; i < 3; i++)
            EnergyManager.UseEnergy();
        // The energy time is saved as a tick count in text. Moving it 1250 s back gives two
        // 10-minute (600 s) refills, so 10 - 3 + 2 = 9, and the next one is 600 - 50 = 550 s away.
        long ticks = long.Parse(PlayerPrefs.GetString("EnergyTime"));
        PlayerPrefs.SetString("EnergyTime", (ticks - System.TimeSpan.FromSeconds(1250).Ticks).ToString());
        Assert.Equal(9, EnergyManager.EnergyValue);
        Assert.InRange(EnergyManager.RemainingSeconds, 549f, 551f);

        // Full energy has no wait, and a refill then takes none of the 20 coins and opens no panel
        // because there is no room.
        EnergyManager.FillEnergy();
        Assert.Equal(0f, EnergyManager.RemainingSeconds);
        PreferenceManager.incrementPlayerCoins(20);
        Play.Tap("MainMenu", "OnEnergyRefillPressed");
        Assert.Equal(20, PreferenceManager.getPlayerCoins());
        Assert.False(Play.Active("InAppPanel"));
        // The energy panel reports full energy and hides its fill button.
        Play.Tap("MainMenu", "OnEnergyPressed");
        Assert.Equal("YOUR ENERGY IS CURRENTLY FULL", Play.Text("EnergyFillText"));
        Assert.False(Play.Active("EnergyFillButton"));
    }

    [Fact]
    public void LevelButtonLocksFollowTheProgressOfTheirOwnMode()
    {
        Play.Menu();
        // Riot progress 3 opens riot buttons up to 3 but leaves escape button 2 locked;
        // MaxUnlockedLevel is expected to be 3, the riot progress.
        PreferenceManager.setRiotLevelUnlocked(3);
        Play.Tap("MainMenu", "OnPlayButtonPressed");
        Assert.True(Play.Get<LevelButtonController>("RiotLevels/3").activeState.activeSelf);
        Assert.True(Play.Get<LevelButtonController>("RiotLevels/4").lockedState.activeSelf);
        Assert.True(Play.Get<LevelButtonController>("EscapeLevels/2").lockedState.activeSelf);
        Assert.Equal(3, LevelButtonController.MaxUnlockedLevel);
    }

    [Fact]
    public void BackClosesIapBeforeEnergyAndIsIgnoredWhileInputIsLocked()
    {
        MainMenu menu = Play.Menu();
        // The in-app screen opens on top of the energy panel; a back during its 0.6 s opening is
        // ignored, so the view is still the in-app one.
        Play.Tap("MainMenu", "OnEnergyPressed");
        Play.Tap("MainMenu", "OnAdCoinsPressed");
        Play.Tap("MainMenu", "OnBackButtonPressed");
        Assert.True(menu.isIAPView);
        Host.Run(0.6f);
        // Once input is free, back closes the in-app screen first and the energy panel is shown
        // again.
        Play.Tap("MainMenu", "OnBackButtonPressed");
        Assert.False(menu.isIAPView);
        Host.Run(0.6f);
        Assert.True(Play.Shown(menu.Energy));
        Host.Run(2f);
        // Only the next back closes the energy panel, and only the one after that quits.
        Play.Tap("MainMenu", "OnBackButtonPressed");
        Host.Run(0.6f);
        Assert.False(Play.Shown(menu.Energy));
        Assert.Equal(0, Application.QuitCalled);
        Play.Tap("MainMenu", "OnBackButtonPressed");
        Assert.Equal(1, Application.QuitCalled);
    }

    [Fact]
    public void RateUsAsksOnlyAtLevelsTwoAndFiveUntilAnswered()
    {
        // Indexed by level, so slots 2 and 5 are the ones expected to be 1 and slot 0 is never
        // used.
        int[] asked = { 0, 0, 0, 0, 0, 0 };
        MainMenu menu = Play.Menu();
        for (int level = 1; level <= 5; level++)
        {
            // XP is set to the start of each level, (level - 1) * 100, before continuing from the
            // level-up screen.
            PlayerPrefs.SetInt("XPPoints", (level - 1) * 100);
            Play.Tap("MainMenu", "OnLevelUpContinuePressed");
            Host.Run(1.1f);
            if (Play.Shown(menu.RateUs))
            {
                asked[level]++;
                // LATER at level 2 lets the prompt come back at 5; NO at level 5 ends it, so a
                // later level 2 no longer asks.
                Play.Tap("MainMenu", level == 2 ? "RateUsLATER" : "RateUsNO");
                Host.Run(0.6f);
            }
        }
        Assert.Equal(new[] { 0, 0, 1, 0, 0, 1 }, asked);

        PlayerPrefs.SetInt("XPPoints", 100);
        Play.Tap("MainMenu", "OnLevelUpContinuePressed");
        Host.Run(1.1f);
        Assert.False(Play.Shown(menu.RateUs));
    }
}
