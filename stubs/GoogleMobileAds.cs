// Stand-in for the Google Mobile Ads (AdMob) Unity plug-in, namespace GoogleMobileAds.Api: an
// interstitial becomes loaded when requested; Show logs, counts, and the ad closes at once
// (AdClosed is raised and it is no longer loaded). Static counters are for tests.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class BannerView { }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message;
    }

    public class InterstitialAd
    {
        public static int LoadCount, ShowCount;

        public event EventHandler<EventArgs> AdClosed;

        readonly string adUnitId;
        bool loaded;

        public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }

        public void LoadAd(AdRequest request)
        {
            LoadCount++;
            loaded = true;
            Debug.Log("AdMob: interstitial " + adUnitId + " loaded");
        }

        public bool IsLoaded() { return loaded; }

        public void Show()
        {
            if (!loaded) { Debug.Log("AdMob: interstitial " + adUnitId + " not loaded, nothing shown"); return; }
            ShowCount++;
            loaded = false;
            Debug.Log("AdMob: interstitial " + adUnitId + " shown and closed");
            AdClosed?.Invoke(this, EventArgs.Empty);
        }
    }
}
