/*
 * A serializable series of monthly quality records; the list starts out empty, so callers can add
 * months without a null check.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Common.Business.ReWe.ML.Business.Statistic
{
    [DataContract]
    public class QualitySeries
    {
        [DataMember]
        public IList<MonthlyQuality> MonthlyQualities { get; set; } = new List<MonthlyQuality>();
    }
}
