// Stand-in for the ML document service: an HttpListener on 127.0.0.1 with the four REST calls the
// queue service makes (document upload, training CSV upload, status and details of a document), each
// checked against the configured Basic-auth user. Documents are read as they are uploaded; the
// details are computed from the receipt's text and the bookings learned for its creditor.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json;

namespace Coraixx
{
    public sealed class CoraixxServer : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly string _authorization;
        private readonly Dictionary<string, Dokument> _dokumente = new Dictionary<string, Dokument>(StringComparer.OrdinalIgnoreCase);
        private readonly Lernbestand _lernbestand = new Lernbestand();
        private Thread _thread;

        public CoraixxServer(int port, string user, string password)
        {
            BaseUrl = $"http://127.0.0.1:{port}";
            _listener.Prefixes.Add(BaseUrl + "/");
            _authorization = "Basic " + Convert.ToBase64String(Encoding.ASCII.GetBytes(user + ":" + password));
        }

        public string BaseUrl { get; }

        /// <summary>Names of the documents uploaded so far (original names).</summary>
        public IReadOnlyCollection<string> Dokumentnamen { get { lock (_dokumente) return _dokumente.Keys.ToList(); } }

        /// <summary>Number of bookings learned from training CSV files.</summary>
        public int GelernteBuchungen => _lernbestand.Anzahl;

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
                    try { Bearbeiten(context); }
                    catch (Exception ex) { Antworten(context, 500, JsonConvert.SerializeObject(new { detail = ex.Message })); }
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
            var request = context.Request;
            if (request.Headers["Authorization"] != _authorization)
            {
                Antworten(context, 401, "{\"detail\":\"Invalid username/password.\"}");
                return;
            }
            string pfad = request.Url.AbsolutePath;
            if (request.HttpMethod == "POST" && pfad == "/api/v1/documents/process/")
                Antworten(context, 200, JsonConvert.SerializeObject(new[] { DokumentAufnehmen(Multipart.Lesen(request, "document")) }));
            else if (request.HttpMethod == "POST" && pfad == "/api/v1/training_data/process/accounting_prediction/")
                Antworten(context, 200, JsonConvert.SerializeObject(new[] { TrainingAufnehmen(Multipart.Lesen(request, "file")) }));
            else if (request.HttpMethod == "GET" && pfad.StartsWith("/api/v1/documents/") && (pfad.EndsWith("/status/") || pfad.EndsWith("/details/")))
            {
                string[] teile = pfad.Split('/');
                string name = Uri.UnescapeDataString(teile[teile.Length - 3]);
                Dokument dokument;
                lock (_dokumente)
                    _dokumente.TryGetValue(name, out dokument);
                if (dokument == null)
                    Antworten(context, 404, "{\"detail\":\"Not found.\"}");
                else if (pfad.EndsWith("/status/"))
                    Antworten(context, 200, JsonConvert.SerializeObject(Status(dokument)));
                else
                    Antworten(context, 200, JsonConvert.SerializeObject(_lernbestand.Details(dokument.Beleg)));
            }
            else
                Antworten(context, 404, "{\"detail\":\"Not found.\"}");
        }

        private object DokumentAufnehmen(Multipart.Datei datei)
        {
            var dokument = new Dokument
            {
                InternalName = Guid.NewGuid().ToString("N") + Path.GetExtension(datei.Name),
                OriginalName = datei.Name,
                Groesse = datei.Inhalt.Length,
                Erstellt = DateTime.Now,
                Beleg = Beleg.Lesen(datei.Inhalt)
            };
            lock (_dokumente)
                _dokumente[dokument.OriginalName] = dokument;
            return new
            {
                internal_name = dokument.InternalName,
                original_name = dokument.OriginalName,
                size = dokument.Groesse,
                bytes_str = Groesse(dokument.Groesse),
                warnings = dokument.Beleg.Warnungen,
                errors = new string[0],
                created = dokument.Erstellt
            };
        }

        private object TrainingAufnehmen(Multipart.Datei datei)
        {
            var warnungen = _lernbestand.Lernen(Encoding.UTF8.GetString(datei.Inhalt));
            return new
            {
                internal_name = Guid.NewGuid().ToString("N") + ".csv",
                original_name = datei.Name,
                size = datei.Inhalt.Length,
                bytes_str = Groesse(datei.Inhalt.Length),
                warnings = warnungen,
                errors = new string[0]
            };
        }

        /// <summary>
        /// A document is read while it is uploaded, so it is PROCESSED once it is there; a document that
        /// is no invoice reports ERROR.
        /// </summary>
        private static object Status(Dokument dokument) => new
        {
            created = dokument.Erstellt,
            queued = dokument.Erstellt,
            processed = dokument.Erstellt,
            name = dokument.OriginalName,
            aiccounting_id = dokument.InternalName,
            id = dokument.InternalName,
            extra = new { aiccounting_remote = false },
            errors = dokument.Beleg.IstRechnung ? new string[0] : new[] { "Kein Rechnungsbeleg" },
            status = dokument.Beleg.IstRechnung ? "PROCESSED" : "ERROR"
        };

        private static string Groesse(long bytes) => bytes < 1024 ? bytes + " B" : (bytes / 1024.0).ToString("0.0", System.Globalization.CultureInfo.InvariantCulture) + " KB";

        private static void Antworten(HttpListenerContext context, int status, string json)
        {
            byte[] daten = Encoding.UTF8.GetBytes(json);
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/json";
            context.Response.ContentLength64 = daten.Length;
            context.Response.OutputStream.Write(daten, 0, daten.Length);
            context.Response.Close();
        }

        private sealed class Dokument
        {
            public string InternalName, OriginalName;
            public long Groesse;
            public DateTime Erstellt;
            public Beleg Beleg;
        }
    }
}
