using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The engine stand-in and the game keep static state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game the way start/ does and drives it as a player would.
/// </summary>
static class Play
{
    /// <summary>
    /// A new process as far as the game can tell: engine, prefs, stand-ins and the game's statics.
    /// </summary>
    public static void Fresh()
    {
        Host.Reset();
        Constants.SelectedGameMode = Constants.GAME_MODE.NORMAL;
        Constants.Selected_Level = 1;
        Constants.OnNextPressed = false;
        Constants.isAttackStart = false;
        Constants.CashSelected = false;
        Constants.IAPEventFlowString = string.Empty;
        Constants.InApp_PriceList.Clear();
        Constants.lastSurvKilled = 0;
        LevelButtonController.MaxUnlockedLevel = 1;
        const BindingFlags hidden = BindingFlags.NonPublic | BindingFlags.Static;
        typeof(InAppHandler).GetField("initialized", hidden).SetValue(null, false);
        typeof(InAppHandler).GetField("InAppCanceled", hidden).SetValue(null, (Action)delegate { });
        typeof(InAppHandler).GetField("InAppCompleted", hidden).SetValue(null, (Action)delegate { });
        GoogleIAB.ResetForTest();
        MoPubAndroid.requests.Clear();
        MoPubAndroid.shows = 0;
        MoPubAndroidManager.INTERSTITIAL_AD_STATE = MoPubAndroidManager.INTERSTITIAL_STATES.NOT_LOADED;
        GoogleMobileAds.Api.InterstitialAd.LoadCount = 0;
        GoogleMobileAds.Api.InterstitialAd.ShowCount = 0;
        AdManager.interstitial = null;
        GA_Design.Events.Clear();
        Scenes.Register();
    }

    /// <summary>
    /// Launches through "Loading" to the menu; firstLaunch keeps Play's shortcut into level 1.
    /// </summary>
    public static MainMenu Menu(bool firstLaunch = false)
    {
        Fresh();
        PreferenceManager.SetCineMaticHasPlayed();
        if (!firstLaunch)
            PreferenceManager.setFirstLaunch();
        Scenes.Start();
        Host.Run(0.2f);
        Assert.Equal("Menu", Application.loadedLevelName);
        return Get<MainMenu>("MainMenu");
    }

    public static EnemySpawnManager Mission(Constants.GAME_MODE mode, int level)
    {
        Fresh();
        PreferenceManager.SetCineMaticHasPlayed();
        Constants.SelectedGameMode = mode;
        Constants.Selected_Level = level;
        Application.LoadLevel("office environment");
        Host.Run(0.2f);
        return Get<EnemySpawnManager>("EnemySpawnManager");
    }

    /// <summary>
    /// A button press as the UI sends it, then one frame.
    /// </summary>
    public static void Tap(string name, string message)
    {
        GameObject.Find(name).SendMessage(message);
        Host.Step();
    }

    public static T Get<T>(string name) where T : Component
    {
        return GameObject.Find(name).GetComponent<T>();
    }

    public static string Text(string name)
    {
        return Get<TextMesh>(name).text;
    }

    public static bool Active(string name)
    {
        return GameObject.Find(name) != null;
    }

    /// <summary>
    /// Walks the player's rig to a place; the triggers fire on the next fixed step.
    /// </summary>
    public static void MovePlayer(Vector3 position)
    {
        GameObject.FindGameObjectWithTag(Constants.TAG_PLAYER_POSITION).transform.position = position;
        Host.Step(2);
    }

    public static bool Shown(AnimateTweenUsingPositionArray panel)
    {
        return panel.transform.localPosition == panel.positions[0];
    }

    public static int Events(string text)
    {
        return GA_Design.Events.Count(e => e.Contains(text));
    }
}
