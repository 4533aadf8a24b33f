/*
 * Requests the organisation list from the VDB service and hands the raw HTTP response back to the
 * caller. The caller must check the status and parse the body, since neither happens here.
 */
using System;
using System.Net.Http;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using Serilog;

namespace Common.Business.Global.Elster.VdbVvw.API
{
    public static class OrganisationsGet
    {
#pragma warning disable RCS1175 // Unused 'this' parameter.
        public static async Task<HttpResponseMessage> GetOrganisationsIdAsync(this HttpClient apiClient)
#pragma warning restore RCS1175 // Unused 'this' parameter.
        {
            Static.Trace.TraceInformation("Start {0}", MethodBase.GetCurrentMethod());

            Log.Information("GetOrganisationsIdAsync wird ausgeführt>>");
            var apiResponse = VdbVvwAPIHelper.VDBGetUriForAction("GetOrgListe");

            // Switches the WinForms cursor to the wait cursor. Nothing in this method resets it.
            Cursor.Current = Cursors.WaitCursor;
            Log.Information("GetOrganisationsIdAsync - Start Aufruf apiClient.GetAsync >>");
            var apiResult = await apiClient.GetAsync(apiResponse);
            // Reads the whole body synchronously only to log it, before the response is returned.
            Log.Information("GetOrganisationsIdAsync - Ende Aufruf apiClient.GetAsync apiResult >> " + apiResult.Content.ReadAsStringAsync().Result);
            return apiResult;
        }
    }
}
