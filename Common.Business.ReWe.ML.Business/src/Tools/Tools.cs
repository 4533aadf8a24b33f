/*
 * Static helpers shared by the machine-learning code. They parse system and task names from text
 * and map tasks to journal file extensions. They build file paths under FileSystemProfileProvider
 * locations for root-level and per-client data. They also produce German display texts for system
 * phases, client phases and supply states. They work out which phase takes effect for a client and
 * list the phases a client may switch to. Client phases override the system phase, except
 * SystemPhaseIsRelevant, which defers to it.
 */
using System;
using Dorrinex.Configuration;
using Dorrinex.Diagnostics;
using Dorrinex.Framework.Base;
using WeldeVia.Definitions;
using WeldeVia.Definitions.Fibu;
using System.Collections.Generic;
using Common.Business.ReWe.ML.Business.Statistic;

namespace Common.Business.ReWe.ML.Business.Tools
{
    public static class Tools
    {
        /// <summary>
        /// This is the root segment of every profile context path built here and in both statistic
        /// path finders.
        /// </summary>
        public const string Context = "MachineLearning";
        private const string ImportSubContext = "Import";

        /// <summary>
        /// Compares case-insensitively against the enum names, so "coraixx" gives Coraixx. Any
        /// other text gives Undefined, while a null value throws because Equals is called on it.
        /// </summary>
        public static MachineLearningSystem GetMachineLearningSystem(string value)
        {
            var machineLearningSystem = MachineLearningSystem.Undefined;
            if (value.Equals(MachineLearningSystem.Coraixx.ToString(), StringComparison.InvariantCultureIgnoreCase))
            {
                machineLearningSystem = MachineLearningSystem.Coraixx;
            }
            else if (value.Equals(MachineLearningSystem.Test.ToString(), StringComparison.InvariantCultureIgnoreCase))
            {
                machineLearningSystem = MachineLearningSystem.Test;
            }
            return machineLearningSystem;
        }

        /// <summary>
        /// Follows the same scheme as GetMachineLearningSystem: "PREDICT" gives Predict, and
        /// unknown text gives Undefined.
        /// </summary>
        public static MachineLearningSystemTask GetMachineLearningSystemTask(string value)
        {
            var machineLearningSystemTask = MachineLearningSystemTask.Undefined;
            if (value.Equals(MachineLearningSystemTask.Learn.ToString(), StringComparison.InvariantCultureIgnoreCase))
            {
                machineLearningSystemTask = MachineLearningSystemTask.Learn;
            }
            else if (value.Equals(MachineLearningSystemTask.Predict.ToString(), StringComparison.InvariantCultureIgnoreCase))
            {
                machineLearningSystemTask = MachineLearningSystemTask.Predict;
            }
            else if (value.Equals(MachineLearningSystemTask.Correct.ToString(), StringComparison.InvariantCultureIgnoreCase))
            {
                machineLearningSystemTask = MachineLearningSystemTask.Correct;
            }
            return machineLearningSystemTask;
        }

        /// <summary>
        /// Undefined or any other unlisted value throws, so callers must pass an already parsed,
        /// known task.
        /// </summary>
        public static string GetJournalFileExtension(MachineLearningSystemTask task)
        {
            switch (task)
            {
                case MachineLearningSystemTask.Learn:
                    return ".learn";
                case MachineLearningSystemTask.Predict:
                    return ".predict";
                case MachineLearningSystemTask.Correct:
                    return ".correct";
                default:
                    throw new ArgumentOutOfRangeException(nameof(task), task, null);
            }
        }

        /// <summary>
        /// Each call returns a new list that holds only Coraixx, so Test is not offered here even
        /// though GetMachineLearningSystem parses it.
        /// </summary>
        public static IList<MachineLearningSystem> GetAvailableMachineLearningSystems()
        {
            var systems = new List<MachineLearningSystem>();
            systems.Add(MachineLearningSystem.Coraixx);
            return systems;
        }

        /// <summary>
        /// Uses the root context without a system sub-folder, so one states file covers all
        /// systems.
        /// </summary>
        internal static string GetSystemStatesFilePath()
        {
            var profileContext = GetRootProfileContext();
            var profileProvider = new FileSystemProfileProvider();
            return profileProvider.GetProfileLocation(profileContext) + "\\SystemStates.xml";
        }

