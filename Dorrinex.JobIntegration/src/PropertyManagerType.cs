/*
 * Lists the kinds of property manager that a factory can report through
 * IJobFactory.PropertyManagerType.
 */
namespace Dorrinex.JobIntegration {
    public enum PropertyManagerType {
        None,
        Job,
        JobQueue,
        SelectionDialog,
        OfficeJob,
        GlobalJobQueue
    }
}
