using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using Common.Business.Anl.ImportTool;
using Common.Business.Anl.ImportTool.Configuration;
using Common.Business.Anl.ImportTool.Convert;
using Common.Business.Anl.ImportTool.IndividualSoftwareHacks;
using Xunit;

namespace Dorrinex.Tests.ImportTool
{
    /// <summary>
    /// ProjektdatenImport.ErzeugePruefungsprotokoll as the host calls it: after an import, a changed
    /// value in the source data gives a difference, and the check writes its PDF reports beside the
    /// data folder, the difference line in the report of the variant.
    /// </summary>
    public class PruefungsprotokollTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "anl-pruef-" + Guid.NewGuid().ToString("N"));
        private readonly CultureInfo _culture = Thread.CurrentThread.CurrentCulture;

        public PruefungsprotokollTests()
        {
            var data = Path.Combine(Path.GetDirectoryName(SourceFile()), "..", "Engine", "data");
            var bin = AppDomain.CurrentDomain.BaseDirectory;
            Directory.CreateDirectory(Path.Combine(_dir, "csv"));
            Directory.CreateDirectory(Path.Combine(_dir, "bin", "ImportTool"));
            Directory.CreateDirectory(Path.Combine(_dir, "daten", "1"));
            File.Copy(Path.Combine(data, "csv", "anlagen.csv"), Csv);
            File.Copy(Path.Combine(bin, "import", "anl", "ImportTool", "AnlDataFields.xml"), Path.Combine(_dir, "bin", "ImportTool", "AnlDataFields.xml"));
            File.WriteAllText(Path.Combine(_dir, "bin", "ImportTool", "anlagen.xml"),
                File.ReadAllText(Path.Combine(data, "Konfiguration.xml")).Replace("{QUELLE}", Path.Combine(_dir, "csv")));
            File.Copy(Path.Combine(bin, "data", "engine.xml"), Path.Combine(_dir, "engine.xml"));
            Environment.SetEnvironmentVariable("WELDEVIA_DATA", Path.Combine(_dir, "engine.xml"));
            // The host's action log beside the data folder, read for the checklist.
            File.WriteAllText(Path.Combine(_dir, "daten", "AnlProt.csv"), "01.03.2025 10:00;01.03.2025 10:05;anwender;Übernahme Anlagen\r\n", Encoding.Default);
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            // The source-system instance is shared in the process, and for "Kein" CreateInstance keeps the one
            // an earlier test made (an Agenda one would look for dated subfolders): start as a new host does.
            typeof(IndividualSoftwareHacksBase).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }

        public void Dispose()
        {
            Thread.CurrentThread.CurrentCulture = _culture;
            Environment.SetEnvironmentVariable("WELDEVIA_DATA", null);
            Directory.Delete(_dir, true);
        }

        private static string SourceFile([CallerFilePath] string path = null) => path;

        private string Csv => Path.Combine(_dir, "csv", "anlagen.csv");

        private string Vdb => Path.Combine(_dir, "daten", "1", "anlagen.vdb5");

        /// <summary>Konvertiert Mandant 1 der Quelle in die .vdb5 des Datenordners.</summary>
        private VistaDBConverter Konvertieren()
        {
            var dataFields = new XmlDocument();
            dataFields.Load(Path.Combine(_dir, "bin", "ImportTool", "AnlDataFields.xml"));
            var doc = new XmlDocument();
            doc.Load(Path.Combine(_dir, "bin", "ImportTool", "anlagen.xml"));
            var config = ImportConfigurationBase.LoadConfigurationFromDocument(doc, dataFields, null, false);
            config.MandantenFilter.Add(new MandantenFilterItem(1, 1, null));
            config.ImportOptions.ZielMandant = 1;
            new VistaDBConverter(Vdb).Convert(config, new Fortschritt());
            var converter = new VistaDBConverter(Vdb);
            converter.ReadVistaDB(dataFields, new Fortschritt(), config);
            return converter;
        }

        [Fact]
        public void ChangedValueGivesDifferenceReportForTheVariant()
        {
            Konvertieren().ImportToSoftware(false, false, new Fortschritt());
            File.WriteAllText(Csv, File.ReadAllText(Csv, Encoding.Default).Replace("12000,00;6000,00", "12000,00;5500,00"), Encoding.Default);
            Konvertieren();

            var import = new Common.App.Anl.ImportTool.ProjektdatenImport.ProjektdatenImport();
            int retCode = 0;
            var run = Task.Run(() => retCode = import.ErzeugePruefungsprotokoll(Path.Combine(_dir, "bin"), Path.Combine(_dir, "daten", "1"), "anlagen.xml", "1", "1", "1"));
            // A failure ends in a message box that waits for a click.
            Assert.True(run.Wait(TimeSpan.FromMinutes(1)), "ErzeugePruefungsprotokoll hat nicht geendet");

            Assert.Equal(-1, retCode);
            var pdf = Path.Combine(_dir, "daten", "Übernahmeüberprüfung Mnd. 1 AfA 1 Anl.pdf");
            Assert.True(File.Exists(pdf));
            Assert.StartsWith("%PDF", Encoding.ASCII.GetString(File.ReadAllBytes(pdf), 0, 4));
            // the difference line: field, value of the source, value in the engine
            var texte = PdfTexte(pdf);
            int zeile = texte.IndexOf(_bwEnde);
            Assert.True(zeile >= 0, string.Join(" | ", texte));
            Assert.Equal(new[] { "5.500,00", "6.000,00" }, texte.Skip(zeile + 1).Take(2));
            Assert.True(File.Exists(Path.Combine(_dir, "daten", "Checkliste Mnd. 1 Anl.pdf")));
        }

        private string _bwEnde => Caption("PER_BW_ENDE");

        private string Caption(string id)
        {
            var dataFields = new XmlDocument();
            dataFields.Load(Path.Combine(_dir, "bin", "ImportTool", "AnlDataFields.xml"));
            return dataFields.SelectSingleNode($"//DataField[DorrinexID='{id}']/Caption").InnerText;
        }

        /// <summary>The texts the PDF shows: the strings of its deflated page contents (WinAnsi).</summary>
        internal static List<string> PdfTexte(string pdf)
        {
            var bytes = File.ReadAllBytes(pdf);
            var ansi = Encoding.GetEncoding(1252);
            string text = ansi.GetString(bytes);
            var texte = new List<string>();
            foreach (Match strom in Regex.Matches(text, "(?<!end)stream\r?\n"))
            {
                int start = strom.Index + strom.Length + 2, ende = text.IndexOf("endstream", start);
                try
                {
                    using (var inhalt = new StreamReader(new DeflateStream(new MemoryStream(bytes, start, ende - start), CompressionMode.Decompress), ansi))
                        texte.AddRange(Regex.Matches(inhalt.ReadToEnd(), @"\((.*?)\)\s*Tj").Cast<Match>().Select(t => t.Groups[1].Value));
                }
                catch (Exception e) when (e is IOException || e is InvalidDataException) { } // not deflated (XMP) or not a page
            }
            return texte;
        }

        private class Fortschritt : IProgress
        {
            public void SetCaption(string caption) { }
            public void SetMax(int nMax) { }
            public void Counter() { }
            public void Hide() { }
        }
    }
}
