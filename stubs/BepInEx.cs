// Stand-in for BepInEx, the game's mod loader (not the real one): what the plug-in calls, and a loader that
// starts a plug-in as BepInEx does.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using BepInEx.Configuration;

namespace BepInEx
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class BepInDependency : Attribute
    {
        public enum DependencyFlags
        {
            HardDependency,
            SoftDependency
        }

        /// <summary>
        /// Both arguments are dropped here, while BepInEx keeps them and checks the dependency.
        /// </summary>
        public BepInDependency(string DependencyGUID, DependencyFlags Flags)
        {
        }
    }

    public class BepInPlugin : Attribute
    {
        public string GUID { get; }

        /// <summary>
        /// Name and Version are dropped here, while BepInEx keeps all three.
        /// </summary>
        public BepInPlugin(string GUID, string Name, string Version)
        {
            this.GUID = GUID;
        }
    }

    public static class Paths
    {
        // Where the plug-ins' settings files are, under the game's folder.
        public static string ConfigPath = Path.Combine("BepInEx", "config");
    }

    public abstract class BaseUnityPlugin
    {
        public ConfigFile Config { get; }

        protected BaseUnityPlugin()
        {
            Config = new ConfigFile(Path.Combine(Paths.ConfigPath, GetType().GetCustomAttribute<BepInPlugin>().GUID + ".cfg"));
        }
    }
}

namespace BepInEx.Bootstrap
{
    public static class Chainloader
    {
        // The loaded mods by GUID; one only named as loaded has no instance here.
        public static Dictionary<string, BaseUnityPlugin> PluginInfos { get; } = new Dictionary<string, BaseUnityPlugin>();

        // Starts a plug-in as BepInEx does: creates it, counts it as loaded, then calls its Awake and its Start.
        public static void Start(Type type)
        {
            BaseUnityPlugin plugin = (BaseUnityPlugin)Activator.CreateInstance(type);
            PluginInfos[type.GetCustomAttribute<BepInPlugin>().GUID] = plugin;
            foreach (string method in new[] { "Awake", "Start" })
            {
                // A plug-in lacking either method fails here, while Unity calls only the ones
                // present.
                type.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(plugin, null);
            }
        }
    }
}

namespace BepInEx.Configuration
{
    // A plug-in's settings file: read once when made, and written anew with each setting bound.
    public class ConfigFile
    {
        private readonly string path;
        private readonly Dictionary<string, string> saved = new Dictionary<string, string>();
        private string written = "";
        private string writtenSection;

        public ConfigFile(string path)
        {
            this.path = path;
            string heading = "";
            foreach (string line in File.Exists(path) ? File.ReadAllLines(path) : new string[0])
            {
                string[] parts = line.Split(new[] { '=' }, 2);
                if (line.StartsWith("["))
                {
                    heading = line.Trim('[', ']', ' ');
                }
                else if (parts.Length == 2 && !line.StartsWith("#"))
                {
                    saved[heading + "/" + parts[0].Trim()] = parts[1].Trim();
                }
            }
        }

        public ConfigEntry<T> Bind<T>(string section, string key, T defaultValue, string description)
        {
            ConfigEntry<T> entry = new ConfigEntry<T> { Value = defaultValue };
            if (saved.TryGetValue(section + "/" + key, out string text))
            {
                entry.Value = (T)Convert.ChangeType(text, typeof(T));
            }
            written += (section == writtenSection ? "" : "[" + section + "]\n\n") + "## " + description + "\n# Default value: " + defaultValue + "\n" + key + " = " + entry.Value + "\n\n";
            writtenSection = section;
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, written);
            return entry;
        }
    }

    public class ConfigEntry<T>
    {
        public T Value { get; set; }
    }
}
