/*
 * Synchronises locally stored authorisation records (IVdbVvwRecht) with a remote authorisation
 * database reached over HTTP, in two forms: GetBerechtigungListeEinzelnAsync refreshes only the
 * records passed in, while GetBerechtigungListeAsync walks every authorisation the service lists
 * and can also create records for clients found in the local client library. Both GET an overview
 * list first, then POST a comma-separated id list to fetch full details in one batch. Overview
 * entries are then matched to local records by authorisation id, tax id, tax number or client
 * number, status fields are copied across and Store() is called. Batch details are applied
 * afterwards, and tax numbers known remotely but not locally are collected, shown in a dialog and
 * optionally written to a text file on a separate STA thread. A static lock object and a static
 * library context are shared by the code that opens the client library.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows.Forms;
using Dorrinex.Configuration;
using Dorrinex.Framework.Base;
using Common.Business.Global.Elster.VdbVvw.Models;
using Common.UI.Global.Elster;
using Newtonsoft.Json;
using WeldeVia.Definitions;
using Serilog;

namespace Common.Business.Global.Elster.VdbVvw.API
{
    /// <summary>
    /// Holds no per-call state of its own apart from static fields: _lockObject and _context are
    /// shared by every call that opens the client library, and listeVollmachtMitNeuerStNr carries
    /// rows from the tax-number dialog to the save thread, so two synchronisation runs share them.
    /// </summary>
    public static class BerechtigungenGet
    {
        /// <summary>
        /// Serialises the library sessions opened by GetBerechtigungListeAsync and
        /// GetSteuernummernMandantenstamm, so these two code paths do not work in the client
        /// library at the same time on different threads.
        /// </summary>
        private static readonly object _lockObject = new object();
        /// <summary>
        /// Library lock context kept between calls of GetSteuernummernMandantenstamm; it starts as
        /// null, the first call obtains it with Lock() and later calls pass it to ReLock().
        /// </summary>
        private static IContext _context = null;
        /// <summary>
        /// Replaced by a new RechteDataProvider each time GetBerechtigungListeAsync has clients to
        /// add; that same instance is then asked for its system messages, so record creation and
        /// message retrieval must go through one instance.
        /// </summary>
        private static IRechteDataProvider rechteDataProvider;

        /// <summary>
        /// Refreshes only the records the caller passed in vrliste, restricted to the organisation
        /// named by organisationsID, which is compared as text with each record's OrganisationId.
        /// It GETs the overview for aktion, POSTs the stored AuthorisationIds of the eligible
        /// records for details, matches each record to an overview entry, shows a notice for
        /// records it could not match, applies batch details and offers new tax numbers. The same
        /// list instance is returned with its records changed and stored in place; no record is
        /// added to it or removed from it.
        /// </summary>
        public static async Task<IList<IVdbVvwRecht>> GetBerechtigungListeEinzelnAsync(string aktion, HttpClient apiClient, IList<IVdbVvwRecht> vrliste, string organisationsID, VdbVvwAPIHelper vdbVvwAPIHelper)
        {
            Static.Trace.TraceInformation("Start {0}", System.Reflection.MethodBase.GetCurrentMethod().ToString());
            Log.Information($"GetBerechtigungListeEinzelnAsync - Start");

            // Stays null unless the overview GET succeeds; every later read of it sits behind
            // IsSuccessGetAuthorisationListe.
            List<AuthorisationOverview> authorisationListe = null;
            // _zugeordnet collects records matched to an overview entry by any criterion, and
            // _nichtZugeordnet collects records whose second-stage search found nothing; the
            // latter feeds the notice shown to the user.
            List<IVdbVvwRecht> _zugeordnet = new List<IVdbVvwRecht>();
            List<IVdbVvwRecht> _nichtZugeordnet = new List<IVdbVvwRecht>();

            // The selection is split before matching into records of this organisation or with
            // OrganisationId 0, records of another organisation, and the part of the first group
            // whose AuthorisationId found no overview entry.
            List<IVdbVvwRecht> vrlisteForOrganisation = new List<IVdbVvwRecht>();
            List<IVdbVvwRecht> vrlisteOtherOrganisation = new List<IVdbVvwRecht>();
            List<IVdbVvwRecht> vrlisteForOrganisation_keineZuordnung = new List<IVdbVvwRecht>();

            // The matching stage runs only when the overview GET succeeded, and batch details are
            // applied only when the batch POST succeeded and was parsed.
            bool IsSuccessGetAuthorisationListe = false;
            bool IsSuccessGetAuthorisationListeDetails = false;

            // Ids for the batch request as decimal text, their count and the comma-joined request
            // body; batchAuthorisation stays null unless the POST succeeds.
            List<string> authorisationIdList = new List<string>();
            int count = 0;
            string stringId = string.Empty;
            BatchResponseAuthorisation batchAuthorisation = null;

            Log.Information($"GetBerechtigungListeEinzelnAsync - Start gewählte VrListe im Grid des VVW");
            // Logs client number, tax id and version of each selected record; vrliste is
            // enumerated here, so the caller must not pass null.
            foreach (IVdbVvwRecht item in vrliste)
            {
                Log.Information($"GetBerechtigungListeEinzelnAsync - Ausgewählt wurde Mandant Nr. " + item.MandantNr.ToString() + "/" + item.SteuerId + "/" + item.VdbVersion.ToString());
            }
            Log.Information($"GetBerechtigungListeEinzelnAsync - Ende gewählte VrListe im Grid des VVW");

            // Each step raises a progress event bounded 0 to 1 at its start and raises it again
            // with MaxCount set to 0 when it ends; loop steps further down raise one event per
            // item in between.
            ProgressEventArgs progressEvent = new ProgressEventArgs(string.Empty, string.Empty, "Zugriff auf Vollmachtsdatenbank - Vollmachtsübersicht holen", 0, 1);
            ApplicationFactory.Application.OnRaiseProgress(vdbVvwAPIHelper, progressEvent);

            //Access VDB
            ///1. Access All
            Log.Information($"GetBerechtigungListeEinzelnAsync - API-Zugriffe BEGINN");
            Log.Information($"GetBerechtigungListeEinzelnAsync 1. API-Zugriff Holen aller Berechtigungen aus der VDB im Format AuthorisationOverview>>");
            // The first request uses the caller's aktion, so the caller chooses which overview
            // endpoint is read; organisationsID is passed into the URI as well.
            string requestUri = VdbVvwAPIHelper.VDBGetUriForAction(aktion, organisationsID, null);
            var apiResult = await apiClient.GetAsync(requestUri);
            // On success the body is parsed as a JSON array of AuthorisationOverview; any other
            // status goes to ErrorHandling_VDB, and the whole matching stage below is then
            // skipped.
            if (apiResult.IsSuccessStatusCode)
            {
                var result = apiResult.Content.ReadAsStringAsync().Result;
                authorisationListe = JsonConvert.DeserializeObject<List<AuthorisationOverview>>(result);
                IsSuccessGetAuthorisationListe = true;
                // The body is read a second time only to write it to the log.
                Log.Information($"GetBerechtigungListeEinzelnAsync - VDB sendet komplette Liste >> " + apiResult.Content.ReadAsStringAsync().Result);
            }
            else
            {
                Log.Information($"GetBerechtigungListeEinzelnAsync - VDB Vollmachten holen - apiResult.IsSuccessStatusCode false >> ErrorHandling_VDB");
                VdbVvwAPIHelper.ErrorHandling_VDB(apiResult);
            }
            progressEvent.MaxCount = 0;
            ApplicationFactory.Application.OnRaiseProgress(vdbVvwAPIHelper, progressEvent);

            progressEvent = new ProgressEventArgs(string.Empty, string.Empty, "Zugriff auf Vollmachtsdatenbank - Vollmachtsdetails holen", 0, 1);
            ApplicationFactory.Application.OnRaiseProgress(vdbVvwAPIHelper, progressEvent);
            ///2. Access Selected Ids
            Log.Information($"GetBerechtigungListeEinzelnAsync 2. API-Zugriff Abschließende Details aller Vollmachten per Batch holen >>");
            if (vrliste != null)
            {
                //workaround from #10050 Fehlermeldung VDB - vermutlich hat die VDB bei Neuanlagen aus dem VVW die erzeugten AuthorisationIds selbst ersetzt und den
                // Wert von 56545644 Beispiel Nr. 1 zu 9238475 Beispiel Nr. 2 geändert. Da der Nr. 1 in der VDB nicht auffindbar ist, wird wegen dieser Nr. 1 der gesamte Batch abgelehnt.
                foreach (var item in vrliste)
                {
                    // Ids of 0 are skipped, and the organisation test compares text, so
                    // organisationsID must be the plain decimal form of the id: "42" matches
                    // OrganisationId 42, "042" does not.
                    if (item.AuthorisationId != 0)
                    {
                        if(item.OrganisationId.ToString() == organisationsID)
                        {
                            authorisationIdList.Add(item.AuthorisationId.ToString());                            
                        }
                    }
                }

                // With no eligible id the POST is not sent, IsSuccessGetAuthorisationListeDetails
                // stays false and no batch details are applied later.
                count = authorisationIdList.Count();

                if (count > 0)
                {
                    // Builds the request body; ids 1001 and 1002 become "1001,1002".
                    stringId = string.Join(",", authorisationIdList.Select(x => x.ToString()).ToArray());
                    Log.Information($"GetBerechtigungListeEinzelnAsync - Batch holt für alle Ids >> Anzahl: " + count.ToString() + " / IDs:" + stringId);

                    ///3. Post

                    aktion = "PostBerechtigungListeBatch";
                    // aktion is overwritten so the second URI targets the batch endpoint; the
                    // caller's value was already used for the first request.
                    requestUri = VdbVvwAPIHelper.VDBGetUriForAction(aktion, organisationsID, null);

                    // The id list is sent as UTF-8 plain text, not JSON, and the Content-Type is
                    // replaced by an explicitly parsed text/plain value carrying charset=utf-8.
                    StringContent httpContent = new StringContent(stringId, System.Text.Encoding.UTF8);
                    httpContent.Headers.ContentType = System.Net.Http.Headers.MediaTypeHeaderValue.Parse("Text/Plain; charset=utf-8");
                    //apiResult
                    apiResult = await apiClient.PostAsync(requestUri, httpContent);
                    // On success the body is parsed as BatchResponseAuthorisation, whose Succeeded
                    // and Failed lists are read after matching; on failure the response goes to
                    // ErrorHandling_VDB and matching still runs on the overview alone.
                    if (apiResult.IsSuccessStatusCode)
                    {
                        Static.Trace.TraceInformation("Start {0}", System.Reflection.MethodBase.GetCurrentMethod().ToString());
                        Log.Information($"GetBerechtigungListeEinzelnAsync - Abschließende Details ausgewählter Vollmachten per Batch holen - IsSuccess");

                        var result = apiResult.Content.ReadAsStringAsync().Result;
                        batchAuthorisation = JsonConvert.DeserializeObject<BatchResponseAuthorisation>(result);
                        IsSuccessGetAuthorisationListeDetails = true;
                    }
                    else
                    {
                        Log.Information($"GetBerechtigungListeEinzelnAsync - VDB Vollmachtsdetails holen - apiResult.IsSuccessStatusCode false >> ErrorHandling_VDB");
                        VdbVvwAPIHelper.ErrorHandling_VDB(apiResult);
                    }
                    //hier fertig mit API-Zugriffen, nun sind vollmachten und vollmachtenDetails gefüllt
                    //open > vollmachtsstatus = offen > antrag stellen
                    //yes > vollmachtsstatus = gepflegt > alles ok > vdbsync timestamp ziehen
                    //no > vollmachtsstatus = nicht genutzt
                    Log.Information($"GetBerechtigungListeEinzelnAsync - API-Zugriffe ENDE");
                }
                else
                {
                    Log.Information($"GetBerechtigungListeEinzelnAsync - keine Ids vorhanden zum Holen der Details per Batch >> Anzahl: " + count.ToString());
                }
                
            } //if (vrliste != null)
            else
            {
                Log.Information($"GetBerechtigungListeEinzelnAsync 2. API-Zugriff Abschließende Details aller Vollmachten per Batch holen - vrliste == null >> ErrorHandling_VDB");
                VdbVvwAPIHelper.ErrorHandling_VDB(apiResult);
            }
            progressEvent.MaxCount = 0;
            ApplicationFactory.Application.OnRaiseProgress(vdbVvwAPIHelper, progressEvent);

            //Behandlung alter Datensätze1.0
            var oldVersion10 = vrliste.Where(x => x.VdbVersion == 0);
            // Records whose VdbVersion equals 0 are only logged here; a record's version is
            // changed later only if a sync finds it equal to VdbVersion1_0.
            Log.Information($"GetBerechtigungListeEinzelnAsync - Start Datensätze aus VastBRM mit VDBVersion 1.0 >> ");
            foreach (IVdbVvwRecht item in oldVersion10)
            {
                Log.Information($"ClientId: " + item.MandantNr.ToString());
            }
            Log.Information($"GetBerechtigungListeEinzelnAsync - Ende Datensätze aus VastBRM mit VDBVersion 1.0 << ");

            // If the overview GET failed, nothing below runs except the final log, so batch
            // details fetched by the POST are not applied either.
            if (IsSuccessGetAuthorisationListe)
            {
                Log.Information($"GetBerechtigungListeEinzelnAsync - Start direkte Zuordnung der Datensätze >> ");
                foreach (IVdbVvwRecht item in vrliste)
                {
                    // Records with OrganisationId 0 are grouped with this organisation because
                    // they carry no assignment yet; records of another organisation are set aside
                    // and only reported in the notice.
                    if (item.OrganisationId.ToString() == organisationsID)
                    {
                        vrlisteForOrganisation.Add(item);
                        Log.Information($"GetBerechtigungListeEinzelnAsync - vrlisteForOrganisation.Add() -> ClientId: " + item.MandantNr.ToString());
                    }
                    else if (item.OrganisationId == 0)
                    {
                        vrlisteForOrganisation.Add(item);
                        Log.Information($"GetBerechtigungListeEinzelnAsync - vrlisteForOrganisation noch nicht zugeordnet, weil vermutlich Neuanlage -> ClientId: " + item.MandantNr.ToString() + " | OrgId: " + item.OrganisationId.ToString());
                    }
                    else
                    {
                        vrlisteOtherOrganisation.Add(item);
                        Log.Information($"GetBerechtigungListeEinzelnAsync - vrlisteForOrganisation noch nicht zugeordnet, weil andere OrganisationId -> ClientId: " + item.MandantNr.ToString() + " | OrgId: " + item.OrganisationId.ToString());
                    }
                }

                // Progress for this loop runs from 0 to the number of records grouped with this
                // organisation, one event per record.
                count = vrlisteForOrganisation.Count();
                progressEvent = new ProgressEventArgs(String.Empty, String.Empty, "Einzelne Vollmachten synchronisieren (Id)", 0, count);
                foreach (IVdbVvwRecht vdbVvwRecht in vrlisteForOrganisation)
                {
                    ///1. Suchkriterium: AuthorisationId = Id == Steuerberater-ID

                    Log.Information($"GetBerechtigungListeEinzelnAsync - Start 1. Suchkritertium über AuthorisationId für ClientId " + vdbVvwRecht.MandantNr.ToString() + " >>");
                    // First criterion: equal AuthorisationId. A record whose AuthorisationId is 0
                    // can only hit an overview entry that also has 0. On a hit the record is
                    // synced and stored; otherwise it goes to the second stage.
                    AuthorisationOverview element = authorisationListe.FirstOrDefault(v => v.AuthorisationId == vdbVvwRecht.AuthorisationId);

                    if(element != null)
                    {
                        Log.Information($"GetBerechtigungListeEinzelnAsync - Start Suchkritertium AuthorisationId erfolgreich");
                        vdbVvwRechtAbrufSyncAuthorisationOverviewMitVDB(vdbVvwRecht, element, organisationsID);
                        _zugeordnet.Add(vdbVvwRecht);
                        Log.Information($"GetBerechtigungListeEinzelnAsync - Ende Suchkritertium AuthorisationId erfolgreich synchronisiert");
                    }
                    else
                    {
                        vrlisteForOrganisation_keineZuordnung.Add(vdbVvwRecht);
                        Log.Information($"GetBerechtigungListeEinzelnAsync - Ende 1. Suchkritertium AuthorisationId nicht gefunden <<");
                    }
                    ApplicationFactory.Application.OnRaiseProgress(vdbVvwAPIHelper, progressEvent);
                }
                progressEvent.MaxCount = 0;
                ApplicationFactory.Application.OnRaiseProgress(vdbVvwAPIHelper, progressEvent);

                count = vrlisteForOrganisation_keineZuordnung.Count();
                progressEvent = new ProgressEventArgs(String.Empty, String.Empty, "Einzelne Vollmachten synchronisieren (MandantenNr/SteuerId)", 0, count);

                // Second stage: a record with a SteuerId is searched by TaxId, one without by
                // client number among overview entries without TaxId. A record whose one search
                // fails is not tried with the other and ends in _nichtZugeordnet.
                foreach (IVdbVvwRecht vdbVvwRecht_keineZuordnung in vrlisteForOrganisation_keineZuordnung)
                {
                    // Empty and null SteuerId both count as missing, so either one leads to the
                    // client-number branch.
                    if (vdbVvwRecht_keineZuordnung.SteuerId != string.Empty && vdbVvwRecht_keineZuordnung.SteuerId != null)
                    {
                        ///2. Suchkriterium: Steuernummer wegen der Privaten
                        Log.Information($"GetBerechtigungListeEinzelnAsync - Start 2. Suchkritertium über SteuerId für ClientId " + vdbVvwRecht_keineZuordnung.MandantNr.ToString() + " | " + vdbVvwRecht_keineZuordnung.SteuerId + " = Privat >>");
                        // FirstOrDefault takes the first entry with this TaxId, so when the
                        // service lists two authorisations with the same TaxId only the first is
                        // matched here.
                        AuthorisationOverview element = authorisationListe.FirstOrDefault(v => v.TaxId == vdbVvwRecht_keineZuordnung.SteuerId);
                        if (element != null)
                        {
                            Log.Information($"GetBerechtigungListeEinzelnAsync - Start Suchkritertium SteuerId erfolgreich");
                            vdbVvwRechtAbrufSyncAuthorisationOverviewMitVDB(vdbVvwRecht_keineZuordnung, element, organisationsID);
                            _zugeordnet.Add(vdbVvwRecht_keineZuordnung);
                            Log.Information($"GetBerechtigungListeEinzelnAsync - Ende Suchkritertium SteuerId erfolgreich synchronisiert");
                        }
                        else
                        {
                            _nichtZugeordnet.Add(vdbVvwRecht_keineZuordnung);
                            Log.Information($"GetBerechtigungListeEinzelnAsync - Ende 2. Suchkritertium SteuerId nicht gefunden <<");
                        }
                    }
                    else
                    {
                        ///3. Suchkriterium: Steuernummer nicht vorhanden == Firmenmandant wegen der Firmen auf Mandantenebene
                        Log.Information($"GetBerechtigungListeEinzelnAsync - Start 3. Suchkritertium über ClientId " + vdbVvwRecht_keineZuordnung.MandantNr.ToString() + " ohne SteuerId = Firma >>");
                        // MandantNr 17 matches an entry with ClientId 17 and an empty or null
                        // TaxId, but not an entry with ClientId 17 that carries a TaxId.
                        AuthorisationOverview element = authorisationListe.FirstOrDefault(v => v.ClientId == vdbVvwRecht_keineZuordnung.MandantNr && (v.TaxId == string.Empty || v.TaxId == null));

                        if (element != null)
                        {
                            Log.Information($"GetBerechtigungListeEinzelnAsync - Start Suchkritertium ClientId ohne SteuerId erfolgreich");
                            vdbVvwRechtAbrufSyncAuthorisationOverviewMitVDB(vdbVvwRecht_keineZuordnung, element, organisationsID);
                            _zugeordnet.Add(vdbVvwRecht_keineZuordnung);
                            Log.Information($"GetBerechtigungListeEinzelnAsync - Ende Suchkritertium ClientId ohne SteuerId erfolgreich synchronisiert");
                        }
                        else
                        {
                            _nichtZugeordnet.Add(vdbVvwRecht_keineZuordnung);
                            Log.Information($"GetBerechtigungListeEinzelnAsync - Ende 3. Suchkritertium ClientId ohne SteuerId nicht gefunden <<");
                        }
                    }
                    ApplicationFactory.Application.OnRaiseProgress(vdbVvwAPIHelper, progressEvent);
                }
                progressEvent.MaxCount = 0;
                ApplicationFactory.Application.OnRaiseProgress(vdbVvwAPIHelper, progressEvent);

                Log.Information($"GetBerechtigungListeEinzelnAsync - Ende direkte Zuordnung der Datensätze >> ");

                //apiResult vom Batch ausgeben
                var mySuccessList = string.Empty;
                var myFailedList = string.Empty;
                if (_nichtZugeordnet.Count() > 0)
                {
                    mySuccessList += "Für folgende ausgewählte Mandanten konnten die Status im Vollmachtsverwalter nicht aktualisiert werden, weil sie in der VDB nicht vorhanden sind:\n\n";
                    foreach (IVdbVvwRecht item in _nichtZugeordnet)
                    {
                        // Private persons are shown as "Name, Vorname", every other person type by
                        // AuthorisationCompanyName.
                        myFailedList = item.AuthorisationPersonType == Enums.MandantenType.TypPrivat ? item.Name + ", " + item.Vorname : item.AuthorisationCompanyName;
                        mySuccessList += " Mandant " + item.MandantNr.ToString() + " | " + myFailedList + "\n";
                        Log.Information($"GetBerechtigungListeEinzelnAsync - keine Zuordnung, weil nicht in der VDB: " + myFailedList);
                    }
                    mySuccessList += "\n";
                }

                // Records of another organisation are listed in their own section; they were never
                // searched in the overview.
                if (vrlisteOtherOrganisation.Count() > 0)
                {
                    mySuccessList += "Für folgende ausgewählte Mandanten konnten die Status im Vollmachtsverwalter nicht aktualisiert werden, weil sie auf dem Zertifikat einer anderen Organisation zugeordnet sind:\n\n";
                    foreach (IVdbVvwRecht item in vrlisteOtherOrganisation)
                    {
                        myFailedList = item.AuthorisationPersonType == Enums.MandantenType.TypPrivat ? item.Name + ", " + item.Vorname : item.AuthorisationCompanyName;
                        mySuccessList += " Mandant " + item.MandantNr.ToString() + " | " + myFailedList + "\n";
                        Log.Information($"GetBerechtigungListeEinzelnAsync - keine Zuordnung, weil andere OrgId: " + myFailedList);
                    }
                }

                // The notice is modal and appears only when at least one section was added.
                if (mySuccessList != string.Empty)
                {
                    MessageBox.Show(mySuccessList, "Hinweis", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    Log.Information($"GetBerechtigungListeEinzelnAsync - Hinweismeldung >>" + mySuccessList);
                }

                // Batch details and the tax-number dialog are handled only when at least one
                // record matched; otherwise the method returns right after the notice.
                count = _zugeordnet.Count();
                if (count > 0)
                {
                    progressEvent = new ProgressEventArgs(String.Empty, String.Empty, "Für die ausgewählten Vollmachten aktuelle Details synchronisieren...", 0, count);
                    Log.Information($"GetBerechtigungListeEinzelnAsync - Abschließende Details der ausgewählten Vollmachten per Batch holen >>");
                    // Collects, per authorisation from the batch, the tax numbers the service
                    // reports that are not yet stored locally; passed to ShowNewTaxIdsWithSave at
                    // the end.
                    List<Common.Business.Global.Elster.VdbVvw.Models.Authorisation> authorisationListWithNewTaxnumbersSingle = new List<Common.Business.Global.Elster.VdbVvw.Models.Authorisation>();

                    if (IsSuccessGetAuthorisationListeDetails)
                    {
                        if (batchAuthorisation != null)
                        {
                            // Succeeded and Failed are read without a null check, so a parsed
                            // batch response must contain both lists.
                            int myTmpCount = batchAuthorisation.Succeeded.Count();
                            Log.Information($"GetBerechtigungListeEinzelnAsync - batchAuthorisation.Succeeded - Details holen für " + myTmpCount.ToString() + " Vollmachten erfolgreich");

                            if (myTmpCount > 0)
                            {
                                foreach (Authorisation authorisation in batchAuthorisation.Succeeded)
                                {
                                    Log.Information($"GetBerechtigungListeEinzelnAsync - Start vdbVvwRechtAbrufSyncAuthorisationMitVDB >> " + authorisation.Id + " / " + authorisation.ClientId.ToString());
                                    // The local record is looked up in the full vrliste by its id
                                    // as text among the current organisation's records, so the
                                    // batch response also updates records that were not matched
                                    // above, as long as their id was in the request.
                                    IVdbVvwRecht item = vrliste.Where(x => x.AuthorisationId.ToString() == authorisation.Id && x.OrganisationId.ToString() == organisationsID).FirstOrDefault();

                                    if (item != null)
                                    {
                                        // Details are written and stored first, then the
                                        // tax-number comparison runs against the record's
                                        // SteuernummerFinanzamtListe; only results holding at
                                        // least one new number are kept.
                                        vdbVvwRechtAbrufSyncAuthorisationMitVDB(item, authorisation);

                                        Log.Information($"GetBerechtigungListeEinzelnAsync - >> Start AbgleichListeSteuernummernAufNeueSteuernummern ");
                                        Authorisation authorisationListWithNewTaxnumber = AbgleichListeSteuernummernAufNeueSteuernummern(item, authorisation);
                                        if (authorisationListWithNewTaxnumber.TaxNumber != null && authorisationListWithNewTaxnumber.TaxNumber.Count > 0)
                                        {
                                            authorisationListWithNewTaxnumbersSingle.Add(authorisationListWithNewTaxnumber);
                                        }
                                        Log.Information($"GetBerechtigungListeEinzelnAsync - >> Ende AbgleichListeSteuernummernAufNeueSteuernummern ");

                                        Log.Information($"GetBerechtigungListeEinzelnAsync - Ende vdbVvwRechtAbrufSyncAuthorisationMitVDB " + authorisation.Id + " / " + authorisation.ClientId.ToString() + " <<");
                                    }
                                    else
                                    {
                                        Log.Information($"GetBerechtigungListeEinzelnAsync - Ende vdbVvwRechtAbrufSyncAuthorisationMitVDB - Vollmacht null <<");
                                    }
                                    ApplicationFactory.Application.OnRaiseProgress(vdbVvwAPIHelper, progressEvent);
                                }
                            }

                            // Failed ids are only logged in this method; no delete or reset is
                            // offered for them here.
                            myTmpCount = batchAuthorisation.Failed.Count();
                            Log.Information($"GetBerechtigungListeEinzelnAsync - batchAuthorisation.Failed - Details holen für " + myTmpCount.ToString() + " Vollmachten nicht erfolgreich");
                            if (myTmpCount > 0)
                            {
                                Log.Information($"GetBerechtigungListeEinzelnAsync - Start Error Liste zusammenstellen >>");
                                foreach (FailedResource authorisation in batchAuthorisation.Failed)
                                {
                                    Log.Information($"GetBerechtigungListeEinzelnAsync - >> " + authorisation.Id.ToString() + " / " + authorisation.Reason.ErrorProperty + " / " + authorisation.Reason.ErrorDescription);
                                }
                                Log.Information($"GetBerechtigungListeEinzelnAsync - Ende Error Liste zusammenstellen >>");
                            }
                        }                       
                    }
                    else
                    {
                        Log.Information($"GetBerechtigungListeEinzelnAsync - Abschließende Details ausgewählter Vollmachten per Batch holen - IsSuccessGetAuthorisationListeDetails false");
                    }
                    
                    progressEvent.MaxCount = 0;
                    ApplicationFactory.Application.OnRaiseProgress(vdbVvwAPIHelper, progressEvent);

                    //Dialog anzeigen ob änderungen gespeichert werden sollen in einem extra Programmthread
                    Log.Information($"GetBerechtigungListeEinzelnAsync - >> Start ShowNewTaxIdsWithSave(authorisationListWithNewTaxnumbers)");
                    // Shows the collected new tax numbers and lets the user save them to a file;
                    // reached only when at least one record matched.
                    ShowNewTaxIdsWithSave(authorisationListWithNewTaxnumbersSingle);
                    Log.Information($"GetBerechtigungListeEinzelnAsync - >> Ende ShowNewTaxIdsWithSave(authorisationListWithNewTaxnumbers)");
                }
            }
            else
            {
                Log.Information($"GetBerechtigungListeEinzelnAsync - Ausgewählte Vollmachten holen - IsSuccessGetAuthorisationListe false");
            }
            Log.Information($"GetBerechtigungListeEinzelnAsync - >> Ende GetBerechtigungListeEinzelnAsync()");
            // Returns the caller's own list instance, whose records were modified and stored in
            // place.
            return vrliste;
        }

        /// <summary>
        /// Full synchronisation: every authorisation the service lists for organisationsID is
        /// matched to a local record, unmatched entries are tried against the client library to
        /// create new records, and batch details are applied to this organisation's records.
        /// Records whose batch lookup failed are offered for deletion or reset. vrliste is both
        /// input and output: new records are appended, deleted ones removed, and the same instance
        /// is returned.
        /// </summary>
        public static async Task<IList<IVdbVvwRecht>> GetBerechtigungListeAsync(string aktion, HttpClient apiClient, IList<IVdbVvwRecht> vrliste, string organisationsID, VdbVvwAPIHelper vdbVvwAPIHelper)
        {
            Static.Trace.TraceInformation("Start {0}", System.Reflection.MethodBase.GetCurrentMethod().ToString());
            Log.Information($"GetBerechtigungListeAsync - Start");

            List<AuthorisationOverview> authorisationListe = null;
            // These lists hold overview entries, not local records: _zugeordnet the entries
            // matched by a criterion, _nichtZugeordnet the rest, _keineZugeordnung the entries
            // that could not be tied to any client in the library.
            List<AuthorisationOverview> _nichtZugeordnet = new List<AuthorisationOverview>();
            List<AuthorisationOverview> _keineZugeordnung = new List<AuthorisationOverview>();
            List<AuthorisationOverview> _zugeordnet = new List<AuthorisationOverview>();
            bool IsSuccessGetAuthorisationListe = false;
            bool IsSuccessGetAuthorisationListeDetails = false;
            BatchResponseAuthorisation batchAuthorisation = null;
            // Collects results of AbgleichListeSteuernummernAufNeueSteuernummern that hold at
            // least one tax number unknown locally; shown at the very end.
            List<Authorisation> authorisationListWithNewTaxnumbers = new List<Authorisation>();

            List<string> authorisationIdList = new List<string>();
            int count = 0;

            Log.Information($"GetBerechtigungListeAsync - Start aktuelle VrListe im GRid des VVW");
            foreach (IVdbVvwRecht item in vrliste)
            {
                Log.Information($"GetBerechtigungListeAsync - VVW enthält bereits Mandant Nr. " + item.MandantNr.ToString() + "/" + item.SteuerId + "/" + item.VdbVersion.ToString());
            }
            Log.Information($"GetBerechtigungListeAsync - Ende aktuelle VrListe im Grid des VVW");


            ProgressEventArgs progressEvent = new ProgressEventArgs(string.Empty, string.Empty, "Zugriff auf Vollmachtsdatenbank - Vollmachtsübersicht holen", 0, 1);
            ApplicationFactory.Application.OnRaiseProgress(vdbVvwAPIHelper, progressEvent);
            //Access VDB
            ///1. Access All
            Log.Information($"GetBerechtigungListeAsync - API-Zugriffe BEGINN");
            Log.Information($"GetBerechtigungListeAsync 1. API-Zugriff Holen aller Berechtigungen aus der VDB im Format AuthorisationOverview>>");
            string requestUri = VdbVvwAPIHelper.VDBGetUriForAction(aktion, organisationsID, null);
            var apiResult = await apiClient.GetAsync(requestUri);
            if (apiResult.IsSuccessStatusCode)
            {
                var result = apiResult.Content.ReadAsStringAsync().Result;
                authorisationListe = JsonConvert.DeserializeObject<List<AuthorisationOverview>>(result);
                IsSuccessGetAuthorisationListe = true;
                Log.Information($"GetBerechtigungListeAsync - VDB sendet >> " + apiResult.Content.ReadAsStringAsync().Result);
            }
            else
            {
                Log.Information($"GetBerechtigungListeAsync - apiResult.IsSuccessStatusCode false >> ErrorHandling_VDB");
                VdbVvwAPIHelper.ErrorHandling_VDB(apiResult);
            }
            progressEvent.MaxCount = 0;
            ApplicationFactory.Application.OnRaiseProgress(vdbVvwAPIHelper, progressEvent);

            progressEvent = new ProgressEventArgs(string.Empty, string.Empty, "Zugriff auf Vollmachtsdatenbank - Vollmachtsdetails holen", 0, 1);
            ApplicationFactory.Application.OnRaiseProgress(vdbVvwAPIHelper, progressEvent);
            ///2. Access Batch
            Log.Information($"GetBerechtigungListeAsync 2. API-Zugriff Abschließende Details aller Vollmachten per Batch holen >>");
            // The batch ids come from the overview list itself, without an organisation filter,
            // and the POST is sent even when no id is left, then with an empty body.
            if (authorisationListe != null)
            {
                //workaround from #10050 Fehlermeldung VDB - vermutlich hat die VDB bei Neuanlagen aus dem VVW die erzeugten AuthorisationIds selbst ersetzt und den
                // Wert von 56545644 Beispiel Nr. 1 zu 9238475 Beispiel Nr. 2 geändert. Da der Nr. 1 in der VDB nicht auffindbar ist, wird wegen dieser Nr. 1 der gesamte Batch abgelehnt.
                foreach (AuthorisationOverview item in authorisationListe)
                {
                    // Entries with AuthorisationId 0 are left out of the batch.
                    if (item.AuthorisationId != 0)
                    {
                        authorisationIdList.Add(item.AuthorisationId.ToString());
                    }
                }

                count = authorisationIdList.Count();
                // Ids 7 and 9 become the body "7,9".
                string stringId = string.Join(",", authorisationIdList.Select(x => x.ToString()).ToArray());
                Log.Information($"GetBerechtigungListeAsync - Batch holt für folgende Ids >> Anzahl: " + count.ToString() + " / IDs:" + stringId);

                ///3. Post

                aktion = "PostBerechtigungListeBatch";
                requestUri = VdbVvwAPIHelper.VDBGetUriForAction(aktion, organisationsID, null);

                StringContent httpContent = new StringContent(stringId, System.Text.Encoding.UTF8);
                httpContent.Headers.ContentType = System.Net.Http.Headers.MediaTypeHeaderValue.Parse("Text/Plain; charset=utf-8");
                //apiResult
                apiResult = await apiClient.PostAsync(requestUri, httpContent);

                // On failure IsSuccessGetAuthorisationListeDetails stays false, and the detail
                // stage later only hands the last response to ErrorHandling_VDB again.
                if (apiResult.IsSuccessStatusCode)
                {
                    Static.Trace.TraceInformation("Start {0}", System.Reflection.MethodBase.GetCurrentMethod().ToString());
                    Log.Information($"GetBerechtigungListeAsync - Abschließende Details aller Vollmachten per Batch holen - IsSuccess");

                    var result = apiResult.Content.ReadAsStringAsync().Result;
                    batchAuthorisation = JsonConvert.DeserializeObject<BatchResponseAuthorisation>(result);
                    IsSuccessGetAuthorisationListeDetails = true;

                }
                else
                {
                    Log.Information($"GetBerechtigungListeAsync - Abschließende Details aller Vollmachten per Batch holen - apiResult.IsSuccessStatusCode false >> ErrorHandling_VDB");
                    VdbVvwAPIHelper.ErrorHandling_VDB(apiResult);
                }
            }
            else
            {
                Log.Information($"GetBerechtigungListeAsync - 2. API-Zugriff Abschließende Details aller Vollmachten per Batch holen - authorisationlist == null >> ErrorHandling_VDB");
                VdbVvwAPIHelper.ErrorHandling_VDB(apiResult);
            }
            progressEvent.MaxCount = 0;
            ApplicationFactory.Application.OnRaiseProgress(vdbVvwAPIHelper, progressEvent);

            //hier fertig mit API-Zugriffen, nun sind vollmachten und vollmachtenDetails gefüllt
            //open > vollmachtsstatus = offen > antrag stellen
            //yes > vollmachtsstatus = gepflegt > alles ok > vdbsync timestamp ziehen
            //no > vollmachtsstatus = nicht genutzt
            Log.Information($"GetBerechtigungListeAsync - API-Zugriffe ENDE");

            // Matching and record creation need the overview; without it no batch was requested
            // either, so the detail stage below finds no parsed batch.
            if (IsSuccessGetAuthorisationListe)
            {
                Log.Information($"GetBerechtigungListeAsync - Berechtigungen aus 1. API-Zugriff zuordnen - IsSuccessGetAuthorisationListe = true");
                // Records whose VdbVersion equals 0 are only logged here.
                var oldVersion10 = vrliste.Where(x => x.VdbVersion == 0);

                Log.Information($"GetBerechtigungListeAsync - Start Datensätze aus VastBRM mit VDBVersion 1.0 >> ");
                foreach (IVdbVvwRecht item in oldVersion10)
                {
                    Log.Information($"ClientId: " + item.MandantNr.ToString());
                }
                Log.Information($"GetBerechtigungListeAsync - Ende Datensätze aus VastBRM mit VDBVersion 1.0 >> ");

                Log.Information($"GetBerechtigungListeAsync - Start direkte Zuordnung der Datensätze >> ");
                // Only records already assigned to organisationsID take part in the first
                // criterion; records with OrganisationId 0 are not included here, while the later
                // criteria search all of vrliste.
                List<IVdbVvwRecht> vrlisteForOrganisation = new List<IVdbVvwRecht>();
                foreach (IVdbVvwRecht item in vrliste)
                {
                    if (item.OrganisationId.ToString() == organisationsID)
                    {
                        vrlisteForOrganisation.Add(item);
                        Log.Information($"vrlisteForOrganisation.Add() -> ClientId: " + item.MandantNr.ToString());
                    }
                }

                // Progress for this loop runs from 0 to the number of overview entries, one event
                // per entry.
                count = authorisationListe.Count();
                progressEvent = new ProgressEventArgs(String.Empty, String.Empty, "Vorhandene Vollmachten synchronisieren", 0, count);
                foreach (AuthorisationOverview element in authorisationListe)
                {
                    string steuerNummerVerify = element.TaxId == null ? "keine TaxId" : element.TaxId;
                    Log.Information($"GetBerechtigungListeAsync - Direkte Zuordnung Element mit Steuernummer >> " + steuerNummerVerify.ToString());

                    ///1. Suchkriterium: AuthorisationId = Id == Steuerberater-ID
                    IVdbVvwRecht item = vrlisteForOrganisation.FirstOrDefault(v => v.AuthorisationId == element.AuthorisationId);
                    // After the AuthorisationId test the criterion is chosen by what the entry
                    // carries, not by whether an earlier search failed: an entry with TaxId is
                    // searched only by SteuerId, one with tax numbers only by tax number, and only
                    // one with neither by client number. An entry whose chosen search fails is
                    // treated as unassigned below.
                    if (item != null)
                    {
                        Log.Information($"GetBerechtigungListeAsync - Start 1. Suchkritertium AuthorisationId");
                        vdbVvwRechtAbrufSyncAuthorisationOverviewMitVDB(item, element, organisationsID);
                        _zugeordnet.Add(element);
                        Log.Information($"GetBerechtigungListeAsync - Ende 1. Suchkritertium");
                    }
                    else
                    if (element.TaxId != null)
                    {
                        ///2. Suchkriterium: Steuernummer wegen der Privaten
                        Log.Information($"GetBerechtigungListeAsync - Start 2. Suchkritertium SteuerId");
                        // Searches all of vrliste, not just this organisation's records; the first
                        // record with equal SteuerId wins, and syncing sets its OrganisationId to
                        // organisationsID.
                        item = vrliste.FirstOrDefault(v => v.SteuerId == element.TaxId);
                        if (item != null)
                        {
                            vdbVvwRechtAbrufSyncAuthorisationOverviewMitVDB(item, element, organisationsID);
                            _zugeordnet.Add(element);
                        }
                        Log.Information($"GetBerechtigungListeAsync - Ende 2. Suchkritertium");
                    }
                    else
                    if (element.TaxNumber != null && element.TaxNumber.Count() > 0)
                    {
                        ///3. Suchkriterium: Steuernummer wegen der Steuerberaterkanzleien
                        Log.Information($"GetBerechtigungListeAsync - Start 3. Suchkritertium Steuernummer");
                        // Every record is checked, and each stored tax number equal to the entry's
                        // first TaxNumber syncs that record; the comparison is on raw text, so
                        // "12/345" does not match "12345". One entry can therefore sync several
                        // records and be added to _zugeordnet more than once.
                        foreach (IVdbVvwRecht right in vrliste)
                        {
                            if (right.SteuernummerFinanzamtListe != null)
                            {
                                Log.Information($"GetBerechtigungListeAsync - Start 3. Suchkritertium Steuernummer SteuernummerFinanzamtListe!=null");
                                foreach (SteuernummerFinanzamtDaten werte in right.SteuernummerFinanzamtListe)
                                {
                                    Log.Information($"GetBerechtigungListeAsync - Start 3. Suchkritertium Steuernummer");
                                    if (werte.Steuernummer != null)
                                    {
                                        Log.Information($"GetBerechtigungListeAsync - Start 3. Suchkritertium Steuernummer/ Tax[0]=" + element.TaxNumber[0].TaxNumber + "/StNr=" + werte.Steuernummer);
                                        if (element.TaxNumber[0].TaxNumber == werte.Steuernummer)
                                        {
                                            Log.Information($"GetBerechtigungListeAsync - Start 3. Suchkritertium Steuernummer Tax[0]=StNr");
                                            vdbVvwRechtAbrufSyncAuthorisationOverviewMitVDB(right, element, organisationsID);
                                            _zugeordnet.Add(element);
                                            Log.Information($"GetBerechtigungListeAsync - Ende 3. Suchkritertium Steuernummer Tax[0]=StNr");
                                        }
                                    }
                                    Log.Information($"GetBerechtigungListeAsync - Ende 3. Suchkritertium Steuernummer");
                                }
                            }
                            else
                            {
                                Log.Information($"GetBerechtigungListeAsync - Ende 3. Suchkritertium Steuernummer SteuernummerFinanzamtListe==null");
                            }
                        }
                        Log.Information($"GetBerechtigungListeAsync - Ende 3. Suchkritertium");
                    }
                    else
                    {
                        ///4. Suchkriterium: ClientId = MandantNr neu angelegter Mandanten
                        Log.Information($"GetBerechtigungListeAsync - Start 4. Suchkritertium ClientId");

                        // Client numbers are compared as long values; the first record with that
                        // MandantNr is synced, whatever its organisation.
                        item = vrliste.FirstOrDefault(v => (long)v.MandantNr == element.ClientId);
                        if (item != null)
                        {
                            Log.Information($"GetBerechtigungListeAsync - Start 4. Suchkritertium MNR=ClientID");
                            vdbVvwRechtAbrufSyncAuthorisationOverviewMitVDB(item, element, organisationsID);
                            _zugeordnet.Add(element);
                            Log.Information($"GetBerechtigungListeAsync - Ende 4. Suchkritertium MNR=ClientID");

                        } //item != null
                        Log.Information($"GetBerechtigungListeAsync - Ende 4. Suchkritertium ClientId");
                    }
                    ApplicationFactory.Application.OnRaiseProgress(vdbVvwAPIHelper, progressEvent);
                } //foreach
                progressEvent.MaxCount = 0;
                ApplicationFactory.Application.OnRaiseProgress(vdbVvwAPIHelper, progressEvent);

                Log.Information($"GetBerechtigungListeAsync - Ende direkte Zuordnung der Datensätze >> ");

                //alle nichtzugeordneten leiten weiter
                foreach (AuthorisationOverview element in authorisationListe)
                {
                    if (!_zugeordnet.Contains(element))
                    {
                        _nichtZugeordnet.Add(element);
                    }
                }

                // Client numbers whose client exists in the library; the lookup below keeps each
                // client number in it at most once.
                List<MandantOrKanzlei> mandantenListe = new List<MandantOrKanzlei> { };
                Log.Information($"GetBerechtigungListeAsync - Start Zuordnung der Datensätze, weil Mandant im System >> ");
                // The static lock serialises this library session with
                // GetSteuernummernMandantenstamm, and library.Lock() is held for the whole loop;
                // both the lock and the connection are disposed by their using blocks even if a
                // lookup throws.
                lock (_lockObject)
                {
                    using (IBOLibrary library = ResourceConnection.ConnectToLibrary(ResourceConnection.DetectConnectionType(), string.Empty, string.Empty))
                    {
                        // Do the lock
                        using (library.Lock())
                        {
                            count = _nichtZugeordnet.Count();
                            progressEvent = new ProgressEventArgs(String.Empty, String.Empty, "Vollmachten für neue Mandanten mit Mandantennummer zuordnen...", 0, count);

                            foreach (AuthorisationOverview item in _nichtZugeordnet)
                            {
                                Log.Information($"GetBerechtigungListeAsync - Liste _nichtZugeordnet ");
                                // Entries without ClientId cannot be tied to a client and go
                                // straight to _keineZugeordnung.
                                if (item.ClientId != null)
                                {
                                    Log.Information($"GetBerechtigungListeAsync - Zuordnung der Datensätze, weil Mandant im System >> " + item.ClientId);

                                    //Mode by ClientId
                                    MandantOrKanzlei neueAuthorisation = mandantenListe.FirstOrDefault(v => v.MandantNr == Convert.ToUInt32(item.ClientId));
                                    if (neueAuthorisation == null)
                                    {
                                        Log.Information($"GetBerechtigungListeAsync - Zuordnung der Datensätze, weil Mandant im System mandant==null");
                                        // The client is read from the library; a null result or a
                                        // client with MandantId 0 counts as absent, and the entry
                                        // is reported to the user later.
                                        using (IMandant curMandant = library.GetMandant(Convert.ToUInt32(item.ClientId), false))
                                        {
                                            if (curMandant != null)
                                            {
                                                Log.Information($"GetBerechtigungListeAsync - Zuordnung der Datensätze, weil Mandant im System curMandant!=null");
                                                if (curMandant.MandantId != 0)
                                                {
                                                    Log.Information($"GetBerechtigungListeAsync - Start Zuordnung der Datensätze, weil Mandant im System curMandant.MandantId!=0");
                                                    mandantenListe.Add(new MandantOrKanzlei(Convert.ToUInt32(item.ClientId), false));
                                                    Log.Information($"GetBerechtigungListeAsync - Ende Zuordnung der Datensätze, weil Mandant im System curMandant.MandantId!=0");
                                                }
                                                else
                                                {
                                                    Log.Information($"GetBerechtigungListeAsync - Start Zuordnung der Datensätze, weil Mandant im System curMandant.MandantId==0");
                                                    _keineZugeordnung.Add(item);
                                                    Log.Information($"GetBerechtigungListeAsync - Ende Zuordnung der Datensätze, weil Mandant im System curMandant.MandantId==0");
                                                }
                                            }
                                            else
                                            {
                                                Log.Information($"GetBerechtigungListeAsync - Start Zuordnung der Datensätze, weil Mandant im System curMandant==null");
                                                _keineZugeordnung.Add(item);
                                                Log.Information($"GetBerechtigungListeAsync - Ende Zuordnung der Datensätze, weil Mandant im System curMandant==null");
                                            }
                                        } //curMandant
                                    } //neueAuthorisation == null
                                } //item.ClientId != null
                                else
                                {
                                    Log.Information($"GetBerechtigungListeAsync - Liste nichtZugeordnet ClientID == null");
                                    _keineZugeordnung.Add(item);
                                    Log.Information($"GetBerechtigungListeAsync - in Liste keineZuordnung");

                                } //item.ClientId == null
                                ApplicationFactory.Application.OnRaiseProgress(vdbVvwAPIHelper, progressEvent);

                            }
                            progressEvent.MaxCount = 0;
                            ApplicationFactory.Application.OnRaiseProgress(vdbVvwAPIHelper, progressEvent);
                        } //lock reconnect  

                    } //using library
                } //lock object
                Log.Information($"GetBerechtigungListeAsync - Zuordnung der Datensätze, Mandantenliste erstellt >> ");
                // Creates local records for the accepted clients and matches each new record
                // against the unassigned overview entries; new records that find no entry are only
                // logged and are not appended to vrliste.
                if (mandantenListe.Count > 0)
                {
                    Log.Information($"GetBerechtigungListeAsync - Zuordnung der Datensätze, mandantenListe.Count >0 ");
                    //Zuordnung über AddNewVdbVvwRechte()
                    rechteDataProvider = new RechteDataProvider();

                    // The result is iterated directly, so AddNewVdbVvwRechte must return a list,
                    // possibly empty.
                    IList<IVdbVvwRecht> newVdbVvwRechte = rechteDataProvider.AddNewVdbVvwRechte(mandantenListe, null);

                    //zuordnung neuereche
                    count = newVdbVvwRechte.Count();
                    progressEvent = new ProgressEventArgs(String.Empty, String.Empty, "Vollmachten für neue Mandanten mit Mandantennummer synchronisieren...", 0, count);
                    foreach (IVdbVvwRecht vdbVvwRecht in newVdbVvwRechte)
                    {
                        Log.Information($"GetBerechtigungListeAsync - Liste newVdbVvwRechte" + vdbVvwRecht.MandantNr);
                        // Private persons are matched by tax id, every other person type by client
                        // number.
                        if (vdbVvwRecht.AuthorisationPersonType == Enums.MandantenType.TypPrivat)
                        {
                            Log.Information($"GetBerechtigungListeAsync - - Zuordnung der Datensätze, else == Enums.MandantenType.TypPrivat");

                            // A private client is matched by TaxId. A new private record with no
                            // SteuerId only matches an unassigned entry without TaxId that carries
                            // its own client number.
                            AuthorisationOverview element = _nichtZugeordnet.FirstOrDefault(v => v.TaxId == vdbVvwRecht.SteuerId && (!string.IsNullOrEmpty(vdbVvwRecht.SteuerId) || v.ClientId == Convert.ToInt64(vdbVvwRecht.MandantNr)));
                            if (element != null)
                            {
                                var steuerNummerVerify = element.TaxId == null ? "keine TaxId" : element.TaxId;
                                Log.Information($"GetBerechtigungListeAsync - Übereinstimmung für Mandanten (Privat) gefunden mit Steuernummer >> " + steuerNummerVerify);
                                vdbVvwRechtAbrufSyncAuthorisationOverviewMitVDB(vdbVvwRecht, element, organisationsID);
                                // Only matched new records are appended, so the batch stage below
                                // can find them through the AuthorisationId just set.
                                vrliste.Add(vdbVvwRecht);
                            }
                            else
                            {
                                Log.Information($"GetBerechtigungListeAsync - Keine Übereinstimmung für Mandanten (Privat) gefunden." + vdbVvwRecht.MandantNr);
                                Static.Trace.TraceInformation("Keine Übereinstimmung für Mandanten {0} (Privat) gefunden.", vdbVvwRecht.MandantNr.ToString());
                            }
                        }
                        else
                        {
                            Log.Information($"GetBerechtigungListeAsync - Zuordnung der Datensätze, else == Enums.MandantenType.TypFirma");
                            // Company records require TaxId to be null; an entry with an
                            // empty-string TaxId does not match here.
                            AuthorisationOverview element = _nichtZugeordnet.FirstOrDefault(v => v.ClientId == Convert.ToInt64(vdbVvwRecht.MandantNr) && v.TaxId == null);
                            if (element != null)
                            {
                                var steuerNummerVerify = element.TaxId == null ? "keine TaxId" : element.TaxId;
                                Log.Information($"GetBerechtigungListeAsync - Start element != null - Übereinstimmung für Mandanten (Privat) gefunden mit Steuernummer >> " + steuerNummerVerify);
                                vdbVvwRechtAbrufSyncAuthorisationOverviewMitVDB(vdbVvwRecht, element, organisationsID);
                                vrliste.Add(vdbVvwRecht);
                                Log.Information($"GetBerechtigungListeAsync - Ende element != null");
                            }
                            else
                            {
                                Log.Information($"GetBerechtigungListeAsync - Keine Übereinstimmung für Mandanten (Firma) gefunden." + vdbVvwRecht.MandantNr);
                                Static.Trace.TraceInformation("Keine Übereinstimmung für Mandanten {0} (Firma) gefunden.", vdbVvwRecht.MandantNr.ToString());
                            }
                        }
                        ApplicationFactory.Application.OnRaiseProgress(vdbVvwAPIHelper, progressEvent);

                    }
                    progressEvent.MaxCount = 0;
                    ApplicationFactory.Application.OnRaiseProgress(vdbVvwAPIHelper, progressEvent);
                    //FehlermeldungsDialog
                    IList<string> systemMessages = rechteDataProvider.GetSystemMessages();

                    // Messages gathered by the provider while creating records are shown together
                    // in one modal error dialog kept on top.
                    if (systemMessages != null && systemMessages.Count > 0)
                    {
                        Form dlg = new FehlerDialog("Vollmachtsverwalter - Abruf der Vollmachten aus der VDB", systemMessages);
                        dlg.TopMost = true;
                        dlg.ShowDialog();
                    }
                } //mandantenListe.Count>0
                Log.Information($"GetBerechtigungListeAsync - Ende Zuordnung der Datensätze, weil Mandant im System >> ");

                // The notice text is prepared in any case but shown only if some entries could not
                // be tied to a client; entries are numbered from 1 as "1) Mandant" followed by the
                // name.
                var mySuccessList = "Folgende Mandanten konnten im Vollmachtsverwalter nicht zugeordnet werden! Sie sind in der VDB vorhanden, aber leider nicht mit einer für die Zuordnung notwendigen Mandantennummer hinterlegt.\n\n";

                if (_keineZugeordnung.Count() > 0)
                {
                    var index = 1;
                    foreach (AuthorisationOverview keineZugeordungNeu in _keineZugeordnung)
                    {
                        Log.Information($"GetBerechtigungListeAsync - keine zuordnung: " + keineZugeordungNeu.Name);
                        mySuccessList += "" + index.ToString() + ") Mandant " + keineZugeordungNeu.Name + "\n";
                        index++;
                    }
                    mySuccessList += "\nUm diese Mandanten aber dennoch mit dem Vollmachtsverwalter nutzen zu können, gehen Sie bitte wie folgt vor:\n\nVariante 1\n- Pflegen Sie in der VDB die Mandantennummern\n  dieser Mandanten nach\n- Anschließend erneut den [Abruf der aktuellen Vollmachten]\n  über die Schaltfläche durchführen\n\nVariante 2\n- Über die Schaltfläche [Hinzufügen von Mandanten] diese\n  Mandanten zuerst im Vollmachtsverwalter anlegen\n- Anschließend erneut den [Abruf der aktuellen Vollmachten]\n  über die Schaltfläche durchführen\n";
                                        
                    MessageBox.Show(mySuccessList, "Hinweis", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    Log.Information($"GetBerechtigungListeAsync - Nicht Zugeordnete manuell erfassen >>" + mySuccessList);

                }
                // Logs a four-part summary: matched entries, unassigned entries, client numbers
                // accepted from the library, and entries that could not be tied to a client.
                var myloggingAusgabe = LoggingAusgabe(_zugeordnet, _nichtZugeordnet, mandantenListe, _keineZugeordnung);
                Log.Information($"GetBerechtigungListeAsync - Zusammenfassung >>" + myloggingAusgabe);

            }
            else
            {
                Log.Information($"GetBerechtigungListeAsync - Berechtigungen aus 1. API-Zugriff zuordnen ABGEBROCHEN - IsSuccessGetAuthorisationListe = false");
            }

            Log.Information($"GetBerechtigungListeAsync - Abschließende Details aller Vollmachten holen >>");

            // Records whose batch lookup failed, collected for the delete-or-reset question below.
            List<IVdbVvwRecht> vrlisteError = new List<IVdbVvwRecht>();

            // The batch result is applied to the records of vrliste that belong to the current
            // organisation, including records created above.
            if (IsSuccessGetAuthorisationListeDetails)
            {
                if (batchAuthorisation != null)
                {
                    // Succeeded and Failed are read without a null check, so a parsed batch must
                    // contain both lists; progress runs over the number of succeeded items.
                    int myTmpCount = batchAuthorisation.Succeeded.Count();
                    count = myTmpCount;
                    progressEvent = new ProgressEventArgs(String.Empty, String.Empty, "Für alle vorhandenen Vollmachten aktuelle Details synchronisieren...", 0, count);

                    Log.Information($"GetBerechtigungListeAsync - Details holen für " + myTmpCount.ToString() + " Vollmachten erfolgreich");
                    if (myTmpCount > 0)
                    {
                        foreach (Authorisation authorisation in batchAuthorisation.Succeeded)
                        {
                            Log.Information($"GetBerechtigungListeAsync - Start vdbVvwRechtAbrufSyncAuthorisationMitVDB >> " + authorisation.Id + " / " + authorisation.ClientId);
                            // Matched by AuthorisationId as text within organisationsID; an item
                            // whose id belongs to no such record is logged and skipped.
                            IVdbVvwRecht item = vrliste.Where(x => x.AuthorisationId.ToString() == authorisation.Id && x.OrganisationId.ToString() == organisationsID).FirstOrDefault();

                            if (item != null)
                            {
                                vdbVvwRechtAbrufSyncAuthorisationMitVDB(item, authorisation);

                                Log.Information($"GetBerechtigungListeAsync - >> Start AbgleichListeSteuernummernAufNeueSteuernummern ");
                                // The tax-number comparison runs after the details are stored,
                                // against the record's current tax-number list.
                                Authorisation authorisationListWithNewTaxnumber = AbgleichListeSteuernummernAufNeueSteuernummern(item, authorisation);
                                if (authorisationListWithNewTaxnumber.TaxNumber != null && authorisationListWithNewTaxnumber.TaxNumber.Count > 0)
                                {
                                    authorisationListWithNewTaxnumbers.Add(authorisationListWithNewTaxnumber);
                                }
                                Log.Information($"GetBerechtigungListeAsync - >> Ende AbgleichListeSteuernummernAufNeueSteuernummern ");

                                Log.Information($"GetBerechtigungListeAsync - Ende vdbVvwRechtAbrufSyncAuthorisationMitVDB " + authorisation.Id + " / " + authorisation.ClientId + " <<");
                            }
                            else
                            {
                                Log.Information($"GetBerechtigungListeAsync - Ende vdbVvwRechtAbrufSyncAuthorisationMitVDB - Vollmacht null <<");
                            }
                            ApplicationFactory.Application.OnRaiseProgress(vdbVvwAPIHelper, progressEvent);

                        }
                    }

                    myTmpCount = batchAuthorisation.Failed.Count();
                    Log.Information($"GetBerechtigungListeAsync - Details holen für " + myTmpCount.ToString() + " Vollmachten nicht erfolgreich");
                    if (myTmpCount > 0)
                    {
                        Log.Information($"GetBerechtigungListeAsync - Start Error #10050 Liste zusammenstellen >>");
                        foreach (FailedResource authorisation in batchAuthorisation.Failed)
                        {
                            Log.Information($"GetBerechtigungListeAsync - >> " + authorisation.Id + " / " + authorisation.Reason.ErrorProperty + " / " + authorisation.Reason.ErrorDescription);
                            // Failed ids are mapped back to local records of the current
                            // organisation by comparing AuthorisationId as text. If no such record
                            // has that id, nothing is added.
                            IVdbVvwRecht item = vrliste.Where(x => x.AuthorisationId.ToString() == authorisation.Id.ToString() && x.OrganisationId.ToString() == organisationsID).FirstOrDefault();
                            if (item != null)
                            {
                                vrlisteError.Add(item);
                            }
                        }
                        Log.Information($"GetBerechtigungListeAsync - Ende Error #10050 Liste zusammenstellen >>");
                    }
                }
            }
            else
            {
                // Reached whenever no batch was parsed, including when the overview GET failed;
                // the last HTTP response is handed to ErrorHandling_VDB.
                Log.Information($"GetBerechtigungListeAsync - Abschließende Details aller Vollmachten per Batch holen - apiResult.IsSuccessStatusCode false >> ErrorHandling_VDB");
                VdbVvwAPIHelper.ErrorHandling_VDB(apiResult);
            }
            progressEvent.MaxCount = 0;
            ApplicationFactory.Application.OnRaiseProgress(vdbVvwAPIHelper, progressEvent);

            Log.Information($"GetBerechtigungListeAsync - Error #VDB10050 gesammelt ausgeben und Löschen anbieten:");
            // The text starts with "| " and each failed record's Ordnungsbegriff is followed by "
            // | ", so two records A and B read "| A | B | "; with no failures the text is cleared
            // and no dialog appears.
            var myErrorText = "#VDB10050 - Seitens der VDB sind Vollmachten für folgende Mandanten nicht mehr mit ihrer im Vollmachtsverwalter hinterlegten ZuordnungsID vorhanden und können nicht synchronisiert werden:\n\n| ";
            if (vrlisteError.Count() > 0)
            {
                Log.Information($"GetBerechtigungListeAsync - >> Error #VDB10050 vorhanden");
                foreach (IVdbVvwRecht vdbItem in vrlisteError)
                {
                    myErrorText += vdbItem.Ordnungsbegriff + " | ";
                }
                myErrorText += "\n\nMöchten Sie diese Mandanten aus dem Vollmachtsverwalter löschen [Ja] oder im Vollmachtsverwalter weiterhin angezeigt bekommen und nur auf den Status einer Neuanlage zurücksetzen [Nein]?\n\nHinweis: Sind hier Mandanten aufgeführt, die in der VDB vorhanden sind, so haben diese zwischenzeitlich eine neue ZuordnungsID erhalten. Bei Auswahl [Ja] oder [Nein] würden diese dann beim nächsten Abruf der Vollmachten aktualisiert. Bei Auswahl [Abbrechen] wird für diese Mandanten weiterhin diese Hinweismeldung ausgegeben.";
            }
            else
            {
                myErrorText = string.Empty;
                Log.Information($"GetBerechtigungListeAsync - >> KEIN Error #VDB10050 vorhanden");
            }

            if (myErrorText != string.Empty)
            {
                Log.Information($"GetBerechtigungListeAsync - >> Dialog mit Ausgabe Fehlertext: " + myErrorText);
                // Yes removes each failed record from vrliste and calls Delete() on it. No keeps
                // the records but clears AuthorisationId and OrganisationId, sets status Neuanlage
                // and tax status NotAnnounced, clears the transfer message, sets Aenderungstyp to
                // 1 and stores them. Cancel and any other result change nothing.
                var result = MessageBox.Show(myErrorText, "Hinweis", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Information);
                switch (result)
                {
                    case DialogResult.Yes:
                        Log.Information($"GetBerechtigungListeAsync - >> Dialog Error #VDB10050 - JA, löschen im VVW");
                        foreach (IVdbVvwRecht vdbItem in vrlisteError)
                        {
                            // Removing the record from vrliste before Delete() keeps the returned
                            // list free of deleted records.
                            vrliste.Remove(vdbItem);
                            vdbItem.Delete();
                            Log.Information($"GetBerechtigungListeAsync - >> Gelöscht " + vdbItem.Ordnungsbegriff);
                        }
                        break;
                    case DialogResult.No:
                        Log.Information($"GetBerechtigungListeAsync - >> Dialog Error #VDB10050 - NEIN, nur zurücksetzen");
                        foreach (IVdbVvwRecht vdbItem in vrlisteError)
                        {
                            vdbItem.AuthorisationId = 0;
                            vdbItem.OrganisationId = 0;
                            vdbItem.Status = AntragsStatus.Neuanlage;
                            vdbItem.AuthorisationOverviewPrefilled_tax_return_status = TaxReturnStatus.NotAnnounced;
                            vdbItem.AuthorisationOverviewTransfer_status_message = "";
                            vdbItem.Aenderungstyp = 1;

                            vdbItem.Store();
                            Log.Information($"GetBerechtigungListeAsync - >> Zurückgesetzt " + vdbItem.Ordnungsbegriff);
                        }
                        break;
                    default:
                        Log.Information($"GetBerechtigungListeAsync - >> Cancel/Default");
                        break;
                }
            }
            Log.Information($"GetBerechtigungListeAsync - >> Start ShowNewTaxIdsWithSave(authorisationListWithNewTaxnumbers)");
            // Called whatever the outcome above; it does nothing when the collected list is empty.
            ShowNewTaxIdsWithSave(authorisationListWithNewTaxnumbers);
            Log.Information($"GetBerechtigungListeAsync - >> Ende ShowNewTaxIdsWithSave(authorisationListWithNewTaxnumbers)");

            Log.Information($"GetBerechtigungListeAsync - >> Ende GetBerechtigungListeAsync()");
            return vrliste;
        }
        /// <summary>
        ///  1. AuthorisationOverview.AuthorisationId / WeldeVia Id = Id
        ///  2. AuthorisationOverview.TaxId / Privat WeldeVia SteuerId = Id
        ///  3. AuthorisationOverview.TaxNumber[0].TaxNumber / Steuerberater SteuernummerFinanzAmtListe WeldeVia
        ///  4. AuthorisationOverview.ClientId / WeldeVia MandantNr = Id
        /// </summary>
        /// <param name="vdbVvwRecht"></param>
        /// <param name="element"></param>
        /// <param name="organisationsID"></param>
        private static void vdbVvwRechtAbrufSyncAuthorisationOverviewMitVDB(IVdbVvwRecht vdbVvwRecht, AuthorisationOverview element, string organisationsID)
        {
            // Copies one overview entry onto a local record and stores it: AuthorisationId,
            // organisationsID, a status mapped from PrefilledTaxReturnStatus, the tax status,
            // per-number status messages, transfer status and message, fresh timestamps and
            // Aenderungstyp 0. Convert.ToInt32 throws if organisationsID is not decimal integer
            // text.
            Log.Information($"GetBerechtigungListeAsync - Start vdbVvwRechtAbrufSyncAuthorisationOverviewMitVDB >>");
            Static.Trace.TraceInformation("Start {0}", System.Reflection.MethodBase.GetCurrentMethod().ToString());

            vdbVvwRecht.AuthorisationId = element.AuthorisationId;
            vdbVvwRecht.OrganisationId = Convert.ToInt32(organisationsID);
            // The status text goes through MapAntragStatus and back through Enum.Parse; "yes"
            // becomes Fertiggestellt, and null or an unknown value becomes Neuanlage.
            vdbVvwRecht.Status = (AntragsStatus)Enum.Parse(typeof(AntragsStatus), MapAntragStatus(element.PrefilledTaxReturnStatus));
            Log.Information($"GetBerechtigungListeAsync - vdbVvwRechtAbrufSyncAuthorisationOverviewMitVDB Status = " + vdbVvwRecht.Status);

            // A null TaxNumber list sets NotAnnounced; an empty list leaves the tax status and the
            // per-number messages unchanged.
            if (element.TaxNumber != null)
            {
                Log.Information($"GetBerechtigungListeAsync - vdbVvwRechtAbrufSyncAuthorisationOverviewMitVDB TaxNumber!=null");
                if (element.TaxNumber.Count() > 0)
                {
                    Log.Information($"GetBerechtigungListeAsync - vdbVvwRechtAbrufSyncAuthorisationOverviewMitVDB TaxNumber.Count>0");
                    // Any tax number with account status "yes" makes the record's tax status Ok;
                    // otherwise the first entry's status is parsed by member name, null giving
                    // NotAnnounced, and text naming no TaxReturnStatus member makes Enum.Parse
                    // throw.
                    if(element.TaxNumber.FirstOrDefault(e => e.TaxAccountStatus == "yes") != null)
                    {
                        Log.Information($"GetBerechtigungListeAsync - vdbVvwRechtAbrufSyncAuthorisationOverviewMitVDB taxItem!=null");
                        vdbVvwRecht.AuthorisationOverviewPrefilled_tax_return_status = TaxReturnStatus.Ok;
                    }
                    else
                    {
                        Log.Information($"GetBerechtigungListeAsync - vdbVvwRechtAbrufSyncAuthorisationOverviewMitVDB taxItem==null");
                        vdbVvwRecht.AuthorisationOverviewPrefilled_tax_return_status = element.TaxNumber[0].TaxAccountStatus == null ? TaxReturnStatus.NotAnnounced : (TaxReturnStatus)Enum.Parse(typeof(TaxReturnStatus), element.TaxNumber[0].TaxAccountStatus);
                    }

                    // Each stored tax number takes the status message of a service number equal to
                    // it once slashes are removed, so "12/345/678" and "12345678" match; if
                    // several match, the last one's message stays.
                    if (vdbVvwRecht.SteuernummerFinanzamtListe != null)
                    {
                        Log.Information($"GetBerechtigungListeAsync - vdbVvwRechtAbrufSyncAuthorisationOverviewMitVDB SteuernummerFinanzamtListe != null");
                        //#10045 leere Steuernummern behandeln
                        foreach (SteuernummerFinanzamtDaten item in vdbVvwRecht.SteuernummerFinanzamtListe)
                        {
                            // A null stored number is compared as empty text, so it only takes a
                            // message from a service number that is empty or made only of slashes.
                            var stNrAlt = string.Empty;

                            if (item.Steuernummer != null)
                            {
                                Log.Information($"GetBerechtigungListeAsync - vdbVvwRechtAbrufSyncAuthorisationOverviewMitVDB StNr alt:" + item.Steuernummer);
                                stNrAlt = item.Steuernummer.Replace("/", "");
                                Log.Information($"GetBerechtigungListeAsync - vdbVvwRechtAbrufSyncAuthorisationOverviewMitVDB StNr neu:" + stNrAlt);
                            }
                            else
                            {
                                Log.Information($"GetBerechtigungListeAsync - vdbVvwRechtAbrufSyncAuthorisationOverviewMitVDB StNr == null");

                            }
                            foreach (var taxNumberItem in element.TaxNumber)
                            {
                                Log.Information($"GetBerechtigungListeAsync - vdbVvwRechtAbrufSyncAuthorisationOverviewMitVDB StNrFAListe" + taxNumberItem.TaxNumber);
                                var stNrItemNeu = taxNumberItem.TaxNumber.Replace("/", "");

                                if (stNrAlt == stNrItemNeu)
                                {
                                    Log.Information($"GetBerechtigungListeAsync - vdbVvwRechtAbrufSyncAuthorisationOverviewMitVDB steuernummer == steuernummerVDB");
                                    item.TaxNumberStatusMessage = taxNumberItem.TaxAccountStatusMessage;
                                }
                            }
                        }

                    }
                    else
                    {
                        Log.Information($"GetBerechtigungListeAsync - vdbVvwRechtAbrufSyncAuthorisationOverviewMitVDB SteuernummerFinanzamtListe == null");
                    }
                }
            }
            else
            {
                Log.Information($"GetBerechtigungListeAsync - vdbVvwRechtAbrufSyncAuthorisationOverviewMitVDB kein_TaxReturnStatus");
                vdbVvwRecht.AuthorisationOverviewPrefilled_tax_return_status = TaxReturnStatus.NotAnnounced;
            }
            Log.Information($"GetBerechtigungListeAsync - vdbVvwRechtAbrufSyncAuthorisationOverviewMitVDB Rest:");
            // A null transfer status becomes the enum's zero value; any other text is parsed by
            // member name.
            vdbVvwRecht.TransferStatus = element.TransferStatus == null ? 0 : (AuthorisationTransferStatus)Enum.Parse(typeof(AuthorisationTransferStatus), element.TransferStatus);
            Log.Information($"GetBerechtigungListeAsync - vdbVvwRechtAbrufSyncAuthorisationOverviewMitVDB TransferStatus");
            vdbVvwRecht.AuthorisationOverviewTransfer_status_message = element.TransferStatusMessage;
            Log.Information($"GetBerechtigungListeAsync - vdbVvwRechtAbrufSyncAuthorisationOverviewMitVDB AuthorisationOverviewTransfer_status_message");
            // Both timestamps use local time.
            vdbVvwRecht.LastSynchronisationAt = DateTime.Now;
            Log.Information($"GetBerechtigungListeAsync - vdbVvwRechtAbrufSyncAuthorisationOverviewMitVDB LastSynchronisationAt");
            vdbVvwRecht.BearbeitetAm = DateTime.Now;
            Log.Information($"GetBerechtigungListeAsync - vdbVvwRechtAbrufSyncAuthorisationOverviewMitVDB BearbeitetAm");
            // Only VdbVersion1_0 is raised to VdbVersion2_1; every other version is kept.
            if (vdbVvwRecht.VdbVersion == VDBVersion.VdbVersion1_0)
            {
                //version auf aktuell geändert
                vdbVvwRecht.VdbVersion = VDBVersion.VdbVersion2_1;
            }
            Log.Information($"GetBerechtigungListeAsync - vdbVvwRechtAbrufSyncAuthorisationOverviewMitVDB VdbVersion");
            vdbVvwRecht.Aenderungstyp = 0;
            Log.Information($"GetBerechtigungListeAsync - vdbVvwRechtAbrufSyncAuthorisationOverviewMitVDB Aenderungstyp");
            // Store() runs once per sync, after every field has been set.
            vdbVvwRecht.Store();
            Log.Information($"GetBerechtigungListeAsync - vdbVvwRechtAbrufSyncAuthorisationOverviewMitVDB Store()");
            Log.Information($"GetBerechtigungListeAsync - Ende vdbVvwRechtAbrufSyncAuthorisationOverviewMitVDB <<");
        }
        /// <summary>
        /// Copies the detail fields of one batch authorisation onto the record, resets
        /// Aenderungstyp to 0 and stores it. Convert.ToDateTime and Convert.ToInt32 turn a null
        /// value into DateTime.MinValue or 0, so a missing date or announcement id overwrites the
        /// stored value instead of keeping it.
        /// </summary>
        private static void vdbVvwRechtAbrufSyncAuthorisationMitVDB(IVdbVvwRecht item, Authorisation authorisation)
        {
            Log.Information($"GetBerechtigungListeAsync - Start vdbVvwRechtAbrufSyncAuthorisationMitVDB intern");
                    
            item.AuthorisationGültigVon = Convert.ToDateTime(authorisation.ValidFrom);
            item.Gueltigkeitsdauer = Convert.ToDateTime(authorisation.ValidTo);
            item.AuthorisationAnnouncementId = Convert.ToInt32(authorisation.AnnouncementId);
            item.AuthorisationExclusion = authorisation.Exclusion;
            item.AuthorisationSignatureDate = Convert.ToDateTime(authorisation.SignatureDate);
            item.AuthorisationSignaturePlace = authorisation.SignaturePlace;
            item.AuthorisationSignatureDateAtt = Convert.ToDateTime(authorisation.SignatureDateAtt);
            item.AuthorisationSignaturePlaceAtt = authorisation.SignaturePlaceAtt;
            item.AuthorisationIsSubauthorisation = authorisation.IsSubauthorisation;
            item.AuthorisationIsUnlimitedDataRetrieval = authorisation.IsUnlimitedDataRetrieval;
            item.AuthorisationIsTaxAssessment = authorisation.IsTaxAssessment;
            item.AuthorisationIsDigitalNotification = authorisation.IsDigitalNotification;
            item.AuthorisationIsEnforcement = authorisation.IsEnforcement;
            item.AuthorisationIsDeletePreviousAuthorisation = authorisation.IsDeletePreviousAuthorisation;
            // A null transfer status becomes the enum's zero value, as in the overview sync.
            item.TransferStatus = authorisation.TransferStatus == null ? 0 : (AuthorisationTransferStatus)Enum.Parse(typeof(AuthorisationTransferStatus), authorisation.TransferStatus);
            item.AuthorisationTransferDate = Convert.ToDateTime(authorisation.TransferDate);
            item.Transferticket = authorisation.TransferId;
            item.Aenderungstyp = 0;

            Log.Information($"GetBerechtigungListeAsync - Start vdbVvwRechtAbrufSyncAuthorisationMitVDB Store()");
            item.Store();
            Log.Information($"GetBerechtigungListeAsync - Ende vdbVvwRechtAbrufSyncAuthorisationMitVDB Store()");
            Log.Information($"GetBerechtigungListeAsync - Ende vdbVvwRechtAbrufSyncAuthorisationMitVDB intern");
        }

        /// <summary>
        /// Returns a new Authorisation carrying the client id and names of the given one plus only
        /// those of its tax numbers unknown locally: known means equal, after removing whitespace
        /// and slashes, to an entry of the record's SteuernummerFinanzamtListe or of the client
        /// master read by GetSteuernummernMandantenstamm. The input objects are not modified, the
        /// result's TaxNumber list is never null, and callers keep the result only when it is
        /// non-empty.
        /// </summary>
        private static Authorisation AbgleichListeSteuernummernAufNeueSteuernummern(IVdbVvwRecht vollmacht, Authorisation authorisation)
        {
            Authorisation ausgabeVollmacht = new Authorisation();

            ausgabeVollmacht.ClientId = authorisation.ClientId;
            ausgabeVollmacht.CompanyName = authorisation.CompanyName;
            ausgabeVollmacht.Firstname = authorisation.Firstname;
            ausgabeVollmacht.Lastname = authorisation.Lastname;
            ausgabeVollmacht.TaxNumber = new List<AuthorisationTaxNumberItem>();
            // Without tax numbers from the service the result keeps an empty list and the client
            // master is not read.
            if (authorisation.TaxNumber != null)
            {
                foreach (AuthorisationTaxNumberItem taxNumberItem in authorisation.TaxNumber)
                {
                    if (taxNumberItem != null)
                    {
                        Log.Information($"AbgleichListeSteuernummernAufNeueSteuernummern - " + "Finde folgende Steuernummer in VVW: " + taxNumberItem.TaxNumber);
                        // If the record has no tax-number list at all, the number is not
                        // collected.
                        if (vollmacht.SteuernummerFinanzamtListe != null)
                        {
                            // An exact text match with a stored number needs no further work;
                            // otherwise the number is compared in normalised form below.
                            if (vollmacht.SteuernummerFinanzamtListe.Where(x => x.Steuernummer == taxNumberItem.TaxNumber).FirstOrDefault() != null)
                            {
                                // schon eingetragen
                                Log.Information($"AbgleichListeSteuernummernAufNeueSteuernummern - " + "Direkte Suche im VVW - Die Steuernummer " + taxNumberItem.TaxNumber + " ist bereits vorhanden.");
                            }
                            else
                            {
                                // Normalises by dropping whitespace and slashes, so "12 / 345"
                                // becomes "12345".
                                string clearTaxNumberVDBUnformated = string.Concat(taxNumberItem.TaxNumber.Where(c => !Char.IsWhiteSpace(c))).Replace("/", "");
                                Log.Information($"AbgleichListeSteuernummernAufNeueSteuernummern - " + "Start Suche der VDB-Steuernummer " + clearTaxNumberVDBUnformated + " unformatiert");
                                foreach (SteuernummerFinanzamtDaten steuernummerFinanzam in vollmacht.SteuernummerFinanzamtListe)
                                {
                                    string clearSteuernummerVDBUnformated = string.Concat((steuernummerFinanzam.Steuernummer ?? string.Empty).Where(c => !Char.IsWhiteSpace(c))).Replace("/", "");
                                    Log.Information($"AbgleichListeSteuernummernAufNeueSteuernummern - " + "Aktuelle VVW-Steuernummer " + clearSteuernummerVDBUnformated + " unformatiert");

                                    // A VDB number is collected while it differs from the stored
                                    // numbers and dropped again as soon as one of them matches.
                                    // The pass over the client master below then removes numbers
                                    // that are already stored there.
                                    if (clearSteuernummerVDBUnformated != clearTaxNumberVDBUnformated)
                                    {
                                        // Contains keeps the number from being added once per
                                        // differing stored entry; with stored numbers A and B and
                                        // a service number equal to B, it is added at A and
                                        // removed again at B.
                                        if (!ausgabeVollmacht.TaxNumber.Contains(taxNumberItem))
                                        {
                                            Log.Information($"AbgleichListeSteuernummernAufNeueSteuernummern - " + "Die Steuernummer ist nicht im VVW vorhanden und wird Liste zugeordnet:" + taxNumberItem.TaxNumber);
                                            ausgabeVollmacht.TaxNumber.Add(taxNumberItem);
                                        }
                                        else
                                        {
                                            Log.Information($"AbgleichListeSteuernummernAufNeueSteuernummern - " + "Die Steuernummer ist nicht im VVW vorhanden und bereits in Liste vorhanden :" + taxNumberItem.TaxNumber);
                                        }
                                    }
                                    else
                                    {
                                        Log.Information($"AbgleichListeSteuernummernAufNeueSteuernummern - " + "Die Steuernummer im VVW ist bereits vorhanden:" + taxNumberItem.TaxNumber);
                                        ausgabeVollmacht.TaxNumber.Remove(taxNumberItem);
                                        break;
                                    }
                                } //foreach (SteuernummerFinanzamtDaten steuernummerFinanzam in vollmacht.SteuernummerFinanzamtListe)
                                // With an empty stored list the loop above does not run, so the
                                // number is collected here.
                                if (!vollmacht.SteuernummerFinanzamtListe.Any())
                                {
                                    ausgabeVollmacht.TaxNumber.Add(taxNumberItem);
                                }
                            } // kein Match zur Listenzuordnung im VVW
                        }
                    } //taxNumberItem != null
                } //foreach (AuthorisationTaxNumberItem taxNumberItem in authorisation.TaxNumber)

                // The client master is read only when the service reports a client id; its numbers
                // are normalised the same way, and any collected number found there is removed.
                if (authorisation.ClientId != null)
                {
                    List<SteuernummerFinanzamt> steuernummernAusMandentenstammDatenbank = GetSteuernummernMandantenstamm(authorisation.ClientId);
                    List<string> steuernummernAusDatenbankOhneFormat = new List<string>();

                    if (steuernummernAusMandentenstammDatenbank != null)
                    {
                        Log.Information($"AbgleichListeSteuernummernAufNeueSteuernummern CRM/MSTB Start Abgleich");
                        foreach (SteuernummerFinanzamt werte in steuernummernAusMandentenstammDatenbank)
                        {
                            var clearSteuernummerVDBUnformated = string.Concat((werte.Steuernummer ?? string.Empty).Where(c => !Char.IsWhiteSpace(c)));
                            clearSteuernummerVDBUnformated = clearSteuernummerVDBUnformated.Replace("/", "");
                            steuernummernAusDatenbankOhneFormat.Add(clearSteuernummerVDBUnformated);
                        }

                        foreach (AuthorisationTaxNumberItem taxNumberItem in authorisation.TaxNumber)
                        {
                           
                            // Empty service numbers are taken out of the result; removing a number
                            // that was never collected has no effect.
                            if(taxNumberItem.TaxNumber == string.Empty)
                            {
                                //Steuernummer ist leer, möchten wir aber wieder entfernen
                                if (ausgabeVollmacht.TaxNumber.Count() > 0)
                                {
                                    ausgabeVollmacht.TaxNumber.Remove(taxNumberItem);
                                    Log.Information($"AbgleichListeSteuernummernAufNeueSteuernummern CRM/MSTB - Leere Steuernummer gefunden und gelöscht:" + taxNumberItem.TaxNumber);
                                }
                                else
                                {
                                    Log.Information($"AbgleichListeSteuernummernAufNeueSteuernummern CRM/MSTB - Leere Steuernummer - taxNumberItem.TaxNumber ist leer");
                                }
                            }
                            else
                            {
                                var steuernummerVDBOhneFormat = string.Concat(taxNumberItem.TaxNumber.Where(c => !Char.IsWhiteSpace(c)));
                                steuernummerVDBOhneFormat = steuernummerVDBOhneFormat.Replace("/", "");

                                // Exact comparison of normalised text; a master entry "12/345" and
                                // a service number "12 345" both become "12345", so the number is
                                // dropped.
                                var steuernummerVDBGefunden = steuernummernAusDatenbankOhneFormat.Where(x => x == steuernummerVDBOhneFormat).FirstOrDefault();

                                if (steuernummerVDBGefunden != null)
                                {
                                    //Steuernummer wird nicht mehr angezeigt, wenn sie zum Mandant bereits hinterlegt ist
                                    if (ausgabeVollmacht.TaxNumber.Count() > 0)
                                    {
                                        ausgabeVollmacht.TaxNumber.Remove(taxNumberItem);
                                        Log.Information($"AbgleichListeSteuernummernAufNeueSteuernummern CRM/MSTB - Die Steuernummer im CRM/MSTB gefunden und gelöscht:" + taxNumberItem.TaxNumber);
                                    }
                                    else
                                    {
                                        Log.Information($"AbgleichListeSteuernummernAufNeueSteuernummern CRM/MSTB - taxNumberItem.TaxNumber ist leer");
                                    }
                                }
                                else
                                {
                                    Log.Information($"AbgleichListeSteuernummernAufNeueSteuernummern CRM/MSTB - steuernummer ist NULL");
                                }
                            }
                        }
                    }			
                }
            } // TaxNumber != null

            return ausgabeVollmacht;
        }

        /// <summary>
        /// Reads the tax-number list of one client from the library, or returns null when no lock
        /// context was obtained or the client does not exist. The static _context is reused through
        /// ReLock, and UnLock runs in finally, so it also runs when the return leaves from inside
        /// the try. clientId must not be null, since the cast to uint throws on null.
        /// </summary>
        private static List<SteuernummerFinanzamt> GetSteuernummernMandantenstamm(int? clientId)
        {
            lock (_lockObject)
            {
                using (IBOLibrary library = ResourceConnection.ConnectToLibrary(ResourceConnection.DetectConnectionType(), string.Empty, string.Empty))
                {
                    // Do the lock
                    if (_context == null)
                    {
                        _context = library.Lock();
                    }
                    else
                    {
                        _context = library.ReLock(_context);
                    }       

                    if (_context != null)
                    {
                        try
                        {
                            using (IMandant mandant = library.GetMandant((uint)clientId, false))
                            {
                                if (mandant != null)
                                {
                                    return mandant.GetMandantenInterface(null).SteuernummerFinanzamtListe;                       
                                }
                            }
                        }
                        finally
                        {
                            library.UnLock();
                        }
                    }     
                } //using library
            } //lock object

            return null;
        }
        /// <summary>
        /// Maps the service's status text to an AntragsStatus member name: "open" to Offen, "yes"
        /// to Fertiggestellt, "no" to NichtGenutzt, "limited" to EingeschraenkteNutzung,
        /// "under_review" to InPruefung. Matching is case-sensitive, and null or any other text
        /// gives Neuanlage. The caller parses the name back with Enum.Parse, so every returned name
        /// must stay a member of AntragsStatus.
        /// </summary>
        private static string MapAntragStatus(string prefilledTaxReturnStatusMessage)
        {
            Static.Trace.TraceInformation("Start {0}", System.Reflection.MethodBase.GetCurrentMethod().ToString());
            Log.Information($"GetBerechtigungListeAsync - Start MapAntragStatus");
            string result = null;
            switch (prefilledTaxReturnStatusMessage)
            {
                case "open":
                    result = AntragsStatus.Offen.ToString();
                    break;
                case "yes":
                    result = AntragsStatus.Fertiggestellt.ToString();
                    break;
                //Für RED-1439
                case "no":
                    result = AntragsStatus.NichtGenutzt.ToString();
                    break;
                case "limited":
                    result = AntragsStatus.EingeschraenkteNutzung.ToString();
                    break;
                case "under_review":
                    result = AntragsStatus.InPruefung.ToString();
                    break;

                default:
                    result = AntragsStatus.Neuanlage.ToString();
                    break;
            }
            Log.Information($"GetBerechtigungListeAsync - Ende MapAntragStatus");

            return result;
        }
        /// <summary>
        /// Builds the summary text logged by GetBerechtigungListeAsync in four sections: matched
        /// entries, unassigned entries, client numbers accepted from the library, and entries not
        /// tied to any client. Lines show AuthorisationId, ClientId and Name, the third section
        /// only the client number; an empty list leaves just its heading.
        /// </summary>
        private static string LoggingAusgabe(List<AuthorisationOverview> zugeordnet, List<AuthorisationOverview> nichtZugeordnet, List<MandantOrKanzlei> mandantenListe, List<AuthorisationOverview> keineZugeordnung)
        {
            var result = "\nDirekt dem VVW zugeordnete AuthorisationIDs:\n";
            for (var i = 0; i < zugeordnet.Count(); i++)
            {
                result += "AuthId/ClientId/Name: " + zugeordnet[i].AuthorisationId + " / " + zugeordnet[i].ClientId + " / " + zugeordnet[i].Name + "\n";
            }
            result += "Nicht dem VVW direkt zugeordnete AuthorisationIDs:\n";
            for (var i = 0; i < nichtZugeordnet.Count(); i++)
            {
                result += "AuthId/ClientId/Name: " + nichtZugeordnet[i].AuthorisationId + " / " + nichtZugeordnet[i].ClientId + " / " + nichtZugeordnet[i].Name + "\n";
            }
            result += "Aus den nicht zugeordneten AuthorisationIDs Mandanten filtern, die ggf. im System zu finden sind:\n";
            for (var i = 0; i < mandantenListe.Count(); i++)
            {
                result += "ClientId: " + mandantenListe[i].MandantNr + "\n";
            }
            result += "AuthorisationIDs die in der VDB vorhanden sind, aber überhaupt nicht zugeordnet werden konnten:\n";
            for (var i = 0; i < keineZugeordnung.Count(); i++)
            {
                result += "AuthId/ClientId/Name: " + keineZugeordnung[i].AuthorisationId + " / " + keineZugeordnung[i].ClientId + " / " + keineZugeordnung[i].Name + "\n";
            }
            return result;
        }

        /// <summary>
        /// Rows shown in the new-tax-number dialog and written by SaveVollmachtenMitNeuerStNrTXT;
        /// ShowNewTaxIdsWithSave clears and refills it, and the save thread reads it afterwards, so
        /// it keeps its rows until the next non-empty call.
        /// </summary>
        public static List<VollmachtMitNeuerStNr> listeVollmachtMitNeuerStNr = new List<VollmachtMitNeuerStNr>();

        /// <summary>
        /// Flattens the authorisations into one row per tax number, shows them in a modal dialog,
        /// and on OK starts a separate thread that asks for a file and writes the rows. Does
        /// nothing when the list is null or empty, leaving earlier rows in
        /// listeVollmachtMitNeuerStNr.
        /// </summary>
        private static void ShowNewTaxIdsWithSave(List<Authorisation> authorisationListWithNewTaxnumbers)
        {
            Log.Information($"ShowNewTaxIdsWithSave - Start Neue Steuernummern für Mandanten in der VDB, die noch nicht im VVW bekannt sind gesammelt ausgeben");

            if (authorisationListWithNewTaxnumbers != null && authorisationListWithNewTaxnumbers.Count() > 0)
            {
                Log.Information($">> Konvertierung in zeilenweise Vollmachten mit allen Angaben für Dialogausgabe");

                listeVollmachtMitNeuerStNr.Clear();

                foreach (Authorisation auth in authorisationListWithNewTaxnumbers)
                {
                    if (auth.TaxNumber != null)
                    {
                        foreach (AuthorisationTaxNumberItem taxNumber in auth.TaxNumber)
                        {
                            VollmachtMitNeuerStNr myTmp = new VollmachtMitNeuerStNr();

                            // A null ClientId turns into an empty string here.
                            myTmp.ClientId = auth.ClientId.ToString();
                            myTmp.CompanyName = auth.CompanyName;
                            myTmp.Firstname = auth.Firstname;
                            myTmp.Lastname = auth.Lastname;
                            myTmp.TaxOfficeId = taxNumber.TaxOfficeId.ToString();
                            myTmp.TaxNumber = taxNumber.TaxNumber;

                            listeVollmachtMitNeuerStNr.Add(myTmp);
                            Log.Information($">>>> MandantNr " + myTmp.ClientId + " hat neue Steuernummer");
                        }
                    }
                }

                Log.Information($">> Dialog mit neuen Steuernummern anzeigen");
                using (VDBNewTaxnumbersDialog dialog = new VDBNewTaxnumbersDialog(listeVollmachtMitNeuerStNr))
                {
                    if (dialog.ShowDialog() == DialogResult.OK)
                    {
                        Log.Information($">> Schaltfläche Speichern aufgerufen in neuem Thread");
                        // The save dialog runs on its own thread set to STA, which Windows Forms
                        // common dialogs require; the thread is started and not awaited, so this
                        // method returns while the user may still be choosing a file.
                        System.Threading.Thread t1 = new System.Threading.Thread(new System.Threading.ThreadStart(SaveVollmachtenMitNeuerStNrTXT));
                        t1.SetApartmentState(System.Threading.ApartmentState.STA);
                        t1.Start();
                    }
                }
            }
            Log.Information($"ShowNewTaxIdsWithSave - Ende Neue Steuernummern für Mandanten in der VDB, die noch nicht im VVW bekannt sind gesammelt ausgeben");
        }

        /// <summary>
        /// Asks for a target file and writes listeVollmachtMitNeuerStNr as tab-separated text;
        /// nothing is written if the user cancels.
        /// </summary>
        private static void SaveVollmachtenMitNeuerStNrTXT()
        {
            SaveFileDialog saveDialog = new SaveFileDialog();
            // The suggested name ends with day, month and year joined without padding or
            // separators, so day 1 of month 12 and day 11 of month 2 give the same digits.
            saveDialog.FileName = "Vollmachtsverwalter Mandanten mit neuer StNr " + DateTime.Now.Day.ToString() + DateTime.Now.Month.ToString() + DateTime.Now.Year.ToString();
            saveDialog.DefaultExt = "txt";
            saveDialog.Filter = "txt files (*.txt)|*.txt|All files (*.*)|*.*";
            saveDialog.FilterIndex = 1;
            saveDialog.InitialDirectory = Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop);
            saveDialog.RestoreDirectory = true;

            if (saveDialog.ShowDialog() == DialogResult.OK)
            {
                // Header and rows each end with a tab before the line break; every row holds
                // client number, last name, first name, company name, tax office and tax number,
                // and an existing file of that name is overwritten.
                string header = string.Format("MandantNr\tNachname\tVorname\tFirmenbezeichnung\tFinanzamtNr\tSteuernummer\t" + Environment.NewLine);
                foreach (VollmachtMitNeuerStNr vollmacht in listeVollmachtMitNeuerStNr)
                {
                    string line = string.Format("{0}\t{1}\t{2}\t{3}\t{4}\t{5}\t{6}",
                   vollmacht.ClientId, vollmacht.Lastname, vollmacht.Firstname, vollmacht.CompanyName,
                   vollmacht.TaxOfficeId, vollmacht.TaxNumber, Environment.NewLine);
                    header += line;
                }
                File.WriteAllText(saveDialog.FileName, header);
            }
        }
    }
}
