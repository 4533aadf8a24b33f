using System;
using System.Collections.Generic;

namespace WeldeVia.Definitions
{
    /// <summary>
    /// Repräsentiert die Objekte eines Mandanten.
    /// </summary>
    public interface IMandant : IDisposable
    {
        /// <summary>
        /// Die Mandanten-Nr.
        /// </summary>
        uint MandantNr { get; }

        /// <summary>
        /// Die Kurzbezeichnung des Mandanten z.B. Abkürzung.
        /// </summary>
        /// <returns>die Kurzbezeichnung</returns>
        string GetKurzbezeichnung();

        /// <summary>
        /// Liefert den Würfel zum Mandanten.
        /// </summary>
        /// <returns>Erfolg = IWuerfel, Misserfolg = null</returns>
        IWuerfel GetWuerfel();

        /// <summary>
        /// Die Id des Mandanten
        /// </summary>
        int MandantId { get; }



        /// <summary>
        /// Die Mandantendaten in eine Klasse kapseln, um mit dieser statt einer Factory weiter zu arbeiten.
        /// </summary>
        /// <returns>IMandantenDaten, oder null im Fehlerfall</returns>
        IMandantenDaten GetMandantenInterface(DateTime? dateTime = null);

        /// <summary>
        /// Holt die Auswertungskreise des Mandanten
        /// </summary>
        /// <returns>Liste der Auswertungskreise</returns>
        List<Auswertungskreis> LoadAuswertungskreise();

        /// <summary>
        /// Holt den für den angebenen Zeitpunkt gültigen Auswertungskreis der Steuerbilanz.
        /// </summary>
        /// <param name="dateTime">Gültigkeitszeitpunkt</param>
        /// <returns>Auswertungskreis</returns>
        Auswertungskreis GetAuswertungskreisSteuerbilanz(DateTime dateTime);

        /// <summary>
        /// Holt den für den angebenen Zeitpunkt gültigen Auswertungskreis der Handelsbilanz.
        /// </summary>
        /// <param name="dateTime">Gültigkeitszeitpunkt</param>
        /// <returns>Auswertungskreis</returns>
        Auswertungskreis GetAuswertungskreisHandelsbilanz(DateTime dateTime);

        /// <summary>
        /// Holt die gültigen Buchungskreise des Mandanten zum angebenen Datum
        /// </summary>
        /// <param name="dateTime">Gültigkeitszeitpunkt</param>
        /// <returns>Liste der Buchungskreise</returns>
        List<Buchungskreis> LoadBuchungskreise(DateTime dateTime);

        /// <summary>
        /// Liefert das Projekt zum angegebenen Projektkürzel und Jahr zurück.
        /// </summary>
        /// <param name="projekt">das Projektkürzel</param>
        /// <param name="veranlagungsjahr">der Veranlagungszeitraum</param>
        /// <returns>Erfolg = IProject, Misserfolg = null,</returns>
        IProject GetProject(ProjektSachgebiet projekt, int veranlagungsjahr);

        /// <summary>
        /// Ist der Mandant eine Kanzlei?
        /// </summary>
        /// <returns>true = Kanzlei, false = Mandant</returns>
        bool IsKanzlei();

        /// <summary>
        /// Fordert ein Container an, welcher der Interfacebeschreibung IDbDataContainer entspricht. Der jeweilige Typ ist über den Aufrufparameter einstellbar.
        /// </summary>
        /// <param name="type">der Typ des Containers</param>
        /// <returns>Erfolg = IDbDataContainer, Misserfolg = null</returns>
        IDbDataContainer GetDataContainer(EnumDbDataType type);

        /// <summary>
        /// Den Hauptansprechpartner den Mandanten ermitteln.
        /// </summary>
        /// <returns>Mitarbeiter, oder null im Fehlerfall</returns>
        Mitarbeiter GetHauptAnsprechpartner();

        /// <summary>
        /// Die Id des Ansprechpartners des Mandanten und Projekts ermitteln.
        /// </summary>
        /// <param name="projekt">das Projekt</param>
        /// <param name="KanzleiNr">Nr der Kanzlei</param>
        /// <param name="MitarbeiterNr">Nr des Mitarbeiters</param>
        int GetAnsprechpartnerIds(ProjektSachgebiet projekt, ref UInt64 KanzleiNr, ref Int64 MitarbeiterNr);

        /// <summary>
        /// The client group the client belongs to.
        /// </summary>
        MandantenGruppe GetMandantenGruppe();

        /// <summary>
        /// Customer account; nullable, as the account may be absent.
        /// </summary>
        UInt32? Kundenkonto();

        /// <summary>
        /// Null when the client has no ID for this purpose yet; see GenerateSDNMandantId.
        /// </summary>
        Guid? GetSDNMandantId();

        /// <summary>
        /// Creates the client's ID and reports success as a bool.
        /// </summary>
        bool GenerateSDNMandantId();

        /// <summary>
        /// Portal organization of the client; nullable.
        /// </summary>
        Guid? GetPortalOrganizationId();

        /// <summary>
        /// Class code of the client, returned as a string.
        /// </summary>
        string GetAbcKlasse();

        /// <summary>
        /// The client's status in the portal.
        /// </summary>
        Enums.MandantenPortalStatus GetPortalStatus();
    }
}
