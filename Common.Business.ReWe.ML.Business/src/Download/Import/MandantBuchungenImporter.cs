/*
 * Builds one mandant's import file from its ML responses and then imports it. Each response goes
 * through four steps: the ML handler loads it, the predicted invoice data is read out, the mapper
 * turns that data into bookings, and the resolver fills in account numbers. Only responses that
 * pass all four steps are written. A failure at any step is traced with the response's booking id,
 * and the loop moves on to the next response. Importing starts only after the writer's using block
 * has ended.
 */
using System;
using System.Collections.Generic;
using Common.Business.Global.QueueWatcher;
using Common.Business.ReWe.ML.Business.Download.EtlHandler;
using Common.Business.ReWe.ML.Business.Model;
using Common.Business.ReWe.ML.Business.Prediction;
using Common.Business.ReWe.ML.Business.Tools;

namespace Common.Business.ReWe.ML.Business.Download.Import
{
    internal class MandantBuchungenImporter
    {
        private readonly DBConnection _dbConnection;
        private readonly MachineLearningSystem _machineLearningSystem;
        private readonly EtlMlHandler _etlMlHandler;
        private DtoBuchungsMapper _dtoBuchungsMapper;
        private readonly GlobalKontoDataCache _globalKontoDataCache;
        private readonly MandantIdent _mandantIdent;

        internal MandantBuchungenImporter(DBConnection dbConnection, MachineLearningSystem machineLearningSystem, EtlMlHandler etlMlHandler, DtoBuchungsMapper dtoBuchungsMapper, GlobalKontoDataCache globalKontoDataCache, MandantIdent mandantIdent)
        {
            _dbConnection = dbConnection;
            _machineLearningSystem = machineLearningSystem;
            _etlMlHandler = etlMlHandler;
            _dtoBuchungsMapper = dtoBuchungsMapper;
            _globalKontoDataCache = globalKontoDataCache;
            _mandantIdent = mandantIdent;
        }

        public void Process(List<Tuple<Guid, string>> responsesPerMandant)
        {
            // The path depends on mandant and ML system; the same path goes to the writer and
            // later to the file importer.
            string importFilePath = Tools.Tools.GetMandantBuchungsimportFilePath(_mandantIdent, _machineLearningSystem);
            // One resolver per Process call, backed by the cache shared across all mandants.
            var kontoNrResolver = new KontoNrResolver(_dbConnection, _globalKontoDataCache, _mandantIdent);
            using (ImportFileWriter fileWriter = ImportFileWriter.GetSuitableFileWriter(_dbConnection, importFilePath, _machineLearningSystem))
            {
                // If initialization fails, no response is processed, but the importer below still
                // runs on the path.
                if (fileWriter.Initialize())
                {
                    foreach (var preparedResponse in responsesPerMandant)
                    {
                        // The handler is loaded with one response and then queried without
                        // arguments, so these two calls must stay in this order for each response.
                        if (_etlMlHandler.LoadSourceData(preparedResponse))
                        {
                            var invoiceAccountingData = _etlMlHandler.GetPredictedInvoiceAccountingData();
                            if (invoiceAccountingData != null)
                            {
                                var buchungen = _dtoBuchungsMapper.ConvertPredictionToBuchungen(invoiceAccountingData);
                                // An empty list counts as a conversion failure.
                                if (buchungen.Count > 0)
                                {
                                    // If resolution fails, none of this response's bookings are
                                    // written.
                                    if (kontoNrResolver.TryResolve(buchungen))
                                    {
                                        fileWriter.WriteBuchung(buchungen);
                                    }
                                    else
                                    {
                                        Static.TraceError($"Kontonummern für BuchungsId {preparedResponse.Item1} konnten nicht ermittelt werden.");
                                    }
                                }
                                else
                                {
                                    Static.TraceError($"Invoice data for BuchungsId {preparedResponse.Item1} couldn't be converted into Buchungen!");
                                }
                            }
                            else
                            {
                                Static.TraceError($"ML-Response for BuchungsId {preparedResponse.Item1} couldn't be read into InvoiceAccountingData.");
                            }
                        }
                        else
                        {
                            Static.TraceError($"ML-Response for BuchungsId {preparedResponse.Item1} couldn't be deserialized!");
                        }
                    }
                }
            }

            // Runs after the using block, so the writer has been disposed before the file is
            // imported; it also runs when nothing was written.
            var fileImporter = FileImporter.GetSuitableFileImporter(_dbConnection, _mandantIdent, importFilePath);
            fileImporter.Import();
        }
    }
}
