/*
 * Serves as the BepInEx plugin entry point for this mod. Awake binds each setting through
 * config(), which marks the description as synced or not and registers the entry with ServerSync
 * so the server's values can replace client values. A locking entry lets server admins fix those
 * settings for everyone. Awake then sets up prefabs, applies every Harmony patch in the assembly
 * and starts watching the config file for edits. The static Set methods are called with the
 * ZNetScene. They add a silica-to-glass conversion to the blast furnace, add a stone drop to the
 * silica vein and fill in the collector prefab's fields.
 */
using BepInEx;
using BepInEx.Configuration;
using GlassPieces.Functions;
using HarmonyLib;
using ServerSync;
using System.IO;
using System.Reflection;

namespace GlassPieces;

[BepInPlugin(modGUID, modName, modVersion)]
public class Plugin : BaseUnityPlugin
{
    private const string modGUID = "seltetor.GlassPieces";
    public const string modName = "GlassPieces";
    public const string modAuthor = "seltetor";
    public const string modVersion = "1.1.5";
    public const string modLink = "https://valheim.thunderstore.io/package/seltetor/GlassPieces/";

    private static string configFileName = $"{modGUID}.cfg";
    private static string configFileFullPath = Paths.ConfigPath + Path.DirectorySeparatorChar + configFileName;

    private static readonly Harmony _harmony = new(modGUID);
    /// <summary>
    /// The current and minimum versions are both this plugin's own version, so synced peers must
    /// run at least the same version.
    /// </summary>
    private static readonly ConfigSync _configSync = new(modGUID)
    {
        DisplayName = modName,
        CurrentVersion = modVersion,
        MinimumRequiredVersion = modVersion
    };

    /// <summary>
    /// Registered as the locking entry in Awake. While it is on, synced values can only be changed
    /// by server admins.
    /// </summary>
    private static ConfigEntry<Toggle> _serverConfigLocked = null!;

    public static ConfigEntry<Toggle> _automaticDoor = null!;

    public static ConfigEntry<Toggle> _enablePickables = null!;

    public static ConfigEntry<float> _silicaPickableGroupRadius = null!;

    public static ConfigEntry<int> _silicaPickableGroupSizeMin = null!;

    public static ConfigEntry<int> _silicaPickableGroupSizeMax = null!;

    public static ConfigEntry<float> _silicaPickableMax = null!;

    public static ConfigEntry<float> _silicaVeinGroupRadius = null!;

    public static ConfigEntry<int> _silicaVeinGroupSizeMin = null!;

    public static ConfigEntry<int> _silicaVeinGroupSizeMax = null!;

    public static ConfigEntry<float> _silicaVeinMax = null!;

    public static ConfigEntry<float> _secPerUnit = null!;

    public static ConfigEntry<int> _maxProduct = null!;

    public enum Toggle
    {
        On = 1,
        Off = 0
    }

    /// <summary>
    /// Wraps Config.Bind so that every setting also goes into the ServerSync registry. The
    /// description text gets a synced or not-synced note appended, and the range and tags are kept.
    /// </summary>
    private ConfigEntry<T> config<T>(string group, string name, T value, ConfigDescription description, bool synchronizedConfig = true)
    {
        ConfigDescription extendedDescription =
            new(description.Description +
                (synchronizedConfig ? " [Synced with Server]" : " [Not Synced with Server]"),
                description.AcceptableValues, description.Tags);
        ConfigEntry<T> configEntry = Config.Bind(group, name, value, extendedDescription);

        SyncedConfigEntry<T> syncedConfigEntry = _configSync.AddConfigEntry(configEntry);
        // An entry with synchronizedConfig false is still registered but keeps its local value.
        syncedConfigEntry.SynchronizedConfig = synchronizedConfig;

        return configEntry;
    }

    private FileSystemWatcher fileSystemWatcher = null!;

