/*
 * Harmony postfixes on ObjectDB run this mod's registration after Awake and CopyOtherDB, then
 * rebuild the item hash lookup.
 */
using HarmonyLib;
using GlassPieces.Functions;

namespace GlassPieces.Patches
{
  [HarmonyPatch]
  public class ObjectDBPatch
  {
    [HarmonyPatch(typeof(ObjectDB), nameof(ObjectDB.Awake))]
    [HarmonyPostfix]
    [HarmonyPriority(Priority.VeryHigh)]
    public static void Awake_Postfix(ObjectDB __instance)
    {
      RegisterPrefabs.ToObjectDB();
      RegisterPrefabs.ObjectDBRecipe();
      __instance.UpdateItemHashes();
    }

    [HarmonyPatch(typeof(ObjectDB), nameof(ObjectDB.CopyOtherDB))]
    [HarmonyPostfix]
    [HarmonyPriority(Priority.VeryHigh)]
    public static void CopyOtherDB_Postfix(ObjectDB __instance)
    {
      // Recipes are added only after Awake, not after a copy.
      RegisterPrefabs.ToObjectDB();
      __instance.UpdateItemHashes();
    }
  }
}