        /// <summary>
        /// The file sits directly in the client's context, beside the per-system folders that the
        /// import and download paths use.
        /// </summary>
        public static string GetMandantStatesFilePath(MandantIdent mandantIdent)
        {
            var profileContext = GetClientProfileContext(mandantIdent);
            var profileProvider = new FileSystemProfileProvider();
            return profileProvider.GetProfileLocation(profileContext) + "\\MandantStates.xml";
        }

        public static string GetMandantBuchungsimportFilePath(MandantIdent mandantIdent,
            MachineLearningSystem machineLearningSystem)
        {
            var profileContext = GetClientProfileContext(mandantIdent);
            var profileProvider = new FileSystemProfileProvider();
            // The timestamp uses local time down to ten-thousandths of a second. With a system
            // value of 1 this gives, for example,
            // ...\1\Import\MLBuchungen_2020.03.17_14.05.09.1234.csv, so calls at different moments
            // get different names.
            var timestamp = DateTime.Now.ToString("yyyy.MM.dd_HH.mm.ss.ffff");
            return profileProvider.GetProfileLocation(profileContext) + $@"\{machineLearningSystem:D}\Import\MLBuchungen_{timestamp}.csv";
        }


        public static string GetMandantDownloadedPath(MandantIdent mandantIdent,
            MachineLearningSystem machineLearningSystem)
        {
            var profileContext = GetClientProfileContext(mandantIdent);
            var profileProvider = new FileSystemProfileProvider();
            // The path ends in a backslash so that a file name can be appended directly.
            return profileProvider.GetProfileLocation(profileContext) + $@"\{machineLearningSystem:D}\Downloaded\";
        }

        private static ProfileContext GetRootProfileContext()
        {
            return new ProfileContext(ProfileType.Root, ModuleNumber.Fibu, 0, Context);
        }

        /// <summary>
        /// Names the context the same way MandantStatisticPathFinder does: "K123" for Kanzlei
        /// client 123 and "123" otherwise. A null identity throws at the flag check.
        /// </summary>
        private static ProfileContext GetClientProfileContext(MandantIdent mandantIdent)
        {
            var context = new ProfileContext(ProfileType.Client, ModuleNumber.Fibu, 0, Context);

            context.ContextName = "";

            if (mandantIdent.IsKanzleiMandant)
                context.ContextName = "K";

            context.ContextName += mandantIdent.MandantenNr.ToString();
            return context;
        }

        /// <summary>
        /// Returns a short German label; values without their own case fall back to "Nicht aktiv".
        /// </summary>
        public static string GetMachineLearningSystemPhase(SystemPhase systemPhase)
        {
            string systemPhaseDescription;
            switch (systemPhase)
            {
                case SystemPhase.InActive:
                    systemPhaseDescription = "Nicht aktiv";
                    break;
                case SystemPhase.Learn:
                    systemPhaseDescription = "Lernen";
                    break;
                case SystemPhase.PredictAndValidate:
                    systemPhaseDescription = "Vorschlagen und validieren";
                    break;
                case SystemPhase.PredictAndBook:
                    systemPhaseDescription = "Automatisch verbuchen";
                    break;
                default:
                    systemPhaseDescription = "Nicht aktiv";
                    break;
            }

            return systemPhaseDescription;
        }

        /// <summary>
        /// Returns a long German description of each phase; values without their own case give the
        /// lower-case "nicht aktiv".
        /// </summary>
        public static string GetMachineLearningSystemPhaseVerbose(SystemPhase systemPhase)
        {
            string systemPhaseDescription;
            switch (systemPhase)
            {
                case SystemPhase.InActive:
                    systemPhaseDescription = "Nicht aktiv";
                    break;
                case SystemPhase.Learn:
                    systemPhaseDescription =
                        "Das Machine-Learning-System erhält Buchungsdaten und Belegbilder, um zu lernen.";
                    break;
                case SystemPhase.PredictAndValidate:
                    systemPhaseDescription =
                        "Das Machine-Learning-System erhält Belegbilder und liefert Buchungen, die mit den Buchungen in der Steuerberater-Software verglichen und bewertet werden.";
                    break;
                case SystemPhase.PredictAndBook:
                    systemPhaseDescription =
                        "Das Machine-Learning-System erhält Belegbilder und generiert Buchungen, die in die Steuerberater-Software importiert werden.";
                    break;
                default:
                    systemPhaseDescription = "nicht aktiv";
                    break;
            }
            return systemPhaseDescription;
        }

