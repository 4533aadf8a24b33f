/*
 * Drives the main window through its expert-mode switch and checks three things: turning expert
 * mode on adds hidden fields and is saved to the application settings, the full-data window shows
 * every source row, and the column search moves across columns and into a second table. A user
 * configuration file in a temporary folder, with XDG_CONFIG_HOME pointed at that folder, makes the
 * switch visible. All steps run on the UI thread after the form is shown, and their results are
 * asserted after the modal form returns.
 */
using System;
using System.Configuration;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Common.App.Anl.ImportTool;
using Common.App.Anl.ImportTool.Model;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using Xunit;

namespace Dorrinex.Tests.ImportTool
{
    /// <summary>
    /// Expertenmodus (sichtbar, wenn Todebug.ini im Benutzerordner [Early Access] AnlFibuImportAdmin=1
    /// setzt), "Alle Daten anzeigen" und die Spaltensuche des Hauptfensters.
    /// </summary>
    public class ExpertenmodusTests : IDisposable
    {
        /// <summary>
        /// Each test instance gets a fresh folder, so runs never share files; Dispose deletes it
        /// with everything beneath it.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "anl-experte-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// The variable's value before the test, restored in Dispose; if it was unset this is null,
        /// and SetEnvironmentVariable with null removes the variable again.
        /// </summary>
        private readonly string _config = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");

        /// <summary>
        /// The settings class is not public, so it is looked up by name in MainForm's assembly and
        /// its static Default instance is read through reflection.
        /// </summary>
        private static ApplicationSettingsBase Settings =>
            (ApplicationSettingsBase)typeof(MainForm).Assembly.GetType("Common.App.Anl.ImportTool.Properties.Settings").GetProperty("Default").GetValue(null);

        public void Dispose()
        {
            // Stored as false and saved, so a later run starts with expert mode off even if the
            // test failed before its own reset.
            Settings["ExpertMode"] = false;
            Settings.Save();
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", _config);
            Directory.Delete(_dir, true);
        }

