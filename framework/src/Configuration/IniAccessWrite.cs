/*
 * Writes a key into the local INI file that the read methods also resolve.
 */
namespace Dorrinex.Configuration
{
    public static partial class IniAccess
    {
        public static void SetLokaleEinstellung(string section, string key, string value, string iniFile, bool global = false)
        {
            GetIni(iniFile).WriteIni(section, key, value);
        }
    }
}
