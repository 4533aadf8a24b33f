/*
 * Persists quality series as indented JSON files: one file for the system-wide statistic of a
 * machine-learning system and one file per client. Each call locates its file through a newly
 * created path finder. Writing first sorts the months in ascending order and then overwrites the
 * file; reading returns an empty series when no file exists. Both sides use the same dd.MM.yyyy
 * date format, and the round trip depends on that match. BuildTestData supplies a fixed sample
 * series without touching any file.
 */
using Dorrinex.Framework.Base;
using System;
using System.IO;
using System.Linq;
using System.Text;
using Common.Business.Global.QueueWatcher;
using Common.Business.ReWe.ML.Business.Tools;
using Newtonsoft.Json;

namespace Common.Business.ReWe.ML.Business.Statistic
{
    public class StatisticAccess
    {
        #region write

        /// <summary>
        /// Returns eighteen months from December 2018 to May 2020 with rising Ml accuracy. For
        /// example, December 2018 has 80 correct of 580 (14 percent) and May 2020 has 1000 of 1150
        /// (87 percent).
        /// </summary>
        public QualitySeries BuildTestData()
        {
            // The nested initializer has no new, so it calls Add on the list that the
            // QualitySeries property initializer already created instead of assigning a new list.
            return new QualitySeries
            {
                MonthlyQualities =
                {
                    new MonthlyQuality {MonthYear = new DateTime(2018, 12, 1), IncorrectValidatedMlBuchungen = 500, SuccessfullyValidatedMlBuchungen = 80, IncorrectValidatedSbaBuchungen = 50, SuccessfullyValidatedSbaBuchungen = 560},
                    new MonthlyQuality {MonthYear = new DateTime(2019, 1, 1), IncorrectValidatedMlBuchungen = 490, SuccessfullyValidatedMlBuchungen = 100, IncorrectValidatedSbaBuchungen = 50, SuccessfullyValidatedSbaBuchungen = 560},
                    new MonthlyQuality {MonthYear = new DateTime(2019, 2, 1), IncorrectValidatedMlBuchungen = 480, SuccessfullyValidatedMlBuchungen = 120, IncorrectValidatedSbaBuchungen = 50, SuccessfullyValidatedSbaBuchungen = 560},
                    new MonthlyQuality {MonthYear = new DateTime(2019, 3, 1), IncorrectValidatedMlBuchungen = 350, SuccessfullyValidatedMlBuchungen = 200, IncorrectValidatedSbaBuchungen = 50, SuccessfullyValidatedSbaBuchungen = 560},
                    new MonthlyQuality {MonthYear = new DateTime(2019, 4, 1), IncorrectValidatedMlBuchungen = 310, SuccessfullyValidatedMlBuchungen = 220, IncorrectValidatedSbaBuchungen = 50, SuccessfullyValidatedSbaBuchungen = 560},
                    new MonthlyQuality {MonthYear = new DateTime(2019, 5, 1), IncorrectValidatedMlBuchungen = 320, SuccessfullyValidatedMlBuchungen = 250, IncorrectValidatedSbaBuchungen = 50, SuccessfullyValidatedSbaBuchungen = 560},
                    new MonthlyQuality {MonthYear = new DateTime(2019, 6, 1), IncorrectValidatedMlBuchungen = 300, SuccessfullyValidatedMlBuchungen = 280, IncorrectValidatedSbaBuchungen = 50, SuccessfullyValidatedSbaBuchungen = 560},
                    new MonthlyQuality {MonthYear = new DateTime(2019, 7, 1), IncorrectValidatedMlBuchungen = 290, SuccessfullyValidatedMlBuchungen = 300, IncorrectValidatedSbaBuchungen = 50, SuccessfullyValidatedSbaBuchungen = 560},
                    new MonthlyQuality {MonthYear = new DateTime(2019, 8, 1), IncorrectValidatedMlBuchungen = 280, SuccessfullyValidatedMlBuchungen = 320, IncorrectValidatedSbaBuchungen = 50, SuccessfullyValidatedSbaBuchungen = 560},
                    new MonthlyQuality {MonthYear = new DateTime(2019, 9, 1), IncorrectValidatedMlBuchungen = 270, SuccessfullyValidatedMlBuchungen = 350, IncorrectValidatedSbaBuchungen = 50, SuccessfullyValidatedSbaBuchungen = 560},
                    new MonthlyQuality {MonthYear = new DateTime(2019, 10, 1), IncorrectValidatedMlBuchungen = 250, SuccessfullyValidatedMlBuchungen = 340, IncorrectValidatedSbaBuchungen = 50, SuccessfullyValidatedSbaBuchungen = 560},
                    new MonthlyQuality {MonthYear = new DateTime(2019, 11, 1), IncorrectValidatedMlBuchungen = 220, SuccessfullyValidatedMlBuchungen = 360, IncorrectValidatedSbaBuchungen = 50, SuccessfullyValidatedSbaBuchungen = 560},
                    new MonthlyQuality {MonthYear = new DateTime(2019, 12, 1), IncorrectValidatedMlBuchungen = 200, SuccessfullyValidatedMlBuchungen = 400, IncorrectValidatedSbaBuchungen = 50, SuccessfullyValidatedSbaBuchungen = 600},
                    new MonthlyQuality {MonthYear = new DateTime(2020, 1, 1), IncorrectValidatedMlBuchungen = 100, SuccessfullyValidatedMlBuchungen = 490, IncorrectValidatedSbaBuchungen = 50, SuccessfullyValidatedSbaBuchungen = 700},
                    new MonthlyQuality {MonthYear = new DateTime(2020, 2, 1), IncorrectValidatedMlBuchungen = 120, SuccessfullyValidatedMlBuchungen = 600, IncorrectValidatedSbaBuchungen = 60, SuccessfullyValidatedSbaBuchungen = 800},
                    new MonthlyQuality {MonthYear = new DateTime(2020, 3, 1), IncorrectValidatedMlBuchungen = 130, SuccessfullyValidatedMlBuchungen = 700, IncorrectValidatedSbaBuchungen = 70, SuccessfullyValidatedSbaBuchungen = 950},
                    new MonthlyQuality {MonthYear = new DateTime(2020, 4, 1), IncorrectValidatedMlBuchungen = 140, SuccessfullyValidatedMlBuchungen = 800, IncorrectValidatedSbaBuchungen = 50, SuccessfullyValidatedSbaBuchungen = 1100},
                    new MonthlyQuality {MonthYear = new DateTime(2020, 5, 1), IncorrectValidatedMlBuchungen = 150, SuccessfullyValidatedMlBuchungen = 1000, IncorrectValidatedSbaBuchungen = 50, SuccessfullyValidatedSbaBuchungen = 1170}
                }
            };
        }

