/*
 * Exposes one trace source for the assembly, named after the assembly.
 */
using System.Reflection;
using Dorrinex.Diagnostics;

namespace Dorrinex.App.Anl.FibuAnbindung
{
    static class Static
    {
        internal static TraceSource Trace = new TraceSource(Assembly.GetExecutingAssembly().GetName().Name);
    }
}
