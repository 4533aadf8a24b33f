/*
 * Turns ML prediction responses into booking imports, one mandant at a time. The constructor picks
 * the ML handler and the booking mapper once and builds one account cache. Process then hands
 * these same instances to a new MandantBuchungenImporter for each mandant key in the dictionary,
 * so the handler, mapper and cache are shared across all mandants and across repeated Process
 * calls.
 */
using System;
using System.Collections.Generic;
using Common.Business.Global.QueueWatcher;
using Common.Business.ReWe.ML.Business.Download.EtlHandler;
using Common.Business.ReWe.ML.Business.Download.Import;
using Common.Business.ReWe.ML.Business.Prediction;
using Common.Business.ReWe.ML.Business.Tools;
using WeldeVia.Definitions;

namespace Common.Business.ReWe.ML.Business.Download.Api
{
    /// <summary>
    /// Importer for ML Predictions
    /// </summary>
    public class PredictionsImporter
    {
        private readonly DBConnection _dbConnection;
        private readonly MachineLearningSystem _machineLearningSystem; 
        private readonly GlobalKontoDataCache _globalKontoDataCache;
        /// <summary>
        /// Not readonly because it is assigned in LoadEtlMlHandler rather than directly in the
        /// constructor; the same holds for the mapper below.
        /// </summary>
        private EtlMlHandler _etlMlHandler;
        private DtoBuchungsMapper _dtoBuchungsMapper;

        public PredictionsImporter(DBConnection dbConnection, MachineLearningSystem machineLearningSystem)
        {
            _dbConnection = dbConnection;
            _machineLearningSystem = machineLearningSystem;
            // Throws for every system other than Coraixx, so an importer that gets constructed
            // always has a handler.
            LoadEtlMlHandler(_machineLearningSystem);
            LoadDtoBuchungsMapper();
            _globalKontoDataCache = new GlobalKontoDataCache(_dbConnection);
        }

        public void Process(Dictionary<MandantIdent, List<Tuple<Guid, string>>> responsesOffAllMandanten)
        {
            foreach (var responsesPerMandant in responsesOffAllMandanten)
            {
                // Each value is that mandant's list of pairs whose first item is the booking id;
                // an empty dictionary does nothing.
                var importer = new MandantBuchungenImporter(_dbConnection, _machineLearningSystem,  _etlMlHandler, _dtoBuchungsMapper, _globalKontoDataCache, responsesPerMandant.Key);
                importer.Process(responsesPerMandant.Value);
            }
        }

        private void LoadEtlMlHandler(MachineLearningSystem machineLearningSystem)
        {
            switch (machineLearningSystem)
            {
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
            // The mapper is chosen by the source type reported by the connection's BO library.
            _dtoBuchungsMapper = DtoBuchungsMapper.GetSuitableDtoBuchungsMapper(boLibrary.SourceType);
        }
    }
}
