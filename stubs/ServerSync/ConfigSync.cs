// Replacement for the ServerSync library: no game server runs here, so it keeps the entries and the lock it is given.
using System;
using System.Collections.Generic;
using System.Globalization;
using BepInEx.Configuration;

namespace ServerSync;

public class SyncedConfigEntry<T>
{
    public bool SynchronizedConfig = true;
}

public class ConfigSync
{
    public readonly string Name;
    public string DisplayName;
    public string CurrentVersion;
    public string MinimumRequiredVersion;
    public readonly List<ConfigEntryBase> Entries = new();
    private ConfigEntryBase m_lockedConfig;

    public ConfigSync(string name) => Name = name;

    // Locked while the locking entry is on: then only a server admin could change the synced entries.
    public bool IsLocked => m_lockedConfig != null && ((IConvertible)m_lockedConfig.BoxedValue).ToInt32(CultureInfo.InvariantCulture) != 0;

    public SyncedConfigEntry<T> AddConfigEntry<T>(ConfigEntry<T> configEntry)
    {
        Entries.Add(configEntry);
        return new SyncedConfigEntry<T>();
    }

    public void AddLockingConfigEntry<T>(ConfigEntry<T> lockingConfig) where T : IConvertible => m_lockedConfig = lockingConfig;
}
