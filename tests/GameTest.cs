using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a freshly loaded scene and empty PlayerPrefs, and drives the game with
/// the start's commands.
/// </summary>
public abstract class GameTest
{
    static GameTest()
    {
        Environment.SetEnvironmentVariable("UNITY_PREFS", Path.Combine(Path.GetTempPath(), "game-tests.prefs"));
        Scenes.Register();
    }

    protected GameTest()
    {
        PlayerPrefs.DeleteAll();
        Environment.SetEnvironmentVariable("UNITY_INTERNET", null);
        UnityEngine.Random.InitState(1);
        Debug.messages.Clear();
    }

    /// <summary>Loads a scene and lets it start; scene 1 is then showing its menu.</summary>
    protected static void Load(int scene)
    {
        Host.LoadScene(scene);
        Host.Frame(3);
    }

    /// <summary>Runs the start's commands, one a line, and returns what the last one printed.</summary>
    protected static List<string> Run(params string[] commands)
    {
        List<string> output = new List<string>();
        foreach (string command in commands) output = Commands.Run(command).ToList();
        return output;
    }

    protected static List<string> Show() => Run("show");
    protected static bool Shows(string text) => Show().Any(line => line.EndsWith(": " + text));
    protected static T Find<T>(string name) => Host.Find(name).GetComponent<T>();
    protected static bool IsActive(string name) => Host.Find(name).activeInHierarchy;
    protected static bool Logged(string text) => Debug.messages.Any(m => m.Contains(text));
    protected static bool LoggedErrors => Debug.messages.Any(m => m.StartsWith("ERROR"));

    /// <summary>Plays a level from the menu: Play, then the flash and the board.</summary>
    protected static void Play() => Run("press PlayButton", "wait 1.5");

    /// <summary>Drags with the finger from one world point to another and drops.</summary>
    protected static void Drag(float fromX, float fromY, float toX, float toY) =>
        Run($"down {fromX} {fromY}", "wait 0.3", $"move {toX} {toY}", "wait 0.5", "up", "wait 0.3");

    /// <summary>Solves level 1: its block from stock (0, -4) onto (0, 0), dropped 1.5 above the finger.</summary>
    protected static void SolveLevel1() => Drag(0, -4, 0, -1.5f);
}
