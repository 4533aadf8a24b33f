/*
 * Machine learning system choices, each serialized by DataContract as its number written as a
 * string.
 */
using System.Runtime.Serialization;

namespace Common.Business.ReWe.ML.Business.Tools
{
    [DataContract()]
    public enum MachineLearningSystem
    {
        [EnumMember(Value = "0")]
        Undefined = 0,

        [EnumMember(Value = "1")]
        Coraixx = 1,

        [EnumMember(Value = "2")]
        Test = 2
    }
}