        [Fact]
        public void ExpertenmodusZeigtFelderUndDatenUndSucheFindetSpalten()
        {
            string file = KonfigurationDateiTests.Konfiguration(_dir);
            string rootPath = Path.Combine(_dir, "csv");
            string csv = Path.Combine(rootPath, "anlagen.csv");
            // a second table of the folder with more columns (0..19)
            File.WriteAllText(Path.Combine(rootPath, "zusatz.csv"), string.Join(";", Enumerable.Range(0, 20)) + "\r\n");
            // %APPDATA%\DORRINEX\Todebug.ini of the user
            Directory.CreateDirectory(Path.Combine(_dir, "config", "DORRINEX"));
            File.WriteAllText(Path.Combine(_dir, "config", "DORRINEX", "Todebug.ini"), "[Early Access]\r\nAnlFibuImportAdmin=1\r\n");
            // Under a Linux runtime the user's application-data folder resolves beneath
            // XDG_CONFIG_HOME, so the program reads the file written above, which enables expert
            // mode.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(_dir, "config"));

            var form = new MainForm(KonfigurationDateiTests.XmlPath);
            var toggle = KonfigurationDateiTests.Feld<BarEditItem>(form, "barEditItemExpertenModus");
            var showAll = KonfigurationDateiTests.Feld<BarButtonItem>(form, "btnShowDataGrid");
            var settings = Settings;
            // The results go into these locals so that the asserts run on the test thread after
            // ShowDialog returns, not inside the message loop.
            bool[] expertenFeld = new bool[2];
            bool gespeichert = false;
            DataTable daten = null;
            string[] captions = null;
            string[] ergebnisse = new string[4];
            int[] spalten = new int[2];
            string tabelle = null;
            // Answers any yes/no question with No, confirms OK-only messages and closes any other
            // modal dialog, so no step waits for a click.
            using (new Dialoge(DialogResult.No))
            {
                // BeginInvoke defers the steps until the shown form's message loop is running, so
                // menu handlers and dialogs behave as they do for a user.
                form.Shown += (s, e) => form.BeginInvoke((Action)(() =>
                {
                    var fields = KonfigurationDateiTests.Feld<GridControl>(form, "gridAvailableDataFields");
                    // Setting the switch's value rebinds the available-field list; the assertion
                    // expects WG_UNIQUE_ID only after the value is true.
                    toggle.EditValue = false;
                    expertenFeld[0] = ((BindDataFieldItemList)fields.DataSource).Any(f => f.DorrinexID == "WG_UNIQUE_ID");
                    toggle.EditValue = true;
                    expertenFeld[1] = ((BindDataFieldItemList)fields.DataSource).Any(f => f.DorrinexID == "WG_UNIQUE_ID");
                    // Reload drops the in-memory values and rereads the stored settings, so true
                    // here shows that switching saved the setting.
                    settings.Reload();
                    gespeichert = (bool)settings["ExpertMode"];

                    var sources = KonfigurationDateiTests.Feld<ViewSourceItems>(form, "viewSourceItems");
                    sources.SelectSourceFile(sources.GetSourceFileList().Single(f => f.Title == "anlagen.csv"));
                    KonfigurationDateiTests.Handler(form, "btnShowDataGrid_ItemClick");
                    var datenForm = Application.OpenForms.Cast<Form>().Single(f => f.Text == "anlagen.csv");
                    var grid = datenForm.Controls.OfType<GridControl>().Single();
                    daten = (DataTable)grid.DataSource;
                    captions = ((GridView)grid.MainView).Columns.Select(c => c.Caption).ToArray();
                    datenForm.Close();

                    KonfigurationDateiTests.Handler(form, "btnSuchen_ItemClick");
                    var suche = KonfigurationDateiTests.Feld<SearchDlg>(form, "_searchDlg");
                    var view = KonfigurationDateiTests.Feld<GridView>(form, "gridViewSourceDataMain");
                    // Enters the text and search area in the search dialog, clicks search, and
                    // returns the error label's text, or null when something was found.
                    string Suchen(string text, int bereich)
                    {
                        KonfigurationDateiTests.Feld<TextEdit>(suche, "txtSearchString").EditValue = text;
                        KonfigurationDateiTests.Feld<ComboBoxEdit>(suche, "comboSearchArea").SelectedIndex = bereich;
                        KonfigurationDateiTests.Feld<SimpleButton>(suche, "btnSearch").PerformClick();
                        var error = KonfigurationDateiTests.Feld<LabelControl>(suche, "lblError");
                        return error.Visible ? error.Text : null;
                    }
                    // both terms: "1" in column 1, "0" next in column 10
                    ergebnisse[0] = Suchen("1;0", 0);
                    spalten[0] = view.FocusedColumn.AbsoluteIndex;
                    // Per the assertions, area 0 does not reach the 20-column second table and
                    // reports no result. Area 1 finds 19 there and switches the current source.
                    // Repeating it reports no further hit, and the focus stays on column 19.
                    ergebnisse[1] = Suchen("19", 0);
                    ergebnisse[2] = Suchen("19", 1);
                    ergebnisse[3] = Suchen("19", 1);
                    tabelle = sources.GetCurrentSourceFile().Title;
                    spalten[1] = view.FocusedColumn.AbsoluteIndex;
                    suche.Close();

                    // Turned off before closing, so the stored setting is false again, which the
                    // last assertion rereads.
                    toggle.EditValue = false;
                    form.Close();
                }));
                form.ShowDialog(ref file, ref rootPath);
            }

            Assert.True(toggle.Visibility != BarItemVisibility.Never);
            Assert.Equal(new[] { false, true }, expertenFeld);
            Assert.True(gespeichert);
            // The shown table has two rows beyond the CSV's lines, for example 7 rows for a file
            // of 5 lines, and its second row holds the column captions.
            Assert.Equal(2 + File.ReadAllLines(csv).Length, daten.Rows.Count);
            Assert.Equal(daten.Rows[1].ItemArray.Select(v => v.ToString()), captions);
            Assert.Equal(new[] { null, "Es wurden keine Ergebnisse gefunden.", null, "Kein weiteres Ergebnis gefunden." }, ergebnisse);
            Assert.Equal("zusatz.csv", tabelle);
            Assert.Equal(new[] { 10, 19 }, spalten);
            settings.Reload();
            Assert.False((bool)settings["ExpertMode"]);
        }
    }
}
