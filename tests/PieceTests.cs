/*
 * Checks what the mod puts into the game's data: the Hammer's pieces with their costs, stations,
 * tabs and shaders, and the items in both ObjectDBs. It also covers the blast furnace's
 * conversion, the vein's drops and the world's vegetation entries. Every helper reads back through
 * the live ObjectDB and ZNetScene. Several tests rerun a setup step to show that it replaces
 * rather than doubles.
 */
using System.Linq;
using GlassPieces.Functions;
using UnityEngine;
using Xunit;

namespace GlassPieces.Tests;

[Collection("world")]
public class PieceTests
{
    /// <summary>
    /// Reached the same way as RegisterPrefabs.HammerTable, but without its null guard.
    /// </summary>
    public static PieceTable Hammer => ObjectDB.instance.GetItemPrefab("Hammer").GetComponent<ItemDrop>().m_itemData.m_shared.m_buildPieces;

    private static Piece Piece(string name) => ZNetScene.instance.GetPrefab(name).GetComponent<Piece>();
    /// <summary>
    /// Category values and labels are parallel lists, so the value's index gives the label; a
    /// custom tab from GetCategory sits at the same index in both.
    /// </summary>
    private static string Tab(Piece piece) => Hammer.m_categoryLabels[Hammer.m_categories.IndexOf(piece.m_category)];
    /// <summary>
    /// Names each resource with its amount, comma-joined, as in "Iron x2, BGP_Glass x2".
    /// </summary>
    private static string Costs(Piece piece) => string.Join(", ", piece.m_resources.Select(r => $"{r.m_resItem.name} x{r.m_amount}"));

    [Fact]
    public void The_pieces_are_on_the_Hammer_with_their_costs_station_tab_and_the_games_shaders()
    {
        // Distinct guards against a prefab listed twice. The next count covers every Hammer piece
        // whose name lacks the _Copper suffix.
        Assert.Equal(61, Hammer.m_pieces.Distinct().Count(p => p.name.StartsWith("BGP_")));
        Assert.Equal(31, Hammer.m_pieces.Count(p => !p.name.EndsWith("_Copper")));
        Assert.Equal("Iron x2, BGP_Glass x2", Costs(Piece("BGP_GlassWall")));
        Assert.Equal("piece_workbench", Piece("BGP_GlassWall").m_craftingStation.name);
        // The iron and copper variants each land on their own custom tab.
        Assert.Equal("GlassPieces-Iron", Tab(Piece("BGP_GlassWall")));
        Assert.Equal("Copper x2, BGP_Glass x2", Costs(Piece("BGP_GlassWall_Copper")));
        Assert.Equal("GlassPieces-Copper", Tab(Piece("BGP_GlassWall_Copper")));
        Assert.Equal("SurtlingCore x5, Iron x15, Crystal x5, BGP_Glass x5", Costs(Piece("BGP_SilicaCollector")));
        // The collector keeps a built-in category rather than a custom tab.
        Assert.Equal(global::Piece.PieceCategory.Crafting, Piece("BGP_SilicaCollector").m_category);
        Material[] materials = Hammer.m_pieces.SelectMany(p => p.GetComponentsInChildren<Renderer>()).SelectMany(r => r.sharedMaterials).ToArray();
        Assert.Equal(30, materials.Length);
        // Every material's shader must be the very object Shader.Find returns for its name.
        Assert.All(materials, m => Assert.Same(Shader.Find(m.shader.name), m.shader));
    }

    [Fact]
    public void Registering_the_pieces_again_doubles_nothing()
    {
        // Running registration again must add no piece, no tab and no extra resource: prefabs
        // already listed are skipped, existing labels are found, and costs are rebuilt.
        int tabs = Hammer.m_categories.Count;
        RegisterPrefabs.ToObjectDB();
        RegisterPrefabs.ObjectDBRecipe();
        Assert.Equal(61, Hammer.m_pieces.Count(p => p.name.StartsWith("BGP_")));
        Assert.Equal(tabs, Hammer.m_categories.Count);
        Assert.Equal(2, Piece("BGP_GlassWall").m_resources.Length);
    }

