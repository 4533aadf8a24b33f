// Stand-in for the VDB authorisation API: organisations, federal states and notification addresses from
// data/stammdaten.json (beside the exe as vdb-stammdaten.json); the authorisations of each organisation are kept in
// memory from what the clients send (POST/PUT/DELETE), listed, fetched in batches and printed as PDF. An authorisation
// carrying the client's signature date counts as transferred to the tax authority. The sign-in is not rebuilt: every
// client of this machine is let in.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Vdb
{
    public sealed class VdbServer : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly JObject _stammdaten;
        private readonly Dictionary<int, JObject> _vollmachten = new Dictionary<int, JObject>();
        private int _naechsteId = 1000;
        private Thread _thread;

        public VdbServer(int port)
        {
            BaseUrl = $"http://127.0.0.1:{port}/vdb/v1/";
            _listener.Prefixes.Add(BaseUrl);
            _stammdaten = JObject.Parse(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "vdb-stammdaten.json")));
        }

        public string BaseUrl { get; }

        /// <summary>The authorisations held, by id (copies).</summary>
        public IDictionary<int, JObject> Vollmachten { get { lock (_vollmachten) return _vollmachten.ToDictionary(v => v.Key, v => (JObject)v.Value.DeepClone()); } }

        public void Start()
        {
            _listener.Start();
            _thread = new Thread(() =>
            {
                while (_listener.IsListening)
                {
                    HttpListenerContext context;
                    try { context = _listener.GetContext(); }
                    catch (Exception) { return; }
                    try
                    {
                        lock (_vollmachten)
                            Bearbeiten(context);
                    }
                    catch (Exception ex) { Antworten(context, 500, Fehler("", ex.Message)); }
                }
            }) { IsBackground = true };
            _thread.Start();
        }

        public void Dispose()
        {
            if (_listener.IsListening)
                _listener.Stop();
            _listener.Close();
        }

        private void Bearbeiten(HttpListenerContext context)
        {
            string methode = context.Request.HttpMethod;
            string pfad = context.Request.Url.AbsolutePath.Substring(new Uri(BaseUrl).AbsolutePath.Length).Trim('/');
            Console.WriteLine(methode + " " + pfad);
            var m = Regex.Match(pfad, @"^organisations/(?<org>\d+)/(?<rest>.+)$");
            string org = m.Groups["org"].Value, rest = m.Groups["rest"].Value;
            if (m.Success && _stammdaten["organisations"].All(o => (string)o["id"] != org))
                Antworten(context, 404, Fehler("organisation_id", "Organisation " + org + " unbekannt"));
            else if (methode == "GET" && pfad == "organisations")
                Antworten(context, 200, _stammdaten["organisations"].ToString());
            else if (methode == "GET" && pfad == "federal-states")
                Antworten(context, 200, _stammdaten["federal_states"].ToString());
            else if (methode == "GET" && rest == "announcements")
                Antworten(context, 200, (_stammdaten["announcements"][org] ?? new JArray()).ToString());
            else if (methode == "GET" && rest == "authorisations")
                Antworten(context, 200, new JArray(Von(org).Select(Uebersicht)).ToString());
            else if (methode == "POST" && rest == "authorisations/batch")
                Antworten(context, 200, Batch(org, Lesen(context)));
            else if (methode == "POST" && rest == "authorisations")
                Anlegen(context, org, JObject.Parse(Lesen(context)));
            else if (methode == "POST" && rest == "authorisations/pdf")
                Pdf(context, JObject.Parse(Lesen(context)));
            else if (Regex.IsMatch(rest, @"^authorisations/\d+$") && (methode == "PUT" || methode == "DELETE"))
                Aendern(context, org, int.Parse(rest.Substring("authorisations/".Length)), methode == "PUT" ? JObject.Parse(Lesen(context)) : null);
            else
                Antworten(context, 404, Fehler("", methode + " " + pfad + " gibt es nicht"));
        }

        private IEnumerable<JObject> Von(string org) => _vollmachten.Values.Where(v => (string)v["organisation_id"] == org).OrderBy(v => (int)v["id"]);

        /// <summary>The authorisation's errors; null when it can be taken.</summary>
        private string Pruefen(JObject vollmacht, int? id)
        {
            if ((string)vollmacht["person_type"] == "natural_person")
            {
                string taxId = (string)vollmacht["tax_id"];
                if (!Regex.IsMatch(taxId ?? "", @"^\d{11}$"))
                    return Fehler("tax_id", "Die Identifikationsnummer fehlt oder ist ungültig.");
                if (string.IsNullOrEmpty((string)vollmacht["date_of_birth"]))
                    return Fehler("date_of_birth", "Das Geburtsdatum fehlt.");
                if (_vollmachten.Values.Any(v => (int)v["id"] != id && (string)v["organisation_id"] == (string)vollmacht["organisation_id"] && (string)v["tax_id"] == taxId))
                    return Fehler("tax_id", "Für die Identifikationsnummer besteht bereits eine Vollmacht.");
            }
            else if (string.IsNullOrEmpty((string)vollmacht["company_name"]))
                return Fehler("company_name", "Die Firmenbezeichnung fehlt.");
            if (vollmacht["tax_number"] is JArray nummern && nummern.Any(n => (int?)n["tax_office_id"] is null || (int)n["tax_office_id"] == 0))
                return Fehler("tax_office_id", "Zu einer Steuernummer fehlt das Finanzamt.");
            return null;
        }

        private void Anlegen(HttpListenerContext context, string org, JObject vollmacht)
        {
            vollmacht["organisation_id"] = org;
            string fehler = Pruefen(vollmacht, null);
            if (fehler != null)
            {
                Antworten(context, 400, fehler);
                return;
            }
            int id = _naechsteId++;
            vollmacht["id"] = id.ToString();
            _vollmachten[id] = Uebertragen(vollmacht);
            context.Response.Headers["Location"] = BaseUrl + "organisations/" + org + "/authorisations/" + id;
            Antworten(context, 201, "");
        }

        private void Aendern(HttpListenerContext context, string org, int id, JObject neu)
        {
            if (!_vollmachten.TryGetValue(id, out var alt) || (string)alt["organisation_id"] != org)
            {
                Antworten(context, 404, Fehler("id", "Vollmacht " + id + " nicht gefunden"));
                return;
            }
            if (neu == null)
            {
                _vollmachten.Remove(id);
                Antworten(context, 204, "");
                return;
            }
            neu["organisation_id"] = org;
            neu["id"] = id.ToString();
            string fehler = Pruefen(neu, id);
            if (fehler != null)
            {
                Antworten(context, 400, fehler);
                return;
            }
            _vollmachten[id] = Uebertragen(neu);
            Antworten(context, 204, "");
        }

        /// <summary>
        /// An authorisation signed by the client goes on to the tax authority: transfer status, date and id; its tax
        /// numbers then carry the tax-account status "yes" (unlimited retrieval) or "limited".
        /// </summary>
        private static JObject Uebertragen(JObject vollmacht)
        {
            // a value left empty is kept as none
            foreach (var feld in vollmacht.Properties().Where(p => p.Value.Type == JTokenType.String && (string)p.Value == "").ToList())
                feld.Value = JValue.CreateNull();
            bool unterschrieben = !string.IsNullOrEmpty((string)vollmacht["signature_date"]);
            vollmacht["transfer_status"] = unterschrieben ? "transfer_on" : "transfer_off";
            vollmacht["transfer_date"] = unterschrieben ? DateTime.Today.ToString("yyyy-MM-dd") : null;
            vollmacht["transfer_id"] = unterschrieben ? "tr" + Guid.NewGuid().ToString("N").Substring(0, 16) : null;
            foreach (var nummer in vollmacht["tax_number"] as JArray ?? new JArray())
            {
                nummer["tax_account_status"] = unterschrieben ? ((bool?)vollmacht["is_unlimited_data_retrieval"] == true ? "yes" : "limited") : "open";
                nummer["tax_account_status_message"] = unterschrieben ? "Steuerkonto " + ((string)nummer["tax_account_status"] == "yes" ? "freigegeben" : "eingeschränkt freigegeben") : "Vollmacht noch nicht unterschrieben";
            }
            return vollmacht;
        }

        private static JObject Uebersicht(JObject v)
        {
            bool person = (string)v["person_type"] == "natural_person";
            bool uebertragen = (string)v["transfer_status"] == "transfer_on";
            return new JObject
            {
                ["authorisation_id"] = int.Parse((string)v["id"]),
                ["tax_id"] = person ? v["tax_id"] : null,
                ["client_id"] = v["client_id"],
                ["name"] = person ? (string)v["lastname"] + ", " + (string)v["firstname"] : v["company_name"],
                ["prefilled_tax_return_status"] = uebertragen ? "yes" : "open",
                ["tax_number"] = v["tax_number"],
                ["transfer_status"] = v["transfer_status"],
                ["transfer_status_message"] = uebertragen ? "An die Finanzverwaltung übertragen am " + (string)v["transfer_date"] : "Noch nicht an die Finanzverwaltung übertragen (Unterschrift fehlt)",
            };
        }

        private string Batch(string org, string ids)
        {
            var ergebnis = new JObject { ["succeeded"] = new JArray(), ["failed"] = new JArray() };
            foreach (string id in ids.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(i => i.Trim()))
            {
                if (int.TryParse(id, out int nr) && _vollmachten.TryGetValue(nr, out var v) && (string)v["organisation_id"] == org)
                    ((JArray)ergebnis["succeeded"]).Add(v.DeepClone());
                else
                    ((JArray)ergebnis["failed"]).Add(new JObject { ["id"] = id, ["reason"] = JObject.Parse(Fehler("id", "Vollmacht " + id + " nicht gefunden")) });
            }
            return ergebnis.ToString();
        }

        /// <summary>The standard power of attorney as a one-page PDF with the data sent.</summary>
        private static void Pdf(HttpListenerContext context, JObject v)
        {
            bool person = (string)v["person_type"] == "natural_person";
            var zeilen = new List<string> { "Vollmacht zur Vertretung in Steuersachen", "",
                "Vollmachtgeber: " + (person ? $"{v["degree"]} {v["firstname"]} {v["lastname"]}".Trim() + ", geb. " + v["date_of_birth"] + ", IdNr. " + v["tax_id"] : $"{v["company_name"]} ({v["legal_form"]}), USt-IdNr. {v["vat_id"]}"),
                "Mandant: " + v["client_id"], "Gültig von " + v["valid_from"] + " bis " + v["valid_to"], "" };
            zeilen.AddRange((v["tax_number"] as JArray ?? new JArray()).Select(n => $"Steuernummer {n["tax_number"]} beim Finanzamt {n["tax_office_id"]} ({n["federal_state"]})"));
            zeilen.Add("");
            zeilen.Add("Untervollmacht: " + Ja(v["is_subauthorisation"]) + ", Datenabruf unbeschränkt: " + Ja(v["is_unlimited_data_retrieval"]) + ", Bescheide: " + Ja(v["is_tax_assessment"]));
            zeilen.Add("Unterschrift Vollmachtgeber: " + v["signature_place"] + " " + v["signature_date"]);
            byte[] pdf = PdfSeite(zeilen);
            context.Response.ContentType = "application/pdf";
            context.Response.AddHeader("Content-Disposition", "attachment; filename=\"Standardvollmacht.pdf\"");
            context.Response.StatusCode = 200;
            context.Response.ContentLength64 = pdf.Length;
            context.Response.OutputStream.Write(pdf, 0, pdf.Length);
            context.Response.Close();
        }

        private static string Ja(JToken wert) => (bool?)wert == true ? "ja" : "nein";

        /// <summary>A PDF of one A4 page with the lines in Helvetica (WinAnsi).</summary>
        private static byte[] PdfSeite(IList<string> zeilen)
        {
            var text = new StringBuilder("BT /F1 11 Tf 56 780 Td 15 TL\n");
            foreach (string zeile in zeilen)
                text.Append('(').Append(zeile.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)")).Append(") '\n");
            text.Append("ET");
            var latin = Encoding.GetEncoding(1252);
            byte[] inhalt = latin.GetBytes(text.ToString());
            var objekte = new[]
            {
                "<< /Type /Catalog /Pages 2 0 R >>",
                "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
                "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Resources << /Font << /F1 4 0 R >> >> /Contents 5 0 R >>",
                "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>",
                "<< /Length " + inhalt.Length + " >>\nstream\n" + latin.GetString(inhalt) + "\nendstream",
            };
            var pdf = new MemoryStream();
            var offsets = new List<long>();
            void Schreiben(string s) { byte[] b = latin.GetBytes(s); pdf.Write(b, 0, b.Length); }
            Schreiben("%PDF-1.4\n");
            for (int i = 0; i < objekte.Length; i++)
            {
                offsets.Add(pdf.Position);
                Schreiben((i + 1) + " 0 obj\n" + objekte[i] + "\nendobj\n");
            }
            long xref = pdf.Position;
            Schreiben("xref\n0 " + (objekte.Length + 1) + "\n0000000000 65535 f \n" + string.Concat(offsets.Select(o => o.ToString("0000000000") + " 00000 n \n")));
            Schreiben("trailer\n<< /Size " + (objekte.Length + 1) + " /Root 1 0 R >>\nstartxref\n" + xref + "\n%%EOF\n");
            return pdf.ToArray();
        }

        private static string Lesen(HttpListenerContext context)
        {
            using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                return reader.ReadToEnd();
        }

        private static string Fehler(string feld, string text) => JsonConvert.SerializeObject(new { error_property = feld, error_description = text });

        private static void Antworten(HttpListenerContext context, int status, string json)
        {
            byte[] daten = Encoding.UTF8.GetBytes(json);
            context.Response.StatusCode = status;
            if (daten.Length > 0)
                context.Response.ContentType = "application/json; charset=utf-8";
            context.Response.ContentLength64 = daten.Length;
            context.Response.OutputStream.Write(daten, 0, daten.Length);
            context.Response.Close();
        }
    }
}
