using System;
using System.Collections.Generic;

namespace WeldeVia.Definitions
{
    /// <summary>
    /// Contract for handlers of incoming portal messages; each message kind gets its own entry
    /// point taking the parsed metadata, the raw application data, the message id and the file
    /// holding the content.
    /// </summary>
    public interface IPortalMessageProcessing : IDisposable
    {
        int ProcessLoginDokument(LoginDokumentMetadaten metadaten, string applicationData, string messageId, string filename);
        int ProcessPortalnachricht(PortalnachrichtMetadaten metadaten, string applicationData, string messageId, string filename);
        int ProcessBelegstapel(BelegstapelMetadaten metadaten, string applicationData, string messageId, string filename);
        int ProcessPortalTermin(PortalTerminMetadaten metadaten, string applicationData, string messageId, string filename);
        int ProcessPortalDaten(PortaldatenMetadaten metadaten, string applicationData, string messageId, string filename);
        /// <summary>
        /// Unlike its neighbours, this one receives the path of the message content file rather
        /// than a plain file name, and reuses the Portaldaten metadata type.
        /// </summary>
        int ProcessKassenbuchReport(PortaldatenMetadaten metadaten, string applicationData, string messageId, string messageContentFilePath);
        int ProcessDategoMessage(DategoMessageMetadaten metadaten, string applicationData, string messageId, string filename);
        int ProcessDategoMessageLohn(DategoMessageLohnMetadaten metadaten, string applicationData, string messageId, string filename);
        int ProcessMarketplaceResponse(MarketplaceResponseMetadaten metadaten, string applicationData, string messageId, string filename);
        /// <summary>
        /// Takes an array of metadata, so one message can carry several user entries to
        /// synchronise.
        /// </summary>
        int ProcessPortalBenutzerSynchronisation(PortalBenutzerSynchonisationMetadaten[] metadaten, string applicationData, string messageId, string filename);
        /// <summary>
        /// Takes a protocol writer and a list of client billing data instead of metadata; nOptions
        /// is passed by ref so the handler can hand flags back to the caller.
        /// </summary>
        int ProcessOneClickAppsFakturaDaten(DateTime dtCreationDate, string filename, System.IO.StreamWriter strmProtocol, List<OneClickFakturaDaten.MandantDaten> lstFakturaDaten, ref Int32 nOptions);
        /// <summary>
        /// Returns a message text to go with the integer results of the Process methods.
        /// </summary>
        string GetErrorMessage();
        /// <summary>
        /// Sets the queue name and message id used by later processing calls.
        /// </summary>
        void SetCurrentMessageInfos(string currentQueueName, string currentMessageId);
        int ProcessOnPremiseRecall(string applicationData, string messageId, string filename);
        int ProcessBuyerInvoicing(DateTime dtCreationDate, string messageId, string filename);
    }
}
#region [Interface IPortalNachricht]


namespace WeldeVia.Definitions
{
    /// <summary>
    /// A stored portal message addressed to a client number, or to the office when IsKanzlei is
    /// set.
    /// </summary>
    public interface IPortalNachricht : IDisposable
    {
        uint MandantNr { get; }
        bool IsKanzlei { get; }
        string Beschreibung { get; }
        string Datei { get; }
        DateTime Empfangen { get; }
        bool IsVerarbeitet { get; }

        /// <summary>
        /// Only the processed flag can be changed through this contract; every other member is
        /// read-only.
        /// </summary>
        void Update(bool isVerarbeitet);
    }
}
#endregion


#region [Interface IPortalNachrichtDaten]

namespace WeldeVia.Definitions
{
    /// <summary>
    /// Adds type, note, reference and people details to a portal message, plus export to disk.
    /// </summary>
    public interface IPortalNachrichtDaten : IPortalNachricht, IDisposable
    {
        string Typ { get; }
        string Notiz { get; }
        string Verweis { get; }
        string Ersteller { get; }
        string Bearbeiter { get; }
        ProjektSachgebiet Sachgebiet { get; }
        string Referenz { get; }
        Guid? Id { get; }

        string ExtractToFileSystem(string basePath);
        void Save(string directory);
    }
}
#endregion


#region [Interface IPortalNachrichtDatenV2]


namespace WeldeVia.Definitions
{
    /// <summary>
    /// Second version of the data message; extends the first one, so callers can test for it and
    /// fall back to IPortalNachrichtDaten.
    /// </summary>
    public interface IPortalNachrichtDatenV2 : IPortalNachrichtDaten, IPortalNachricht, IDisposable
    {
        Guid? SofortmeldungID { get; }
        string UserDataXmlString { get; }
    }
}
#endregion


