using System;
using System.Collections.Generic;

namespace WeldeVia.Definitions
{
    /// <summary>
    /// Repräsentiert zugeordnete Mandantendaten.
    /// </summary>
    public interface IMandantenDaten : IDisposable
    {
        /// <summary>
        /// Liefert das IKontakt-Interface zum Kontakttyp
        /// </summary>
        /// <param name="kontaktType">die IKontakt.KontaktType</param>
        /// <returns>Erfolg = IKontakt, Misserfolg = null</returns>
        IKontakt GetKontaktInterface(Enums.KontaktType kontaktType);

        /// <summary>
        /// Liefert die Standorte.
        /// </summary>
        /// <returns>Erfolg = IKontakt-Liste, Misserfolg = null</returns>
        List<IKontakt> GetStandorte();

        /// <summary>
        /// Liefert die sonstigen Adressen des Mandanten.
        /// </summary>
        /// <returns>Erfolg = IKontakt-Liste, Misserfolg = null</returns>
        List<IKontakt> GetSonstigeAdressen();

        /// <summary>
        /// Liefert die kinder des Mandanten.
        /// </summary>
        /// <returns>Erfolg = IKind-Liste, Misserfolg = null</returns>
        List<IKind> GetKinder();

        /// <summary>
        /// Start of the mandate; null when not set.
        /// </summary>
        System.Nullable<DateTime> MandatBeginn { get; }
        /// <summary>
        /// End of the mandate; null when not set, e.g. a running mandate.
        /// </summary>
        System.Nullable<DateTime> MandatEnde { get; }

        /// <summary>
        /// Liefert oder setzt die Rechtsform.
        /// </summary>
        Enums.Rechtsform Rechtsform { get; set; }

        /// <summary>
        /// Liefert die Bezeichnung der Rechtsform.
        /// </summary>
        string RechtsformBezeichnung { get; }

        /// <summary>
        /// Liefert oder setzt die USt-IdNr.
        /// </summary>
        string UmsatzsteuerIdentnummer { get; set; }

        /// <summary>
        /// Liefert die Unternehmensart.
        /// </summary>
        string UnternehmensArt { get; }

        /// <summary>
        /// Liefert die SteuernummerFinanzamt-Collection.
        /// </summary>
        List<SteuernummerFinanzamt> SteuernummerFinanzamtListe { get; }

        /// <summary>
        /// Liefert die Bankverbindung-Collection.
        /// </summary>
        List<Bankverbindung> Bankverbindungen { get; }

        /// <summary>
        /// Liefert die Gesellschafter-Collection.
        /// </summary>
        List<Gesellschafter> GesellschafterListe { get; }

        /// <summary>
        /// Liefert die Gesellschafter-Collection (für einen eintrittsbezogenen Zeitraum).
        /// </summary>
        List<Gesellschafter> GetGesellschafterListe(DateTime dateBegin, DateTime dateEnd);

        /// <summary>
        /// Liefert die Branche
        /// </summary>
        bool GetBranche(out string key, out string bezeichnung);

        /// <summary>
        /// Typ des Mandanten
        /// </summary>
        Enums.MandantenType MandantTyp { get; }

        /// <summary>
        /// Profession of the client, read-only.
        /// </summary>
        string Profession { get; }

    }
}
