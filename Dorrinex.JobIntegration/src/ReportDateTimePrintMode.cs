/*
 * Gives the choices for printing the report date; JobStartParam starts with Default.
 */
namespace Dorrinex.JobIntegration {
    public enum ReportDateTimePrintMode {
        Default,
        Always,
        Never
    }
}
