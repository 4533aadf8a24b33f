/*
 * Processes the files waiting in the ToUpload subdirectory of a given directory by handing each
 * one to the work item that claims it. Start first creates the state subdirectories and opens a
 * database connection, which it tests by loading a BO library. From that connection it builds a
 * learn uploader and a predict uploader, then runs PreProcess, Process and PostProcess for each
 * file. After the loop, or after an exception, the work items are finished and disposed and the
 * connection is released, so nothing carries over between Start calls. Stop sets a flag that Start
 * checks before it begins and after each file, and ReSet clears that flag again.
 */
using Common.Business.ReWe.ML.Business;
using Common.Business.ReWe.ML.Business.Tools;
using Common.Business.ReWe.ML.QueueWatcher.Coraixx.WorkItems;
using System;
using System.Collections.Generic;
using System.IO;

namespace Common.Business.ReWe.ML.QueueWatcher.Coraixx
{
   /// <summary>
   /// Führt die Schritte zum Hochladen der Dateien nach Coraixx aus.
   /// </summary>
   class CoraixxUploadWorker : IWorker, IDisposable
   {
      /// <summary>
      /// Set by Stop and read by Start; while it is true, Start returns at once until ReSet clears
      /// it.
      /// </summary>
      private bool _cancel;
      /// <summary>
      /// Rebuilt at the start of each run and emptied again by Start's finally block, by Dispose
      /// and by ReSet.
      /// </summary>
      private List<IWorkItem> _workItems;
      /// <summary>
      /// The only directory read for input; InitDirs sets it, and it stays null when the parent
      /// directory does not exist.
      /// </summary>
      private DirectoryInfo _dirToUpload;
      private DirectoryInfo _dirUploading;
      private DirectoryInfo _dirUploaded;
      /// <summary>
      /// Übergeordnetes Verzeichnis, indem sich die Unterverzeichnisse bestimmter Zustände befinden.
      /// </summary>
      public string ParentDirectory { get; }
      /// <summary>
      /// Held only during a Start run; InitDBConnection sets it, and the end of the run disposes it
      /// and sets it back to null.
      /// </summary>
      private DBConnection _dbConnection = null;

      public CoraixxUploadWorker(string parentDirectory)
      {
         this.ParentDirectory = parentDirectory;
         _workItems = new List<IWorkItem>();
      }

      /// <summary>
      /// Disposes and drops any work items still held by the list.
      /// </summary>
      public void Dispose()
      {
         foreach (IWorkItem item in _workItems)
         {
            item.Dispose();
         }
         _workItems.Clear();
      }

      /// <summary>
      /// Sets the directory fields to null first, then fills them only if the parent exists,
      /// creating each missing subdirectory named after a WorkFile.State value; for example, parent
      /// C:\q gives C:\q\ToUpload.
      /// </summary>
      private void InitDirs(DirectoryInfo parentDir)
      {
         _dirToUpload = null;
         _dirUploading = null;
         _dirUploaded = null;
         if (parentDir.Exists)
         {
            string path = System.IO.Path.Combine(parentDir.FullName, WorkFile.State.ToUpload.ToString());
            _dirToUpload = new DirectoryInfo(path);
            if (!_dirToUpload.Exists)
            {
               _dirToUpload.Create();
            }

            path = System.IO.Path.Combine(parentDir.FullName, WorkFile.State.Uploading.ToString());
            _dirUploading = new DirectoryInfo(path);
            if (!_dirUploading.Exists)
            {
               _dirUploading.Create();
            }

            path = System.IO.Path.Combine(parentDir.FullName, WorkFile.State.Uploaded.ToString());
            _dirUploaded = new DirectoryInfo(path);
            if (!_dirUploaded.Exists)
            {
               _dirUploaded.Create();
            }

            // The Ignored directory is only created here; no field keeps a reference to it.
            path = System.IO.Path.Combine(parentDir.FullName, WorkFile.State.Ignored.ToString());
            var dir = new DirectoryInfo(path);
            if (!dir.Exists)
            {
               dir.Create();
            }
         }
      }

      /// <summary>
      /// Returns true only when a connection instance is obtained and yields a non-null BO library;
      /// on false the field is always null, and the cause has been traced.
      /// </summary>
      private bool InitDBConnection()
      {
         try
         {
            _dbConnection = Common.Business.ReWe.ML.Business.Tools.DBConnection.GetInstance();

            var lib = _dbConnection.GetBOLibrary("", "", false);  // Nur zum Test, ob der Lib-Manager richtig eingerichtet ist.
            if (lib != null)
            {
               return true;
            }
            else
            {
               _dbConnection = null;

               Static.TraceError("Can't load BOLibrary");
            }
         }
         catch (Exception ex)
         {
            if (_dbConnection != null)
            {
               _dbConnection.Dispose();
               _dbConnection = null;
            }
            Static.TraceError(ex);
         }

         return false;
      }

