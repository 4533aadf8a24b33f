/*
 * Two client enums: a phase whose zero value is SystemPhaseIsRelevant, and a supply state.
 */
namespace Common.Business.ReWe.ML.Business.Tools
{
    public enum MandantPhase
    {
        SystemPhaseIsRelevant = 0,
        InActive = 1,
        Learn = 2,
        PredictAndValidate = 3,
        PredictAndBook = 4
    }

    public enum MandantSupplyState
    {
        NotSupplied = 0,
        Active = 1,
        Inactive = 2
    }
}
