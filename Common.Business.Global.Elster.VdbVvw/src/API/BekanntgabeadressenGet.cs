/*
 * Requests the announcement-address list for one organisation ID from the VDB API, in two forms
 * that build the same URI through VdbVvwAPIHelper. The first method returns the raw
 * HttpResponseMessage unread, leaving all status handling to the caller. The second method reads
 * and deserializes the JSON body into a List of Announcement when the status is successful.
 * Otherwise it passes the response to ErrorHandling_VDB and returns null. Neither method checks
 * its arguments, and the caller supplies the configured HttpClient.
 */
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using System;
using Common.Business.Global.Elster.VdbVvw.Models;
using Newtonsoft.Json;
using System.Collections.Generic;
using ST = Static.Trace;
using Serilog;
using System.Reflection;

namespace Common.Business.Global.Elster.VdbVvw.API
{
    /// <summary>
    /// Beinhaltet alle Methoden für die GET-Aufrufe der VDB-API
    /// </summary>
    public static class BekanntgabeadressenGet
    {
        /// <summary>
        /// Ruft die Ergebnisse einer OrgID von der VDB-API ab
        /// </summary>
        /// <param name="apiClient"></param>
        /// <param name="organisationsID"></param>
        /// <returns>HttpReponseMessage</returns>
        public static async Task<HttpResponseMessage> GetBekanntgabeadressenAccessAsync(HttpClient apiClient, string organisationsID)
        {

            Serilog.Log.Information("GetBekanntgabeadressenAccessAsync - Start");
            ST.TraceInformation("Start {0}", System.Reflection.MethodBase.GetCurrentMethod().ToString());

            // The third URI argument stays null here, while the delete path fills it with an
            // authorisation ID.
            string uri = VdbVvwAPIHelper.VDBGetUriForAction("GetBekanntgabeadressenListe", organisationsID, null);


            // The status code is only logged, so the caller must check it and dispose the
            // response.
            HttpResponseMessage apiResult = await apiClient.GetAsync(uri);

            Serilog.Log.Information("GetBekanntgabeadressenAccessAsync - apiResult.StatusCode >> " + apiResult.StatusCode.ToString());
            Serilog.Log.Information("GetBekanntgabeadressenAccessAsync - Ende");
            return apiResult;

        }


        /// <summary>
        /// Ruft die Ergebnisse einer OrgID von der VDB-API ab
        /// </summary>
        /// <param name="apiClient"></param>
        /// <param name="organisationsID"></param>
        /// <returns>Liste der Bekanntgabeadressen</returns>
        public static async Task<List<Announcement>> GetBekanntgabeadressenAsync(HttpClient apiClient, string organisationsID)
        {
            Serilog.Log.Information("GetBekanntgabeadressenAsync - Start");
            ST.TraceInformation("Start {0}", System.Reflection.MethodBase.GetCurrentMethod().ToString());

            string uri = VdbVvwAPIHelper.VDBGetUriForAction("GetBekanntgabeadressenListe", organisationsID, null);

            HttpResponseMessage apiResult = await apiClient.GetAsync(uri);


            Serilog.Log.Information("GetBekanntgabeadressenAsync - apiResult.StatusCode >> " + apiResult.StatusCode.ToString());


            // This value stays null when the request fails, so callers must treat null as an error
            // and not as an empty result.
            List<Announcement> einRueckgabewert = null;

            if (apiResult.IsSuccessStatusCode)
            {
                //deserialisiere von Json
                einRueckgabewert = JsonConvert.DeserializeObject<List<Announcement>>(apiResult.Content.ReadAsStringAsync().Result);

                Serilog.Log.Information("GetBekanntgabeadressenAsync >> " + (einRueckgabewert?.Count ?? 0).ToString() + " Einträge");

            }
            else
            {
                Serilog.Log.Information("GetBekanntgabeadressenAsync - apiResult.IsSuccessStatusCode false >> ErrorHandling_VDB");

                //Bearbeiten der Fehlermeldung
                VdbVvwAPIHelper.ErrorHandling_VDB(apiResult);
            }
            Serilog.Log.Information("GetBekanntgabeadressenAsync - Ende");
            return einRueckgabewert;

        }






    }
}
