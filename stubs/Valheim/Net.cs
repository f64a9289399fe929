// Stand-in for Valheim's world and network classes (assembly_valheim): one peer that owns every object it makes,
// a clock that the frame step advances, the prefab and item registries, and the vegetation list.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

public static class StringExtensionMethods
{
    public static int GetStableHashCode(this string str)
    {
        int hash = 5381;
        // This is one running hash. The game mixes two hashes over alternate characters, so values
        // here differ from the game's.
        foreach (char c in str) hash = hash * 33 ^ c;
        return hash;
    }
}

public class ZNet : MonoBehaviour
{
    public static ZNet instance;
    private double m_netTime;

    private void Awake() => instance = this;
    private void Update() => m_netTime += Time.deltaTime;
    public DateTime GetTime() => new DateTime(2000, 1, 1).AddSeconds(m_netTime);
}

public class ZNetScene : MonoBehaviour
{
    public static ZNetScene instance;
    public List<GameObject> m_prefabs = new();
    public readonly Dictionary<int, GameObject> m_namedPrefabs = new();

    public void Awake()
    {
        instance = this;
        foreach (GameObject prefab in m_prefabs) m_namedPrefabs[prefab.name.GetStableHashCode()] = prefab;
    }

    public GameObject GetPrefab(string name) => m_namedPrefabs.TryGetValue(name.GetStableHashCode(), out GameObject prefab) ? prefab : null;
}

public class ZDO
{
    private readonly Dictionary<int, object> m_values = new();

    public void Set(int hash, object value) => m_values[hash] = value;
    public long GetLong(int hash, long defaultValue = 0L) => m_values.TryGetValue(hash, out object value) ? (long)value : defaultValue;
    public int GetInt(int hash, int defaultValue = 0) => m_values.TryGetValue(hash, out object value) ? (int)value : defaultValue;
    public float GetFloat(int hash, float defaultValue = 0f) => m_values.TryGetValue(hash, out object value) ? (float)value : defaultValue;
}

public static class ZDOVars
{
    public static readonly int s_lastTime = "lastTime".GetStableHashCode();
    public static readonly int s_level = "level".GetStableHashCode();
    public static readonly int s_product = "product".GetStableHashCode();
}

public class ZNetView : MonoBehaviour
{
    public const long Everybody = 0L;
    private ZDO m_zdo;
    private readonly Dictionary<string, Action<long>> m_functions = new();

    private void Awake()
    {
        if (ZNetScene.instance) m_zdo = new ZDO();
    }

    public ZDO GetZDO() => m_zdo;
    public bool IsValid() => m_zdo != null;
    /// <summary>
    /// The game compares the ZDO's owner with the local peer. Here any view with a ZDO counts as
    /// owner.
    /// </summary>
    public bool IsOwner() => m_zdo != null;
    public void Register(string name, Action<long> f) => m_functions[name] = f;
    /// <summary>
    /// The parameters are ignored, and so is the target in the overload below. The handler runs
    /// locally with sender 0, where the game routes the call over the network.
    /// </summary>
    public void InvokeRPC(string method, params object[] parameters) => m_functions[method](0L);
    public void InvokeRPC(long targetPeerID, string method, params object[] parameters) => InvokeRPC(method, parameters);
}

public class ObjectDB : MonoBehaviour
{
    public static ObjectDB instance;
    public List<GameObject> m_items = new();
    private readonly Dictionary<int, GameObject> m_itemByHash = new();

    public void Awake()
    {
        instance = this;
        UpdateItemHashes();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void CopyOtherDB(ObjectDB other)
    {
        m_items = other.m_items;
        UpdateItemHashes();
    }

    public void UpdateItemHashes()
    {
        m_itemByHash.Clear();
        foreach (GameObject item in m_items) m_itemByHash[item.name.GetStableHashCode()] = item;
    }

    public GameObject GetItemPrefab(string name) => m_itemByHash.TryGetValue(name.GetStableHashCode(), out GameObject item) ? item : null;
}

public class Heightmap
{
    [Flags]
    public enum Biome { Swamp = 2, Mountain = 4, BlackForest = 8, Plains = 16 }
}

public class ZoneSystem : MonoBehaviour
{
    public static ZoneSystem instance;
    public List<ZoneVegetation> m_vegetation = new();

    public void Awake()
    {
        instance = this;
        ValidateVegetation();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void ValidateVegetation()
    {
        foreach (ZoneVegetation vegetation in m_vegetation)
        {
            if (vegetation.m_enable && !vegetation.m_prefab.GetComponent<ZNetView>()) Console.WriteLine($"Vegetation {vegetation.m_prefab.name} has no ZNetView");
        }
    }

    public class ZoneVegetation
    {
        public GameObject m_prefab;
        public bool m_enable = true;
        public float m_max = 10f;
        public Heightmap.Biome m_biome;
        public float m_groupRadius = 3f;
        public int m_groupSizeMin = 1;
        public int m_groupSizeMax = 1;
        public float m_minAltitude = -1000f;
        public float m_chanceToUseGroundTilt;
    }
}

public static class Utils
{
    public static Transform FindChild(Transform aParent, string aName)
    {
        for (int i = 0; i < aParent.childCount; i++)
        {
            Transform child = aParent.GetChild(i);
            if (child.name == aName) return child;
            Transform found = FindChild(child, aName);
            if (found != null) return found;
        }
        return null;
    }
}
