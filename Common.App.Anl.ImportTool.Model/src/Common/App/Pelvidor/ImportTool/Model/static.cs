/*
 * Holds one shared trace source, named after the executing assembly, for diagnostic output.
 */
using System.Reflection;

namespace Common.App.Pelvidor.ImportTool.Model
{
    using Dorrinex.Diagnostics;

    internal class Static
    {
        public Static()
        {
        }


        internal static TraceSource Trace = new TraceSource(Assembly.GetExecutingAssembly().GetName().Name);



    }
}
