using System;
using UnityEngine;

/// <summary>
/// Play energy: 10 points at most, one point back every 600 seconds of real time, one point to
/// start a mission. The value and the time of the last regained point are kept in PlayerPrefs.
/// </summary>
public class EnergyManager
{
    public const int MaxEnergy = 10;
    public const int SecondsPerPoint = 600;

    const string KEY_ENERGY = "EnergyValue";
    const string KEY_ENERGY_TIME = "EnergyTime";

    public static int EnergyValue
    {
        get
        {
            Regenerate();
            return PlayerPrefs.GetInt(KEY_ENERGY, MaxEnergy);
        }
    }

    public static float EnergyPercentage
    {
        get { return EnergyValue / (float)MaxEnergy; }
    }

    /// <summary>
    /// Seconds until the energy is full again; 0 when it is full.
    /// </summary>
    public static float RemainingSeconds
    {
        get
        {
            int value = EnergyValue;
            if (value >= MaxEnergy)
                return 0;
            return (MaxEnergy - value) * SecondsPerPoint - (float)(Now() - LastPointTime()).TotalSeconds;
        }
    }

    public static bool HasEnoughEnergyToPlay()
    {
        return EnergyValue >= 1;
    }

    public static void UseEnergy()
    {
        int value = EnergyValue;
        if (value < 1)
            return;
        // A full bar starts regenerating from the moment the first point is spent.
        if (value >= MaxEnergy)
            SetLastPointTime(Now());
        PlayerPrefs.SetInt(KEY_ENERGY, value - 1);
    }

    public static void FillEnergy()
    {
        PlayerPrefs.SetInt(KEY_ENERGY, MaxEnergy);
    }

    static void Regenerate()
    {
        int value = PlayerPrefs.GetInt(KEY_ENERGY, MaxEnergy);
        if (value >= MaxEnergy)
            return;
        DateTime last = LastPointTime();
        int points = (int)((Now() - last).TotalSeconds / SecondsPerPoint);
        if (points <= 0)
            return;
        value = Math.Min(MaxEnergy, value + points);
        PlayerPrefs.SetInt(KEY_ENERGY, value);
        SetLastPointTime(last.AddSeconds(points * SecondsPerPoint));
    }

    static DateTime Now()
    {
        return DateTime.UtcNow;
    }

    static DateTime LastPointTime()
    {
        return new DateTime(long.Parse(PlayerPrefs.GetString(KEY_ENERGY_TIME, Now().Ticks.ToString())), DateTimeKind.Utc);
    }

    static void SetLastPointTime(DateTime time)
    {
        PlayerPrefs.SetString(KEY_ENERGY_TIME, time.Ticks.ToString());
    }
}
