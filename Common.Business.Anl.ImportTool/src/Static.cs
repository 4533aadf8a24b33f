/*
 * Provides the assembly's trace source, named after the executing assembly, and helpers that
 * prefix trace messages with the calling method as Type::Method[line]. Each helper passes
 * skipFrames 2 to GetCurrentMethod, so frame 0 is GetCurrentMethod, frame 1 the helper and frame 2
 * its caller. NoInlining keeps those frames from being merged away.
 */
using System.Diagnostics;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Common.Business.Anl.ImportTool
{
    static class Static
    {
        internal static Dorrinex.Diagnostics.TraceSource Trace = new Dorrinex.Diagnostics.TraceSource(Assembly.GetExecutingAssembly().GetName().Name);

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void TraceMethodBegin([CallerLineNumber] int lineNumber = 0)
        {
            string currentMethod = GetCurrentMethod(skipFrames: 2, lineNumber);

            Trace.TraceInformation(currentMethod + "-Start", lineNumber);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void TraceMethodEnd(object ret, [CallerLineNumber] int lineNumber = 0)
        {
            string currentMethod = GetCurrentMethod(skipFrames: 2, lineNumber);

            // ret is formatted through string interpolation, so null shows as empty text.
            Trace.TraceInformation($"{currentMethod}-End return {ret}");
        }

        public static void TraceError(string error, [CallerLineNumber] int lineNumber = 0)
        {
            string currentMethod = GetCurrentMethod(skipFrames: 2, lineNumber);

            Trace.TraceInformation($@"ERROR: {currentMethod}: {error}");
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetCurrentMethod(int skipFrames = 1, [CallerLineNumber] int lineNumber = 0)
        {
            var st = new StackTrace();
            var sf = st.GetFrame(skipFrames);

            // lineNumber is the caller's line, captured by CallerLineNumber in the public helper
            // rather than read from the stack frame.
            return $"{sf.GetMethod().DeclaringType.Name}::{sf.GetMethod().Name}[{lineNumber}]";
        }
    }
}
