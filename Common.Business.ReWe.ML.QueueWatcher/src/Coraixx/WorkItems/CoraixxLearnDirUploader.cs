/*
 * Handles ".learn" work files the same way as the API uploader, but sends both each posting's
 * document and the final CSV through a LearnUploader instead of the web service. Process parses
 * the file name as the posting GUID, reads the posting and its document link, uploads the document
 * and, on success, appends the posting to a CSV shared by the batch. Finish uploads that CSV,
 * discards the uploader's session and moves all queued files on only if that step succeeded.
 * AreYou must run first, since it sets the current file the other steps use.
 */
using Common.Business.ReWe.ML.Business;
using Common.Business.ReWe.ML.Business.Model;
using Common.Business.ReWe.ML.Business.Tools;
using Common.Business.ReWe.ML.QueueWatcher.Business;
using WeldeVia.Definitions;
using System;
using System.Collections.Generic;
using System.IO;

namespace Common.Business.ReWe.ML.QueueWatcher.Coraixx.WorkItems
{
    internal class CoraixxLearnDirUploader : IWorkItem
    {
        private IBOLibrary _boLibrary;

        /// <summary>
        /// Files queued by PostProcess and moved on in Finish.
        /// </summary>
        private List<WorkFile> _workFiles;

        /// <summary>
        /// Set by AreYou and used by PreProcess, Process and PostProcess.
        /// </summary>
        private WorkFile _currentWorkFile;

        private DBBuchungsReader _buchungsReader;

        /// <summary>
        /// One CSV for the whole batch; null when it could not be opened, which fails every Process
        /// call and Finish.
        /// </summary>
        private CSVWriter _csvWriter;

        /// <summary>
        /// Created on the first document upload and kept for the batch, whatever the client.
        /// </summary>
        private LearnUploader _uploader;

        public CoraixxLearnDirUploader(IBOLibrary boLibrary)
        {
            this._boLibrary = boLibrary;
            this._workFiles = new List<WorkFile>();
            this._csvWriter = new CSVWriter();
            // A writer that failed to open is dropped so later steps can detect it by null.
            if(!this._csvWriter.OpenFileForWriting())
            {
                this._csvWriter = null;
            }
        }

        public bool AreYou(WorkFile workFile)
        {
            if (workFile.CurrentFile.Extension.Equals(".learn", StringComparison.InvariantCultureIgnoreCase))
            {
                this._currentWorkFile = workFile;
                return true;
            }
            return false;
        }

        public void Dispose()
        {
            if (this._uploader != null)
            {
                this._uploader.Dispose();
                this._uploader = null;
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
            // A reader bound to another client is disposed so postings are read only through the
            // current client's reader.
            if(this._buchungsReader != null && !this._buchungsReader.AreYou(clientNumber, officeClient))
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

        private LearnUploader GetLearnUploader()
        {
            if (this._uploader == null)
            {
                this._uploader = new LearnUploader();
            }
            return this._uploader;
        }
        
        public bool PreProcess(long clientNumber, bool officeClient)
        {
            // Only moves the file to its next state and returns the outcome of that move.
            return this._currentWorkFile.MoveToNexState();
        }

        public bool Process(long clientNumber, bool officeClient)
        {
            bool ret = false;

            // Each check must pass in turn; any failure traces a message and leaves ret false.
            if (this._csvWriter != null)
            {
                // The extension text is cut out of the name, e.g.
                // "3f2504e0-4f89-11d3-9a0c-0305e82c3301.learn" leaves just the GUID text for
                // TryParse.
                string fileName = this._currentWorkFile.CurrentFile.Name.Replace(this._currentWorkFile.CurrentFile.Extension, "");
                Guid buchungGuid = Guid.Empty;
                if (Guid.TryParse(fileName, out buchungGuid))
                {
                    DBBuchungsReader buchungsReader = this.GetBuchungsReader(clientNumber, officeClient);
                    if (buchungsReader != null)
                    {
                        Buchung buchung = buchungsReader.ReadBuchung(buchungGuid);
                        if (buchung != null)
                        {
                            // An empty document link is traced only as a warning, but the file
                            // still returns false.
                            string belegLink = buchungsReader.ReadBelegLink(buchung);
                            if (!String.IsNullOrEmpty(belegLink))
                            {
                                LearnUploader uploader = GetLearnUploader();
                                if (uploader != null)
                                {
                                    // .Result blocks until the asynchronous upload ends; on false
                                    // the posting is not added to the CSV.
                                    if (uploader.UploadFile(belegLink, buchung.BuchungsGuid).Result)
                                    {
                                        // Only postings whose documents uploaded are written to
                                        // the CSV.
                                        this._csvWriter.AddBuchung(buchung);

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

            return ret;
        }

        public bool PostProcess()
        {
            this._workFiles.Add(this._currentWorkFile);
            return true;
        }
        
        public bool Finish()
        {
            bool result = true;

            if (this._csvWriter != null)
            {
                // Closing first makes the CSV complete before it is uploaded or deleted.
                this._csvWriter.CloseFile();
            }            

            // A writer that failed to open reaches here as null and is reported as a failure.
            if (this._csvWriter == null)
            {
                Static.TraceError("CSVWriter is null");
                result = false;
            }
            else if(this._csvWriter.Count > 0)
            {
                // The uploader exists only if some Process call reached the document upload step.
                if (this._uploader != null && !string.IsNullOrEmpty(this._csvWriter.FilePath))
                {
                    // The CSV goes through the same uploader with Guid.Empty in place of a posting
                    // GUID, again blocking on .Result.
                    if (this._uploader.UploadFile(this._csvWriter.FilePath, Guid.Empty).Result)
                    {
                        Static.TraceError("Upload CSV file successfull");

                        try
                        {
                            // The CSV is deleted only after a successful upload; a failed delete
                            // is a warning and leaves the result unchanged.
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

                    // The session is discarded after the CSV upload whether it succeeded or not.
                    this._uploader.DiscardSession();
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

            // Files advance only if the CSV step succeeded; a failed move makes the result false
            // but the remaining files are still tried.
            if (result)
            {
                foreach (WorkFile workFile in this._workFiles)
                {
                    result &= workFile.MoveToNexState();
                }
            }

            // The list is emptied whatever the result, so unmoved files are not retried by this
            // instance.
            this._workFiles.Clear();

            Static.TraceInformation($"{this.GetType().Name} finished for {this._csvWriter?.Count} entries with result '{result}'");                       

            return result;
        }
    }
}
