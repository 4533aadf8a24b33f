using System.Collections.Generic;

namespace Common.Business.Global.Elster.VdbVvw.Models
{
    /// <summary>Eine Vollmacht der VDB, wie die Schnittstelle sie als JSON liest und schreibt (Datumsangaben als Text).</summary>
    public class Authorisation
    {
        public string Id { get; set; }
        public string PersonType { get; set; }
        public string Firstname { get; set; }
        public string Lastname { get; set; }
        public string Degree { get; set; }
        public string DateOfBirth { get; set; }
        public string TaxId { get; set; }
        public string CompanyName { get; set; }
        public string LegalForm { get; set; }
        public string VatId { get; set; }
        public string ValidFrom { get; set; }
        public string ValidTo { get; set; }
        public string AnnouncementId { get; set; }
        public string Exclusion { get; set; }
        public string SignatureDate { get; set; }
        public string SignaturePlace { get; set; }
        public string SignatureDateAtt { get; set; }
        public string SignaturePlaceAtt { get; set; }
        public bool IsSubauthorisation { get; set; }
        public bool IsUnlimitedDataRetrieval { get; set; }
        public bool IsTaxAssessment { get; set; }
        public bool IsDigitalNotification { get; set; }
        public bool IsEnforcement { get; set; }
        public bool IsDeletePreviousAuthorisation { get; set; }
        public int? ClientId { get; set; }
        public string TransferStatus { get; set; }
        public string TransferDate { get; set; }
        public string TransferId { get; set; }
        public List<AuthorisationTaxNumberItem> TaxNumber { get; set; }
    }

    /// <summary>Eine Steuernummer einer Vollmacht mit Finanzamt, Bundesland und Steuerkontostatus.</summary>
    public class AuthorisationTaxNumberItem
    {
        public string TaxNumber { get; set; }
        public int TaxOfficeId { get; set; }
        public string FederalState { get; set; }
        public string Source { get; set; }
        public string TaxNumberStatusMessage { get; set; }
        public string TaxAccountStatus { get; set; }
        public string TaxAccountStatusMessage { get; set; }
    }

    /// <summary>Eine Zeile der Vollmachtsübersicht der VDB.</summary>
    public class AuthorisationOverview
    {
        public int AuthorisationId { get; set; }
        public string TaxId { get; set; }
        public long? ClientId { get; set; }
        public string Name { get; set; }
        public string PrefilledTaxReturnStatus { get; set; }
        public List<AuthorisationTaxNumberItem> TaxNumber { get; set; }
        public string TransferStatus { get; set; }
        public string TransferStatusMessage { get; set; }
    }

    /// <summary>Antwort der Sammelabfrage: gefundene Vollmachten und abgelehnte Ids.</summary>
    public class BatchResponseAuthorisation
    {
        public IEnumerable<Authorisation> Succeeded { get; set; }
        public IEnumerable<FailedResource> Failed { get; set; }
    }

    public class FailedResource
    {
        public string Id { get; set; }
        public FailedReason Reason { get; set; }
    }

    public class FailedReason
    {
        public string ErrorProperty { get; set; }
        public string ErrorDescription { get; set; }
    }

    /// <summary>Eine Bekanntgabeadresse (Empfänger der Verwaltungsakte) der Organisation.</summary>
    public class Announcement
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Street { get; set; }
        public string ZipCode { get; set; }
        public string City { get; set; }
    }

    public class FederalState
    {
        public string Id { get; set; }
        public string Name { get; set; }
    }

    /// <summary>Eine Organisation (Kanzlei) der Kammer in der VDB.</summary>
    public class Organisation
    {
        public int Id { get; set; }
        public string OrganisationIdChamber { get; set; }
        public string OrganisationName { get; set; }
        public string Street { get; set; }
        public string ZipCode { get; set; }
        public string City { get; set; }
    }
}
