/*
 * Before ZoneSystem validates its vegetation list, adds two silica spawn entries built from the
 * current Plugin config values: a pickable across four biomes and a vein in the Plains only. The
 * static list remembers what was added last time, so a repeated call first removes those entries
 * and leaves a single fresh pair.
 */
using GlassPieces.Functions;
using HarmonyLib;
using System.Collections.Generic;
using UnityEngine;

namespace GlassPieces.Patches;

[HarmonyPatch(typeof(ZoneSystem), nameof(ZoneSystem.ValidateVegetation))]
public class ZoneSystemPatch
{
    /// <summary>
    /// Tracks the entries this patch added so the next call can take them out again.
    /// </summary>
    private static readonly List<ZoneSystem.ZoneVegetation> _silicaList = new();

    private static void Prefix(ZoneSystem __instance)
    {

        foreach (ZoneSystem.ZoneVegetation silica in _silicaList)
        {
            __instance.m_vegetation.Remove(silica);
        }
        _silicaList.Clear();

        ZoneSystem.ZoneVegetation silicaPickable = new()
        {
            m_biome = Heightmap.Biome.Swamp | Heightmap.Biome.Mountain | Heightmap.Biome.BlackForest | Heightmap.Biome.Plains,
            m_groupRadius = Plugin._silicaPickableGroupRadius.Value,
            m_groupSizeMin = Plugin._silicaPickableGroupSizeMin.Value,
            m_groupSizeMax = Plugin._silicaPickableGroupSizeMax.Value,
            m_minAltitude = 0f,
            m_max = Plugin._silicaPickableMax.Value,
            m_prefab = SetupPrefabs._pickable,
            m_enable = Plugin._enablePickables.Value == Plugin.Toggle.On
        };
        ZoneSystem.ZoneVegetation silicaVein = new()
        {
            m_biome = Heightmap.Biome.Plains,
            m_groupRadius = Plugin._silicaVeinGroupRadius.Value,
            m_groupSizeMin = Plugin._silicaVeinGroupSizeMin.Value,
            m_groupSizeMax = Plugin._silicaVeinGroupSizeMax.Value,
            m_max = Plugin._silicaVeinMax.Value,
            m_chanceToUseGroundTilt = 1f,
            m_minAltitude = -0.5f,
            m_prefab = SetupPrefabs._silicaVein
        };
        _silicaList.Add(silicaPickable); 
        _silicaList.Add(silicaVein);

        foreach (ZoneSystem.ZoneVegetation silica in _silicaList)
        {
            __instance.m_vegetation.Add(silica);
        }
    }
}
