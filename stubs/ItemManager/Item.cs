// Replacement for the ItemManager library: makes a bundle's prefab a game item, in ZNetScene and in ObjectDB
// (the world's and the main menu's copy), when the game wakes.
using System.Collections.Generic;
using HarmonyLib;
using UnityEngine;

namespace ItemManager;

public enum Configurability
{
    /// <summary>
    /// Only Disabled exists in this stub; the library's enum has further members.
    /// </summary>
    Disabled = 0
}

public class Item
{
    private static readonly List<Item> s_items = new();
    public readonly GameObject Prefab;
    public Configurability Configurable;

    static Item()
    {
        Harmony harmony = new("org.bepinex.helpers.ItemManager");
        harmony.Patch(AccessTools.Method(typeof(ZNetScene), nameof(ZNetScene.Awake)), prefix: new HarmonyMethod(typeof(Item), nameof(AddToZNetScene)));
        harmony.Patch(AccessTools.Method(typeof(ObjectDB), nameof(ObjectDB.Awake)), postfix: new HarmonyMethod(typeof(Item), nameof(AddToObjectDB)));
        harmony.Patch(AccessTools.Method(typeof(ObjectDB), nameof(ObjectDB.CopyOtherDB)), postfix: new HarmonyMethod(typeof(Item), nameof(AddToObjectDB)));
    }

    public Item(AssetBundle bundle, string prefabName)
    {
        Prefab = bundle.LoadAsset<GameObject>(prefabName);
        s_items.Add(this);
    }

    private static void AddToZNetScene(ZNetScene __instance)
    {
        foreach (Item item in s_items)
        {
            if (!__instance.m_prefabs.Contains(item.Prefab)) __instance.m_prefabs.Add(item.Prefab);
        }
    }

    private static void AddToObjectDB(ObjectDB __instance)
    {
        foreach (Item item in s_items)
        {
            if (!__instance.m_items.Contains(item.Prefab)) __instance.m_items.Add(item.Prefab);
        }
        __instance.UpdateItemHashes();
    }
}
