/*
 * Plain data classes for the VDB's JSON. Newtonsoft maps each property to its snake_case name
 * through JsonProperty. Authorisation is the full record, and the batch response splits records
 * into succeeded ones and failed ids with a reason. AuthorisationOverview is a list line, and both
 * it and Authorisation nest AuthorisationTaxNumberItem for their tax numbers. Announcement,
 * FederalState and Organisation are lookup lists, and Organisation.Id becomes the organisation
 * segment of the API paths.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Common.Business.Global.Elster.VdbVvw.Models
{
    /// <summary>
    /// A power of attorney as the VDB API reads and writes it (JSON, snake_case names).
    /// </summary>
    public class Authorisation
    {
        [JsonProperty("id")] public string Id { get; set; }
        [JsonProperty("person_type")] public string PersonType { get; set; }
        [JsonProperty("firstname")] public string Firstname { get; set; }
        [JsonProperty("lastname")] public string Lastname { get; set; }
        [JsonProperty("degree")] public string Degree { get; set; }
        [JsonProperty("date_of_birth")] public string DateOfBirth { get; set; }
        [JsonProperty("tax_id")] public string TaxId { get; set; }
        [JsonProperty("company_name")] public string CompanyName { get; set; }
        [JsonProperty("legal_form")] public string LegalForm { get; set; }
        [JsonProperty("vat_id")] public string VatId { get; set; }
        /// <summary>
        /// Dates stay strings, so they pass through as the API writes them, with no parsing or
        /// format check on either side.
        /// </summary>
        [JsonProperty("valid_from")] public string ValidFrom { get; set; }
        [JsonProperty("valid_to")] public string ValidTo { get; set; }
        [JsonProperty("announcement_id")] public string AnnouncementId { get; set; }
        [JsonProperty("exclusion")] public string Exclusion { get; set; }
        [JsonProperty("signature_date")] public string SignatureDate { get; set; }
        [JsonProperty("signature_place")] public string SignaturePlace { get; set; }
        [JsonProperty("signature_date_att")] public string SignatureDateAtt { get; set; }
        [JsonProperty("signature_place_att")] public string SignaturePlaceAtt { get; set; }
        /// <summary>
        /// These flags are non-nullable bools, so a flag missing from the JSON reads as false and
        /// is always written out.
        /// </summary>
        [JsonProperty("is_subauthorisation")] public bool IsSubauthorisation { get; set; }
        [JsonProperty("is_unlimited_data_retrieval")] public bool IsUnlimitedDataRetrieval { get; set; }
        [JsonProperty("is_tax_assessment")] public bool IsTaxAssessment { get; set; }
        [JsonProperty("is_digital_notification")] public bool IsDigitalNotification { get; set; }
        [JsonProperty("is_enforcement")] public bool IsEnforcement { get; set; }
        [JsonProperty("is_delete_previous_authorisation")] public bool IsDeletePreviousAuthorisation { get; set; }
        /// <summary>
        /// Nullable int here, while AuthorisationOverview.ClientId is a nullable long.
        /// </summary>
        [JsonProperty("client_id")] public int? ClientId { get; set; }
        [JsonProperty("transfer_status")] public string TransferStatus { get; set; }
        [JsonProperty("transfer_date")] public string TransferDate { get; set; }
        [JsonProperty("transfer_id")] public string TransferId { get; set; }
        /// <summary>
        /// A missing "tax_number" array leaves this list null, so readers must check it before
        /// iterating.
        /// </summary>
        [JsonProperty("tax_number")] public List<AuthorisationTaxNumberItem> TaxNumber { get; set; }
    }

    /// <summary>
    /// One tax number with its tax office, shared by full authorisations and overview lines.
    /// </summary>
    public class AuthorisationTaxNumberItem
    {
        [JsonProperty("tax_number")] public string TaxNumber { get; set; }
        /// <summary>
        /// TaxOfficeId is a non-nullable int, so a JSON null here makes Newtonsoft throw while
        /// deserialising.
        /// </summary>
        [JsonProperty("tax_office_id")] public int TaxOfficeId { get; set; }
        [JsonProperty("federal_state")] public string FederalState { get; set; }
        [JsonProperty("source")] public string Source { get; set; }
        [JsonProperty("tax_number_status_message")] public string TaxNumberStatusMessage { get; set; }
        [JsonProperty("tax_account_status")] public string TaxAccountStatus { get; set; }
        [JsonProperty("tax_account_status_message")] public string TaxAccountStatusMessage { get; set; }
    }

    /// <summary>
    /// One line of the VDB's authorisation list.
    /// </summary>
    public class AuthorisationOverview
    {
        /// <summary>
        /// An int here, while Authorisation.Id is a string.
        /// </summary>
        [JsonProperty("authorisation_id")] public int AuthorisationId { get; set; }
        [JsonProperty("tax_id")] public string TaxId { get; set; }
        [JsonProperty("client_id")] public long? ClientId { get; set; }
        [JsonProperty("name")] public string Name { get; set; }
        [JsonProperty("prefilled_tax_return_status")] public string PrefilledTaxReturnStatus { get; set; }
        [JsonProperty("tax_number")] public List<AuthorisationTaxNumberItem> TaxNumber { get; set; }
        [JsonProperty("transfer_status")] public string TransferStatus { get; set; }
        [JsonProperty("transfer_status_message")] public string TransferStatusMessage { get; set; }
    }

    /// <summary>
    /// The answer to a batch post: the authorisations the VDB accepted and the ones it refused.
    /// </summary>
    public class BatchResponseAuthorisation
    {
        [JsonProperty("succeeded")] public IEnumerable<Authorisation> Succeeded { get; set; }
        [JsonProperty("failed")] public IEnumerable<FailedResource> Failed { get; set; }
    }

    /// <summary>
    /// Id names the refused record, and Reason gives the property and the text of the error.
    /// </summary>
    public class FailedResource
    {
        [JsonProperty("id")] public string Id { get; set; }
        [JsonProperty("reason")] public FailedReason Reason { get; set; }
    }

    public class FailedReason
    {
        [JsonProperty("error_property")] public string ErrorProperty { get; set; }
        [JsonProperty("error_description")] public string ErrorDescription { get; set; }
    }

    /// <summary>
    /// A notification address (Bekanntgabeadresse) of the organisation.
    /// </summary>
    public class Announcement
    {
        [JsonProperty("id")] public string Id { get; set; }
        [JsonProperty("name")] public string Name { get; set; }
        [JsonProperty("street")] public string Street { get; set; }
        [JsonProperty("zip_code")] public string ZipCode { get; set; }
        [JsonProperty("city")] public string City { get; set; }
    }

    public class FederalState
    {
        [JsonProperty("id")] public string Id { get; set; }
        [JsonProperty("name")] public string Name { get; set; }
    }

    /// <summary>
    /// The VDB helper turns Id into the orgId string placed in every organisation-scoped path.
    /// </summary>
    public class Organisation
    {
        [JsonProperty("id")] public int Id { get; set; }
        [JsonProperty("organisation_id_chamber")] public string OrganisationIdChamber { get; set; }
        [JsonProperty("organisation_name")] public string OrganisationName { get; set; }
        [JsonProperty("street")] public string Street { get; set; }
        [JsonProperty("zip_code")] public string ZipCode { get; set; }
        [JsonProperty("city")] public string City { get; set; }
    }
}
