/*
 * Wraps one HttpClient built from the settings for base address and timeout. Every public call
 * first signs in through LogInAsync, which asks the VDB for its organisations and settles on one
 * id, directly or by dialog. The parameterless call then stores the organisation's notification
 * addresses in a static list. The other call hands the rights to the get, post or delete helper
 * for the named action. Error replies are shown in a message box and end the call without running
 * the action.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows.Forms;
using Common.Business.Global.Elster.VdbVvw.API;
using Common.Business.Global.Elster.VdbVvw.Models;
using Newtonsoft.Json;
using Serilog;
using WeldeVia.Definitions;

namespace Common.Business.Global.Elster.VdbVvw
{
    /// <summary>
    /// Signs in to the VDB (the API client of this workstation; base address from the setting VdbBaseAddress),
    /// picks the organisation and runs the action the caller names.
    /// </summary>
    public class VdbVvwAPIHelper : IVdbVvwAPIHelper
    {
        /// <summary>The notification addresses of the organisation, read by <see cref="VDBLogInAsync()"/>.</summary>
        public static List<Announcement> result_getListeBekanntgabeadressen = new List<Announcement>();

        /// <summary>
        /// Shared by all calls of this instance until Dispose, and passed to the action helpers.
        /// </summary>
        private readonly HttpClient _apiClient;

        public VdbVvwAPIHelper()
        {
            _apiClient = new HttpClient
            {
                BaseAddress = new Uri(Properties.Settings.Default.VdbBaseAddress),
                Timeout = TimeSpan.FromSeconds(Properties.Settings.Default.VdbTimeoutSeconds)
            };
            // Every request asks for JSON.
            _apiClient.DefaultRequestHeaders.Accept.ParseAdd("application/json");
        }

        public void Dispose() => _apiClient.Dispose();

        /// <summary>The relative address of an action of the VDB API.</summary>
        public static string VDBGetUriForAction(string aktion) => VDBGetUriForAction(aktion, null, null);

        /// <summary>
        /// The paths are relative, with no leading slash, so they resolve under the base address.
        /// With the default setting, "organisations" becomes ".../vdb/v1/organisations". For
        /// example, ("PutBerechtigungEinzeln", "7", "abc") gives
        /// "organisations/7/authorisations/abc". The one-argument overload passes nulls, which
        /// leaves an empty segment in the organisation-scoped paths.
        /// </summary>
        public static string VDBGetUriForAction(string aktion, string orgId, string authId)
        {
            switch (aktion)
            {
                case "GetOrgListe": return "organisations";
                case "GetBundeslandListe": return "federal-states";
                case "GetBekanntgabeadressenListe": return $"organisations/{orgId}/announcements";
                // Both list reads use the same path.
                case "GetBerechtigungListe":
                case "GetBerechtigungListeEinzeln": return $"organisations/{orgId}/authorisations";
                case "PostBerechtigungListeBatch": return $"organisations/{orgId}/authorisations/batch";
                case "PostBerechtigungEinzeln": return $"organisations/{orgId}/authorisations";
                case "PutBerechtigungEinzeln":
                case "DeleteBerechtigungEinzeln": return $"organisations/{orgId}/authorisations/{authId}";
                case "PostBerechtigungPDF": return $"organisations/{orgId}/authorisations/pdf";
                default: throw new ArgumentException("Unbekannte VDB-Aktion " + aktion, nameof(aktion));
            }
        }

        /// <summary>Shows the error the VDB answered.</summary>
        public static void ErrorHandling_VDB(HttpResponseMessage apiResult)
        {
            // Reads the body synchronously. A reply without content shows an empty text.
            string text = apiResult.Content?.ReadAsStringAsync().Result;
            Log.Information("ErrorHandling_VDB >> " + (int)apiResult.StatusCode + " " + text);
            MessageBox.Show($"Die Vollmachtsdatenbank meldet einen Fehler ({(int)apiResult.StatusCode} {apiResult.ReasonPhrase}):\n\n{text}", "VDB", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        /// <summary>
        /// Signs in and picks the organisation (a dialog when there are several); null when none is chosen.
        /// A VDB that cannot be reached is a failed login (InvalidOperationException).
        /// </summary>
        private async Task<string> LogInAsync()
        {
            HttpResponseMessage apiResult;
            try
            {
                apiResult = await _apiClient.GetOrganisationsIdAsync();
            }
            catch (HttpRequestException ex)
            {
                // A connection failure becomes InvalidOperationException. HttpClient's timeout
                // surfaces as TaskCanceledException and becomes TimeoutException.
                throw new InvalidOperationException("VDB-Anmeldung fehlgeschlagen: " + ex.Message, ex);
            }
            catch (TaskCanceledException ex)
            {
                throw new TimeoutException("VDB-Anmeldung: Zeitüberschreitung", ex);
            }
            finally
            {
                // Resets the wait cursor whether the request succeeded or threw.
                Cursor.Current = Cursors.Default;
            }
            // An error status is shown, and null tells the callers to skip their action.
            if (!apiResult.IsSuccessStatusCode)
            {
                ErrorHandling_VDB(apiResult);
                return null;
            }
            var organisationen = JsonConvert.DeserializeObject<List<Organisation>>(await apiResult.Content.ReadAsStringAsync());
            if (organisationen == null || organisationen.Count == 0)
                return null;
            // A single organisation is used without asking.
            if (organisationen.Count == 1)
                return organisationen[0].Id.ToString();
            // Several organisations: the dialog's IndexDialogAuswahl becomes the id, and cancel
            // gives null.
            using (var dialog = new OrganisationDialog(organisationen))
                return dialog.ShowDialog() == DialogResult.OK ? dialog.IndexDialogAuswahl.ToString() : null;
        }

        /// <summary>Signs in and reads the notification addresses of the organisation.</summary>
        public async Task VDBLogInAsync()
        {
            // The static list is replaced only once an organisation is chosen, otherwise the
            // previous addresses remain. A null from the reader becomes an empty list.
            string orgId = await LogInAsync();
            if (orgId != null)
                result_getListeBekanntgabeadressen = await BekanntgabeadressenGet.GetBekanntgabeadressenAsync(_apiClient, orgId) ?? new List<Announcement>();
        }

        public async Task<IEnumerable<IVdbVvwRecht>> VDBLogInAsync(IEnumerable<IVdbVvwRecht> listVdbVvwRecht, string aktion)
        {
            string orgId = await LogInAsync();
            // Without an organisation the input is returned unchanged.
            if (orgId == null)
                return listVdbVvwRecht;
            IList<IVdbVvwRecht> liste = listVdbVvwRecht.ToList();
            switch (aktion)
            {
                // Only the get helpers receive this helper, and delete receives no organisation
                // id.
                case "GetBerechtigungListe": return await BerechtigungenGet.GetBerechtigungListeAsync(aktion, _apiClient, liste, orgId, this);
                case "GetBerechtigungListeEinzeln": return await BerechtigungenGet.GetBerechtigungListeEinzelnAsync(aktion, _apiClient, liste, orgId, this);
                case "PostBerechtigungEinzeln": return await BerechtigungenPost.PostBerechtigungEinzelnAsync(aktion, _apiClient, liste, orgId);
                case "PostBerechtigungPDF": return await BerechtigungenPost.PostBerechtigungPDFAsync(aktion, _apiClient, liste, orgId);
                case "DeleteBerechtigungEinzeln": return await BerechtigungenDelete.DeleteBerechtigungEinzelnAsync(aktion, _apiClient, liste);
                // "PostBerechtigungListeBatch" and "PutBerechtigungEinzeln" have paths above but
                // throw here.
                default: throw new ArgumentException("Unbekannte VDB-Aktion " + aktion, nameof(aktion));
            }
        }
    }
}
