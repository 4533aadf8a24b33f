/*
 * Counts single validated machine-learning bookings into monthly buckets of a system-wide series
 * and a client series. It changes the passed objects in place, so they can be written back
 * afterwards. Either series may be null, in which case it is skipped. GetCreateMonthlyQuality
 * finds the bucket for the first day of the booking's month or appends a new one. Only the Ml
 * counters are touched; this class never changes the Sba counters.
 */
using System;
using System.Linq;
using Common.Business.ReWe.ML.Business.Tools;

namespace Common.Business.ReWe.ML.Business.Statistic
{
    public class StatisticCalculator
    {
        private readonly QualitySeries _qualitySeriesSystem;
        private readonly QualitySeries _qualitySeriesMandant;

        public StatisticCalculator(QualitySeries qualitySeriesSystem, QualitySeries qualitySeriesMandant)
        {
            _qualitySeriesSystem = qualitySeriesSystem;
            _qualitySeriesMandant = qualitySeriesMandant;
        }

        /// <summary>
        /// For example, a valid booking dated 17 March 2020 at 14:05 raises
        /// SuccessfullyValidatedMlBuchungen by one in the 1 March 2020 bucket of each non-null
        /// series.
        /// </summary>
        public void AddBuchung(DateTime statisticMonth, bool buchungIsValid)
        {
            if (_qualitySeriesSystem != null)
            {
                var monthlyQuality = GetCreateMonthlyQuality(statisticMonth, _qualitySeriesSystem);

                if (monthlyQuality != null)
                {
                    if (buchungIsValid)
                    {
                        monthlyQuality.SuccessfullyValidatedMlBuchungen++;
                    }
                    else
                    {
                        monthlyQuality.IncorrectValidatedMlBuchungen++;
                    }
                }
            }

            if (_qualitySeriesMandant != null)
            {
                var monthlyQuality = GetCreateMonthlyQuality(statisticMonth, _qualitySeriesMandant);

                if (monthlyQuality != null)
                {
                    if (buchungIsValid)
                    {
                        monthlyQuality.SuccessfullyValidatedMlBuchungen++;
                    }
                    else
                    {
                        monthlyQuality.IncorrectValidatedMlBuchungen++;
                    }
                }
            }
        }

        private MonthlyQuality GetCreateMonthlyQuality(DateTime statisticMonth, QualitySeries qualitySeries)
        {
            // Dropping the day and time makes every date of a month hit the same bucket.
            // DateTime.Equals compares ticks, so stored dates must also be midnight on the first
            // of the month to match.
            var normalizedMonth = new DateTime(statisticMonth.Year, statisticMonth.Month, 1);

            // If a month has duplicate entries, only the first one is counted.
            var monthlyQuality = qualitySeries.MonthlyQualities.FirstOrDefault(quality => quality.MonthYear.Equals(normalizedMonth));

            if (monthlyQuality == null)
            {
                monthlyQuality = new MonthlyQuality
                {
                    MonthYear = normalizedMonth
                };
                // New months are added at the end, so the list may be out of order until
                // StatisticAccess sorts it on write.
                qualitySeries.MonthlyQualities.Add(monthlyQuality);
            }

            return monthlyQuality;
        }
    }
}
