using System;
using System.Collections.Generic;

namespace WeldeVia.Definitions
{
    /// <summary>
    /// Input for writing one change-log entry; the defaults are Info action and type with empty
    /// strings.
    /// </summary>
    public class ChangeLogEntryCreateParam
    {
        /// <summary>
        /// Der Namespace des zu dokumentierenden Mandanten
        /// </summary>
        public uint PrjId { get; set; }

        /// <summary>
        /// Die Periode, zu welcher die DatenBank geöffnet ist
        /// </summary>
        public DateTime Period { get; set; }

        /// <summary>
        /// Genau auswertungskreisnummer.buchungskreisnummer.mandantnummer muss angegeben sein auch wenn einige Felder leer sind
        /// </summary>
        public uint ClientNr { get; set; }
        public ChangeLogEntryAction ActionNr { get; set; }
        public ChangeLogEntryType TypeNr { get; set; }
        public string LogMessage { get; set; }
        /// <summary>
        /// Initialized empty by the constructor, so adding needs no null check unless it is
        /// replaced.
        /// </summary>
        public Dictionary<ChangeLogEntryParam, string> Params { get; set; }
        public string ExtendedData { get; set; }
        public string KeyNode1 { get; set; }
        public string KeyNode2 { get; set; }
        public string KeyNode3 { get; set; }
        public string KeyNode4 { get; set; }

        public ChangeLogEntryCreateParam()
        {
            PrjId = 0;
            Period = DateTime.MinValue;
            ClientNr = 0;
            ActionNr = ChangeLogEntryAction.Info;
            TypeNr = ChangeLogEntryType.Info;
            LogMessage = "";
            Params = new Dictionary<ChangeLogEntryParam, string>();
            ExtendedData = "";
            KeyNode1 = "";
            KeyNode2 = "";
            KeyNode3 = "";
            KeyNode4 = "";
        }
    }

    /// <summary>
    /// Beschreibt die Suchkriterien für einen ChangeLog-Eintrags-Filter
    /// </summary>
    public class ChangeLogEntrySearchCriteria
    {
        /// <summary>
        /// Zusätzlich wird genau das Element gesucht. Ohne Projektnummer erfolgt bei Suche keine Abfrage nach diesem Element
        /// </summary>
        public uint PrjId { get; set; }

        /// <summary>
        /// Zusätzlich wird genau das Element gesucht. Ohne Datum erfolgt bei Suche keine Abfrage nach diesem Element
        /// </summary>
        public DateTime Period { get; set; }

        /// <summary>
        /// Zusätzlich wird genau das Element gesucht. Ohne Mandant erfolgt bei Suche keine Abfrage nach diesem Element
        /// </summary>
        public uint ClientNr { get; set; }

        /// <summary>
        /// Zusätzlich wird genau das Element gesucht.
        /// </summary>
        public string WinUsername { get; set; }

        /// <summary>
        /// Zusätzlich wird genau das Element gesucht.
        /// </summary>
        public string BbsUsername { get; set; }

        /// <summary>
        /// Zusätzlich wird genau das Element gesucht. None, oder "" erfolgt bei Suche keine Abfrage nach diesem Element
        /// </summary>
        public ChangeLogEntryAction ActionNr { get; set; }

        /// <summary>
        /// Zusätzlich wird genau das Element gesucht. None, oder "" erfolgt bei Suche keine Abfrage nach diesem Element
        /// </summary>
        public ChangeLogEntryType TypeNr { get; set; }

        /// <summary>
        /// Kleiner⁄Gleiches Date wird gesucht. Nanosekunden (3. Nachkommastelle) werden dabei nicht berücksichtigt. 
        /// </summary>
        public DateTime MessageDate { get; set; }
        

        /// <summary>
        /// Bestimmt den Endzeitpunkt in der Datenbank. Wird der Zeitpunkt nicht angegeben, gibt es einen Zeitraum von MessageDate.
        /// </summary>
        public DateTime EndMessageDate { get; set; }

        /// <summary>
        /// Ein Pattern, zB.: "Call*". Beachte, dass in der Tabelle einzelne Einträge 200 Zeichen lang werden können, so dass die Suche mit diesem Pattern sehr teuer ist
        /// </summary>
        public string LogMessage { get; set; }

        /// <summary>
        /// Ein Pattern, zB.: "Call*". Beachte: Primärschlüssel bzw. PK-Verzeichnis
        /// </summary>
        public string KeyNode1 { get; set; }

        /// <summary>
        /// Ein Pattern, zB.: "Call*". Beachte: Primärschlüssel bzw. PK-Verzeichnis
        /// </summary>
        public string KeyNode2 { get; set; }

        /// <summary>
        /// Ein Pattern, zB.: "Call*". Beachte: Primärschlüssel bzw. PK-Verzeichnis
        /// </summary>
        public string KeyNode3 { get; set; }

        /// <summary>
        /// Ein Pattern, zB.: "Call*". Beachte: Primärschlüssel bzw. PK-Verzeichnis
        /// </summary>
        public string KeyNode4 { get; set; }

        public SortBy Sort { get; set; }

        public enum SortBy
        {
            MessageDateAsc,
            MessageDateDesc
        }

        /// <summary>
        /// Defaults of zero, MinValue, None and empty strings mean each criterion is left out of
        /// the search; results are sorted newest first.
        /// </summary>
        public ChangeLogEntrySearchCriteria()
        {
            PrjId = 0;
            Period = DateTime.MinValue;
            ClientNr = 0;
            WinUsername = "";
            BbsUsername = "";
            ActionNr = ChangeLogEntryAction.None;
            TypeNr = ChangeLogEntryType.None;
            MessageDate = DateTime.MinValue;
            EndMessageDate = DateTime.MinValue;
            LogMessage = "";
            KeyNode1 = "";
            KeyNode2 = "";
            KeyNode3 = "";
            KeyNode4 = "";
            Sort = SortBy.MessageDateDesc;
        }
    }

    /// <summary>
    /// Beschreibt die Suchkriterien für das Löschen von ChangeLog-Einträgen
    /// </summary>
    public class ChangeLogEntryDeleteCriteria
    {

        /// <summary>
        /// Zusätzlich wird genau das Element gesucht. Ohne Projektnummer erfolgt bei Suche keine Abfrage nach diesem Element
        /// </summary>
        public uint PrjId { get; set; }

        /// <summary>
        /// Kleiner⁄Gleiches Date wird gelöscht. Nanosekunden (3. Nachkommastelle) werden dabei nicht berücksichtigt. 
        /// </summary>
        public DateTime MessageDate { get; set; }

        /// <summary>
        /// Bestimmt den Endzeitpunkt in der Datenbank. Wird der Zeitpunkt nicht angegeben, gibt es einen Zeitraum von MessageDate.
        /// </summary>
        public DateTime EndMessageDate { get; set; }

        public ChangeLogEntryDeleteCriteria()
        {
            PrjId = 0;
            MessageDate = DateTime.MinValue;
            EndMessageDate = DateTime.MinValue;            
        }
    }
}
