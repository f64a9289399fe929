/*
 * Boots the plug-in once for the whole "world" test collection. The built GlassPieces.dll is
 * copied into a new temporary plugins folder and the BepInEx chain loader starts there; then the
 * main menu and a world with its player open. Tests never run in parallel, since they all share
 * this world and its config file.
 */
using System;
using System.Diagnostics;
using System.IO;
using BepInEx.Bootstrap;
using BepInEx.Configuration;
using GlassPieces;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GlassPieces.Tests;

// One world for all tests, booted as the example host does: Plugin.Awake patches with one static Harmony.
public class GameFixture
{
    public GameFixture()
    {
        string root = Path.Combine(Path.GetTempPath(), "GlassPieces-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Path.Combine(root, "plugins"));
        File.Copy(Path.Combine(AppContext.BaseDirectory, "GlassPieces.dll"), Path.Combine(root, "plugins", "GlassPieces.dll"));
        Chainloader.Start(root);
        Valheim.MainMenu();
        Player = Valheim.StartWorld();
    }

    public Player Player { get; }
    public static ConfigFile Config => Chainloader.Plugins["seltetor.GlassPieces"].Config;

    public static void Set<T>(ConfigEntry<T> entry, T value)
    {
        entry.Value = value;
        Config.Save();
    }

    public static GameObject Place(string prefab, float x) =>
        UnityEngine.Object.Instantiate(ZNetScene.instance.GetPrefab(prefab), new Vector3(x, 0f, 0f), Quaternion.identity);

    // Steps frames until the condition holds; the config watcher's events arrive on another thread.
    public static bool StepUntil(Func<bool> condition, int milliseconds = 5000)
    {
        // Each pass runs 0.01 s of game time and sleeps 10 ms, so the timeout counts real time,
        // and false means it ran out.
        for (Stopwatch watch = Stopwatch.StartNew(); watch.ElapsedMilliseconds < milliseconds; System.Threading.Thread.Sleep(10))
        {
            World.Step(0.01f);
            if (condition()) return true;
        }
        return false;
    }
}

[CollectionDefinition("world")]
public class WorldCollection : ICollectionFixture<GameFixture> { }
