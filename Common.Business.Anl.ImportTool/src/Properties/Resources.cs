/*
 * Holds the fixed German message texts for hints during import and validation: plain sentences
 * used as they are, and three templates that take the new and the previous value.
 */
namespace Common.Business.Anl.ImportTool.Properties
{
    /// <summary>
    /// Hinweistexte der Übernahme und Prüfung. Die Vorlagen mit Platzhaltern haben die Form "Text: {0} ...",
    /// weil PeriodenDaten.ValidationMessageContainsTemplate den Text vor ": {" sucht.
    /// </summary>
    internal static class Resources
    {
        internal const string HINWEIS_KEIN_ANSCHAFFUNGSDATUM = "Für das Wirtschaftsgut ist kein Anschaffungsdatum angegeben.";
        internal const string HINWEIS_WG_BEREITS_ABGEGANGEN_GWG = "Das geringwertige Wirtschaftsgut ist vor dem Wirtschaftsjahr bereits abgegangen und wird nicht übernommen.";
        internal const string HINWEIS_UMSTELLUNG_BGZ = "Die Buchung zur Umstellung des Begünstigungszeitraums wurde nicht übernommen und ist manuell nachzutragen.";
        internal const string HINWEIS_INDIVIDUELLE_BMG = "Die Buchung zur individuellen Bemessungsgrundlage wurde nicht übernommen und ist manuell nachzutragen.";
        internal const string HINWEIS_BETR_PRUEFUNG = "Die Teilwertabschreibung wurde übernommen; bitte prüfen, ob sie aus einer Betriebsprüfung stammt.";
        internal const string HINWEIS_WECHSEL_PRO_RATA_TEMPORIS = "Die AfA-Verteilung wurde wegen der Anschaffung ab 2004 auf pro rata temporis umgestellt.";
        /// <summary>
        /// {0} is the new AfA-Art and {1} the previous one.
        /// </summary>
        internal const string HINWEIS_AFA_ART_CHANGED = "Die AfA-Art wurde geändert: {0} (bisher {1})";
        internal const string HINWEIS_RUNDUNG_CHANGED = "Die Rundung wurde geändert: {0} (bisher {1})";
        /// <summary>
        /// The order is reversed here: {1} is the new value and {0} the previous one, so callers
        /// pass the old value first.
        /// </summary>
        internal const string HINWEIS_ERINNERUNGSWERT_CHANGED = "Der Erinnerungswert wurde auf den Buchwert begrenzt: {1} (bisher {0})";
    }
}
