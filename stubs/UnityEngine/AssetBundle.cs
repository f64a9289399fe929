// Stand-in for Unity's AssetBundle: the placeholder bundle is text, one object a line: its path ("Prefab" or
// "Prefab/child"), an optional "@x,y,z" local position, then its components as "Type" or "Type:argument".
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine;

public class AssetBundle : Object
{
    private readonly Dictionary<string, GameObject> m_objects = new();

    /// <summary>
    /// Unity reads a built binary bundle here. This stub instead makes one GameObject per text
    /// line, keyed by its full path, so a child's line must come after its parent's.
    /// </summary>
    public static AssetBundle LoadFromStream(Stream stream)
    {
        AssetBundle bundle = new();
        using StreamReader reader = new(stream);
        for (string line; (line = reader.ReadLine()) != null;)
        {
            string[] words = line.Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith('#')) continue;
            int slash = words[0].LastIndexOf('/');
            GameObject gameObject = bundle.m_objects[words[0]] = new GameObject(words[0][(slash + 1)..], false);
            if (slash > 0) gameObject.transform.parent = bundle.m_objects[words[0][..slash]].transform;
            foreach (string word in words.Skip(1))
            {
                if (word.StartsWith('@'))
                {
                    float[] xyz = word[1..].Split(',').Select(f => float.Parse(f, CultureInfo.InvariantCulture)).ToArray();
                    gameObject.transform.localPosition = new Vector3(xyz[0], xyz[1], xyz[2]);
                    continue;
                }
                string[] parts = word.Split(':', 2);
                System.Type type = typeof(AssetBundle).Assembly.GetTypes().Single(t => t.Name == parts[0] && typeof(Component).IsAssignableFrom(t));
                gameObject.Attach((Component)System.Activator.CreateInstance(type)).Read(parts.ElementAtOrDefault(1), bundle);
            }
        }
        return bundle;
    }

    public T LoadAsset<T>(string name) where T : Object => m_objects.TryGetValue(name, out GameObject asset) ? asset as T : null;
}