      /// <summary>
      /// Disposes leftover items, then adds one learn and one predict uploader, each given its own
      /// BO library; _dbConnection must already be set, so this runs only after InitDBConnection
      /// has succeeded.
      /// </summary>
      private void InitWorkItems()
      {
         foreach (IWorkItem item in _workItems)
         {
            item.Dispose();
         }
         _workItems.Clear();

         _workItems.Add(new CoraixxLearnAPIUploader(_dbConnection.GetBOLibrary("", "", false)));
         _workItems.Add(new CoraixxPredictUploader(_dbConnection.GetBOLibrary("", "", false)));
      }

      /// <summary>
      /// Arbeitet alle Schritte ab. Die Funktion blockiert, bis alle Schritte abgearbeitet sind!
      /// </summary>
      public void Start(DirectoryInfo dir, long clientNumber, bool officeClient)
      {
         // A pending Stop request ends the call before any directory or connection work; ReSet
         // must clear the flag first.
         if (_cancel)
         {
            Static.TraceInformation(this.GetType().Name + " cancelled");
            return;
         }

         InitDirs(dir);

         if (InitDBConnection())
         {
            InitWorkItems();
            try
            {
               foreach (System.IO.FileInfo file in _dirToUpload.EnumerateFiles())
               {
                  WorkFile workFile = new WorkFile(file.FullName);
                  IWorkItem item = null;
                  // Every item is asked, so when several claim the same file, the last one in list
                  // order is the one used.
                  foreach (IWorkItem currItem in _workItems)
                  {
                     if (currItem.AreYou(workFile))
                     {
                        item = currItem;
                     }
                  }
                  if (item != null)
                  {
                     // The three stages run in order, each only if the one before it returned
                     // true; a failure is traced with the item type and the file, and the loop
                     // moves on to the next file.
                     if (item.PreProcess(clientNumber, officeClient))
                     {
                        if (item.Process(clientNumber, officeClient))
                        {
                           if (!item.PostProcess())
                           {
                              Static.TraceError(item.GetType().Name + ".PostProcess failed", workFile);
                           }
                        }
                        else
                        {
                           Static.TraceError(item.GetType().Name + ".Process failed", workFile);
                        }
                     }
                     else
                     {
                        Static.TraceError(item.GetType().Name + ".PreProcess failed", workFile);
                     }
                  }
                  else
                  {
                     Static.TraceError("No WorkItem found for file " + file.Name, workFile);
                  }

                  // Cancellation is checked only after a file has been handled, so the current
                  // file always completes its stages first.
                  if (_cancel)
                  {
                     Static.TraceInformation(this.GetType().Name + " cancelled");
                     break;
                  }
               }
            }
            catch (Exception ex)
            {
               Static.TraceError(ex);
            }
            finally
            {
               foreach (IWorkItem item in _workItems)
               {
                  // Finish is guarded on its own, so an item that throws is still disposed and the
                  // following items are still finished.
                  try
                  {
                     item.Finish();
                  }
                  catch (Exception ex)
                  {
                     Static.TraceError(ex);
                  }
                  item.Dispose();
               }
               _workItems.Clear();

               if (_dbConnection != null)
               {
                  _dbConnection.Dispose();
                  _dbConnection = null;
               }
            }
         }
      }

      /// <summary>
      /// Only sets the flag; a running Start notices it after the current file.
      /// </summary>
      public void Stop()
      {
         _cancel = true;
         Static.TraceInformation("<<< Stopping " + this.GetType().Name);
      }

      /// <summary>
      /// Acts only after Stop: it releases any connection and work items still held, finishing each
      /// item as Start does, then clears the flag so that the next Start runs again.
      /// </summary>
      public void ReSet()
      {
         if (_cancel)
         {
            if (_dbConnection != null)
            {
               _dbConnection.Dispose();
               _dbConnection = null;
            }
            foreach (IWorkItem item in _workItems)
            {
               try
               {
                  item.Finish();
               }
               catch (Exception ex)
               {
                  Static.TraceError(ex);
               }
               item.Dispose();
            }
            _workItems.Clear();

            _cancel = false;
         }
      }
   }
}
