/*
 * Collects every trace source passed to Add and raises an event for each addition so listeners can
 * attach to new sources.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Dorrinex.Diagnostics
{
    public static class TraceSourceRegistry
    {
        public static event EventHandler<TraceSourceEventArgs> TraceSourceAdded;

        private static List<TraceSource> _traceSources = new List<TraceSource>();

        public static List<TraceSource> TraceSources
        {
            get { return _traceSources; }
            // Replacing the list means later Add calls go to the new list.
            set { _traceSources = value; }
        }

        public static void Add(TraceSource traceSource)
        {
            TraceSources.Add(traceSource);
            // The null check lets Add work with no subscribers; the sender is null because the
            // class is static.
            if (TraceSourceAdded != null)
                TraceSourceAdded(null, new TraceSourceEventArgs(traceSource));
        }
    }
}
