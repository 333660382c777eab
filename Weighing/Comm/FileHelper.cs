using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace Weighing
{
    /// <summary>File look-ups that tolerate a missing folder.</summary>
    public static class FileHelper
    {
        /// <summary>
        /// Full paths of the files in dir whose name matches the pattern, sorted by name. The
        /// pattern takes '*' (any text), '?' (one character) and '[..]' character sets such as
        /// "[0-5]"; case is ignored. A missing folder gives no files.
        /// </summary>
        public static string[] GetFiles(string dir, string pattern, SearchOption option)
        {
            if (string.IsNullOrWhiteSpace(dir) || !Directory.Exists(dir))
                return new string[0];
            var regex = WildcardToRegex(string.IsNullOrEmpty(pattern) ? "*" : pattern);
            return Directory.EnumerateFiles(Path.GetFullPath(dir), "*", option)
                .Where(f => regex.IsMatch(Path.GetFileName(f)))
                .OrderBy(f => f, StringComparer.Ordinal)
                .ToArray();
        }

        public static string[] GetFiles(string dir, string pattern) => GetFiles(dir, pattern, SearchOption.TopDirectoryOnly);

        internal static Regex WildcardToRegex(string pattern)
        {
            var sb = new StringBuilder("^");
            for (int i = 0; i < pattern.Length; i++)
            {
                char c = pattern[i];
                switch (c)
                {
                    case '*': sb.Append(".*"); break;
                    case '?': sb.Append('.'); break;
                    case '[':
                        int end = pattern.IndexOf(']', i + 1);
                        if (end > i + 1)
                        {
                            var set = pattern.Substring(i + 1, end - i - 1).Replace("\\", "\\\\");
                            if (set.StartsWith("!")) set = "^" + set.Substring(1);
                            sb.Append('[').Append(set).Append(']');
                            i = end;
                        }
                        else sb.Append(Regex.Escape("["));
                        break;
                    default: sb.Append(Regex.Escape(c.ToString())); break;
                }
            }
            sb.Append('$');
            return new Regex(sb.ToString(), RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
        }

        public static bool FileExists(string path) => !string.IsNullOrEmpty(path) && File.Exists(path);

        /// <summary>The file's bytes, or null when the file is missing.</summary>
        public static byte[] ReadAllBytes(string path) => FileExists(path) ? File.ReadAllBytes(path) : null;
    }
}
