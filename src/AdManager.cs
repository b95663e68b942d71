/*
 * Loads and shows full-screen ads through static methods and forwards tagged content requests to
 * an UpsightAdmanager found in the scene. Every load and show path checks
 * PreferenceManager.AdsRemoved first and does nothing once ads are removed. The AdMob interstitial
 * lives in a static field. It is replaced on each request and requested again after every close.
 * The MoPubAndroid paths share MoPubAndroidManager.INTERSTITIAL_AD_STATE: a load runs only when
 * the state is neither READY nor LOADING and then sets LOADING, and a show runs only from READY
 * and then sets SHOWN. The instance callback methods only write to the log.
 */
using UnityEngine;
using GoogleMobileAds.Api;
using System;

public class AdManager
{

    public const string AD_COUNT_PREFERENCE = "AD_COUNT_PREFERENCE";
    public static int AD_COUNT_SESSION = 0;
    /// <summary>
    /// Persisted in PlayerPrefs under AD_COUNT_PREFERENCE and reads 0 before anything is stored; an
    /// increment such as AD_COUNT++ reads the stored value and writes the new one back.
    /// </summary>
    public static int AD_COUNT
    {
        get
        {
            return PlayerPrefs.GetInt(AD_COUNT_PREFERENCE, 0);
        }
        set
        {
            PlayerPrefs.SetInt(AD_COUNT_PREFERENCE, value);
        }
    }

    /// <summary>
    /// LoadMopub requests nothing while the running count is at or below this value, so with 1 the
    /// first call after a fresh install only raises the count.
    /// </summary>
    public const int SKIP_AD_TILL = 1;

    public const string TAPJOY_APP_SECRET_KEY = "YOUR_TAPJOY_APP_SECRET_KEY";
    public const string TAPJOY_APP_ID = "YOUR_TAPJOY_APP_ID";
    public const string TAPJOY_RECONNECT_ID = "YOUR_TAPJOY_RECONNECT_ID";
    
    public static bool TAPJOY_INIT = false;

    public const string CB_APPID = "YOUR_CHARTBOOST_APP_ID";
    public const string CB_APPSIGNATURE = "YOUR_CHARTBOOST_APP_SIGNATURE";

    //Tag Names
    public const string AdMob_BannerAd = "YOUR_ADMOB_BANNER_AD_UNIT_ID";
    public const string AdMob_AllInterstitial = "YOUR_ADMOB_INTERSTITIAL_AD_UNIT_ID";

    public const string PH_GAMELAUNCH = "game_launch";
    public const string PH_GAMERESUME = "game_resume";
    public const string PH_LEVELCOMPLETE = "level_complete";
    public const string PH_STOREOPEN = "store_open";
    public const string PH_MAINMENU = "main_menu";
    public const string PH_INAPPOPEN = "iap_open";

    public const int P_ANDROID = 0;
    public const int P_AMAZON = 1;
    public const int PLATFORM = P_ANDROID;

    public const string MP_BannerAd = "YOUR_MOPUB_BANNER_AD_UNIT_ID";
    public const string MP_AllInterstitial = "YOUR_MOPUB_INTERSTITIAL_AD_UNIT_ID";
    public const string MP_VIDEO = "YOUR_MOPUB_VIDEO_AD_UNIT_ID";

    
    public static BannerView bannerView;
    public static InterstitialAd interstitial;
    
    /// <summary>
    /// Replaces the static interstitial with a new InterstitialAd for the AdMob unit and starts
    /// loading it with an empty request. Loading finishes later, so IsLoaded stays false until
    /// then.
    /// </summary>
    public static void RequestAdMobInterstitial()
    {
        if(PreferenceManager.AdsRemoved)
            return;
        interstitial = new InterstitialAd(AdMob_AllInterstitial);

        AdRequest request = new AdRequest.Builder().Build();
        interstitial.LoadAd(request);

        Debug.Log("RequestAdMobInterstitial");
    }
    
