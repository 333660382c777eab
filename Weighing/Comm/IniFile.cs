/*
 * Reads and writes key=value settings in an INI file, rescanning the whole file on every call.
 * ReadString finds a key's raw text and Read<T> converts it to the type of the default. Write
 * rewrites the file, replacing the key in place or inserting it after the last non-empty line of
 * its section. One static lock, shared by all instances whatever their path, keeps reads and
 * writes in this process from overlapping. GlobalVar holds the settings path and device IDs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Text;

namespace Weighing
{
    /// <summary>
    /// An INI file ([Section] lines, key=value lines, ';' or '#' comments) read and written in
    /// UTF-8. Section and key names ignore case. Writing keeps every other line of the file.
    /// </summary>
    public class IniFile
    {
        /// <summary>
        /// Being static, the lock covers every IniFile instance, but only within this process.
        /// </summary>
        private static readonly object fileLock = new object();

        public string Path { get; }

        public IniFile(string path)
        {
            // The path is resolved once here, so later changes of the current directory do not
            // move the file.
            Path = System.IO.Path.GetFullPath(path);
        }

        /// <summary>The raw text of the key, or null when the file, section or key is missing.</summary>
        public string ReadString(string section, string key)
        {
            lock (fileLock)
            {
                if (!File.Exists(Path)) return null;
                string current = null;
                foreach (var raw in File.ReadAllLines(Path, Encoding.UTF8))
                {
                    var line = raw.Trim();
                    // Only whole-line comments are skipped; text such as "a=1 ;x" keeps ";x" as
                    // part of the value.
                    if (line.Length == 0 || line[0] == ';' || line[0] == '#') continue;
                    if (line[0] == '[' && line.EndsWith("]"))
                    {
                        // For example, "[ Db ]" becomes section "Db".
                        current = line.Substring(1, line.Length - 2).Trim();
                        continue;
                    }
                    int eq = line.IndexOf('=');
                    // eq <= 0 skips lines without '=' or starting with '='. Keys above any section
                    // header have a null section and match no named section.
                    if (eq <= 0 || !string.Equals(current, section, StringComparison.OrdinalIgnoreCase)) continue;
                    // The first matching key wins, and the value keeps any later '=': "Conn=a=b"
                    // gives "a=b".
                    if (string.Equals(line.Substring(0, eq).Trim(), key, StringComparison.OrdinalIgnoreCase))
                        return line.Substring(eq + 1).Trim();
                }
                return null;
            }
        }

        /// <summary>
        /// The key's value converted to the type of the default; the default when the key is missing,
        /// empty or does not convert.
        /// </summary>
        public T Read<T>(string section, string key, T defaultValue)
        {
            var text = ReadString(section, key);
            // An empty value counts as missing, so "Port=" returns the default.
            if (string.IsNullOrEmpty(text)) return defaultValue;
            try
            {
                // Nullable targets such as int? convert as their underlying type.
                var type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
                if (type == typeof(string)) return (T)(object)text;
                if (type == typeof(bool))
                {
                    // "1" and "0" are accepted besides bool.Parse's case-insensitive true/false.
                    if (text == "1") return (T)(object)true;
                    if (text == "0") return (T)(object)false;
                    return (T)(object)bool.Parse(text);
                }
                if (type == typeof(DateTime))
                {
                    var d = Utils.StrToDateTime(text, DateTime.MinValue);
                    // A text that comes back as DateTime.MinValue gives the default.
                    return d == DateTime.MinValue ? defaultValue : (T)(object)d;
                }
                // Enum names are matched ignoring case, and Enum.Parse also takes numbers such as
                // "1".
                if (type.IsEnum) return (T)Enum.Parse(type, text, true);
                // The invariant converter reads "1.5" the same under any culture. Any conversion
                // failure falls to the catch and returns the default.
                return (T)TypeDescriptor.GetConverter(type).ConvertFromInvariantString(text);
            }
            catch (Exception)
            {
                return defaultValue;
            }
        }

        public string Read(string section, string key) => ReadString(section, key) ?? string.Empty;

        /// <summary>Sets the key (dates as yyyy-MM-dd HH:mm:ss), adding the section and key when missing.</summary>
        public void Write(string section, string key, object value)
        {
            string text;
            if (value == null) text = string.Empty;
            else if (value is DateTime dt) text = dt.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            else if (value is IFormattable f) text = f.ToString(null, CultureInfo.InvariantCulture);
            else text = value.ToString();
            // Line breaks become spaces; otherwise one value would be split into several file
            // lines.
            text = text.Replace("\r", " ").Replace("\n", " ");

            lock (fileLock)
            {
                var lines = File.Exists(Path) ? new List<string>(File.ReadAllLines(Path, Encoding.UTF8)) : new List<string>();
                string current = null;
                int sectionEnd = -1;
                bool found = false;
                for (int i = 0; i < lines.Count; i++)
                {
                    var line = lines[i].Trim();
                    if (line.StartsWith("[") && line.EndsWith("]"))
                    {
                        current = line.Substring(1, line.Length - 2).Trim();
                        continue;
                    }
                    if (!string.Equals(current, section, StringComparison.OrdinalIgnoreCase)) continue;
                    // Tracks the section's last non-empty line, so a new key goes before any blank
                    // lines that separate the next section.
                    if (line.Length > 0) sectionEnd = i;
                    int eq = line.IndexOf('=');
                    // Commented-out lines such as ";key=1" are never replaced.
                    if (eq > 0 && line[0] != ';' && line[0] != '#' &&
                        string.Equals(line.Substring(0, eq).Trim(), key, StringComparison.OrdinalIgnoreCase))
                    {
                        // The line is rewritten with the caller's key spelling, and only the first
                        // match is changed.
                        lines[i] = key + "=" + text;
                        found = true;
                        break;
                    }
                }
                if (!found)
                {
                    if (sectionEnd < 0)
                    {
                        int header = lines.FindIndex(l => string.Equals(l.Trim(), "[" + section + "]", StringComparison.OrdinalIgnoreCase));
                        if (header < 0)
                        {
                            // A blank line is added to separate the new section from the text
                            // above it.
                            if (lines.Count > 0 && lines[lines.Count - 1].Trim().Length > 0) lines.Add(string.Empty);
                            lines.Add("[" + section + "]");
                            sectionEnd = lines.Count - 1;
                        }
                        else sectionEnd = header;
                    }
                    // For example, a section whose last key sits at index 2 gets the new key at
                    // index 3.
                    lines.Insert(sectionEnd + 1, key + "=" + text);
                }
                var dir = System.IO.Path.GetDirectoryName(Path);
                // The folder is created on the first write if it does not yet exist.
                if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
                // UTF8Encoding(false) writes no byte-order mark; ReadAllLines with Encoding.UTF8
                // reads the file either way.
                File.WriteAllLines(Path, lines, new UTF8Encoding(false));
            }
        }
    }

    /// <summary>Program-wide paths and device names.</summary>
    public static class GlobalVar
    {
        /// <summary>The program's settings file Weighing.ini in the program folder.</summary>
        public static string IniPath => System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Weighing.ini");

        /// <summary>Device IDs of the axle meters at the exits of weighbridge 1 and 2 (net ports 37 and 38).</summary>
        public const string PortEntryW1AxleOUT = "PortEntryW1AxleOUT";
        /// <summary>
        /// The ID text equals the constant's name, as with the weighbridge 1 entry above.
        /// </summary>
        public const string PortEntryW2AxleOUT = "PortEntryW2AxleOUT";
    }
}
