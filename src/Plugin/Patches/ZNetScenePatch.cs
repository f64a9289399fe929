/*
 * Harmony postfix on ZNetScene.Awake that hands the live scene to Plugin's furnace, mine-rock and
 * collector setup.
 */
using HarmonyLib;

namespace GlassPieces.Patches;

[HarmonyPatch(typeof(ZNetScene), nameof(ZNetScene.Awake))]
public class ZNetScenePatch
{
    public static void Postfix(ZNetScene __instance)
    {
        Plugin.SetFurnace(__instance);
        Plugin.SetMineRock(__instance);
        Plugin.SetCollector(__instance);
    }
}
