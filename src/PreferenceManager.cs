/*
 * Reads and writes saved progress, balances and gun upgrades through static calls, each bound to a
 * fixed PlayerPrefs key. Nothing is cached, so every call goes to PlayerPrefs and a write is seen
 * by the next read. Booleans are stored as the ints 1 and 0, and per-item and per-gun values
 * append their number to a base key. Coin and cash changes read the stored balance and write it
 * back adjusted. Level progress only moves forward, and XP is one stored total from which both the
 * level and the progress within it are derived.
 */
using UnityEngine;

/// <summary>
/// Saved progress and balances, kept in PlayerPrefs.
/// </summary>
public class PreferenceManager
{
    const string KEY_COINS = "PlayerCoins";
    const string KEY_CASH = "PlayerCash";
    const string KEY_ESCAPE_LEVEL = "EscapeLevel";
    const string KEY_RIOT_LEVEL = "RiotLevel";
    const string KEY_XP = "XPPoints";
    const string KEY_FIRST_LAUNCH = "FirstLaunch";
    const string KEY_CINEMATIC = "CineMaticHasPlayed";
    const string KEY_ITEM_BOUGHT = "ItemBought";
    const string KEY_ITEM_EQUIPPED = "ItemEquipped";
    const string KEY_ADS_REMOVED = "AdsRemoved";
    const string KEY_RATED_US = "HasRatedUs";

    public const int XP_PER_LEVEL = 100;

    /// <summary>
    /// An absent key, or any stored value other than 1, reads as false.
    /// </summary>
    public static bool AdsRemoved
    {
        get { return PlayerPrefs.GetInt(KEY_ADS_REMOVED, 0) == 1; }
        set { PlayerPrefs.SetInt(KEY_ADS_REMOVED, value ? 1 : 0); }
    }

    public static bool HasRatedUs
    {
        get { return PlayerPrefs.GetInt(KEY_RATED_US, 0) == 1; }
        set { PlayerPrefs.SetInt(KEY_RATED_US, value ? 1 : 0); }
    }

    public static int getPlayerCoins()
    {
        return PlayerPrefs.GetInt(KEY_COINS, 0);
    }

    public static int getPlayerCash()
    {
        return PlayerPrefs.GetInt(KEY_CASH, 0);
    }

    /// <summary>
    /// Reads the current balance and stores it plus amount, so a negative amount lowers it.
    /// </summary>
    public static void incrementPlayerCoins(int amount)
    {
        PlayerPrefs.SetInt(KEY_COINS, getPlayerCoins() + amount);
    }

    public static void incrementPlayerCash(int amount)
    {
        PlayerPrefs.SetInt(KEY_CASH, getPlayerCash() + amount);
    }

    /// <summary>
    /// The same read and write as the increments, subtracting instead.
    /// </summary>
    public static void decrementPlayerCoins(int amount)
    {
        PlayerPrefs.SetInt(KEY_COINS, getPlayerCoins() - amount);
    }

    public static void decrementPlayerCash(int amount)
    {
        PlayerPrefs.SetInt(KEY_CASH, getPlayerCash() - amount);
    }

    /// <summary>
    /// Defaults to 1, so a new save starts with the first escape level open.
    /// </summary>
    public static int getEscapeLevel()
    {
        return PlayerPrefs.GetInt(KEY_ESCAPE_LEVEL, 1);
    }

    public static int getRiotLevel()
    {
        return PlayerPrefs.GetInt(KEY_RIOT_LEVEL, 1);
    }

    /// <summary>
    /// The escape progress, not the XP level that getXP_LEVEL derives.
    /// </summary>
    public static int getLevelNumber()
    {
        return getEscapeLevel();
    }

    /// <summary>
    /// Raises escape progress to at least level; it never goes down.
    /// </summary>
    public static void setLevelUnlocked(int level)
    {
        // With 3 stored, setLevelUnlocked(2) keeps 3 and setLevelUnlocked(4) stores 4, so
        // replaying an earlier level cannot lower progress.
        if (level > getEscapeLevel())
            PlayerPrefs.SetInt(KEY_ESCAPE_LEVEL, level);
    }

    public static void setRiotLevelUnlocked(int level)
    {
        // The same forward-only rule as setLevelUnlocked, on the riot key.
        if (level > getRiotLevel())
            PlayerPrefs.SetInt(KEY_RIOT_LEVEL, level);
    }

    public static int getXP_LEVEL()
    {
        // Integer division gives the level: 0 to 99 XP is level 1, and 250 XP is 250 / 100 + 1 =
        // 3.
        return PlayerPrefs.GetInt(KEY_XP, 0) / XP_PER_LEVEL + 1;
    }

    /// <summary>
    /// Also gives the XP earned into the current level (start) and the XP the level needs (end).
    /// </summary>
    public static int getXP_LEVEL(ref int start, ref int end)
    {
        // With 250 XP, start becomes 50 and end becomes 100, which is 50 of the 100 XP needed to
        // go from level 3 to level 4.
        start = PlayerPrefs.GetInt(KEY_XP, 0) % XP_PER_LEVEL;
        end = XP_PER_LEVEL;
        return getXP_LEVEL();
    }