    private void ConfigWatcher()
    {
        fileSystemWatcher = new(Paths.ConfigPath, configFileName);
        fileSystemWatcher.Changed += OnConfigChanged;
        fileSystemWatcher.Created += OnConfigChanged;
        fileSystemWatcher.Renamed += OnConfigChanged;
        // Because subdirectories are included, a file with the same name in a subfolder also
        // triggers a reload of the main config.
        fileSystemWatcher.IncludeSubdirectories = true;
        // Watcher events are passed to BepInEx's synchronizing object, so the reload runs on the
        // main thread instead of the watcher's thread.
        fileSystemWatcher.SynchronizingObject = ThreadingHelper.SynchronizingObject;
        fileSystemWatcher.EnableRaisingEvents = true;
    }

    private void OnConfigChanged(object sender, FileSystemEventArgs e)
    {
        // A delete or a rename away leaves no file, so the reload is skipped.
        if (!File.Exists(configFileFullPath)) return;
        try
        {
            Logging.LogDebug($"OnConfigChanged called..");
            // Reloading raises SettingChanged, which the collector patch uses to update the values
            // of collectors already placed.
            Config.Reload();
        }
        catch
        {
            Logging.LogError($"There was an issue loading your {configFileName}");
            Logging.LogError("Please check your config entries for spelling and format!");
        }
    }

    public void Awake()
    {
        LocalizationManager.Localizer.Load();
        _serverConfigLocked = config("1- ServerSync", "Lock Configuration", Toggle.On,
            new ConfigDescription("If On, the configuration is locked and can be changed by server admins only."));
        _configSync.AddLockingConfigEntry(_serverConfigLocked);

        _automaticDoor = config("2- General", "Automatic Door", Toggle.On,
            new ConfigDescription("If On, sliding glass door will automatically open and close."));

        // The range of 300 to 2400 seconds allows five to forty minutes per unit.
        _secPerUnit = config("2- General", "Collector Duration", 1200f,
            new ConfigDescription("How long does the collector would take to transmute the item.", new AcceptableValueRange<float>(300f, 2400f)));

        _maxProduct = config("2- General", "Collector Max Capacity", 10,
            new ConfigDescription("Maximum capacity.", new AcceptableValueRange<int>(1, 50)));

        _enablePickables = config("3- Silica-Pickable", "Enable Pickable", Toggle.On,
            new ConfigDescription("If On, pickable silica ores will be spawned across different biomes."));

        _silicaPickableGroupRadius = config("3- Silica-Pickable", "Group Radius", 48f,
            new ConfigDescription("Group radius.", new AcceptableValueRange<float>(1f, 200f)));

        _silicaPickableGroupSizeMin = config("3- Silica-Pickable", "Group Size Min", 2,
            new ConfigDescription("Minimum group size.", new AcceptableValueRange<int>(1, 20)));

        _silicaPickableGroupSizeMax = config("3- Silica-Pickable", "Group Size Max", 4,
            new ConfigDescription("Maximum group size.", new AcceptableValueRange<int>(1, 20)));

        _silicaPickableMax = config("3- Silica-Pickable", "Max", 20f,
            new ConfigDescription("Maximum amount per zone.", new AcceptableValueRange<float>(1f, 20f)));

        _silicaVeinGroupRadius = config("4- Silica-Vein", "Group Radius", 80f, 
            new ConfigDescription("Group radius.", new AcceptableValueRange<float>(1f, 200f)));

        _silicaVeinGroupSizeMin = config("4- Silica-Vein", "Group Size Min", 1,
            new ConfigDescription("Minimum group size.", new AcceptableValueRange<int>(1, 10), new ConfigurationManagerAttributes { ShowRangeAsPercent = false }));

        _silicaVeinGroupSizeMax = config("4- Silica-Vein", "Group Size Max", 1,
            new ConfigDescription("Maximum group size.", new AcceptableValueRange<int>(1, 10), new ConfigurationManagerAttributes { ShowRangeAsPercent = false }));

        _silicaVeinMax = config("4- Silica-Vein", "Max", 2f,
            new ConfigDescription("Maximum amount per zone.", new AcceptableValueRange<float>(1f, 10f), new ConfigurationManagerAttributes { ShowRangeAsPercent = false }));

        // Prefabs are set up before the patches are applied and the file watcher starts, and the
        // watcher starts only after every entry has been bound.
        SetupPrefabs.Init();

        Assembly assembly = Assembly.GetExecutingAssembly();
        _harmony.PatchAll(assembly);
        ConfigWatcher();
    }

