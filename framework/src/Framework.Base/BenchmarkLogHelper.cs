using System;
using System.Diagnostics;

namespace Dorrinex.Framework.Base
{
    public static class BenchmarkLogger
    {
        /// <summary>
        /// Gemessene Abschnitte.
        /// </summary>
        public enum BenchmarkLogId
        {
            ImportToSoftware,
            ImportToSoftwareWg
        }
    }

    /// <summary>
    /// Misst die Dauer eines using-Blocks und schreibt sie beim Dispose in die Ablaufverfolgung.
    /// </summary>
    public sealed class BenchmarkLogHelper : IDisposable
    {
        private readonly BenchmarkLogger.BenchmarkLogId _id;
        private readonly Stopwatch _watch = Stopwatch.StartNew();

        public BenchmarkLogHelper(BenchmarkLogger.BenchmarkLogId id)
        {
            _id = id;
        }

        public void Dispose()
        {
            Trace.WriteLine(string.Format("Benchmark {0}: {1} ms", _id, _watch.ElapsedMilliseconds));
        }
    }
}