    public static bool isFirstLaunch()
    {
        // An absent key reads as 1, so every run counts as a first launch until setFirstLaunch
        // stores 0.
        return PlayerPrefs.GetInt(KEY_FIRST_LAUNCH, 1) == 1;
    }

    public static void setFirstLaunch()
    {
        PlayerPrefs.SetInt(KEY_FIRST_LAUNCH, 0);
    }

    public static void SetCineMaticHasPlayed()
    {
        PlayerPrefs.SetInt(KEY_CINEMATIC, 1);
    }

    /// <summary>
    /// Returns 1 once SetCineMaticHasPlayed has run and 0 before that; Scenes.Start compares the
    /// result with 1.
    /// </summary>
    public static int getCineMaticHasPlayed()
    {
        return PlayerPrefs.GetInt(KEY_CINEMATIC, 0);
    }

    public static bool getitemBought(int item)
    {
        // The item number is appended to the key, so item 3 reads ItemBought3 and each item keeps
        // its own flag.
        return PlayerPrefs.GetInt(KEY_ITEM_BOUGHT + item, 0) == 1;
    }

    public static void setitemBought(int item)
    {
        PlayerPrefs.SetInt(KEY_ITEM_BOUGHT + item, 1);
    }

    /// <summary>
    /// 0 means nothing is equipped.
    /// </summary>
    public static int getItemEquipped()
    {
        return PlayerPrefs.GetInt(KEY_ITEM_EQUIPPED, 0);
    }

    public static void setItemEquipped(int item)
    {
        // Any int is stored as given; Controller3DExample1.refreshWeapon shows the model whose
        // item number equals it.
        PlayerPrefs.SetInt(KEY_ITEM_EQUIPPED, item);
    }

    //-------------------- AIRGUN UPGRADES ----------------------
    // Same keys as ItemUpgradeManager's backup, without its "bkp" prefix.

    public static float getAirGunDamage(int index)
    {
        // The index picks the gun in both the key and the STATCONSTANTS array. The default is
        // looked up before PlayerPrefs is read, so an index outside 0 to 3 throws even when a
        // value is saved. An unsaved gun 2 reads GunMinDamage[2], which is 20.
        return PlayerPrefs.GetFloat("AirGunDamage" + index, STATCONSTANTS.GunMinDamage[index]);
    }

    public static void setAirGunDamage(int index, float value)
    {
        PlayerPrefs.SetFloat("AirGunDamage" + index, value);
    }

    public static int getAirGunDamageLevel(int index)
    {
        // Upgrade levels start at 0 and are stored apart from the stat values, so setting one
        // leaves the other unchanged.
        return PlayerPrefs.GetInt("AirGunDamageLevel" + index, 0);
    }

    public static void setAirGunDamageLevel(int index, int level)
    {
        PlayerPrefs.SetInt("AirGunDamageLevel" + index, level);
    }

    public static float getAirGunZoom(int index)
    {
        // Zoom falls back to GunMinBarrel, capacity to GunMinEngine and stability to GunMinArmor,
        // with the same index rule as damage.
        return PlayerPrefs.GetFloat("AirGunZoom" + index, STATCONSTANTS.GunMinBarrel[index]);
    }

    public static void setAirGunZoom(int index, float value)
    {
        PlayerPrefs.SetFloat("AirGunZoom" + index, value);
    }

    public static int getAirGunZoomLevel(int index)
    {
        return PlayerPrefs.GetInt("AirGunZoomLevel" + index, 0);
    }

    public static void setAirGunZoomLevel(int index, int level)
    {
        PlayerPrefs.SetInt("AirGunZoomLevel" + index, level);
    }

    public static float getAirGunCapacity(int index)
    {
        return PlayerPrefs.GetFloat("AirGunCapacity" + index, STATCONSTANTS.GunMinEngine[index]);
    }

    public static void setAirGunCapacity(int index, float value)
    {
        PlayerPrefs.SetFloat("AirGunCapacity" + index, value);
    }

    public static int getAirGunCapacityLevel(int index)
    {
        return PlayerPrefs.GetInt("AirGunCapacityLevel" + index, 0);
    }

    public static void setAirGunCapacityLevel(int index, int level)
    {
        PlayerPrefs.SetInt("AirGunCapacityLevel" + index, level);
    }

    public static float getAirGunStability(int index)
    {
        return PlayerPrefs.GetFloat("AirGunStability" + index, STATCONSTANTS.GunMinArmor[index]);
    }

    public static void setAirGunStability(int index, float value)
    {
        PlayerPrefs.SetFloat("AirGunStability" + index, value);
    }

    public static int getAirGunStabilityLevel(int index)
    {
        return PlayerPrefs.GetInt("AirGunStabilityLevel" + index, 0);
    }

    public static void setAirGunStabilityLevel(int index, int level)
    {
        PlayerPrefs.SetInt("AirGunStabilityLevel" + index, level);
    }
}