        /// <summary>
        /// The client phase wins over the system phase; only SystemPhaseIsRelevant uses the system
        /// phase's label. For example, (SystemPhaseIsRelevant, Learn) gives "Lernen", while (Learn,
        /// PredictAndBook) also gives "Lernen" because of the client phase.
        /// </summary>
        public static string GetMachineLearningSystemPhase(MandantPhase mandantPhase, SystemPhase systemPhase)
        {
            string systemPhaseDescription;
            switch (mandantPhase)
            {
                case MandantPhase.InActive:
                    systemPhaseDescription = "Nicht aktiv";
                    break;
                case MandantPhase.Learn:
                    systemPhaseDescription = "Lernen";
                    break;
                case MandantPhase.PredictAndValidate:
                    systemPhaseDescription = "Vorschlagen und validieren";
                    break;
                case MandantPhase.PredictAndBook:
                    systemPhaseDescription = "Automatisch verbuchen";
                    break;
                case MandantPhase.SystemPhaseIsRelevant:
                    systemPhaseDescription = GetMachineLearningSystemPhase(systemPhase);
                    break;
                default:
                    systemPhaseDescription = "Nicht aktiv";
                    break;
            }
            return systemPhaseDescription;
        }

        /// <summary>
        /// Verbose counterpart of the method above, with the same fallback to the system phase's
        /// description for SystemPhaseIsRelevant.
        /// </summary>
        public static string GetMachineLearningSystemPhaseVerbose(MandantPhase mandantPhase, SystemPhase systemPhase)
        {
            string systemPhaseDescription;
            switch (mandantPhase)
            {
                case MandantPhase.InActive:
                    systemPhaseDescription = "nicht aktiv";
                    break;
                case MandantPhase.Learn:
                    systemPhaseDescription =
                        "Das Machine-Learning-System erhält Buchungsdaten und Belegbilder, um zu lernen.";
                    break;
                case MandantPhase.PredictAndValidate:
                    systemPhaseDescription =
                        "Das Machine-Learning-System erhält Belegbilder und liefert Buchungen, die mit den Buchungen in der Steuerberater-Software verglichen und bewertet werden.";
                    break;
                case MandantPhase.PredictAndBook:
                    systemPhaseDescription =
                        "Das Machine-Learning-System erhält Belegbilder und generiert Buchungen, die in der Steuerberater-Software importiert werden.";
                    break;
                case MandantPhase.SystemPhaseIsRelevant:
                    systemPhaseDescription = GetMachineLearningSystemPhaseVerbose(systemPhase);
                    break;
                default:
                    systemPhaseDescription = "nicht aktiv";
                    break;
            }
            return systemPhaseDescription;
        }

