/*
 * Starts the import tool's Windows Forms UI: it optionally opens a debug console window, then
 * finds the field-definition XML beside the entry assembly and runs MainForm with it. If that XML
 * is absent, it logs an error and uses a fixed absolute path instead. Static supplies the shared
 * trace source for these messages.
 */
using System;
using System.Windows.Forms;
using System.Reflection;
using System.Diagnostics;
using System.IO;
using Common.App.Anl.ImportTool;
using Dorrinex.ModelSystem.Windows.Diagnostics;

namespace Common.App.Anl.ImportToolExe
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            // Both calls must come before any window is created; SetCompatibleTextRenderingDefault
            // throws once a window exists.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // The first element is the executable path, and the match below is exact and
            // case-sensitive.
            foreach (string arg in Environment.GetCommandLineArgs())
            {
                if (arg.Equals("-DebugConsole"))
                {
                    var console = new DebugConsole();
                    console.Dock=DockStyle.Fill;
                    var frm = new Form();
                    frm.Controls.Add(console);
                    frm.Text = "DebugConsole";
                    frm.WindowState=FormWindowState.Maximized;
                    frm.ShowIcon=false;
                    // Show is non-modal, so the console stays open beside MainForm under
                    // Application.Run's message loop.
                    frm.Show();
                    // Stops after the first match, so a repeated flag opens only one console.
                    break;
                }
            }

            FileInfo module = new FileInfo(Assembly.GetEntryAssembly().Location);
            Static.Trace.TraceInformation($"Getting Fileinfo: {Assembly.GetEntryAssembly().Location}");
            // When there is no directory, no form is run and Main returns.
            if (module.Directory != null)
            {
                Static.Trace.TraceInformation($"Recieved Fileinfo: {module.Directory.FullName}");
                // For an executable in C:\Tools this gives
                // C:\Tools\import\anl\ImportTool\AnlDataFields.xml.
                string xmlPath = $"{module.Directory}\\import\\anl\\ImportTool\\AnlDataFields.xml";
                MainForm form;
                if (File.Exists(xmlPath))
                {
                    form = new MainForm(xmlPath);
                }
                else
                {
                    Static.Trace.TraceEvent(TraceEventType.Error, 0, $"{xmlPath} not found");
                    form = new MainForm(@"d:\c\bin\import\anl\ImportTool\AnlDataFields.xml");
                }
                Application.Run(form);
            }
        }
    }

    class Static
    {
        /// <summary>
        /// The trace source is named after the executing assembly.
        /// </summary>
        internal static Dorrinex.Diagnostics.TraceSource Trace = new Dorrinex.Diagnostics.TraceSource(System.Reflection.Assembly.GetExecutingAssembly().GetName().Name);
    }
}
