/*
 * Holds one trace source shared across the assembly, named after the executing assembly.
 */
using Dorrinex.Diagnostics;
using System.Reflection;

namespace Dorrinex.JobIntegration {
    internal static class Static {
        internal static TraceSource Trace = new TraceSource(Assembly.GetExecutingAssembly().GetName().Name);
    }
}
