/*
 * Snapshots every assembly in the current app domain as rated entries and prints them to the
 * shared trace source. Its static constructor registers two menu actions with that source, one
 * listing all assemblies and one listing only the slow ones. Each action builds a fresh report
 * when it runs, so assemblies loaded since the last run are included.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using Dorrinex.Diagnostics.AssemblyPerformance;

namespace Dorrinex.Diagnostics.AssemblyPerformance
{
    public class AssemblyPerformanceReport
    {
        private readonly ReadOnlyCollection<AssemblyPerformanceInfo> _assemblies;

        static AssemblyPerformanceReport()
        {
            Static.Trace.AddAction("System", "Display All Assembly Performance", TraceNewAssemblyPerformanceReportAll);
            Static.Trace.AddAction("System", "Display Slow Assembly Performance", TraceNewAssemblyPerformanceReportSlow);
        }

        public AssemblyPerformanceReport()
        {
            // Reading the module list once and passing it to every entry avoids one process query
            // per assembly.
            var processModuleCollection = Process.GetCurrentProcess().Modules;

            var assemblies = AppDomain.CurrentDomain.GetAssemblies()
                .Select(a => new AssemblyPerformanceInfo(a, processModuleCollection))
                .ToArray();

            // The set is fixed at construction; later loads need a new report.
            _assemblies = new ReadOnlyCollection<AssemblyPerformanceInfo>(assemblies);
        }

        public ReadOnlyCollection<AssemblyPerformanceInfo> Assemblies
        {
            get { return _assemblies; }
        }

        private static void TraceNewAssemblyPerformanceReportAll()
        {
            TraceNewAssemblyPerformanceReport(false);
        }

        private static void TraceNewAssemblyPerformanceReportSlow()
        {
            TraceNewAssemblyPerformanceReport(true);
        }

        private static void TraceNewAssemblyPerformanceReport(bool onlySlowAssemblies)
        {
            Static.Trace.TraceInformation(AssemblyPerformanceInfo.GetHeaderLine());
            var report = new AssemblyPerformanceReport();
            foreach (var assemblyPerfInfo in report.Assemblies)
            {
                // With onlySlowAssemblies set, entries rated FAST are skipped.
                if (!onlySlowAssemblies || assemblyPerfInfo.PerformanceRating != AssemblyPerformanceRating.FAST)
                {
                    // FAST rows go out as Information and others as Warning, which the color
                    // console listener shows in yellow.
                    Static.Trace.TraceEvent(assemblyPerfInfo.PerformanceRating == AssemblyPerformanceRating.FAST ? TraceEventType.Information : TraceEventType.Warning, 0, assemblyPerfInfo.ToString());
                }
            }
        }

        /// <summary>
        /// Calling this forces the static constructor to run, so both actions are registered before
        /// anything else touches the class.
        /// </summary>
        public static void RegisterTraceActions()
        {
            // empty to call static constructor
        }
    }
}
