// Starts the game the way Player does (Host), with PlayerPrefs and the PlayFab stand-in's file in a new folder.
using System;
using System.IO;
using System.Reflection;
using StandIn;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Game
{
    public static string Folder;

    /// <summary>A fresh player: new PlayerPrefs, the boot scene loaded and run until the Menu is up.</summary>
    public static void Start()
    {
        Folder = Path.Combine(Path.GetTempPath(), "taxi-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Folder);
        Restart();
    }

    /// <summary>Launches again on the same PlayerPrefs, as a second run of the player would.</summary>
    public static void Restart()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Path.Combine(Folder, "playerprefs.json"));
        // A new run starts with no handlers on the game's static events (the last run's dead objects hold them otherwise).
        foreach (Type t in typeof(MainManager).Assembly.GetTypes())
            foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                if (typeof(Delegate).IsAssignableFrom(f.FieldType) && !t.IsGenericTypeDefinition && !f.IsInitOnly && !f.IsLiteral)
                    f.SetValue(null, null);
        Engine.Reset();
        Host.Boot();
        RunUntil(() => SceneManager.GetActiveScene().name == "Menu");
        Frames(2);
    }

    public static void Frames(int n) { Host.Run(n); }

    public static void RunUntil(Func<bool> done, int maxFrames = 3000)
    {
        for (int i = 0; i < maxFrames; i++)
        {
            if (done())
                return;
            Host.Frame();
        }
        Assert.True(done(), "not reached in " + maxFrames + " frames");
    }
}
