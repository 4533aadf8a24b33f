/*
 * Handles ".learn" work files, one posting per file. For each file it reads the posting whose GUID
 * is the file name, uploads the posting's linked document to the web service, and appends the
 * posting to one CSV file shared by the whole batch. Finish then uploads that CSV in a single call
 * and, only on success, moves every collected work file to its next state. AreYou must accept a
 * file before PreProcess, Process and PostProcess run, since it sets the current file they all
 * use. The posting reader and the web service are cached and rebuilt when the client changes.
 */
using Common.Business.ReWe.ML.Business;
using Common.Business.ReWe.ML.Business.Model;
using Common.Business.ReWe.ML.Business.Tools;
using Common.Business.ReWe.ML.QueueWatcher.Business;
using Common.Business.ReWe.ML.QueueWatcher.Coraixx.Model;
using WeldeVia.Definitions;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Common.Business.ReWe.ML.QueueWatcher.Coraixx.WorkItems
{
    internal class CoraixxLearnAPIUploader : IWorkItem
    {
        private IBOLibrary _boLibrary;

        /// <summary>
        /// Files queued by PostProcess; Finish moves them on only if the CSV step succeeded, then
        /// empties the list.
        /// </summary>
        private List<WorkFile> _workFiles;

        /// <summary>
        /// Set by AreYou and read by PreProcess, Process and PostProcess.
        /// </summary>
        private WorkFile _currentWorkFile;

        private DBBuchungsReader _buchungsReader;

        /// <summary>
        /// One CSV for the whole batch, opened in the constructor; null when opening failed, which
        /// makes every Process call and Finish fail.
        /// </summary>
        private CSVWriter _csvWriter;

        private Webservice _webservice;

        /// <summary>
        /// Client key the cached web service was built for, compared in GetWebservice to decide
        /// whether to rebuild it.
        /// </summary>
        private string _webserviceClient;

        public CoraixxLearnAPIUploader(IBOLibrary boLibrary)
        {
            this._boLibrary = boLibrary;
            this._workFiles = new List<WorkFile>();
            this._csvWriter = new CSVWriter();
            // Dropping a writer that failed to open lets later steps detect the failure by
            // checking for null.
            if (!this._csvWriter.OpenFileForWriting())
            {
                this._csvWriter = null;
            }
        }

        public bool AreYou(WorkFile workFile)
        {
            // The extension is matched ignoring case, so ".LEARN" is accepted as well.
            if (workFile.CurrentFile.Extension.Equals(".learn", StringComparison.InvariantCultureIgnoreCase))
            {
                this._currentWorkFile = workFile;
                return true;
            }
            return false;
        }

        public void Dispose()
        {
            if (_webservice != null)
            {
                this._webservice.Dispose();
                this._webservice = null;
            }

            if (this._buchungsReader != null)
            {
                this._buchungsReader.Dispose();
                this._buchungsReader = null;
            }
            if (this._csvWriter != null)
            {
                this._csvWriter.Dispose();
                this._csvWriter = null;
            }
        }

        private DBBuchungsReader GetBuchungsReader(long clientNumber, bool officeClient)
        {
            // A reader bound to another client is disposed first, so a posting is never read
            // through the wrong client's reader.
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
        /// Cached per client; it is recreated when the client changes.
        /// </summary>
        private Webservice GetWebservice(long clientNumber, bool officeClient)
        {
            // The key puts "K" before the number for office clients, e.g. office client 42 gives
            // "K42" and a regular client 42 gives "42".
            string client = $"{(officeClient ? "K" : "")}{clientNumber}";
            if (this._webservice == null || this._webserviceClient != client)
            {
                // The instance for the previous client is disposed before being replaced.
                this._webservice?.Dispose();
                this._webservice = new Webservice(client, this.GetType().Name);
                this._webserviceClient = client;
            }
            return this._webservice;
        }

        
        public bool PreProcess(long clientNumber, bool officeClient)
        {
            // Only moves the file to its next state; the result is whatever that move returns.
            return this._currentWorkFile.MoveToNexState();
        }

        public bool Process(long clientNumber, bool officeClient)
        {
            bool ret = false;

            Static.TraceVerbose("----------" + this._currentWorkFile?.CurrentFile?.Name + " Start Process");

            // Each check below must pass in turn; any failure traces a message and leaves ret
            // false, so the file counts as failed.
            if (this._csvWriter != null)
            {
                // Guid.Empty is treated as a file name that could not be converted to a posting
                // GUID.
                Guid buchungGuid = this._currentWorkFile.GetFileNameAsGuid();

                if (buchungGuid != Guid.Empty)
                {
                    Static.TraceVerbose($"--" + this._currentWorkFile?.CurrentFile?.Name + $" Buchung-Guid is {buchungGuid.ToString("D")}");

                    DBBuchungsReader buchungsReader = this.GetBuchungsReader(clientNumber, officeClient);
                    if (buchungsReader != null)
                    {
                        Static.TraceVerbose($"--{this._currentWorkFile?.CurrentFile?.Name} Loaded DBBuchungsReader for client {(officeClient ? "K" : "")}{clientNumber}");

                        Buchung buchung = buchungsReader.ReadBuchung(buchungGuid);
                        if (buchung != null)
                        {
                            Static.TraceVerbose($"--" + this._currentWorkFile?.CurrentFile?.Name + $" Loaded Buchung from WeldeVia");

                            // The link is the path of the posting's document; an empty link is
                            // only traced as a warning, yet the file still returns false.
                            string belegLink = buchungsReader.ReadBelegLink(buchung);
                            Static.TraceVerbose($"--" + this._currentWorkFile?.CurrentFile?.Name + $" Document extracted to: {belegLink}");

                            if (!String.IsNullOrEmpty(belegLink))
                            {
                                Webservice uploader = GetWebservice(clientNumber, officeClient);
                                if (uploader != null)
                                {
                                    Static.TraceVerbose($"--" + this._currentWorkFile?.CurrentFile?.Name + $" Webservice class loaded");

                                    // The document is uploaded tagged with the posting's GUID; a
                                    // null or empty reply array counts as a failed upload.
                                    DocumentsProcessResponse[] result = uploader.LearnDocument(belegLink, buchung.BuchungsGuid);

                                    if (result != null && result.Length > 0)
                                    {
                                        Static.TraceVerbose($"--" + this._currentWorkFile?.CurrentFile?.Name + $" Uploading document successfull");

                                        // The posting goes into the CSV only after its document
                                        // uploaded, so the CSV lists just postings whose documents
                                        // reached the service.
                                        this._currentWorkFile.FileContent?.AddUploadResponse(result);

                                        this._csvWriter.AddBuchung(buchung);

                                        Static.TraceVerbose($"--" + this._currentWorkFile?.CurrentFile?.Name + $" Buchung added to CSV-File");

                                        ret = true;
                                    }
                                    else
                                    {
                                        Static.TraceError("Uploading document failed", _currentWorkFile);
                                    }
                                }
                                else
                                {
                                    Static.TraceError("Uploader is null", _currentWorkFile);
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
            }
            else
            {
                Static.TraceError("CSVWriter is null", _currentWorkFile);
            }

            Static.TraceVerbose($"--" + this._currentWorkFile?.CurrentFile?.Name + $" End Process");

            return ret;
        }

        /// <summary>
        /// Queues the current file for Finish without checking how Process ended.
        /// </summary>
        public bool PostProcess()
        {
            this._workFiles.Add(this._currentWorkFile);
            return true;
        }
        
        public bool Finish()
        {
            bool result = true;

            // The file is closed first so its content is complete before it is uploaded or
            // deleted.
            if (this._csvWriter != null)
            {
                this._csvWriter.CloseFile();
            }            

            // A writer that failed to open reaches here as null and is reported as a failure.
            if (this._csvWriter == null)
            {
                Static.TraceError("CSVWriter is null");
                result = false;
            }
            else if (this._csvWriter.Count > 0)
            {
                // The CSV goes through the web service cached by the last Process call, so it is
                // sent under the most recently processed client.
                if (this._webservice != null && !string.IsNullOrEmpty(this._csvWriter.FilePath))
                {
                    // Guid.Empty is passed in place of a posting GUID for the CSV upload.
                    TrainAccountingPredictionResponse[] s = this._webservice.LearnCSV(this._csvWriter.FilePath, Guid.Empty);
                    if (s != null && s.Any())
                    {
                        Static.TraceInformation("Upload CSV file successfull");

                        try
                        {
                            // The CSV is deleted only after a successful upload; a failed delete
                            // is just a warning and leaves the result true.
                            File.Delete(this._csvWriter.FilePath);
                        }
                        catch (Exception ex)
                        {
                            Static.TraceWarning($"Can't delete file '{this._csvWriter.FilePath}': {ex.ToString()}");
                        }
                    }
                    else
                    {
                        Static.TraceError("Upload CSV file failed");
                        result = false;
                    }
                }
                else
                {
                    Static.TraceError("Uploader null or CSV file path missing");
                    result = false;
                }
            }
            else
            {
                // No postings were written, so the empty CSV is removed and the result stays true.
                try
                {
                    File.Delete(this._csvWriter.FilePath);
                }
                catch (Exception ex)
                {
                    Static.TraceWarning($"Can't delete file '{this._csvWriter.FilePath}': {ex.ToString()}");
                }
            }

            // Files advance only when the CSV step succeeded; a single failed move makes the
            // result false, though the loop still tries every file.
            if (result)
            {
                foreach (WorkFile workFile in this._workFiles)
                {
                    result &= workFile.MoveToNexState();
                }
            }

            // The list is emptied whatever the result, so files not moved are not retried by this
            // instance's next Finish.
            this._workFiles.Clear();

            Static.TraceInformation($"{this.GetType().Name} finished for {this._csvWriter?.Count} entries with result '{result}'");

            return result;
        }
    }
}