    /// <summary>
    /// Needs RequestAdMobInterstitial to have run at least once, since interstitial is dereferenced
    /// directly. When the ad is loaded it attaches a close handler that requests the next ad, then
    /// shows it. Otherwise it starts a new request, replacing the pending object, and shows nothing
    /// on this call.
    /// </summary>
    public static void ShowAdmobInterstitial()
    {
        if(PreferenceManager.AdsRemoved)
            return;
        if (interstitial.IsLoaded())
        {
            // The handler is attached only to the object being shown. The request it makes stores
            // a fresh object in interstitial, so handlers do not build up on later ads.
            interstitial.AdClosed += delegate(object sender, EventArgs e) 
            {
                RequestAdMobInterstitial(); 
            };

            interstitial.Show();
            Debug.Log("ShowAdmonInterstitial");
        }
        else {
            RequestAdMobInterstitial();
        }

    }
    
    #region BANNERVIEW CALLBACKS
    /// <summary>
    /// Banner events only log; none of them changes ad state.
    /// </summary>
    public void HandleAdLoaded(object sender, EventArgs args)
    {
        Debug.Log("HandleAdLoaded event received.");
    }

    public void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        Debug.Log("HandleFailedToReceiveAd event received with message: " + args.Message);

    }

    public void HandleAdOpened(object sender, EventArgs args)
    {
        Debug.Log("HandleAdOpened event received");
    }

    void HandleAdClosing(object sender, EventArgs args)
    {
        Debug.Log("HandleAdClosing event received");
    }

    public void HandleAdClosed(object sender, EventArgs args)
    {
        Debug.Log("HandleAdClosed event received");
    }

    public void HandleAdLeftApplication(object sender, EventArgs args)
    {
        Debug.Log("HandleAdLeftApplication event received");
    }
    #endregion


    #region INTERSTITIAL CALLBACKS
    /// <summary>
    /// Interstitial events also only log; the reload after a close comes from the handler attached
    /// in ShowAdmobInterstitial.
    /// </summary>
    public void HandleInterstitialLoaded(object sender, EventArgs args)
    {
        Debug.Log("HandleInterstitialLoaded event received.");
    }

    public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        Debug.Log("HandleInterstitialFailedToLoad event received with message: " + args.Message);

    }

    public void HandleInterstitialOpened(object sender, EventArgs args)
    {
        Debug.Log("HandleInterstitialOpened event received");
    }

    void HandleInterstitialClosing(object sender, EventArgs args)
    {
        Debug.Log("HandleInterstitialClosing event received");
    }

    public void HandleInterstitialClosed(object sender, EventArgs args)
    {
        Debug.Log("HandleInterstitialClosed event received");
    }

    public void HandleInterstitialLeftApplication(object sender, EventArgs args)
    {
        Debug.Log("HandleInterstitialLeftApplication event received");
    }
    #endregion
    
    /// <summary>
    /// Looks the object up by the UpsightManager tag on every access, so the loaded scene must hold
    /// an active object with that tag and an UpsightAdmanager component.
    /// </summary>
    public static UpsightAdmanager upSightAdmanager{
        get{
            return GameObject.FindGameObjectWithTag("UpsightManager").GetComponent<UpsightAdmanager>();
        }
    }
    
    public static void ShowPHContent(string tag)
    {
            if (!PreferenceManager.AdsRemoved)
            {
                    upSightAdmanager.SendContentRequest(tag);
            }
    }
    
    /// <summary>
    /// Requests only when the shared state is neither READY nor LOADING, so repeated calls while an
    /// ad is pending or waiting start no second request. The state is set to LOADING right after
    /// the request is sent.
    /// </summary>
    private static void LoadMopubInterstitial()
    {
        Debug.Log("AD_LOG: ADManager.LoadMopubInterstitial");
        if (!PreferenceManager.AdsRemoved)
        {
            if (MoPubAndroidManager.INTERSTITIAL_AD_STATE != MoPubAndroidManager.INTERSTITIAL_STATES.READY && MoPubAndroidManager.INTERSTITIAL_AD_STATE != MoPubAndroidManager.INTERSTITIAL_STATES.LOADING)
            {
                Debug.Log("AD_LOG: Loading Interstitial. Ad State: " + MoPubAndroidManager.INTERSTITIAL_AD_STATE);
                MoPubAndroid.requestInterstitalAd(MP_AllInterstitial);
                MoPubAndroidManager.INTERSTITIAL_AD_STATE = MoPubAndroidManager.INTERSTITIAL_STATES.LOADING;
            }
            else
            {
                Debug.Log("AD_LOG: Interstitial is already laoded. Ad State: " + MoPubAndroidManager.INTERSTITIAL_AD_STATE);
            }
        }
    }

    /// <summary>
    /// Uses the same gate and the same interstitial state as LoadMopubInterstitial but requests the
    /// MP_VIDEO unit. A pending video therefore also blocks an interstitial load, and the reverse.
    /// </summary>
    private static void LoadMopubVideo()
    {
        Debug.Log("AD_LOG: ADManager.LoadMopubVideo");
        if (!PreferenceManager.AdsRemoved)
        {
            if (MoPubAndroidManager.INTERSTITIAL_AD_STATE != MoPubAndroidManager.INTERSTITIAL_STATES.READY && MoPubAndroidManager.INTERSTITIAL_AD_STATE != MoPubAndroidManager.INTERSTITIAL_STATES.LOADING)
            {
                Debug.Log("AD_LOG: Loading Interstitial. Ad State: " + MoPubAndroidManager.INTERSTITIAL_AD_STATE);
                MoPubAndroid.requestInterstitalAd(MP_VIDEO);
                MoPubAndroidManager.INTERSTITIAL_AD_STATE = MoPubAndroidManager.INTERSTITIAL_STATES.LOADING;
            }
            else
            {
                Debug.Log("AD_LOG: Interstitial is already laoded. Ad State: " + MoPubAndroidManager.INTERSTITIAL_AD_STATE);
            }
        }
    }

    /// <summary>
    /// Shows only from READY and marks the state SHOWN, which lets the next load call pass the
    /// gate; in any other state it just logs the state.
    /// </summary>
    private static void ShowMopubContent()
    {
        Debug.Log("AD_LOG: ADManager.ShowMopubContent");
        if (!PreferenceManager.AdsRemoved)
        {
			Debug.Log("AD_LOG: Mopub full show");
            if(MoPubAndroidManager.INTERSTITIAL_AD_STATE == MoPubAndroidManager.INTERSTITIAL_STATES.READY) 
            {
                MoPubAndroid.showInterstitalAd();
                MoPubAndroidManager.INTERSTITIAL_AD_STATE = MoPubAndroidManager.INTERSTITIAL_STATES.SHOWN;
            }
            else
            {
                Debug.Log("AD_LOG: Ad is not ready. Ad State: " + MoPubAndroidManager.INTERSTITIAL_AD_STATE);
            }
        }
    }
    
    //Permenant  shows
    public static void ShowMopub()
    {
        Debug.Log("AD_LOG: ADManager.ShowMopub");
        ShowMopubContent();
    }
    
    /// <summary>
    /// Raises the persisted count, then picks a unit. With SKIP_AD_TILL at 1, count 1 loads
    /// nothing, counts 2, 4 and 5 load the interstitial, and 3 and 6, being multiples of 3, load
    /// the video.
    /// </summary>
    public static void LoadMopub()
    {
		Debug.Log("AD_LOG: ADManager.LoadMopub");
        AD_COUNT++;
        if (AD_COUNT > SKIP_AD_TILL)
        {
            if (AD_COUNT == 1 || AD_COUNT % 3 == 0)
            {
				Debug.Log("AD_LOG: ADManager.LoadMopub -> LoadMopubVideo");
                LoadMopubVideo();
            }
            else
            {
                Debug.Log("AD_LOG: ADManager.LoadMopub -> LoadMopubInterstitial");
                LoadMopubInterstitial();
            }
        }
    }


}
