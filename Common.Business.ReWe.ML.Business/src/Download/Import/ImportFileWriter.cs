/*
 * Base class for writers that produce a booking import file with quoted fields. A writer comes
 * from GetSuitableFileWriter. Initialize must succeed before any WriteBuchung call, because it
 * opens FileWriter and writes the header line. Dispose closes the file. The machine learning
 * system passed in only decides which BuchungsherkunftDetail value subclasses get.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Common.Business.Global.QueueWatcher;
using Common.Business.ReWe.ML.Business.Model;
using Common.Business.ReWe.ML.Business.Tools;
using WeldeVia.Definitions;
using WeldeVia.Definitions.Fibu;

namespace Common.Business.ReWe.ML.Business.Download.Import
{
    internal abstract class ImportFileWriter : IDisposable
    {
        private readonly string _importFilePath;

        protected StreamWriter FileWriter;
        protected BuchungsherkunftDetail BuchungsherkunftDetail;

        internal ImportFileWriter(string importFilePath, MachineLearningSystem machineLearningSystem)
        {
            _importFilePath = importFilePath;
            BuchungsherkunftDetail = GetBuchungsherkunftDetail(machineLearningSystem);
        }

        /// <summary>
        /// Coraixx maps to CoraixxObs, and every other system falls back to AddionRcltIntern.
        /// </summary>
        private BuchungsherkunftDetail GetBuchungsherkunftDetail(MachineLearningSystem machineLearningSystem)
        {
            if (machineLearningSystem == MachineLearningSystem.Coraixx)
            {
                return BuchungsherkunftDetail.CoraixxObs;
            }

            return BuchungsherkunftDetail.AddionRcltIntern;
        }

        internal bool Initialize()
        {
            try
            {
                // GetDirectoryName yields null for a root path. The throw sends that case to the
                // catch, so Initialize returns false instead of writing.
                Directory.CreateDirectory(Path.GetDirectoryName(_importFilePath) ?? throw new InvalidOperationException());

                // An existing file is overwritten, not appended to, and text is encoded as Windows
                // code page 1252.
                FileWriter = new StreamWriter(_importFilePath, false, Encoding.GetEncoding(1252));

                WriteBuchungenHeaderLine();

                return true;
            }
            catch (Exception ex)
            {
                Static.TraceError(ex);
                // Failures are logged and turned into false. FileWriter then stays null, and
                // Dispose skips closing it.
                return false;
            }
        }

        public void Dispose()
        {
            FileWriter?.Close();
        }

        internal abstract void WriteBuchungenHeaderLine();

        internal abstract void WriteBuchung(List<Business.Model.Buchung> predictedBuchungen);

        internal static ImportFileWriter GetSuitableFileWriter(DBConnection dbConnection, string importFilePath, MachineLearningSystem machineLearningSystem)
        {
            var library = dbConnection.GetBOLibrary();
            // Dorrinex and Akte both get ImportFileWriterManualAtB. Any other source type throws
            // ArgumentOutOfRangeException.
            switch (library.SourceType)
            {
                case Implementierung.Dorrinex:
                    return new ImportFileWriterManualAtB(importFilePath, machineLearningSystem);

                case Implementierung.Akte:
                    return new ImportFileWriterManualAtB(importFilePath, machineLearningSystem);

                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Wraps a field in double quotes and puts a backslash before each semicolon and quote
        /// inside it. Null becomes an empty quoted field. Example: a;b"c becomes "a\;b\"c".
        /// </summary>
        protected string PrepareStringForCsvOutput(string fieldContent)
        {
            if (fieldContent == null)
            {
                fieldContent = string.Empty;
            }

            var tmpField = new StringBuilder("\"");

            tmpField.Append(fieldContent.Replace(";", @"\;").Replace("\"", @"\"""));

            tmpField.Append("\"");
            return tmpField.ToString();
        }
    }
}
