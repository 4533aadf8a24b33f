/*
 * Carries the options for one IJobPropertyManager.StartJob call: the queue flag, the report date
 * and how it is printed, the output type, printer and copy count, and the report files to produce.
 */
namespace Dorrinex.JobIntegration {
    using System;
    using System.Collections.Generic;

    public class JobStartParam {
        public bool IsJobQueue { get; set; }
        public ReportDateTimePrintMode ReportDateTimePrintMode { get; set; }
        public DateTime ReportDateTime { get; set; }
        public JobOutputType OutputType { get; set; }
        public string PrinterName { get; set; }
        public int NumberOfCopies { get; set; }
        public bool UseOwnNumberOfCopies { get; set; }
	    public List<ReportOutputFile> ReportOutputDefinitions { get; set; }
        /// <summary>
        /// The defaults are one copy, sent to direct printing, with the Default date print mode.
        /// The report list starts empty rather than null, so AddReportDefinition works at once.
        /// ReportDateTime keeps DateTime's default value.
        /// </summary>
        public JobStartParam() {
            IsJobQueue = false;
            OutputType = JobOutputType.DirectPrinting;
            ReportOutputDefinitions = new List<ReportOutputFile>();
            NumberOfCopies = 1;
            UseOwnNumberOfCopies = true;
            ReportDateTimePrintMode = ReportDateTimePrintMode.Default;
        }

        /// <summary>
        /// Uses the one-argument ReportOutputFile constructor, so the new entry's Name equals its
        /// id.
        /// </summary>
        public void AddReportDefinition(string id, string filename) {
            ReportOutputDefinitions.Add(new ReportOutputFile(id) {
                Filename = filename
            });
        }
    }
}