    private void OnDestroy()
    {
        // Writes the current config values to the file when the plugin object is destroyed.
        Config.Save();
    }

    public static void SetFurnace(ZNetScene zNetScene)
    {
        // Each Set method returns immediately unless Helper.ZNetSceneAwake returns true.
        if (!Helper.ZNetSceneAwake()) return;
        // Returns early if the conversion already exists, so calling this repeatedly never adds a
        // duplicate entry.
        if (zNetScene.GetPrefab("blastfurnace").GetComponent<Smelter>().m_conversion.Exists(c => c.m_from.name == "BGP_SilicaOre")) return;

        zNetScene.GetPrefab("blastfurnace").GetComponent<Smelter>().m_conversion.Add(new Smelter.ItemConversion
        {
            m_from = zNetScene.GetPrefab("BGP_SilicaOre").GetComponent<ItemDrop>(),
            m_to = zNetScene.GetPrefab("BGP_Glass").GetComponent<ItemDrop>()
        });
    }

    public static void SetMineRock(ZNetScene zNetScene)
    {
        if (!Helper.ZNetSceneAwake()) return;
        // The check for an existing Stone drop makes this safe to repeat. Its weight of 0.4 is
        // relative to the vein's other drops.
        if (SetupPrefabs._silicaVein.GetComponent<MineRock>().m_dropItems.m_drops.Exists(d => d.m_item.name == "Stone")) return;

        SetupPrefabs._silicaVein.GetComponent<MineRock>().m_dropItems.m_drops.Add(new DropTable.DropData
        {
            m_item = zNetScene.GetPrefab("Stone"),
            m_stackMin = 1,
            m_stackMax = 1,
            m_weight = 0.4f,
            m_dontScale = false
        });
    }

    public static void SetCollector(ZNetScene zNetScene)
    {
        if (!Helper.ZNetSceneAwake()) return;

        // This edits the prefab, so every collector spawned from it gets these values. The Awake
        // prefix then sets duration and capacity again on each instance.
        Collector collector = zNetScene.GetPrefab("BGP_SilicaCollector").GetComponent<Collector>();
        collector.m_name = "$bgp_silica_collector";
        // Relies on the prefab having children named "spawnpoint" and "working".
        collector.m_spawnPoint = Utils.FindChild(collector.gameObject.transform, "spawnpoint");
        collector.m_workingEffect = Utils.FindChild(collector.gameObject.transform, "working").gameObject;
        collector.m_secPerUnit = _secPerUnit.Value;
        collector.m_maxProduct = _maxProduct.Value;
        collector.m_productItem = zNetScene.GetPrefab("BGP_SilicaOre").GetComponent<ItemDrop>();
        // Replaces the spawn effect with the pick sound and visual prefabs, which RPC_Extract
        // plays once per extraction.
        collector.m_spawnEffect.m_effectPrefabs = new[]
        {
            new EffectList.EffectData
            {
                m_prefab = zNetScene.GetPrefab("sfx_pickable_pick"),
                m_enabled = true,
                m_variant = -1,
            },
            new EffectList.EffectData
            {
                m_prefab = zNetScene.GetPrefab("vfx_pickable_pick"),
                m_enabled = true,
                m_variant = -1,
            },
        };
    }
}
