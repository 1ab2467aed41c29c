using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a fresh engine, the game's statics as a new run has them and an empty save folder,
/// and keeps what is logged.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly List<string> logs = new List<string>();
    readonly Application.LogCallback keep;

    protected GameTest()
    {
        Engine.Reset();
        DOTween.KillAll();
        UnityEngine.Random.InitState(7);
        Screen.SetResolution(1080, 1920, true);
        GameStatus.isOutEvent = false;
        GameStatus.OutEventPro = 0.6f;
        GameStatus.isWin = false;
        GameStatus.gameLoop = 0;
        GameStatus.deadCount = 0;
        EventsControl.winPro = 0.6f;
        MelravanSdkUtils.NoAdsTest = false;
        var save = Path.Combine(Path.GetTempPath(), "melravan-tests");
        if (Directory.Exists(save))
        {
            Directory.Delete(save, true);
        }
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", save);
        keep = (condition, stackTrace, type) => logs.Add(condition);
        Application.logMessageReceived += keep;
    }

    public void Dispose()
    {
        Application.logMessageReceived -= keep;
    }

    protected static T Find<T>() where T : UnityEngine.Object
    {
        return UnityEngine.Object.FindObjectsOfType<T>().Single();
    }

    /// <summary> Starts the game as the host does, then goes to the given scene. </summary>
    protected static void Load(int scene)
    {
        Host.Start();
        SceneManager.LoadScene(scene);
        Engine.Step(Host.Frame);
        Engine.Step(Host.Frame);
    }

    protected int Logged(string text)
    {
        return logs.Count(l => l.Contains(text));
    }
}
