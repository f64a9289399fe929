// Stand-in for the BepInEx loader: the plug-in attribute and base class, its paths, logging, the main-thread helper
// that the config watcher marshals onto, and a chain loader that loads the plug-ins of a plugins folder.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Threading.Tasks;
using BepInEx.Configuration;
using UnityEngine;

namespace BepInEx
{
    [AttributeUsage(AttributeTargets.Class)]
    public class BepInPlugin : Attribute
    {
        public BepInPlugin(string GUID, string Name, string Version)
        {
            this.GUID = GUID;
            this.Name = Name;
            this.Version = new Version(Version);
        }

        public string GUID { get; }
        public string Name { get; }
        public Version Version { get; }
    }

    public static class Paths
    {
        public static string ConfigPath { get; internal set; }
        public static string PluginPath { get; internal set; }
    }

    public abstract class BaseUnityPlugin : MonoBehaviour
    {
        protected BaseUnityPlugin() =>
            Config = new ConfigFile(Path.Combine(Paths.ConfigPath, GetType().GetCustomAttribute<BepInPlugin>().GUID + ".cfg"), true);

        public ConfigFile Config { get; }
    }

    // Runs what other threads hand it on the main thread, at the next frame.
    public sealed class ThreadingHelper : MonoBehaviour, ISynchronizeInvoke
    {
        private readonly ConcurrentQueue<Action> m_queue = new();

        public static ThreadingHelper Instance { get; private set; }
        public static ISynchronizeInvoke SynchronizingObject => Instance;

        private void Awake() => Instance = this;

        private void Update()
        {
            while (m_queue.TryDequeue(out Action action)) action();
        }

        /// <summary>
        /// BepInEx answers this by checking whether the caller is off the main thread. Here it is
        /// always true, so callers always queue.
        /// </summary>
        public bool InvokeRequired => true;

        public IAsyncResult BeginInvoke(Delegate method, object[] args)
        {
            m_queue.Enqueue(() => method.DynamicInvoke(args));
            return Task.CompletedTask;
        }

        /// <summary>
        /// Returns null at once, without waiting for the queued call as BepInEx does.
        /// </summary>
        public object EndInvoke(IAsyncResult result) => null;
        /// <summary>
        /// Runs the delegate at once on the calling thread. BepInEx hands it to the main thread and
        /// waits when called from another thread.
        /// </summary>
        public object Invoke(Delegate method, object[] args) => method.DynamicInvoke(args);
    }
}

namespace BepInEx.Bootstrap
{
    public static class Chainloader
    {
        public static readonly Dictionary<string, BaseUnityPlugin> Plugins = new();
        public static GameObject ManagerObject { get; private set; }

        // Lays out BepInEx's folders under the root, then creates each [BepInPlugin] class of the plugins folder's DLLs.
        public static void Start(string bepInExRootPath)
        {
            Paths.ConfigPath = Directory.CreateDirectory(Path.Combine(bepInExRootPath, "config")).FullName;
            Paths.PluginPath = Directory.CreateDirectory(Path.Combine(bepInExRootPath, "plugins")).FullName;
            ManagerObject = new GameObject("BepInEx_Manager");
            ManagerObject.AddComponent<ThreadingHelper>();
            foreach (string file in Directory.GetFiles(Paths.PluginPath, "*.dll", SearchOption.AllDirectories))
            {
                foreach (Type type in Assembly.LoadFrom(file).GetTypes())
                {
                    if (type.GetCustomAttribute<BepInPlugin>() is not BepInPlugin info) continue;
                    Console.WriteLine($"[Info   :   BepInEx] Loading [{info.Name} {info.Version}]");
                    Plugins[info.GUID] = (BaseUnityPlugin)ManagerObject.AddComponent(type);
                }
            }
        }
    }
}

namespace BepInEx.Logging
{
    public static class Logger
    {
        public static ManualLogSource CreateLogSource(string sourceName) => new(sourceName);
    }

    public class ManualLogSource
    {
        public ManualLogSource(string sourceName) => SourceName = sourceName;

        public string SourceName { get; }
        public void LogDebug(object data) => Log("Debug", data);
        public void LogInfo(object data) => Log("Info", data);
        public void LogWarning(object data) => Log("Warning", data);
        public void LogError(object data) => Log("Error", data);
        private void Log(string level, object data) => Console.WriteLine($"[{level,-7}:{SourceName,10}] {data}");
    }
}
