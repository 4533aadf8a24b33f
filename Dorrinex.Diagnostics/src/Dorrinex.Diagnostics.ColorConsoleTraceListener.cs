/*
 * Writes trace events to the console, tinting the text by event type and then restoring the prior
 * color. Warning is yellow, Error and Critical red, Start and Stop dark cyan. Other types keep the
 * current color.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Dorrinex.Diagnostics
{
    public class ColorConsoleTraceListener : ConsoleTraceListener
    {
        private readonly Dictionary<TraceEventType, ConsoleColor> eventColor = new Dictionary<TraceEventType, ConsoleColor>();

        public ColorConsoleTraceListener()
        {
            eventColor.Add(TraceEventType.Warning, ConsoleColor.Yellow);
            eventColor.Add(TraceEventType.Error, ConsoleColor.Red);
            eventColor.Add(TraceEventType.Critical, ConsoleColor.Red);
            eventColor.Add(TraceEventType.Start, ConsoleColor.DarkCyan);
            eventColor.Add(TraceEventType.Stop, ConsoleColor.DarkCyan);
        }

        public override void TraceEvent(TraceEventCache eventCache, string source, TraceEventType eventType, int id, string message)
        {
            // Passing the message as an argument to "{0}" keeps braces in it from being read as
            // format items, and sends all coloring through one overload.
            TraceEvent(eventCache, source, eventType, id, "{0}", message);
        }

        public override void TraceEvent(TraceEventCache eventCache, string source, TraceEventType eventType, int id, string format, params object[] args)
        {
            ConsoleColor prevColor = Console.ForegroundColor;
            Console.ForegroundColor = getEventColor(eventType, prevColor);
            base.TraceEvent(eventCache, source, eventType, id, format, args);
            // Restoring the saved color keeps later console output from inheriting the event
            // color.
            Console.ForegroundColor = prevColor;
        }

        private ConsoleColor getEventColor(TraceEventType eventType, ConsoleColor defaultColor)
        {
            // Types without an entry, such as Information, keep the color that was current before
            // the call.
            if (!eventColor.ContainsKey(eventType))
                return defaultColor;
            return eventColor[eventType];
        }
    }
}
