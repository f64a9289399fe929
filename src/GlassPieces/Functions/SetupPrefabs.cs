/*
 * Registers a set of building pieces, two items, a collector piece and their supporting prefabs,
 * all taken from one asset bundle. Init loads the bundle into a private static field, then calls
 * Others, Iron and Copper in that order; each of them reads that field, so none can run before it
 * is set. Others also fills three public static fields that other code can read once Init has run.
 * Iron and Copper build matching piece sets that differ only in the prefab name suffix, the
 * category, the metal they cost and whether the prefab passes through Helper.ShaderSwap. Every
 * glass-based piece lists "BGP_Glass" as a cost by name, and Init registers that item as its last
 * step.
 */
using BepInEx;
using HarmonyLib;
using UnityEngine;

namespace GlassPieces.Functions;

/// <summary>
/// Holds no per-instance state: everything lives in static fields, so the setup runs once per
/// process and its results are shared by every caller.
/// </summary>
public static class SetupPrefabs
{
    /// <summary>
    /// Filled by the first statement of Init and read by every registration call in Others, Iron
    /// and Copper. It stays null until Init runs, so calling any of those methods earlier would
    /// hand a null bundle to each registration.
    /// </summary>
    private static AssetBundle _glassBundle;
    /// <summary>
    /// Set in Others from the prefab registered as "bgp_sfx_door_open". It is the only one of the
    /// sound prefabs kept in a field, and it stays null until Init has reached Others.
    /// </summary>
    public static GameObject _sfxOpen;
    /// <summary>
    /// Holds the prefab registered as "BGP_Pickable_SilicaOre". Like the other public fields it is
    /// assigned once, inside Others, and is null before Init.
    /// </summary>
    public static GameObject _pickable;
    /// <summary>
    /// Holds the prefab registered as "BGP_SilicaVein", assigned in Others. The code here only
    /// stores it and never reads it back.
    /// </summary>
    public static GameObject _silicaVein;
    /// <summary>
    /// Category string shared by every piece in Iron except the collector. Any piece given this
    /// exact string is grouped with the others, so renaming it moves the whole set at once.
    /// </summary>
    private const string _ironCategory = "GlassPieces-Iron";
    /// <summary>
    /// Counterpart of the iron category, used by every piece in Copper. Keeping the two strings
    /// different is what puts the two material sets in separate groups.
    /// </summary>
    private const string _copperCategory = "GlassPieces-Copper";

    /// <summary>
    /// Entry point that must run once, before anything reads the public prefab fields. The order is
    /// fixed: the bundle comes first, then the loose prefabs, then the iron and copper pieces, and
    /// the two items come last.
    /// </summary>
    public static void Init()
    {
        // The returned bundle is cached in the static field so that every later call in this class
        // reuses the same loaded bundle instead of looking it up again.
        _glassBundle = PiecePrefabManager.RegisterAssetBundle("glassbundle", "assets");
        // Runs before the piece methods, so the public prefab fields are already set by the time
        // the first BuildPiece is created.
        Others();
        // Registers the iron set, which also contains the only collector piece. Iron and Copper
        // share no state apart from the bundle, so their relative order matters only for the order
        // in which the pieces are registered.
        Iron();
        Copper();
        // Registers the item whose prefab name matches the "BGP_Glass" string used in most piece
        // costs. If either name changes, the two must change together or those costs will point at
        // a name that was never registered. Player configuration is switched off for this item.
        new ItemManager.Item(_glassBundle, "BGP_Glass").Configurable = ItemManager.Configurability.Disabled;
        // Registers the ore item with the same disabled configurability. Nothing else in this
        // class refers to it by name.
        new ItemManager.Item(_glassBundle, "BGP_SilicaOre").Configurable = ItemManager.Configurability.Disabled;
    }

