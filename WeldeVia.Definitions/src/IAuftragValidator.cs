using System;
using System.Collections.Generic;

namespace WeldeVia.Definitions
{
    /// <summary>
    /// Beschreibt eine Schnittstelle, welche Prüffunktionen für Aufträge beinhaltet.
    /// </summary>
    public interface IAuftragValidator
    {
        /// <summary>
        /// Prüft einen Elster-Auftrag.
        /// </summary>
        /// <param name="auftrag">die IAuftrag-Interfaces</param>
        /// <param name="errorList">eine Liste einzelner Fehler</param>
        /// <param name="showPreview">Übertragung anzeigen, sonst Prüfung</param>
        int ValidateElsterAuftrag(IAuftrag auftrag, IList<Tuple<int, int, string>> errorList, bool showPreview);

        /// <summary>
        /// Ist eine Hilfsfunktion um die Bundessteuernummer zusammenzusetzen.
        /// </summary>
        /// <param name="sFinanzamtsNr">FA-Nr irgendwie formatiert</param>
        /// <param name="steuernummer">die Steuernummer ohne sonstige Zeichen</param>
        /// <returns>Ergebnis</returns>
        string BuildBundesSteuernummer(string sFinanzamtsNr, string steuernummer);


        /// <summary>
        /// Speichert einen Auftrag zu einem Einspruch.
        /// </summary>
        /// <param name="auftrag">die IAuftrag-Interfaces</param>
        /// <param name="einspruch">der Einspruch, dem der Auftrag zugeordnet wird</param>
        int SaveAuftrag(IAuftrag auftrag, IeEinspruch einspruch);
    }
}
