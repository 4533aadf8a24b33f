/*
 * Declares what a job provider exposes: its job list and capability flags, the module, year and
 * client number it serves, a lookup from menu id to job id, the property manager picked for a job
 * id, and report date checks.
 */
namespace Dorrinex.JobIntegration {
    using Configuration;
    using System;
    using System.Collections.Generic;

    public interface IJobFactory {
	    JobFactoryProperties Properties { get; }

        List<JobDefinition> Jobs { get; }

        IJobPropertyManager SelectPropertyManager(string id);
        string GetJobIdViaMenuId(int menueId);
        ModuleNumber ModuleNumber { get; }
        int Year { get; }
        uint ClientNumber { get; }
        PropertyManagerType PropertyManagerType { get; }
        bool ValidateReportDateTime(DateTime dateTime);
        DateTime GetReportDateTime();
    }
}