    /// <summary>
    /// Builds each iron piece with the same steps: create it from the bundle by prefab name, tie it
    /// to the Workbench, set its category and its costs, set the special properties, and pass the
    /// prefab to Helper.ShaderSwap. The sliding pieces also go through WindowSetup. The collector
    /// is the one piece that differs: its category, its costs and the component it gets are all set
    /// apart from the others.
    /// </summary>
    private static void Iron()
    {
        // Each prefab name must exist in the bundle and be unique across this class. Every copper
        // piece reuses one of these names with a "_Copper" suffix, so the two sets never collide.
        BuildPiece DiagonalBeam26 = new BuildPiece(_glassBundle, "BGP_DiagonalBeam26");
        DiagonalBeam26.Crafting.Set(CraftingTable.Workbench);
        DiagonalBeam26.Category.Set(_ironCategory);
        // Beams cost only metal and no glass. The trailing true is passed for every requirement in
        // this class.
        DiagonalBeam26.RequiredItems.Add("Iron", 2, true);
        // Both flags are set to false explicitly on every piece, so each piece is registered as
        // usable by everyone and left open to configuration.
        DiagonalBeam26.SpecialProperties = new SpecialProperties()
        {
            AdminOnly = false,
            NoConfig = false
        };
        // Called on the prefab after the costs and properties are set. Every iron piece except the
        // collector goes through this call, and no copper piece does.
        Helper.ShaderSwap(DiagonalBeam26.Prefab);
        
        // Same cost as the 26 beam: the angle changes only the prefab, not the price.
        BuildPiece DiagonalBeam45 = new BuildPiece(_glassBundle, "BGP_DiagonalBeam45");
        DiagonalBeam45.Crafting.Set(CraftingTable.Workbench);
        DiagonalBeam45.Category.Set(_ironCategory);
        DiagonalBeam45.RequiredItems.Add("Iron", 2, true);
        DiagonalBeam45.SpecialProperties = new SpecialProperties()
        {
            AdminOnly = false,
            NoConfig = false
        };
        Helper.ShaderSwap(DiagonalBeam45.Prefab);
        
        // The hinged door costs 3 Iron and 4 Glass. It gets no WindowSetup call, unlike the
        // sliding door further down.
        BuildPiece GlassDoor = new BuildPiece(_glassBundle, "BGP_GlassDoor");
        GlassDoor.Crafting.Set(CraftingTable.Workbench);
        GlassDoor.Category.Set(_ironCategory);
        // A piece with two requirements needs both: building one GlassDoor takes 3 Iron and 4
        // Glass from the player at once.
        GlassDoor.RequiredItems.Add("Iron", 3, true);
        GlassDoor.RequiredItems.Add("BGP_Glass", 4, true);
        GlassDoor.SpecialProperties = new SpecialProperties()
        {
            AdminOnly = false,
            NoConfig = false
        };
        Helper.ShaderSwap(GlassDoor.Prefab);
        
        // Full-size panels such as this floor and the roof and wall pieces below cost 2 Iron and 2
        // Glass each. For example, one GlassWall and one GlassWall_Roof26 together take 4 Iron and
        // 4 Glass.
        BuildPiece GlassFloorRoof = new BuildPiece(_glassBundle, "BGP_GlassFloorRoof");
        GlassFloorRoof.Crafting.Set(CraftingTable.Workbench);
        GlassFloorRoof.Category.Set(_ironCategory);
        GlassFloorRoof.RequiredItems.Add("Iron", 2, true);
        GlassFloorRoof.RequiredItems.Add("BGP_Glass", 2, true);
        GlassFloorRoof.SpecialProperties = new SpecialProperties()
        {
            AdminOnly = false,
            NoConfig = false
        };
        Helper.ShaderSwap(GlassFloorRoof.Prefab);
        
        // Half and quarter panels fall to 1 Iron and 1 Glass, the lowest cost in the set that
        // still includes glass.
        BuildPiece GlassFloorRoof_Half = new BuildPiece(_glassBundle, "BGP_GlassFloorRoof_Half");
        GlassFloorRoof_Half.Crafting.Set(CraftingTable.Workbench);
        GlassFloorRoof_Half.Category.Set(_ironCategory);
        GlassFloorRoof_Half.RequiredItems.Add("Iron", 1, true);
        GlassFloorRoof_Half.RequiredItems.Add("BGP_Glass", 1, true);
        GlassFloorRoof_Half.SpecialProperties = new SpecialProperties()
        {
            AdminOnly = false,
            NoConfig = false
        };
        Helper.ShaderSwap(GlassFloorRoof_Half.Prefab);
        
        BuildPiece GlassHalfWall = new BuildPiece(_glassBundle, "BGP_GlassHalfWall");
        GlassHalfWall.Crafting.Set(CraftingTable.Workbench);
        GlassHalfWall.Category.Set(_ironCategory);
        GlassHalfWall.RequiredItems.Add("Iron", 1, true);
        GlassHalfWall.RequiredItems.Add("BGP_Glass", 1, true);
        GlassHalfWall.SpecialProperties = new SpecialProperties()
        {
            AdminOnly = false,
            NoConfig = false
        };
        Helper.ShaderSwap(GlassHalfWall.Prefab);
        
        // The vertical half wall has the same cost as the horizontal one, so which way it is cut
        // does not change the price.
        BuildPiece GlassHalfWall_Vertical = new BuildPiece(_glassBundle, "BGP_GlassHalfWall_Vertical");
        GlassHalfWall_Vertical.Crafting.Set(CraftingTable.Workbench);
        GlassHalfWall_Vertical.Category.Set(_ironCategory);
        GlassHalfWall_Vertical.RequiredItems.Add("Iron", 1, true);
        GlassHalfWall_Vertical.RequiredItems.Add("BGP_Glass", 1, true);
        GlassHalfWall_Vertical.SpecialProperties = new SpecialProperties()
        {
            AdminOnly = false,
            NoConfig = false
        };
        Helper.ShaderSwap(GlassHalfWall_Vertical.Prefab);
        
        // Even the quarter wall costs 1 Iron and 1 Glass. Counts are whole numbers, so a quarter
        // piece cannot cost less glass than a half piece without dropping glass entirely.
        BuildPiece GlassQuarterWall = new BuildPiece(_glassBundle, "BGP_GlassQuarterWall");
        GlassQuarterWall.Crafting.Set(CraftingTable.Workbench);
        GlassQuarterWall.Category.Set(_ironCategory);
        GlassQuarterWall.RequiredItems.Add("Iron", 1, true);
        GlassQuarterWall.RequiredItems.Add("BGP_Glass", 1, true);
        GlassQuarterWall.SpecialProperties = new SpecialProperties()
        {
            AdminOnly = false,
            NoConfig = false
        };
        Helper.ShaderSwap(GlassQuarterWall.Prefab);
        
        // The roof pieces from here to the wall roofs come in 26 and 45 variants of each shape,
        // and each pair has the same 2 Iron and 2 Glass cost.
        BuildPiece GlassRoof26 = new BuildPiece(_glassBundle, "BGP_GlassRoof26");
        GlassRoof26.Crafting.Set(CraftingTable.Workbench);
        GlassRoof26.Category.Set(_ironCategory);
        GlassRoof26.RequiredItems.Add("Iron", 2, true);
        GlassRoof26.RequiredItems.Add("BGP_Glass", 2, true);
        GlassRoof26.SpecialProperties = new SpecialProperties()
        {
            AdminOnly = false,
            NoConfig = false
        };
        Helper.ShaderSwap(GlassRoof26.Prefab);
        
        BuildPiece GlassRoof45 = new BuildPiece(_glassBundle, "BGP_GlassRoof45");
        GlassRoof45.Crafting.Set(CraftingTable.Workbench);
        GlassRoof45.Category.Set(_ironCategory);
        GlassRoof45.RequiredItems.Add("Iron", 2, true);
        GlassRoof45.RequiredItems.Add("BGP_Glass", 2, true);
        GlassRoof45.SpecialProperties = new SpecialProperties()
        {
            AdminOnly = false,
            NoConfig = false
        };
        Helper.ShaderSwap(GlassRoof45.Prefab);
        
        // The inner and outer corner pieces keep the plain roof cost even though their shape
        // differs.
        BuildPiece GlassRoof_ICorner26 = new BuildPiece(_glassBundle, "BGP_GlassRoof_ICorner26");
        GlassRoof_ICorner26.Crafting.Set(CraftingTable.Workbench);
        GlassRoof_ICorner26.Category.Set(_ironCategory);
        GlassRoof_ICorner26.RequiredItems.Add("Iron", 2, true);
        GlassRoof_ICorner26.RequiredItems.Add("BGP_Glass", 2, true);
        GlassRoof_ICorner26.SpecialProperties = new SpecialProperties()
        {
            AdminOnly = false,
            NoConfig = false
        };
        Helper.ShaderSwap(GlassRoof_ICorner26.Prefab);
        
        BuildPiece GlassRoof_ICorner45 = new BuildPiece(_glassBundle, "BGP_GlassRoof_ICorner45");
        GlassRoof_ICorner45.Crafting.Set(CraftingTable.Workbench);
        GlassRoof_ICorner45.Category.Set(_ironCategory);
        GlassRoof_ICorner45.RequiredItems.Add("Iron", 2, true);
        GlassRoof_ICorner45.RequiredItems.Add("BGP_Glass", 2, true);
        GlassRoof_ICorner45.SpecialProperties = new SpecialProperties()
        {
            AdminOnly = false,
            NoConfig = false
        };
        Helper.ShaderSwap(GlassRoof_ICorner45.Prefab);
        
        // Outer corners mirror the inner corners exactly in category, cost and setup.
        BuildPiece GlassRoof_OCorner26 = new BuildPiece(_glassBundle, "BGP_GlassRoof_OCorner26");
        GlassRoof_OCorner26.Crafting.Set(CraftingTable.Workbench);
        GlassRoof_OCorner26.Category.Set(_ironCategory);
        GlassRoof_OCorner26.RequiredItems.Add("Iron", 2, true);
        GlassRoof_OCorner26.RequiredItems.Add("BGP_Glass", 2, true);
        GlassRoof_OCorner26.SpecialProperties = new SpecialProperties()
        {
            AdminOnly = false,
            NoConfig = false
        };
        Helper.ShaderSwap(GlassRoof_OCorner26.Prefab);
        
        BuildPiece GlassRoof_OCorner45 = new BuildPiece(_glassBundle, "BGP_GlassRoof_OCorner45");
        GlassRoof_OCorner45.Crafting.Set(CraftingTable.Workbench);
        GlassRoof_OCorner45.Category.Set(_ironCategory);
        GlassRoof_OCorner45.RequiredItems.Add("Iron", 2, true);
        GlassRoof_OCorner45.RequiredItems.Add("BGP_Glass", 2, true);
        GlassRoof_OCorner45.SpecialProperties = new SpecialProperties()
        {
            AdminOnly = false,
            NoConfig = false
        };
        Helper.ShaderSwap(GlassRoof_OCorner45.Prefab);
        
        // Ridge pieces follow the same pattern, with the same 2 Iron and 2 Glass cost.
        BuildPiece GlassRoof_Top26 = new BuildPiece(_glassBundle, "BGP_GlassRoof_Top26");
        GlassRoof_Top26.Crafting.Set(CraftingTable.Workbench);
        GlassRoof_Top26.Category.Set(_ironCategory);
        GlassRoof_Top26.RequiredItems.Add("Iron", 2, true);
        GlassRoof_Top26.RequiredItems.Add("BGP_Glass", 2, true);
        GlassRoof_Top26.SpecialProperties = new SpecialProperties()
        {
            AdminOnly = false,
            NoConfig = false
        };
        Helper.ShaderSwap(GlassRoof_Top26.Prefab);
        
        BuildPiece GlassRoof_Top45 = new BuildPiece(_glassBundle, "BGP_GlassRoof_Top45");
        GlassRoof_Top45.Crafting.Set(CraftingTable.Workbench);
        GlassRoof_Top45.Category.Set(_ironCategory);
        GlassRoof_Top45.RequiredItems.Add("Iron", 2, true);
        GlassRoof_Top45.RequiredItems.Add("BGP_Glass", 2, true);
        GlassRoof_Top45.SpecialProperties = new SpecialProperties()
        {
            AdminOnly = false,
            NoConfig = false
        };
        Helper.ShaderSwap(GlassRoof_Top45.Prefab);
        
        // The basic wall is the reference full-panel cost that the other full-size pieces in this
        // method match.
        BuildPiece GlassWall = new BuildPiece(_glassBundle, "BGP_GlassWall");
        GlassWall.Crafting.Set(CraftingTable.Workbench);
        GlassWall.Category.Set(_ironCategory);
        GlassWall.RequiredItems.Add("Iron", 2, true);
        GlassWall.RequiredItems.Add("BGP_Glass", 2, true);
        GlassWall.SpecialProperties = new SpecialProperties()
        {
            AdminOnly = false,
            NoConfig = false
        };
        Helper.ShaderSwap(GlassWall.Prefab);
        
        BuildPiece GlassWall_Roof26 = new BuildPiece(_glassBundle, "BGP_GlassWall_Roof26");
        GlassWall_Roof26.Crafting.Set(CraftingTable.Workbench);
        GlassWall_Roof26.Category.Set(_ironCategory);
        GlassWall_Roof26.RequiredItems.Add("Iron", 2, true);
        GlassWall_Roof26.RequiredItems.Add("BGP_Glass", 2, true);
        GlassWall_Roof26.SpecialProperties = new SpecialProperties()
        {
            AdminOnly = false,
            NoConfig = false
        };
        Helper.ShaderSwap(GlassWall_Roof26.Prefab);
        
        BuildPiece GlassWall_Roof45 = new BuildPiece(_glassBundle, "BGP_GlassWall_Roof45");
        GlassWall_Roof45.Crafting.Set(CraftingTable.Workbench);
        GlassWall_Roof45.Category.Set(_ironCategory);
        GlassWall_Roof45.RequiredItems.Add("Iron", 2, true);
        GlassWall_Roof45.RequiredItems.Add("BGP_Glass", 2, true);
        GlassWall_Roof45.SpecialProperties = new SpecialProperties()
        {
            AdminOnly = false,
            NoConfig = false
        };
        Helper.ShaderSwap(GlassWall_Roof45.Prefab);
        
        // The full window costs 4 Iron and 4 Glass, twice a plain wall. The smaller windows below
        // cut glass faster than iron.
        BuildPiece GlassWindow = new BuildPiece(_glassBundle, "BGP_GlassWindow");
        GlassWindow.Crafting.Set(CraftingTable.Workbench);
        GlassWindow.Category.Set(_ironCategory);
        GlassWindow.RequiredItems.Add("Iron", 4, true);
        GlassWindow.RequiredItems.Add("BGP_Glass", 4, true);
        GlassWindow.SpecialProperties = new SpecialProperties()
        {
            AdminOnly = false,
            NoConfig = false
        };
        Helper.ShaderSwap(GlassWindow.Prefab);
        
        // The half window needs 3 Iron against 2 Glass, so its iron share goes up as the piece
        // gets smaller.
        BuildPiece GlassWindow_Half = new BuildPiece(_glassBundle, "BGP_GlassWindow_Half");
        GlassWindow_Half.Crafting.Set(CraftingTable.Workbench);
        GlassWindow_Half.Category.Set(_ironCategory);
        GlassWindow_Half.RequiredItems.Add("Iron", 3, true);
        GlassWindow_Half.RequiredItems.Add("BGP_Glass", 2, true);
        GlassWindow_Half.SpecialProperties = new SpecialProperties()
        {
            AdminOnly = false,
            NoConfig = false
        };
        Helper.ShaderSwap(GlassWindow_Half.Prefab);
        
        // The quarter window costs 2 Iron and 1 Glass, keeping more iron than glass just as the
        // half window does.
        BuildPiece GlassWindow_Quarter = new BuildPiece(_glassBundle, "BGP_GlassWindow_Quarter");
        GlassWindow_Quarter.Crafting.Set(CraftingTable.Workbench);
        GlassWindow_Quarter.Category.Set(_ironCategory);
        GlassWindow_Quarter.RequiredItems.Add("Iron", 2, true);
        GlassWindow_Quarter.RequiredItems.Add("BGP_Glass", 1, true);
        GlassWindow_Quarter.SpecialProperties = new SpecialProperties()
        {
            AdminOnly = false,
            NoConfig = false
        };
        Helper.ShaderSwap(GlassWindow_Quarter.Prefab);
        
        // Horizontal beams, like the diagonal ones, need no glass: 2 Iron for the full beam.
        BuildPiece HorizontalBeam = new BuildPiece(_glassBundle, "BGP_HorizontalBeam");
        HorizontalBeam.Crafting.Set(CraftingTable.Workbench);
        HorizontalBeam.Category.Set(_ironCategory);
        HorizontalBeam.RequiredItems.Add("Iron", 2, true);
        HorizontalBeam.SpecialProperties = new SpecialProperties()
        {
            AdminOnly = false,
            NoConfig = false
        };
        Helper.ShaderSwap(HorizontalBeam.Prefab);
        
        // The half beam halves the full beam's cost, to 1 Iron.
        BuildPiece HorizontalBeam_Half = new BuildPiece(_glassBundle, "BGP_HorizontalBeam_Half");
        HorizontalBeam_Half.Crafting.Set(CraftingTable.Workbench);
        HorizontalBeam_Half.Category.Set(_ironCategory);
        HorizontalBeam_Half.RequiredItems.Add("Iron", 1, true);
        HorizontalBeam_Half.SpecialProperties = new SpecialProperties()
        {
            AdminOnly = false,
            NoConfig = false
        };
        Helper.ShaderSwap(HorizontalBeam_Half.Prefab);
        
        // The stair costs 4 Iron and no glass, and it is registered in the iron glass category
        // rather than a separate one.
        BuildPiece IronStair = new BuildPiece(_glassBundle, "BGP_IronStair");
        IronStair.Crafting.Set(CraftingTable.Workbench);
        IronStair.Category.Set(_ironCategory);
        IronStair.RequiredItems.Add("Iron", 4, true);
        IronStair.SpecialProperties = new SpecialProperties()
        {
            AdminOnly = false,
            NoConfig = false
        };
        Helper.ShaderSwap(IronStair.Prefab);
        
        // The collector is handled apart from the rest of the set. It gets its own category and a
        // four-part recipe, it never passes through Helper.ShaderSwap, and it is the only piece
        // here that gets a component added in code.
        BuildPiece SilicaCollector = new BuildPiece(_glassBundle, "BGP_SilicaCollector");
        SilicaCollector.Crafting.Set(CraftingTable.Workbench);
        // The built-in crafting category is used here instead of the custom iron string, so this
        // piece is grouped away from the glass building pieces.
        SilicaCollector.Category.Set(BuildPieceCategory.Crafting);
        // The most expensive recipe in the class: 5 SurtlingCore, 15 Iron, 5 Crystal and 5
        // BGP_Glass, all needed together.
        SilicaCollector.RequiredItems.Add("SurtlingCore", 5, true);
        SilicaCollector.RequiredItems.Add("Iron", 15, true);
        SilicaCollector.RequiredItems.Add("Crystal", 5, true);
        SilicaCollector.RequiredItems.Add("BGP_Glass", 5, true);
        SilicaCollector.SpecialProperties = new SpecialProperties()
        {
            AdminOnly = false,
            NoConfig = false
        };

        // Unity's implicit bool conversion makes a missing component test as false, so the
        // component is only added when the prefab from the bundle does not already carry one.
        if (!SilicaCollector.Prefab.GetComponent<Collector>())
        {
            // Without the check above, a prefab that already had the component would get a second
            // copy after this call.
            SilicaCollector.Prefab.AddComponent<Collector>();
        }
        
        // The sliding door costs 10 Iron and 6 Glass, more than the hinged GlassDoor at 3 and 4.
        BuildPiece SlidingGlassDoor = new BuildPiece(_glassBundle, "BGP_SlidingGlassDoor");
        SlidingGlassDoor.Crafting.Set(CraftingTable.Workbench);
        SlidingGlassDoor.Category.Set(_ironCategory);
        SlidingGlassDoor.RequiredItems.Add("Iron", 10, true);
        SlidingGlassDoor.RequiredItems.Add("BGP_Glass", 6, true);
        SlidingGlassDoor.SpecialProperties = new SpecialProperties()
        {
            AdminOnly = false,
            NoConfig = false
        };
        // On the sliding pieces, the shader call comes before WindowSetup, so WindowSetup receives
        // the prefab after Helper.ShaderSwap has run on it.
        Helper.ShaderSwap(SlidingGlassDoor.Prefab);
        // The door has its own WindowSetup method, separate from the one used by the two sliding
        // windows below.
        WindowSetup.SlidingGlassDoor(SlidingGlassDoor.Prefab);
        
        BuildPiece SlidingGlassWindow = new BuildPiece(_glassBundle, "BGP_SlidingGlassWindow");
        SlidingGlassWindow.Crafting.Set(CraftingTable.Workbench);
        SlidingGlassWindow.Category.Set(_ironCategory);
        SlidingGlassWindow.RequiredItems.Add("Iron", 6, true);
        SlidingGlassWindow.RequiredItems.Add("BGP_Glass", 4, true);
        SlidingGlassWindow.SpecialProperties = new SpecialProperties()
        {
            AdminOnly = false,
            NoConfig = false
        };
        Helper.ShaderSwap(SlidingGlassWindow.Prefab);
        // The full sliding window and the half one below both go through the same
        // WindowSetup.SlidingGlassWindow method. Only the prefab and the cost (6 and 4 against 4
        // and 2) differ.
        WindowSetup.SlidingGlassWindow(SlidingGlassWindow.Prefab);
        
        BuildPiece SlidingGlassWindow_Half = new BuildPiece(_glassBundle, "BGP_SlidingGlassWindow_Half");
        SlidingGlassWindow_Half.Crafting.Set(CraftingTable.Workbench);
        SlidingGlassWindow_Half.Category.Set(_ironCategory);
        SlidingGlassWindow_Half.RequiredItems.Add("Iron", 4, true);
        SlidingGlassWindow_Half.RequiredItems.Add("BGP_Glass", 2, true);
        SlidingGlassWindow_Half.SpecialProperties = new SpecialProperties()
        {
            AdminOnly = false,
            NoConfig = false
        };
        Helper.ShaderSwap(SlidingGlassWindow_Half.Prefab);
        // The half window reuses the full window's setup method rather than a separate half-size
        // one.
        WindowSetup.SlidingGlassWindow(SlidingGlassWindow_Half.Prefab);
        
        // Vertical beams close the iron set with the same metal-only costs as the horizontal
        // beams: 2 Iron for full and 1 for half.
        BuildPiece VerticalBeam = new BuildPiece(_glassBundle, "BGP_VerticalBeam");
        VerticalBeam.Crafting.Set(CraftingTable.Workbench);
        VerticalBeam.Category.Set(_ironCategory);
        VerticalBeam.RequiredItems.Add("Iron", 2, true);
        VerticalBeam.SpecialProperties = new SpecialProperties()
        {
            AdminOnly = false,
            NoConfig = false
        };
        Helper.ShaderSwap(VerticalBeam.Prefab);
               
        // The last iron piece. Pieces are registered in the order they appear, from the diagonal
        // beams to this one.
        BuildPiece VerticalBeam_Half = new BuildPiece(_glassBundle, "BGP_VerticalBeam_Half");
        VerticalBeam_Half.Crafting.Set(CraftingTable.Workbench);
        VerticalBeam_Half.Category.Set(_ironCategory);
        VerticalBeam_Half.RequiredItems.Add("Iron", 1, true);
        VerticalBeam_Half.SpecialProperties = new SpecialProperties()
        {
            AdminOnly = false,
            NoConfig = false
        };
        Helper.ShaderSwap(VerticalBeam_Half.Prefab);
    }

