/*
 * Drives three import dialogs through Shell.HandleLink against client 61 of the copied engine data
 * file. Each test first registers a callback with BeiJedemFenster, because the windows open during
 * the HandleLink call. The callbacks reach private controls through Feld, set paths, click buttons
 * and close or accept the windows. After the link returns, the tests read engine.xml, the sample
 * folder or the print container to see what the import left behind.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Common.App.Anl.ImportTool;
using Common.App.Anl.ImportTool.ImportConfiguration.DorrinexCSV;
using Common.App.Anl.ImportTool.Model;
using DevExpress.XtraEditors;
using Xunit;

namespace Dorrinex.Tests.Shell
{
    /// <summary>
    /// The DORRINEX-CSV imports the host calls by name or link: the dialog on the sample .acf (password zip, password
    /// appended with TextEncryption) and the AfA-variant selection on the sample folder, into engine client 61.
    /// </summary>
    public class DorrinexCsvTests : ShellSample
    {
        /// <summary>
        /// Picks every Satz with Art "Wg" and Mandant "61" from engine.xml and takes the text of
        /// its W child whose k is "Nummer". A record without that child gives null. Sorting lets
        /// the asserts compare against a fixed array, whatever order the file has.
        /// </summary>
        private string[] AnlagenDesMandanten61() =>
            XDocument.Load(Engine).Root.Elements("Satz").Where(s => (string)s.Attribute("Art") == "Wg" && (string)s.Attribute("Mandant") == "61")
                .Select(s => (string)s.Elements("W").FirstOrDefault(w => (string)w.Attribute("k") == "Nummer")).OrderBy(n => n).ToArray();

        [Fact]
        public void AcfVorschauZeigtDieFehlendenUndImportierenLegtSieAn()
        {
            // Starts at -1 rather than 0, so if the dialog never shows up, Assert.Equal(2,
            // fehlend) still fails.
            int fehlend = -1;
            var meldungen = new List<string>();
            // Taken one second early, because the container search accepts files written at or
            // after this moment. A file stamped just before this clock reading still counts.
            var start = DateTime.Now.AddSeconds(-1);
            BeiJedemFenster(form =>
            {
                if (form is UebernahmeDialog dialog)
                {
                    var datei = Feld<ButtonEdit>(dialog, "buttonEditImportFile");
                    datei.Text = Sample("dorrinexcsv.acf");
                    datei.DoValidate();
                    var import = Feld<SimpleButton>(dialog, "btnImport");
                    import.PerformClick();
                    // The first click fills the validation report, and its count of missing assets
                    // is read before the second click imports them.
                    fehlend = Feld<BindValidationReport>(dialog, "_validationReport").GetWgsTooMuch(true).Count;
                    import.PerformClick();
                    dialog.Close();
                }
                else
                {
                    // Every other window, such as the protocol dialog, is noted by type name and
                    // closed, so the import can go on.
                    meldungen.Add(form.GetType().Name);
                    form.Close();
                }
            });

            // unencryptedMode=0 goes with the .acf file; the empty-folder test below passes 1.
            Assert.True(Dorrinex.Shell.Shell.HandleLink("dorrinex-net://Common.App.Anl.ImportTool.ImportConfiguration.DorrinexCSV.UebernahmeDialog#ShowDlg?currentMandant=61&aktWjBeginn=01.01.2024&aktWjEnde=31.12.2024&unencryptedMode=0"));

            Assert.Equal(2, fehlend);
            Assert.Equal(new[] { "6101", "6102" }, AnlagenDesMandanten61());
            Assert.Contains("ProtokollDlg", meldungen);
            // Single fails if no container, or more than one, was written since start. The zip
            // entry ending in "Pdf.bin" must then begin with the PDF header "%PDF".
            string container = Directory.GetFiles(Path.Combine(Path.GetTempPath(), "Listen", Environment.UserName, "PrintContainer"))
                .Single(f => File.GetLastWriteTime(f) >= start);
            using (var zip = Ionic.Zip.ZipFile.Read(container))
            using (var pdf = new MemoryStream())
            {
                zip.Entries.First(e => e.FileName.EndsWith("Pdf.bin")).Extract(pdf);
                Assert.StartsWith("%PDF", Encoding.ASCII.GetString(pdf.ToArray(), 0, 4));
            }
        }

        /// <summary>Ein Ordner ohne Importdaten: der Dialog meldet, dass kein Wirtschaftsjahr hinterlegt ist, und bietet keine
        /// Vorschau an (statt die Wirtschaftsjahre der Fibu als die der Importdaten zu nehmen).</summary>
        [Fact]
        public void LeererOrdnerMeldetDasFehlendeWirtschaftsjahr()
        {
            string leer = Path.Combine(Dir, "leer");
            Directory.CreateDirectory(leer);
            // Both are set to the opposite of the expected outcome, so the asserts fail if the
            // dialog never opens.
            string hinweise = null;
            bool vorschau = true;
            BeiJedemFenster(form =>
            {
                if (form is UebernahmeDialog dialog)
                {
                    var ordner = Feld<ButtonEdit>(dialog, "buttonEditImportFile");
                    ordner.Text = leer;
                    ordner.DoValidate();
                    hinweise = Feld<MemoEdit>(dialog, "txtHinweise").Text;
                    vorschau = Feld<SimpleButton>(dialog, "btnImport").Enabled;
                }
                // Closes every window, the dialog included, once its values have been read.
                form.Close();
            });

            Assert.True(Dorrinex.Shell.Shell.HandleLink("dorrinex-net://Common.App.Anl.ImportTool.ImportConfiguration.DorrinexCSV.UebernahmeDialog#ShowDlg?currentMandant=61&aktWjBeginn=01.01.2024&aktWjEnde=31.12.2024&unencryptedMode=1"));

            Assert.Contains("In den Importdaten ist kein Wirtschaftsjahr hinterlegt.", hinweise);
            Assert.False(vorschau);
        }

        [Fact]
        public void VariantenauswahlKonvertiertUndImportiertDenOrdner()
        {
            var varianten = new List<string>();
            BeiJedemFenster(form =>
            {
                if (form is DlgAfAVariantenSelect dialog)
                {
                    // Each variant is recorded as its number, a space and its name, for example "1
                    // Steuerbilanz", before OK accepts the selection.
                    varianten.AddRange(Feld<Common.App.Anl.ImportTool.ImportConfiguration.ViewAfAVarianten>(dialog, "viewAfAVarianten").GetBindAfAVarItemList().Select(v => v.DorrinexNumber + " " + v.DorrinexName));
                    Feld<SimpleButton>(dialog, "simpleButtonOK").PerformClick();
                }
                else
                    form.Close();
            });

            Assert.True(Dorrinex.Shell.Shell.HandleLink("dorrinex-net://Common/ApplicationComponents/Anl/ImportTool/DlgAfAVariantenSelect#ImportDORRINEXCSVToSoftware?konfigurationspfad="
                + Path.Combine(Dir, "import", "anl-ordner") + "&quellverzeichnis=" + Sample("dorrinexcsv") + "&zielMandantNummer=61"));

            Assert.Equal(new[] { "1 Steuerbilanz" }, varianten);
            // The base constructor copies no .vdb5 files, so this file can only have come from the
            // conversion done by this link.
            Assert.True(File.Exists(Path.Combine(Sample("dorrinexcsv"), "dorrinexcsv.vdb5")));
            Assert.Equal(new[] { "6101", "6102" }, AnlagenDesMandanten61());
        }
    }
}
