using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Settings
{
    /// <summary>
    /// The settings file: an INI file of [section] and key=value lines, read once and written back
    /// on Save (or on each write while AutoSave is on). Missing keys read as "" or 0.
    /// </summary>
    public class ConfigStore
    {
        private readonly string path;

        private readonly List<KeyValuePair<string, List<string[]>>> sections = new List<KeyValuePair<string, List<string[]>>>();

        public bool AutoSave = true;

        public ConfigStore(string path)
        {
            this.path = path;
            List<string[]> current = null;
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
            {
                return;
            }
            foreach (string raw in File.ReadAllLines(path, Encoding.Default))
            {
                string line = raw.Trim();
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    current = GetSection(line.Substring(1, line.Length - 2), true);
                }
                else if (current != null && line.IndexOf('=') > 0)
                {
                    int eq = line.IndexOf('=');
                    current.Add(new[] { line.Substring(0, eq).Trim(), line.Substring(eq + 1) });
                }
            }
        }

        private List<string[]> GetSection(string name, bool create)
        {
            foreach (KeyValuePair<string, List<string[]>> section in sections)
            {
                if (string.Equals(section.Key, name, StringComparison.OrdinalIgnoreCase))
                {
                    return section.Value;
                }
            }
            if (!create)
            {
                return null;
            }
            List<string[]> added = new List<string[]>();
            sections.Add(new KeyValuePair<string, List<string[]>>(name, added));
            return added;
        }

        private string[] Find(string section, string key)
        {
            List<string[]> entries = GetSection(section, false);
            return entries == null ? null : entries.Find(e => string.Equals(e[0], key, StringComparison.OrdinalIgnoreCase));
        }

        public string ReadString(string section, string key)
        {
            string[] entry = Find(section, key);
            return entry == null ? "" : entry[1];
        }

        public void WriteString(string section, string key, string value)
        {
            string[] entry = Find(section, key);
            if (entry == null)
            {
                GetSection(section, true).Add(new[] { key, value ?? "" });
            }
            else
            {
                entry[1] = value ?? "";
            }
            if (AutoSave)
            {
                Save();
            }
        }

        public int ReadInt(string section, string key)
        {
            int value;
            return int.TryParse(ReadString(section, key), out value) ? value : 0;
        }

        public void WriteInt(string section, string key, int value)
        {
            WriteString(section, key, value.ToString());
        }

        public void DeleteKey(string section, string key)
        {
            List<string[]> entries = GetSection(section, false);
            if (entries != null && entries.RemoveAll(e => string.Equals(e[0], key, StringComparison.OrdinalIgnoreCase)) > 0 && AutoSave)
            {
                Save();
            }
        }

        public void Save()
        {
            StringBuilder text = new StringBuilder();
            foreach (KeyValuePair<string, List<string[]>> section in sections)
            {
                text.Append("[").Append(section.Key).Append("]\r\n");
                foreach (string[] entry in section.Value)
                {
                    text.Append(entry[0]).Append("=").Append(entry[1]).Append("\r\n");
                }
            }
            File.WriteAllText(path, text.ToString(), Encoding.Default);
        }

        public bool ReadBool(string section, string key)
        {
            return string.Equals(ReadString(section, key), "True", StringComparison.OrdinalIgnoreCase);
        }

        public void WriteBool(string section, string key, bool value)
        {
            WriteString(section, key, value.ToString());
        }
    }
}
