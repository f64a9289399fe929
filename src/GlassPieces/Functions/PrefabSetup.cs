/*
 * Loads an asset bundle embedded in the assembly and keeps the prefabs it holds in shared static
 * fields. Init must run first: it opens the bundle, fills every field and makes sure the collector
 * prefab carries a Collector component. RegisterEffects later reads the same bundle to load sound
 * and visual effect prefabs. It hands each one to Helper.AddGameObject with the current ZNetScene,
 * but only once Helper.ZNetSceneAwake reports true. The bundle is found by matching the end of an
 * embedded resource name.
 */
using BepInEx;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace GlassPieces.Functions
{
  public static class PrefabSetup
  {
    /// <summary>
    /// Opened by Init and reused by RegisterEffects; it stays null until Init runs, so calling
    /// RegisterEffects earlier would fail on its first LoadAsset.
    /// </summary>
    public static AssetBundle _glassBundle;
    /// <summary>
    /// All prefab fields are written by Init and read elsewhere. Each stays null before Init runs,
    /// and also when the bundle holds no GameObject of the requested name, since LoadAsset returns
    /// null in that case.
    /// </summary>
    public static GameObject _diagonalBeam26;
    public static GameObject _diagonalBeam45;
    public static GameObject _glass;
    public static GameObject _glassDoor;
    public static GameObject _glassRoofFloor;
    public static GameObject _glassRoofFloorHalf;
    public static GameObject _glassHalfWall;
    public static GameObject _glassHalfWallVertical;
    public static GameObject _glassPieceTable;
    public static GameObject _glassQuarterWall;
    public static GameObject _glassRoof26;
    public static GameObject _glassRoof45;
    public static GameObject _glassRoofICorner26;
    public static GameObject _glassRoofICorner45;
    public static GameObject _glassRoofOCorner26;
    public static GameObject _glassRoofOCorner45;
    public static GameObject _glassRoofTop26;
    public static GameObject _glassRoofTop45;
    public static GameObject _glassWall;
    public static GameObject _glassWallRoof26;
    public static GameObject _glassWallRoof45;
    public static GameObject _horizontalBeam;
    public static GameObject _horizontalBeamHalf;
    public static GameObject _ironHammer;
    public static GameObject _ironStairs;
    public static GameObject _silicaOrePickable;
    public static GameObject _silicaOre;
    public static GameObject _silicaVein;
    public static GameObject _verticalBeam;
    public static GameObject _verticalBeamHalf;
    public static GameObject _repair;
    public static GameObject _slidingGlassWindow;
    public static GameObject _slidingGlassWindowHalf;
    public static GameObject _slidingGlassDoor;

    /// <summary>
    /// Kept apart from the others because Init also changes this prefab after loading it.
    /// </summary>
    public static GameObject _silicaCollector;

    /// <summary>
    /// Reads ZNetScene.instance on each access rather than caching it, so RegisterEffects gets the
    /// scene that is current at call time.
    /// </summary>
    private static ZNetScene zNetScene => ZNetScene.instance;

    /// <summary>
    /// Must run before RegisterEffects and before any code reads the prefab fields; it loads every
    /// prefab by its bundle name in one pass.
    /// </summary>
    public static void Init()
    {
      // The bundle is opened first because every LoadAsset call that follows reads from it.
      _glassBundle = GetAssetBundleFromResources("glassbundle");

      _diagonalBeam26 = _glassBundle.LoadAsset<GameObject>("BGP_DiagonalBeam26");
      Helper.ShaderSwap(_diagonalBeam26);
      _diagonalBeam45 = _glassBundle.LoadAsset<GameObject>("BGP_DiagonalBeam45");
      _glass = _glassBundle.LoadAsset<GameObject>("BGP_Glass");
      _glassDoor = _glassBundle.LoadAsset<GameObject>("BGP_GlassDoor");
      _glassRoofFloor = _glassBundle.LoadAsset<GameObject>("BGP_GlassFloorRoof");
      _glassRoofFloorHalf = _glassBundle.LoadAsset<GameObject>("BGP_GlassFloorRoof_Half");
      _glassHalfWall = _glassBundle.LoadAsset<GameObject>("BGP_GlassHalfWall");
      _glassHalfWallVertical = _glassBundle.LoadAsset<GameObject>("BGP_GlassHalfWall_Vertical");
      _glassPieceTable = _glassBundle.LoadAsset<GameObject>("BGP_GlassPieceTable");
      _glassQuarterWall = _glassBundle.LoadAsset<GameObject>("BGP_GlassQuarterWall");
      _glassRoof26 = _glassBundle.LoadAsset<GameObject>("BGP_GlassRoof26");
      _glassRoof45 = _glassBundle.LoadAsset<GameObject>("BGP_GlassRoof45");
      _glassRoofICorner26 = _glassBundle.LoadAsset<GameObject>("BGP_GlassRoof_ICorner26");
      _glassRoofICorner45 = _glassBundle.LoadAsset<GameObject>("BGP_GlassRoof_ICorner45");
      _glassRoofOCorner26 = _glassBundle.LoadAsset<GameObject>("BGP_GlassRoof_OCorner26");
      _glassRoofOCorner45 = _glassBundle.LoadAsset<GameObject>("BGP_GlassRoof_OCorner45");
      _glassRoofTop26 = _glassBundle.LoadAsset<GameObject>("BGP_GlassRoof_Top26");
      _glassRoofTop45 = _glassBundle.LoadAsset<GameObject>("BGP_GlassRoof_Top45");
      _glassWall = _glassBundle.LoadAsset<GameObject>("BGP_GlassWall");
      _glassWallRoof26 = _glassBundle.LoadAsset<GameObject>("BGP_GlassWall_Roof26");
      _glassWallRoof45 = _glassBundle.LoadAsset<GameObject>("BGP_GlassWall_Roof45");
      _horizontalBeam = _glassBundle.LoadAsset<GameObject>("BGP_HorizontalBeam");
      _horizontalBeamHalf = _glassBundle.LoadAsset<GameObject>("BGP_HorizontalBeam_Half");
      _ironHammer = _glassBundle.LoadAsset<GameObject>("BGP_IronHammer");
      _ironStairs = _glassBundle.LoadAsset<GameObject>("BGP_IronStair");
      _silicaOrePickable = _glassBundle.LoadAsset<GameObject>("BGP_Pickable_SilicaOre");
      _silicaOre = _glassBundle.LoadAsset<GameObject>("BGP_SilicaOre");
      _silicaVein = _glassBundle.LoadAsset<GameObject>("BGP_SilicaVein");
      _verticalBeam = _glassBundle.LoadAsset<GameObject>("BGP_VerticalBeam");
      _verticalBeamHalf = _glassBundle.LoadAsset<GameObject>("BGP_VerticalBeam_Half");
      _repair = _glassBundle.LoadAsset<GameObject>("BGP_IronHammerRepair");
      _slidingGlassWindow = _glassBundle.LoadAsset<GameObject>("BGP_SlidingGlassWindow");
      _slidingGlassWindowHalf = _glassBundle.LoadAsset<GameObject>("BGP_SlidingGlassWindow_Half");
      _slidingGlassDoor = _glassBundle.LoadAsset<GameObject>("BGP_SlidingGlassDoor");
      _silicaCollector = _glassBundle.LoadAsset<GameObject>("BGP_SilicaCollector");

      // Unity treats a missing component as false, so a Collector is added only when the prefab
      // lacks one; running Init again, or a bundle prefab that already has one, does not add a
      // second. A null _silicaCollector would throw here.
      if (!_silicaCollector.GetComponent<Collector>())
      {
        _silicaCollector.AddComponent<Collector>();
      }
    }

    public static void RegisterEffects()
    {
      // Returns without loading or adding anything when the scene is not ready.
      if (!Helper.ZNetSceneAwake()) return;

      // custom Sound for Ironhammer buildtool click
      GameObject _bgp_sfx_build_hammer_metal = _glassBundle.LoadAsset<GameObject>("bgp_sfx_build_hammer_metal");
      Helper.AddGameObject(zNetScene, _bgp_sfx_build_hammer_metal, true);

      // Each effect follows the same pattern: load it by name from the bundle, then pass it to
      // Helper.AddGameObject together with the current scene and true.
      GameObject _bgp_sfx_door_close = _glassBundle.LoadAsset<GameObject>("bgp_sfx_door_close");
      Helper.AddGameObject(zNetScene, _bgp_sfx_door_close, true);

      GameObject _bgp_sfx_door_open = _glassBundle.LoadAsset<GameObject>("bgp_sfx_door_open");
      Helper.AddGameObject(zNetScene, _bgp_sfx_door_open, true);

      GameObject _bgp_sfx_metal_blocked = _glassBundle.LoadAsset<GameObject>("bgp_sfx_metal_blocked");
      Helper.AddGameObject(zNetScene, _bgp_sfx_metal_blocked, true);

      GameObject _bgp_sfx_pickable_pick = _glassBundle.LoadAsset<GameObject>("bgp_sfx_pickable_pick");
      Helper.AddGameObject(zNetScene, _bgp_sfx_pickable_pick, true);

      GameObject _bgp_sfx_rock_destroyed = _glassBundle.LoadAsset<GameObject>("bgp_sfx_rock_destroyed");
      Helper.AddGameObject(zNetScene, _bgp_sfx_rock_destroyed, true);

      GameObject _bgp_sfx_rock_hit = _glassBundle.LoadAsset<GameObject>("bgp_sfx_rock_hit");
      Helper.AddGameObject(zNetScene, _bgp_sfx_rock_hit, true);

      GameObject _bgp_vfx_HitSparks = _glassBundle.LoadAsset<GameObject>("bgp_vfx_HitSparks");
      Helper.AddGameObject(zNetScene, _bgp_vfx_HitSparks, true);

      GameObject _bgp_vfx_pickable_pick = _glassBundle.LoadAsset<GameObject>("bgp_vfx_pickable_pick");
      Helper.AddGameObject(zNetScene, _bgp_vfx_pickable_pick, true);

      GameObject _bgp_vfx_Place_piece = _glassBundle.LoadAsset<GameObject>("bgp_vfx_Place_piece");
      Helper.AddGameObject(zNetScene, _bgp_vfx_Place_piece, true);

      GameObject _bgp_vfx_RockDestroyed = _glassBundle.LoadAsset<GameObject>("bgp_vfx_RockDestroyed");
      Helper.AddGameObject(zNetScene, _bgp_vfx_RockDestroyed, true);

      GameObject _bgp_vfx_RockHit = _glassBundle.LoadAsset<GameObject>("bgp_vfx_RockHit");
      Helper.AddGameObject(zNetScene, _bgp_vfx_RockHit, true);

      GameObject _bgp_vfx_SawDust = _glassBundle.LoadAsset<GameObject>("bgp_vfx_SawDust");
      Helper.AddGameObject(zNetScene, _bgp_vfx_SawDust, true);
    }

    /// <summary>
    /// Finds the one embedded resource whose name ends with filename and loads it as an AssetBundle
    /// through a stream.
    /// </summary>
    private static AssetBundle GetAssetBundleFromResources(string filename)
    {
      var execAssembly = Assembly.GetExecutingAssembly();
      // Single throws InvalidOperationException when no name matches or when two or more do, for
      // example two resources that both end in glassbundle. Matching by suffix lets the resource
      // name carry the namespace prefix that embedding adds.
      var resourceName = execAssembly.GetManifestResourceNames().Single(x => x.EndsWith(filename));

      using var stream = execAssembly.GetManifestResourceStream(resourceName);
      return AssetBundle.LoadFromStream(stream);
    }
  }
}