#region [Interface IPortalNachrichtReport]


namespace WeldeVia.Definitions
{
    /// <summary>
    /// IsValid is settable, so a consumer can mark a report invalid after inspecting it.
    /// </summary>
    public interface IPortalNachrichtReport : IPortalNachricht, IDisposable
    {
        bool IsValid { get; set; }

        string Reporttype { get; }
    }
}
#endregion


#region [Interface IPortalNachrichtRueckBuchungenMta]

namespace WeldeVia.Definitions
{
    /// <summary>
    /// Return-booking message that also carries an MTA file and a folder for receipts.
    /// </summary>
    public interface IPortalNachrichtRueckBuchungenMta : IPortalNachrichtRueckBuchungen, IPortalNachricht, IDisposable
    {
        String MtaFileName { get; }
        string BelegOrdner { get; }

        /// <summary>
        /// Extrahiert die Dateien aus der Nachricht
        /// </summary>
        /// <returns>true - falls erfolgreich</returns>
        bool Extract();

        /// <summary>
        /// Extrahiert die Dateien aus der Nachricht
        /// Die angegebene Zielordner wird bevorzugt.
        /// </summary>
        /// <param name="ordner">der Zielordner, falls Null wird der Basiszielordner verwendet.</param>
        /// <returns>true - falls erfolgreich</returns>
        bool Extract(string ordner);
    }
}
#endregion


#region [Interface IPortalNachrichtRueckBuchungen]

namespace WeldeVia.Definitions
{
    /// <summary>
    /// Return bookings are grouped by booking month; the day part of Buchungsmonat is not specified
    /// here.
    /// </summary>
    public interface IPortalNachrichtRueckBuchungen : IPortalNachricht, IDisposable
    {
        bool IsValid { get; set; }

        DateTime Buchungsmonat { get; }
    }
}
#endregion


#region [Interface IPortalNachrichtenVerwaltung]


namespace WeldeVia.Definitions
{
    /// <summary>
    /// Lookup of portal messages by client, office flag, type and processed state, or singly by
    /// reference or id.
    /// </summary>
    public interface IPortalNachrichtenVerwaltung : IDisposable
    {
        List<IPortalNachrichtRueckBuchungen> GetPortalNachrichtenRueckBuchungen(uint mandantNr, bool isKanzlei, bool isVerarbeitet);
        List<IPortalNachrichtDaten> GetPortalNachrichten(uint mandantNr, bool isKanzlei);
        /// <summary>
        /// Overloads narrow the filter step by step: client and office flag, then type, then
        /// processed state.
        /// </summary>
        List<IPortalNachrichtDaten> GetPortalNachrichten(uint mandantNr, bool isKanzlei, string typ);
        List<IPortalNachrichtDaten> GetPortalNachrichten(uint mandantNr, bool isKanzlei, string typ, bool isVerarbeitet);
        IPortalNachricht GetPortalNachricht(string referenz);
        IPortalNachricht GetPortalNachricht(Guid id);
        /// <summary>
        /// Returns an integer status code for sending a file to the portal.
        /// </summary>
        int SendFile(PortalSendFileMessageDescription sendFileMessageDescription);
    }
}
#endregion


#region [Interface IPortalSettingsManager]
namespace WeldeVia.Definitions
{
	public interface IPortalSettingsManager : IDisposable
	{
		/// <summary>
		/// Stores the portal id, passed in as a string, as a database property; returns an integer
		/// status.
		/// </summary>
		int SetPortalIdDbProperty(string guid);
	}
}
#endregion


#region [Interface IPostkorb]

namespace WeldeVia.Definitions
{
    public interface IPostkorb : IDisposable
    {
        /// <summary>
        /// Creates a mailbox entry and returns its identifier as a string.
        /// </summary>
        string CreateEntry(Postkorbeintrag postkorbeintrag);
    }
}
#endregion



#region [Interface IProject]

namespace WeldeVia.Definitions
{
    /// <summary>
    /// A project that can load a client for a given project number and assessment year.
    /// </summary>
    public interface IProject : IDisposable
    {
        bool IsAbstract { get; }
        string ProjektName { get; }
        string ProjektKuerzel { get; }
        ProjektSachgebiet ProjectID { get; }
        int Veranlagungsjahr { get; }
        /// <summary>
        /// prj and vj are passed separately from the mandant, so one client can be loaded into any
        /// project and year.
        /// </summary>
        bool LoadMandant(IMandant mandant, int prj, int vj);		
    }
}
#endregion


