using System.IO;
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

        private static IniFile GetIni(string iniFile)
        {
            return new IniFile(Path.Combine(ConfigValues.GetConfigValue(KnownConfigElement.FolderApplicationData), iniFile));
        }
    }
}
