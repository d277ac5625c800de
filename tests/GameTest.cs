// Shared set-up for the tests: a fresh world with the example's scenes, saved data in a temporary folder.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
    protected readonly string DataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        Application.persistentDataPath = DataPath;
        Ping.Address = "127.0.0.1";
        UnityEngine.Advertisements.Advertisement.Ready = true;
        UnityEngine.Advertisements.Advertisement.NextResult = UnityEngine.Advertisements.ShowResult.Finished;
        Screen.width = 1920;
        Screen.height = 1080;
        UnityEngine.Random.InitState(1);
        FreshWorld();
    }

    /// <summary>Starts again from a fresh world, as a new start of the game: nothing built, the example's scenes registered.</summary>
    protected static void FreshWorld()
    {
        Host.Reset();
        Scenes.RegisterAll();
    }

    public void Dispose()
    {
        Host.Reset();
        if (Directory.Exists(DataPath)) Directory.Delete(DataPath, true);
    }

    /// <summary>Loads a scene and runs its first frame (Start).</summary>
    protected static void Load(string scene)
    {
        Host.LoadScene(scene);
        Host.Step();
    }

    protected static void Press(string button) => GameObject.Find(button).GetComponent<Button>().onClick.Invoke();

    protected static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();

    protected static void NoScriptErrors() => Assert.Empty(Host.Errors);
}

/// <summary>A probe in the scene: records the Damage and Activate messages an attack or a weapon sends it.</summary>
public class Struck : MonoBehaviour
{
    public readonly List<float> Hits = new List<float>();
    public int activated;
    void Damage(float amount) => Hits.Add(amount);
    void Activate() => activated++;
}
