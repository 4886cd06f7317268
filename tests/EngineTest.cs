using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in has global state (scene, time, input): tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts each test from an empty scene, a fresh save folder and a seeded Random; builds objects
/// as a scene would and runs frames.
/// </summary>
public abstract class EngineTest
{
    protected EngineTest()
    {
        Engine.Reset();
        Screen.width = 2280;
        Screen.height = 1080;
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        UnityEngine.Random.InitState(1);
    }

    protected static GameObject Make(string name, GameObject parent = null, string tag = "Untagged")
    {
        GameObject g = new GameObject(name);
        g.tag = tag;
        if (parent != null)
        {
            g.transform.parent = parent.transform;
        }
        return g;
    }

    protected static T Add<T>(string name, GameObject parent = null) where T : Component, new()
    {
        return Make(name, parent).AddComponent<T>();
    }

    protected static void Run(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds * 60); i++)
        {
            Engine.RunFrame(1 / 60f);
        }
    }

    protected static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Engine.RunFrame(1 / 60f);
        }
    }

    // A finger down for one frame, then lifted.
    protected static void Tap(float x = 0, float y = 0)
    {
        Input.Touch(x, y);
        Engine.RunFrame(1 / 60f);
        Input.Release();
    }
}
