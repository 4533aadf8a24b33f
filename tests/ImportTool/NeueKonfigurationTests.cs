/*
 * Runs the new-configuration wizard, and in one test its edit mode, on the UI thread as a user
 * would. Each helper shows a dialog, fills controls found by private field name, presses the done
 * button, and rethrows any failure after the dialog closes. The source tests then check the
 * configuration type, settings and source files the worker ends with, and most read the preview
 * rows the main window would show. Two ODBC tests instead load hand-written configuration XML and
 * query the worker directly.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Common.App.Anl.ImportTool;
using Common.App.Anl.ImportTool.ImportConfiguration;
using Common.App.Anl.ImportTool.Model;
using Common.Business.Anl.ImportTool.Configuration;
using DevExpress.XtraEditors;
using DevExpress.XtraTab;
using Xunit;

namespace Dorrinex.Tests.ImportTool
{
    /// <summary>
    /// The wizard "Neue Konfiguration" (DlgNewImportConfig) for a CSV folder, fixed-column files,
    /// an ODBC source and MS SQL, and its edit mode "Einstellungen" with the AfA-variants page; the dialog is driven
    /// under Xvfb as a user would, with the worker MainForm hands it. The ODBC source is the PostgreSQL database of
    /// .ci/odbc-postgres.sh on this machine (DSN from ANL_ODBC_DSN, server from ANL_PG_HOST and ANL_PG_PORT).
    /// </summary>
    public class NeueKonfigurationTests : IDisposable
    {
        /// <summary>
        /// A per-instance temporary folder, created by the constructor and removed with its
        /// contents by Dispose.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "anl-neu-" + Guid.NewGuid().ToString("N"));
        private readonly string _xmlPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "import", "anl", "ImportTool", "AnlDataFields.xml");
        /// <summary>
        /// Read from environment variables, falling back to the literals when a variable is unset.
        /// </summary>
        private static readonly string Dsn = Environment.GetEnvironmentVariable("ANL_ODBC_DSN") ?? "AnlImportTest";
        private static readonly string Host = Environment.GetEnvironmentVariable("ANL_PG_HOST") ?? "127.0.0.1";
        private static readonly string Port = Environment.GetEnvironmentVariable("ANL_PG_PORT") ?? "54329";

        public NeueKonfigurationTests() => Directory.CreateDirectory(_dir);

        public void Dispose() => Directory.Delete(_dir, true);

        /// <summary>
        /// CallerFilePath fills in this source file's path at compile time, so the test data is
        /// found beside the source tree, which must exist where the tests run.
        /// </summary>
        private static string Daten([CallerFilePath] string path = null) => Path.Combine(Path.GetDirectoryName(path), "..", "Engine", "data");

        /// <summary>
        /// Reads a private instance field by name; a misspelt name makes GetField return null, and
        /// the call then fails with a NullReferenceException.
        /// </summary>
        private static T Feld<T>(object o, string name) =>
            (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);

        /// <summary>Opens the dialog, lets the "user" fill it in and press the done button (Fertigstellen/OK).</summary>
        private static DialogResult Dialog(Worker worker, bool neu, Action<DlgNewImportConfig> eingaben)
        {
            // The flag selects a new configuration or editing the worker's loaded one; the
            // edit-mode test passes false.
            var dlg = new DlgNewImportConfig(worker, neu);
            Exception fehler = null;
            dlg.Shown += (s, e) => dlg.BeginInvoke((Action)(() =>
            {
                // A failing step or assertion closes the dialog, so ShowDialog returns instead of
                // waiting; the exception is then rethrown wrapped, on the test thread.
                try { eingaben(dlg); Feld<SimpleButton>(dlg, "btnDone").PerformClick(); }
                catch (Exception ex) { fehler = ex; dlg.Close(); }
            }));
            var result = dlg.ShowDialog();
            if (fehler != null) throw new Exception("Eingabe im Dialog", fehler);
            return result;
        }

        /// <summary>Page Datenquelle: choose the source, then "Weiter".</summary>
        private static void Quelle(DlgNewImportConfig dlg, int index)
        {
            // Index 0 gives a CSV folder, 1 fixed-column files, 2 MS SQL and 3 ODBC, as the
            // configuration types asserted by the tests show.
            Feld<RadioGroup>(dlg, "radioDataSource").SelectedIndex = index;
            Feld<SimpleButton>(dlg, "btnNext").PerformClick();
        }

        /// <summary>The preview MainForm shows for a source file: data rows after the field row and the header row.</summary>
        private static List<object[]> Vorschau(Worker worker, BindSourceFile file) =>
            file.GetDataTable(worker, true).Rows.Cast<System.Data.DataRow>().Skip(2).Select(r => r.ItemArray).ToList();

        [Fact]
        public void CsvOrdnerMitTrennzeichen()
        {
            // The shared test CSV with every semicolon turned into a pipe, so it splits into
            // columns only if the separator entered on the page is used.
            File.WriteAllText(Path.Combine(_dir, "anlagen.csv"), File.ReadAllText(Path.Combine(Daten(), "csv", "anlagen.csv")).Replace(';', '|'));
            var worker = Worker.CreateNewWorkerInstance(_xmlPath);

            Assert.Equal(DialogResult.OK, Dialog(worker, true, dlg =>
            {
                Quelle(dlg, 0);
                Assert.Same(Feld<XtraTabPage>(dlg, "tabPageDataPathFileSystem"), Feld<XtraTabControl>(dlg, "tabControlMain").SelectedTabPage);
                Feld<ButtonEdit>(dlg, "btnEditDirectory").Text = _dir;
                Feld<TextEdit>(dlg, "txtSeparator").Text = "|";
            }));

            var config = Assert.IsType<ImportConfigurationFileSystem>(worker.Configuration);
            Assert.Equal("|", config.CsvSeparator);
            var file = Assert.Single(worker.SourceFiles);
            Assert.Equal("anlagen.csv", file.Title);
            var rows = Vorschau(worker, file);
            // Preview row 0 is skipped, and column 6, the name column, lists the four assets in
            // file order.
            Assert.Equal(new[] { "PKW", "Regal", "Maschine", "Gabelstapler" }, rows.Skip(1).Select(r => r[6]));
        }

        [Fact]
        public void DateiMitFestenSpalten()
        {
            // Three lines, each with a 4-character number, a 12-character name and a 5-digit
            // amount, so cuts at 4 and 16 split every line into those three fields.
            File.WriteAllText(Path.Combine(_dir, "anlagen.txt"), "1   PKW         30000\n1   Regal       01200\n2   Maschine    50000\n");
            var worker = Worker.CreateNewWorkerInstance(_xmlPath);

            Assert.Equal(DialogResult.OK, Dialog(worker, true, dlg =>
            {
                Quelle(dlg, 1);
                Feld<ButtonEdit>(dlg, "btnEditDirectory2").Text = _dir;
            }));

            Assert.IsType<ImportConfigurationFileSystem_ColumnDefined>(worker.Configuration);
            var file = Assert.Single(worker.SourceFiles);
            // "Spalten definieren" of the source-files view: positions 4 and 16, OK, then the file is reloaded
            var spalten = new DlgColumnDefinition((SourceFileColumnDefined)file.SourceFile);
            spalten.Shown += (s, e) => spalten.BeginInvoke((Action)(() =>
            {
                // Positions are cut points separated by semicolons: for '1   PKW         30000', 4
                // ends the number and 16, which is 4 plus 12, ends the name.
                Feld<TextEdit>(spalten, "txtPositions").Text = "4;16";
                Feld<SimpleButton>(spalten, "btnOK").PerformClick();
            }));
            Assert.Equal(DialogResult.OK, spalten.ShowDialog());
            // Reloaded so that the new column definition is applied; the preview below reads the
            // file again through it.
            file.ReloadSourceFile();

            var rows = Vorschau(worker, file);
            Assert.Equal(new[] { "1   ", "PKW         ", "30000" }, rows[0]);
            Assert.Equal(new[] { "2   ", "Maschine    ", "50000" }, rows[2]);
            // The file has no header line, so all three lines are data rows.
            Assert.Equal(3, rows.Count);
        }

        [Fact]
        public void OdbcDatenquelleListetTabellenUndZeigtDaten()
        {
            var worker = Worker.CreateNewWorkerInstance(_xmlPath);

            Assert.Equal(DialogResult.OK, Dialog(worker, true, dlg =>
            {
                // ODBC page: only the DSN is entered before finishing.
                Quelle(dlg, 3);
                Assert.Same(Feld<XtraTabPage>(dlg, "tabPageODBCConnection"), Feld<XtraTabControl>(dlg, "tabControlMain").SelectedTabPage);
                Feld<TextEdit>(dlg, "txtODBCDSN").Text = Dsn;
            }));

            var config = Assert.IsType<ImportConfigurationODBC>(worker.Configuration);
            Assert.Equal(Dsn, config.ODBCConnection.ODBCDSN);
            var file = Assert.Single(worker.SourceFiles);
            // The source title is schema-qualified.
            Assert.Equal("public.anlagen", file.Title);
            // PostgreSQL folds unquoted identifiers to lower case, so the column name is lower
            // case.
            Assert.Contains("wg_bezeichnung", file.GetColumnList());
            var rows = Vorschau(worker, file);
            Assert.Equal(4, rows.Count);
            Assert.Contains(rows, r => r.Contains("Gabelstapler"));
        }

        [Fact]
        public void OdbcVerbindungszeichenfolgeLiefertDieMandantenDerTabelle()
        {
            // the configuration as "Konfiguration speichern" writes it for the table, loaded by "Konfiguration laden"
            string configFile = Path.Combine(_dir, "odbc.xml");
            // The client fields are assigned by column name, as database sources are, using the
            // table's lower-case names.
            var felder = new[] { "MDT_ID", "MDT_NR", "MDT_NAME", "MDT_BERATERNUMMER" }.Select(id =>
                $"<DataField><DorrinexID>{id}</DorrinexID><Group>Mandant</Group><AssignedColumnName>{id.ToLowerInvariant()}</AssignedColumnName></DataField>");
            // The DSN is left empty and a full driver connection string is given, so the
            // connection string alone has to reach the server named by the environment variables.
            File.WriteAllText(configFile, "<DorrinexAnlImportConfiguration><SourceType>3</SourceType><FremdsystemTyp>Kein</FremdsystemTyp><ConfigType>1</ConfigType>"
                + "<ODBCConfiguration><DSN></DSN><ConnectionString>Driver={PostgreSQL Unicode};Server=" + Host + ";Port=" + Port
                + ";Database=anlimport;Uid=anl;Pwd=anl</ConnectionString></ODBCConfiguration>"
                + "<SourceFiles><SourceFile><SchemaName>public</SchemaName><TableName>anlagen</TableName><DataFields>" + string.Concat(felder)
                + "</DataFields></SourceFile></SourceFiles></DorrinexAnlImportConfiguration>");
            var worker = Worker.CreateNewWorkerInstance(_xmlPath);
            Assert.True(worker.LoadConfiguration(configFile, false));

            // the client list of "Konvertierung starten" (DlgPreImport)
            var mandanten = worker.GetAvailableMandanten(out bool hatBerater);

            Assert.True(hatBerater);
            // The two clients of the table, each listed once, sorted by name.
            Assert.Equal(new[] { "Huber KG", "Maier GmbH" }, mandanten.Select(m => m.Name).OrderBy(n => n));
        }

        [Fact]
        public void OdbcFilterAufTextspalteFindetDieZeile()
        {
            // a text filter value, as a linked source gets it for a text key
            string configFile = Path.Combine(_dir, "odbc.xml");
            // The name is assigned as a text column, and the value looked up is text, not a
            // number.
            File.WriteAllText(configFile, "<DorrinexAnlImportConfiguration><SourceType>3</SourceType><FremdsystemTyp>Kein</FremdsystemTyp><ConfigType>1</ConfigType>"
                + "<ODBCConfiguration><DSN>" + Dsn + "</DSN></ODBCConfiguration><SourceFiles><SourceFile><SchemaName>public</SchemaName><TableName>anlagen</TableName><DataFields>"
                + "<DataField><DorrinexID>MDT_ID</DorrinexID><Group>Mandant</Group><AssignedColumnName>mdt_id</AssignedColumnName></DataField>"
                + "<DataField><DorrinexID>WG_BEZEICHNUNG</DorrinexID><Group>Wirtschaftsgut_Stammdaten</Group><AssignedColumnName>wg_bezeichnung</AssignedColumnName></DataField>"
                + "</DataFields></SourceFile></SourceFiles></DorrinexAnlImportConfiguration>");
            var worker = Worker.CreateNewWorkerInstance(_xmlPath);
            Assert.True(worker.LoadConfiguration(configFile, false));

            // Per the assertions, the lookup by the name value returns one entry, keyed by the
            // MDT_ID of the matching row.
            var zeilen = worker.Configuration.GetExternalData("MDT_ID", "WG_BEZEICHNUNG", "Regal", new[] { "MDT_ID", "WG_BEZEICHNUNG" });

            Assert.NotNull(zeilen);
            Assert.Equal("1", Assert.Single(zeilen).Key);
        }

        [Fact]
        public void MsSqlOhneServerZeigtLeereListen()
        {
            var worker = Worker.CreateNewWorkerInstance(_xmlPath);
            List<string> server = null, datenbanken = null;

            Assert.Equal(DialogResult.OK, Dialog(worker, true, dlg =>
            {
                // MS SQL page with no server to find: refreshing the server list and connecting
                // leave both lists empty and the database choice disabled.
                Quelle(dlg, 2);
                Feld<SimpleButton>(dlg, "btnRefreshServerList").PerformClick();
                Feld<ComboBoxEdit>(dlg, "comboDBServer").EditValue = "127.0.0.1";
                Feld<TextEdit>(dlg, "txtUsername").Text = "sa";
                Feld<SimpleButton>(dlg, "btnConnect").PerformClick();
                server = Feld<ComboBoxEdit>(dlg, "comboDBServer").Properties.Items.Cast<object>().Select(o => o.ToString()).ToList();
                datenbanken = Feld<ComboBoxEdit>(dlg, "comboDatabase").Properties.Items.Cast<object>().Select(o => o.ToString()).ToList();
                Assert.False(Feld<ComboBoxEdit>(dlg, "comboDatabase").Enabled);
            }));

            // Finishing still succeeds and keeps the server name and user that were typed in.
            var config = Assert.IsType<ImportConfigurationSQL>(worker.Configuration);
            Assert.Equal("127.0.0.1", config.SQLConnection.SQLServerName);
            Assert.Equal("sa", config.SQLConnection.SQLUserName);
            Assert.Empty(server);
            Assert.Empty(datenbanken);
            // what MainForm.RefreshAll lists afterwards
            Assert.Empty(worker.SourceFiles);
        }

        [Fact]
        public void EinstellungenAfAVariantenSeite()
        {
            Directory.CreateDirectory(Path.Combine(_dir, "csv"));
            File.Copy(Path.Combine(Daten(), "csv", "anlagen.csv"), Path.Combine(_dir, "csv", "anlagen.csv"));
            string configFile = Path.Combine(_dir, "anlagen.xml");
            File.WriteAllText(configFile, File.ReadAllText(Path.Combine(Daten(), "Konfiguration.xml")).Replace("{QUELLE}", Path.Combine(_dir, "csv")));
            var worker = Worker.CreateNewWorkerInstance(_xmlPath);
            // Edit mode works on a loaded configuration: the shared test configuration with its
            // source folder filled in.
            Assert.True(worker.LoadConfiguration(configFile, false));

            List<BindAfAVarItem> shown = null;
            Assert.Equal(DialogResult.OK, Dialog(worker, false, dlg =>
            {
                var tabs = Feld<XtraTabControl>(dlg, "tabControlMain");
                tabs.SelectedTabPage = Feld<XtraTabPage>(dlg, "tabPageAfAVarianten");
                // The page holds exactly one control, the variants view.
                var view = Assert.IsType<ViewAfAVarianten>(Assert.Single(tabs.SelectedTabPage.Controls.Cast<Control>()));
                shown = view.GetBindAfAVarItemList();
                // Renaming the one shown variant and pressing OK must carry the new name into the
                // configuration's import options.
                shown.Single().DorrinexName = "Handelsbilanz";
            }));

            Assert.Equal(0UL, Assert.Single(shown).ExternalID);
            Assert.Equal("Handelsbilanz", Assert.Single(worker.Configuration.ImportOptions.Variations).DorrinexName);
        }
    }
}
