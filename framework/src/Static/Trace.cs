/*
 * Sends informational messages to one shared trace source, created once when the class is first
 * used.
 */
namespace Static
{
    /// <summary>
    /// Gemeinsame Ablaufverfolgung der ELSTER-Geschäftsteile (Quelle "Static").
    /// </summary>
    public static class Trace
    {
        private static readonly Dorrinex.Diagnostics.TraceSource Source = new Dorrinex.Diagnostics.TraceSource("Static");

        public static void TraceInformation(string format, params object[] args)
        {
            Source.TraceInformation(format, args);
        }
    }
}
