// Stands in for the AppsFlyer analytics SDK wrapper: logs the events instead of sending them.
using UnityEngine;

public class AppflyerManager
{
    public static AppflyerManager Instance { get; } = new AppflyerManager();

    public void Track_LevelPassEvent(int level, GameMode mode)
    {
        Debug.Log("AppsFlyer level pass: " + mode + " " + level);
    }
}