#region [Interface IWeldeViaExportBoWrapper]

namespace WeldeVia.Definitions
{
    public interface IWeldeViaExportBoWrapper
	{
		/// <summary>
		/// Exports one client through the given BO library into fileName.
		/// </summary>
		void ExportMandant(IBOLibrary iBoLibrary, string fileName, string organizationId, string kurzname, int mandantNr);
	}
}
#endregion

#region [Interface IResourceType]

namespace WeldeVia.Definitions
{
    /// <summary>
    /// Schnittstelle zur Ressourcenverwaltungssoftware "AussichtKraft"
    /// Related to CommunicationClientLib.PlanungClient
    /// </summary>
    public interface IResourceType : IDisposable
    {

        /// <summary>
        /// Hinterlegt die Plandaten einzelnen Mitarbeiters in der Weldevia.dat
        /// </summary>
        /// <param name="Plandaten">Pairs of KalendarWoche/Weekly members availability</param>
        bool SetMitarbeiterPlandaten(List<MitarbeiterPlandaten> Plandaten);

        /// <summary>
        /// Gibt die Plandaten für einen einzelnen Mitarbeiter aus der weldevia.dat zurück
        /// </summary>
        /// <returns>Pairs of KalendarWoche/Weekly members availability</returns>
        List<MitarbeiterPlandaten> GetMitarbeiterPlandaten(ResourceConnection.ConnectionType Legacy);


    }
}
#endregion

#region [Interface ISystemMessages]


namespace WeldeVia.Definitions
{
	/// <summary>
	/// Collects system message lines and gives them back one at a time or as a whole list.
	/// </summary>
	public interface ISystemMessages
	{
		void AddLine(string message);

		string GetNextLine();

		List<string> GetMessageList();
	}
}
#endregion


#region Interface IVast

namespace WeldeVia.Definitions
{
    /// <summary>
    /// Access to tax-authority receipt retrieval and rights lists. Results come back through ref
    /// parameters and an integer status, with errors gathered in fehler.
    /// </summary>
    public interface IVast : IDisposable
    {
        /// <summary>
        /// returnXML and fehler are passed by ref, so the implementation can replace the caller's
        /// string and list.
        /// </summary>
        int AbholungPOZ(IList<AbholungAttribute> abholungAttribute, ref string returnXML, ref IList<string> fehler, CertInfo certificate);
        int AbrufRechteListe(ref string returnXML, ref IList<string> fehler, int nOptions, CertInfo certInfo);
        int Beleganzeige(IEnumerable<IVastRecht> antraege, int veranlagungsJahr, Dictionary<string, string> variablen = null);
        int UebertragungVastBRM(IEnumerable<IVastRecht> antraege, ref IList<string> fehler, int options, CertInfo certificate, string datenart);
        /// <summary>
        /// Tax-account (Steuerkonto) transmissions of the authorisation manager: request or cancel
        /// (datenart "StKtoAntrag"/"StKtoStorno"), status list, account fetch and display.
        /// </summary>
        int UebertragungStKtoBRM(IEnumerable<IVdbVvwRecht> antraege, ref IList<string> fehler, CertInfo certificate, string datenart);
        int AbrufStKtoRechteListe(IEnumerable<IVdbVvwRecht> antraege, ref IList<string> fehler, CertInfo certificate);
        int AbholungStKto(IEnumerable<IVdbVvwRecht> antraege, ref IList<string> fehler, CertInfo certificate);
        int BeleganzeigeStKto(IEnumerable<IVdbVvwRecht> antraege, Dictionary<string, string> variablen);
    }
}
#endregion

#region [Interface IVastRecht]

namespace WeldeVia.Definitions
{
    /// <summary>
    /// A single access-right application for a client; Delete, Store and Reorganize return integer
    /// status codes.
    /// </summary>
    public interface IVastRecht : IDisposable
    {
        int Aenderungstyp { get; set; }
        DateTime? Antragsdatum { get; set; }
        string AntragsId { get; set; }
        string ArtdesRechts { get; set; }
        DateTime BearbeitetAm { get; set; }
        string BearbeitetVon { get; set; }
        string CertGuid { get; set; }
        string Fehler { get; set; }
        string Freischaltcode { get; set; }
        DateTime Geburtstag { get; set; }
        DateTime? Gueltigkeitsdauer { get; set; }
        uint MandantNr { get; set; }
        string Name { get; set; }
        string Ordnungsbegriff { get; set; }
        /// <summary>
        /// Status of the application on the authority side.
        /// </summary>
        AntragsStatus Status { get; set; }
        string SteuerId { get; set; }
        string Transferticket { get; set; }
        string Vorname { get; set; }
        string ItemId { get; set; }
        /// <summary>
        /// Datum des letzten Belegabrufs im rsSowiRegVerw
        /// </summary>
        DateTime LetzterBelegabruf { get; set; }
        bool IsKanzlei { get; set; }
        int Delete();
        int Store();
        int Reorganize();
    }
}
#endregion

