/*
 * Shows trace output in a read-only text box. It attaches a listener to every registered trace
 * source and to each source registered later. Attaching sets the source's level to All, so from
 * then on every event of those sources is traced. Lines from other threads are passed to the UI
 * thread before they are appended.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using Dorrinex.Diagnostics;

namespace Dorrinex.ModelSystem.Windows.Diagnostics
{
    /// <summary>
    /// Zeigt die Ausgabe aller registrierten Trace-Quellen (TraceSourceRegistry), auch der später angelegten.
    /// </summary>
    public class DebugConsole : UserControl
    {
        private readonly TextBox _output = new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, WordWrap = false, Dock = DockStyle.Fill };

        public DebugConsole()
        {
            Controls.Add(_output);
            foreach (var source in TraceSourceRegistry.TraceSources)
                Attach(source);
            TraceSourceRegistry.TraceSourceAdded += (s, e) => Attach(e.TraceSource);
        }

        private void Attach(System.Diagnostics.TraceSource source)
        {
            source.Switch.Level = SourceLevels.All;
            source.Listeners.Add(new ConsoleListener(this));
        }

        private void Append(string line)
        {
            if (IsDisposed) return;
            // BeginInvoke queues the line and returns at once, so the tracing thread does not wait
            // for the UI. The queued call then runs the else branch on the UI thread.
            if (InvokeRequired && IsHandleCreated)
                BeginInvoke((Action<string>)Append, line);
            else
                _output.AppendText(line + Environment.NewLine);
        }

        private class ConsoleListener : TraceListener
        {
            private readonly DebugConsole _console;
            public ConsoleListener(DebugConsole console) { _console = console; }
            /// <summary>
            /// Only TraceEvent output reaches the console; text sent through Write or WriteLine
            /// alone is dropped.
            /// </summary>
            public override void Write(string message) { }
            public override void WriteLine(string message) { }

            public override void TraceEvent(TraceEventCache eventCache, string source, TraceEventType eventType, int id, string message)
            {
                // Gives lines such as "14:03:07.125 Static Information: text", stamped with the
                // local time of the call.
                _console.Append($"{DateTime.Now:HH:mm:ss.fff} {source} {eventType}: {message}");
            }

            public override void TraceEvent(TraceEventCache eventCache, string source, TraceEventType eventType, int id, string format, params object[] args)
            {
                // With null args the format is shown as it is, so braces in it are not parsed.
                TraceEvent(eventCache, source, eventType, id, args == null ? format : string.Format(format, args));
            }
        }
    }
}
