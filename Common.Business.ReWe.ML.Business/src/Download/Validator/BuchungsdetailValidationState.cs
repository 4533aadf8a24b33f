/*
 * Pairs one Buchungsdetail, fixed at construction, with a validation status that starts as
 * NotYetValidated and can be changed later.
 */
using Common.Business.ReWe.ML.Business.Model;

namespace Common.Business.ReWe.ML.Business.Download.Validator
{
    internal class BuchungsdetailValidationState
    {
        public Buchungsdetail Buchungsdetail { get; }

        public enum ValidationStates
        {
            NotYetValidated,
            IsValid,
            IsInvalid
        }

        /// <summary>
        /// Only the status is settable; the detail reference cannot be replaced.
        /// </summary>
        public ValidationStates ValidationState { get; set; } = ValidationStates.NotYetValidated;

        public BuchungsdetailValidationState(Buchungsdetail buchungsdetail)
        {
            Buchungsdetail = buchungsdetail;
        }
    }
}
