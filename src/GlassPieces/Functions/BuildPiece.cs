/*
 * Loads build-piece prefabs from an asset bundle and queues them in a static list. A Harmony
 * prefix on ZNetScene.Awake then adds every queued prefab to the scene's prefab list and name-hash
 * table, so a piece must be constructed before the scene wakes for the scene to get it.
 */
using HarmonyLib;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;

namespace GlassPieces.Functions;

public class BuildPiece
{
    /// <summary>
    /// The constructor fills this, one entry per BuildPiece, even when two of them load the same
    /// prefab.
    /// </summary>
    internal static readonly List<BuildPiece> registeredPieces = new();

    public readonly GameObject Prefab;
    public readonly CraftingStationList Crafting = new();
    public readonly BuildingPieceCategory Category = new();
    public readonly RequiredResourcesList RequiredItems = new();
    public SpecialProperties SpecialProperties;

    public BuildPiece(AssetBundle bundle, string prefabName)
    {
        Prefab = PiecePrefabManager.RegisterPrefab(bundle, prefabName);
        registeredPieces.Add(this);
    }
}

[HarmonyPatch(typeof(ZNetScene), nameof(ZNetScene.Awake))]
public static class PiecePrefabManager
{
    private static readonly List<GameObject> _prefabs = new();

    public static AssetBundle RegisterAssetBundle(string assetBundleFileName, string folderName = "assets")
    {
        Assembly assembly = Assembly.GetExecutingAssembly();
        using Stream stream = assembly.GetManifestResourceStream($"{assembly.GetName().Name}.{folderName}.{assetBundleFileName}");
        return AssetBundle.LoadFromStream(stream);
    }

    public static GameObject RegisterPrefab(AssetBundle assets, string prefabName)
    {
        GameObject prefab = assets.LoadAsset<GameObject>(prefabName);
        _prefabs.Add(prefab);
        return prefab;
    }

    private static void Prefix(ZNetScene __instance)
    {
        foreach (GameObject prefab in _prefabs)
        {
            // checkExisting skips prefabs the scene already lists, so a repeated Awake on the same
            // scene does not add a prefab twice.
            Helper.AddGameObject(__instance, prefab, true);
        }
    }
}
