/*
 * Machine learning task kinds, with Undefined as the zero value.
 */
namespace Common.Business.ReWe.ML.Business.Tools
{
    public enum MachineLearningSystemTask
    {
        Undefined = 0,
        Learn = 1,
        Predict = 2,
        Correct = 3
    }
}