#region [Interface IVastRechtContainer]

namespace WeldeVia.Definitions
{
    /// <summary>
    /// Container of access rights; entries are queried through a dictionary of variable names and
    /// values.
    /// </summary>
    public interface IVastRechtContainer : IDisposable
    {
        IVastRecht AddNewVastRecht();
        int DeleteVastRecht(IVastRecht vastRecht);
        IList<IVastRecht> GetVastRechte(IDictionary<string, string> variablen);
        /// <summary>
        /// Returned as uint, so the count can never be negative.
        /// </summary>
        uint GetCount();
    }
}
#endregion

#region [Interface IVerknuepfung]

namespace WeldeVia.Definitions
{
    /// <summary>
    /// Definiert einen Verweis, hier als zur Fristenkontrolle
    /// </summary>
    public interface IVerknuepfung
    {

        /// <summary>
        /// Die Verknüpfungsart, z.B. "Doc", "GPS" etc.
        /// </summary>
        string Art { get; set; }

        /// <summary>
        /// Die Bezeichnung des Eintrags.
        /// </summary>
        string Bezeichnung { get; set; }

        /// <summary>
        /// Der Verweis, z.B. ein Dateiname, eine URL etc.
        /// </summary>
        string Betreff { get; set; }
    }
}
#endregion


#region [Interface IWirtschaftsauftrag]

namespace WeldeVia.Definitions
{
    /// <summary>
    /// Read-only view of a credit report order for a client, account or prospect.
    /// </summary>
    public interface IWirtschaftsauftrag : IDisposable
    {
        WA_Modus Modus { get; }

        uint Mandant { get; }

        ProjektSachgebiet Projekt { get; }

        /// <summary>
        /// The account number is held as a double, matching the other WA types.
        /// </summary>
        double Kontonummer { get; }

        string Referencenumber { get; }

        bool Firma { get; }

        string Land { get; }

        string Name { get; }

        string Strasse { get; }

        string Hausnummer { get; }

        string Zusatz { get; }

        string PLZ { get; }

        string Ort { get; }

        string Rechtsform { get; }

        string BerechtigtesInteresse { get; }

        string Auskunftssprache { get; }

        string Geschaeftszeichen { get; }

        string Produkttyp { get; }

        string Waehrung { get; }

        string Kreditabfrage { get; }

        string Erledigung { get; }

        string Sonstiges { get; }

        bool MonitoringAuftrag { get; }

        /// <summary>
        /// MonitoringZeitraumBis only matters together with this flag.
        /// </summary>
        bool MonitoringZeitraum { get; }

        DateTime MonitoringZeitraumBis { get; }

        bool MonitoringPlus { get; }
    }
}

#endregion

#region [Interface IWirtschaftsauftragContainer]

namespace WeldeVia.Definitions
{
    /// <summary>
    /// Orders can be filtered and sorted in place and then read back by position through GetAt.
    /// </summary>
    public interface IWirtschaftsauftragContainer : IDisposable
    {
        IWirtschaftsauftrag CreateNewAuftrag(WA_AuftragsData data);

        int DeleteAuftrag(IWirtschaftsauftrag auftrag);

        /// <summary>
        /// The position refers to the current filter and sort order.
        /// </summary>
        IWirtschaftsauftrag GetAt(uint pos);

        IList<IWirtschaftsauftrag> GetAuftraege(WA_AuftragsData data);

        uint GetCount();

        void SetFilter(WA_AuftragsData data);

        int SortBy(WA_AuftragSortBy sortBy, bool descending);
    }
}
#endregion

#region [Interface IWirtschaftsauskunft]

namespace WeldeVia.Definitions
{
    /// <summary>
    /// Read-only view of a fetched credit report with text and PDF access.
    /// </summary>
    public interface IWirtschaftsauskunft : IDisposable
    {
        WA_Modus Modus { get; }

        uint Mandant { get; }

        ProjektSachgebiet Projekt { get; }

        double KontoNummer { get; }

        string IdentNummer { get; }

        string Referencenumber { get; }

