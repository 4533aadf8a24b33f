using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Xml;
using System.Xml.Linq;
using Common.Business.Anl.ImportTool;
using Common.Business.Anl.ImportTool.Configuration;
using Common.Business.Anl.ImportTool.Convert;
using Common.Business.Anl.ImportTool.Validation;
using Xunit;

namespace Dorrinex.Tests.Engine
{
    /// <summary>
    /// Import of one client's .vdb5 into the engine and the validation against it, as the import
    /// tool's Worker (ImportData, ValidateImport) runs them. The engine works on a copy of its seed data.
    /// </summary>
    public class ImportValidationTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "anl-import-" + Guid.NewGuid().ToString("N"));
        private readonly XmlDocument _dataFields = new XmlDocument();
        private readonly CultureInfo _culture = Thread.CurrentThread.CurrentCulture;

        public ImportValidationTests()
        {
            var data = Path.Combine(Path.GetDirectoryName(SourceFile()), "data");
            Directory.CreateDirectory(Path.Combine(_dir, "csv"));
            File.Copy(Path.Combine(data, "csv", "anlagen.csv"), Path.Combine(_dir, "csv", "anlagen.csv"));
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "engine.xml"), Path.Combine(_dir, "engine.xml"));
            Environment.SetEnvironmentVariable("WELDEVIA_DATA", Path.Combine(_dir, "engine.xml"));
            _dataFields.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "import", "anl", "ImportTool", "AnlDataFields.xml"));
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
        }

        public void Dispose()
        {
            Thread.CurrentThread.CurrentCulture = _culture;
            Environment.SetEnvironmentVariable("WELDEVIA_DATA", null);
            Directory.Delete(_dir, true);
        }

        private static string SourceFile([CallerFilePath] string path = null) => path;

        private string Vdb => Path.Combine(_dir, "1", "anlagen.vdb5");

        /// <summary>Die Konfiguration für Mandant 1 der Quelle, Ziel Mandant 1 der Anlagenbuchhaltung.</summary>
        private ImportConfigurationBase Konfiguration()
        {
            var doc = new XmlDocument();
            doc.LoadXml(File.ReadAllText(Path.Combine(Path.GetDirectoryName(SourceFile()), "data", "Konfiguration.xml"))
                .Replace("{QUELLE}", Path.Combine(_dir, "csv")));
            var config = ImportConfigurationBase.LoadConfigurationFromDocument(doc, _dataFields, null, false);
            config.MandantenFilter.Add(new MandantenFilterItem(1, 1, null));
            config.ImportOptions.ZielMandant = 1;
            return config;
        }

        private void Konvertieren()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Vdb));
            new VistaDBConverter(Vdb).Convert(Konfiguration(), new Fortschritt());
        }

        private void Importieren()
        {
            var converter = new VistaDBConverter(Vdb);
            converter.ReadVistaDB(_dataFields, new Fortschritt(), Konfiguration());
            converter.ImportToSoftware(false, false, new Fortschritt());
        }

        /// <summary>Abweichungen im Jahr 2024, Variante 1.</summary>
        private ValidationLineBase[] Abweichungen(out ValidationWjInfo jahr)
        {
            var converter = new VistaDBConverter(Vdb);
            converter.ReadVistaDB(_dataFields, new Fortschritt(), Konfiguration());
            var report = new ValidationReport(1);
            report.Analyze(converter, new Fortschritt());
            jahr = report.GetValidationVariante(1).GetWjInfo(new DateTime(2024, 1, 1));
            return jahr.ExterneWg.Values.SelectMany(n => n.Values).SelectMany(z => z.Values).SelectMany(wg => wg.DiffLines).ToArray();
        }

        [Fact]
        public void ImportPutsTheClientsAssetsIntoTheEngineDataFile()
        {
            Konvertieren();
            Importieren();

            var saetze = XDocument.Load(Path.Combine(_dir, "engine.xml")).Root.Elements("Satz").ToList();
            string Wert(XElement satz, string name) => satz.Elements("W").FirstOrDefault(w => (string)w.Attribute("k") == name)?.Value;
            var anlagen = saetze.Where(s => (string)s.Attribute("Art") == "Wg").ToList();
            Assert.Equal(new[] { "PKW", "Regal" }, anlagen.Select(s => Wert(s, "Bezeichnung")).OrderBy(b => b));
            Assert.All(anlagen, s => Assert.Equal("1", (string)s.Attribute("Mandant")));
            var pkw = anlagen.Single(s => Wert(s, "Bezeichnung") == "PKW");
            var variante = saetze.Single(s => (string)s.Attribute("Art") == "WgVar" && (string)s.Attribute("Eltern") == (string)pkw.Attribute("Id"));
            Assert.Contains(variante.Elements("W"), w => ((string)w.Attribute("k")).EndsWith("@2024-01-01") && w.Value == "30000");
        }

        [Fact]
        public void ValidationReportsOnlyTheChangedValue()
        {
            Konvertieren();
            Importieren();

            Assert.Empty(Abweichungen(out var jahr).Select(d => $"{d.GetPruefFeld()}: {d.GetValueExtern()} / {d.GetValueSoftware()}"));
            Assert.Equal(2ul, jahr.AnzahlWgFremdsystem);
            Assert.Equal(2ul, jahr.AnzahlWgSoftware);

            var csv = Path.Combine(_dir, "csv", "anlagen.csv");
            File.WriteAllText(csv, File.ReadAllText(csv, System.Text.Encoding.Default).Replace("12000,00;6000,00", "12000,00;5500,00"), System.Text.Encoding.Default);
            Konvertieren();

            var abweichung = Assert.Single(Abweichungen(out _));
            Assert.Equal(_dataFields.SelectSingleNode("//DataField[DorrinexID='PER_BW_ENDE']/Caption").InnerText, abweichung.GetPruefFeld());
            Assert.Equal(5500m, System.Convert.ToDecimal(abweichung.GetValueExtern()));
            Assert.Equal(6000m, System.Convert.ToDecimal(abweichung.GetValueSoftware()));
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
