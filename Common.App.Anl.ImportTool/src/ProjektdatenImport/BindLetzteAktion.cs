using System;

namespace Common.App.Anl.ImportTool.ProjektdatenImport
{
    /// <summary>
    /// Eine Zeile aus AnlProt.csv für den Abschnitt "Letzte Aktionen" der Checkliste:
    /// wann (Datum, Uhrzeit des Beginns), was und von wem.
    /// </summary>
    public class BindLetzteAktion
    {
        public BindLetzteAktion(DateTime start, DateTime ende, string aktion, string benutzer)
        {
            Start = start;
            Ende = ende;
            Aktion = aktion;
            Benutzer = benutzer;
        }

        public DateTime Start { get; }

        public DateTime Ende { get; }

        public DateTime Datum => Start.Date;

        /// <summary>
        /// Beginn der Aktion; der Bericht zeigt davon nur die Uhrzeit ({0:HH:mm}).
        /// </summary>
        public DateTime Uhrzeit => Start;

        public string Aktion { get; }

        public string Benutzer { get; }
    }
}