        string Name { get; }

        string Strasse { get; }

        string PLZOrt { get; }

        short AuskunftVersion { get; }

        DateTime Abrufdatum { get; }

        string PDFPfad { get; }

        /// <summary>
        /// The path is returned through the ref argument, with an integer status as the result.
        /// </summary>
        int GetPDFAuskunftsPfad(ref string pdfAuskunftsPfad);

        int GetTextAuskunft(ref string auskunft);
    }
}
#endregion

#region [Interface IWirtschaftsauskunftContainer]

namespace WeldeVia.Definitions
{
    /// <summary>
    /// Container of credit reports with filtering, sorting, copying and transfer to another owner.
    /// </summary>
    public interface IWirtschaftsauskunftContainer : IDisposable
    {
        IWirtschaftsauskunft CreateNewAuskunft(WA_AuskunftsData data);

        int CopyAuskunft(WA_AuskunftsData fromData, WA_AuskunftsData toData);

        int DeleteAuskunft(IWirtschaftsauskunft auskunft);

        IWirtschaftsauskunft GetAt(uint pos);

        IList<IWirtschaftsauskunft> GetAuskuenfte(WA_AuskunftsData data);

        uint GetCount();

        void SetFilter(WA_AuskunftsData data);

        int SortBy(WA_SortBy sortBy, bool descending);

        /// <summary>
        /// Moves a prospect report to a new mode, client, account and project in one call.
        /// </summary>
        int UebertrageInteressent(IWirtschaftsauskunft auskunft, WA_Modus modusNeu, uint mandantNeu, double kontonummerNeu, ProjektSachgebiet projektNeu);
    }
}

#endregion

#region [Interface IWirtschaftsauskunftZugangsdaten]

namespace WeldeVia.Definitions
{
    /// <summary>
    /// Stores login data for the credit agency, keyed by member number and shared password.
    /// </summary>
    public interface IWirtschaftsauskunftZugangsdaten
    {
        bool AddNewLoginData(string mitgliedsnummer, string allgPasswort, string persPasswort);

        /// <summary>
        /// The personal password can only be read back with both the member number and the shared
        /// password.
        /// </summary>
        string GetPersPasswort(string mitgliedsnummer, string allgPasswort);

        bool UpdatePersPasswort(string mitgliedsnummer, string allgPasswort, string persPasswort);

        bool DeleteZugangsdaten(string mitgliedsnummer, string allgPasswort);

        IList<Zugangsdaten> GetAllZugangsdaten();
    }
}
#endregion


#region [Interface IWuerfel]

namespace WeldeVia.Definitions
{
    /// <summary>
    /// Builds reporting cubes for an area and date, optionally with evaluation group, depreciation
    /// variant and balance sheet scheme.
    /// </summary>
    public interface IWuerfel
    {
        ICube GetCube(string bereich, DateTime date);

        ICube GetCube(string bereich, DateTime date, Auswertungskreis auswertungskreis, int afaVariante, int bilanzSchema);

        ICube GetCube(CubeParameter cubeParameter);

        IWuerfelAnsicht GetWuerfelAnsicht();
    }
}
#endregion


#region [Interface IWuerfelAnsicht]


namespace WeldeVia.Definitions
{
    /// <summary>
    /// A grid view over a cube; cells are read by row and column, with columns from 0 to Spalten.
    /// </summary>
    public interface IWuerfelAnsicht : IDisposable
    {
        int Periode { get; set; }

        int Spalten { get; }

        int Zeilen { get; }

        DateTime Abgrenzung { get; set; }

        DateTime WJ { get; set; }

        uint Mandant { get; set; }

        uint Auswertungskreis { get; set; }

        void SetDefaultKSt(ulong kst, ulong kostkreis);

        string GetTitel(int col);

        string GetTitel2(int col);

        string GetTitel3(int col);

        string GetTitel4(int col);

        string GetSpaltenFormat(int col);

        string GetSpaltenAusrichtung(int col);

        string GetZellenFormat(int row, int col);

        /// <summary>
        /// When this is true for a column, read its cells with GetZellenWert instead of
        /// GetZellenWertBetrag.
        /// </summary>
        bool IsZellenWertText(int col);

        decimal GetZellenWertBetrag(int row, int col);

        string GetZellenWert(int row, int col);

        int GetSpaltenBreite(int col);

        void ReloadCurrentAnsicht();

        void LoadAnsicht(string bereich, string ansicht);

        string GetAnsichtAt(string bereich, int col);

        string GetBereichAt(int col);
    }
}

#endregion


