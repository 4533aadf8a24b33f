/*
 * System phase values, each one lower than the MandantPhase member of the same name.
 */
namespace Common.Business.ReWe.ML.Business.Tools
{
    public enum SystemPhase
    {
        InActive = 0,
        Learn = 1,
        PredictAndValidate = 2,
        PredictAndBook = 3
    }
}
