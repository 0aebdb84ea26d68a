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

    public void Dispose()
    {
        EngineHost.Reset();
        if (Directory.Exists(saveDir)) Directory.Delete(saveDir, true);
    }
}