#region [Interface IZustaendigkeit]

namespace WeldeVia.Definitions
{
    /// <summary>
    /// Identifies a responsible person by office number and employee number.
    /// </summary>
    public interface IZustaendigkeit
    {
        int KanzleiNr { get; set; }

        int MitarbeiterNr { get; set; }
    }
}
#endregion


#region Interface IeEinspruch

namespace WeldeVia.Definitions
{
    /// <summary>
    /// Defines an interface to a "Dokumentenersetzender Einspruch", a document replacing Einspruch
    /// </summary>
    public interface IeEinspruch : IDisposable
    {

        /// <summary>
        /// Die eindeutige Nummer des Einspruchs
        /// </summary>
        int EinspruchsNr { get; set; }

        /// <summary>
        /// Die eindeutige GUID des Einspruchs
        /// </summary>
        Guid? GUIDVerarbeitung { get; set; }

        /// <summary>
        /// Der zugehörige Auftrag des Einspruchs
        /// </summary>
        IAuftrag Auftrag { get; set; }

        /// <summary>
        /// Der Transferticket des Auftrags (eVorgang)
        /// </summary>
        string TransferTicket { get; set; }

        /// <summary>
        /// Die Kanzleinummer des Einspruchs
        /// </summary>
        int KanzleiNr { get; set; }

        /// <summary>
        /// Die Standortnummer des Einspruchs
        /// </summary>
        int KanzleiStandortNr { get; set; }

        /// <summary>
        /// Die Mandantennummer des Einspruchs
        /// </summary>
        int MandantNr { get; set; }

        /// <summary>
        /// Mandantenid
        /// </summary>
        int MandantId { get; set; }

        /// <summary>
        /// Datum des Einspruchs
        /// </summary>
        DateTime Einspruchsdatum { get; set; }

        /// <summary>
        /// Empfangsbevollmächtigter
        /// </summary>
        Enums.eEinspruchsBeteiligte Emfangsbevollmaechtigter { get; set; }

        /// <summary>
        /// Einspruchsführer
        /// </summary>
        Enums.eEinspruchsBeteiligte Einspruchsfuehrer { get; set; }

        /// <summary>
        /// Der Mitarbeiter
        /// </summary>
        IZustaendigkeit Mitarbeiter { get; set; }

        /// <summary>
        /// Der Hauptansprechpartner
        /// </summary>
        IZustaendigkeit Hauptansprechpartner { get; set; }

        /// <summary>
        /// Der Partner
        /// </summary>
        IZustaendigkeit Partner { get; set; }

        /// <summary>
        /// Neues Zuständigkeitsobjekt
        /// </summary>
        /// <param name="kanzleiNr">Die Kanzleinummer</param>
        /// <param name="mitarbeiterNr">Die Mitarbeitornummer</param>
        /// <returns>Neuen "IZustaendigkeitsobjekt"</returns>
        IZustaendigkeit GetNewZustaendiger(int kanzleiNr, int mitarbeiterNr);

        /// <summary>
        /// Die verknüpften Nachschlageringobjekte (Exportiert aus dem Torderel DMC des Sachbearbeiters)
        /// </summary>
        List<IBegruendung> Begruendungen { get; set; }

        /// <summary>
        /// Neues Begründungsobjekt
        /// </summary>
        /// <param name="schlagwort">Das Filterkriterium</param>
        /// <param name="text">Einspruchsbegründung des Sachbearbeiters</param>
        /// <param name="adV">Zusatztext des Beraters mit Angabe der Einspruchsbegründung</param>
        /// <returns>Neues "IBegruendungobjekt"</returns>
        IBegruendung GetNewBegruendung(string schlagwort, string text, bool adV);

        /// <summary>
        /// Die Fristenkontrolle-Nr (der Verknüpfung)
        /// </summary>
        int FristenkontrollbuchNr { get; set; }

        /// <summary>
        /// Bezeichnung des angefochtenen Bescheids:
        /// Einspruch gegen
        /// </summary>
        Enums.eEinspruchType Verwaltungsakt { get; set; }

        /// <summary>
        /// Bezeichnung des angefochtenen Bescheids:
        /// Einspruch gegen
        /// </summary>
        int? Zeitraum { get; set; }

        /// <summary>
        /// Bezeichnung des angefochtenen Bescheids:
        /// Einspruch gegen
        /// </summary>
        int Veranlagungsjahr { get; set; }

        /// <summary>
        /// Bezeichnung des angefochtenen Bescheids:
        /// vom
        /// </summary>
        DateTime? Bescheiddatum { get; set; }

