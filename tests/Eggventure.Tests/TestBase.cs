using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A fresh engine for each test: no objects, empty PlayerPrefs in a temp folder, Debug.Log lines kept.</summary>
public abstract class TestBase : IDisposable
{
    protected readonly List<string> logs = new List<string>();
    /// <summary>
    /// A unique folder per test, so saves never carry over between tests; Dispose deletes it.
    /// </summary>
    readonly string saveDir = Path.Combine(Path.GetTempPath(), "eggventure-test-" + Guid.NewGuid().ToString("N"));

    protected TestBase()
    {
        // Invariant culture, so numbers such as "1.5" in a wait command parse the same on any
        // machine.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // Engine state is static and shared, which is why tests run one at a time and each starts
        // from a reset.
        EngineHost.Reset();
        Application.persistentDataPath = saveDir;
        // A fixed seed makes UnityEngine.Random repeat from run to run.
        UnityEngine.Random.InitState(1);
        EngineHost.log = logs.Add;
    }

    /// <summary>Starts the game in a scene as Play does: the scene's builder, then one frame.</summary>
    protected static void StartIn(string scene)
    {
        Scenes.Register();
        EngineHost.LoadScene(scene);
        EngineHost.Frame();
    }

    /// <summary>StartIn, with the scene run on its own: without the DeviceManager that Play (and the title scene) provides.</summary>
    protected static void StartWithoutDeviceManager(string scene)
    {
        Scenes.Register();
        EngineHost.LoadScene(scene);
        // Removed before the first frame, so no script in the scene sees it.
        UnityEngine.Object.DestroyImmediate(GameObject.Find("DeviceManager"));
        EngineHost.Frame();
    }

    /// <summary>A typed Play command (wait S, click NAME, tap X Y, drag X1 Y1 X2 Y2, show, prefs, scene).</summary>
    protected static string Do(string command) => Program.Command(command);

    /// <summary>A returning player's save with the level the map's Cook button chose (which took a heart), then 03_Level.</summary>
    protected static void EnterLevel(int level, string difficulty = "easy", int coins = 100, int lives = 5, int unlocked = 3)
    {
        SavedGame.ReturningPlayer(unlocked, coins, lives);
        PlayerPrefs.SetInt("LastPlayedLevel", level);
        PlayerPrefs.SetString("LastPlayedLevelDifficulty", difficulty);
        StartIn("03_Level");
        Do("wait 1");
    }

    /// <summary>Closes the objective popup and waits until the first egg is in the cannon and input is open.</summary>
    protected static void StartPlay()
    {
        Do("click objectiveStartButton");
        Do("wait 3");
    }

    /// <summary>Level 1 (hard, 3 eggs), every egg fired far right, away from the targets.</summary>
    protected static void EnterAndMissEveryEgg(int coins, int lives)
    {
        EnterLevel(1, "hard", coins, lives);
        StartPlay();
        // Aims down and to the right, away from the targets.
        Do("drag 540 960 1080 1900");
        FireAway(3);
    }

    protected static void FireAway(int eggs)
    {
        for (int i = 0; i < eggs; i++)
        {
            Do("tap 540 960");
            Do("wait 3");
        }
        // An extra 2 s after the last egg before the caller checks the result.
        Do("wait 2");
    }

    protected static void NoScriptErrors() => Assert.Empty(EngineHost.errors);

    public void Dispose()
    {
        // Reset again so no objects or log hook outlive the test.
        EngineHost.Reset();
        if (Directory.Exists(saveDir)) Directory.Delete(saveDir, true);
    }
}
