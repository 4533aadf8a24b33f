/*
 * Sends tax authorisation records to the VDB web service through a caller-supplied HttpClient,
 * either as data to create or change them or as a request for a PDF form. The individual method
 * splits the records into new ones (POSTed), changed ones (PUT) and ones it refuses to change,
 * maps each to the API's Authorisation model and serialises it as JSON. After a successful create
 * it writes the server's new ID and status values back into the matching record in the caller's
 * list and calls Store on it. The PDF method posts every record, saves each returned PDF to the
 * user's personal folder and tries to open it. Both methods return the same list they were given.
 */
namespace Common.Business.Global.Elster.VdbVvw.API
{
    // Using references.
    using System;
    using System.IO;
    using System.Threading.Tasks;
    using System.Net.Http;
    using System.Collections.Generic;
    using System.Linq;
    using System.Diagnostics;
    using System.Text;
    using System.Net.Http.Headers;
    using System.Windows.Forms;
    using Newtonsoft.Json;
    using Common.Business.Global.Elster.VdbVvw.Models;
    using WeldeVia.Definitions;
    using static WeldeVia.Definitions.Enums;
    using Serilog;

    /// <summary>
    /// Repräsentiert die Klasse BerechtigungenPost.
    /// </summary>
    public static class BerechtigungenPost
    {
        /// <summary>
        /// Postet die Berechtigung einzeln.
        /// </summary>
        /// <param name="aktion">Die Aktion</param>
        /// <param name="apiClient">Der API Client</param>
        /// <param name="vrliste">Die VR Liste</param>
        /// <param name="organisationsID">Die Org ID</param>
        /// <returns></returns>
        public static async Task<IList<IVdbVvwRecht>> PostBerechtigungEinzelnAsync(string aktion, HttpClient apiClient, IList<IVdbVvwRecht> vrliste, string organisationsID)
        {
            Static.Trace.TraceInformation("Start {0}", System.Reflection.MethodBase.GetCurrentMethod().ToString());

            Log.Information("PostBerechtigungEinzelnAsync - Start");

            // Two buckets: records without a server ID are created, records with one are updated.
            // A record that already has an ID but is currently being transferred goes into neither
            // bucket and is not sent at all.
            List<IVdbVvwRecht> authorisationListe = new List<IVdbVvwRecht>();
            List<IVdbVvwRecht> authorisationListeUpdate = new List<IVdbVvwRecht>();
            foreach (IVdbVvwRecht vr in vrliste)
            {
                // An AuthorisationId of 0 marks a record that the server has not yet seen; any
                // other value is sent as the Id of a PUT request further down.
                if (vr.AuthorisationId == 0)
                {
                    // Anlegen
                    authorisationListe.Add(vr);
                }
                else
                {
                    // Update
                    if (vr.TransferStatus == AuthorisationTransferStatus.TransferOn)
                    {
                        //Änderungen an den Steuerdaten und der Vollmacht dürfen nicht übermittelt werden, solange der ÜbermittlungsStatus auf 'wird übermittelt' steht.
                        string str = $"#VDB20073\n\nDie Vollmacht von Mandant {vr.MandantNr} kann nicht geändert werden,\n" +
                        $"da sie bereits von der VDB an die Finanzverwaltung übertragen wurde.\n" +
                        $"Um die Vollmacht ändern zu können, muss sie zuerst storniert werden.";
                        // The modal box blocks until the user confirms, once for each blocked
                        // record. The record is left unchanged and stays in the returned list.
                        MessageBox.Show(str, "Hinweis", MessageBoxButtons.OK, MessageBoxIcon.Information);                        
                    } else
                    {
                        // dann Updaten
                        authorisationListeUpdate.Add(vr);
                    }
                }
            }

            // All creates are sent before any update, so a record created in this call is never
            // also updated in the same call.
            if (authorisationListe.Count() > 0)
            {
                List<Authorisation> authorisationListAPI = new List<Authorisation>();
                // von VDB berechtigungen zu Verwalten zu API Bibo Model
                foreach (IVdbVvwRecht item in authorisationListe)
                {
                    // Builds a fresh API model per record. The create and update blocks map the
                    // fields in the same way except for Id and the tax number status message.
                    Authorisation authorisation = new Authorisation();
                    // Private persons carry name, birth date and tax ID; everything else is
                    // treated as a legal person with company name, legal form and VAT ID. The
                    // fields of the other kind are set to empty strings.
                    if (item.AuthorisationPersonType == MandantenType.Privatperson)
                    {
                        authorisation.PersonType = "natural_person";
                        authorisation.Firstname = item.Vorname;
                        authorisation.Lastname = item.Name;
                        authorisation.Degree = item.Titel;                        
                        // Unlike the other dates, the birth date is formatted without a check for
                        // an empty or minimum value.
                        authorisation.DateOfBirth = item.Geburtstag.ToShortDateString();
                        authorisation.TaxId = item.SteuerId;
                        authorisation.CompanyName = "";
                        authorisation.LegalForm = "";
                        authorisation.VatId = "";
                    }
                    else
                    {
                        authorisation.PersonType = "legal_person";
                        authorisation.CompanyName = item.AuthorisationCompanyName;
                        // The local legal form is translated by the helper, and its result is sent
                        // in its string form.
                        authorisation.LegalForm = VdbVvwHelper.MappingAddToVDBRechtsform(item.AuthorisationRechtsform).ToString();
                        authorisation.VatId = item.AuthorisationUStId;
                        authorisation.Firstname = "";
                        authorisation.Lastname = "";
                        authorisation.Degree = "";
                        authorisation.DateOfBirth = "";
                        authorisation.TaxId = "";
                    }

                    // An empty Id goes with the POST of a new authorisation; the server assigns
                    // the real ID and reports it in the Location header.
                    authorisation.Id = ""; // authorisationID beim neu anlegen leer
                    // A null or DateTime.MinValue start date is sent as an empty string. Any other
                    // value is sent as a short date in the current thread culture.
                    authorisation.ValidFrom = item.AuthorisationGültigVon == null || item.AuthorisationGültigVon == DateTime.MinValue ? "" : Convert.ToDateTime(item.AuthorisationGültigVon).ToShortDateString();
                    // Midnight of the last day of year 9999 is not equal to DateTime.MaxValue,
                    // which carries the time 23:59:59.9999999, so both values are checked
                    // separately.
                    DateTime t9999t = new DateTime(9999, 12, 31, 0, 0, 0);
                    // An end date that is null, MinValue, MaxValue or that midnight value is sent
                    // as an empty string, so all four count as "no end date".
                    authorisation.ValidTo = item.Gueltigkeitsdauer == null || item.Gueltigkeitsdauer == DateTime.MinValue || item.Gueltigkeitsdauer == DateTime.MaxValue || item.Gueltigkeitsdauer == t9999t ? "" : Convert.ToDateTime(item.Gueltigkeitsdauer).ToShortDateString();
                    authorisation.AnnouncementId = item.AuthorisationAnnouncementId.ToString();
                    authorisation.Exclusion = item.AuthorisationExclusion;
                    // Both signature dates use the same rule as the start date: null or MinValue
                    // becomes an empty string.
                    authorisation.SignatureDate = item.AuthorisationSignatureDate == null || item.AuthorisationSignatureDate == DateTime.MinValue ? "" : Convert.ToDateTime(item.AuthorisationSignatureDate).ToShortDateString();
                    authorisation.SignaturePlace = item.AuthorisationSignaturePlace;
                    authorisation.SignatureDateAtt = item.AuthorisationSignatureDateAtt == null || item.AuthorisationSignatureDateAtt == DateTime.MinValue ? "" : Convert.ToDateTime(item.AuthorisationSignatureDateAtt).ToShortDateString();
                    authorisation.SignaturePlaceAtt = item.AuthorisationSignaturePlaceAtt;
                    authorisation.IsSubauthorisation = item.AuthorisationIsSubauthorisation;
                    authorisation.IsUnlimitedDataRetrieval = item.AuthorisationIsUnlimitedDataRetrieval;
                    authorisation.IsTaxAssessment = item.AuthorisationIsTaxAssessment;
                    authorisation.IsDigitalNotification = item.AuthorisationIsDigitalNotification;
                    authorisation.IsEnforcement = item.AuthorisationIsEnforcement;
                    authorisation.IsDeletePreviousAuthorisation = item.AuthorisationIsDeletePreviousAuthorisation;
                    // The client number is narrowed to int for the API model. The lookup after the
                    // response compares it again as a long.
                    authorisation.ClientId = (int)item.MandantNr;


                    // The transfer fields belong to the server's side of the record and are always
                    // sent empty.
                    authorisation.TransferStatus = "";
                    authorisation.TransferDate = "";
                    authorisation.TransferId = "";


                    List<AuthorisationTaxNumberItem> authorisationTaxNumberList = new List<AuthorisationTaxNumberItem>();


                    // Each tax office entry of the record becomes one tax number item. An empty
                    // list produces an empty TaxNumber array.
                    foreach (SteuernummerFinanzamtDaten item2 in item.SteuernummerFinanzamtListe)
                    {
                        AuthorisationTaxNumberItem sfd = new AuthorisationTaxNumberItem();
                        // A missing tax number, or one containing "NEU", is sent as an empty
                        // string. The tax office number and federal state are still sent for that
                        // entry.
                        if (item2.Steuernummer != null && !item2.Steuernummer.Contains("NEU"))
			            {
                            sfd.TaxNumber = item2.Steuernummer;
                        }
                        else
                        {
                            sfd.TaxNumber = string.Empty;
                        }
                        sfd.TaxOfficeId = (int)item2.FinanzamtsNr;
                        // The federal state is derived from the tax office number by the helper,
                        // not taken from the record.
                        sfd.FederalState = VdbVvwHelper.MappingAddToVDBBundesland(item2.FinanzamtsNr);
                        // Both the create and update paths label every tax number with the source
                        // "import".
                        sfd.Source = "import";
                        sfd.TaxNumberStatusMessage = "";
                        authorisationTaxNumberList.Add(sfd);
                    }
                    authorisation.TaxNumber = authorisationTaxNumberList;
                    // liste aufbauen
                    authorisationListAPI.Add(authorisation);
                }
                // Requests go one at a time, each awaited before the next, so records are created
                // in list order.
                foreach (Authorisation item in authorisationListAPI)
                {
                    string jsonString = JsonConvert.SerializeObject(item);
                    StringContent content = new StringContent(jsonString, System.Text.Encoding.UTF8);
                    // The content type is set explicitly to JSON with UTF-8, in place of the
                    // default text/plain header that StringContent sets.
                    content.Headers.ContentType = MediaTypeHeaderValue.Parse("application/json; charset=utf-8");

                    // URL mit Parametern
                    string uriaktion = VdbVvwAPIHelper.VDBGetUriForAction(aktion, organisationsID, null);
                    // The URI for a create comes from the caller's aktion and the organisation and
                    // has no ID part.
                    HttpResponseMessage apiResult = await apiClient.PostAsync(uriaktion, content);
                    if (apiResult.IsSuccessStatusCode)
                    {
                        Log.Information("PostBerechtigungEinzelnAsync - Neuanlage >> CliendID " + item.ClientId.ToString() + " / " + apiResult.Content.ReadAsStringAsync().Result);
                        Log.Information("PostBerechtigungEinzelnAsync - Neuanlage - apiResult.Headers.Location holen");
                        // On success the new ID is read from the Location header; the code expects
                        // this header to be present.
                        string tmpHeadersLocation = apiResult.Headers.Location.OriginalString;
                        Log.Information("PostBerechtigungEinzelnAsync - Neuanlage - apiResult.Headers.Location: [" + tmpHeadersLocation + "]");

                        // bei uns an das Ende der URL hängt die neu angelegte AuthorisationID dran
                        List<string> listcombinID = new List<string>();
                        // Splits the location path on '/'. For example, a Location of "a/b/57"
                        // gives the segments "a", "b" and "57".
                        foreach (string item2 in tmpHeadersLocation.Split('/'))
                        {
                            listcombinID.Add(item2);
                        }

                        string authorisationID = "0";
                        int count = 0;
                        if (listcombinID != null)
                        {
                            count = listcombinID.Count();
                            // The last segment is the new ID, so "a/b/57" gives "57". A trailing
                            // slash would give an empty last segment.
                            authorisationID = listcombinID[count - 1];
                            Log.Information("PostBerechtigungEinzelnAsync - Neuanlage - neue AuthorisationID [" + authorisationID + "]");
                        }
                        else
                        {
                            Log.Information("PostBerechtigungEinzelnAsync - Neuanlage - keine neue AuthorisationID gefunden.");
                        }
                        // werte zurückscheiben auf den richtigen Datensatz
                        Log.Information("PostBerechtigungEinzelnAsync - Neuanlage - Start Werte zurückschreiben in den richtigen Datensatz");

                        IVdbVvwRecht temItem = null;
                        // The sent model is matched back to a record in the caller's list. Private
                        // persons are matched by tax ID, and legal persons by client number where
                        // the tax ID is null or empty.
                        if (item.PersonType == "natural_person")
                        {
                            // Only the first match is used, so when two records share a tax ID
                            // only the first one receives the new ID.
                            temItem = vrliste.Where(x => x.SteuerId == item.TaxId).FirstOrDefault();
                        }
                        else
                        {
                            temItem = vrliste.Where(x => (long)x.MandantNr == item.ClientId && (x.SteuerId == null || x.SteuerId == "")).FirstOrDefault();
                        }

                        if (temItem != null)
                        {
                            // Both IDs are parsed from strings, so a non-numeric location segment
                            // or organisation ID makes Convert.ToInt32 throw a FormatException.
                            temItem.AuthorisationId = Convert.ToInt32(authorisationID);
                            temItem.OrganisationId = Convert.ToInt32(organisationsID);
                            temItem.BearbeitetAm = DateTime.Now;
                            // A newly created record gets the status Neu, the prefilled tax return
                            // status AngekommenNichtAbgeholt and the change type Angelegt. It is
                            // then stored.
                            temItem.Status = AntragsStatus.Neu;
                            temItem.AuthorisationOverviewPrefilled_tax_return_status = TaxReturnStatus.AngekommenNichtAbgeholt;
                            temItem.Aenderungstyp = EnumAenderungstyp.Angelegt;
                            temItem.Store();
                            Log.Information("PostBerechtigungEinzelnAsync - Neuanlage - Werte zurückschreiben in den richtigen Datensatz - Vollmacht gespeichert");
                        }
                        else
                        {
                            // When no record matches, the server-side create still stands, but the
                            // local record keeps AuthorisationId 0.
                            Log.Information("PostBerechtigungEinzelnAsync - Neuanlage - Werte zurückschreiben in den richtigen Datensatz - Vollmacht IST NULL");
                        }
                        Log.Information("PostBerechtigungEinzelnAsync - Neuanlage - Ende Werte zurückschreiben in den richtigen Datensatz");
                    }
                    else
                    {
                        Log.Information("PostBerechtigungEinzelnAsync Neuanlage - apiResult.IsSuccessStatusCode false >> ErrorHandling_VDB");
                        // A failed create is handed to the VDB error helper, and no local record
                        // is changed for it.
                        VdbVvwAPIHelper.ErrorHandling_VDB(apiResult);
                    }
                }

            }


            // Update phase: only records with an ID whose transfer status is not TransferOn reach
            // this block.
            if (authorisationListeUpdate.Count() > 0)
            {
                List<Authorisation> authorisationListAPI = new List<Authorisation>();
                // von VDB berechtigungen zu Verwalten zu API Bibo Model
                foreach (IVdbVvwRecht item in authorisationListeUpdate)
                {
                    Authorisation authorisation = new Authorisation();

                    if (item.AuthorisationPersonType == MandantenType.Privatperson)
                    {
                        authorisation.PersonType = "natural_person";
                        authorisation.Firstname = item.Vorname;
                        authorisation.Lastname = item.Name;
                        authorisation.Degree = item.Titel;
                        authorisation.DateOfBirth = item.Geburtstag.ToShortDateString();
                        authorisation.TaxId = item.SteuerId;
                        authorisation.CompanyName = "";
                        authorisation.LegalForm = "";
                        authorisation.VatId = "";
                    }
                    else
                    {
                        authorisation.PersonType = "legal_person";
                        authorisation.CompanyName = item.AuthorisationCompanyName;
                        authorisation.LegalForm = VdbVvwHelper.MappingAddToVDBRechtsform(item.AuthorisationRechtsform).ToString();
                        authorisation.VatId = item.AuthorisationUStId;
                        authorisation.Firstname = "";
                        authorisation.Lastname = "";
                        authorisation.Degree = "";
                        authorisation.DateOfBirth = "";
                        authorisation.TaxId = "";
                    }

                    // The existing server ID is put into the body and also into the URI of the PUT
                    // request.
                    authorisation.Id = item.AuthorisationId.ToString();
                    authorisation.ValidFrom = item.AuthorisationGültigVon == null || item.AuthorisationGültigVon == DateTime.MinValue ? "" : Convert.ToDateTime(item.AuthorisationGültigVon).ToShortDateString();
                    DateTime t9999t = new DateTime(9999, 12, 31, 0, 0, 0);
                    authorisation.ValidTo = item.Gueltigkeitsdauer == null || item.Gueltigkeitsdauer == DateTime.MinValue || item.Gueltigkeitsdauer == DateTime.MaxValue || item.Gueltigkeitsdauer == t9999t ? "" : Convert.ToDateTime(item.Gueltigkeitsdauer).ToShortDateString();
                    authorisation.AnnouncementId = item.AuthorisationAnnouncementId.ToString();
                    authorisation.Exclusion = item.AuthorisationExclusion;
                    authorisation.SignatureDate = item.AuthorisationSignatureDate == null || item.AuthorisationSignatureDate == DateTime.MinValue ? "" : Convert.ToDateTime(item.AuthorisationSignatureDate).ToShortDateString();
                    authorisation.SignaturePlace = item.AuthorisationSignaturePlace;
                    authorisation.SignatureDateAtt = item.AuthorisationSignatureDateAtt == null || item.AuthorisationSignatureDateAtt == DateTime.MinValue ? "" : Convert.ToDateTime(item.AuthorisationSignatureDateAtt).ToShortDateString();
                    authorisation.SignaturePlaceAtt = item.AuthorisationSignaturePlaceAtt;
                    authorisation.IsSubauthorisation = item.AuthorisationIsSubauthorisation;
                    authorisation.IsUnlimitedDataRetrieval = item.AuthorisationIsUnlimitedDataRetrieval;
                    authorisation.IsTaxAssessment = item.AuthorisationIsTaxAssessment;
                    authorisation.IsDigitalNotification = item.AuthorisationIsDigitalNotification;
                    authorisation.IsEnforcement = item.AuthorisationIsEnforcement;
                    authorisation.IsDeletePreviousAuthorisation = item.AuthorisationIsDeletePreviousAuthorisation;
                    authorisation.ClientId = (int)item.MandantNr;
                    authorisation.TransferStatus = "";
                    authorisation.TransferDate = "";
                    authorisation.TransferId = "";

                    List<AuthorisationTaxNumberItem> authorisationTaxNumberList = new List<AuthorisationTaxNumberItem>();

                    foreach (SteuernummerFinanzamtDaten item2 in item.SteuernummerFinanzamtListe)
                    {
                        AuthorisationTaxNumberItem sfd = new AuthorisationTaxNumberItem();
                        if (item2.Steuernummer != null && !item2.Steuernummer.Contains("NEU"))
                        {
                            sfd.TaxNumber = item2.Steuernummer;
                        } else
                        { 
                            sfd.TaxNumber = string.Empty; 
                        }
                        sfd.TaxOfficeId = (int)item2.FinanzamtsNr;
                        sfd.FederalState = VdbVvwHelper.MappingAddToVDBBundesland(item2.FinanzamtsNr);
                        sfd.Source = "import";
                        // For updates, the tax number status message carries the record's transfer
                        // status message unless the transfer status is the enum's default value.
                        sfd.TaxNumberStatusMessage = item.TransferStatus != default(AuthorisationTransferStatus) ? item.AuthorisationOverviewTransfer_status_message : "";
                        authorisationTaxNumberList.Add(sfd);
                    }
                    authorisation.TaxNumber = authorisationTaxNumberList;
                    // liste aufbauen
                    authorisationListAPI.Add(authorisation);
                }
                foreach (Authorisation item in authorisationListAPI)
                {
                    string jsonString = JsonConvert.SerializeObject(item);
                    StringContent content = new StringContent(jsonString, System.Text.Encoding.UTF8);
                    content.Headers.ContentType = MediaTypeHeaderValue.Parse("application/json; charset=utf-8");

                    // URL mit Parametern
                    aktion = "PutBerechtigungEinzeln";
                    string uriaktion = VdbVvwAPIHelper.VDBGetUriForAction(aktion, organisationsID, item.Id.ToString());
                    // The update is sent with PUT, and the server's ID goes into the URI.
                    HttpResponseMessage apiResult = await apiClient.PutAsync(uriaktion, content);
                    if (apiResult.IsSuccessStatusCode)
                    {
                        Log.Information("PostBerechtigungEinzelnAsync - Update >> CliendID " + item.ClientId.ToString() + " / " + apiResult.Content.ReadAsStringAsync().Result);
                        // werte zurückscheiben auf den richtigen Datensatz
                        Log.Information("PostBerechtigungEinzelnAsync - Update - Start Werte zurückschreiben in den richtigen Datensatz");

                        IVdbVvwRecht temItem = null;
                        if (item.PersonType == "natural_person")
                        {
                            temItem = vrliste.Where(x => x.SteuerId == item.TaxId).FirstOrDefault();
                        }
                        else
                        {
                            // Unlike the create lookup, a legal person matches here only when its
                            // tax ID is null. A record whose tax ID is an empty string is not
                            // found.
                            temItem = vrliste.Where(x => (long)x.MandantNr == item.ClientId && x.SteuerId == null).FirstOrDefault();
                        }

                        if (temItem != null)
                        {
                            // After a successful update only the edit timestamp is changed before
                            // Store; status and change type stay as they were.
                            temItem.BearbeitetAm = DateTime.Now;
                            temItem.Store();
                            Log.Information("PostBerechtigungEinzelnAsync - Update - Werte zurückschreiben in den richtigen Datensatz - Vollmacht gespeichert");
                        }
                        else
                        {
                            Log.Information("PostBerechtigungEinzelnAsync - Update - Werte zurückschreiben in den richtigen Datensatz - Vollmacht IST NULL");
                        }
                        Log.Information("PostBerechtigungEinzelnAsync - Update - Ende Werte zurückschreiben in den richtigen Datensatz");
                    }
                    else
                    {
                        Log.Information("PostBerechtigungEinzelnAsync Update - apiResult.IsSuccessStatusCode false >> ErrorHandling_VDB");
                        // A failed update is handed to the same error helper as a failed create,
                        // and the local record is not stored.
                        VdbVvwAPIHelper.ErrorHandling_VDB(apiResult);
                    }
                }
            }
            // Returns the caller's own list instance; the records that were matched after a create
            // now carry the values written back above.
            return vrliste;
        }