    /// <summary>
    /// Registers the copper copy of each iron building piece with the same cost counts, with Copper
    /// swapped in for Iron and the copper category used. None of these prefabs is passed to
    /// Helper.ShaderSwap, and there is no copper collector. The sliding pieces still get their
    /// WindowSetup calls.
    /// </summary>
    private static void Copper()
    {
        // Local names repeat those in Iron, but each method has its own scope, so nothing is
        // shared. Only the "_Copper" suffix on the prefab name tells the two registrations apart.
        BuildPiece DiagonalBeam26 = new BuildPiece(_glassBundle, "BGP_DiagonalBeam26_Copper");
        DiagonalBeam26.Crafting.Set(CraftingTable.Workbench);
        DiagonalBeam26.Category.Set(_copperCategory);
        DiagonalBeam26.RequiredItems.Add("Copper", 2, true);
        DiagonalBeam26.SpecialProperties = new SpecialProperties()
        {
            AdminOnly = false,
            NoConfig = false
        };

        BuildPiece DiagonalBeam45 = new BuildPiece(_glassBundle, "BGP_DiagonalBeam45_Copper");
        DiagonalBeam45.Crafting.Set(CraftingTable.Workbench);
        DiagonalBeam45.Category.Set(_copperCategory);
        DiagonalBeam45.RequiredItems.Add("Copper", 2, true);
        DiagonalBeam45.SpecialProperties = new SpecialProperties()
        {
            AdminOnly = false,
            NoConfig = false
        };
        
        // Same 3-and-4 cost as the iron door, paid in Copper instead of Iron, with "BGP_Glass"
        // still the shared glass item.
        BuildPiece GlassDoor = new BuildPiece(_glassBundle, "BGP_GlassDoor_Copper");
        GlassDoor.Crafting.Set(CraftingTable.Workbench);
        GlassDoor.Category.Set(_copperCategory);
        GlassDoor.RequiredItems.Add("Copper", 3, true);
        GlassDoor.RequiredItems.Add("BGP_Glass", 4, true);
        GlassDoor.SpecialProperties = new SpecialProperties()
        {
            AdminOnly = false,
            NoConfig = false
        };

        BuildPiece GlassFloorRoof = new BuildPiece(_glassBundle, "BGP_GlassFloorRoof_Copper");
        GlassFloorRoof.Crafting.Set(CraftingTable.Workbench);
        GlassFloorRoof.Category.Set(_copperCategory);
        GlassFloorRoof.RequiredItems.Add("Copper", 2, true);
        GlassFloorRoof.RequiredItems.Add("BGP_Glass", 2, true);
        GlassFloorRoof.SpecialProperties = new SpecialProperties()
        {
            AdminOnly = false,
            NoConfig = false
        };

        // Half and quarter panels keep the 1-and-1 cost pattern from the iron set.
        BuildPiece GlassFloorRoof_Half = new BuildPiece(_glassBundle, "BGP_GlassFloorRoof_Half_Copper");
        GlassFloorRoof_Half.Crafting.Set(CraftingTable.Workbench);
        GlassFloorRoof_Half.Category.Set(_copperCategory);
        GlassFloorRoof_Half.RequiredItems.Add("Copper", 1, true);
        GlassFloorRoof_Half.RequiredItems.Add("BGP_Glass", 1, true);
        GlassFloorRoof_Half.SpecialProperties = new SpecialProperties()
        {
            AdminOnly = false,
            NoConfig = false
        };
        
        BuildPiece GlassHalfWall = new BuildPiece(_glassBundle, "BGP_GlassHalfWall_Copper");
        GlassHalfWall.Crafting.Set(CraftingTable.Workbench);
        GlassHalfWall.Category.Set(_copperCategory);
        GlassHalfWall.RequiredItems.Add("Copper", 1, true);
        GlassHalfWall.RequiredItems.Add("BGP_Glass", 1, true);
        GlassHalfWall.SpecialProperties = new SpecialProperties()
        {
            AdminOnly = false,
            NoConfig = false
        };
        
        BuildPiece GlassHalfWall_Vertical = new BuildPiece(_glassBundle, "BGP_GlassHalfWall_Vertical_Copper");
        GlassHalfWall_Vertical.Crafting.Set(CraftingTable.Workbench);
        GlassHalfWall_Vertical.Category.Set(_copperCategory);
        GlassHalfWall_Vertical.RequiredItems.Add("Copper", 1, true);
        GlassHalfWall_Vertical.RequiredItems.Add("BGP_Glass", 1, true);
        GlassHalfWall_Vertical.SpecialProperties = new SpecialProperties()
        {
            AdminOnly = false,
            NoConfig = false
        };
        
        BuildPiece GlassQuarterWall = new BuildPiece(_glassBundle, "BGP_GlassQuarterWall_Copper");
        GlassQuarterWall.Crafting.Set(CraftingTable.Workbench);
        GlassQuarterWall.Category.Set(_copperCategory);
        GlassQuarterWall.RequiredItems.Add("Copper", 1, true);
        GlassQuarterWall.RequiredItems.Add("BGP_Glass", 1, true);
        GlassQuarterWall.SpecialProperties = new SpecialProperties()
        {
            AdminOnly = false,
            NoConfig = false
        };
        
        BuildPiece GlassRoof26 = new BuildPiece(_glassBundle, "BGP_GlassRoof26_Copper");
        GlassRoof26.Crafting.Set(CraftingTable.Workbench);
        GlassRoof26.Category.Set(_copperCategory);
        GlassRoof26.RequiredItems.Add("Copper", 2, true);
        GlassRoof26.RequiredItems.Add("BGP_Glass", 2, true);
        GlassRoof26.SpecialProperties = new SpecialProperties()
        {
            AdminOnly = false,
            NoConfig = false
        };
        
        BuildPiece GlassRoof45 = new BuildPiece(_glassBundle, "BGP_GlassRoof45_Copper");
        GlassRoof45.Crafting.Set(CraftingTable.Workbench);
        GlassRoof45.Category.Set(_copperCategory);
        GlassRoof45.RequiredItems.Add("Copper", 2, true);
        GlassRoof45.RequiredItems.Add("BGP_Glass", 2, true);
        GlassRoof45.SpecialProperties = new SpecialProperties()
        {
            AdminOnly = false,
            NoConfig = false
        };
        
        BuildPiece GlassRoof_ICorner26 = new BuildPiece(_glassBundle, "BGP_GlassRoof_ICorner26_Copper");
        GlassRoof_ICorner26.Crafting.Set(CraftingTable.Workbench);
        GlassRoof_ICorner26.Category.Set(_copperCategory);
        GlassRoof_ICorner26.RequiredItems.Add("Copper", 2, true);
        GlassRoof_ICorner26.RequiredItems.Add("BGP_Glass", 2, true);
        GlassRoof_ICorner26.SpecialProperties = new SpecialProperties()
        {
            AdminOnly = false,
            NoConfig = false
        };
        
        BuildPiece GlassRoof_ICorner45 = new BuildPiece(_glassBundle, "BGP_GlassRoof_ICorner45_Copper");
        GlassRoof_ICorner45.Crafting.Set(CraftingTable.Workbench);
        GlassRoof_ICorner45.Category.Set(_copperCategory);
        GlassRoof_ICorner45.RequiredItems.Add("Copper", 2, true);
        GlassRoof_ICorner45.RequiredItems.Add("BGP_Glass", 2, true);
        GlassRoof_ICorner45.SpecialProperties = new SpecialProperties()
        {
            AdminOnly = false,
            NoConfig = false
        };
        
        BuildPiece GlassRoof_OCorner26 = new BuildPiece(_glassBundle, "BGP_GlassRoof_OCorner26_Copper");
        GlassRoof_OCorner26.Crafting.Set(CraftingTable.Workbench);
        GlassRoof_OCorner26.Category.Set(_copperCategory);
        GlassRoof_OCorner26.RequiredItems.Add("Copper", 2, true);
        GlassRoof_OCorner26.RequiredItems.Add("BGP_Glass", 2, true);
        GlassRoof_OCorner26.SpecialProperties = new SpecialProperties()
        {
            AdminOnly = false,
            NoConfig = false
        };
        
        BuildPiece GlassRoof_OCorner45 = new BuildPiece(_glassBundle, "BGP_GlassRoof_OCorner45_Copper");
        GlassRoof_OCorner45.Crafting.Set(CraftingTable.Workbench);
        GlassRoof_OCorner45.Category.Set(_copperCategory);
        GlassRoof_OCorner45.RequiredItems.Add("Copper", 2, true);
        GlassRoof_OCorner45.RequiredItems.Add("BGP_Glass", 2, true);
        GlassRoof_OCorner45.SpecialProperties = new SpecialProperties()
        {
            AdminOnly = false,
            NoConfig = false
        };
        
        BuildPiece GlassRoof_Top26 = new BuildPiece(_glassBundle, "BGP_GlassRoof_Top26_Copper");
        GlassRoof_Top26.Crafting.Set(CraftingTable.Workbench);
        GlassRoof_Top26.Category.Set(_copperCategory);
        GlassRoof_Top26.RequiredItems.Add("Copper", 2, true);
        GlassRoof_Top26.RequiredItems.Add("BGP_Glass", 2, true);
        GlassRoof_Top26.SpecialProperties = new SpecialProperties()
        {
            AdminOnly = false,
            NoConfig = false
        };
        
        BuildPiece GlassRoof_Top45 = new BuildPiece(_glassBundle, "BGP_GlassRoof_Top45_Copper");
        GlassRoof_Top45.Crafting.Set(CraftingTable.Workbench);
        GlassRoof_Top45.Category.Set(_copperCategory);
        GlassRoof_Top45.RequiredItems.Add("Copper", 2, true);
        GlassRoof_Top45.RequiredItems.Add("BGP_Glass", 2, true);
        GlassRoof_Top45.SpecialProperties = new SpecialProperties()
        {
            AdminOnly = false,
            NoConfig = false
        };
        
        // The full-panel reference cost is 2 Copper and 2 Glass, matching the iron wall.
        BuildPiece GlassWall = new BuildPiece(_glassBundle, "BGP_GlassWall_Copper");
        GlassWall.Crafting.Set(CraftingTable.Workbench);
        GlassWall.Category.Set(_copperCategory);
        GlassWall.RequiredItems.Add("Copper", 2, true);
        GlassWall.RequiredItems.Add("BGP_Glass", 2, true);
        GlassWall.SpecialProperties = new SpecialProperties()
        {
            AdminOnly = false,
            NoConfig = false
        };
        
        BuildPiece GlassWall_Roof26 = new BuildPiece(_glassBundle, "BGP_GlassWall_Roof26_Copper");
        GlassWall_Roof26.Crafting.Set(CraftingTable.Workbench);
        GlassWall_Roof26.Category.Set(_copperCategory);
        GlassWall_Roof26.RequiredItems.Add("Copper", 2, true);
        GlassWall_Roof26.RequiredItems.Add("BGP_Glass", 2, true);
        GlassWall_Roof26.SpecialProperties = new SpecialProperties()
        {
            AdminOnly = false,
            NoConfig = false
        };
        
        BuildPiece GlassWall_Roof45 = new BuildPiece(_glassBundle, "BGP_GlassWall_Roof45_Copper");
        GlassWall_Roof45.Crafting.Set(CraftingTable.Workbench);
        GlassWall_Roof45.Category.Set(_copperCategory);
        GlassWall_Roof45.RequiredItems.Add("Copper", 2, true);
        GlassWall_Roof45.RequiredItems.Add("BGP_Glass", 2, true);
        GlassWall_Roof45.SpecialProperties = new SpecialProperties()
        {
            AdminOnly = false,
            NoConfig = false
        };
        
        // The window ladder matches the iron one: 4 and 4 for the full window, 3 and 2 for the
        // half, and 2 and 1 for the quarter.
        BuildPiece GlassWindow = new BuildPiece(_glassBundle, "BGP_GlassWindow_Copper");
        GlassWindow.Crafting.Set(CraftingTable.Workbench);
        GlassWindow.Category.Set(_copperCategory);
        GlassWindow.RequiredItems.Add("Copper", 4, true);
        GlassWindow.RequiredItems.Add("BGP_Glass", 4, true);
        GlassWindow.SpecialProperties = new SpecialProperties()
        {
            AdminOnly = false,
            NoConfig = false
        };
        
        BuildPiece GlassWindow_Half = new BuildPiece(_glassBundle, "BGP_GlassWindow_Half_Copper");
        GlassWindow_Half.Crafting.Set(CraftingTable.Workbench);
        GlassWindow_Half.Category.Set(_copperCategory);
        GlassWindow_Half.RequiredItems.Add("Copper", 3, true);
        GlassWindow_Half.RequiredItems.Add("BGP_Glass", 2, true);
        GlassWindow_Half.SpecialProperties = new SpecialProperties()
        {
            AdminOnly = false,
            NoConfig = false
        };
        
        // The quarter window keeps more metal than glass, as its iron counterpart does.
        BuildPiece GlassWindow_Quarter = new BuildPiece(_glassBundle, "BGP_GlassWindow_Quarter_Copper");
        GlassWindow_Quarter.Crafting.Set(CraftingTable.Workbench);
        GlassWindow_Quarter.Category.Set(_copperCategory);
        GlassWindow_Quarter.RequiredItems.Add("Copper", 2, true);
        GlassWindow_Quarter.RequiredItems.Add("BGP_Glass", 1, true);
        GlassWindow_Quarter.SpecialProperties = new SpecialProperties()
        {
            AdminOnly = false,
            NoConfig = false
        };
        
        BuildPiece HorizontalBeam = new BuildPiece(_glassBundle, "BGP_HorizontalBeam_Copper");
        HorizontalBeam.Crafting.Set(CraftingTable.Workbench);
        HorizontalBeam.Category.Set(_copperCategory);
        HorizontalBeam.RequiredItems.Add("Copper", 2, true);
        HorizontalBeam.SpecialProperties = new SpecialProperties()
        {
            AdminOnly = false,
            NoConfig = false
        };
        
        BuildPiece HorizontalBeam_Half = new BuildPiece(_glassBundle, "BGP_HorizontalBeam_Half_Copper");
        HorizontalBeam_Half.Crafting.Set(CraftingTable.Workbench);
        HorizontalBeam_Half.Category.Set(_copperCategory);
        HorizontalBeam_Half.RequiredItems.Add("Copper", 1, true);
        HorizontalBeam_Half.SpecialProperties = new SpecialProperties()
        {
            AdminOnly = false,
            NoConfig = false
        };
        
        // Registered under a name that starts with "BGP_IronStair" but ends in "_Copper", and it
        // costs Copper only. The prefab name must match the bundle exactly as written.
        BuildPiece IronStair = new BuildPiece(_glassBundle, "BGP_IronStair_Copper");
        IronStair.Crafting.Set(CraftingTable.Workbench);
        IronStair.Category.Set(_copperCategory);
        IronStair.RequiredItems.Add("Copper", 4, true);
        IronStair.SpecialProperties = new SpecialProperties()
        {
            AdminOnly = false,
            NoConfig = false
        };
        
        // The sliding door costs 10 Copper and 6 Glass, mirroring the iron door.
        BuildPiece SlidingGlassDoor = new BuildPiece(_glassBundle, "BGP_SlidingGlassDoor_Copper");
        SlidingGlassDoor.Crafting.Set(CraftingTable.Workbench);
        SlidingGlassDoor.Category.Set(_copperCategory);
        SlidingGlassDoor.RequiredItems.Add("Copper", 10, true);
        SlidingGlassDoor.RequiredItems.Add("BGP_Glass", 6, true);
        SlidingGlassDoor.SpecialProperties = new SpecialProperties()
        {
            AdminOnly = false,
            NoConfig = false
        };
        // Here WindowSetup runs directly on the prefab with no shader call before it, unlike the
        // iron version.
        WindowSetup.SlidingGlassDoor(SlidingGlassDoor.Prefab);
        
        BuildPiece SlidingGlassWindow = new BuildPiece(_glassBundle, "BGP_SlidingGlassWindow_Copper");
        SlidingGlassWindow.Crafting.Set(CraftingTable.Workbench);
        SlidingGlassWindow.Category.Set(_copperCategory);
        SlidingGlassWindow.RequiredItems.Add("Copper", 6, true);
        SlidingGlassWindow.RequiredItems.Add("BGP_Glass", 4, true);
        SlidingGlassWindow.SpecialProperties = new SpecialProperties()
        {
            AdminOnly = false,
            NoConfig = false
        };
        // The same setup method as the iron sliding window, applied to the copper prefab.
        WindowSetup.SlidingGlassWindow(SlidingGlassWindow.Prefab);
        
        BuildPiece SlidingGlassWindow_Half = new BuildPiece(_glassBundle, "BGP_SlidingGlassWindow_Half_Copper");
        SlidingGlassWindow_Half.Crafting.Set(CraftingTable.Workbench);
        SlidingGlassWindow_Half.Category.Set(_copperCategory);
        SlidingGlassWindow_Half.RequiredItems.Add("Copper", 4, true);
        SlidingGlassWindow_Half.RequiredItems.Add("BGP_Glass", 2, true);
        SlidingGlassWindow_Half.SpecialProperties = new SpecialProperties()
        {
            AdminOnly = false,
            NoConfig = false
        };
        // The half sliding window again reuses the full window's setup method, just as in the iron
        // set.
        WindowSetup.SlidingGlassWindow(SlidingGlassWindow_Half.Prefab);
        
        BuildPiece VerticalBeam = new BuildPiece(_glassBundle, "BGP_VerticalBeam_Copper");
        VerticalBeam.Crafting.Set(CraftingTable.Workbench);
        VerticalBeam.Category.Set(_copperCategory);
        VerticalBeam.RequiredItems.Add("Copper", 2, true);
        VerticalBeam.SpecialProperties = new SpecialProperties()
        {
            AdminOnly = false,
            NoConfig = false
        };
        
        // The last copper piece. Its 1 Copper cost mirrors the iron half beam.
        BuildPiece VerticalBeam_Half = new BuildPiece(_glassBundle, "BGP_VerticalBeam_Half_Copper");
        VerticalBeam_Half.Crafting.Set(CraftingTable.Workbench);
        VerticalBeam_Half.Category.Set(_copperCategory);
        VerticalBeam_Half.RequiredItems.Add("Copper", 1, true);
        VerticalBeam_Half.SpecialProperties = new SpecialProperties()
        {
            AdminOnly = false,
            NoConfig = false
        };
    }
    
