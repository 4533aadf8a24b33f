/*
 * Per-user settings stored through ApplicationSettingsBase. Changes are kept only after Save is
 * called on the instance.
 */
using System.Configuration;

namespace Common.App.Anl.ImportTool.Properties
{
    /// <summary>
    /// Die Benutzereinstellungen des Importwerkzeugs.
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        /// <summary>
        /// A single synchronized instance, so settings can be read and written from more than one
        /// thread.
        /// </summary>
        public static Settings Default { get; } = (Settings)Synchronized(new Settings());

        /// <summary>
        /// Off by default. The string default is converted to bool when the setting is first read.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("False")]
        public bool ExpertMode
        {
            get => (bool)this[nameof(ExpertMode)];
            set => this[nameof(ExpertMode)] = value;
        }

        /// <summary>
        /// Empty string by default; the path is unset until the user stores one.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("")]
        public string VDBPath
        {
            get => (string)this[nameof(VDBPath)];
            set => this[nameof(VDBPath)] = value;
        }

        [UserScopedSetting, DefaultSettingValue("")]
        public string ACFPath
        {
            get => (string)this[nameof(ACFPath)];
            set => this[nameof(ACFPath)] = value;
        }
    }
}
