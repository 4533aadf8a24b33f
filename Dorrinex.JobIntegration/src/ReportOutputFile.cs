/*
 * Describes one report output: its id, display name, file name, a month range and two extra text
 * fields.
 */
namespace Dorrinex.JobIntegration {
    using System;

    public class ReportOutputFile {
	    public string Id { get; set; }
	    public string Name { get; set; }
	    public string Filename { get; set; }
	    public DateTime AuswertungsMonatVon { get; set; }
	    public DateTime AuswertungsMonatBis { get; set; }
	    public string ZusatzInfo1 { get; set; }
	    public string ZusatzInfo2 { get; set; }

	    /// <summary>
	    /// Name falls back to the id. The two-argument constructor runs this one first and then
	    /// overwrites Name.
	    /// </summary>
	    public ReportOutputFile(string id) {
		    Id = id;
            Name = Id;
        }
        
	    public ReportOutputFile(string id, string name):this (id) {
		    Name = name;
	    }
        
    }
}
