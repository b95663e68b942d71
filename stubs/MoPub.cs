// Stand-in for the MoPub Android ads plug-in (MoPubAndroid, MoPubAndroidManager): a requested
// interstitial becomes READY on the next frame; a shown one is logged, counted and closes.
// `requests` and `shows` record what was asked, for tests.
using System.Collections.Generic;
using UnityEngine;

public static class MoPubAndroid
{
    public static List<string> requests = new List<string>();
    public static int shows;

    public static void requestInterstitalAd(string adUnitId)
    {
        requests.Add(adUnitId);
        Debug.Log("MoPub: interstitial requested " + adUnitId);
        Host.RunLater(() => MoPubAndroidManager.INTERSTITIAL_AD_STATE = MoPubAndroidManager.INTERSTITIAL_STATES.READY);
    }

    public static void showInterstitalAd()
    {
        shows++;
        Debug.Log("MoPub: interstitial shown and closed");
    }
}

public class MoPubAndroidManager
{
    public enum INTERSTITIAL_STATES { NOT_LOADED, LOADING, READY, SHOWN }

    public static INTERSTITIAL_STATES INTERSTITIAL_AD_STATE = INTERSTITIAL_STATES.NOT_LOADED;
}
