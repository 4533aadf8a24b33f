/*
 * Holds one month's counts of correctly and incorrectly validated bookings for two sources, Ml and
 * Sba, and derives whole-number percentages from them when read. Only the [DataMember] properties
 * are serialized, so the percentages are never stored and always follow the current counts. Each
 * pair of percentage properties shares a denominator and returns 0 when that source has no
 * validations in the month.
 */
using System;
using System.Runtime.Serialization;

namespace Common.Business.ReWe.ML.Business.Statistic
{
    [DataContract]
    public class MonthlyQuality
    {
        /// <summary>
        /// StatisticCalculator sets this to the first day of the month, and StatisticAccess stores
        /// it as dd.MM.yyyy, so any time of day is lost in the file.
        /// </summary>
        [DataMember]
        public DateTime MonthYear { get; set; }
        [DataMember]
        public uint SuccessfullyValidatedMlBuchungen { get; set; }
        [DataMember]
        public uint IncorrectValidatedMlBuchungen { get; set; }
        [DataMember]
        public uint SuccessfullyValidatedSbaBuchungen { get; set; }
        [DataMember]
        public uint IncorrectValidatedSbaBuchungen { get; set; }

        /// <summary>
        /// The share is computed in double and rounded half away from zero: 80 correct and 500
        /// incorrect give 8000 / 580 = 13.79, which becomes 14. Each share of a pair is rounded on
        /// its own, so the pair can sum to 101: 1 of 8 gives 12.5, rounded to 13, and 87.5, rounded
        /// to 88.
        /// </summary>
        public uint SuccessfullyValidatedMlBuchungenPercent
        {
            get
            {
                if (SuccessfullyValidatedMlBuchungen + IncorrectValidatedMlBuchungen == 0)
                    return 0;
                return
                    (uint) Math.Round(
                        (SuccessfullyValidatedMlBuchungen*100.0)/
                        (SuccessfullyValidatedMlBuchungen + IncorrectValidatedMlBuchungen), 0,
                        MidpointRounding.AwayFromZero);
            }
        }

        /// <summary>
        /// Uses the same denominator and rounding as the correct share, so 500 incorrect of 580
        /// gives 86.2, which becomes 86.
        /// </summary>
        public uint IncorrectValidatedMlBuchungenPercent
        {
            get
            {
                if (SuccessfullyValidatedMlBuchungen + IncorrectValidatedMlBuchungen == 0)
                    return 0;
                return
                    (uint) Math.Round(
                        (IncorrectValidatedMlBuchungen*100.0)/
                        (SuccessfullyValidatedMlBuchungen + IncorrectValidatedMlBuchungen), 0,
                        MidpointRounding.AwayFromZero);
            }
        }

        /// <summary>
        /// The Sba counterpart of the Ml percentage: 560 correct of 610 gives 91.8, which becomes
        /// 92.
        /// </summary>
        public uint SuccessfullyValidatedSbaBuchungenPercent
        {
            get
            {
                if (SuccessfullyValidatedSbaBuchungen + IncorrectValidatedSbaBuchungen == 0)
                    return 0;
                return
                    (uint) Math.Round(
                        (SuccessfullyValidatedSbaBuchungen*100.0)/
                        (SuccessfullyValidatedSbaBuchungen + IncorrectValidatedSbaBuchungen), 0,
                        MidpointRounding.AwayFromZero);
            }
        }

        public uint IncorrectValidatedSbaBuchungenPercent
        {
            get
            {
                if (SuccessfullyValidatedSbaBuchungen + IncorrectValidatedSbaBuchungen == 0)
                    return 0;
                return
                    (uint) Math.Round(
                        (IncorrectValidatedSbaBuchungen*100.0)/
                        (SuccessfullyValidatedSbaBuchungen + IncorrectValidatedSbaBuchungen), 0,
                        MidpointRounding.AwayFromZero);
            }
        }
    }
}
