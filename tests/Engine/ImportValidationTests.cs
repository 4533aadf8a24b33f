/*
 * Builds a private copy of a CSV source, its import configuration and the engine's data file in a
 * temporary folder, converts client 1 of the CSV into a .vdb5, imports that file into the engine
 * and then validates the .vdb5 against what the engine holds. Konvertieren, Importieren and
 * Pruefen run in that order on first use. Later steps rewrite the CSV or configuration and call
 * Konvertieren again without importing, so the validation compares the changed .vdb5 with the
 * unchanged engine data. The environment variable set in the constructor points the engine at the
 * copied file, and the thread culture is German for the whole test.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Common.App.Anl.ImportTool.Model;
using Common.Business.Anl.ImportTool;
using Common.Business.Anl.ImportTool.Configuration;
using Common.Business.Anl.ImportTool.Convert;
using DevExpress.XtraBars;
using DevExpress.XtraEditors.Repository;
using WeldeVia.Definitions.Anl;
using Xunit;

namespace Dorrinex.Tests.Engine
{
    /// <summary>
    /// Import of one client's .vdb5 into the engine and the validation against it through the import
    /// tool's Worker: the .vdb5 as the host's take-over page writes it (target client set,
    /// Worker.SaveConfigurationToVistaDb), ImportData as the "Import" button calls it,
    /// ValidateImport/GetBindValidationReport as the check does. The engine works on a copy of its seed
    /// data and is read back through its IAnlProject.
    /// </summary>
    public class ImportValidationTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own folder under the
        /// temp path and cannot see another test's files; Dispose deletes it with everything
        /// inside.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "anl-import-" + Guid.NewGuid().ToString("N"));
        private readonly XmlDocument _dataFields = new XmlDocument();
        /// <summary>
        /// Captured before the constructor switches the culture, so Dispose can put the thread back
        /// as it was.
        /// </summary>
        private readonly CultureInfo _culture = Thread.CurrentThread.CurrentCulture;

        public ImportValidationTests()
        {
            // The CSV and configuration templates sit in a data folder next to this source file,
            // found through the compile-time path; engine.xml and the data-field catalogue come
            // from the build output instead.
            var data = Path.Combine(Path.GetDirectoryName(SourceFile()), "data");
            Directory.CreateDirectory(Path.Combine(_dir, "csv"));
            Directory.CreateDirectory(Path.GetDirectoryName(Vdb));
            Directory.CreateDirectory(Path.GetDirectoryName(KonfigurationsDatei));
            File.Copy(Path.Combine(data, "csv", "anlagen.csv"), Path.Combine(_dir, "csv", "anlagen.csv"));
            // The configuration template carries the placeholder {QUELLE}, which is replaced with
            // the copied csv folder so the converter reads the temporary copy that the tests may
            // rewrite.
            File.WriteAllText(KonfigurationsDatei, File.ReadAllText(Path.Combine(data, "Konfiguration.xml")).Replace("{QUELLE}", Path.Combine(_dir, "csv")));
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "engine.xml"), Engine);
            // Points the engine at the copied file, so imports change only this test's copy;
            // Dispose clears the variable again.
            Environment.SetEnvironmentVariable("WELDEVIA_DATA", Engine);
            _dataFields.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "import", "anl", "ImportTool", "AnlDataFields.xml"));
            // Under de-DE an amount such as 12000,00 in the CSV reads as 12000; the culture holds
            // for the whole test and is restored in Dispose.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
        }

        public void Dispose()
        {
            Thread.CurrentThread.CurrentCulture = _culture;
            Environment.SetEnvironmentVariable("WELDEVIA_DATA", null);
            Directory.Delete(_dir, true);
        }

        /// <summary>
        /// The compiler fills path with this file's full source path at the call site, so test data
        /// is found relative to the source tree rather than the output folder.
        /// </summary>
        private static string SourceFile([CallerFilePath] string path = null) => path;

        /// <summary>
        /// The .vdb5 lies in a subfolder named 1; Importieren passes that folder to
        /// LoadCorrectConfiguration together with the client numbers 1 and 1.
        /// </summary>
        private string Vdb => Path.Combine(_dir, "1", "anlagen.vdb5");
        private string KonfigurationsDatei => Path.Combine(_dir, "ImportTool", "anlagen.xml");
        private string Engine => Path.Combine(_dir, "engine.xml");

        /// <summary>Konvertiert Mandant 1 der Quelle in die .vdb5.</summary>
        private void Konvertieren()
        {
            var doc = new XmlDocument();
            doc.Load(KonfigurationsDatei);
            var config = ImportConfigurationBase.LoadConfigurationFromDocument(doc, _dataFields, null, false);
            // The filter restricts conversion to client 1 of the source; every call rebuilds the
            // .vdb5 from the current CSV, which the validation tests use to make the file differ
            // from the engine data imported earlier.
            config.MandantenFilter.Add(new MandantenFilterItem(1, 1, null));
            // Fortschritt discards all progress calls.
            new VistaDBConverter(Vdb).Convert(config, new Fortschritt());
        }

        /// <summary>Die Übernahmeseite des Hosts (ON_OK): Konfiguration für Zielmandant 1 geladen, die .vdb5
        /// mit Worker.SaveConfigurationToVistaDb geschrieben; dann der Knopf "Import" über denselben Worker.
        /// ImportData läuft im eigenen Thread; gewartet wird, bis die Engine ihre Daten gespeichert hat.</summary>
        private void Importieren()
        {
            var worker = Worker.CreateNewWorkerInstance(_dataFields);
            // The configuration is loaded from _dir by file name and then stored in the .vdb5 by
            // SaveConfigurationToVistaDb, before ImportData runs on the same worker.
            Assert.True(worker.LoadCorrectConfiguration(_dir, "anlagen.xml", Path.GetDirectoryName(Vdb), 1, 1, ImportConfigurationBase.FremdsystemTyp.Kein, false));
            Assert.True(worker.SaveConfigurationToVistaDb(Vdb));
            using (var form = new Form())
            {
                // Reading Handle forces the window handle to be created, so the form passed to
                // ImportData has a live handle without ever being shown.
                _ = form.Handle;
                // The engine file's last write time before the import is the completion signal,
                // since ImportData returns while its work goes on in its own thread.
                var vorher = File.GetLastWriteTimeUtc(Engine);
                Assert.True(worker.ImportData(Vdb, new BarEditItem(), form, new RepositoryItemProgressBar()));
                // Polls at most 300 times at 100 ms, about 30 seconds; DoEvents pumps this
                // thread's messages meanwhile. If the time never changes the loop just ends and
                // the assertions that follow fail.
                for (int i = 0; i < 300 && File.GetLastWriteTimeUtc(Engine) == vorher; i++)
                {
                    Application.DoEvents();
                    Thread.Sleep(100);
                }
                // A further 300 ms pass after the timestamp first changes before the caller reads
                // the file.
                Thread.Sleep(300);
            }
        }

        /// <summary>Die Prüfung: ValidateImport für Zielmandant 1, Bericht der AfA-Variante 1.</summary>
        private BindValidationReport Pruefen()
        {
            var worker = Worker.CreateNewWorkerInstance(_dataFields);
            Assert.True(worker.LoadConfiguration(KonfigurationsDatei, false));
            // A fresh worker loads the configuration file, and target client 1 is set on it before
            // ValidateImport reads the .vdb5.
            worker.Configuration.ImportOptions.ZielMandant = 1;
            worker.ValidateImport(Vdb);
            return worker.GetBindValidationReport(1);
        }

        [Fact]
        public void ImportPutsTheClientsAssetsIntoTheEngineDataFile()
        {
            Konvertieren();
            Importieren();

            using (var engine = new WeldeViaHelper(1))
            {
                // The fiscal year beginning 1 January 2024 holds the imported assets; names are
                // sorted so the check does not depend on the engine's order.
                var wj = engine.GetAnlProject().FindWJ(new DateTime(2024, 1, 1));
                var anlagen = wj.WirtschaftsgutVerwaltung.Cast<IWirtschaftsgut>().ToList();
                Assert.Equal(new[] { "PKW", "Regal" }, anlagen.Select(wg => wg.GetBezeichnung()).OrderBy(b => b));
                // The four numbers select one asset in the engine's lookup; its acquisition cost
                // at the start of the year must equal the 30000 from the source.
                Assert.Equal(30000m, wj.WirtschaftsgutVerwaltung.FindWirtschaftsgut(420, 1, 0, 1).GetWert(AnlWert.AKHK_Beginn, wj));
            }
        }

        [Fact]
        public void ValidationReportsTheChangedValue()
        {
            Konvertieren();
            Importieren();

            // Gleich importierte Werte und Felder, die die Quelle leer lässt, ergeben keine Abweichung; je
            // Wirtschaftsgut steht jede Abweichung als Unterzeile.
            string bwEnde = _dataFields.SelectSingleNode("//DataField[DorrinexID='PER_BW_ENDE']/Caption").InnerText;
            var bericht = Pruefen();
            // Right after an import the .vdb5 and the engine agree: no diff lines, and 2 assets
            // counted on each side for 2024.
            Assert.Empty(bericht.GetDiffLines());
            var jahr = bericht.WjList.Single(wj => wj.Beginn == new DateTime(2024, 1, 1));
            Assert.Equal(2ul, jahr.AnzahlWgFremdsystem);
            Assert.Equal(2ul, jahr.AnzahlWgSoftware);

            var csv = Path.Combine(_dir, "csv", "anlagen.csv");
            // Changes one value in the CSV from 6000,00 to 5500,00, keeping the system-default
            // encoding; only the .vdb5 is rebuilt, the engine keeps 6000.
            File.WriteAllText(csv, File.ReadAllText(csv, System.Text.Encoding.Default).Replace("12000,00;6000,00", "12000,00;5500,00"), System.Text.Encoding.Default);
            Konvertieren();

            // Exactly one asset differs, with exactly one differing field: the external side shows
            // 5500 from the new CSV, the software side the imported 6000.
            var abweichung = Assert.Single(Assert.Single(Pruefen().GetDiffLines()).SubLines);
            Assert.Equal(bwEnde, abweichung.PruefFeld);
            Assert.Equal(5500m, System.Convert.ToDecimal(abweichung.ValueExtern));
            Assert.Equal(6000m, System.Convert.ToDecimal(abweichung.ValueSoftware));
        }

        /// <summary>Ein Wert mit Anzeigenamen im Datenfeld-Katalog (Zugangsart) steht unter ihm in der Abweichung.</summary>
        [Fact]
        public void ValidationShowsCodedValuesUnderTheirCatalogueNames()
        {
            var csv = Path.Combine(_dir, "csv", "anlagen.csv");
            var zeilen = File.ReadAllLines(csv);
            // Adds a coded-value column: the header gets the field name, each data row the
            // purchase code.
            File.WriteAllLines(csv, zeilen.Select((z, i) => z + (i == 0 ? ";WG_ZUGANGSART" : ";WG_ZUGANGSART_KAUF")));
            // The new column's index is the old header's column count: with 7 columns numbered 0
            // to 6, the appended one is index 7.
            File.WriteAllText(KonfigurationsDatei, File.ReadAllText(KonfigurationsDatei).Replace("</DataFields>",
                $"<DataField><DorrinexID>WG_ZUGANGSART</DorrinexID><Group>Wirtschaftsgut_Stammdaten</Group><AssignedColumnIndex>{zeilen[0].Split(';').Length}</AssignedColumnIndex></DataField></DataFields>"));
            Konvertieren();
            Importieren();
            // After the import, one row's code is changed to the gift code and only the .vdb5 is
            // rebuilt.
            File.WriteAllText(csv, File.ReadAllText(csv).Replace("6000,00;1;Huber KG;7;WG_ZUGANGSART_KAUF", "6000,00;1;Huber KG;7;WG_ZUGANGSART_SCHENKUNG"));
            Konvertieren();

            var abweichung = Assert.Single(Assert.Single(Pruefen().GetDiffLines()).SubLines);
            // Field and both values appear under their catalogue display names, not as the raw
            // codes.
            Assert.Equal(new[] { "Zugangsart", "Schenkung", "Kauf" }, new[] { abweichung.PruefFeld, abweichung.ValueExtern, abweichung.ValueSoftware });
        }

        [Fact]
        public void ValidationChecksTheAssetsOfAVariantNamedInItsOwnColumn()
        {
            var csv = Path.Combine(_dir, "csv", "anlagen.csv");
            var zeilen = File.ReadAllLines(csv);
            // Each row is marked with variant number 1 in a new column, mapped the same way as the
            // Zugangsart column above.
            File.WriteAllLines(csv, zeilen.Select((z, i) => z + (i == 0 ? ";AFAVAR_NUMMER" : ";1")));
            // Besides mapping the column, the configuration's ExterneID attribute is switched from
            // 0 to 1.
            File.WriteAllText(KonfigurationsDatei, File.ReadAllText(KonfigurationsDatei).Replace("ExterneID=\"0\"", "ExterneID=\"1\"").Replace("</DataFields>",
                $"<DataField><DorrinexID>AFAVAR_NUMMER</DorrinexID><Group>Wirtschaftsgut_Daten AfA-Variante</Group><AssignedColumnIndex>{zeilen[0].Split(';').Length}</AssignedColumnIndex></DataField></DataFields>"));
            Konvertieren();
            Importieren();

            // The report must hold a single fiscal year in which both assets are found on both
            // sides.
            var jahr = Pruefen().WjList.Single();
            Assert.Equal(2ul, jahr.AnzahlWgFremdsystem);
            Assert.Equal(2ul, jahr.AnzahlWgSoftware);
        }

        /// <summary>
        /// Progress sink for the converter that ignores every call.
        /// </summary>
        private class Fortschritt : IProgress
        {
            public void SetCaption(string caption) { }
            public void SetMax(int nMax) { }
            public void Counter() { }
            public void Hide() { }
        }
    }
}
