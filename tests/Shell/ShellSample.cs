/*
 * Gives each test a private temporary folder with the shell's samples, copied from the source tree
 * without their .vdb5 files. The folder also holds the import configurations from the output
 * folder and a copy of engine.xml, which WELDEVIA_DATA points at. The thread runs under German
 * culture and the shell is registered. Helpers answer windows as they appear, read private fields,
 * locate the sample and engine paths, and find the open shell window. Dispose stops the timers,
 * clears the shell's kept views, disposes open forms, restores culture and variable, and deletes
 * the folder.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Xunit;

namespace Dorrinex.Tests.Shell
{
    /// <summary>
    /// The shell's samples (stubs/Shell/samples) in a folder of their own, reached as the README's links reach them:
    /// the configurations under import/anl/ImportTool, the engine stand-in on a copy of its data file, German culture.
    /// </summary>
    public abstract class ShellSample : IDisposable
    {
        /// <summary>
        /// The name holds a fresh GUID, so instances never share a folder.
        /// </summary>
        protected readonly string Dir = Path.Combine(Path.GetTempPath(), "anl-shell-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Captured before the constructor switches to de-DE, so Dispose can put it back.
        /// </summary>
        private readonly CultureInfo _culture = Thread.CurrentThread.CurrentCulture;

        protected ShellSample()
        {
            // SourceFile gets this file's path at compile time through CallerFilePath, so the
            // samples are found in the source tree, not beside the test binaries.
            string samples = Path.Combine(Path.GetDirectoryName(SourceFile()), "..", "..", "stubs", "Shell", "samples");
            string bin = AppDomain.CurrentDomain.BaseDirectory;
            // .vdb5 files are skipped, so any .vdb5 a test finds was written during that test.
            foreach (string file in Directory.GetFiles(samples, "*", SearchOption.AllDirectories).Where(f => !f.EndsWith(".vdb5")))
                Copy(file, Path.Combine(Dir, "samples", file.Substring(samples.Length + 1)));
            string import = Path.Combine(bin, "import");
            foreach (string file in Directory.GetFiles(import, "*", SearchOption.AllDirectories))
                Copy(file, Path.Combine(Dir, "import", file.Substring(import.Length + 1)));
            File.Copy(Path.Combine(bin, "data", "engine.xml"), Engine);
            Environment.SetEnvironmentVariable("WELDEVIA_DATA", Engine);
            // German culture matters for values such as "36000,00" in the CSV samples and the
            // typed "2,50".
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            Dorrinex.Shell.Shell.Register();
        }

        private readonly System.Collections.Generic.List<System.Windows.Forms.Timer> _timers = new System.Collections.Generic.List<System.Windows.Forms.Timer>();

        /// <summary>Runs the action once on each window that the program shows from now on, dialogs in the
        /// message loop of another dialog included.</summary>
        protected void BeiJedemFenster(Action<Form> action)
        {
            // Windows already open are marked as known. Because HashSet.Add returns false for a
            // known form, the action runs at most once per window.
            var bekannt = new System.Collections.Generic.HashSet<Form>(Application.OpenForms.Cast<Form>());
            // A Windows Forms timer ticks on this thread's message loop, and that includes the
            // loops of modal dialogs. This is how dialogs shown inside other dialogs are reached.
            var timer = new System.Windows.Forms.Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Visible && bekannt.Add(f)).ToList())
                    form.BeginInvoke((Action)(() => action(form)));
            };
            timer.Start();
            // The timers are kept so Dispose can stop them; otherwise they would keep ticking into
            // later tests.
            _timers.Add(timer);
        }

        /// <summary>
        /// Reads a private instance field by name. A wrong name makes GetField return null and the
        /// call throw, and a wrong T fails the cast.
        /// </summary>
        protected static T Feld<T>(object form, string name) =>
            (T)form.GetType().GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(form);

        public void Dispose()
        {
            _timers.ForEach(t => t.Dispose());
            // the objects the shell keeps between the links of one start
            ((System.Collections.IDictionary)typeof(Dorrinex.Shell.Shell).GetField("Views", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).GetValue(null)).Clear();
            foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                form.Dispose();
            Thread.CurrentThread.CurrentCulture = _culture;
            Environment.SetEnvironmentVariable("WELDEVIA_DATA", null);
            // Deletes recursively, removing the copied samples, the configurations and every file
            // the test wrote there.
            Directory.Delete(Dir, true);
        }

        private static string SourceFile([CallerFilePath] string path = null) => path;

        private static void Copy(string from, string to)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(to));
            File.Copy(from, to, true);
        }

        protected string BinImportAnlPath => Path.Combine(Dir, "import", "anl");

        protected XmlDocument DataFields()
        {
            var document = new XmlDocument();
            document.Load(Path.Combine(BinImportAnlPath, "ImportTool", "AnlDataFields.xml"));
            return document;
        }

        protected string Engine => Path.Combine(Dir, "engine.xml");

        protected string Sample(string name) => Path.Combine(Dir, "samples", name);

        /// <summary>The shell's window of the open view of type T.</summary>
        protected static Dorrinex.Shell.ShellWindow Window<T>() =>
            Application.OpenForms.OfType<Dorrinex.Shell.ShellWindow>().Single(w => w.View is T);
    }
}