    [Fact]
    public void The_items_are_game_items_also_in_the_main_menu()
    {
        foreach (string name in new[] { "BGP_Glass", "BGP_SilicaOre", "BGP_SilicaVein", "bgp_sfx_door_open" })
        {
            Assert.NotNull(ZNetScene.instance.GetPrefab(name));
        }
        foreach (ObjectDB objectDB in new[] { ObjectDB.instance, Valheim.m_menuObjectDB })
        {
            // Both the world's ObjectDB and the main menu's must know the mod's items.
            Assert.NotNull(objectDB.GetItemPrefab("BGP_Glass").GetComponent<ItemDrop>());
            Assert.NotNull(objectDB.GetItemPrefab("BGP_SilicaOre").GetComponent<ItemDrop>());
        }
    }

    [Fact]
    public void The_blast_furnace_smelts_silica_to_glass_and_the_vein_drops_stone_too()
    {
        Smelter furnace = ZNetScene.instance.GetPrefab("blastfurnace").GetComponent<Smelter>();
        Assert.Single(furnace.m_conversion, c => c.m_from.name == "BGP_SilicaOre" && c.m_to.name == "BGP_Glass");
        DropTable.DropData[] drops = ZNetScene.instance.GetPrefab("BGP_SilicaVein").GetComponent<MineRock>().m_dropItems.m_drops.ToArray();
        Assert.Equal(new[] { "BGP_SilicaOre", "Stone" }, drops.Select(d => d.m_item.name));
        // Stone drops with weight 0.4, in stacks of exactly one.
        Assert.Equal((0.4f, 1, 1), (drops[1].m_weight, drops[1].m_stackMin, drops[1].m_stackMax));

        // A second world load in the same session wakes ZNetScene again, over the same prefabs.
        Patches.ZNetScenePatch.Postfix(ZNetScene.instance);
        // The second postfix must add neither a second conversion nor a third drop.
        Assert.Single(furnace.m_conversion, c => c.m_from.name == "BGP_SilicaOre");
        Assert.Equal(2, ZNetScene.instance.GetPrefab("BGP_SilicaVein").GetComponent<MineRock>().m_dropItems.m_drops.Count);
    }

    [Fact]
    public void The_world_spawns_silica_by_the_config_and_validating_again_replaces_the_entries()
    {
        // Fails unless exactly one vegetation entry uses the prefab, then returns that entry.
        ZoneSystem.ZoneVegetation Entry(string prefab) => Assert.Single(ZoneSystem.instance.m_vegetation, v => v.m_prefab.name == prefab);
        ZoneSystem.ZoneVegetation pickable = Entry("BGP_Pickable_SilicaOre"), vein = Entry("BGP_SilicaVein");
        Assert.Equal(Heightmap.Biome.Swamp | Heightmap.Biome.Mountain | Heightmap.Biome.BlackForest | Heightmap.Biome.Plains, pickable.m_biome);
        Assert.Equal((48f, 2, 4, 20f, true), (pickable.m_groupRadius, pickable.m_groupSizeMin, pickable.m_groupSizeMax, pickable.m_max, pickable.m_enable));
        Assert.Equal((Heightmap.Biome.Plains, 80f, 1, 1, 2f, 1f, -0.5f),
            (vein.m_biome, vein.m_groupRadius, vein.m_groupSizeMin, vein.m_groupSizeMax, vein.m_max, vein.m_chanceToUseGroundTilt, vein.m_minAltitude));
        try
        {
            GameFixture.Set(Plugin._enablePickables, Plugin.Toggle.Off);
            GameFixture.Set(Plugin._silicaPickableGroupRadius, 100f);
            // Revalidating must rebuild the entries from the new settings, including the disabled
            // pickables, and keep exactly one vein entry.
            ZoneSystem.instance.ValidateVegetation();
            Assert.Equal((100f, false), (Entry("BGP_Pickable_SilicaOre").m_groupRadius, Entry("BGP_Pickable_SilicaOre").m_enable));
            Entry("BGP_SilicaVein");
        }
        finally
        {
            GameFixture.Set(Plugin._enablePickables, Plugin.Toggle.On);
            GameFixture.Set(Plugin._silicaPickableGroupRadius, 48f);
            // Revalidating here puts the world's entries back for the later tests.
            ZoneSystem.instance.ValidateVegetation();
        }
    }
}
