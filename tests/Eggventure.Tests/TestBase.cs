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
    readonly string saveDir = Path.Combine(Path.GetTempPath(), "eggventure-test-" + Guid.NewGuid().ToString("N"));

    protected TestBase()
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        EngineHost.Reset();
        Application.persistentDataPath = saveDir;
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

    /// <summary>A typed Play command (wait S, click NAME, tap X Y, drag X1 Y1 X2 Y2, show, prefs, scene).</summary>
    protected static string Do(string command) => Program.Command(command);

    protected static void NoScriptErrors() => Assert.Empty(EngineHost.errors);

    public void Dispose()
    {
        EngineHost.Reset();
        if (Directory.Exists(saveDir)) Directory.Delete(saveDir, true);
    }
}
