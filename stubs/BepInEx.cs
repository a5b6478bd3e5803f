// Replacement for the BepInEx loader (not to be had here), as the plugin sees it: only the members that
// VBBuild and its host call. ConfigFile really reads and writes its .cfg file; log sources write to the console.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using BepInEx.Configuration;
using BepInEx.Logging;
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
            this.Version = Version;
        }

        public string GUID { get; }
        public string Name { get; }
        public string Version { get; }
    }

    public abstract class BaseUnityPlugin : MonoBehaviour
    {
        protected BaseUnityPlugin()
        {
            BepInPlugin info = GetType().GetCustomAttribute<BepInPlugin>();
            Config = new ConfigFile(Path.Combine(Paths.ConfigPath, info.GUID + ".cfg"));
            Logger = Logging.Logger.CreateLogSource(info.Name);
        }

        public ConfigFile Config { get; }
        protected ManualLogSource Logger { get; }
    }

    public static class Paths
    {
        // Set by the host before it loads a plugin.
        public static string ConfigPath { get; set; }
    }

    public static class ThreadingHelper
    {
        // No Unity main thread runs here: file watcher events are handled on the watcher's own thread.
        public static ISynchronizeInvoke SynchronizingObject => null;
    }
}

namespace BepInEx.Configuration
{
    public class ConfigFile
    {
        private readonly string _path;
        private readonly List<ConfigEntryBase> _entries = new();

        public ConfigFile(string path)
        {
            _path = path;
        }

        // Gives the entry already bound under this section and key, or binds a new one with its value from the file.
        public ConfigEntry<T> Bind<T>(string section, string key, T defaultValue, ConfigDescription configDescription = null)
        {
            // A different T never matches an existing entry here, so the same section and key can
            // be bound twice under two types; BepInEx's ConfigFile throws an ArgumentException in
            // that case.
            ConfigEntry<T> entry = _entries.OfType<ConfigEntry<T>>().FirstOrDefault(e => e.Section == section && e.Key == key);
            if (entry != null) return entry;
            entry = new ConfigEntry<T> { Section = section, Key = key, Description = configDescription, Value = defaultValue };
            if (ReadFile().TryGetValue((section, key), out string value)) entry.SerializedValue = value;
            _entries.Add(entry);
            Save();
            return entry;
        }

        // Throws when a value in the file does not convert to its entry's type.
        public void Reload()
        {
            Dictionary<(string, string), string> values = ReadFile();
            foreach (ConfigEntryBase entry in _entries)
                if (values.TryGetValue((entry.Section, entry.Key), out string value)) entry.SerializedValue = value;
        }

        /// <summary>
        /// This writes only the description and key lines, while BepInEx also writes each setting's
        /// type and default value as comment lines.
        /// </summary>
        public void Save()
        {
            StringBuilder text = new();
            foreach (IGrouping<string, ConfigEntryBase> section in _entries.GroupBy(e => e.Section))
            {
                text.AppendLine($"[{section.Key}]").AppendLine();
                foreach (ConfigEntryBase entry in section)
                {
                    if (entry.Description != null) text.AppendLine("## " + entry.Description.Description);
                    text.AppendLine($"{entry.Key} = {entry.SerializedValue}").AppendLine();
                }
            }
            Directory.CreateDirectory(Path.GetDirectoryName(_path));
            File.WriteAllText(_path, text.ToString());
        }

        private Dictionary<(string, string), string> ReadFile()
        {
            Dictionary<(string, string), string> values = new();
            if (!File.Exists(_path)) return values;
            string section = "";
            foreach (string line in File.ReadAllLines(_path).Select(l => l.Trim()))
            {
                int equals = line.IndexOf('=');
                if (line.StartsWith("[") && line.EndsWith("]")) section = line[1..^1];
                else if (!line.StartsWith("#") && equals > 0) values[(section, line[..equals].Trim())] = line[(equals + 1)..].Trim();
            }
            return values;
        }
    }

    public abstract class ConfigEntryBase
    {
        internal string Section;
        internal string Key;
        internal ConfigDescription Description;
        internal abstract string SerializedValue { get; set; }
    }

    public class ConfigEntry<T> : ConfigEntryBase
    {
        /// <summary>
        /// This is a plain property: setting it raises no SettingChanged event and applies no
        /// acceptable-value check, unlike BepInEx's ConfigEntry.
        /// </summary>
        public T Value { get; set; }

        internal override string SerializedValue
        {
            get => Value is bool ? Value.ToString().ToLowerInvariant() : Convert.ToString(Value, CultureInfo.InvariantCulture);
            set => Value = (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
        }
    }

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
        public ManualLogSource(string sourceName)
        {
            SourceName = sourceName;
        }

        public string SourceName { get; }

        public void LogInfo(object data) => Log("Info", data);
        public void LogError(object data) => Log("Error", data);
        public void LogDebug(object data) => Log("Debug", data);

        private void Log(string level, object data) => Console.WriteLine($"[{level,-7}:{SourceName,10}] {data}");
    }
}
