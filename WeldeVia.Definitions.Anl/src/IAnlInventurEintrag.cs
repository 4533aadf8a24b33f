using System;

namespace WeldeVia.Definitions.Anl
{
    /// <summary>
    /// EAnlage-InventurEintrag
    /// </summary>
    public interface IAnlInventurEintrag
    {
        /// <summary>
        /// Gibt den Key des Eintrags wieder
        /// </summary>
        /// <returns></returns>
        ulong GetEintragKey();

        /// <summary>
        /// Setzt den Eintrag-Key
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        int SetEintragKey(ulong key);

        /// <summary>
        /// Gibt den zugeordneten Wirtschaftguts-Id zurück
        /// </summary>
        /// <returns></returns>
        ulong GetZugeordnetesWgId();

        /// <summary>
        /// Zuordnung eines Wirtschaftsguts
        /// </summary>
        /// <param name="wg"></param>
        /// <returns></returns>
        int SetZugeordnetesWg(IWirtschaftsgut wg);

        /// <summary>
        /// Gibt den Prüfungsstatus zurück
        /// </summary>
        /// <returns></returns>
        bool IsGeprueft();

        /// <summary>
        /// Setzt Prüfung
        /// </summary>
        /// <param name="geprueft"></param>
        /// <returns></returns>
        int SetGeprueft(bool geprueft);

        /// <summary>
        /// Gibt Inventarnummer zurück
        /// </summary>
        /// <returns></returns>
        string GetInventarnummer();

        /// <summary>
        /// Setzt Inventarnummer
        /// </summary>
        /// <param name="inventarNummer"></param>
        /// <returns></returns>
        int SetInventarnummer(string inventarNummer);

        /// <summary>
        /// Gibt Standortnummer zurück
        /// </summary>
        /// <returns></returns>
        ulong GetStandortnummer();

        /// <summary>
        /// Setzt Standortnummer
        /// </summary>
        /// <param name="nummer"></param>
        /// <returns></returns>
        int SetStandortnummer(UInt64 nummer);

        /// <summary>
        /// Gibt Menge zurück
        /// </summary>
        /// <returns></returns>
        Int32 GetMenge();

        /// <summary>
        /// Setzt die Menge
        /// </summary>
        /// <param name="menge"></param>
        /// <returns></returns>
        int SetMenge(Int32 menge);

        /// <summary>
        /// Gibt Status zurück
        /// </summary>
        /// <returns></returns>
        InventurEintragStatusEnum GetStatus();

        /// <summary>
        /// Setzt Status
        /// </summary>
        /// <param name="status"></param>
        /// <returns></returns>
        int SetStatus(InventurEintragStatusEnum status);

        /// <summary>
        /// Gibt vorhandenen Kommentar zurück
        /// </summary>
        /// <returns></returns>
        string GetKommentar();

        /// <summary>
        /// Setzt Kommentar
        /// </summary>
        /// <param name="kommentar"></param>
        /// <returns></returns>
        int SetKommentar(string kommentar);

        /// <summary>
        /// Gibt erfasst-Datum zurück
        /// </summary>
        /// <returns></returns>
        DateTime GetDatumErfasst();

        /// <summary>
        /// Setzt erfasst-Datum
        /// </summary>
        /// <param name="erfasst"></param>
        /// <returns></returns>
        int SetDatumErfasst(DateTime erfasst);

        /// <summary>
        /// Gibt Fibukonto zurück
        /// </summary>
        /// <returns></returns>
        ulong GetFibukonto();

        /// <summary>
        /// Setzt Fibukonto
        /// </summary>
        /// <param name="konto"></param>
        /// <returns></returns>
        int SetFibukonto(UInt64 konto);

        /// <summary>
        /// Gibt Anlagennummer zurück
        /// </summary>
        /// <returns></returns>
        ulong GetAnlagennummer();

        /// <summary>
        /// Setzt Anlagennummer
        /// </summary>
        /// <param name="nummer"></param>
        /// <returns></returns>
        int SetAnlagennummer(UInt64 nummer);

        /// <summary>
        /// Gibt Zusatznummer zurück
        /// </summary>
        /// <returns></returns>
        ulong GetZusatznummer();

        /// <summary>
        /// Setzt Zusatznummer
        /// </summary>
        /// <param name="nummer"></param>
        /// <returns></returns>
        int SetZusatznummer(UInt64 nummer);
    }
}