    /// <summary>
    /// Registers the prefabs that are not build pieces: the silica pickable and vein, plus sound
    /// and visual effect prefabs. Three of the return values are kept in the public fields, and the
    /// rest are registered only so that they exist by name. It must run after the bundle field is
    /// set.
    /// </summary>
    private static void Others()
    {
        // The returned prefab is stored so that other code can reach it without registering it a
        // second time.
        _pickable = PiecePrefabManager.RegisterPrefab(_glassBundle, "BGP_Pickable_SilicaOre");
        _silicaVein = PiecePrefabManager.RegisterPrefab(_glassBundle, "BGP_SilicaVein");
        // The return value is dropped. This prefab is only registered, not kept in a field.
        PiecePrefabManager.RegisterPrefab(_glassBundle, "bgp_sfx_build_hammer_metal");
        PiecePrefabManager.RegisterPrefab(_glassBundle, "bgp_sfx_door_close");
        // Of the sound prefabs, only the door-open sound is kept. The close sound just above is
        // registered but not stored.
        _sfxOpen = PiecePrefabManager.RegisterPrefab(_glassBundle, "bgp_sfx_door_open");
        PiecePrefabManager.RegisterPrefab(_glassBundle, "bgp_sfx_metal_blocked");
        PiecePrefabManager.RegisterPrefab(_glassBundle, "bgp_sfx_pickable_pick");
        PiecePrefabManager.RegisterPrefab(_glassBundle, "bgp_sfx_rock_destroyed");
        PiecePrefabManager.RegisterPrefab(_glassBundle, "bgp_sfx_rock_hit");
        // The visual effect prefabs from here to the end of the method are registered only, and
        // none of them is stored in a field.
        PiecePrefabManager.RegisterPrefab(_glassBundle, "bgp_vfx_HitSparks");
        PiecePrefabManager.RegisterPrefab(_glassBundle, "bgp_vfx_pickable_pick");
        PiecePrefabManager.RegisterPrefab(_glassBundle, "bgp_vfx_Place_piece");
        PiecePrefabManager.RegisterPrefab(_glassBundle, "bgp_vfx_RockDestroyed");
        PiecePrefabManager.RegisterPrefab(_glassBundle, "bgp_vfx_RockHit");
        PiecePrefabManager.RegisterPrefab(_glassBundle, "bgp_vfx_SawDust");
    }
}
