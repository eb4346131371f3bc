// Stand-in for BepInEx 5, the game's mod loader (not served here): the plug-in attributes, the
// plug-in base class with its logger and config file, and the chain loader's table of plug-ins.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using BepInEx.Configuration;
using BepInEx.Logging;
using UnityEngine;

namespace BepInEx {
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class BepInPlugin : Attribute {
        public BepInPlugin(string GUID, string Name, string Version) {
            this.GUID = GUID;
            this.Name = Name;
        }

        public string GUID { get; }
        public string Name { get; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class BepInDependency : Attribute {
        public enum DependencyFlags { HardDependency = 1, SoftDependency = 2 }

        public BepInDependency(string DependencyGUID, DependencyFlags Flags) { }
    }

    public abstract class BaseUnityPlugin : MonoBehaviour {
        /// <summary>Names the logger and the config file after the plug-in's own BepInPlugin attribute.</summary>
        protected BaseUnityPlugin() {
            BepInPlugin metadata = GetType().GetCustomAttribute<BepInPlugin>();
            Logger = new ManualLogSource(metadata.Name);
            Config = new ConfigFile(Path.Combine("BepInEx", "config", metadata.GUID + ".cfg"));
        }

        protected ManualLogSource Logger { get; }
        public ConfigFile Config { get; }
    }

    public sealed class PluginInfo {
        public BaseUnityPlugin Instance { get; internal set; }
    }
}

namespace BepInEx.Bootstrap {
    public static class Chainloader {
        public static Dictionary<string, PluginInfo> PluginInfos { get; } = new Dictionary<string, PluginInfo>();
        public static GameObject ManagerObject { get; } = new GameObject { name = "BepInEx_Manager" };

        /// <summary>Loads one plug-in as the chain loader does: records it under its GUID, then creates it
        /// on the manager object, which runs its Awake. The caller loads dependencies first.</summary>
        public static PluginInfo LoadPlugin(Type pluginType) {
            var info = new PluginInfo();
            PluginInfos[pluginType.GetCustomAttribute<BepInPlugin>().GUID] = info;
            info.Instance = (BaseUnityPlugin)ManagerObject.AddComponent(pluginType);
            return info;
        }
    }
}

namespace BepInEx.Configuration {
    /// <summary>A plug-in's settings file under the working folder: [Section] lines and Key = value lines.</summary>
    public sealed class ConfigFile {
        readonly string path;

        public ConfigFile(string configPath) {
            path = configPath;
        }

        /// <summary>Reads the entry back when the file holds it; else writes it there with its default.</summary>
        public ConfigEntry<T> Bind<T>(string section, string key, T defaultValue, string description) {
            TypeConverter converter = TypeDescriptor.GetConverter(typeof(T));
            List<string> lines = File.Exists(path) ? File.ReadAllLines(path).ToList() : new List<string>();
            int start = lines.FindIndex(line => line.Trim() == "[" + section + "]");
            for (int i = start + 1; start >= 0 && i < lines.Count && !lines[i].TrimStart().StartsWith("["); i++) {
                string[] pair = lines[i].Split('=', 2);
                if (pair.Length == 2 && pair[0].Trim() == key)
                    return new ConfigEntry<T>((T)converter.ConvertFromInvariantString(pair[1].Trim()));
            }
            string[] entry = { "## " + description, key + " = " + converter.ConvertToInvariantString(defaultValue), "" };
            if (start < 0) lines.AddRange(new[] { "[" + section + "]" }.Concat(entry));
            else lines.InsertRange(start + 1, entry);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllLines(path, lines);
            return new ConfigEntry<T>(defaultValue);
        }
    }

    public sealed class ConfigEntry<T> {
        internal ConfigEntry(T value) {
            Value = value;
        }

        public T Value { get; }
    }
}

namespace BepInEx.Logging {
    /// <summary>Writes each line as [Level  :Source] text to standard output.</summary>
    public sealed class ManualLogSource {
        readonly string sourceName;

        public ManualLogSource(string sourceName) {
            this.sourceName = sourceName;
        }

        public void LogInfo(object data) => Log("Info", data);
        public void LogWarning(object data) => Log("Warning", data);
        public void LogError(object data) => Log("Error", data);

        void Log(string level, object data) => Console.WriteLine("[" + level.PadRight(7) + ":" + sourceName + "] " + data);
    }
}
