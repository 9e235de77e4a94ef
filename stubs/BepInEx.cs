// Stand-in for the BepInEx mod loader: the plugin attributes, the plugin base class and its
// settings file, read and written as plain text (`[Section]`, `# description`, `Key = Value`).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using BepInEx.Configuration;

namespace BepInEx
{
    [AttributeUsage(AttributeTargets.Class)]
    public class BepInPlugin : Attribute
    {
        /// <summary>
        /// Name and Version are dropped in this stub, while the BepInEx attribute keeps all three
        /// as properties.
        /// </summary>
        public BepInPlugin(string GUID, string Name, string Version)
        {
            this.GUID = GUID;
        }

        public string GUID { get; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class BepInDependency : Attribute
    {
        /// <summary>
        /// Both arguments are ignored in this stub, so no dependency is checked, unlike BepInEx,
        /// which skips a plugin whose hard dependency is missing.
        /// </summary>
        public BepInDependency(string GUID, DependencyFlags Flags)
        {
        }

        public enum DependencyFlags
        {
            HardDependency = 1,
        }
    }

    public abstract class BaseUnityPlugin
    {
        protected BaseUnityPlugin()
        {
            string guid = ((BepInPlugin)Attribute.GetCustomAttribute(this.GetType(), typeof(BepInPlugin))).GUID;
            this.Config = new ConfigFile(Path.Combine("BepInEx", "config", guid + ".cfg"));
        }

        /// <summary>
        /// The plugin's own settings file, under the working directory (the game's folder).
        /// </summary>
        public ConfigFile Config { get; }
    }
}

namespace BepInEx.Configuration
{
    public class ConfigFile
    {
        private readonly string path;

        private readonly List<string> lines;

        public ConfigFile(string path)
        {
            this.path = Path.GetFullPath(path);
            this.lines = File.Exists(this.path) ? new List<string>(File.ReadAllLines(this.path)) : new List<string>();
        }

        /// <summary>
        /// Reads the key under [section]; where it is missing, writes it with its default.
        /// </summary>
        public ConfigWrapper<T> Wrap<T>(string section, string key, string description, T defaultValue)
        {
            int end = -1;
            for (int i = 0; i < this.lines.Count; i++)
            {
                string line = this.lines[i].Trim();
                if (line.StartsWith("["))
                {
                    if (end >= 0)
                        break;
                    if (line == "[" + section + "]")
                        end = i + 1;
                }
                else if (end >= 0)
                {
                    end = i + 1;
                    string[] pair = line.Split(new[] { '=' }, 2);
                    if (pair.Length == 2 && pair[0].Trim() == key)
                        return new ConfigWrapper<T>((T)Convert.ChangeType(pair[1].Trim(), typeof(T), CultureInfo.InvariantCulture));
                }
            }
            string value = Convert.ToString(defaultValue, CultureInfo.InvariantCulture).ToLowerInvariant();
            List<string> entry = new List<string> { "# " + description, key + " = " + value, "" };
            if (end < 0)
            {
                end = this.lines.Count;
                entry.Insert(0, "[" + section + "]");
            }
            this.lines.InsertRange(end, entry);
            Directory.CreateDirectory(Path.GetDirectoryName(this.path));
            File.WriteAllLines(this.path, this.lines);
            return new ConfigWrapper<T>(defaultValue);
        }
    }

    public class ConfigWrapper<T>
    {
        public ConfigWrapper(T value)
        {
            this.Value = value;
        }

        public T Value { get; }
    }
}
