using System;
using System.Collections.Generic;

namespace WeldeVia.Definitions
{
    /// <summary>
    /// Container für einen einzelnen Auftrag.
    /// </summary>
    public interface IAuftrag : IDisposable 
    {
        /// <summary>
        /// Liefert die Auftrags-ID.
        /// </summary> 
        string Id{ get; }

        /// <summary>
        /// Auftragsname.
        /// </summary>
        string Auftragsname{ get; set; }
        
        /// <summary>
        /// Status des Auftrags.
        /// </summary>
        Enums.AuftragStatus Status{ get; set; }
        
        /// <summary>
        /// Auftraggeber.
        /// </summary>
        string Auftraggeber { get; set; }
        
        /// <summary>
        /// Termin, zu dem der Auftrag fertiggestellt oder versendet werden soll.
        /// </summary>
        DateTime Termin { get; set; }
        
        /// <summary>
        /// Veranlagungszeitraum, für den der Auftrag erstellt wird.
        /// </summary>
        Enums.AuftragsZeitraum Zeitraum{ get; }

        /// <summary>
        /// Datum des Auftrags
        /// </summary>
        DateTime AuftragDatum{ get; set; }
        
        /// <summary>
        /// Datum der Versendung des Auftrags.
        /// </summary>
        DateTime? DatenuebermittlungDatum{ get; set; }

        /// <summary>
        /// Mandantkürzel
        /// </summary>
        string MandantKurz{ get; set; }

        /// <summary>
        /// Enthält die einzelnen Inhalte des Containers, z.B. Nutzdaten.
        /// Welche Werte enthalten sind, hängt von der Handling-Option ab.
        /// </summary>
        IDictionary<uint, string> DataString { get; set; }


        /// <summary>
        /// Read-only numeric contents of the order, keyed like DataString.
        /// </summary>
        IDictionary<uint, double> DataDouble { get; }

        /// <summary>
        /// Enthält die einzelnen Inhalte des Containers, z.B. Nutzdaten.
        /// Welche Werte enthalten sind, hängt von der Handling-Option ab.
        /// </summary>
        IDictionary<uint, Tuple<Byte[], Byte[]>> VerarbAuftragData {  get; set; }

        /// <summary>
        /// Die Auftragsform ist abhängig vom sogenannten Handling und bestimmt den Typ der Übertragung.
        /// </summary>
        uint AuftragForm { get; }

        /// <summary>
        /// Die Nummer des Mandanten.
        /// </summary>
        uint MandantNr{ get; }

        /// <summary>
        /// Das Projekt.
        /// </summary>
        ProjektSachgebiet Projekt{ get; }


        /// <summary>
        /// Kann verwendet werden, um Binärdaten zu importieren
        /// </summary>
        Byte[] AuftragDat { get; set; }

        /// <summary>
        /// Liest die aktuellen Daten aus der Datenbank.
        /// </summary>
        void Refresh();
    }
}
