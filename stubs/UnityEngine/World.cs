// Stand-in for the Unity engine's player loop: the live objects and the frame step that the host drives.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public static class World
{
    public static readonly List<GameObject> Objects = new();
    internal static readonly List<Invoke> Invokes = new();

    internal record Invoke(MonoBehaviour Target, string Method, float Next, float Rate)
    {
        public float Next { get; set; } = Next;
    }

    // Brings an object and its children into the world and sends Awake to each of their components.
    internal static void Wake(GameObject gameObject)
    {
        gameObject.m_live = true;
        Objects.Add(gameObject);
        foreach (Component component in gameObject.m_components.ToArray()) Send(component, "Awake");
        foreach (Transform child in gameObject.transform.m_children.ToArray()) Wake(child.gameObject);
    }

    internal static void Send(object target, string message) =>
        target.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new System.Type[0], null)?.Invoke(target, null);

    // One frame: Start for new behaviours, then Update, then the InvokeRepeating calls that have come due.
    public static void Step(float deltaTime)
    {
        Time.deltaTime = deltaTime;
        Time.time += deltaTime;
        MonoBehaviour[] behaviours = Objects.ToArray().SelectMany(o => o.m_components.OfType<MonoBehaviour>()).ToArray();
        foreach (MonoBehaviour behaviour in behaviours.Where(b => !b.m_started))
        {
            behaviour.m_started = true;
            Send(behaviour, "Start");
        }
        foreach (MonoBehaviour behaviour in behaviours.Where(b => b)) Send(behaviour, "Update");
        foreach (Invoke invoke in Invokes.ToArray())
        {
            for (; invoke.Target && invoke.Next <= Time.time; invoke.Next += invoke.Rate) Send(invoke.Target, invoke.Method);
        }
    }

    public static void Run(float seconds, float deltaTime = 0.05f)
    {
        for (float t = 0f; t < seconds; t += deltaTime) Step(deltaTime);
    }
}