        /// <summary>
        /// Each call builds a fresh path finder, so that finder's path cache lives only for this
        /// one call.
        /// </summary>
        public static void WriteSystemStatistic(MachineLearningSystem machineLearningSystem, QualitySeries qualitySeries)
        {
            var pathFinder = new SystemStatisticPathFinder(machineLearningSystem);
            Write(pathFinder.GetSystemStatisticFilePath(), qualitySeries);
        }

        public static QualitySeries ReadSystemStatistics(MachineLearningSystem machineLearningSystem)
        {
            var pathFinder = new SystemStatisticPathFinder(machineLearningSystem);
            return Read(pathFinder.GetSystemStatisticFilePath());
        }

        /// <summary>
        /// The file location depends on both the system and the client identity, including whether
        /// the client is a Kanzlei client.
        /// </summary>
        public static void WriteMandantStatistic(MachineLearningSystem machineLearningSystem, MandantIdent mandantIdent, QualitySeries qualitySeries)
        {
            var pathFinder = new MandantStatisticPathFinder(machineLearningSystem, mandantIdent);
            Write(pathFinder.GetMandantStatisticFilePath(), qualitySeries);
        }

        public static QualitySeries ReadMandantStatistics(MachineLearningSystem machineLearningSystem, MandantIdent mandantIdent)
        {
            var pathFinder = new MandantStatisticPathFinder(machineLearningSystem, mandantIdent);
            return Read(pathFinder.GetMandantStatisticFilePath());
        }

        private static void Write(string statisticFilePath, QualitySeries qualitySeries)
        {
            // The caller's series object is changed here: its list is replaced by a new sorted
            // List. Months appended out of order by StatisticCalculator therefore end up
            // chronological both in the file and in memory.
            qualitySeries.MonthlyQualities = qualitySeries.MonthlyQualities.OrderBy(quality => quality.MonthYear).ToList();
            try
            {
                // File.Create truncates an existing file but does not create folders. A missing
                // statistic folder therefore makes this throw, and the catch traces and rethrows
                // the exception.
                using (var fileStream = File.Create(statisticFilePath))
                {
                    // A month of 1 December 2018 is written as "01.12.2018"; Read must use the
                    // same format string to parse it back.
                    var jsonSerializerSettings = new JsonSerializerSettings {DateFormatString = "dd.MM.yyyy", Formatting = Formatting.Indented};
                    var serializeObject = JsonConvert.SerializeObject(qualitySeries, jsonSerializerSettings);
                    // Encoding.UTF8.GetBytes returns only the text bytes, so the file is written
                    // without a byte order mark.
                    var content = Encoding.UTF8.GetBytes(serializeObject);
                    fileStream.Write(content, 0, content.Length);
                }
            }
            catch (Exception ex)
            {
                // After logging the path, message and stack trace, the bare throw passes the
                // original exception and its stack trace on to the caller.
                Static.TraceError("File " + statisticFilePath + " cannot be written. Exception-Message: " + ex.Message + ", Exception-StackTrace: " + ex.StackTrace);
                throw;
            }
        }

        #endregion write

        #region read

        /// <summary>
        /// A missing file yields an empty series rather than null. Read or parse errors are not
        /// caught here and reach the caller without being traced.
        /// </summary>
        private static QualitySeries Read(string statisticFilePath)
        {
            var qualitySeries = new QualitySeries();
            if (File.Exists(statisticFilePath))
            {
                string jsonString = File.ReadAllText(statisticFilePath);
                var jsonSerializerSettings = new JsonSerializerSettings {DateFormatString = "dd.MM.yyyy", Formatting = Formatting.Indented};
                // Dates such as "01.12.2018" parse back to midnight on the first of the month,
                // which is the value StatisticCalculator's month lookup compares against.
                qualitySeries = JsonConvert.DeserializeObject<QualitySeries>(jsonString, jsonSerializerSettings);
            }
            return qualitySeries;
        }

        #endregion read
    }
}
