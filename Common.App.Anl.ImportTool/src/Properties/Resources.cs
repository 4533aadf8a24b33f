/*
 * Supplies the import tool's message texts as fixed German strings through expression-bodied
 * properties. Each access returns the same literal, and nothing here depends on the UI culture.
 */
namespace Common.App.Anl.ImportTool.Properties
{
    /// <summary>
    /// Die Meldungstexte des Importwerkzeugs.
    /// </summary>
    internal static class Resources
    {
        internal static string MSG_TITLE => "Importkonfiguration Anlagenbuchhaltung";
        /// <summary>
        /// Question shown when a column already has a data field; the three OPTION_ texts below
        /// word the possible answers.
        /// </summary>
        internal static string MSG_QUESTION_OVERWRITE_DATAFIELD => "Die Spalte ist bereits einem Datenfeld zugeordnet. Soll die Zuordnung überschrieben werden?";
        internal static string MSG_SAVING_DONE => "Die Konfiguration wurde gespeichert.";
        internal static string MSG_EXPORTING_DONE => "Die Konvertierung ist abgeschlossen.";
        internal static string MSG_SAVE_ON_CLOSE => "Die Konfiguration wurde geändert. Sollen die Änderungen gespeichert werden?";
        internal static string MSG_SAVE_FAILED => "Die Konfiguration konnte nicht gespeichert werden.";
        internal static string MSG_SOURCEFILE_ALREADY_ASSIGNED => "Der Quelldatei sind bereits Datenfelder zugeordnet. Sie kann nicht ausgetauscht werden.";
        /// <summary>
        /// Each tab-incomplete message names the fields that tab requires.
        /// </summary>
        internal static string MSG_CSV_CONFIGURATION_TABPAGE_INCOMPLETE => "Bitte geben Sie das Verzeichnis der Quelldateien und das Trennzeichen an.";
        internal static string MSG_MSSQL_CONFIGURATION_TABPAGE_INCOMPLETE_SERVERNAME => "Bitte geben Sie den Server und die Datenbank an.";
        internal static string MSG_ODBC_CONFIGURATION_TABPAGE_INCOMPLETE => "Bitte geben Sie die ODBC-Datenquelle oder die Verbindungszeichenfolge an.";
        /// <summary>
        /// States a rule of the import: the last fiscal year must stay open after the import.
        /// </summary>
        internal static string MSG_LETZTES_WJ_OFFEN => "Das letzte Wirtschaftsjahr muss nach der Übernahme offen sein.";
        internal static string MSG_QUESTION_GLOBALE_EINSTELLUNGEN_UEBERNEHMEN => "Die globalen Einstellungen wurden geändert. Sollen sie in die aktuelle Übernahme übernommen werden?";
        /// <summary>
        /// OPTION_ASSIGN_AS_ID_FIELD, OPTION_MOVE_DATAFIELD and OPTION_ASSIGN_CHANGE_AFA_VAR
        /// describe the outcome of each choice: adding an identification field, moving the data
        /// field, or reassigning it for another depreciation variant.
        /// </summary>
        internal static string OPTION_ASSIGN_AS_ID_FIELD => "Das Datenfeld wird dieser Spalte zusätzlich als Identifikationsfeld zugeordnet.";
        internal static string OPTION_MOVE_DATAFIELD => "Die bisherige Zuordnung des Datenfelds wird aufgehoben und das Datenfeld dieser Spalte zugeordnet.";
        internal static string OPTION_ASSIGN_CHANGE_AFA_VAR => "Das Datenfeld wird dieser Spalte für eine andere AfA-Variante zugeordnet.";
    }
}
