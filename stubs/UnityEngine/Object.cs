// Stand-in for the Unity engine (UnityEngine): plain C# objects, no rendering. Objects made with `new GameObject`,
// AddComponent on a live object or Instantiate live in the World and get Awake; prefabs loaded from a bundle do not.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    internal bool m_destroyed;

    public virtual string name { get; set; } = "";

    public static implicit operator bool(Object o) =>
        o is not null && !o.m_destroyed && !(o is Component c && c.gameObject.m_destroyed);

    // Copies the prefab (or a component's object) with its children; references inside the copy point at the copy.
    public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
    {
        GameObject source = original as GameObject ?? (original as Component).gameObject;
        Dictionary<Object, Object> map = new();
        GameObject copy = Copy(source, map);
        foreach (KeyValuePair<Object, Object> pair in map.Where(p => p.Key is Component && p.Key is not Transform))
        {
            foreach (FieldInfo field in pair.Key.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                field.SetValue(pair.Value, Remap(field.GetValue(pair.Key), map));
            }
        }
        copy.transform.position = position;
        copy.transform.rotation = rotation;
        World.Wake(copy);
        return (T)map[original];
    }

    private static GameObject Copy(GameObject source, Dictionary<Object, Object> map)
    {
        GameObject copy = new(source.m_parent == null ? source.name + "(Clone)" : source.name, false) { m_active = source.m_active };
        copy.transform.localPosition = source.transform.localPosition;
        map[source] = copy;
        map[source.transform] = copy.transform;
        foreach (Component component in source.m_components.Skip(1))
        {
            map[component] = copy.Attach((Component)Activator.CreateInstance(component.GetType()));
        }
        foreach (Transform child in source.transform.m_children)
        {
            Copy(child.gameObject, map).transform.parent = copy.transform;
        }
        return copy;
    }

    private static object Remap(object value, Dictionary<Object, Object> map)
    {
        if (value is Object o) return map.TryGetValue(o, out Object copy) ? copy : o;
        if (value is Array array && typeof(Object).IsAssignableFrom(array.GetType().GetElementType()))
        {
            Array copy = (Array)array.Clone();
            for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(array.GetValue(i), map), i);
            return copy;
        }
        if (value is IList list && value.GetType().IsGenericType)
        {
            IList copy = (IList)Activator.CreateInstance(value.GetType());
            foreach (object item in list) copy.Add(Remap(item, map));
            return copy;
        }
        return value;
    }

    public static void Destroy(Object obj)
    {
        // Unity delays destruction to the end of the frame. This stub marks the object destroyed
        // at once, and a destroyed component stays in its object's list.
        obj.m_destroyed = true;
        if (obj is not GameObject gameObject) return;
        World.Objects.Remove(gameObject);
        foreach (Transform child in gameObject.transform.m_children) Destroy(child.gameObject);
    }
}

public class GameObject : Object
{
    internal readonly List<Component> m_components = new();
    internal Transform m_parent => transform.parent;
    internal bool m_active = true;
    internal bool m_live;

    public GameObject(string name = "") : this(name, true) { }

    internal GameObject(string name, bool live)
    {
        this.name = name;
        transform = (Transform)Attach(new Transform());
        if (live) World.Wake(this);
    }

    public Transform transform { get; }
    public bool activeSelf => m_active;
    /// <summary>
    /// Only the flag changes here, whereas Unity also sends OnEnable or OnDisable to the object's
    /// behaviours.
    /// </summary>
    public void SetActive(bool value) => m_active = value;

    internal Component Attach(Component component)
    {
        component.m_gameObject = this;
        m_components.Add(component);
        return component;
    }

    public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

    public Component AddComponent(Type type)
    {
        Component component = Attach((Component)Activator.CreateInstance(type));
        if (m_live) World.Send(component, "Awake");
        return component;
    }

    public T GetComponent<T>() => m_components.OfType<T>().FirstOrDefault();
    public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
    public T GetComponentInParent<T>() => GetComponent<T>() ?? (m_parent == null ? default : m_parent.gameObject.GetComponentInParent<T>());

    /// <summary>
    /// includeInactive is ignored, so inactive children are always searched. Unity leaves them out
    /// when it is false.
    /// </summary>
    public T[] GetComponentsInChildren<T>(bool includeInactive = false) =>
        m_components.OfType<T>().Concat(transform.m_children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>(includeInactive))).ToArray();
}

public class Component : Object
{
    internal GameObject m_gameObject;

    public GameObject gameObject => m_gameObject;
    public Transform transform => m_gameObject.transform;
    public override string name { get => m_gameObject.name; set => m_gameObject.name = value; }
    public T GetComponent<T>() => m_gameObject.GetComponent<T>();
    public T GetComponentInChildren<T>() => m_gameObject.GetComponentInChildren<T>();
    public T GetComponentInParent<T>() => m_gameObject.GetComponentInParent<T>();

    // The placeholder bundle's argument for this component ("Type:argument"); the game's components read it.
    internal virtual void Read(string argument, AssetBundle bundle) { }
}

public class Transform : Component
{
    internal readonly List<Transform> m_children = new();
    private Transform m_parentTransform;

    public Vector3 localPosition;
    public Quaternion rotation = Quaternion.identity;

    public Transform parent
    {
        get => m_parentTransform;
        // Unity keeps the world position when the parent changes. This stub keeps localPosition,
        // so the world position moves with the new parent.
        set
        {
            m_parentTransform?.m_children.Remove(this);
            m_parentTransform = value;
            value?.m_children.Add(this);
        }
    }

    public Vector3 position
    {
        // Unlike Unity, this ignores parent rotation and scale: the position is just the sum of
        // local offsets.
        get => parent == null ? localPosition : parent.position + localPosition;
        set => localPosition = parent == null ? value : value - parent.position;
    }

    public int childCount => m_children.Count;
    public Transform GetChild(int index) => m_children[index];
}

public class MonoBehaviour : Component
{
    internal bool m_started;

    public void InvokeRepeating(string methodName, float time, float repeatRate) =>
        World.Invokes.Add(new World.Invoke(this, methodName, Time.time + time, repeatRate));
}

public class Collider : Component { }

public class Renderer : Component
{
    public Material[] sharedMaterials = Array.Empty<Material>();

    internal override void Read(string argument, AssetBundle bundle) =>
        sharedMaterials = new[] { new Material { shader = new Shader { name = argument } } };
}

public class Material : Object
{
    public Shader shader;
}

// The game's shaders are always loaded: Find gives the game's one of that name, never a bundle's copy.
public class Shader : Object
{
    private static readonly Dictionary<string, Shader> s_loaded = new();

    /// <summary>
    /// Unity returns null for a shader name it does not know, whereas this stub creates one.
    /// </summary>
    public static Shader Find(string name) =>
        s_loaded.TryGetValue(name, out Shader shader) ? shader : s_loaded[name] = new Shader { name = name };
}
