/*
 * For one Mandant, runs each ML response through the handler, maps the predicted invoice data to
 * Buchungen, resolves account numbers, validates them and counts the outcome in quality
 * statistics. The constructor picks a BuchungValidator and reads the Mandant's stored statistics,
 * Process uses both, and Dispose releases the validator. The handler keeps per-response state, so
 * each response is loaded and then read before the next one.
 */
using System;
using System.Collections.Generic;
using Common.Business.Global.QueueWatcher;
using Common.Business.ReWe.ML.Business.Download.EtlHandler;
using Common.Business.ReWe.ML.Business.Model;
using Common.Business.ReWe.ML.Business.Statistic;
using Common.Business.ReWe.ML.Business.Tools;
using WeldeVia.Definitions;

namespace Common.Business.ReWe.ML.Business.Download.Validator
{
    internal class MandantBuchungenValidator : IDisposable
    {
        private readonly DBConnection _dbConnection;
        private readonly MachineLearningSystem _machineLearningSystem;
        private readonly EtlMlHandler _etlMlHandler;
        private Prediction.DtoBuchungsMapper _dtoBuchungsMapper;
        private BuchungValidator _buchungValidator;
        private readonly Prediction.GlobalKontoDataCache _globalKontoDataCache;
        private readonly MandantIdent _mandantIdent;
        private readonly QualitySeries _qualitySeriesSystem;
        private QualitySeries _qualitySeriesMandant;


        /// <summary>
        /// _mandantIdent and _dbConnection must be assigned before LoadBuchungValidator, which
        /// passes them on; the Mandant statistics are read once here and written back at the end of
        /// each Process call.
        /// </summary>
        internal MandantBuchungenValidator(
            DBConnection dbConnection,
            MachineLearningSystem machineLearningSystem,
            EtlMlHandler etlMlHandler,
            Prediction.DtoBuchungsMapper dtoBuchungsMapper,
            Prediction.GlobalKontoDataCache globalKontoDataCache,
            QualitySeries qualitySeriesSystem,
            MandantIdent mandantIdent)
        {
            _dbConnection = dbConnection;
            _machineLearningSystem = machineLearningSystem;
            _etlMlHandler = etlMlHandler;
            _dtoBuchungsMapper = dtoBuchungsMapper;
            _globalKontoDataCache = globalKontoDataCache;
            _qualitySeriesSystem = qualitySeriesSystem;
            _mandantIdent = mandantIdent;

            LoadBuchungValidator();

            _qualitySeriesMandant = StatisticAccess.ReadMandantStatistics(_machineLearningSystem, _mandantIdent);
        }

        public void Dispose()
        {
            // The validator may be null, which Process also allows for.
            _buchungValidator?.Dispose();
        }

        private void LoadBuchungValidator()
        {
            var boLibrary = _dbConnection.GetBOLibrary();
            // The validator is chosen by the source type of the connection's BO library.
            _buchungValidator = BuchungValidator.GetSuitableBuchungValidator(boLibrary.SourceType, _dbConnection, _mandantIdent);
        }

        /// <summary>
        /// The statistics are written at the end even when no validator exists or every response
        /// was skipped.
        /// </summary>
        internal void Process(List<Tuple<Guid, string>> responsesPerMandant)
        {
            // The calculator receives the same Mandant series object that is written back after
            // the loop.
            var statisticCalculator = new Statistic.StatisticCalculator(_qualitySeriesSystem, _qualitySeriesMandant);
            var kontoNrResolver = new Prediction.KontoNrResolver(_dbConnection, _globalKontoDataCache, _mandantIdent);

            if (_buchungValidator != null)
            {
                foreach (var responsePerBuchung in responsesPerMandant)
                {
                    var loadSourceData = _etlMlHandler.LoadSourceData(responsePerBuchung);

                    // A response that fails to parse is logged and not counted in the statistics.
                    if (!loadSourceData)
                    {
                        Static.TraceError($"ML-Response for BuchungsId {responsePerBuchung.Item1} couldn't be deserialized!");
                        continue;
                    }

                    var invoiceAccountingData = _etlMlHandler.GetPredictedInvoiceAccountingData();
                    // Null here means the handler found no "Rechnung" document type or no
                    // parseable invoice date.
                    if (invoiceAccountingData != null)
                    {
                        var buchungen = _dtoBuchungsMapper.ConvertPredictionToBuchungen(invoiceAccountingData);

                        if (buchungen.Count > 0)
                        {
                            // Stays false when account numbers cannot be resolved, so that Buchung
                            // counts as invalid.
                            var isValid = false;

                            if (kontoNrResolver.TryResolve(buchungen))
                            {
                                isValid = _buchungValidator.IsValid(buchungen);

                                if (!isValid)
                                {
                                    Static.TraceInformation(_buchungValidator.GetValidationResult());
                                }
                            }
                            else
                            {
                                Static.TraceInformation($"Kontonummern für BuchungsId {responsePerBuchung.Item1} konnten nicht ermittelt werden.");
                            }

                            // Every prediction that mapped to at least one Buchung is counted,
                            // valid or not; responses skipped above are not.
                            statisticCalculator.AddBuchung(_buchungValidator.GetStBBuchungsdatumFromLastValidatedBuchung(buchungen), isValid);
                        }
                        else
                        {
                            Static.TraceError($"Invoice data for BuchungsId {responsePerBuchung.Item1} couldn't be converted into Buchungen!");
                        }
                    }
                    else
                    {
                        Static.TraceError($"Invoice data for BuchungsId {responsePerBuchung.Item1} couldn't be read!");
                    }
                }
            }
            else
            {
                Static.TraceError("No BuchungsValdator attached! - No Validation.");
            }

            StatisticAccess.WriteMandantStatistic(_machineLearningSystem, _mandantIdent, _qualitySeriesMandant);
        }
    }
}
