namespace Common.Business.Global.Elster.VdbVvw.Properties
{
    /// <summary>
    /// Einstellungen des Vollmachtsverwalters: die Adresse der VDB-Schnittstelle (Vorgabe: der VDB-Dienst auf diesem Rechner).
    /// </summary>
    internal sealed class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        private static readonly Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default => defaultInstance;

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("http://127.0.0.1:51380/vdb/")]
        public string VdbBaseAddress
        {
            get => (string)this["VdbBaseAddress"];
            set => this["VdbBaseAddress"] = value;
        }
    }
}
