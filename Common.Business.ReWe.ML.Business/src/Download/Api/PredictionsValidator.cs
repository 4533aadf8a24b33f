/*
 * Validates ML prediction responses per mandant and keeps a system-wide quality statistic for the
 * chosen ML system. Setup mirrors the importer: the constructor fixes the handler, mapper and
 * account cache once. Process reads the stored statistic and passes that single QualitySeries
 * object to a MandantBuchungenValidator for each mandant, disposing each validator after its run.
 * It then writes the statistic back, so changes the validators make build up in memory across all
 * mandants before one write.
 */
using System;
using System.Collections.Generic;
using Common.Business.Global.QueueWatcher;
using Common.Business.ReWe.ML.Business.Download.EtlHandler;
using Common.Business.ReWe.ML.Business.Download.Validator;
using Common.Business.ReWe.ML.Business.Prediction;
using Common.Business.ReWe.ML.Business.Statistic;
using Common.Business.ReWe.ML.Business.Tools;
using WeldeVia.Definitions;

namespace Common.Business.ReWe.ML.Business.Download.Api
{
    /// <summary>
    /// Validator for ML Predictions
    /// </summary>
    public class PredictionsValidator
    {
        private readonly DBConnection _dbConnection;
        private readonly MachineLearningSystem _machineLearningSystem;
        private readonly GlobalKontoDataCache _globalKontoDataCache;
        private EtlMlHandler _etlMlHandler;
        private DtoBuchungsMapper _dtoBuchungsMapper;

        /// <summary>
        /// Set only in Process; it holds the statistic for the length of one run.
        /// </summary>
        private QualitySeries _qualitySeriesSystem;

        public PredictionsValidator(DBConnection dbConnection, MachineLearningSystem machineLearningSystem)
        {
            _dbConnection = dbConnection;
            _machineLearningSystem = machineLearningSystem;
            LoadEtlMlHandler(_machineLearningSystem);
            LoadDtoBuchungsMapper();
            _globalKontoDataCache = new GlobalKontoDataCache(_dbConnection);
        }

        public void Process(Dictionary<MandantIdent, List<Tuple<Guid, string>>> responsesOffAllMandanten)
        {
            // Read again on each Process call, so a run starts from whatever was last written, not
            // from the previous in-memory series.
            _qualitySeriesSystem = StatisticAccess.ReadSystemStatistics(_machineLearningSystem);
            foreach (var responsesPerMandant in responsesOffAllMandanten)
            {
                var validator = new MandantBuchungenValidator(_dbConnection, _machineLearningSystem, _etlMlHandler, _dtoBuchungsMapper, _globalKontoDataCache, _qualitySeriesSystem, responsesPerMandant.Key);
                validator.Process(responsesPerMandant.Value);
                validator.Dispose();
            }
            // Written once after the loop; if a validator throws, control leaves before this line
            // and the statistic is not written.
            StatisticAccess.WriteSystemStatistic(_machineLearningSystem, _qualitySeriesSystem);
        }
        private void LoadEtlMlHandler(MachineLearningSystem machineLearningSystem)
        {
            switch (machineLearningSystem)
            {
                // Undefined and Test are rejected with explicit messages and unknown values with
                // ArgumentOutOfRangeException; only Coraixx yields a handler.
                case MachineLearningSystem.Undefined:
                    throw new ArgumentException("Machine-Learning-System muss angegeben sein!");
                case MachineLearningSystem.Coraixx:
                    _etlMlHandler = new CoraixxHandler();
                    break;
                case MachineLearningSystem.Test:
                    throw new ArgumentException("Nicht unterstütztes Machine-Learning-System \"Test\"!");
                default:
                    throw new ArgumentOutOfRangeException(nameof(machineLearningSystem), machineLearningSystem, null);

            }
        }

        private void LoadDtoBuchungsMapper()
        {
            IBOLibrary boLibrary = _dbConnection.GetBOLibrary();
            _dtoBuchungsMapper = DtoBuchungsMapper.GetSuitableDtoBuchungsMapper(boLibrary.SourceType);
        }
    }
}
