using System;
using System.Collections.Generic;

namespace WeldeVia.Definitions
{
    /// <summary>
    /// Eine Vollmacht des Vollmachtsverwalters (VDB, Vollmachtsdatenbank der Steuerberaterkammern) für eine Person
    /// oder Firma eines Mandanten, mit ihren Steuernummern je Finanzamt: ein Recht mit den Angaben der VDB.
    /// </summary>
    public interface IVdbVvwRecht : IVastRecht
    {
        string Titel { get; set; }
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
    }

    public interface IVdbVvwRechtContainer : IDisposable
    {
        IVdbVvwRecht AddNewVdbVvwRecht();
        IList<IVdbVvwRecht> GetVdbVvwRechte(IDictionary<string, string> variablen);
    }

    /// <summary>Eine Steuernummer einer Vollmacht mit ihrem Finanzamt und ihrer Herkunft.</summary>
    public class SteuernummerFinanzamtDaten
    {
        public Enums.Steuerart Steuerart { get; set; }
        public int FinanzamtsNr { get; set; }
        public string FinanzamtsName { get; set; }
        public string Steuernummer { get; set; }
        public Quelle Quelle { get; set; }
        public string TaxNumberStatusMessage { get; set; }
    }

    /// <summary>Herkunft einer Steuernummer: leer (aus der VDB) oder aus den Stammdaten.</summary>
    public enum Quelle
    {
        Leer,
        Stammdaten
    }

    /// <summary>Status des Steuerkontoabrufs (VDB: prefilled tax return / tax account status).</summary>
    public enum TaxReturnStatus
    {
        none = 0,
        open = 1,
        approved = 2,
        rejected = 3,
        limit = 4,
        marked_as_unsuitable = 5,
        unknown = 6,
        UNSET = none,
        NichtBeantragt = none,
        NotAnnounced = none,
        Offen = open,
        Beantragt = open,
        AngekommenNichtAbgeholt = open,
        Genehmigt = approved,
        Ok = approved,
        Abgelehnt = rejected,
        Begrenzt = limit,
        InPruefung = marked_as_unsuitable
    }

    /// <summary>Übermittlung einer Vollmacht von der VDB an die Finanzverwaltung.</summary>
    public enum AuthorisationTransferStatus
    {
        None = 0,
        TransferOn = 1,
        TransferOff = 2
    }

    /// <summary>Version der VDB-Schnittstelle einer Vollmacht.</summary>
    public enum VDBVersion
    {
        Version1400 = 0,
        Version2024 = 1,
        VDB_VERSION_1 = Version1400,
        VdbVersion1_0 = Version1400,
        VdbVersion2_1 = Version2024
    }

    /// <summary>Werte des Änderungstyps einer Vollmacht (IVdbVvwRecht.Aenderungstyp) für die VDB.</summary>
    public static class EnumAenderungstyp
    {
        public const int Keiner = 0;
        public const int Angelegt = 1;
        public const int Geaendert = 2;
        public const int Geloescht = 3;
    }
}
