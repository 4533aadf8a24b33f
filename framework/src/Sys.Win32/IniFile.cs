/*
 * Reads one value from an INI file, reading every line again on each call without caching. A
 * missing file or key gives the caller's default, and the integer reader is built on the string
 * reader.
 */
using System;
using System.IO;

namespace Dorrinex.Sys.Win32
{
    /// <summary>
    /// Liest Werte aus einer INI-Datei ([Abschnitt], Schlüssel=Wert; Groß-/Kleinschreibung egal).
    /// </summary>
    public partial class IniFile
    {
        private readonly string _path;

        public IniFile(string path)
        {
            _path = path;
        }

        public string ReadIni(string section, string key, string defaultValue)
        {
            if (!File.Exists(_path))
                return defaultValue;
            string current = null;
            // The first matching line in the file wins, even when the same section header appears
            // more than once.
            foreach (string raw in File.ReadAllLines(_path))
            {
                string line = raw.Trim();
                if (line.StartsWith("[") && line.EndsWith("]"))
                    current = line.Substring(1, line.Length - 2).Trim();
                else if (string.Equals(current, section, StringComparison.OrdinalIgnoreCase) && line.IndexOf('=') > 0
                    && string.Equals(line.Substring(0, line.IndexOf('=')).Trim(), key, StringComparison.OrdinalIgnoreCase))
                    return line.Substring(line.IndexOf('=') + 1).Trim();
            }
            return defaultValue;
        }

        public int ReadIniInt32(string section, string key, int defaultValue)
        {
            // A missing key passes null to TryParse, which fails, so the default is returned; the
            // same happens for a value like "12a".
            return int.TryParse(ReadIni(section, key, null), out int value) ? value : defaultValue;
        }
    }
}
