/*
 * Resolves installation folders from string values under the Destinations registry key, and falls
 * back to built-in locations when a value is missing or empty. GetConfigValue first looks up the
 * element's own name. Failing that, it derives the folder itself; for Server and the remaining
 * elements it reads ZMISPATH or ZMISDATA through DestinationManagerGetValue, which substitutes the
 * program folder.
 */
using System;
using System.IO;
using System.Text;
using Microsoft.Win32;

namespace Dorrinex.Configuration
{
    /// <summary>
    /// Ordner der Installation, die über ConfigValues.GetConfigValue erfragt werden.
    /// </summary>
    public enum KnownConfigElement
    {
        FolderApplicationData,
        Server,
        TempPath,
        ListenDir,
        DorrinexPruefverzeichnis,
        Common_AnlPaths_FirmenabhaengigePath
    }

    /// <summary>
    /// Liest die Zielordner der Installation (Registry HKLM\SOFTWARE\DORRINEX\setup\Destinations).
    /// Fehlt ein Wert, gilt der Programmordner.
    /// </summary>
    public static class ConfigValues
    {
        private const string DestinationsKey = @"HKEY_LOCAL_MACHINE\SOFTWARE\DORRINEX\setup\Destinations";

        public static bool DestinationManagerGetValue(string name, StringBuilder value, int maxLength)
        {
            // Registry.GetValue gives null when the key or value is absent, and the as-cast also
            // turns a non-string value into null, so both cases fall back to the program folder.
            string path = Registry.GetValue(DestinationsKey, name, null) as string;
            if (string.IsNullOrEmpty(path))
                path = AppDomain.CurrentDomain.BaseDirectory;
            // Paths longer than maxLength characters are cut to that length.
            value.Clear().Append(path.Length > maxLength ? path.Substring(0, maxLength) : path);
            return value.Length > 0;
        }

        public static string GetConfigValue(KnownConfigElement element)
        {
            if (Registry.GetValue(DestinationsKey, element.ToString(), null) is string path && path.Length > 0)
                return path;
            switch (element)
            {
                case KnownConfigElement.FolderApplicationData:
                    return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "DORRINEX");
                case KnownConfigElement.TempPath:
                    return Path.GetTempPath();
                default:
                    StringBuilder zmisData = new StringBuilder(1024);
                    DestinationManagerGetValue(element == KnownConfigElement.Server ? "ZMISPATH" : "ZMISDATA", zmisData, zmisData.Capacity);
                    // Example: ListenDir with no registry entries gives the program folder
                    // combined with "ListenDir"; Server gets the bare ZMISPATH value.
                    return element == KnownConfigElement.Server ? zmisData.ToString() : Path.Combine(zmisData.ToString(), element.ToString());
            }
        }
    }
}
