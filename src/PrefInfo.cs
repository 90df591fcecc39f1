using System;
using UnityEngine;

/// <summary>
/// Every saved value of the game, kept in PlayerPrefs.
/// </summary>
public static class PrefInfo
{
    /// <summary>
    /// Ads are on unless saved off.
    /// </summary>
    public static bool IsUsingAd()
    {
        return PlayerPrefs.GetInt("UsingAd", 1) == 1;
    }

    public static int GetArchivementLevel(int id)
    {
        return PlayerPrefs.GetInt("ArchivementLevel_" + id, 0);
    }

    public static void SetArchivementLevel(int id, int level)
    {
        PlayerPrefs.SetInt("ArchivementLevel_" + id, level);
    }

    public static int GetTotalCut()
    {
        return PlayerPrefs.GetInt("TotalCut", 0);
    }

    /// <summary>
    /// The highest level finished in that mode, 0 when none.
    /// </summary>
    public static int GetTotalFinishedLevel(GameMode mode)
    {
        return PlayerPrefs.GetInt("FinishedLevel_" + mode, 0);
    }

    /// <summary>
    /// Records a finished level; only a level higher than the saved one replaces it.
    /// </summary>
    public static void SetSelectedLevel(int level, GameMode mode)
    {
        if (level > GetTotalFinishedLevel(mode))
            PlayerPrefs.SetInt("FinishedLevel_" + mode, level);
    }

    public static int GetTotalPlayTime()
    {
        return PlayerPrefs.GetInt("TotalPlayTime", 0);
    }

    public static void SetTotalPlayTime(int value)
    {
        PlayerPrefs.SetInt("TotalPlayTime", value);
    }

    /// <summary>
    /// The last hint index shown in that level, -1 when none.
    /// </summary>
    public static int GetLevelSingleHint(int level, GameMode mode)
    {
        return PlayerPrefs.GetInt("LevelHint_" + mode + "_" + level, -1);
    }

    public static void SetLevelSingleHint(int level, GameMode mode, int value)
    {
        PlayerPrefs.SetInt("LevelHint_" + mode + "_" + level, value);
    }

    /// <summary>
    /// Saved as ticks; never spun gives year 1, so the first day's spin is ready.
    /// </summary>
    public static DateTime GetLastSpinTime()
    {
        return new DateTime(long.Parse(PlayerPrefs.GetString("LastSpinTime", "0")));
    }

    public static void SetLastSpinTime(DateTime time)
    {
        PlayerPrefs.SetString("LastSpinTime", time.Ticks.ToString());
    }

    public static int GetTotalHint()
    {
        return PlayerPrefs.GetInt("TotalHint", 0);
    }

    public static void SetTotalHint(int value)
    {
        PlayerPrefs.SetInt("TotalHint", value);
    }

    public static int GetTotalSkip()
    {
        return PlayerPrefs.GetInt("TotalSkip", 0);
    }

    public static void SetTotalSkip(int value)
    {
        PlayerPrefs.SetInt("TotalSkip", value);
    }

    public static int GetCoin()
    {
        return PlayerPrefs.GetInt("Coin", 0);
    }

    public static void SetCoin(int value)
    {
        PlayerPrefs.SetInt("Coin", value);
    }
}
