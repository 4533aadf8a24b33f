using System.Configuration;

namespace Common.Business.Global.Elster.VdbVvw.Properties
{
    /// <summary>
    /// Settings of the VDB client: the base address of the VDB API (section
    /// Common.Business.Global.Elster.VdbVvw.Properties.Settings of the host's config file).
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        public static Settings Default { get; } = (Settings)Synchronized(new Settings());

        [ApplicationScopedSetting]
        [DefaultSettingValue("http://127.0.0.1:18733/vdb/v1/")]
        public string VdbBaseAddress => (string)this["VdbBaseAddress"];

        [ApplicationScopedSetting]
        [DefaultSettingValue("100")]
        public int VdbTimeoutSeconds => (int)this["VdbTimeoutSeconds"];
    }
}