        /// <summary>
        /// Steuernummer des Mandanten, 13-stellig
        /// </summary>
        string Steuernummer { get; set; }

        /// <summary>
        /// Projektbezeichnung
        /// </summary>
        string Projektname { get; set; }

        /// <summary>
        /// Einspruchsfrist
        /// </summary>
        DateTime? Fristende { get; set; }

        /// <summary>
        /// Ausgabe der kompletten Anschrift des Finanzamtes, falls FA im Kensuche, aus Mandantendatei
        /// </summary>
        string Finanzamt { get; set; }

        /// <summary>
        /// Stichdatum, GoBD-Kennzeichen-->Einspruchsdatum
        /// </summary>
        DateTime? Stichdatum { get; set; }

        /// <summary>
        /// Mögliche Felder: Steuernummer, Projekt/Sachgebiet, Mandant/Mandant, frei
        /// </summary>
        Enums.eEinspruchsAktenzeichentyp Aktenzeichentyp { get; set; }

        /// <summary>
        /// Mögliche Felder: Beantragt, Festgesetzt, keine
        /// </summary>
        Enums.eEinspruchAussetzungstyp AussetzungVollziehung { get; set; }

        /// <summary>
        /// Die Notiz zum Auftrag
        /// </summary>
        string Notiz { get; set; }

        /// <summary>
        /// Die verbunden Eintraege des Einspruchs
        /// </summary>
        List<IVerknuepfung> VerbundeneEintraege { get; set; }

        /// <summary>
        /// Neues Verknüpfungsobjekt
        /// </summary>
        /// <param name="bezeichnung">Die Bezeichnung der Verknüpfung</param>
        /// <param name="art">Die Art der Verknüpfung, Datei oder WWW</param>
        /// <param name="betreff">Der Verweis z.B. Dateiname</param>
        /// <returns>Neues "IVerknpeufungsobjekt"</returns>
        IVerknuepfung GetNewVerbundeneEintrag(string bezeichnung, string art, string betreff);

        /// <summary>
        /// Der Status des Einspruchs
        /// </summary>
        string Einspruchstatus { get; set; }

        /// <summary>
        /// Die interpretierte Statusinfo des Einspruchsstatus
        /// </summary>
        Enums.eEinspruchMerker Einspruchstatusinfo { get; set; }

        /// <summary>
        /// Öffnet die Verknüpfung nach vorhandenen Schemata
        /// </summary>
        /// <param name="verbundenerEintrag"></param>
        void OeffneVerbundenEintrag(IVerknuepfung verbundenerEintrag);

        /// <summary>
        /// Löscht die ausgewählte Verknüpfung
        /// </summary>
        /// <param name="verbundenerEintrag"></param>
        void LoescheVerbundenenEintrag(IVerknuepfung verbundenerEintrag);

        /// <summary>
        /// Returns a separate Einspruch object, so it can be changed without touching the source.
        /// </summary>
        IeEinspruch Clone();
    }
}
#endregion


#region [Enums]

namespace WeldeVia.Definitions
{
    /// <summary>
    /// Explicit numbers, because these values are stored and exchanged as integers.
    /// </summary>
    public enum Implementierung
    {
        DORRINEX = 0,
        Akte = 1,
        Dorrinex = DORRINEX
    }

    public enum KanzleistempelTypeEnum
    {
        Automatik = 0,
        Leer = 1,
        Kanzlei = 2,
        VirtuelleKanzlei = 3,
        Standort = 4
    }

    public enum KanzleistempelLogoType
    {
        NormalesLogo = 0,
        IntegriertesLogo = 1,
        KeinLogo = 2
    }

    /// <summary>
    /// Ordering differs from ProjektSachgebiet; map between the two by name, not by number.
    /// </summary>
    public enum KanzleistempelProjektEnum
    {
        Mandant = 0,
        Lohn = 1,
        Fibu = 2,
        Abschluss = 3,
        Controlling = 4,
        EST = 5,
        EGF = 6,
        BFW = 7,
        LST = 8,
        ERB = 9,
        SchenkSt = 10,
        KapESt = 11,
        KStGewSt = 12,
        UST = 13,
        Anl = 14,
        Bewertung = 15
    }

    /// <summary>
    /// Known beta features that need to be activated via a flag
    /// </summary>
    public enum KnownBetaFeatures
    {
        /// <summary>
        /// Marketplace filter feature
        /// </summary>
        MeinUnternehmenRechnungscenter = 1,

