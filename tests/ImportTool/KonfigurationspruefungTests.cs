/*
 * Loads a configuration in which the required name column carries a field that column 11 also
 * carries. It then runs save and conversion from the shown main window, checks the two protocols
 * this produces, and checks that no client selection opens.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Common.App.Anl.ImportTool;
using Xunit;

namespace Dorrinex.Tests.ImportTool
{
    /// <summary>
    /// Prüfung der Konfiguration beim Speichern und vor der Konvertierung: das Protokoll (ProtokollDlg)
    /// listet die Fehler und Warnungen, und eine Konvertierung ohne Pflichtfeld beginnt nicht.
    /// </summary>
    public class KonfigurationspruefungTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "anl-pruefung-" + Guid.NewGuid().ToString("N"));

        public void Dispose() => Directory.Delete(_dir, true);

        [Fact]
        public void ProtokollZeigtDoppeltesTransferfeldUndFehlendesPflichtfeld()
        {
            // The column of WG_BEZEICHNUNG (required) carries PER_BW_ENDE, which column 11 carries too.
            string file = KonfigurationDateiTests.Konfiguration(_dir, text => text.Replace(
                "<DorrinexID>WG_BEZEICHNUNG</DorrinexID><Group>Wirtschaftsgut_Stammdaten</Group>",
                "<DorrinexID>PER_BW_ENDE</DorrinexID><Group>Wirtschaftsgut_WJ-Werte AfA-Variante</Group>"));
            string rootPath = Path.Combine(_dir, "csv");
            var form = new MainForm(KonfigurationDateiTests.XmlPath);
            // No answers the question asked on closing the changed configuration; the helper also
            // records each protocol's title and lines before closing it.
            using (var dialoge = new Dialoge(DialogResult.No))
            {
                form.Shown += (s, e) => form.BeginInvoke((Action)(() =>
                {
                    // Saving checks the configuration first: its protocol lists the double
                    // assignment as an error and the unassigned required field only as a warning.
                    KonfigurationDateiTests.Handler(form, "btnSaveConfig_ItemClick");
                    // The conversion repeats the check, now treating the missing required field as
                    // an error, and stops before its client selection.
                    KonfigurationDateiTests.Handler(form, "btnDoImport_ItemClick");
                    form.Close();
                }));
                form.ShowDialog(ref file, ref rootPath);

                Assert.Equal(new[] { "In der Konfiguration sind noch Fehler vorhanden", "Konvertierungs-Protokoll" }, dialoge.Protokolle.Select(p => p.Key));
                var speichern = dialoge.Protokolle[0].Value;
                // Columns are counted as in the field definitions, so the replaced name column
                // appears as Spalte 6.
                Assert.Contains(speichern, z => z.StartsWith("Fehler: Das Datenfeld \"Buchwert Ende (Wirtschaftsgut_WJ-Werte AfA-Variante)\" ist mehrfach als Transferfeld zugewiesen: anlagen.csv: Spalte 6; anlagen.csv: Spalte 11;"));
                Assert.Contains("Warnung: Das Feld Bezeichnung (Wirtschaftsgut_Stammdaten) ist ein Pflichtfeld.", speichern);
                Assert.Equal(new[] { "Fehler: Das Pflichtfeld 'Bezeichnung' aus der Gruppe 'Wirtschaftsgut_Stammdaten' wurde nicht zugeordnet." },
                    dialoge.Protokolle[1].Value);
                // no client selection ("Mandanten konvertieren") after the failed check
                Assert.DoesNotContain(nameof(DlgPreImport), dialoge.Meldungen);
            }
        }
    }
}
