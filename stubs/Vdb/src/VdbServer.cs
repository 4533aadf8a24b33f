// Stand-in for the VDB authorisation API (Vollmachtsdatenbank der Steuerberaterkammern) that the power-of-attorney
// manager (Common.Business.Global.Elster.VdbVvw) calls: an HttpListener on 127.0.0.1 with the organisation of this
// office, the federal states, its notification addresses and the authorisations it is sent, kept in memory.
// Sign-in is not rebuilt: every request of this machine is accepted.
//
//   GET    organisations                                   the office's organisation
//   GET    federal-states                                  federal states
//   GET    organisations/{org}/announcements               notification addresses
//   GET    organisations/{org}/authorisations              overview of the authorisations
//   POST   organisations/{org}/authorisations/batch        details of the ids in the text body ("1,2,3")
//   POST   organisations/{org}/authorisations              new authorisation (JSON); 201, the new id ends Location
//   PUT    organisations/{org}/authorisations/{id}         change one
//   DELETE organisations/{org}/authorisations/{id}         delete one
//   POST   organisations/{org}/authorisations/pdf          the authorisation (JSON) as a PDF form
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Vdb
{
    public static class VdbServer
    {
        private const int Organisation = 4711;
        private static readonly Dictionary<int, JObject> Vollmachten = new Dictionary<int, JObject>();
        private static int _naechsteId = 1001;

        /// <summary>Vdb.exe [--port n]: serves http://127.0.0.1:n/vdb/ (default 51380) until stopped.</summary>
        public static int Main(string[] args)
        {
            int port = args.Length > 1 && args[0] == "--port" ? int.Parse(args[1], CultureInfo.InvariantCulture) : 51380;
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/vdb/");
            listener.Start();
            Console.WriteLine("VDB: http://127.0.0.1:" + port + "/vdb/");
            while (true)
            {
                var context = listener.GetContext();
                try
                {
                    Bearbeiten(context);
                }
                catch (Exception ex)
                {
                    Senden(context, 500, "text/plain", ex.Message);
                }
            }
        }

        private static void Bearbeiten(HttpListenerContext context)
        {
            var request = context.Request;
            string body = new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd();
            var teile = request.Url.AbsolutePath.Substring("/vdb/".Length).Trim('/').Split('/');
            string methode = request.HttpMethod;
            Console.WriteLine(methode + " " + request.Url.AbsolutePath);

            if (teile[0] == "organisations" && teile.Length == 1 && methode == "GET")
            {
                Json(context, new[] { new { Id = Organisation, OrganisationIdChamber = "StBK-HH-0815", OrganisationName = "Steuerkanzlei Kraus", Street = "Musterweg 1", ZipCode = "20095", City = "Hamburg" } });
                return;
            }
            if (teile[0] == "federal-states" && methode == "GET")
            {
                Json(context, new[] { "BW", "BY", "BE", "BB", "HB", "HH", "HE", "MV", "NI", "NW", "RP", "SL", "SN", "ST", "SH", "TH" }.Select(k => new { Id = k, Name = k }));
                return;
            }
            if (teile[0] != "organisations" || teile.Length < 3 || teile[1] != Organisation.ToString(CultureInfo.InvariantCulture))
            {
                Senden(context, 404, "text/plain", "Organisation oder Pfad unbekannt");
                return;
            }
            if (teile[2] == "announcements" && methode == "GET")
            {
                Json(context, new[]
                {
                    new { Id = 1, Name = "Steuerkanzlei Kraus", Street = "Musterweg 1", ZipCode = "20095", City = "Hamburg" },
                    new { Id = 2, Name = "Steuerkanzlei Kraus, Zweigstelle", Street = "Hafenstraße 7", ZipCode = "21073", City = "Hamburg" },
                });
                return;
            }
            if (teile[2] != "authorisations")
            {
                Senden(context, 404, "text/plain", "Pfad unbekannt");
                return;
            }
            lock (Vollmachten)
            {
                if (teile.Length == 3 && methode == "GET")
                    Json(context, Vollmachten.Values.Select(Uebersicht));
                else if (teile.Length == 4 && teile[3] == "batch" && methode == "POST")
                {
                    var ids = body.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(s => s.Trim()).ToList();
                    Json(context, new
                    {
                        Succeeded = ids.Where(i => int.TryParse(i, out var n) && Vollmachten.ContainsKey(n)).Select(i => Vollmachten[int.Parse(i)]),
                        Failed = ids.Where(i => !int.TryParse(i, out var n) || !Vollmachten.ContainsKey(n))
                            .Select(i => new { Id = i, Reason = new { ErrorProperty = "id", ErrorDescription = "Die Vollmacht " + i + " ist in der VDB nicht vorhanden." } }),
                    });
                }
                else if (teile.Length == 4 && teile[3] == "pdf" && methode == "POST")
                {
                    var vollmacht = JObject.Parse(body);
                    context.Response.AddHeader("Content-Disposition", "attachment; filename=Standardvollmacht.pdf");
                    Senden(context, 200, "application/pdf", Pdf(vollmacht));
                }
                else if (teile.Length == 3 && methode == "POST")
                {
                    var vollmacht = JObject.Parse(body);
                    string fehler = Pruefen(vollmacht);
                    if (fehler != null)
                    {
                        Senden(context, 422, "text/plain", fehler);
                        return;
                    }
                    int id = _naechsteId++;
                    Speichern(id, vollmacht);
                    context.Response.AddHeader("Location", request.Url.GetLeftPart(UriPartial.Authority) + "/vdb/organisations/" + Organisation + "/authorisations/" + id);
                    Senden(context, 201, "application/json", vollmacht.ToString(Formatting.None));
                }
                else if (teile.Length == 4 && int.TryParse(teile[3], out int id) && (methode == "PUT" || methode == "DELETE"))
                {
                    if (!Vollmachten.ContainsKey(id))
                        Senden(context, 404, "text/plain", "Die Vollmacht " + id + " ist in der VDB nicht vorhanden.");
                    else if (methode == "DELETE")
                    {
                        Vollmachten.Remove(id);
                        Senden(context, 204, "text/plain", "");
                    }
                    else
                    {
                        var vollmacht = JObject.Parse(body);
                        string fehler = Pruefen(vollmacht);
                        if (fehler != null)
                            Senden(context, 422, "text/plain", fehler);
                        else
                        {
                            Speichern(id, vollmacht);
                            Senden(context, 200, "application/json", vollmacht.ToString(Formatting.None));
                        }
                    }
                }
                else
                    Senden(context, 405, "text/plain", "Methode nicht unterstützt");
            }
        }

        /// <summary>Pflichtangaben einer Vollmacht: Person mit Steuer-IdNr und Namen oder Firma mit Namen; mindestens eine Steuernummer.</summary>
        private static string Pruefen(JObject v)
        {
            bool person = (string)v["PersonType"] != "legal_person";
            if (person && string.IsNullOrEmpty((string)v["TaxId"]))
                return "TaxId: Die Steuer-IdNr fehlt.";
            if (person ? string.IsNullOrEmpty((string)v["Lastname"]) : string.IsNullOrEmpty((string)v["CompanyName"]))
                return person ? "Lastname: Der Name fehlt." : "CompanyName: Der Name des Unternehmens fehlt.";
            if (!(v["TaxNumber"] is JArray nummern) || nummern.Count == 0)
                return "TaxNumber: Es ist keine Steuernummer angegeben.";
            return null;
        }

        /// <summary>
        /// Legt die Vollmacht unter ihrer Id ab. Mit Unterschriftsdatum wird sie an die Finanzverwaltung übermittelt
        /// (TransferOn), ihre Steuernummern sind dann für die Steuerkontoabfrage offen.
        /// </summary>
        private static void Speichern(int id, JObject v)
        {
            v["Id"] = id.ToString(CultureInfo.InvariantCulture);
            bool uebermittelt = !string.IsNullOrEmpty((string)v["SignatureDate"]);
            v["TransferStatus"] = uebermittelt ? "TransferOn" : "TransferOff";
            v["TransferDate"] = uebermittelt ? DateTime.Today.ToString("dd.MM.yyyy", CultureInfo.InvariantCulture) : "";
            foreach (var nummer in (v["TaxNumber"] as JArray ?? new JArray()).OfType<JObject>())
            {
                nummer["Source"] = "vdb";
                nummer["TaxAccountStatus"] = uebermittelt ? "open" : null;
                nummer["TaxNumberStatusMessage"] = uebermittelt ? "übermittelt" : "nicht übermittelt";
            }
            Vollmachten[id] = v;
        }

        private static object Uebersicht(JObject v) => new
        {
            AuthorisationId = int.Parse((string)v["Id"], CultureInfo.InvariantCulture),
            TaxId = (string)v["TaxId"],
            ClientId = (long?)v["ClientId"],
            Name = (string)v["PersonType"] == "legal_person" ? (string)v["CompanyName"] : (string)v["Lastname"] + ", " + (string)v["Firstname"],
            PrefilledTaxReturnStatus = (string)v["TransferStatus"] == "TransferOn" ? "open" : null,
            TaxNumber = v["TaxNumber"],
            TransferStatus = (string)v["TransferStatus"],
            TransferStatusMessage = (string)v["TransferStatus"] == "TransferOn" ? "an die Finanzverwaltung übermittelt" : "nicht unterschrieben",
        };

        /// <summary>Die Vollmacht als einseitiges PDF (Helvetica, Zeilen aus ihren Angaben).</summary>
        private static byte[] Pdf(JObject v)
        {
            var zeilen = new List<string> { "Vollmacht zur Vertretung in Steuersachen", "" };
            bool person = (string)v["PersonType"] != "legal_person";
            zeilen.Add("Vollmachtgeber: " + (person ? (string)v["Firstname"] + " " + (string)v["Lastname"] : (string)v["CompanyName"]));
            if (person) zeilen.Add("Steuer-IdNr: " + (string)v["TaxId"] + "   Geburtsdatum: " + (string)v["DateOfBirth"]);
            foreach (var nummer in (v["TaxNumber"] as JArray ?? new JArray()).OfType<JObject>())
                zeilen.Add("Steuernummer: " + (string)nummer["TaxNumber"] + " (Finanzamt " + (string)nummer["TaxOfficeId"] + ")");
            zeilen.Add("Bevollmächtigter: Steuerkanzlei Kraus, Musterweg 1, 20095 Hamburg");
            zeilen.Add("Gültig ab: " + (string)v["ValidFrom"] + "   bis: " + (string)v["ValidTo"]);
            var inhalt = new StringBuilder("BT /F1 12 Tf 60 780 Td 16 TL\n");
            foreach (var zeile in zeilen)
                inhalt.Append('(').Append(zeile.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)")).Append(") '\n");
            inhalt.Append("ET");
            var latin1 = Encoding.GetEncoding(1252);
            var objekte = new[]
            {
                "<< /Type /Catalog /Pages 2 0 R >>",
                "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
                "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Resources << /Font << /F1 5 0 R >> >> /Contents 4 0 R >>",
                "<< /Length " + latin1.GetByteCount(inhalt.ToString()) + " >>\nstream\n" + inhalt + "\nendstream",
                "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>",
            };
            var pdf = new StringBuilder("%PDF-1.4\n");
            var offsets = new List<int>();
            for (int i = 0; i < objekte.Length; i++)
            {
                offsets.Add(latin1.GetByteCount(pdf.ToString()));
                pdf.Append(i + 1).Append(" 0 obj\n").Append(objekte[i]).Append("\nendobj\n");
            }
            int xref = latin1.GetByteCount(pdf.ToString());
            pdf.Append("xref\n0 ").Append(objekte.Length + 1).Append("\n0000000000 65535 f \n");
            foreach (var o in offsets)
                pdf.Append(o.ToString("D10", CultureInfo.InvariantCulture)).Append(" 00000 n \n");
            pdf.Append("trailer\n<< /Size ").Append(objekte.Length + 1).Append(" /Root 1 0 R >>\nstartxref\n").Append(xref).Append("\n%%EOF\n");
            return latin1.GetBytes(pdf.ToString());
        }

        private static void Json(HttpListenerContext context, object daten) => Senden(context, 200, "application/json", JsonConvert.SerializeObject(daten));

        private static void Senden(HttpListenerContext context, int status, string typ, string text) => Senden(context, status, typ, Encoding.UTF8.GetBytes(text));

        private static void Senden(HttpListenerContext context, int status, string typ, byte[] daten)
        {
            context.Response.StatusCode = status;
            context.Response.ContentType = typ + (typ.StartsWith("application/pdf") ? "" : "; charset=utf-8");
            if (status != 204)
                context.Response.OutputStream.Write(daten, 0, daten.Length);
            context.Response.Close();
        }
    }
}
