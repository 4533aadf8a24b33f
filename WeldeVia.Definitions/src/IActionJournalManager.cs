using System;

namespace WeldeVia.Definitions
{
    /// <summary>
    /// Dieses Interface repräsentiert den Manager für das Aktionsjournal.
    /// Es beinhaltet Methoden zur Steuerung und Abfrage desselbigen.
    /// </summary>
    public interface IActionJournalManager : IDisposable
    {
        // --- Steuerungsmethoden
        /// <summary>
        /// Prüft, ob das Aktionsjournal für ein gegebenes Objekt und Thema aktiv ist.
        /// </summary>
        /// <param name="topic">die gewünschte Syncronisierung</param>
        /// <param name="objectType">das gewünschte Objekt</param>
        /// <returns>ja = aktiv, nein = nicht aktiv</returns>
        Boolean IsActionJournalActive(SynchronizationTopic topic, ActionJournalCriteria.ObjectType objectType);

        // --- Synchronisierungsmethoden
        /// <summary>
        /// Ermittle den Status einer Synchronisation für Beginn und Ende.
        /// </summary>
        /// <param name="topic">die gewünschte Syncronisierung</param>
        /// <param name="objectType">das gewünschte Objekt</param>
        /// <param name="oldFromDate">Zeitangabe für Start der Synchronisation (wird gefüllt)</param>
        /// <param name="oldToDate">Zeitangabe für Ende der Synchronisation (wird gefüllt)</param>
        /// <param name="timeStamp">Zeitpunkt des letzten Eintrags (wird gefüllt)</param>
        /// <param name="timeStampNanoSeconds">Nanosekunden des letzten Eintrags (wird gefüllt)</param>
        int GetLastSyncStatus(SynchronizationTopic topic, ActionJournalCriteria.ObjectType objectType, out DateTime oldFromDate, out DateTime oldToDate, out DateTime timeStamp, out int timeStampNanoSeconds);

        /// <summary>
        /// Setzt die Zeitangaben.  Der Datenbestand der synchronisierten Werte muss bereits geschrieben sein!
        /// </summary>
        /// <param name="topic">die gewünschte Syncronisierung</param>
        /// <param name="variante">Synchronisierungs-Art</param>
        /// <param name="objectType">das gewünschte Objekt</param>
        /// <param name="fromDate">Zeitangabe für Beginn der Synchronisation</param>
        /// <param name="toDate">Zeitangabe für Ende der Synchronisation</param>
        /// <param name="timeStamp">Zeitpunkt des letzten Eintrags</param>
        /// <param name="timeStampNanoSeconds">Nanosekunden des letzten Eintrags</param>
        int SetSyncStatus(SynchronizationTopic topic, SynchronizationVariant variante, ActionJournalCriteria.ObjectType objectType, DateTime fromDate, DateTime toDate, DateTime timeStamp, int timeStampNanoSeconds);

        /// <summary>
        /// Sperren zur Synchronisation.
        /// </summary>
        /// <param name="topic">die gewünschte Syncronisierung</param>
        /// <returns>0 = Erfolg</returns>
        int LockForSynchronization(SynchronizationTopic topic);

        /// <summary>
        /// Entsperren zur Synchronisation.
        /// </summary>
        /// <param name="topic">die gewünschte Syncronisierung</param>
        /// <returns>0 = Erfolg</returns>
        int UnlockForSynchronization(SynchronizationTopic topic);

        /// <summary>
        /// Prüfen, ob ein Synchronization-Thema gesperrt ist.
        /// </summary>
        /// <param name="topic">die gewünschte Syncronisierung</param>
        /// <returns>ja = ist gesperrt, nein = ist nicht gesperrt</returns>
        bool IsLockedForSynchronization(SynchronizationTopic topic);

        /// <summary>
        /// Finalisierung der Synchronisation beginnen.
        /// </summary>
        /// <returns>0 = Erfolg</returns>
        int BeginFinalizeSynchronization();

        /// <summary>
        /// Abbruch der Finalisierung der Synchronisation.
        /// </summary>
        /// <returns>0 = Erfolg</returns>
        int AbortFinalizeSynchronization();

        /// <summary>
        /// Commit der Finalisierung der Synchronisation.
        /// </summary>
        /// <returns>0 = Erfolg</returns>
        int CommitFinalizeSynchronization();

        /// <summary>
        /// Löschen von Aktionsjournaleinträgen, die bereits synchronisiert wurden.
        /// ACHTUNG - Die Methode BeginFinalizeSynchronization muss abgeschlossen sein!
        /// </summary>
        /// <param name="topic">die gewünschte Syncronisierung</param>
        /// <param name="objectType">das gewünschte Objekt</param>
        /// <returns>0 = Erfolg</returns>
        int DeleteSynchronizedActionJournalEntries(SynchronizationTopic topic, ActionJournalCriteria.ObjectType objectType);

    };
}
