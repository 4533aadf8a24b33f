using System;
using System.Collections.Generic;
using WeldeVia.Definitions;

namespace Common.UI.Global.Elster.VdbVvw
{
    /// <summary>
    /// Eine Vollmacht ohne BO-Library, für Testdaten der Oberfläche und deren XML-Ablage (wie VastRechtDesign).
    /// </summary>
    [Serializable]
    public class VdbVvwRechtDesign : VastRechtDesign, IVdbVvwRecht
    {
        public string Titel { get; set; }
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
        public List<SteuernummerFinanzamtDaten> SteuernummerFinanzamtListe { get; set; }
    }
}
