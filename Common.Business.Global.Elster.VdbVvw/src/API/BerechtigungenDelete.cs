/*
 * Deletes VDB authorisations one at a time. It first copies the input list and drops every entry
 * whose AuthorisationId is 0, then sends one DELETE per remaining entry, built from the given
 * action name, the entry's organisation ID and its authorisation ID. After a successful delete the
 * entry's IDs and status are reset and the entry is persisted via Store. Failed responses go to
 * ErrorHandling_VDB and leave the entry unchanged. The filtered copy is returned with both deleted
 * and failed entries, so callers must read each Status.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using WeldeVia.Definitions;
using System.Net.Http;
using System.Net.Http.Headers;
using ST = Static.Trace;
using System.Reflection;
using Serilog;

namespace Common.Business.Global.Elster.VdbVvw.API
{
    /// <summary>
    /// Alle Methoden für DELETE-Aufrufe der VDB-API
    /// </summary>
    public static class BerechtigungenDelete
    {
        /// <summary>
        /// DELETE-Aufruf für ein einzelnes Mandat in der VDB-API
        /// </summary>
        /// <param name="aktion"></param>
        /// <param name="apiClient"></param>
        /// <param name="vrliste"></param>
        /// <returns></returns>
        public static async Task<IList<WeldeVia.Definitions.IVdbVvwRecht>> DeleteBerechtigungEinzelnAsync(string aktion, System.Net.Http.HttpClient apiClient, IList<WeldeVia.Definitions.IVdbVvwRecht> vrliste)
        {
            ST.TraceInformation("Start {0}", System.Reflection.MethodBase.GetCurrentMethod().ToString());
            Log.Information("DeleteBerechtigungEinzelnAsync - Start");

            List<IVdbVvwRecht> bereinigteVrListe = new List<IVdbVvwRecht>();
            // ToList creates a separate list, so removing from it while iterating vrliste does not
            // invalidate the enumerator.
            bereinigteVrListe = vrliste.ToList();

            // wir gehen die Liste durch (kopie) und ermitteln die, die wirklich zu löschen sind
            foreach (IVdbVvwRecht vollmacht in vrliste)
            {
                var authorId = vollmacht.AuthorisationId;

                // Zero is the same value written after a successful delete, so entries already
                // deleted are skipped when the method runs again.
                if (authorId == 0)
                {
                    //authorId nicht vorhanden, kann nicht gelöscht werden
                    bereinigteVrListe.Remove(vollmacht);
                    Serilog.Log.Information("DeleteBerechtigungEinzelnAsync - Bereinigung um >> AuthorisationId " + vollmacht.AuthorisationId.ToString() + "/ Mandant " + vollmacht.Name);

                }
            }

            foreach (IVdbVvwRecht vollmacht in bereinigteVrListe)
            {
                string authorId = vollmacht.AuthorisationId.ToString();
                string orgID = vollmacht.OrganisationId.ToString();

                // For example, an entry with OrganisationId 7 and AuthorisationId 42 yields the
                // URI for (aktion, "7", "42").
                string uri = VdbVvwAPIHelper.VDBGetUriForAction(aktion, orgID, authorId);

                // Requests are awaited inside the loop, so they run strictly one after another. An
                // exception here ends the loop after earlier entries have already been stored.
                HttpResponseMessage apiResult = await apiClient.DeleteAsync(uri);


                if (apiResult.IsSuccessStatusCode)
                {
                    Serilog.Log.Information("DeleteBerechtigungEinzelnAsync - Löschen der >> AuthorisationId " + authorId + "/ Mandant " + vollmacht.Name);

                    // Setting both IDs to 0 makes the filter above exclude this entry from later
                    // calls.
                    vollmacht.AuthorisationId = 0; //ungültige Authorisation_ID
                    vollmacht.OrganisationId = 0;
                    vollmacht.Status = WeldeVia.Definitions.AntragsStatus.OKGeloescht;
                    vollmacht.AuthorisationOverviewPrefilled_tax_return_status = WeldeVia.Definitions.TaxReturnStatus.UNSET;
                    vollmacht.AuthorisationOverviewTransfer_status_message = "";
                    vollmacht.Aenderungstyp = 1;
                    // Store runs only after every field is reset, so the persisted record reflects
                    // the complete deleted state.
                    vollmacht.Store();

                }
                else
                {
                    Serilog.Log.Information("DeleteBerechtigungEinzelnAsync - apiResult.IsSuccessStatusCode false >> ErrorHandling_VDB");

                    //Bearbeiten der Fehlermeldung
                    VdbVvwAPIHelper.ErrorHandling_VDB(apiResult);

                }
            }

            Serilog.Log.Information("DeleteBerechtigungEinzelnAsync - Ende");
            // The list holds the same objects as vrliste, so the changes made above are also
            // visible through the caller's input list.
            return bereinigteVrListe;

        }



    }

}
