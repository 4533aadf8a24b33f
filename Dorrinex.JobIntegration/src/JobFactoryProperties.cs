/*
 * Holds the capability flags and help id that a factory publishes through IJobFactory.Properties.
 */
namespace Dorrinex.JobIntegration {
    public class JobFactoryProperties {
        public bool CanAddFavoriten { get; set; }
        public bool SupportsFavoriten { get; set; }
        public bool SupportsStartOnDoubleClick { get; set; }
        public bool CanSaveLastPage { get; set; }
        public bool CanStartJobQueue { get; set; }
        public bool CanEditJobQueue { get; set; }
        public bool CanEditJobs { get; set; }
        public int HelpId { get; set; }
        /// <summary>
        /// CanAddFavoriten starts true while SupportsFavoriten starts false. Double-click start,
        /// job editing and both job queue actions start enabled, last-page saving starts disabled,
        /// and HelpId starts at 0.
        /// </summary>
        public JobFactoryProperties() {
            CanAddFavoriten =true;
            SupportsFavoriten = false;
            SupportsStartOnDoubleClick = true;
            CanSaveLastPage = false;
            CanEditJobs = true;
            CanStartJobQueue = true;
            CanEditJobQueue = true;
            HelpId = 0;
        }
    }
}
