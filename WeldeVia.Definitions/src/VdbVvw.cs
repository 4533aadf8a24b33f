using System;
using System.Collections.Generic;

namespace WeldeVia.Definitions
{
    /// <summary>
    /// One power of attorney of a client (or of a person of the client) in the VDB, the
    /// Vollmachtsdatenbank of the tax-advisor chambers, with its tax numbers per tax office.
    /// </summary>
    public interface IVdbVvwRecht : IDisposable
    {
        int Aenderungstyp { get; set; }
        DateTime? Antragsdatum { get; set; }
        string AntragsId { get; set; }
        string ArtdesRechts { get; set; }
        DateTime BearbeitetAm { get; set; }
        string BearbeitetVon { get; set; }
        string CertGuid { get; set; }
        string Fehler { get; set; }
        DateTime Geburtstag { get; set; }
        DateTime? Gueltigkeitsdauer { get; set; }
        uint MandantNr { get; set; }
        bool IsKanzlei { get; set; }
        string Name { get; set; }
        string Vorname { get; set; }
        string Titel { get; set; }
        string Ordnungsbegriff { get; set; }
        AntragsStatus Status { get; set; }
        string SteuerId { get; set; }
        string Transferticket { get; set; }
        string ItemId { get; set; }
        DateTime LetzterBelegabruf { get; set; }
        VDBVersion VdbVersion { get; set; }
        Enums.MandantenType AuthorisationPersonType { get; set; }
        string AuthorisationCompanyName { get; set; }
        Enums.Rechtsform AuthorisationRechtsform { get; set; }
        string AuthorisationUStId { get; set; }
        int AuthorisationId { get; set; }
        int OrganisationId { get; set; }
        AuthorisationTransferStatus TransferStatus { get; set; }
        TaxReturnStatus AuthorisationOverviewPrefilled_tax_return_status { get; set; }
        string AuthorisationOverviewPrefilled_tax_return_status_message { get; set; }
        string AuthorisationOverviewTransfer_status_message { get; set; }
        DateTime? AuthorisationGültigVon { get; set; }
        int AuthorisationAnnouncementId { get; set; }
        string AuthorisationExclusion { get; set; }
        DateTime? AuthorisationSignatureDate { get; set; }
        string AuthorisationSignaturePlace { get; set; }
        DateTime? AuthorisationSignatureDateAtt { get; set; }
        string AuthorisationSignaturePlaceAtt { get; set; }
        bool AuthorisationIsSubauthorisation { get; set; }
        bool AuthorisationIsUnlimitedDataRetrieval { get; set; }
        bool AuthorisationIsTaxAssessment { get; set; }
        bool AuthorisationIsDigitalNotification { get; set; }
        bool AuthorisationIsEnforcement { get; set; }
        bool AuthorisationIsDeletePreviousAuthorisation { get; set; }
        DateTime? AuthorisationTransferDate { get; set; }
        DateTime? LastSynchronisationAt { get; set; }
        List<SteuernummerFinanzamtDaten> SteuernummerFinanzamtListe { get; set; }
        int Delete();
        int Store();
        int Reorganize();
    }

    /// <summary>
    /// Container of the powers of attorney; entries are queried through variable names and values
    /// ("mandant", "aktentype", "StKto BRM").
    /// </summary>
    public interface IVdbVvwRechtContainer : IDisposable
    {
        IVdbVvwRecht AddNewVdbVvwRecht();
        IList<IVdbVvwRecht> GetVdbVvwRechte(IDictionary<string, string> variablen);
    }

    /// <summary>
    /// A tax number of a power of attorney: tax type, tax office, number, where it came from and the
    /// status message the VDB gave it.
    /// </summary>
    public class SteuernummerFinanzamtDaten
    {
        public Enums.Steuerart Steuerart { get; set; }
        public int FinanzamtsNr { get; set; }
        public string FinanzamtsName { get; set; }
        public string Steuernummer { get; set; }
        public Quelle Quelle { get; set; }
        public string TaxNumberStatusMessage { get; set; }
    }

    public enum Quelle
    {
        Leer = 0,
        Stammdaten = 1
    }

    /// <summary>
    /// Status of the tax-account (prefilled tax return) access; the lower-case names are the values
    /// of the VDB's tax_account_status.
    /// </summary>
    public enum TaxReturnStatus
    {
        UNSET = 0,
        NotAnnounced = 1,
        AngekommenNichtAbgeholt = 2,
        open = 3,
        limit = 4,
        rejected = 5,
        marked_as_unsuitable = 6,
        approved = 7,
        unknown = 8,
        none = UNSET,
        yes = approved,
        Ok = approved,
        no = rejected,
        limited = limit,
        under_review = marked_as_unsuitable,
        NichtBeantragt = UNSET,
        Beantragt = AngekommenNichtAbgeholt,
        Offen = open,
        Begrenzt = limit,
        Abgelehnt = rejected,
        InPruefung = marked_as_unsuitable,
        Genehmigt = approved
    }

    /// <summary>
    /// Transfer of a power of attorney from the VDB to the tax authority (the VDB's transfer_status).
    /// </summary>
    public enum AuthorisationTransferStatus
    {
        TransferOff = 0,
        TransferOn = 1,
        transfer_off = TransferOff,
        transfer_on = TransferOn
    }

    public enum VDBVersion
    {
        VdbVersion1_0 = 0,
        VdbVersion2_1 = 1,
        VDB_VERSION_1 = VdbVersion1_0,
        Version1400 = VdbVersion1_0,
        Version2024 = VdbVersion2_1
    }

    /// <summary>
    /// Change codes of a power of attorney (the int Aenderungstyp: 1 created, 2 changed, 3 deleted).
    /// </summary>
    public static class EnumAenderungstyp
    {
        public const int Angelegt = 1;
    }
}
