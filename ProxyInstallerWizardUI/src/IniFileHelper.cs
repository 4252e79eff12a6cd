using System;
using System.IO;

namespace ReadWriteIniFile
{
    /// <summary>
    /// Reads the "key=value" lines of an INI file's "[section]".
    /// </summary>
    public static class IniFileHelper
    {
        /// <summary>
        /// Section and key match ignoring case; Default when the file, section or key is missing.
        /// </summary>
        public static string ReadValue(string Section, string Key, string Path, string Default)
        {
            if (!File.Exists(Path))
            {
                return Default;
            }
            string current = null;
            foreach (string raw in File.ReadAllLines(Path))
            {
                string line = raw.Trim();
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    current = line.Substring(1, line.Length - 2).Trim();
                }
                else if (string.Equals(current, Section, StringComparison.OrdinalIgnoreCase) && line.Contains("="))
                {
                    int eq = line.IndexOf('=');
                    if (string.Equals(line.Substring(0, eq).Trim(), Key, StringComparison.OrdinalIgnoreCase))
                    {
                        return line.Substring(eq + 1).Trim();
                    }
                }
            }
            return Default;
        }
    }
}
