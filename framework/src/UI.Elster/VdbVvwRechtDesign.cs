/*
 * Implements IVdbVvwRecht with plain auto-properties, so a record can be created, edited and
 * serialized with no storage behind it. No property checks its value, and setting one property
 * never changes another.
 */
using System;
using System.Collections.Generic;
using WeldeVia.Definitions;

namespace Common.UI.Global.Elster.VdbVvw
{
    /// <summary>
    /// Eine Vollmacht ohne BO-Library, für Testdaten der Oberfläche und deren XML-Ablage;
    /// Store, Delete und Reorganize ändern nichts und melden 0.
    /// </summary>
    [Serializable]
    public class VdbVvwRechtDesign : IVdbVvwRecht
    {
        public int Aenderungstyp { get; set; }
        public DateTime? Antragsdatum { get; set; }
        public string AntragsId { get; set; }
        public string ArtdesRechts { get; set; }
        /// <summary>
        /// Non-nullable DateTime properties such as BearbeitetAm, Geburtstag and LetzterBelegabruf
        /// start at DateTime.MinValue when not set, while the nullable ones start at null.
        /// </summary>
        public DateTime BearbeitetAm { get; set; }
        public string BearbeitetVon { get; set; }
        public string CertGuid { get; set; }
        public string Fehler { get; set; }
        public DateTime Geburtstag { get; set; }
        public DateTime? Gueltigkeitsdauer { get; set; }
        /// <summary>
        /// Unsigned, so this value cannot be negative.
        /// </summary>
        public uint MandantNr { get; set; }
        public bool IsKanzlei { get; set; }
        public string Name { get; set; }
        public string Vorname { get; set; }
        public string Titel { get; set; }
        public string Ordnungsbegriff { get; set; }
        public AntragsStatus Status { get; set; }
        public string SteuerId { get; set; }
        public string Transferticket { get; set; }
        public string ItemId { get; set; }
        public DateTime LetzterBelegabruf { get; set; }
        public VDBVersion VdbVersion { get; set; }
        public Enums.MandantenType AuthorisationPersonType { get; set; }
        public string AuthorisationCompanyName { get; set; }
        public Enums.Rechtsform AuthorisationRechtsform { get; set; }
        public string AuthorisationUStId { get; set; }
        public int AuthorisationId { get; set; }
        public int OrganisationId { get; set; }
        public AuthorisationTransferStatus TransferStatus { get; set; }
        public TaxReturnStatus AuthorisationOverviewPrefilled_tax_return_status { get; set; }
        public string AuthorisationOverviewPrefilled_tax_return_status_message { get; set; }
        public string AuthorisationOverviewTransfer_status_message { get; set; }
        public DateTime? AuthorisationGültigVon { get; set; }
        public int AuthorisationAnnouncementId { get; set; }
        public string AuthorisationExclusion { get; set; }
        public DateTime? AuthorisationSignatureDate { get; set; }
        public string AuthorisationSignaturePlace { get; set; }
        public DateTime? AuthorisationSignatureDateAtt { get; set; }
        public string AuthorisationSignaturePlaceAtt { get; set; }
        public bool AuthorisationIsSubauthorisation { get; set; }
        public bool AuthorisationIsUnlimitedDataRetrieval { get; set; }
        public bool AuthorisationIsTaxAssessment { get; set; }
        public bool AuthorisationIsDigitalNotification { get; set; }
        public bool AuthorisationIsEnforcement { get; set; }
        public bool AuthorisationIsDeletePreviousAuthorisation { get; set; }
        public DateTime? AuthorisationTransferDate { get; set; }
        public DateTime? LastSynchronisationAt { get; set; }
        /// <summary>
        /// Starts as null, not as an empty list, so code that iterates it must assign a list first
        /// or check for null.
        /// </summary>
        public List<SteuernummerFinanzamtDaten> SteuernummerFinanzamtListe { get; set; }
        /// <summary>
        /// No state changes in any of these three calls, so after Delete the object still holds all
        /// its values.
        /// </summary>
        public int Delete() => 0;
        public int Store() => 0;
        public int Reorganize() => 0;
        /// <summary>
        /// There is nothing to release, so the object stays usable after Dispose and can be
        /// disposed any number of times.
        /// </summary>
        public void Dispose() { }
    }
}
