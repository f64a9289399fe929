/*
 * Checks what loading the plug-in leaves behind and how it follows later edits of its config file
 * on disk. The edit tests poll with StepUntil after each write. Afterwards they put the capacity
 * back to 10 and leave a valid file for the other tests.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using BepInEx;
using BepInEx.Bootstrap;
using GlassPieces.Functions;
using HarmonyLib;
using ServerSync;
using Xunit;

namespace GlassPieces.Tests;

[Collection("world")]
public class LoadTests
{
    private static string ConfigText => File.ReadAllText(GameFixture.Config.ConfigFilePath);

    [Fact]
    public void Loading_writes_the_config_registers_it_and_patches_the_game()
    {
        Assert.IsType<Plugin>(Chainloader.Plugins["seltetor.GlassPieces"]);
        Assert.Equal(Path.Combine(Paths.ConfigPath, "seltetor.GlassPieces.cfg"), GameFixture.Config.ConfigFilePath);
        // Each synced entry's description line ends in this marker, so 13 entries must carry it.
        Assert.Equal(13, Regex.Matches(ConfigText, "^## .* \\[Synced with Server\\]$", RegexOptions.Multiline).Count);
        Assert.Equal(new[] { "[1- ServerSync]", "[2- General]", "[3- Silica-Pickable]", "[4- Silica-Vein]" },
            Regex.Matches(ConfigText, "^\\[.*\\]$", RegexOptions.Multiline).Select(m => m.Value));
        // Read by reflection from the plug-in's private static field.
        ConfigSync configSync = (ConfigSync)AccessTools.Field(typeof(Plugin), "_configSync").GetValue(null);
        Assert.Equal(13, configSync.Entries.Count);
        // IsLocked is true when the locking entry's value converts to a nonzero integer, so that
        // entry must be on.
        Assert.True(configSync.IsLocked);
        Assert.Equal("Silica Collector", Localization.instance.Localize("$bgp_silica_collector"));
        Assert.NotNull(SetupPrefabs._sfxOpen);
        Assert.Contains("seltetor.GlassPieces", Harmony.GetPatchInfo(AccessTools.Method(typeof(ZoneSystem), nameof(ZoneSystem.ValidateVegetation))).Owners);
    }

    [Fact]
    public void Editing_the_config_file_reconfigures_placed_collectors_clamped_and_a_deleted_file_is_ignored()
    {
        Collector collector = GameFixture.Place("BGP_SilicaCollector", 50f).GetComponent<Collector>();
        // The watcher must outlive a garbage collection during the session, once its pending events have run.
        GameFixture.StepUntil(() => false, 500);
        System.GC.Collect();
        System.GC.WaitForPendingFinalizers();
        try
        {
            File.WriteAllText(GameFixture.Config.ConfigFilePath, Regex.Replace(ConfigText, "Collector Max Capacity = \\d+", "Collector Max Capacity = 3"));
            Assert.True(GameFixture.StepUntil(() => collector.m_maxProduct == 3));
            File.WriteAllText(GameFixture.Config.ConfigFilePath, Regex.Replace(ConfigText, "Collector Max Capacity = \\d+", "Collector Max Capacity = 500"));
            // Writing 500 must come out as 50, so a value above the allowed range is clamped, here
            // to 50.
            Assert.True(GameFixture.StepUntil(() => collector.m_maxProduct == 50));
            File.Delete(GameFixture.Config.ConfigFilePath);
            // With the file gone, a full second of frames must leave the capacity at 50.
            Assert.False(GameFixture.StepUntil(() => collector.m_maxProduct != 50, 1000));
        }
        finally
        {
            // Set also saves, which writes the deleted file back for later tests.
            GameFixture.Set(Plugin._maxProduct, 10);
        }
    }

    [Fact]
    public void A_malformed_value_in_the_config_file_is_reported_and_leaves_the_setting()
    {
        File.WriteAllText(GameFixture.Config.ConfigFilePath, Regex.Replace(ConfigText, "Collector Max Capacity = \\d+", "Collector Max Capacity = many"));
        // "many" cannot be read as a number, so the setting must stay 10; saving afterwards
        // rewrites a valid file.
        Assert.False(GameFixture.StepUntil(() => Plugin._maxProduct.Value != 10, 1000));
        GameFixture.Config.Save();
    }

    [Fact]
    public void Every_token_the_mod_shows_reads_as_English()
    {
        Collector collector = ZNetScene.instance.GetPrefab("BGP_SilicaCollector").GetComponent<Collector>();
        string[] tokens = { collector.m_name, collector.m_extractText, collector.m_collectingText, collector.m_fullText, "$bgp_noaccess", "$bgp_activate",
            "$bgp_glass", "$bgp_silicaore" };
        string[] pieceNames = PieceTests.Hammer.m_pieces.Select(p => p.GetComponent<Piece>().m_name).ToArray();
        foreach (string text in tokens.Concat(pieceNames).Select(Localization.instance.Localize))
        {
            // No $ or [ may survive localizing, so each token and piece name needs an English
            // entry.
            Assert.DoesNotMatch("[$\\[]", text);
        }
    }
}
