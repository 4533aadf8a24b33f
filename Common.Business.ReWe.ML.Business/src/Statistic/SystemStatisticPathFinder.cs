/*
 * Finds where the system-wide statistic of one machine-learning system is stored. It uses a root
 * profile context that, unlike the client variant, carries no client name. The context path is the
 * shared machine-learning root, the system's numeric value and a sub-context, and the file path
 * adds SystemStatistic.json. Resolved locations are cached in _paths per instance, keyed by file
 * name or sub-context.
 */
using Dorrinex.Configuration;
using Dorrinex.Framework.Base;
using Common.Business.ReWe.ML.Business.Tools;
using System.Collections.Generic;

namespace Common.Business.ReWe.ML.Business.Statistic
{
    public class SystemStatisticPathFinder
    {
        private const string StatisticSubContext = "Statistic";
        private const string StatisticFile = "SystemStatistic.json";

        private readonly MachineLearningSystem _machineLearningSystem;
        private readonly Dictionary<string, string> _paths = new Dictionary<string, string>();

        public SystemStatisticPathFinder(MachineLearningSystem machineLearningSystem)
        {
            _machineLearningSystem = machineLearningSystem;
        }

        public string GetSystemStatisticFilePath()
        {
            if (!_paths.ContainsKey(StatisticFile))
            {
                var profileContext = GetSystemProfileContext(StatisticSubContext);
                var profileProvider = new FileSystemProfileProvider();
                // The file name is appended to the provider's location with a backslash separator.
                _paths.Add(StatisticFile, profileProvider.GetProfileLocation(profileContext) + @"\SystemStatistic.json");
            }
            return _paths[StatisticFile];
        }

        private string GetPathForSystemStatistic()
        {
            return GetCreateSystemPath(StatisticSubContext);
        }

        private string GetCreateSystemPath(string subContext)
        {
            if (!_paths.ContainsKey(subContext))
            {
                var profileContext = GetSystemProfileContext(subContext);
                var profileProvider = new FileSystemProfileProvider();
                _paths.Add(subContext, profileProvider.GetProfileLocation(profileContext));
            }
            return _paths[subContext];
        }

        private ProfileContext GetSystemProfileContext(string subContext)
        {
            // With an enum value of 1 the path is MachineLearning\1\Statistic. No ContextName is
            // set, so the location does not depend on any client.
            var context = new ProfileContext(ProfileType.Root, ModuleNumber.Fibu, 0, Tools.Tools.Context + $@"\{_machineLearningSystem:D}\{subContext}");

            return context;
        }
    }
}
