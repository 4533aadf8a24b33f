/*
 * Handles ".predict" work files by fetching prediction results from the web service and storing
 * them per client. PreProcess asks for the document's status and moves the file on only once it
 * reports processed; Process fetches the prediction details, checks that they deserialize, and
 * collects them under the client with the posting GUID taken from the file name. Finish validates
 * all collected predictions against the database, writes each one as a JSON file into its client's
 * downloaded folder, and moves the queued files on. The web service is cached and rebuilt when the
 * client changes.
 */
using Common.Business.ReWe.ML.Business.Download.Api;
using Common.Business.ReWe.ML.Business.Download.EtlHandler;
using Common.Business.ReWe.ML.Business.Model;
using Common.Business.ReWe.ML.Business.Tools;
using Common.Business.ReWe.ML.QueueWatcher.Coraixx.Model;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Common.Business.ReWe.ML.QueueWatcher.Coraixx.WorkItems
{
    internal class CoraixxPredictDownloader : IWorkItem
    {
        private WorkFile _currentWorkFile;

        /// <summary>
        /// Files queued by PostProcess and moved on in Finish.
        /// </summary>
        private List<WorkFile> _workFiles = new List<WorkFile>();

        private Webservice _webservice;

        private string _webserviceClient;

        private DBConnection _dBConnection;

        /// <summary>
        /// Prediction details per client as (posting GUID, JSON) pairs; filled by Process and
        /// cleared by Finish only once the work list is empty.
        /// </summary>
        private Dictionary<MandantIdent, List<Tuple<Guid, string>>> _predictionResults = new Dictionary<MandantIdent, List<Tuple<Guid, string>>>();

        public CoraixxPredictDownloader(DBConnection dbConnection)
        {
            this._dBConnection = dbConnection;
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

        public void Dispose()
        {
            if (this._webservice != null)
            {
                _webservice.Dispose();
                this._webservice = null;
            }
            if (this._predictionResults != null)
            {
                this._predictionResults.Clear();
                this._predictionResults = null;
            }
            if (this._workFiles != null)
            {
                this._workFiles.Clear();
                this._workFiles = null;
            }
        }

        /// <summary>
        /// Cached per client; a new instance is created when the client changes.
        /// </summary>
        private Webservice GetWebservice(long clientNumber, bool officeClient)
        {
            // Office clients get a "K" prefix, e.g. office client 42 gives "K42", a regular client
            // 42 gives "42".
            string client = $"{(officeClient ? "K" : "")}{clientNumber}";
            if (this._webservice == null || this._webserviceClient != client)
            {
                this._webservice?.Dispose();
                this._webservice = new Webservice(client, this.GetType().Name);
                this._webserviceClient = client;
            }
            return this._webservice;
        }
        
        public bool PreProcess(long clientNumber, bool officeClient)
        {
            // The status is looked up by the file's DownloadFileName and recorded on the file
            // content even when the document is not processed yet; in that case the method returns
            // false without moving the file.
            DocumentStatusResponse statusResponse = GetWebservice(clientNumber, officeClient).GetStatus(_currentWorkFile.DownloadFileName);
            if (statusResponse != null)
            {
                _currentWorkFile.FileContent?.AddStatusResponse(statusResponse);
                if (statusResponse.IsProcessed())
                {
                    return _currentWorkFile.MoveToNexState();
                }
            }
            else
            {
                Static.TraceInformation("Not ready for download", _currentWorkFile);
            }

            return false;
        }

        public bool Process(long clientNumber, bool officeClient)
        {
            // Guid.Empty means the file name gave no posting GUID, and the file returns false.
            Guid buchungGuid = this._currentWorkFile.GetFileNameAsGuid();

            if (buchungGuid != Guid.Empty)
            {
                string details = GetWebservice(clientNumber, officeClient).GetDetails(_currentWorkFile.DownloadFileName);
                if (!String.IsNullOrEmpty(details))
                {
                    try
                    {
                        // Deserializing is only a check and its result is discarded; a parse error
                        // fails this file before anything is stored.
                        CoraixxResponseReader.Deserialize(details);
                    }
                    catch (Exception ex)
                    {
                        Static.TraceError(ex, _currentWorkFile);
                        return false;
                    }

                    // Results are grouped by client so Finish can validate them together and write
                    // each under its client's folder.
                    MandantIdent mandant = new MandantIdent((uint)clientNumber, officeClient);
                    if(_predictionResults.TryGetValue(mandant, out var list))
                    {
                        list.Add(new Tuple<Guid, string>(buchungGuid, details));
                    }
                    else
                    {
                        list = new List<Tuple<Guid, string>>();
                        list.Add(new Tuple<Guid, string>(buchungGuid, details));
                        _predictionResults.Add(mandant, list);
                    }

                    return true;
                }
                else
                {
                    Static.TraceError("No prediction repsonse", _currentWorkFile);
                }
            }


            return false;
        }

        public bool PostProcess()
        {
            this._workFiles.Add(this._currentWorkFile);

            return true;
        }
                
        public bool Finish()
        {
            bool ret = false;

            // Without a connection nothing is validated or written, and the collected results and
            // files stay for a later call.
            if (_dBConnection == null)
            {
                Static.TraceError("DBConnection is null");
                return ret;
            }

            if(_predictionResults.Any())
            {
                try
                {
                    // All clients' predictions are validated before any file is written.
                    PredictionsValidator validator = new PredictionsValidator(_dBConnection, MachineLearningSystem.Coraixx);
                    validator.Process(_predictionResults);
                    Static.TraceInformation($"Processing of {_predictionResults.Count} entries finished");
                    // The details are kept in the client's profile (<client>\1\Downloaded\<guid>.json), where
                    // the dashboard validates or imports them again.
                    foreach (var results in _predictionResults)
                    {
                        string downloadedPath = Tools.GetMandantDownloadedPath(results.Key, MachineLearningSystem.Coraixx);
                        System.IO.Directory.CreateDirectory(downloadedPath);
                        // Each prediction is saved as "<guid>.json"; File.WriteAllText overwrites
                        // a file of that name.
                        results.Value.ForEach(result => System.IO.File.WriteAllText(System.IO.Path.Combine(downloadedPath, result.Item1 + ".json"), result.Item2));
                    }

                    ret = true;

                    foreach (var item in _workFiles)
                    {
                        // A failed move makes ret false, yet all remaining files are still tried.
                        ret &= item.MoveToNexState();
                    }

                    int movedCount = _workFiles.Count;
                    // The list is emptied only after the whole try block succeeded; an exception
                    // leaves the files queued for the next Finish.
                    _workFiles.Clear();
                    Static.TraceInformation($"Moved {movedCount} files to 'Downloaded'");
                }
                catch (Exception ex)
                {
                    Static.TraceError(ex);
                    ret = false;
                }
            }
            else
            {
                // Nothing collected counts as success.
                ret = true;
            }

            Static.TraceInformation($"{this.GetType().Name} finished for {_predictionResults?.Count} entries with result '{ret}'");

            // Results are cleared once their files have left the work list; after a failure both
            // stay for the next pass.
            if (!this._workFiles.Any())
            {
                this._predictionResults.Clear();
            }

            return ret;
        }
    }
}
