using System;
using System.Collections.Generic;

namespace WeldeVia.Definitions.Anl
{
    /// <summary>
    /// EAnlage-Inventur
    /// </summary>
    public interface IAnlInventur : IEnumerable<IAnlInventurEintrag>
    {
        /// <summary>
        /// Rückgabe der eindeutigen ID
        /// </summary>
        /// <returns></returns>
        ulong GetID();

        /// <summary>
        /// Setzen der UUID aus der Portal-App als fremd-Key
        /// </summary>
        /// <param name="uuid"></param>
        /// <returns></returns>
        int SetUUIDFromApp(string uuid);

        /// <summary>
        /// Gibt die UUID aus der Portal-App zurück
        /// </summary>
        /// <returns></returns>
        string GetUUIDFromApp();

        /// <summary>
        /// Setzt die Standortnummer
        /// </summary>
        /// <param name="standortNummer">Neue Nummer des Standortes</param>
        /// <returns></returns>
        int SetStandort(UInt64 standortNummer);

        /// <summary>
        /// Gibt die Standortnummer zurück
        /// </summary>
        /// <returns></returns>
        ulong GetStandort();

        /// <summary>
        /// Bezeichnung ändern
        /// </summary>
        /// <param name="bezeichnung"></param>
        /// <returns></returns>
        int SetBezeichnung(string bezeichnung);

        /// <summary>
        /// Holt Bezeichnung
        /// </summary>
        /// <returns></returns>
        string GetBezeichnung();

        /// <summary>
        /// Setzt Bearbeiter der Inventur
        /// </summary>
        /// <param name="mitarbeiter"></param>
        /// <returns></returns>
        int SetMitarbeiter(string mitarbeiter);

        /// <summary>
        /// Gibt den gesetzten Bearbeiter aus
        /// </summary>
        /// <returns></returns>
        string GetMitarbeiter();

        /// <summary>
        /// Setzt Status der Inventur
        /// </summary>
        /// <param name="status"></param>
        /// <returns></returns>
        int SetStatus(InventurStatusEnum status);

        /// <summary>
        /// Liest Status der Inventur aus
        /// </summary>
        /// <returns></returns>
        InventurStatusEnum GetStatus();

        /// <summary>
        /// Setze Erfassung
        /// </summary>
        /// <param name="datumErfasst"></param>
        /// <returns></returns>
        int SetDatumErfasst(DateTime datumErfasst);

        /// <summary>
        /// Erhalte Erfassung
        /// </summary>
        /// <returns></returns>
        DateTime GetDatumErfasst();

        /// <summary>
        /// Anlegen eines leeren Eintrags
        /// </summary> 
        /// <param name="eintrag"></param>
        /// <returns></returns>
        int CreateEintrag(out IAnlInventurEintrag eintrag);

        /// <summary>
        /// Erstelle Wirtschaftsgut ohne Etikett
        /// </summary>
        /// <param name="angelegtesWg"></param>
        /// <returns></returns>
        int CreateWgOhneEtikett(out IAnlInventurWgOhneEtikett angelegtesWg);

        /// <summary>
        /// Gibt eine Liste der Wirtschaftsgüter ohne Etikett zurück
        /// </summary>
        /// <returns></returns>
        IList<IAnlInventurWgOhneEtikett> GetWgListOhneEtikett();

        /// <summary>
        /// Such nach einen Eintrag in der Collection
        /// </summary>        
        /// <param name="fibuKonto"></param>
        /// <param name="anlNummer"></param>
        /// <param name="zusatzNummer"></param>
        /// <returns></returns>
        IAnlInventurEintrag Find(ulong fibuKonto, ulong anlNummer, ulong zusatzNummer);

        /// <summary>
        /// Suche einen Eintrag
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        IAnlInventurEintrag FindByKey(ulong key);

        /// <summary>
        /// Löschung der Inventur
        /// </summary>
        /// <returns></returns>
        int DeleteInventur();

        /// <summary>
        /// Das verschlüsselte Passwort der Inventardateien (in der Standardinventur geführt)
        /// </summary>
        string GetEncryptedInventurFilePassword();

        int SetEncryptedInventurFilePassword(string password);
    }
}
