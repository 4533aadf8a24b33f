/*
 * Handles ".predict" work files whose names are booking GUIDs: each booking and its receipt link
 * are read from the database, the receipt is sent to the prediction service, and the name the
 * downloader later fetches by is derived from the response. AreYou stores the matched file, and
 * every later step works on it. PreProcess moves the file on, Process reads and uploads, and
 * PostProcess moves it again and copies it for download. Finish does nothing, because nothing is
 * batched across files. The database reader and the webservice are cached per client and rebuilt
 * when the client changes.
 */
using Common.Business.ReWe.ML.Business;
using Common.Business.ReWe.ML.Business.Model;
using Common.Business.ReWe.ML.Business.Tools;
using Common.Business.ReWe.ML.QueueWatcher.Coraixx.Model;
using WeldeVia.Definitions;
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace Common.Business.ReWe.ML.QueueWatcher.Coraixx.WorkItems
{
    /// <summary>
    /// Uploads each receipt for prediction and names the file the downloader later polls and
    /// fetches by.
    /// </summary>
    internal class CoraixxPredictUploader : IWorkItem
    {
        private IBOLibrary _boLibrary;

        /// <summary>
        /// Set by AreYou; PreProcess and Process use it without a null check, so a matching AreYou
        /// call must come first.
        /// </summary>
        private WorkFile _currentWorkFile;

        /// <summary>
        /// Bound to the client it was created for; GetBuchungsReader replaces it when a different
        /// client comes in.
        /// </summary>
        private DBBuchungsReader _buchungsReader;

        private Webservice _webservice;

        private string _webserviceClient;

        public CoraixxPredictUploader(IBOLibrary boLibrary)
        {
            this._boLibrary = boLibrary;
        }

        public bool AreYou(WorkFile workFile)
        {
            if (workFile.CurrentFile.Extension.Equals(".predict", StringComparison.InvariantCultureIgnoreCase))
            {
                this._currentWorkFile = workFile;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Clears the field after disposing, so a later GetBuchungsReader call would build a fresh
        /// reader.
        /// </summary>
        public void Dispose()
        {
            if (this._buchungsReader != null)
            {
                this._buchungsReader.Dispose();
                this._buchungsReader = null;
            }
        }

        private DBBuchungsReader GetBuchungsReader(long clientNumber, bool officeClient)
        {
            // A reader for another client is disposed before a new one is built, so at most one
            // reader is open at a time.
            if (this._buchungsReader != null && !this._buchungsReader.AreYou(clientNumber, officeClient))
            {
                this._buchungsReader.Dispose();
                this._buchungsReader = null;
            }
            if (this._buchungsReader == null)
            {
                this._buchungsReader = new DBBuchungsReader(this._boLibrary, clientNumber, officeClient);
            }
            return this._buchungsReader;
        }

        /// <summary>
        /// Cached per client; a new instance is created when the client changes.
        /// </summary>
        private Webservice GetWebservice(long clientNumber, bool officeClient)
        {
            // For client 42 this is "K42" as an office client and "42" otherwise; the same string
            // is both the cache key and the client handed to the service.
            string client = $"{(officeClient ? "K" : "")}{clientNumber}";
            if (this._webservice == null || this._webserviceClient != client)
            {
                this._webservice?.Dispose();
                this._webservice = new Webservice(client, this.GetType().Name);
                this._webserviceClient = client;
            }
            return this._webservice;
        }        

        /// <summary>
        /// The move happens before any upload, and its result is passed back unchanged.
        /// </summary>
        public bool PreProcess(long clientNumber, bool officeClient)
        {
            return this._currentWorkFile.MoveToNexState();
        }

        public bool Process(long clientNumber, bool officeClient)
        {
            bool ret = false;

            // The GUID is taken from the name with the extension removed. Replace drops every
            // match, not just the trailing one.
            string fileName = this._currentWorkFile.CurrentFile.Name.Replace(this._currentWorkFile.CurrentFile.Extension, "");
            Guid buchungGuid = Guid.Empty;
            // On failure TryParse leaves buchungGuid as Guid.Empty, and the file is only logged
            // with ret still false.
            if (Guid.TryParse(fileName, out buchungGuid))
            {
                DBBuchungsReader buchungsReader = this.GetBuchungsReader(clientNumber, officeClient);
                if (buchungsReader != null)
                {
                    // Null means no booking with this GUID was found for the current client.
                    Buchung buchung = buchungsReader.ReadBuchung(buchungGuid);
                    if (buchung != null)
                    {
                        string belegLink = buchungsReader.ReadBelegLink(buchung);
                        if (!String.IsNullOrEmpty(belegLink))
                        {
                            Webservice uploader = GetWebservice(clientNumber, officeClient);
                            if (uploader != null)
                            {
                                // The GUID parsed from the file name, not one read from the
                                // booking, tags this upload.
                                Task<DocumentsProcessResponse[]> t = uploader.Predict(belegLink, buchungGuid);

                                // Blocks on the async call, so each file waits for its upload to
                                // finish.
                                DocumentsProcessResponse[] result = t.Result;
                                // A null or empty response counts as failure, so no download name
                                // is set and ret stays false.
                                if (result != null && result.Length > 0)
                                {
                                    // This must be set before PostProcess copies the file, since
                                    // the downloader polls by this name.
                                    this._currentWorkFile.DownloadFileName = GetDownloadFileName(result, belegLink);

                                    // If FileContent is null, the responses are simply not
                                    // recorded and the step still succeeds.
                                    this._currentWorkFile.FileContent?.AddUploadResponse(result);

                                    ret = true;
                                }
                                else
                                {
                                    Static.TraceError("Uploading document failed", _currentWorkFile);
                                }
                            }
                            else
                            {
                                Static.TraceError("Webservice object is null", _currentWorkFile);
                            }
                        }
                        else
                        {
                            Static.TraceWarning("No document found. Skipping posting entirely.", _currentWorkFile);
                        }
                    }
                    else
                    {
                        Static.TraceError("Buchung is null", _currentWorkFile);
                    }
                }
                else
                {
                    Static.TraceError("DBBuchungsReader is null", _currentWorkFile);
                }
            }
            else
            {
                Static.TraceError($"Can't convert file name '{this._currentWorkFile?.CurrentFile}' to GUID", _currentWorkFile);
            }

            return ret;
        }

        /// <summary>
        /// Moves the file on and then copies it for download; short-circuit means no copy happens
        /// if the move fails.
        /// </summary>
        public bool PostProcess()
        {
            // The null-conditional calls make a missing current file return false instead of
            // throwing.
            return (this._currentWorkFile?.MoveToNexState() ?? false) && (this._currentWorkFile?.CopyToDownload() ?? false);
        }

        /// <summary>
        /// Always succeeds, since each file is fully handled in its own Process and PostProcess.
        /// </summary>
        public bool Finish()
        {
            return true;
        }

        /// <summary>
        /// Takes the name from the last response, or else the GUID plus the receipt's lowercased
        /// extension, and then adds this file's extension. Example: "3f2a…-…" + ".pdf" +
        /// ".predict".
        /// </summary>
        private string GetDownloadFileName(DocumentsProcessResponse[] response, string belegLink)
        {
            // When several responses come back, only the last one's original_name is used.
            string name = response?.LastOrDefault()?.original_name;
            if (String.IsNullOrEmpty(name))
            {
                FileInfo fi = new FileInfo(belegLink);
                // If the receipt link has no extension, the fallback name is just the GUID in "D"
                // format.
                name = this._currentWorkFile.GetFileNameAsGuid().ToString("D") + fi.Extension.ToLower();
            }
            if (!String.IsNullOrEmpty(name))
            {
                // Appending this file's extension, such as ".predict", keeps the downloaded file
                // claimable by the matching work item.
                name = name + this._currentWorkFile.CurrentFile.Extension;
            }
            return name;
        }
    }
}
