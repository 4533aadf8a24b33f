/*
 * Extends the framework trace source with timing helpers and a list of named actions. Each
 * instance registers itself with TraceSourceRegistry when constructed. TracePerformance prefixes a
 * message with the current time and the milliseconds since a caller-held timestamp, then advances
 * that timestamp. The block tracer uses it to emit numbered BEG, INT and END lines for one block,
 * each showing the time since the previous line. AddAction appends entries to ActionInfos for a
 * host to list and run.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;

namespace Dorrinex.Diagnostics
{
    /// <summary>
    /// This trace source provides convenient methods that calculate performance automatically.
    /// </summary>
    public class TraceSource : System.Diagnostics.TraceSource
    {
        public TraceSource(string name) : base(name)
        {
            // Registering in the constructor means subscribers to TraceSourceAdded see every
            // instance, including the shared one in Static.
            TraceSourceRegistry.Add(this);
        }

        public TraceSource(string name, SourceLevels defaultLevel) : base(name, defaultLevel)
        {
            TraceSourceRegistry.Add(this);
        }

        /// <summary>
        /// Passes the message to the listeners as an Information event. Mono's System.dll is built
        /// without TRACE, so its own TraceInformation does nothing there.
        /// </summary>
        public new void TraceInformation(string message)
        {
            TraceEvent(TraceEventType.Information, 0, message);
        }

        public new void TraceInformation(string format, params object[] args)
        {
            TraceEvent(TraceEventType.Information, 0, format, args);
        }

        /// <summary>
        /// A BindingList raises change notifications, so a bound list sees each added action.
        /// </summary>
        private BindingList<ActionInfo> _actionInfos = new BindingList<ActionInfo>();

        public BindingList<ActionInfo> ActionInfos
        {
            get { return _actionInfos; }
            set { _actionInfos = value; }
        }

        public void TracePerformance(ref DateTime? lastTime, string trace, params object[] format)
        {
            TracePerformance(ref lastTime, false, "", trace, format);
        }

        public void TracePerformance(ref DateTime? lastTime, bool hide0ms, string perfCategory, string trace, params object[] format)
        {
            var now = DateTime.Now;

            // A null lastTime counts as now, so the first call reports 0 ms.
            var prevTime = lastTime ?? now;
            // Rounded to whole milliseconds, e.g. 49.6 ms prints as 50.
            var elapsedMs = Math.Round(now.Subtract(prevTime).TotalMilliseconds);

            string timeString;
            // Hiding replaces the number with spaces of the same width so the bar stays aligned.
            if (hide0ms && elapsedMs == 0)
                timeString = string.Format("PERF{0} {1:HH:mm:ss.ffff}            |", perfCategory, now);
            else
                timeString = string.Format("PERF{0} {1:HH:mm:ss.ffff} {2,8}ms |", perfCategory, now, elapsedMs);

            TraceInformation(timeString + trace, format);
            // Writing back through ref makes the next call measure from this line.
            lastTime = now;
        }

        public IBlockPerformanceTracer TraceBlockPerformance(string trace, params object[] format)
        {
            return new BlockPerformanceTracer(this, trace, format);
        }

        private class BlockPerformanceTracer : IBlockPerformanceTracer
        {
            /// <summary>
            /// Shared by all tracers so each block gets its own id, letting its BEG, INT and END
            /// lines be matched in interleaved output.
            /// </summary>
            private static int _perfCounter;

            private readonly TraceSource _traceSource;
            private readonly string _message;
            private readonly int _ownCounter;
            private DateTime? _time;

            public BlockPerformanceTracer(TraceSource traceSource, string trace, params object[] format)
            {
                // Post-increment gives the first tracer id 0.
                _ownCounter = _perfCounter++;
                _traceSource = traceSource;
                _message = string.Format(trace, format);
                // _time is still null here, so elapsed is 0 and hidden on the BEG line.
                _traceSource.TracePerformance(ref _time, true, string.Format(" BEG [{0}]", _ownCounter), "{0}", _message);
            }

            public void TraceIntermediateMessage(string trace, params object[] format)
            {
                var intMessage = string.Format(trace, format);
                // Shows the time since the previous BEG or INT, e.g. BEG at 10:00:00.0000 and INT
                // at 10:00:00.0500 prints 50ms.
                _traceSource.TracePerformance(ref _time, false, string.Format(" INT [{0}]", _ownCounter), "{0}: {1}", _message, intMessage);
            }

            public void Dispose()
            {
                // Meant for a using block: END shows the time since the last mark, e.g. INT at
                // .0500 and END at .1200 prints 70ms.
                _traceSource.TracePerformance(ref _time, false, string.Format(" END [{0}]", _ownCounter), "{0}", _message);
            }
        }

        public interface IBlockPerformanceTracer : IDisposable
        {
            void TraceIntermediateMessage(string trace, params object[] format);
        }

        public void AddAction(string category, string name, Action traceMethod)
        {
            _actionInfos.Add(new ActionInfo { Category = category, Action = traceMethod, Name = name });
        }
        /// <summary>
        /// The enum member name becomes the category, so ActionCategory.System matches the string
        /// "System" used elsewhere.
        /// </summary>
        public void AddAction(ActionCategory category, string name, Action traceMethod)
        {
            _actionInfos.Add(new ActionInfo { Category = category.ToString(), Action = traceMethod, Name = name });
        }
    }

    public class TraceSourceEventArgs : EventArgs
    {
        public TraceSourceEventArgs(System.Diagnostics.TraceSource traceSource)
        {
            TraceSource = traceSource;
        }

        public System.Diagnostics.TraceSource TraceSource { get; set; }
    }

    public enum ActionCategory
    {
        FrameworkTrace,
        ModelTrace,
        Action,
        Top,
        ProviderTrace,
        MiscTrace,
        System
    }
}
