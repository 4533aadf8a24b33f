/*
 * Finds the folder and JSON file that hold one client's statistics for one machine-learning
 * system. It builds a client profile context and asks a FileSystemProfileProvider for that
 * context's location. Both public methods go through GetMandantProfileContext. Its context path is
 * the shared machine-learning root, then the system's numeric value, then a sub-context. Its
 * context name is the client number, with a "K" in front for Kanzlei clients. Each resolved
 * location is cached in _paths, so the provider is asked only once per key and instance.
 */
using Dorrinex.Configuration;
using Dorrinex.Framework.Base;
using Common.Business.ReWe.ML.Business.Tools;
using System;
using System.Collections.Generic;

namespace Common.Business.ReWe.ML.Business.Statistic
{
    public class MandantStatisticPathFinder
    {
        private const string StatisticSubContext = "Statistic";
        private const string StatisticFile = "MandantStatistic.json";

        private readonly MachineLearningSystem _machineLearningSystem;
        private readonly MandantIdent _mandantIdent;

        /// <summary>
        /// The file path is keyed by the file name and the folder by the sub-context name, so both
        /// can be cached side by side without colliding.
        /// </summary>
        private readonly Dictionary<string, string> _paths = new Dictionary<string, string>();

        public MandantStatisticPathFinder(MachineLearningSystem machineLearningSystem, MandantIdent mandantIdent)
        {
            _machineLearningSystem = machineLearningSystem;
            _mandantIdent = mandantIdent;
        }

        public string GetMandantStatisticFilePath()
        {
            if (!_paths.ContainsKey(StatisticFile))
            {
                var profileContext = GetMandantProfileContext(StatisticSubContext);
                var profileProvider = new FileSystemProfileProvider();
                // The file name is appended to the provider's location with a backslash separator.
                _paths.Add(StatisticFile, profileProvider.GetProfileLocation(profileContext) + @"\MandantStatistic.json");
            }
            return _paths[StatisticFile];
        }

        public string GetPathForMandantStatistic()
        {
            // This method rejects a missing identity or client number 0 before any context is
            // built.
            if (_mandantIdent == null || _mandantIdent.MandantenNr == 0)
            {
                throw new InvalidOperationException("Cannot return path for Mandant statistics cause no mandant number is provided!");
            }
            return GetCreateMandantPath(StatisticSubContext);
        }

        private string GetCreateMandantPath(string subContext)
        {
            if (!_paths.ContainsKey(subContext))
            {
                var profileContext = GetMandantProfileContext(subContext);
                var profileProvider = new FileSystemProfileProvider();
                _paths.Add(subContext, profileProvider.GetProfileLocation(profileContext));
            }
            return _paths[subContext];
        }

        private ProfileContext GetMandantProfileContext(string subContext)
        {
            // The ":D" format writes the enum's number rather than its name, so an enum value of 1
            // gives the path MachineLearning\1\Statistic.
            var context = new ProfileContext(ProfileType.Client, ModuleNumber.Fibu, 0, Tools.Tools.Context + $@"\{_machineLearningSystem:D}\{subContext}");
            context.ContextName = "";

            // For example, Kanzlei client 123 gets the context name "K123", and any other client
            // 123 gets "123".
            if (_mandantIdent.IsKanzleiMandant)
            {
                context.ContextName = "K";
            }

            context.ContextName += _mandantIdent.MandantenNr.ToString();
            return context;
        }
    }
}
