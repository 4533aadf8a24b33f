/*
 * Defines event identifiers, as job-event URIs, for the steps of a property page's life:
 * initialize, activate, deactivate, save current data and load current data.
 */
namespace Dorrinex.JobIntegration {
    public class WellKnownPropertyPageEvents {
        public const string OnInitializePropertyPage = "job-event://Dorrinex.JobIntegration/OnInitializePropertyPage";
        public const string OnSetActivePropertyPage = "job-event://Dorrinex.JobIntegration/OnSetActivePropertyPage";
        public const string OnKillActivePropertyPage = "job-event://Dorrinex.JobIntegration/OnKillActivePropertyPage";
        /// <summary>
        /// These two values end in OnSaveCurrent and OnLoadCurrent, which are shorter than the
        /// member names. Compare against the constants rather than building strings from the names.
        /// </summary>
        public const string OnSaveCurrentData = "job-event://Dorrinex.JobIntegration/OnSaveCurrent";
        public const string OnLoadCurrentData = "job-event://Dorrinex.JobIntegration/OnLoadCurrent";
    }
}