        /// <summary>
        /// Reporting feature within Mein Unternehmen
        /// </summary>
        MeinUnternehmenReporting = 2,

        /// <summary>
        /// Mein Unternehmen > Twinfield Fibu
        /// </summary>
        TwinfieldFibu = 3,

        /// <summary>
        /// Mein Unternehmen > Kostenrechnung
        /// </summary>
        FinanzReports = 4
    }

    /// <summary>
    /// Smartcard IDs
    /// </summary>
    public enum SmartCardId
    {
        /// <summary>
        /// The numbers are stored as identifiers; add new cards at the end and never reuse a value.
        /// </summary>
        SMARTCARD_ID_NONE = 0,
        SMARTCARD_ID_TORDEREL_CLASSIC = 1,
        SMARTCARD_ID_TORDEREL_ZERT = 2,
        SMARTCARD_ID_MEDISIGN = 3,
        SMARTCARD_ID_SIGNTRUST = 4,
        SMARTCARD_ID_STRUST = 5,
        SMARTCARD_ID_DORRINEX = 6,
        SMARTCARD_ID_DTRUST = 7,
        SMARTCARD_ID_DB_SIGNATURCARD = 8,
        SMARTCARD_ID_TELESEC = 9,
        SMARTCARD_ID_DTRUST_2048 = 10,
        SMARTCARD_ID_BND_NOTARKAMMER = 11,
        SMARTCARD_ID_TORDEREL_MIDENTITY = 12,
        SMARTCARD_ID_STB_KAMMER = 13,
        SMARTCARD_ID_TELESEC_PKS = 14,
        SMARTCARD_ID_SPARKASSENCARD = 15,
        // Name, unter dem der VaSt-BRM (Common.App.Global.Elster.VastBRM) "keine Karte" anspricht
        Unknown = SMARTCARD_ID_NONE
    }

    /// <summary>
    /// Stick IDs
    /// </summary>
    public enum StickId
    {
        /// <summary>
        /// Identifiers of the stick types; 0 means none.
        /// </summary>
        STICK_ID_NONE = 0,
        STICK_ID_CRYPTO = 1,
        STICK_ID_SICHERHEITSSTICK = 2
    }

    public enum SynchronizationTopic
    {
        /// <summary>
        /// Only one topic exists so far.
        /// </summary>
        SDN = 0
    }

    public enum SynchronizationVariant
    {
        CompleteCopy = 0,
        DiffUpdate = 1
    }

    /// <summary>
    /// Selects whose data a credit report belongs to; Alle serves as a filter value that matches
    /// every mode.
    /// </summary>
    public enum WA_Modus
    {
        Konto = 0,

        Mandant = 1,

        Interessent = 2,

        Alle = 3,

        Auftrag = 4
    }

    /// <summary>
    /// Sort keys for reports; WA_AuftragSortBy uses its own numbering for orders.
    /// </summary>
    public enum WA_SortBy
    {
        Mandant = 0,

        KontoNr = 1,

        Datum = 2,

        IdentNummer = 3,

        Name = 4,

        Strasse = 5,

        PLZOrt = 6
    }

    public enum WA_AuftragSortBy
    {
        Mandant = 0,

        KontoNr = 1,

        Referencenummer = 2,

        Name = 3,

        Strasse = 4,

        PLZ = 5,

        Ort = 6
    }

    /// <summary>
    /// Project IDs
    /// </summary>
    public enum ProjektSachgebiet
    {
        /// <summary>
        /// The numbers are not in order and have gaps. They are persisted project ids, so look
        /// members up by name and never renumber.
        /// </summary>
        Global = 0,
        Fibu = 6,
        Anl = 12,
        Lohn = 7,
        Kanzlei = 5,
        ESt = 1,
        KStGSt = 15,
        Fristen = 8,
        GuE = 9,
        USt = 2,
        KapSt = 16,
        Controlling = 18,
        Erb = 19,
        Schenkung = 24,
        GSt = 3,
        Abschluss = 26,
        Portal = 28,
        LSt = 17,
        BFW = 20,
        Bewertung = 30,
        // Namen, unter denen der Import (Common.Business.Anl.ImportTool) die Werte anspricht
        prSgAnl = Anl,
        prSgFibu = Fibu,
        // Name, unter dem der VaSt-BRM (Common.Business.Global.Elster.VastBRM) Postkorbeinträge ablegt
        Steuerverwaltung = Global,
        // Name, unter dem die Inventur (Common.Business.Anl.Inventur) das Anl-Projekt anspricht
        AnlagenBuchhaltung = Anl
    }
}
#endregion
