/*
 * Holds one shared trace source named after the executing assembly.
 */
using System.Reflection;

namespace Dorrinex.Diagnostics
{
    static class Static
    {
        internal static TraceSource Trace = new TraceSource(Assembly.GetExecutingAssembly().GetName().Name);
    }
}
