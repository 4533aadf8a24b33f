/*
 * Declares the editor for one job: property pages addressed by position or by page id, XML data
 * per page or as one whole document, validation by page position, a job start that returns an int,
 * and report selection by output type.
 */
namespace Dorrinex.JobIntegration {
    using System.Collections.Generic;

    public interface IJobPropertyManager {
     	string Name { get; }
		IJobFactory JobFactory { get; }
		List<PropertyPageDefinition> PropertyPages { get; }

		JobPropertyManagerProperties Properties { get; } 
		int SelectHelpId(int pagePos);
		void SetXmlData(string pageId, string xmlData);
		string GetXmlData(string pageId);
		string XmlData { get; set; }
		bool IsValidPropPageData(int pagePos);
		int StartJob(JobStartParam jobStartParam);
        List<ReportOutputFile> SelectReports(JobOutputType outputType, string pathname);
    }
}
