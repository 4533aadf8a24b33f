using System;
using System.Collections.Generic;

namespace WeldeVia.Definitions
{
    /// <summary>
    /// Container für einen Satz Aufträge.
    /// </summary>
    public interface IAuftragContainer : IDisposable
    {
        /// <summary>
        /// Erstellt einen neuen Auftrag zu einem bestimmten Mandanten.
        /// </summary>
        /// <param name="projekt">das Projekt</param>
		/// <param name="auftragForm">Das Handling/Formular</param>
        /// <param name="mandantNr">die Nummer des Mandanten</param>
        /// <param name="jahr">das Jahr</param>
        /// <returns>Erfolg = IAuftrag sonst null</returns>
		IAuftrag AddNewAuftrag(ProjektSachgebiet projekt, int auftragForm, int mandantNr, int jahr);

        /// <summary>
        /// Löscht einen Auftrag.
        /// </summary>
        /// <param name="auftrag">das IAuftrag</param>
        /// <returns>Erfolg = 0</returns>
        int DeleteAuftrag(IAuftrag auftrag);

        /// <summary>
        /// Speichert einen Auftrag.
        /// </summary>
        /// <param name="auftrag">der IAuftrag</param>
        /// <returns>Erfolg = 0</returns>
		int SaveAuftrag(IAuftrag auftrag);

        /// <summary>
        /// Liest alle Aufträge, die den übergebenen Variablen entsprechen.
        /// </summary>
        /// <param name="variablen">Schlüssel-Wert-Paare.</param>
        /// <returns>die IAuftrag-Liste</returns>
        IList<IAuftrag> GetAuftraege(IDictionary<string, string> variablen);

        /// <summary>
        /// Liest alle Aufträge, die den übergebenen Variablen entsprechen.
        /// </summary>
        /// <param name="variablen">Schlüssel-Wert-Paare.</param>
        /// <returns>die IAuftrag-Liste</returns>
        IList<IAuftrag> GetAuftraege(IList<KeyValuePair<string, string>> variablen);

        /// <summary>
        /// Liefert die Anzahl aller Aufträge in der Datenbank.
        /// </summary>
        /// <returns>die Anzahl</returns>
        uint GetCount();
    }
}
