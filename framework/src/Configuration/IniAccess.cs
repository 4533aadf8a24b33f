using System;
using System.IO;
using System.Linq;
using Dorrinex.Sys.Win32;

namespace Dorrinex.Configuration
{
    /// <summary>
    /// Lokale Einstellungen aus INI-Dateien im Ordner %APPDATA%\DORRINEX (z.B. todebug.ini).
    /// </summary>
    public static partial class IniAccess
    {
        public static int GetLokalenWert(string section, string key, int defaultValue, string iniFile, bool global = false)
        {
            return GetIni(iniFile).ReadIniInt32(section, key, defaultValue);
        }

        public static string GetLokaleEinstellung(string section, string key, string defaultValue, string iniFile, bool global = false)
        {
            return GetIni(iniFile).ReadIni(section, key, defaultValue);
        }

        /// <summary>The file of that name in the folder; as on Windows, the case of the name does not matter.</summary>
        private static IniFile GetIni(string iniFile)
        {
            string folder = ConfigValues.GetConfigValue(KnownConfigElement.FolderApplicationData);
            string path = Path.Combine(folder, iniFile);
            if (!File.Exists(path) && Directory.Exists(folder))
                path = Directory.GetFiles(folder).FirstOrDefault(f => string.Equals(Path.GetFileName(f), iniFile, StringComparison.OrdinalIgnoreCase)) ?? path;
            return new IniFile(path);
        }
    }
}