        /// <summary>
        /// Unknown values give an empty string rather than a label.
        /// </summary>
        public static string GetMandantSupplyState(MandantSupplyState mandantSupplyState)
        {
            switch (mandantSupplyState)
            {
                case MandantSupplyState.NotSupplied:
                    return "Nicht initialisiert";
                case MandantSupplyState.Active:
                    return "Aktiv";
                case MandantSupplyState.Inactive:
                    return "Inaktiv";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Maps each client phase to the SystemPhase of the same name, except
        /// SystemPhaseIsRelevant, which copies the system phase. For example, (PredictAndBook,
        /// Learn) gives PredictAndBook and (SystemPhaseIsRelevant, Learn) gives Learn. Values
        /// without a case stay InActive.
        /// </summary>
        public static SystemPhase GetEffektivePhase(MandantPhase mandantPhase, SystemPhase systemPhase)
        {
            var effectivePhase = SystemPhase.InActive;
            switch (mandantPhase)
            {
                case MandantPhase.SystemPhaseIsRelevant:
                    switch (systemPhase)
                    {
                        case SystemPhase.InActive:
                            effectivePhase = SystemPhase.InActive;
                            break;
                        case SystemPhase.Learn:
                            effectivePhase = SystemPhase.Learn;
                            break;
                        case SystemPhase.PredictAndValidate:
                            effectivePhase = SystemPhase.PredictAndValidate;
                            break;
                        case SystemPhase.PredictAndBook:
                            effectivePhase = SystemPhase.PredictAndBook;
                            break;
                    }
                    break;
                case MandantPhase.InActive:
                    effectivePhase = SystemPhase.InActive;
                    break;
                case MandantPhase.Learn:
                    effectivePhase = SystemPhase.Learn;
                    break;
                case MandantPhase.PredictAndValidate:
                    effectivePhase = SystemPhase.PredictAndValidate;
                    break;
                case MandantPhase.PredictAndBook:
                    effectivePhase = SystemPhase.PredictAndBook;
                    break;
            }
            return effectivePhase;
        }

        /// <summary>
        /// Lists, with short labels, the phases a client may move to from its current phase. Learn
        /// and PredictAndValidate both offer Learn and PredictAndValidate, PredictAndBook offers
        /// PredictAndValidate and PredictAndBook, and InActive offers none. SystemPhaseIsRelevant
        /// and unknown values throw. The label calls pass SystemPhase.InActive, which never affects
        /// the result because none of the listed phases defers to the system phase.
        /// </summary>
        public static List<Tuple<MandantPhase, string>> GetPossibleMandantPhases(MandantPhase currentMandantPhase)
        {
            List<Tuple<MandantPhase, string>> possibleMandantPhases = new List<Tuple<MandantPhase, string>>();

            switch (currentMandantPhase)
            {
                case MandantPhase.SystemPhaseIsRelevant:
                    throw new ArgumentOutOfRangeException(nameof(currentMandantPhase), currentMandantPhase, null);
                case MandantPhase.Learn:
                    possibleMandantPhases.Add(new Tuple<MandantPhase, string>(MandantPhase.Learn, GetMachineLearningSystemPhase(MandantPhase.Learn, SystemPhase.InActive)));
                    possibleMandantPhases.Add(new Tuple<MandantPhase, string>(MandantPhase.PredictAndValidate, GetMachineLearningSystemPhase(MandantPhase.PredictAndValidate, SystemPhase.InActive)));
                    break;
                case MandantPhase.PredictAndValidate:
                    possibleMandantPhases.Add(new Tuple<MandantPhase, string>(MandantPhase.Learn, GetMachineLearningSystemPhase(MandantPhase.Learn, SystemPhase.InActive)));
                    possibleMandantPhases.Add(new Tuple<MandantPhase, string>(MandantPhase.PredictAndValidate, GetMachineLearningSystemPhase(MandantPhase.PredictAndValidate, SystemPhase.InActive)));
                    break;
                case MandantPhase.PredictAndBook:
                    possibleMandantPhases.Add(new Tuple<MandantPhase, string>(MandantPhase.PredictAndValidate, GetMachineLearningSystemPhase(MandantPhase.PredictAndValidate, SystemPhase.InActive)));
                    possibleMandantPhases.Add(new Tuple<MandantPhase, string>(MandantPhase.PredictAndBook, GetMachineLearningSystemPhase(MandantPhase.PredictAndBook, SystemPhase.InActive)));
                    break;
                case MandantPhase.InActive:
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(currentMandantPhase), currentMandantPhase, null);
            }

            return possibleMandantPhases;
        }

        /// <summary>
        /// The answer comes only from mandantStates, and systemStates is not read. A null
        /// mandantStates throws.
        /// </summary>
        public static bool HasSystemsSupplyNeededForInitialUpload(SystemStates systemStates, MandantStates mandantStates)
        {
            return mandantStates.HasSystemsSupplyNeededForInitialUpload();
        }

        /// <summary>
        /// Uses the same delegation to mandantStates, here for a single machine-learning system.
        /// </summary>
        public static bool IsSystemSupplyNeededForInitialUpload(SystemStates systemStates, MandantStates mandantStates, MachineLearningSystem machineLearningSystem)
        {
            return mandantStates.IsSystemSupplyNeededForInitialUpload(machineLearningSystem);
        }
    }
}
