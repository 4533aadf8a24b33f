/*
 * Opens the take-over definition pages through their #Initialize links and clicks the host's OK.
 * VistaDBConverter then reads back the configuration stored in each .vdb5, using the field
 * definitions from DataFields. The tests cover a single-folder sample, the options dialog with a
 * reminder value typed in, samples with one subfolder per fiscal year, and a subfolder whose name
 * is too short to be a date.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Common.App.Anl.ImportTool.ImportConfiguration;
using Common.Business.Anl.ImportTool.Convert;
using Xunit;

namespace Dorrinex.Tests.Shell
{
    /// <summary>
    /// The take-over pages as the shell opens them from a link: #Initialize lists the fiscal years of the target
    /// client's ledger, the host's OK writes the configuration into the .vdb5 beside the external data.
    /// </summary>
    public class UebernahmeSeitenTests : ShellSample
    {
        [Fact]
        public void HmdProOkWritesTheFiscalYearsToTransfer()
        {
            Assert.True(Dorrinex.Shell.Shell.HandleLink("dorrinex-net://Common/ApplicationComponents/Anl/ImportTool/HmdPro/UebernahmeDefinitionPage#Initialize?binImportAnlPath="
                + BinImportAnlPath + "&externalDataPath=" + Sample(Path.Combine("hmdpro", "1")) + "&configurationFile=hmdpro.xml&externeMandantenNummer=1&zielMandantenNr=60&wirtschaftsjahreAusFibu=1"));

            Window<Common.App.Anl.ImportTool.ImportConfiguration.UebernahmeDefinitionPageBase>().OkButton.PerformClick();

            var vdb = Path.Combine(Sample(Path.Combine("hmdpro", "1")), "hmdpro.vdb5");
            var config = new VistaDBConverter(vdb).ReadConfigurationFromDb(DataFields(), null, true);
            // Only 2024 may carry TransferWj = true among the fiscal years stored in the .vdb5.
            Assert.Equal(new[] { 2024 }, config.ImportOptions.Wirtschaftsjahre.Where(w => w.TransferWj == true).Select(w => w.Von.Year));
            // After OK, no shell window may stay open.
            Assert.Empty(System.Windows.Forms.Application.OpenForms.OfType<Dorrinex.Shell.ShellWindow>());
        }

        /// <summary>Agenda: "Optionen ..." with a reminder value typed as a user types it ("2,50"), taken over into the
        /// take-over; OK writes it into the variants of each year's .vdb5.</summary>
        [Fact]
        public void AgendaOkSavesTheVariantsAsTheOptionsSetThem()
        {
            // The options file in the check directory is deleted before and after the test, so
            // options saved by another run cannot fill the dialog. File.Delete does not throw when
            // the file is missing.
            string globaleOptionen = Path.Combine(Dorrinex.Configuration.ConfigValues.GetConfigValue(Dorrinex.Configuration.KnownConfigElement.DorrinexPruefverzeichnis), "anl", "agenda.xml");
            File.Delete(globaleOptionen);
            Assert.True(Dorrinex.Shell.Shell.HandleLink("dorrinex-net://Common/ApplicationComponents/Anl/ImportTool/Agenda/UebernahmeDefinitionPage#Initialize?binImportAnlPath="
                + BinImportAnlPath + "&externalDataPath=" + Sample("agenda") + "&configurationFile=agenda.xml&externeMandantenNummer=1&zielMandantNr=60&wirtschaftsjahreAusFibu=1&fremdsystemTyp=7"));
            var seite = Window<UebernahmeDefinitionPageBase>();
            Exception fehler = null;
            BeiJedemFenster(form =>
            {
                if (form is Common.App.Anl.ImportTool.ImportConfiguration.TorderelGDPdU.OptionsDialog optionen)
                {
                    // The editor's inner TextBox gets the keystrokes; Single fails if the editor
                    // holds more than one.
                    var feld = Feld<DevExpress.XtraEditors.TextEdit>(optionen, "txtErinnerungswert").Controls.OfType<System.Windows.Forms.TextBox>().Single();
                    feld.Focus();
                    feld.SelectAll();
                    try
                    {
                        // Typing one character at a time passes the editor each intermediate text:
                        // "2", "2,", "2,5", then "2,50". An exception is stored rather than
                        // thrown, because inside the BeginInvoke callback it would not reach the
                        // test; the assert after the clicks checks it instead.
                        foreach (char zeichen in "2,50")
                            feld.SelectedText = zeichen.ToString();
                    }
                    catch (Exception e)
                    {
                        fehler = e;
                    }
                    Feld<DevExpress.XtraEditors.SimpleButton>(optionen, "btnOk").PerformClick();
                }
                else if (form.GetType().Name == "MessageBoxForm")
                    form.DialogResult = System.Windows.Forms.DialogResult.Yes;
            });

            try
            {
                ((DevExpress.XtraEditors.SimpleButton)typeof(UebernahmeDefinitionPageBase).GetField("btnOptions", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(seite.View)).PerformClick();
                seite.OkButton.PerformClick();
            }
            finally
            {
                // Deletes the file in finally, so it is removed even when a click throws.
                File.Delete(globaleOptionen);
            }

            Assert.Null(fehler);
            foreach (var jahr in new[] { 2023, 2024 })
            {
                // Each year's folder is named "0101" plus the year, such as 01012023, and holds
                // its own agenda.vdb5.
                var config = new VistaDBConverter(Path.Combine(Sample("agenda"), "0101" + jahr, "agenda.vdb5")).ReadConfigurationFromDb(DataFields(), null, true);
                // The typed "2,50" must arrive as 2.5m in the single variant of every year's file.
                Assert.Equal(2.5m, Assert.Single(config.ImportOptions.Variations).Erinnerungswert);
            }
        }

        /// <summary>Agenda and Torderel GDPdU: one sub-folder per fiscal year, each gets its own .vdb5 with its year.</summary>
        [Theory]
        [InlineData("Agenda", "agenda", "7")]
        [InlineData("TorderelGDPdU", "torderel", "4")]
        public void OkWritesOneVdbPerFiscalYearFolder(string seite, string name, string fremdsystemTyp)
        {
            // Each case gives the page's path segment, the sample folder and file name, and the
            // external system type sent in the link.
            Assert.True(Dorrinex.Shell.Shell.HandleLink("dorrinex-net://Common/ApplicationComponents/Anl/ImportTool/" + seite + "/UebernahmeDefinitionPage#Initialize?binImportAnlPath="
                + BinImportAnlPath + "&externalDataPath=" + Sample(name) + "&configurationFile=" + name + ".xml&externeMandantenNummer=1&zielMandantNr=60&wirtschaftsjahreAusFibu=1&fremdsystemTyp=" + fremdsystemTyp));

            Window<Common.App.Anl.ImportTool.ImportConfiguration.UebernahmeDefinitionPageBase>().OkButton.PerformClick();

            foreach (var jahr in new[] { 2023, 2024 })
            {
                var config = new VistaDBConverter(Path.Combine(Sample(name), "0101" + jahr, name + ".vdb5")).ReadConfigurationFromDb(DataFields(), null, true);
                // Each year's .vdb5 must list exactly its own fiscal year and no other.
                Assert.Equal(new[] { jahr }, config.ImportOptions.Wirtschaftsjahre.Select(w => w.Von.Year));
            }
        }

        /// <summary>A sub-folder whose name is shorter than ddMMyyyy is skipped; the fiscal-year folders are listed.</summary>
        [Theory]
        [InlineData("Agenda", "agenda", "7")]
        [InlineData("TorderelGDPdU", "torderel", "4")]
        public void ShortSubFolderIsSkipped(string seite, string name, string fremdsystemTyp)
        {
            // "2023" has four characters, fewer than the eight of ddMMyyyy. The page must skip
            // this folder rather than fail, and still write the .vdb5 for 01012024.
            Directory.CreateDirectory(Path.Combine(Sample(name), "2023"));
            Assert.True(Dorrinex.Shell.Shell.HandleLink("dorrinex-net://Common/ApplicationComponents/Anl/ImportTool/" + seite + "/UebernahmeDefinitionPage#Initialize?binImportAnlPath="
                + BinImportAnlPath + "&externalDataPath=" + Sample(name) + "&configurationFile=" + name + ".xml&externeMandantenNummer=1&zielMandantNr=60&wirtschaftsjahreAusFibu=1&fremdsystemTyp=" + fremdsystemTyp));

            Window<Common.App.Anl.ImportTool.ImportConfiguration.UebernahmeDefinitionPageBase>().OkButton.PerformClick();

            Assert.True(File.Exists(Path.Combine(Sample(name), "01012024", name + ".vdb5")));
        }
    }
}
