/*
 * Holds the German display texts of the program link and of the asset/financial accounting
 * reconciliation as fixed literals: level names, action captions, a refresh hint, and message
 * titles, warnings and questions. Each property returns its literal on every access, so nothing is
 * read from resource files or switched by culture.
 */
namespace Dorrinex.App.Anl.FibuAnbindung.Properties
{
    /// <summary>
    /// Texte der Programmverbindung und der Abstimmung Anl/Fibu.
    /// </summary>
    internal static class Resources
    {
        /// <summary>
        /// Names of the four mapping levels: combined, individual chart of accounts, client and
        /// standard.
        /// </summary>
        internal static string EBENE_KOMBINIERT => "Kombiniert";
        internal static string EBENE_INDIVIDUELL => "Kontenrahmen (individuell)";
        internal static string EBENE_MANDANT => "Mandant";
        internal static string EBENE_STANDARD => "Standard";

        /// <summary>
        /// Captions of the reconciliation actions, such as booking or resetting depreciation,
        /// editing, deleting or entering a movement, and linking or unlinking a movement and a
        /// booking.
        /// </summary>
        internal static string ABSTIMMAKTION_AFAVERBUCHEN => "Abschreibung buchen";
        internal static string ABSTIMMAKTION_AFA_ZURUECKSETZEN => "Abschreibung zurücksetzen";
        internal static string ABSTIMMAKTION_ANLBELEGZURUECKSETZEN => "Anl-Beleg zurücksetzen";
        internal static string ABSTIMMAKTION_ANLBEWEGUNGBEARBEITEN => "Bewegung bearbeiten";
        internal static string ABSTIMMAKTION_ANLBEWEGUNGLOESCHEN => "Bewegung löschen";
        internal static string ABSTIMMAKTION_ANLBEWEGUNGNEUERFASSUNG => "Bewegung erfassen";
        internal static string ABSTIMMAKTION_ANLBEWEGUNG_BUCHUNGSPERIODE_ANPASSEN => "Buchungsperiode anpassen";
        internal static string ABSTIMMAKTION_ANLBEWEGUNG_VERKNUEPFUNG_AUFHEBEN => "Verknüpfung aufheben";
        internal static string ABSTIMMAKTION_BEWEGUNG_MIT_BUCHUNG_VERKNUEPFEN => "Mit Buchung verknüpfen";
        internal static string ABSTIMMAKTION_BUCHUNG_MIT_BEWEGUNG_VERKNUEPFEN => "Mit Bewegung verknüpfen";
        internal static string ABSTIMMAKTION_FIBUBUCHUNGSMASKEEDITIEREN => "Buchung bearbeiten";

        internal static string LBL_BTN_WERTE_EXTERNAL_CHANGED => "Die Daten wurden geändert. Zum Aktualisieren hier klicken.";

        internal static string MSG_TITLE => "Abstimmung Anl<->Fibu";
        /// <summary>
        /// Validation messages for the evaluation period: an invalid 'Von' or 'Bis' date, 'Von'
        /// after 'Bis', or a period outside one fiscal year.
        /// </summary>
        internal static string MSG_AUSWERTUNG_VON_INVALID => "Das Datum 'Von' ist ungültig.";
        internal static string MSG_AUSWERTUNG_BIS_INVALID => "Das Datum 'Bis' ist ungültig.";
        internal static string MSG_AUSWERTUNG_VON_GROESSER_BIS => "Das Datum 'Von' liegt nach dem Datum 'Bis'.";
        internal static string MSG_AUSWERTUNG_ZEITRAUM_NICHT_IN_WJ => "Der Zeitraum liegt nicht in einem Wirtschaftsjahr.";
        internal static string MSG_AUSWERTUNG_NEULADEN => "Die Einstellungen wurden geändert. Soll die Auswertung neu geladen werden?";

        internal static string MSG_QST_BUCHUNGSPERIODE_ANPASSEN => "Soll die Buchungsperiode der Bewegung an die Periode der Buchung angepasst werden?";
        internal static string MSG_QST_VERKNUEPFEN_BUCHUNG_BEREITS_VERKNUEPFT => "Die Buchung ist bereits mit einer Bewegung verknüpft. Soll sie trotzdem verknüpft werden?";
        /// <summary>
        /// Composite-format texts: used with string.Format, they need as many arguments as their
        /// highest placeholder index plus one (here four), or a FormatException is thrown.
        /// </summary>
        internal static string MSG_QST_VERKNUEPFEN_DIFF_BETRAEGE => "Der Betrag der {0} ({1}) weicht vom Betrag der {2} ({3}) ab. Sollen beide trotzdem verknüpft werden?";
        internal static string MSG_QST_VERKNUEPFEN_DIFF_DATUM => "Das Datum der {0} ({1}) weicht vom Datum der {2} ({3}) ab. Sollen beide trotzdem verknüpft werden?";
        /// <summary>
        /// This one needs six arguments, {0} to {5}.
        /// </summary>
        internal static string MSG_QST_VERKNUEPFEN_DIFF_LEISTUNGS_DATUM => "{0} der {1} ({2}) weicht vom {3} der {4} ({5}) ab. Sollen beide trotzdem verknüpft werden?";
        internal static string MSG_QST_VERKNUEPFUNG_AUFHEBEN => "Soll die Verknüpfung der Bewegung mit der Buchung aufgehoben werden?";
    }
}
