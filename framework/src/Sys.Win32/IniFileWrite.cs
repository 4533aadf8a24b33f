/*
 * Updates or adds one key by reading all lines, changing them in memory and writing the whole file
 * back. It replaces the key's line in the named section. Otherwise it inserts after the section's
 * last non-empty line, or right after its header, or under a new header appended at the end.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Dorrinex.Sys.Win32
{
    public partial class IniFile
    {
        /// <summary>
        /// Schreibt einen Wert: ersetzt die Zeile des Schlüssels, sonst hängt sie an den Abschnitt (oder einen neuen) an.
        /// </summary>
        public void WriteIni(string section, string key, string value)
        {
            var lines = File.Exists(_path) ? new List<string>(File.ReadAllLines(_path)) : new List<string>();
            string current = null;
            // Index of the line after the last non-empty line seen in the section, so a new key
            // goes after existing entries instead of after trailing blank lines.
            int insertAt = -1;
            for (int i = 0; i < lines.Count; i++)
            {
                string line = lines[i].Trim();
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    current = line.Substring(1, line.Length - 2).Trim();
                    continue;
                }
                if (!string.Equals(current, section, StringComparison.OrdinalIgnoreCase))
                    continue;
                if (line.Length > 0)
                    insertAt = i + 1;
                if (line.IndexOf('=') > 0 && string.Equals(line.Substring(0, line.IndexOf('=')).Trim(), key, StringComparison.OrdinalIgnoreCase))
                {
                    // The line is rewritten as key=value with the caller's spelling; the old
                    // indentation and key case are lost.
                    lines[i] = key + "=" + value;
                    // Returns before the CreateDirectory call, because a key can only be found in
                    // a file that already exists.
                    File.WriteAllLines(_path, lines);
                    return;
                }
            }
            // Reached when the section exists but has no non-empty lines, or does not exist at
            // all.
            if (insertAt < 0)
            {
                int header = lines.FindIndex(l => string.Equals(l.Trim(), "[" + section + "]", StringComparison.OrdinalIgnoreCase));
                if (header < 0)
                {
                    lines.Add("[" + section + "]");
                    header = lines.Count - 1;
                }
                insertAt = header + 1;
            }
            lines.Insert(insertAt, key + "=" + value);
            // GetFullPath resolves a relative path against the current directory, so
            // GetDirectoryName has a folder for a new file.
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(_path)));
            File.WriteAllLines(_path, lines);
        }
    }
}
