// Stand-in for Valheim's start: the game's own prefabs that the mod names, the main menu (FejdStartup, which wakes
// an ObjectDB and copies the game's into it) and a world (_GameMain: ZNet, ZNetScene, ObjectDB, ZoneSystem, in
// that order) with a local player.
using System.Collections.Generic;
using UnityEngine;

public static class Valheim
{
    public static ObjectDB m_menuObjectDB;
    private static readonly GameObject s_gameMain = GameMain();

    public static void MainMenu()
    {
        m_menuObjectDB = new GameObject("FejdStartup").AddComponent<ObjectDB>();
        m_menuObjectDB.CopyOtherDB(s_gameMain.GetComponent<ObjectDB>());
    }

    public static Player StartWorld()
    {
        Object.Instantiate(s_gameMain, Vector3.zero, Quaternion.identity);
        return Object.Instantiate(s_gameMain.GetComponent<ZNetScene>().m_prefabs.Find(p => p.name == "Player"), Vector3.zero, Quaternion.identity).GetComponent<Player>();
    }

    private static T Prefab<T>(string name) where T : Component => new GameObject(name, false).AddComponent<T>();

    private static GameObject GameMain()
    {
        PieceTable hammerTable = Prefab<PieceTable>("_HammerPieceTable");
        hammerTable.m_categories.AddRange(new[] { Piece.PieceCategory.Misc, Piece.PieceCategory.Crafting, Piece.PieceCategory.BuildingWorkbench, Piece.PieceCategory.BuildingStonecutter, Piece.PieceCategory.Furniture });
        hammerTable.m_categoryLabels.AddRange(new[] { "Misc", "Crafting", "Building", "Stonecutter", "Furniture" });
        List<GameObject> items = new();
        foreach (string name in new[] { "Hammer", "Iron", "Copper", "SurtlingCore", "Crystal", "Stone" })
        {
            ItemDrop item = Prefab<ItemDrop>(name);
            item.m_itemData.m_shared.m_name = "$item_" + name.ToLowerInvariant();
            items.Add(item.gameObject);
        }
        items[0].GetComponent<ItemDrop>().m_itemData.m_shared.m_buildPieces = hammerTable;
        CraftingStation workbench = Prefab<CraftingStation>("piece_workbench");
        workbench.m_name = "$piece_workbench";
        GameObject gameMain = Prefab<ZNet>("_GameMain").gameObject;
        gameMain.AddComponent<ZNetScene>().m_prefabs = new List<GameObject>(items)
        {
            hammerTable.gameObject, workbench.gameObject, Prefab<Smelter>("blastfurnace").gameObject, Prefab<Player>("Player").gameObject,
            new GameObject("sfx_pickable_pick", false), new GameObject("vfx_pickable_pick", false)
        };
        gameMain.AddComponent<ObjectDB>().m_items = items;
        gameMain.AddComponent<ZoneSystem>();
        return gameMain;
    }
}