        /// <summary>
        /// Postet die Berechtigung als PDF.
        /// </summary>
        /// <param name="aktion">Die Aktion</param>
        /// <param name="apiClient">Der API Client</param>
        /// <param name="vrliste">Die VR Liste</param>
        /// <returns></returns>
        public static async Task<IList<IVdbVvwRecht>> PostBerechtigungPDFAsync(string aktion, HttpClient apiClient, IList<IVdbVvwRecht> vrliste, string organisationsID)
        {
            // Requests a PDF authorisation form for each record. No record is changed or stored
            // here.
            Static.Trace.TraceInformation("Start {0}", System.Reflection.MethodBase.GetCurrentMethod().ToString());

            Log.Information("PostBerechtigungPDFAsync - Start");

            List<Authorisation> authorisationListAPI = new List<Authorisation>();
            // von VDB berechtigungen zu Verwalten zu API Bibo Model
            foreach (IVdbVvwRecht item in vrliste)
            {
                Authorisation authorisation = new Authorisation();
                if (item.AuthorisationPersonType == MandantenType.Privatperson)
                {
                    authorisation.PersonType = "natural_person";
                    authorisation.Firstname = item.Vorname;
                    authorisation.Lastname = item.Name;
                    authorisation.Degree = item.Titel;
                    authorisation.DateOfBirth = item.Geburtstag.ToShortDateString();
                    authorisation.TaxId = item.SteuerId;
                    authorisation.CompanyName = "";
                    authorisation.LegalForm = "";
                    authorisation.VatId = "";
                }
                else
                {
                    authorisation.PersonType = "legal_person";
                    authorisation.CompanyName = item.AuthorisationCompanyName;
                    authorisation.LegalForm = VdbVvwHelper.MappingAddToVDBRechtsform(item.AuthorisationRechtsform).ToString();
                    authorisation.VatId = item.AuthorisationUStId;
                    authorisation.Firstname = "";
                    authorisation.Lastname = "";
                    authorisation.Degree = "";
                    authorisation.DateOfBirth = "";
                    authorisation.TaxId = "";
                }

                // The Id is sent as it stands, so a record not yet created is sent with "0".
                authorisation.Id = item.AuthorisationId.ToString();
                authorisation.ValidFrom = item.AuthorisationGültigVon == null || item.AuthorisationGültigVon == DateTime.MinValue ? "" : Convert.ToDateTime(item.AuthorisationGültigVon).ToShortDateString();
                DateTime t9999t = new DateTime(9999, 12, 31, 0, 0, 0);
                authorisation.ValidTo = item.Gueltigkeitsdauer == null || item.Gueltigkeitsdauer == DateTime.MinValue || item.Gueltigkeitsdauer == DateTime.MaxValue || item.Gueltigkeitsdauer == t9999t ? "" : Convert.ToDateTime(item.Gueltigkeitsdauer).ToShortDateString();
                authorisation.AnnouncementId = item.AuthorisationAnnouncementId.ToString();
                authorisation.Exclusion = item.AuthorisationExclusion;
                authorisation.SignatureDate = item.AuthorisationSignatureDate == null || item.AuthorisationSignatureDate == DateTime.MinValue ? "" : Convert.ToDateTime(item.AuthorisationSignatureDate).ToShortDateString();
                authorisation.SignaturePlace = item.AuthorisationSignaturePlace;
                authorisation.SignatureDateAtt = item.AuthorisationSignatureDateAtt == null || item.AuthorisationSignatureDateAtt == DateTime.MinValue ? "" : Convert.ToDateTime(item.AuthorisationSignatureDateAtt).ToShortDateString();
                authorisation.SignaturePlaceAtt = item.AuthorisationSignaturePlaceAtt;
                authorisation.IsSubauthorisation = item.AuthorisationIsSubauthorisation;
                authorisation.IsUnlimitedDataRetrieval = item.AuthorisationIsUnlimitedDataRetrieval;
                authorisation.IsTaxAssessment = item.AuthorisationIsTaxAssessment;
                authorisation.IsDigitalNotification = item.AuthorisationIsDigitalNotification;
                authorisation.IsEnforcement = item.AuthorisationIsEnforcement;
                authorisation.IsDeletePreviousAuthorisation = item.AuthorisationIsDeletePreviousAuthorisation;
                authorisation.ClientId = (int)item.MandantNr;
                authorisation.TransferStatus = "";
                authorisation.TransferDate = "";
                authorisation.TransferId = "";
                List<AuthorisationTaxNumberItem> authorisationTaxNumberList = new List<AuthorisationTaxNumberItem>();

                foreach (SteuernummerFinanzamtDaten item2 in item.SteuernummerFinanzamtListe)
                {
                    AuthorisationTaxNumberItem sfd = new AuthorisationTaxNumberItem();
                    // Tax numbers are sent unchanged here, including null values and values
                    // containing "NEU".
                    sfd.TaxNumber = item2.Steuernummer;
                    sfd.TaxOfficeId = (int)item2.FinanzamtsNr;
                    sfd.FederalState = VdbVvwHelper.MappingAddToVDBBundesland(item2.FinanzamtsNr);
                    sfd.Source = "import";
                    sfd.TaxNumberStatusMessage = item.TransferStatus != default(AuthorisationTransferStatus) ? item.AuthorisationOverviewTransfer_status_message : "";
                    authorisationTaxNumberList.Add(sfd);
                }
                authorisation.TaxNumber = authorisationTaxNumberList;
                // liste aufbauen
                authorisationListAPI.Add(authorisation);
            }

            // The PDFs are requested one after another; each response is saved and opened before
            // the next request is sent.
            foreach (Authorisation item in authorisationListAPI)
            {
                string jsonString = JsonConvert.SerializeObject(item);
                // The complete JSON body, with names, tax IDs and dates of birth, is written to
                // the log.
                Log.Information("PostBerechtigungPDFAsync >> Item jsonString: " + jsonString);
                StringContent content = new StringContent(jsonString, System.Text.Encoding.UTF8);
                content.Headers.ContentType = MediaTypeHeaderValue.Parse("application/json; charset = utf-8");

                // URL mit Parametern
                string uriaktion = VdbVvwAPIHelper.VDBGetUriForAction(aktion, organisationsID, null);
                Log.Information("PostBerechtigungPDFAsync >> uriaktion: " + uriaktion);

                HttpResponseMessage apiResult = await apiClient.PostAsync(uriaktion, content);
                Log.Information("PostBerechtigungPDFAsync >> apiResult: " + apiResult.IsSuccessStatusCode.ToString());
                if (apiResult.IsSuccessStatusCode)
                {
                    // The response body is read as raw bytes and written to disk unchanged.
                    var file = apiResult.Content.ReadAsByteArrayAsync().Result;
                    //"\ \ / : * ? \" < > |"
                    string companyNameAPI = GetCompanyNameWithoutSpecialcharacter(item.CompanyName);
                    // The file name depends on the person type. Private persons are named by tax
                    // ID, legal persons by the cleaned company name.
                    string Filename = item.PersonType == "natural_person" ? $"Standardvollmacht_{item.TaxId}.pdf" : $"Standardvollmacht_{companyNameAPI}.pdf";
                    Log.Information("PostBerechtigungPDFAsync >> CliendID " + item.ClientId.ToString() + " / Datei " + Filename);

                    // The file goes into the user's personal documents folder. Two records with
                    // the same tax ID or the same cleaned company name give the same path.
                    string MyDocumentsFilename = System.Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\" + Filename;
                    // WriteAllBytes replaces an existing file of the same name, so a later PDF
                    // overwrites an earlier one with the same name.
                    File.WriteAllBytes(MyDocumentsFilename, file);
                    // Opens the PDF with the shell's default handler for the file type. One viewer
                    // is started for each successful item; if none can be started, the saved file
                    // stays and the next item is still requested.
                    try
                    {
                        Process.Start(MyDocumentsFilename);
                    }
                    catch (System.ComponentModel.Win32Exception ex)
                    {
                        // Only a Win32Exception from starting the viewer is caught and logged.
                        // Other exceptions go to the caller.
                        Log.Information("PostBerechtigungPDFAsync - PDF nicht geöffnet: " + MyDocumentsFilename + " / " + ex.Message);
                    }
                }
                else
                {
                    Log.Information("PostBerechtigungPDFAsync - apiResult.IsSuccessStatusCode false >> ErrorHandling_VDB");
                    // Failed PDF requests go to the VDB error helper, and no file is written for
                    // them.
                    VdbVvwAPIHelper.ErrorHandling_VDB(apiResult);
                }
            }
            // The list is returned unchanged, since this method only reads the records.
            return vrliste;
        }

        /// <summary>
        /// Removes the nine characters \ / : * ? &lt; &gt; | and " from a company name. For
        /// example, "A/B: GmbH" becomes "AB GmbH".
        /// </summary>
        private static string GetCompanyNameWithoutSpecialcharacter(string companyName)
        {
            // Keeps the original name only for the log entry, because the parameter itself is
            // overwritten by the replacements.
            string compName = companyName;
            string[] specialChars = new string[] { "\\", "/", ":", "*", "?", "<", ">", "|", "\"" };
            // Each character is removed in turn with Replace, so every occurrence goes, and the
            // rest of the name keeps its order and spacing.
            specialChars.ToList().ForEach(sc => companyName = companyName.Replace(sc, string.Empty));
            Log.Information("PostBerechtigungPDFAsync >> GetCompanyNameWithoutSonderzeichen() von " + compName + " zu " + companyName + " konvertiert");
            return companyName;
        }

    }
}
