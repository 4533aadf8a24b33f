/*
 * Scripts the project data import through links on one shell object, as a host would: SetParam,
 * SetImportParams, ImportToSoftware, StarteVorschau, ErzeugePruefungsprotokoll and
 * CreateStammDataSet. The constructor runs the take-over page's OK before each test, so every test
 * starts from a .vdb5 written for the sample. Links captures what the shell prints to the console.
 * Tests check that text, engine.xml, the values read back for client 60, the named objects of the
 * application or the files written.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Common.App.Anl.ImportTool.ProjektdatenImport;
using Dorrinex.Framework.Base;
using WeldeVia.Definitions.Anl;
using Xunit;

namespace Dorrinex.Tests.Shell
{
    /// <summary>
    /// ProjektdatenImport as the host scripts it through links on one object, after the HMD take-over page: the HMD
    /// sample of client 1 into engine client 60.
    /// </summary>
    public class ProjektdatenImportTests : ShellSample
    {
        /// <summary>
        /// Every call is this object path followed by "#method?query".
        /// </summary>
        private const string Uri = "dorrinex-net://Common/ApplicationComponents/Anl/ImportTool/ProjektdatenImport/ProjektdatenImport";

        private string Daten => Sample(Path.Combine("hmdpro", "1"));

        /// <summary>
        /// Shared query for ImportToSoftware and CreateStammDataSet: target client 60, source
        /// client 1, external system type 3, with the same data folder and configuration file the
        /// constructor uses.
        /// </summary>
        private string Parameter => "binImportAnlPath=" + BinImportAnlPath + "&externalDataPath=" + Daten + "&configurationFile=hmdpro.xml&zielMandantNummer=60&quellMandantNummer=1&fremdsystemTyp=3";

        /// <summary>The host's take-over page first: its OK writes the fiscal years to transfer into the .vdb5.</summary>
        public ProjektdatenImportTests()
        {
            // xUnit makes a new instance for each test, so this runs before every test, after the
            // base constructor has copied the samples.
            Assert.True(Dorrinex.Shell.Shell.HandleLink("dorrinex-net://Common/ApplicationComponents/Anl/ImportTool/HmdPro/UebernahmeDefinitionPage#Initialize?binImportAnlPath="
                + BinImportAnlPath + "&externalDataPath=" + Daten + "&configurationFile=hmdpro.xml&externeMandantenNummer=1&zielMandantenNr=60&wirtschaftsjahreAusFibu=1"));
            // Window<T> throws unless exactly one shell window shows a page of that type.
            Window<Common.App.Anl.ImportTool.ImportConfiguration.UebernahmeDefinitionPageBase>().OkButton.PerformClick();
        }

        /// <summary>Runs the links and returns what the shell printed.</summary>
        private static string Links(params string[] links)
        {
            // Console output is redirected because the shell reports results such as "SetParam =
            // 0" or "dataSetGuid = ..." by printing them.
            var ausgabe = new StringWriter();
            var vorher = Console.Out;
            Console.SetOut(ausgabe);
            try
            {
                // Each link is its own failure message, so a failing assert names the link that
                // returned false.
                foreach (string link in links)
                    Assert.True(Dorrinex.Shell.Shell.HandleLink(link), link);
            }
            finally
            {
                // Restored in finally, so a failed assert does not leave later tests writing into
                // this StringWriter.
                Console.SetOut(vorher);
            }
            return ausgabe.ToString();
        }

        [Fact]
        public void ImportToSoftwareImportsAndReturnsTheProtocol()
        {
            // The calls run in order: SetParam turns Festschreiben off, then SetImportParams
            // imports only new assets and new master data with no carry-forward, then
            // ImportToSoftware runs.
            string ausgabe = Links(Uri + "#SetParam?paramName=Festschreiben&value=False", Uri + "#SetImportParams?nurNeueWgImportieren=1&nurNeueStammdatenImportieren=1&wjDatenVortragen=0",
                Uri + "#ImportToSoftware?" + Parameter);

            Assert.Contains("SetParam = 0", ausgabe);
            Assert.Contains("2 Wirtschaftsgüter angelegt", ausgabe);
            // Counts the Satz records of Art "Wg" for Mandant "60" straight from engine.xml; two
            // matches the "2 Wirtschaftsgüter angelegt" line.
            Assert.Equal(2, XDocument.Load(Engine).Root.Elements("Satz").Count(s => (string)s.Attribute("Art") == "Wg" && (string)s.Attribute("Mandant") == "60"));
        }

        /// <summary>One .vdb5 with two fiscal years (HMD): each year of the asset gets its own period values.</summary>
        [Fact]
        public void ImportToSoftwareImportsEachFiscalYearOfTheVdb()
        {
            var csv = Path.Combine(Daten, "anlagen.csv");
            var zeilen = File.ReadAllLines(csv).ToList();
            // Inserted at index 1, right after the header line. It adds a 2023 row for asset
            // 420/6001 with cost 36000,00, opening value 24000,00 and closing value 18000,00,
            // which the loop below expects for 2023.
            zeilen.Insert(1, "1;2;01.01.2023;31.12.2023;420;6001;Transporter;01.03.2021;36000,00;0,00;24000,00;18000,00;1;Brenner Metallbau GmbH;7");
            File.WriteAllLines(csv, zeilen);
            // The page is opened again because the constructor's .vdb5 was written before the 2023
            // row existed.
            Assert.True(Dorrinex.Shell.Shell.HandleLink("dorrinex-net://Common/ApplicationComponents/Anl/ImportTool/HmdPro/UebernahmeDefinitionPage#Initialize?binImportAnlPath="
                + BinImportAnlPath + "&externalDataPath=" + Daten + "&configurationFile=hmdpro.xml&externeMandantenNummer=1&zielMandantenNr=60&wirtschaftsjahreAusFibu=1"));
            var seite = Window<Common.App.Anl.ImportTool.ImportConfiguration.UebernahmeDefinitionPageBase>();
            // "Quelldaten analysieren": the page reads the source again instead of the .vdb5 of the first OK
            ((DevExpress.XtraEditors.SimpleButton)typeof(Common.App.Anl.ImportTool.ImportConfiguration.UebernahmeDefinitionPageBase)
                .GetField("btnRefreshSourceData", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(seite.View)).PerformClick();
            // This OK writes a .vdb5 that covers both fiscal years.
            seite.OkButton.PerformClick();

            Links(Uri + "#ImportToSoftware?" + Parameter);

            // Opens the engine for client 60 in a using block, so it is disposed after the checks.
            using (var engine = new Common.Business.Anl.ImportTool.WeldeViaHelper(60))
            {
                var projekt = engine.GetAnlProject();
                // For each year the asset must show the same cost, 36000, with opening and closing
                // values 24000→18000 in 2023 and 18000→12000 in 2024. The 2023 closing value
                // equals the 2024 opening value.
                foreach (var (jahr, beginn, ende) in new[] { (2023, 24000m, 18000m), (2024, 18000m, 12000m) })
                {
                    var wj = projekt.FindWJ(new DateTime(jahr, 1, 1));
                    var transporter = wj.WirtschaftsgutVerwaltung.FindWirtschaftsgut(420, 6001, 0, 1);
                    Assert.Equal(new[] { 36000m, beginn, ende }, new[] { AnlWert.AKHK_Beginn, AnlWert.BW_WJ, AnlWert.EndBuchwert }.Select(w => transporter.GetWert(w, wj)));
                }
            }
        }

        /// <summary>Agenda (one folder per fiscal year): the import after the preview converts each folder, so each year
        /// gets its own values.</summary>
        [Fact]
        public void ImportToSoftwareAfterThePreviewImportsEachFolder()
        {
            // This sample keeps one subfolder per fiscal year and uses external system type 7; the
            // page's OK writes a .vdb5 into each.
            Assert.True(Dorrinex.Shell.Shell.HandleLink("dorrinex-net://Common/ApplicationComponents/Anl/ImportTool/Agenda/UebernahmeDefinitionPage#Initialize?binImportAnlPath="
                + BinImportAnlPath + "&externalDataPath=" + Sample("agenda") + "&configurationFile=agenda.xml&externeMandantenNummer=1&zielMandantNr=60&wirtschaftsjahreAusFibu=1&fremdsystemTyp=7"));
            Window<Common.App.Anl.ImportTool.ImportConfiguration.UebernahmeDefinitionPageBase>().OkButton.PerformClick();

            // The preview runs before the import in the same Links call; the test checks that this
            // order still imports every year folder.
            Links(Uri + "#StarteVorschau?configFilePath=" + BinImportAnlPath + "\\ImportTool\\agenda.xml&importPath=" + Sample("agenda") + "&zielMandant=60&quellMandant=1&fremdSystemTyp=7",
                Uri + "#ImportToSoftware?binImportAnlPath=" + BinImportAnlPath + "&externalDataPath=" + Sample("agenda") + "&configurationFile=agenda.xml&zielMandantNummer=60&quellMandantNummer=1&fremdsystemTyp=7");

            using (var engine = new Common.Business.Anl.ImportTool.WeldeViaHelper(60))
            {
                var projekt = engine.GetAnlProject();
                foreach (var (jahr, beginn, ende) in new[] { (2023, 24000m, 18000m), (2024, 18000m, 12000m) })
                {
                    var wj = projekt.FindWJ(new DateTime(jahr, 1, 1));
                    var lieferwagen = wj.WirtschaftsgutVerwaltung.FindWirtschaftsgut(420, 6201, 0, 1);
                    // Asset 420/6201 must show the same opening and closing values per year as the
                    // transporter in the test above.
                    Assert.Equal(new[] { beginn, ende }, new[] { AnlWert.BW_WJ, AnlWert.EndBuchwert }.Select(w => lieferwagen.GetWert(w, wj)));
                }
            }
        }

        /// <summary>Right after the import the check finds the engine as the source has it: return code 0, no
        /// difference report, only the check list.</summary>
        [Fact]
        public void ErzeugePruefungsprotokollFindsNoDifferencesRightAfterTheImport()
        {
            // Imports first, so the check compares the engine with data it has just received from
            // the same source.
            Links(Uri + "#ImportToSoftware?" + Parameter);

            string ausgabe = Links(Uri + "#ErzeugePruefungsprotokoll?binImportAnlPath=" + BinImportAnlPath + "&externalDataPath=" + Daten
                + "&configurationFile=hmdpro.xml&zielmandant=60&quellMandant=1&fremdSystemTyp=3");

            Assert.Contains("ErzeugePruefungsprotokoll = 0", ausgabe);
            // Searches only the top of the sample folder, not the client-1 subfolder. The check
            // list must be the only PDF there, so no difference report was written.
            Assert.Equal(new[] { "Checkliste Mnd. 1 Anl.pdf" }, Directory.GetFiles(Sample("hmdpro"), "*.pdf").Select(Path.GetFileName));
        }

        [Fact]
        public void CreateStammDataSetHandsTheDataSetToTheApplication()
        {
            string ausgabe = Links(Uri + "#CreateStammDataSet?" + Parameter);

            // Takes the text after "dataSetGuid = "; without that marker the indexer [1] throws.
            // Trim drops the line break the shell printed after it.
            var guid = Guid.Parse(ausgabe.Split(new[] { "dataSetGuid = " }, StringSplitOptions.None)[1].Trim());
            var dataSet = Assert.IsType<ProjektdatenImportDataSet>(ApplicationFactory.Application.GetNamedObject(guid));
            // Column 0 of each fiscal-year row is read as a DateTime, and one of them must fall in
            // 2024.
            Assert.Contains(2024, dataSet.Wirtschaftsjahre.Rows.Cast<System.Data.DataRow>().Select(r => ((DateTime)r[0]).Year));
            Assert.Equal(1, dataSet.AfAVarianten.Count);
        }

        [Fact]
        public void StarteVorschauShowsTheDifferencesAndPrintsThem()
        {
            Links(Uri + "#ImportToSoftware?" + Parameter);
            // After the import, the source's closing value 12000,00 becomes 11000,00, so source
            // and engine now differ by 1000. Replace changes every occurrence of that text in the
            // file.
            File.WriteAllText(Path.Combine(Daten, "anlagen.csv"), File.ReadAllText(Path.Combine(Daten, "anlagen.csv")).Replace("18000,00;12000,00", "18000,00;11000,00"));
            // Keeps only the check program's form open and closes every other window that appears.
            BeiJedemFenster(form => { if (!(form is PruefProgrammForm)) form.Close(); });

            Links(Uri + "#StarteVorschau?configFilePath=" + BinImportAnlPath + "\\ImportTool\\hmdpro.xml&importPath=" + Daten + "&zielMandant=60&quellMandant=1&fremdSystemTyp=3");

            // Single fails unless the preview left exactly one check program form open.
            var pruef = Application.OpenForms.OfType<PruefProgrammForm>().Single();
            var seiten = Feld<PruefProgrammPages>(pruef, "pruefProgrammPages");
            Assert.True(Feld<DevExpress.XtraTab.XtraTabPage>(seiten, "tabPageDifferenzen").PageVisible);
            string listen = Path.Combine(Dorrinex.Configuration.ConfigValues.GetConfigValue(Dorrinex.Configuration.KnownConfigElement.ListenDir), "Listen", Environment.UserName, "PrintContainer");
            // Takes a snapshot of the container folder first; the print must then add exactly one
            // file that was not there before.
            var vorher = Directory.Exists(listen) ? Directory.GetFiles(listen) : new string[0];
            Feld<DevExpress.XtraEditors.SimpleButton>(pruef, "btnPrint").PerformClick();
            Assert.Single(Directory.GetFiles(listen).Except(vorher));
        }
    }
}
