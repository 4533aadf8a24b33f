using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows.Forms;
using Common.Business.Global.Elster.VdbVvw.API;
using Common.Business.Global.Elster.VdbVvw.Models;
using Common.Business.Global.Elster.VdbVvw.Properties;
using Dorrinex.Configuration;
using Newtonsoft.Json;
using WeldeVia.Definitions;

namespace Common.Business.Global.Elster.VdbVvw
{
    /// <summary>
    /// Zugang zur VDB-Schnittstelle: meldet sich an (Smartcard oder Zertifikat nach trojamdi.ini [Elster] VDBSmartcardUsed),
    /// wählt die Organisation der Kanzlei und führt die Aktion mit ihr aus. Die Adresse kommt aus Settings.VdbBaseAddress.
    /// </summary>
    public class VdbVvwAPIHelper : IVdbVvwAPIHelper
    {
        /// <summary>Die Bekanntgabeadressen der Organisation aus dem letzten VDBLogInAsync() ohne Aktion.</summary>
        public static List<Announcement> result_getListeBekanntgabeadressen = new List<Announcement>();

        private static readonly Dictionary<string, string> Pfade = new Dictionary<string, string>
        {
            { "GetOrgListe", "organisations" },
            { "GetBundeslandListe", "federal-states" },
            { "GetBekanntgabeadressenListe", "organisations/{0}/announcements" },
            { "GetBerechtigungListe", "organisations/{0}/authorisations" },
            { "GetBerechtigungListeEinzeln", "organisations/{0}/authorisations" },
            { "PostBerechtigungListeBatch", "organisations/{0}/authorisations/batch" },
            { "PostBerechtigungEinzeln", "organisations/{0}/authorisations" },
            { "PutBerechtigungEinzeln", "organisations/{0}/authorisations/{1}" },
            { "DeleteBerechtigungEinzeln", "organisations/{0}/authorisations/{1}" },
            { "PostBerechtigungPDF", "organisations/{0}/authorisations/pdf" },
        };

        private HttpClient _client;

        public static string VDBGetUriForAction(string aktion) => VDBGetUriForAction(aktion, null, null);

        /// <summary>Der Pfad der Aktion relativ zur Adresse der Schnittstelle, mit Organisation und Vollmacht.</summary>
        public static string VDBGetUriForAction(string aktion, string orgId, string authId)
        {
            if (!Pfade.TryGetValue(aktion, out var pfad))
                throw new ArgumentException("Unbekannte VDB-Aktion " + aktion, nameof(aktion));
            return string.Format(pfad, Uri.EscapeDataString(orgId ?? ""), Uri.EscapeDataString(authId ?? ""));
        }

        /// <summary>Zeigt die Fehlerantwort der VDB (Status und Meldung).</summary>
        public static void ErrorHandling_VDB(HttpResponseMessage apiResult)
        {
            string text = apiResult.Content?.ReadAsStringAsync().Result;
            MessageBox.Show("Die Vollmachtsdatenbank meldet " + (int)apiResult.StatusCode + " " + apiResult.ReasonPhrase + ":\n" + text,
                "Vollmachtsdatenbank", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>Anmeldung und Liste der Bekanntgabeadressen der Organisation.</summary>
        public async Task VDBLogInAsync()
        {
            string orgId = await AnmeldenAsync();
            result_getListeBekanntgabeadressen = await BekanntgabeadressenGet.GetBekanntgabeadressenAsync(_client, orgId) ?? new List<Announcement>();
        }

        public Task<IEnumerable<IVdbVvwRecht>> VDBLogInAsync(List<IVdbVvwRecht> listVdbVvwRecht, string aktion) => VDBLogInAsync((IEnumerable<IVdbVvwRecht>)listVdbVvwRecht, aktion);

        /// <summary>Anmeldung und Ausführung der Aktion für die Vollmachten; gibt die bearbeiteten Vollmachten.</summary>
        public async Task<IEnumerable<IVdbVvwRecht>> VDBLogInAsync(IEnumerable<IVdbVvwRecht> listVdbVvwRecht, string aktion)
        {
            string orgId = await AnmeldenAsync();
            IList<IVdbVvwRecht> liste = listVdbVvwRecht.ToList();
            switch (aktion)
            {
                case "GetBerechtigungListe":
                    return await BerechtigungenGet.GetBerechtigungListeAsync(aktion, _client, liste, orgId, this);
                case "GetBerechtigungListeEinzeln":
                    return await BerechtigungenGet.GetBerechtigungListeEinzelnAsync(aktion, _client, liste, orgId, this);
                case "PostBerechtigungEinzeln":
                    return await BerechtigungenPost.PostBerechtigungEinzelnAsync(aktion, _client, liste, orgId);
                case "PostBerechtigungPDF":
                    return await BerechtigungenPost.PostBerechtigungPDFAsync(aktion, _client, liste, orgId);
                case "DeleteBerechtigungEinzeln":
                    return await BerechtigungenDelete.DeleteBerechtigungEinzelnAsync(aktion, _client, liste);
                default:
                    throw new ArgumentException("Unbekannte VDB-Aktion " + aktion, nameof(aktion));
            }
        }

        /// <summary>
        /// Meldet sich an und gibt die Id der Organisation (bei mehreren die im Dialog gewählte). Ist die VDB nicht
        /// erreichbar, schlägt die Anmeldung mit InvalidOperationException fehl.
        /// </summary>
        private async Task<string> AnmeldenAsync()
        {
            _client?.Dispose();
            _client = new HttpClient { BaseAddress = new Uri(Settings.Default.VdbBaseAddress), Timeout = TimeSpan.FromSeconds(30) };
            bool smartcard = IniAccess.GetLokalenWert("Elster", "VDBSmartcardUsed", 0, "trojamdi.ini", false) == 1;
            _client.DefaultRequestHeaders.Add("X-Vdb-Authentication", smartcard ? "smartcard" : "certificate");
            HttpResponseMessage antwort;
            try
            {
                antwort = await _client.GetOrganisationsIdAsync();
            }
            catch (HttpRequestException ex)
            {
                throw new InvalidOperationException("Die Anmeldung an der Vollmachtsdatenbank ist fehlgeschlagen: " + ex.Message, ex);
            }
            catch (TaskCanceledException ex)
            {
                throw new TimeoutException("Die Vollmachtsdatenbank antwortet nicht.", ex);
            }
            if (!antwort.IsSuccessStatusCode)
                throw new InvalidOperationException("Die Anmeldung an der Vollmachtsdatenbank ist fehlgeschlagen: " + (int)antwort.StatusCode + " " + antwort.ReasonPhrase);
            var organisationen = JsonConvert.DeserializeObject<List<Organisation>>(await antwort.Content.ReadAsStringAsync());
            if (organisationen == null || organisationen.Count == 0)
                throw new InvalidOperationException("Der Anmeldung ist keine Organisation in der Vollmachtsdatenbank zugeordnet.");
            if (organisationen.Count == 1)
                return organisationen[0].Id.ToString();
            using (var dialog = new OrganisationDialog(organisationen))
            {
                if (dialog.ShowDialog() != DialogResult.OK)
                    throw new InvalidOperationException("Es wurde keine Organisation gewählt.");
                return dialog.IndexDialogAuswahl.ToString();
            }
        }

        public void Dispose()
        {
            _client?.Dispose();
        }
    }
}
