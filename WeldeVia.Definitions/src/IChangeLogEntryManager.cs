using System;
using System.Collections.Generic;

namespace WeldeVia.Definitions
{
    /// <summary>
    /// Das Interface beschreibt den Zugriff auf die Protokoll Daten (ChangeLog).
    /// </summary>
    public interface IChangeLogEntryManager: IDisposable
    {
        /// <summary>
        /// Holt aus der Datenbank die Einträge, für die in den Suchkriterien alles zutrifft.
        /// </summary>
        /// <param name="criteria">die Suchkriterien</param>
        /// <returns>Liste mit gefundenen Einträgen</returns>
        IList<IChangeLogEntry> GetEntries(ChangeLogEntrySearchCriteria criteria);

        /// <summary>
        /// Speichert den Eintrag in der Datenbank.
        /// </summary>
        /// <param name="newEntry">der zu speichernde Eintrag</param>
        void CreateEntry(ChangeLogEntryCreateParam newEntry);

        /// <summary>
        /// Löscht aus der Datenbank die Einträge, für die in den Kriterien alles zutrifft.
        /// </summary>
        /// <param name="deleteCriteria">die Kriterien</param>
        /// <param name="progressGuid">die GUID der Progress-Ansicht</param>
        string DeleteEntries(ChangeLogEntryDeleteCriteria deleteCriteria, string progressGuid);


        /// <summary>
        /// Prüft, ob es Einträge zum Löschen gibt.
        /// </summary>
        /// <param name="deleteCriteria">die Kriterien</param>
        bool HasExpiredEntries(ChangeLogEntryDeleteCriteria deleteCriteria);
        
        /// <summary>
        /// Anzahl der zu löschenden Einträge
        /// </summary>
        /// <param name="deleteCriteria">die Kriterien</param>
        int GetEntriesToDeleteCount(ChangeLogEntryDeleteCriteria deleteCriteria);

        /// <summary>
        /// Bricht eine laufende Aktion ab.
        /// </summary>
        void CancelAction();
    }
}
