// Stand-in for BepInEx.Configuration with a real config file: Bind reads a value from the file or writes the
// default with its description, values outside an AcceptableValueRange are clamped, Reload re-reads the file and
// raises SettingChanged for each value that changed, Save writes it.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;

namespace BepInEx.Configuration;

public class ConfigDescription
{
    public ConfigDescription(string description, AcceptableValueBase acceptableValues = null, params object[] tags)
    {
        Description = description;
        AcceptableValues = acceptableValues;
        Tags = tags;
    }

    public string Description { get; }
    public AcceptableValueBase AcceptableValues { get; }
    public object[] Tags { get; }
}

public abstract class AcceptableValueBase
{
    public abstract object Clamp(object value);
    public abstract string ToDescriptionString();
}

public class AcceptableValueRange<T> : AcceptableValueBase where T : IComparable
{
    public AcceptableValueRange(T minValue, T maxValue)
    {
        MinValue = minValue;
        MaxValue = maxValue;
    }

    public T MinValue { get; }
    public T MaxValue { get; }
    public override object Clamp(object value) => MinValue.CompareTo(value) > 0 ? MinValue : MaxValue.CompareTo(value) < 0 ? MaxValue : value;
    public override string ToDescriptionString() => $"# Acceptable value range: From {MinValue} to {MaxValue}";
}

public abstract class ConfigEntryBase
{
    protected ConfigEntryBase(string section, string key, Type settingType, object defaultValue, ConfigDescription description)
    {
        Section = section;
        Key = key;
        SettingType = settingType;
        DefaultValue = defaultValue;
        Description = description ?? new ConfigDescription("");
    }

    public string Section { get; }
    public string Key { get; }
    public Type SettingType { get; }
    public object DefaultValue { get; }
    public ConfigDescription Description { get; }
    public abstract object BoxedValue { get; set; }

    public string GetSerializedValue() => TypeDescriptor.GetConverter(SettingType).ConvertToInvariantString(BoxedValue);
    /// <summary>
    /// An unparsable value throws here. BepInEx catches that, logs a warning and keeps the current
    /// value.
    /// </summary>
    public void SetSerializedValue(string value) => BoxedValue = TypeDescriptor.GetConverter(SettingType).ConvertFromInvariantString(value);
}

public sealed class ConfigEntry<T> : ConfigEntryBase
{
    private T m_value;

    internal ConfigEntry(string section, string key, T defaultValue, ConfigDescription description)
        : base(section, key, typeof(T), defaultValue, description) => m_value = defaultValue;

    public event EventHandler SettingChanged;

    public T Value
    {
        get => m_value;
        set
        {
            value = (T)(Description.AcceptableValues?.Clamp(value) ?? value);
            if (Equals(m_value, value)) return;
            m_value = value;
            // Setting a value does not save the file here, whereas BepInEx's ConfigFile saves on
            // each set by default.
            SettingChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    public override object BoxedValue { get => Value; set => Value = (T)value; }
}

public class ConfigFile
{
    private readonly List<ConfigEntryBase> m_entries = new();
    private readonly Dictionary<(string, string), string> m_fileValues = new();

    public ConfigFile(string configPath, bool saveOnInit)
    {
        ConfigFilePath = configPath;
        if (File.Exists(configPath)) Read();
        else if (saveOnInit) Save();
    }

    public string ConfigFilePath { get; }

    public ConfigEntry<T> Bind<T>(string section, string key, T defaultValue, ConfigDescription configDescription = null)
    {
        // Binding the same section and key twice adds a second entry here, whereas BepInEx returns
        // the entry already bound.
        ConfigEntry<T> entry = new(section, key, defaultValue, configDescription);
        if (m_fileValues.TryGetValue((section, key), out string value)) entry.SetSerializedValue(value);
        m_entries.Add(entry);
        Save();
        return entry;
    }

    public void Reload()
    {
        Read();
        foreach (ConfigEntryBase entry in m_entries)
        {
            if (m_fileValues.TryGetValue((entry.Section, entry.Key), out string value)) entry.SetSerializedValue(value);
        }
    }

    private void Read()
    {
        m_fileValues.Clear();
        string section = "";
        foreach (string line in File.ReadAllLines(ConfigFilePath).Select(l => l.Trim()).Where(l => l.Length > 0 && !l.StartsWith('#')))
        {
            int equals = line.IndexOf('=');
            if (line.StartsWith('[') && line.EndsWith(']')) section = line[1..^1];
            else if (equals > 0) m_fileValues[(section, line[..equals].Trim())] = line[(equals + 1)..].Trim();
        }
    }

    public void Save()
    {
        using StreamWriter writer = new(ConfigFilePath);
        foreach (IGrouping<string, ConfigEntryBase> section in m_entries.GroupBy(e => e.Section))
        {
            writer.WriteLine($"[{section.Key}]");
            foreach (ConfigEntryBase entry in section)
            {
                writer.WriteLine();
                writer.WriteLine($"## {entry.Description.Description}");
                writer.WriteLine($"# Setting type: {entry.SettingType.Name}");
                writer.WriteLine($"# Default value: {TypeDescriptor.GetConverter(entry.SettingType).ConvertToInvariantString(entry.DefaultValue)}");
                if (entry.Description.AcceptableValues != null) writer.WriteLine(entry.Description.AcceptableValues.ToDescriptionString());
                writer.WriteLine($"{entry.Key} = {entry.GetSerializedValue()}");
            }
            writer.WriteLine();
        }
    }
}
