using System;
using System.Collections.Generic;

namespace WeldeVia.Definitions.Anl
{
    /// <summary>
    /// EAnlage-InventurVerwaltung
    /// </summary>
    public interface IAnlInventurVerwaltung : IEnumerable<IAnlInventur>
    {
        /// <summary>
        /// Setzt die Sperre der Inventurverwaltung
        /// </summary>
        /// <returns>true, falls Sperre gesetzt werden konnte</returns>
        bool LockInventurVerwaltung();

        /// <summary>
        /// Gibt die Sperre der Inventurverwaltung wieder frei
        /// </summary>
        /// <returns>true, falls Entsperrung erfolgreich</returns>
        bool UnLockInventurVerwaltung();

        /// <summary>
        /// Stellt zur Verfügung, ob die Inventurverwaltung gesperrt ist.
        /// </summary>
        /// <returns>true, falls gesperrt</returns>
        bool IsVerwaltungLocked();

        /// <summary>
        /// Ermittelt die Standard-Inventur
        /// </summary>
        IAnlInventur DefaultInventur { get; }

        /// <summary>
        /// CreateInventur - Neuanlegen einer Inventur.
        /// </summary>
        /// <param name="inventur"></param>
        /// <returns></returns>
        int CreateInventur(out IAnlInventur inventur);

        /// <summary>
        /// Sucht die gewünschte Inventur über die eindeutige Identifikation
        /// </summary>
        /// <returns></returns>
        IAnlInventur Find(ulong inventurId);

        /// <summary>
        /// Sucht die gewünschte Inventur über die uuid des Portals
        /// </summary>
        /// <returns></returns>
        IAnlInventur FindByAppUUID(string uuid);

        /// <summary>
        /// Die Funktion liefert Datum bzw. Uhrzeit des letzten Portal-Uploads
        /// </summary>
        /// <param name="fileMode">Ruft das Datum des letzen File-Uploads oder direkten Datenbank Uploads ab</param>
        /// <returns>Datum bzw. Uhrzeit des letzten Uploads</returns>
        DateTime? GetLastPortalUploadDate(bool fileMode);

        /// <summary>
        /// Das Datum/Uhrzeit des letzten Inventardatenexports wird gesetzt.
        /// </summary>
        /// <param name="dateTime"></param>
        /// <returns></returns>
        int SetLastInventarDatenExportDate(DateTime dateTime);

        /// <summary>
        /// Ausführung des Portal-Uploads
        /// </summary>
        /// <returns></returns>
        bool DoPortalUpload();
    }
}
