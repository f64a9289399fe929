/*
 * Defines small builder types that gather a piece's setup: required resources, build category,
 * crafting stations, extension stations and tools. Each list wrapper keeps a collection, and its
 * Add or Set methods append entries to it. The string overloads mark the enum as Custom and keep
 * the given name beside it. The InternalName attribute ties an enum member to a game-side name,
 * such as Workbench to its prefab.
 */
using JetBrains.Annotations;
using System;
using System.Collections.Generic;

namespace GlassPieces.Functions;

public class InternalName : Attribute
{
    public readonly string internalName;
    public InternalName(string internalName) => this.internalName = internalName;

}

[PublicAPI]
public class RequiredResourcesList
{
    public readonly List< Requirement> Requirements = new();

    public void Add(string item, int amount, bool recover) => this.Requirements.Add(new Requirement() { itemName = item, amount = amount, recover = recover });
}

[PublicAPI]
public class BuildingPieceCategory
{
    public string custom = "";
    public BuildPieceCategory Category;

    public void Set(BuildPieceCategory category) => this.Category = category;
    /// <summary>
    /// Passing a custom name also forces Category to Custom, while the enum overload leaves custom
    /// untouched, so an earlier name can linger.
    /// </summary>
    public void Set(string customCategory)
    {
        this.Category = BuildPieceCategory.Custom;
        this.custom = customCategory;
    }
}

[PublicAPI]
public class CraftingStationList
{
    public readonly List<CraftingStationConfig> Stations = new();

    /// <summary>
    /// Despite the name, each call appends a station instead of replacing one, so two calls yield
    /// two required stations.
    /// </summary>
    public void Set(CraftingTable table) => this.Stations.Add(new CraftingStationConfig() { Table = table });

    public void Set(string customTable) => this.Stations.Add(new CraftingStationConfig() { Table = CraftingTable.Custom, custom = customTable });
}

[PublicAPI]
public class ExtensionList
{
    public readonly List<ExtensionConfig> ExtensionStations = new();

    /// <summary>
    /// Range defaults to 5 when the caller omits it.
    /// </summary>
    public void Set(CraftingTable table, int maxStationDistance = 5) => this.ExtensionStations.Add(new ExtensionConfig() { Table = table, maxStationDistance = maxStationDistance });

    public void Set(string customTable, int maxStationDistance = 5) => this.ExtensionStations.Add(new ExtensionConfig() { Table = CraftingTable.Custom, custom = customTable, maxStationDistance = maxStationDistance });
}

[PublicAPI]
public class PieceTool
{
    /// <summary>
    /// A HashSet, so adding the same tool name twice keeps one entry.
    /// </summary>
    public readonly HashSet<string> Tools = new();

    public void Add(string tool) => Tools.Add(tool);
}

public enum CraftingTable
{
    [InternalName("piece_workbench")] Workbench,
    Custom
}

public enum BuildPieceCategory
{
    /// <summary>
    /// Reuses the game's own category number so a cast between the two enums lines up, while 99
    /// marks a category named by string.
    /// </summary>
    Crafting = (int)Piece.PieceCategory.Crafting,
    Custom = 99
}

public struct SpecialProperties
{
    [PublicAPI] public bool AdminOnly;
    [PublicAPI] public bool NoConfig;
}

public struct Requirement
{
    public string itemName;
    public int amount;
    public bool recover;
}

public class CraftingStationConfig
{
    public CraftingTable Table;
    public string custom;
}

public class ExtensionConfig
{
    public CraftingTable Table;
    public string custom;
    public int maxStationDistance;
}
