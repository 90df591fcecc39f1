// Stands in for the Facebook analytics SDK wrapper: logs the events instead of sending them.
using UnityEngine;

public class FacebookManager
{
    public static FacebookManager Instance { get; } = new FacebookManager();

    public void LogLevel(int level, GameMode mode)
    {
        Debug.Log("Facebook level: " + mode + " " + level);
    }
}
