/*
 * Harmony prefix that runs before every Collector's Awake. It copies the configured duration and
 * capacity into the instance and subscribes to each setting's change event, so later config edits
 * update that same live collector.
 */
using GlassPieces.Functions;
using HarmonyLib;

namespace GlassPieces.Patches;

[HarmonyPatch(typeof(Collector), nameof(Collector.Awake))]
public class CollectorPatch
{
    private static void Prefix(ref float ___m_secPerUnit, ref int ___m_maxProduct, Collector __instance)
    {
        Plugin._secPerUnit.SettingChanged += (_, _) =>
        {
            __instance.m_secPerUnit = Plugin._secPerUnit.Value;
        };
        ___m_secPerUnit = Plugin._secPerUnit.Value;
        Plugin._maxProduct.SettingChanged += (_, _) =>
        {
            __instance.m_maxProduct = Plugin._maxProduct.Value;
        };
        ___m_maxProduct = Plugin._maxProduct.Value;
    }
}
