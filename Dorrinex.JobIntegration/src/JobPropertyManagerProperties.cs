/*
 * Holds the capability flags and two string settings that a property manager publishes through
 * IJobPropertyManager.Properties.
 */
namespace Dorrinex.JobIntegration {
    public class JobPropertyManagerProperties {
        public bool CanAuswertungsKreise { get; set; }
        public bool SupportsReportExport { get; set; }
        public bool SupportsChartOutput { get; set; }
        public bool SupportsPdfOutput { get; set; }
        public bool SupportsEmailOutput { get; set; }
        public bool SupportsDirectOutput { get; set; }
        public bool SupportsPreviewOutput { get; set; }
        public bool SupportsPortalOutput { get; set; }
	    
        public string BbsRight { get; set; }
        public string BbsProject { get; set; }
        /// <summary>
        /// Only email, PDF and portal output start enabled. Chart, export, direct and preview
        /// output and CanAuswertungsKreise start disabled. BbsRight and BbsProject are not assigned
        /// here, so they stay null until set.
        /// </summary>
        public JobPropertyManagerProperties() {
            CanAuswertungsKreise =false;
            SupportsChartOutput = false;
            SupportsReportExport = false;
            SupportsDirectOutput = false;
            SupportsPreviewOutput = false;
            SupportsEmailOutput = true;
            SupportsPdfOutput = true;
            SupportsPortalOutput = true;
        }
    }
}
