/*
 * Adds the mod's registered build pieces to the Hammer's piece table and gives each one its cost,
 * crafting station and tab. ToObjectDB returns quietly when there is no Hammer. ObjectDBRecipe
 * returns at once unless Helper.ZNetSceneAwake() is true, because it finds items and stations
 * through ZNetScene.instance. Either method can run again without doubling anything.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace GlassPieces.Functions
{
  public static class RegisterPrefabs
  {
    private static PieceTable HammerTable => ObjectDB.instance.GetItemPrefab("Hammer")?.GetComponent<ItemDrop>().m_itemData.m_shared.m_buildPieces;

    public static void ToObjectDB()
    {
      PieceTable hammerTable = HammerTable;
      if (hammerTable == null) return;

      // Skipping prefabs the table already lists keeps a second call from adding duplicates.
      foreach (BuildPiece buildPiece in BuildPiece.registeredPieces.Where(p => !hammerTable.m_pieces.Contains(p.Prefab)))
      {
        hammerTable.m_pieces.Add(buildPiece.Prefab);
      }
    }

    public static void ObjectDBRecipe()
    {
      if (!Helper.ZNetSceneAwake()) return;

      PieceTable hammerTable = HammerTable;

      foreach (BuildPiece buildPiece in BuildPiece.registeredPieces)
      {
        Piece piece = buildPiece.Prefab.GetComponent<Piece>();
        // A fresh array is built each time, so running this again replaces the costs instead of
        // adding to them.
        piece.m_resources = buildPiece.RequiredItems.Requirements.Select(requirement => new Piece.Requirement
        {
          m_resItem = ZNetScene.instance.GetPrefab(requirement.itemName).GetComponent<ItemDrop>(),
          m_amount = requirement.amount,
          m_recover = requirement.recover
        }).ToArray();
        foreach (CraftingStationConfig station in buildPiece.Crafting.Stations)
        {
          // A non-custom station takes the InternalName on the CraftingTable member of the same
          // name. With several stations, each pass overwrites the last, so the final one listed
          // wins.
          string stationName = station.Table == CraftingTable.Custom ? station.custom
            : typeof(CraftingTable).GetMember(station.Table.ToString())[0].GetCustomAttribute<InternalName>().internalName;
          piece.m_craftingStation = ZNetScene.instance.GetPrefab(stationName).GetComponent<CraftingStation>();
        }
        piece.m_category = GetCategory(hammerTable, buildPiece.Category);
      }
    }

    // A custom category becomes one tab of that name on the Hammer.
    private static Piece.PieceCategory GetCategory(PieceTable hammerTable, BuildingPieceCategory category)
    {
      // Built-in categories are cast straight across, so this relies on BuildPieceCategory sharing
      // Piece.PieceCategory's numbers.
      if (category.Category != BuildPieceCategory.Custom) return (Piece.PieceCategory)category.Category;

      // With five tabs on the table, a new label appends category Max + 5 and its label, and
      // returns index 5. Later calls find the label at 5 and get the same value, because the two
      // lists stay parallel.
      int tab = hammerTable.m_categoryLabels.IndexOf(category.custom);
      if (tab < 0)
      {
        hammerTable.m_categories.Add(Piece.PieceCategory.Max + hammerTable.m_categories.Count);
        hammerTable.m_categoryLabels.Add(category.custom);
        tab = hammerTable.m_categories.Count - 1;
      }
      return hammerTable.m_categories[tab];
    }
  }
}
