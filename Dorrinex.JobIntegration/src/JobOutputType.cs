/*
 * Lists the output targets that a job start or a report selection can name.
 */
namespace Dorrinex.JobIntegration {
    public enum JobOutputType {
        DirectPrinting,
        Preview,
        ListManager,
        Pdf,
        Email,
        Chart,
        Export
    }
}
