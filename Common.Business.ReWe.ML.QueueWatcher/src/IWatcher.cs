using Common.Business.ReWe.ML.Business.Tools;
using System;
using System.IO;

namespace Common.Business.ReWe.ML.QueueWatcher
{
    /// <summary>
    /// Diese Observer schaut in das entsprechende Verzeichnis und holt alle Dateien raus um sie an die ML weiter zu geben bzw. an die Regelverarbeitung
    /// </summary>
    internal interface IWorkItem : IDisposable
    {
        /// <summary>
        /// Lets a worker find out whether this item is responsible for the given work file.
        /// </summary>
        bool AreYou(WorkFile workFile);

        /// <summary>
        /// The processing steps run in order: PreProcess, then Process, then PostProcess, and
        /// finally Finish. Each step reports success as a bool.
        /// </summary>
        bool PreProcess(long clientNumber, bool officeClient);
        bool Process(long clientNumber, bool officeClient);
        bool PostProcess();
        bool Finish();
    }


    /// <summary>
    /// Der eigentliche Worker
    /// </summary>
    internal interface IWorker : IDisposable
    {
        string ParentDirectory { get; }
        /// <summary>
        /// Starts watching the given directory for one client; officeClient is passed on to the
        /// work items.
        /// </summary>
        void Start(DirectoryInfo dir, long clientNumber, bool officeClient);
        void Stop();
        void ReSet();
    }
}
