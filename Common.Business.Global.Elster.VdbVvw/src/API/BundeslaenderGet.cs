/*
 * Fetches the federal-state list from the VDB service. The action name is turned into a request
 * URI, the GET is awaited on the caller's client, and a successful JSON body is deserialized into
 * FederalState objects. A failed status goes to the shared error handler instead.
 */
using Common.Business.Global.Elster.VdbVvw.Models;
using Newtonsoft.Json;
using Serilog;
using System.Collections.Generic;
using System.Net.Http;
using System.Reflection;
using System.Threading.Tasks;

namespace Common.Business.Global.Elster.VdbVvw.API
{
    public static class BundeslaenderGet
    {
#pragma warning disable RCS1175 // Unused 'this' parameter.
        /// <summary>
        /// Extension on HttpClient. The organisationsID argument plays no part in the request.
        /// </summary>
        public static async Task<List<FederalState>> GetListeBundeslaenderAsync(this HttpClient apiClient, string organisationsID)
#pragma warning restore RCS1175 // Unused 'this' parameter.
        {
            Log.Information("GetListeBundeslaenderAsync - Start");
            Static.Trace.TraceInformation("Start {0}", MethodBase.GetCurrentMethod());

            var apiResponse = VdbVvwAPIHelper.VDBGetUriForAction("GetBundeslandListe");

            var apiResult = await apiClient.GetAsync(apiResponse);

            // Starts as null so that a non-success path, if the error handler returns, yields null
            // rather than an empty list.
            List<FederalState> federalStateList = null;

            if (apiResult.IsSuccessStatusCode)
            {
                // The body is read by blocking on Result inside the async method. A JSON body of
                // "null" also deserializes to null.
                federalStateList = JsonConvert.DeserializeObject<List<FederalState>>(apiResult.Content.ReadAsStringAsync().Result);
            }
            else
            {
                Log.Information("GetListeBundeslaenderAsync - apiResult.IsSuccessStatusCode false >> ErrorHandling_VDB");
                VdbVvwAPIHelper.ErrorHandling_VDB(apiResult);
            }
            Log.Information("GetListeBundeslaenderAsync - Ende");
            return federalStateList;
        }
    }
}
