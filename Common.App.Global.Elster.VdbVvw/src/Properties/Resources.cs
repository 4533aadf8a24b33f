/*
 * Fixed German texts for the VDB export, returned as literals by static properties; they match the
 * VaSt export texts word for word but are separate members.
 */
namespace Common.App.Global.Elster.VdbVvw.Properties
{
    /// <summary>
    /// Die Meldungstexte des Vollmachtsverwalters; die Schlüssel geben den Text wieder.
    /// </summary>
    internal static class Resources
    {
        internal static string VdbVvwControl_barButtonItemVdbExport_ItemClick_Die_Exportdatei_wurde_erstellt_ => "Die Exportdatei wurde erstellt.";
        internal static string VdbVvwControl_barButtonItemVdbExport_ItemClick_Es_sind_keine_Anträge_zu_exportieren_ => "Es sind keine Anträge zu exportieren.";
        internal static string VdbVvwControl_barButtonItemVdbExport_ItemClick_Es_wurde_keine_Auswahl_getroffen__Sollen_alle_Anträge_mit_dem_Status__Nicht_beantragt__exportiert_werden_ => "Es wurde keine Auswahl getroffen. Sollen alle Anträge mit dem Status \"Nicht beantragt\" exportiert werden?";
        internal static string VdbVvwControl_barButtonItemVdbExport_ItemClick_VDB_Export => "VDB-Export";
        /// <summary>
        /// Pipe-separated file dialog filter, CSV first, then all files.
        /// </summary>
        internal static string VdbVvwControl_barButtonItemVdbExport_ItemClick_csv_files_csv_csv_All_files => "csv files (*.csv)|*.csv|All files (*.*)|*.*";
    }
}
