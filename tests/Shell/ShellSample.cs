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
        protected readonly string Dir = Path.Combine(Path.GetTempPath(), "anl-shell-" + Guid.NewGuid().ToString("N"));
        private readonly CultureInfo _culture = Thread.CurrentThread.CurrentCulture;

        protected ShellSample()
        {
            string samples = Path.Combine(Path.GetDirectoryName(SourceFile()), "..", "..", "stubs", "Shell", "samples");
            string bin = AppDomain.CurrentDomain.BaseDirectory;
            foreach (string file in Directory.GetFiles(samples, "*", SearchOption.AllDirectories).Where(f => !f.EndsWith(".vdb5")))
                Copy(file, Path.Combine(Dir, "samples", file.Substring(samples.Length + 1)));
            foreach (string file in Directory.GetFiles(Path.Combine(bin, "import", "anl", "ImportTool")).Concat(Directory.GetFiles(Path.Combine(samples, "ImportTool"))))
                Copy(file, Path.Combine(BinImportAnlPath, "ImportTool", Path.GetFileName(file)));
            File.Copy(Path.Combine(bin, "data", "engine.xml"), Engine);
            Environment.SetEnvironmentVariable("WELDEVIA_DATA", Engine);
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            Dorrinex.Shell.Shell.Register();
        }

        public void Dispose()
        {
            foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                form.Dispose();
            Thread.CurrentThread.CurrentCulture = _culture;
            Environment.SetEnvironmentVariable("WELDEVIA_DATA", null);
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
