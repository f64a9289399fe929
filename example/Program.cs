// The host's part, as BepInEx and the game would do it: lay out a BepInEx folder with the built plug-in in
// plugins/, load it with the chain loader, boot the main menu and a world, and print what the mod put into the game.
using System;
using System.IO;
using System.Linq;
using BepInEx;
using BepInEx.Bootstrap;
using UnityEngine;

// The BepInEx root is the first argument when one is given, otherwise a BepInEx folder beside the
// executable. Config and plugins are laid out under it.
string root = args.Length > 0 ? args[0] : Path.Combine(AppContext.BaseDirectory, "BepInEx");
Directory.CreateDirectory(Path.Combine(root, "plugins"));
// Overwrite is on, so a rerun replaces the earlier copy. The copy must be in place before
// Chainloader.Start, which loads only the DLLs it finds under plugins.
File.Copy(Path.Combine(AppContext.BaseDirectory, "GlassPieces.dll"), Path.Combine(root, "plugins", "GlassPieces.dll"), true);

Chainloader.Start(root);
foreach (BaseUnityPlugin plugin in Chainloader.Plugins.Values)
{
    // Chainloader keeps only types that carry BepInPlugin, so this lookup does not come back null.
    BepInPlugin info = (BepInPlugin)Attribute.GetCustomAttribute(plugin.GetType(), typeof(BepInPlugin));
    Console.WriteLine($"Plug-in loaded: {info.Name} {info.Version} ({info.GUID}), config file {plugin.Config.ConfigFilePath}");
}

Valheim.MainMenu();
Valheim.StartWorld();

// The Hammer's build pieces hang off its ItemDrop's shared item data. GetItemPrefab gives null for
// an unknown name, so this line needs the Hammer in the world's ObjectDB.
PieceTable hammer = ObjectDB.instance.GetItemPrefab("Hammer").GetComponent<ItemDrop>().m_itemData.m_shared.m_buildPieces;
Console.WriteLine($"\nThe Hammer's tabs ({hammer.m_pieces.Count} pieces):");
// Each piece's category is found in m_categories, and the label at the same index of
// m_categoryLabels becomes the tab name. A category absent from m_categories gives index -1, and
// the lookup throws.
foreach (var tab in hammer.m_pieces.Select(p => p.GetComponent<Piece>()).GroupBy(p => hammer.m_categoryLabels[hammer.m_categories.IndexOf(p.m_category)]))
{
    Console.WriteLine($"  {tab.Key}:");
    foreach (Piece piece in tab)
    {
        string costs = string.Join(", ", piece.m_resources.Select(r => $"{r.m_resItem.name} x{r.m_amount}"));
        // Padding the prefab name to 34 columns and the localized name to 36 keeps the cost column
        // aligned.
        Console.WriteLine($"    {piece.name,-34} {Localization.instance.Localize(piece.m_name),-36} {costs} at {piece.m_craftingStation.name}");
    }
}

Console.WriteLine("\nThe blast furnace's conversions:");
foreach (Smelter.ItemConversion conversion in ZNetScene.instance.GetPrefab("blastfurnace").GetComponent<Smelter>().m_conversion)
{
    Console.WriteLine($"  {conversion.m_from.name} -> {conversion.m_to.name}");
}

Console.WriteLine("\nThe silica vein's drops:");
foreach (DropTable.DropData drop in ZNetScene.instance.GetPrefab("BGP_SilicaVein").GetComponent<MineRock>().m_dropItems.m_drops)
{
    Console.WriteLine($"  {drop.m_item.name} x{drop.m_stackMin}-{drop.m_stackMax}, weight {drop.m_weight}");
}

Console.WriteLine("\nThe world's silica vegetation:");
foreach (ZoneSystem.ZoneVegetation vegetation in ZoneSystem.instance.m_vegetation)
{
    Console.WriteLine($"  {vegetation.m_prefab.name}: {vegetation.m_biome}, radius {vegetation.m_groupRadius}, groups {vegetation.m_groupSizeMin}-{vegetation.m_groupSizeMax}, max {vegetation.m_max}, enabled {vegetation.m_enable}");
}

// The casts use UnityEngine.Object's implicit bool, so a missing item prints False instead of
// throwing. The second check looks in the main menu's ObjectDB rather than the world's.
Console.WriteLine($"\nItems: BGP_Glass in ObjectDB {(bool)ObjectDB.instance.GetItemPrefab("BGP_Glass")}, in the main menu's {(bool)Valheim.m_menuObjectDB.GetItemPrefab("BGP_Glass")}");
