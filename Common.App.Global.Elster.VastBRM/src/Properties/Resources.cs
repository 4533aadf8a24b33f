/*
 * Supplies fixed German message texts as read-only static properties. Each getter returns the same
 * literal on every call, with no culture lookup.
 */
namespace Common.App.Global.Elster.VastBRM.Properties
{
    /// <summary>
    /// Die Meldungstexte des VaSt-BRM; die Schlüssel geben den Text wieder.
    /// </summary>
    internal static class Resources
    {
        /// <summary>
        /// FreischaltDialog shows this as a warning when the requests to activate carry more than
        /// one distinct certificate id.
        /// </summary>
        internal static string FreischaltDialog_simpleButton1_Click_Die_Anträge_wurden_mit_verschiedenen_Zertifikaten_gestellt => "Die Anträge wurden mit verschiedenen Zertifikaten gestellt. Bitte wählen Sie nur Anträge aus, die mit demselben Zertifikat gestellt wurden.";
        /// <summary>
        /// A confirmation question; the limit of 100 appears only in the text, and no check is made
        /// here.
        /// </summary>
        internal static string VastBRMControl_barButtonItemBelegabruf_ItemClick_Die_Anzahl_der_Personen_beträgt_mehr_als_100_ => "Die Anzahl der Personen beträgt mehr als 100. Der Abruf erfolgt in mehreren Anfragen und kann länger dauern. Fortfahren?";
        /// <summary>
        /// Explains that a single retrieval may only combine rights requested with the same
        /// certificate.
        /// </summary>
        internal static string VastBRMControl_barButtonItemBelegabruf_ItemClick_Es_können_nur_Belege_gleichzeitig_abgerufen_werden__deren_Berechtigungen_mit_demselben_Zertifikat_beantragt_wurden_ => "Es können nur Belege gleichzeitig abgerufen werden, deren Berechtigungen mit demselben Zertifikat beantragt wurden.";
        internal static string VastBRMControl_barButtonItemBelegabruf_ItemClick_Es_sind_keine_Belege_abzurufen_ => "Es sind keine Belege abzurufen.";
        internal static string VastBRMControl_barButtonItemBelegabruf_ItemClick_Kein_Belegabruf_möglich => "Kein Belegabruf möglich";
        internal static string VastBRMControl_barButtonItemRechtBeantragen_ItemClick_Es_sind_keine_Berechtigungen_zu_beantragen_ => "Es sind keine Berechtigungen zu beantragen.";
        internal static string VastBRMControl_barButtonItemRechtStornieren_ItemClick_Es_sind_keine_Berechtigungen_zu_stornieren_ => "Es sind keine Berechtigungen zu stornieren.";
        internal static string VastBRMControl_barButtonItemVdbExport_ItemClick_Die_Exportdatei_wurde_erstellt_ => "Die Exportdatei wurde erstellt.";
        internal static string VastBRMControl_barButtonItemVdbExport_ItemClick_Es_sind_keine_Anträge_zu_exportieren_ => "Es sind keine Anträge zu exportieren.";
        /// <summary>
        /// A yes/no question; the quoted status name is escaped inside the literal.
        /// </summary>
        internal static string VastBRMControl_barButtonItemVdbExport_ItemClick_Es_wurde_keine_Auswahl_getroffen__Sollen_alle_Anträge_mit_dem_Status__Nicht_beantragt__exportiert_werden_ => "Es wurde keine Auswahl getroffen. Sollen alle Anträge mit dem Status \"Nicht beantragt\" exportiert werden?";
        internal static string VastBRMControl_barButtonItemVdbExport_ItemClick_VDB_Export => "VDB-Export";
        /// <summary>
        /// File dialog filter in the pipe-separated description|pattern form of Windows Forms, CSV
        /// files first, then all files.
        /// </summary>
        internal static string VastBRMControl_barButtonItemVdbExport_ItemClick_csv_files_csv_csv_All_files => "csv files (*.csv)|*.csv|All files (*.*)|*.*";
    }
}
