/*
 * The tests drive the import tool's MainForm, its settings panel and the dialog for a field
 * already in use against a copied CSV folder. Private fields, handlers and DevExpress internals
 * are reached through reflection, so that each step runs the code a user's click would run. The
 * constructor copies anlagen.csv, adds an unrelated text file and writes the configuration from
 * the template with the WJ_BIS assignment dropped and the source placeholder filled in.
 * MitMainForm opens the form modally, runs the test's action after the form is shown, saves
 * through the form's own worker and closes it. Each assertion then reads a fresh Worker loaded
 * from the saved file, so every test covers both saving and reloading.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Common.App.Anl.ImportTool;
using Common.App.Anl.ImportTool.Model;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTab;
using Xunit;

namespace Dorrinex.Tests.ImportTool
{
    /// <summary>
    /// Data fields are assigned to the source columns in MainForm (lookup in the first row, drag and
    /// drop, double-click, the dialog for a field in use, delete, move, row amount, refresh, another file, all file
    /// types) and set up in the field settings panel; each result is saved and read back from the configuration.
    /// The CSV folder of two clients is tests/Engine/data/csv, the configuration tests/Engine/data/Konfiguration.xml
    /// with the assignment of WJ_BIS (column 3) left out, so column 3 is free.
    /// </summary>
    public class FeldzuordnungTests : IDisposable
    {
        /// <summary>
        /// Column 3 is the column left without a field by the filtering in the constructor, and the
        /// tests that add an assignment put it there.
        /// </summary>
        private const int Frei = 3;
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "anl-feld-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// This catalogue path is passed to every new Worker and to every MainForm.
        /// </summary>
        private readonly string _xmlPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "import", "anl", "ImportTool", "AnlDataFields.xml");
        private readonly string _config;

        public FeldzuordnungTests()
        {
            // SourceFile gives the path of this source file, so the template data is found in the
            // source tree next to this folder and not in the build output.
            var data = Path.Combine(Path.GetDirectoryName(SourceFile()), "..", "Engine", "data");
            Directory.CreateDirectory(Path.Combine(_dir, "csv"));
            File.Copy(Path.Combine(data, "csv", "anlagen.csv"), Path.Combine(_dir, "csv", "anlagen.csv"));
            // A second file that is not a data file gives the file list an entry for the tests on
            // showing all file types, choosing the same file again and linking to another file.
            File.WriteAllText(Path.Combine(_dir, "csv", "liesmich.txt"), "kein Datensatz");
            _config = Path.Combine(_dir, "anlagen.xml");
            // Every template line that names WJ_BIS as its DorrinexID is dropped, which leaves
            // column 3 with no field when the configuration is loaded.
            var lines = File.ReadAllLines(Path.Combine(data, "Konfiguration.xml")).Where(l => !l.Contains("<DorrinexID>WJ_BIS<"));
            // The placeholder is replaced by the copied csv folder, so the configuration points at
            // this test's files only.
            File.WriteAllText(_config, string.Join("\n", lines).Replace("{QUELLE}", Path.Combine(_dir, "csv")));
            // The configuration is saved once through a worker that has loaded it, so each test
            // starts from a file written by the worker itself.
            Worker.SetCurrentWorkerInstance(Neu());
            Worker.GetWorkerInstance().SaveConfiguration(_config);
        }

        public void Dispose() => Directory.Delete(_dir, true);

        /// <summary>
        /// CallerFilePath sets path to the file path of the calling source line when no argument is
        /// passed.
        /// </summary>
        private static string SourceFile([CallerFilePath] string path = null) => path;

        /// <summary>
        /// Reads a private instance field declared on the object's runtime type. Private fields of
        /// base classes are not found, and a wrong name makes GetField return null, which fails
        /// with a NullReferenceException.
        /// </summary>
        private static T Feld<T>(object o, string name) =>
            (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);

        /// <summary>
        /// Calls a non-public instance method by name. The arguments must match its parameters, and
        /// overloads under one name make GetMethod throw AmbiguousMatchException.
        /// </summary>
        private static object Rufe(object o, string name, params object[] args) =>
            o.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(o, args);

        private Worker Neu()
        {
            var worker = Worker.CreateNewWorkerInstance(_xmlPath);
            // A configuration that does not load fails the test at this point rather than in a
            // later assertion.
            Assert.True(worker.LoadConfiguration(_config, false));
            return worker;
        }

        /// <summary>
        /// This is the bound table of anlagen.csv, where each column index maps to its assigned
        /// data field item.
        /// </summary>
        private static BindSourceFileDataTable Tabelle(Worker w) =>
            w.SourceFiles.Single(f => f.Title == "anlagen.csv").GetDataTable(w, false);

        /// <summary>
        /// An unassigned column gives an empty DorrinexID, which is what several tests assert for a
        /// column they cleared.
        /// </summary>
        private static string Spalte(Worker w, int index) => Tabelle(w).GetDataFieldItem(index).DorrinexID;

        /// <summary>
        /// The field is looked up among those available in the worker's current expert mode, and it
        /// must occur exactly once.
        /// </summary>
        private static BindDataFieldItem Feld(Worker w, string id) => w.GetAvailableDataFields(w.ExpertMode).Single(f => f.DorrinexID == id);

        /// <summary>Opens MainForm with the configuration as a caller does, runs the action, saves through the form's
        /// worker and closes; returns the configuration read back.</summary>
        private Worker MitMainForm(Action<MainForm, Worker, GridView> action)
        {
            // The action runs inside the form's message loop, so its exception is stored here and
            // rethrown after ShowDialog returns, with the original kept as the inner exception.
            Exception fehler = null;
            var form = new MainForm(_xmlPath);
            // BeginInvoke delays the action until the Shown handler has returned and the form is
            // fully up.
            form.Shown += (s, e) => form.BeginInvoke((Action)(() =>
            {
                try
                {
                    // The form works on its own Worker, which can differ from the one set as the
                    // current instance, so the action receives that worker.
                    var worker = Feld<Worker>(form, "_worker");
                    var quellen = Feld<ViewSourceItems>(form, "viewSourceItems");
                    // Selecting anlagen.csv first makes the main source grid show that file's
                    // columns for the action.
                    quellen.SelectSourceFile(quellen.GetSourceFileList().Single(f => f.Title == "anlagen.csv"));
                    action(form, worker, Feld<GridView>(form, "gridViewSourceDataMain"));
                }
                catch (Exception ex) { fehler = ex; }
                finally { Feld<Worker>(form, "_worker").SaveConfiguration(_config); form.Close(); }
            }));
            // ShowDialog takes both paths by ref, so they have to be local variables.
            string config = _config, root = Path.Combine(_dir, "csv");
            // The call blocks until the action's finally block closes the form, and the
            // configuration has been saved by then.
            form.ShowDialog(ref config, ref root);
            if (fehler != null) throw new Exception(fehler.Message, fehler);
            // The assertions run on a worker newly loaded from the saved file, not on the form's
            // worker.
            return Neu();
        }

        /// <summary>
        /// Focuses the given column in the first data row, row handle 0, which is the cell that
        /// assignments and settings then act on.
        /// </summary>
        private static void Fokus(GridView view, int column)
        {
            view.FocusedColumn = view.Columns[column];
            view.FocusedRowHandle = 0;
        }

        /// <summary>Opens the editor of the focused cell as a click into it does and sets its value.</summary>
        private static void Editor(GridView view, object value)
        {
            // ShowEditor is not public, so it is invoked through reflection. CloseEditor then
            // posts the value, as leaving the cell would.
            typeof(GridView).GetMethod("ShowEditor", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(view, null);
            view.ActiveEditor.EditValue = value;
            view.CloseEditor();
        }

        /// <summary>
        /// Lists every descendant control depth first, each parent before its children, so that
        /// controls inside nested containers can be found.
        /// </summary>
        private static IEnumerable<Control> Alle(Control control) =>
            control.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(Alle(c)));

        /// <summary>The lookup of the first row: its filter row narrows the fields to those whose caption holds the typed text.</summary>
        [Fact]
        public void NachschlagenInDerErstenZeileOrdnetDasFeldZu()
        {
            var gelesen = MitMainForm((form, w, view) =>
            {
                // The free column is focused, so the lookup opened next belongs to it.
                Fokus(view, Frei);
                Rufe(view, "ShowEditor");
                var nachschlagen = (GridLookUpEdit)view.ActiveEditor;
                // The lookup's popup has to be open before its grid and the filter row's text
                // boxes exist.
                typeof(PopupBaseEdit).GetMethod("ShowPopup", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(nachschlagen, null);
                var liste = nachschlagen.Properties.View;
                // The filter row's editor for the Caption column is identified by the GridColumn
                // in its Tag, and setting its Text filters as typing would.
                Alle(liste.GridControl).OfType<TextBox>().Single(t => ((GridColumn)t.Tag).FieldName == "Caption").Text = "bis";
                // Reads rows by handle from 0 until GetRow returns null, which gives the rows left
                // by the filter in display order.
                var zeilen = Enumerable.Range(0, 1000).Select(h => (BindDataFieldItem)liste.GetRow(h)).TakeWhile(r => r != null).ToList();
                // At least one and at most 20 rows must remain, so the typed text really narrowed
                // the field list.
                Assert.InRange(zeilen.Count, 1, 20);
                Assert.All(zeilen, z => Assert.Contains("bis", z.Caption, StringComparison.OrdinalIgnoreCase));
                // Rows were collected from handle 0 upward, so the list index of WJ_BIS is also
                // its row handle.
                liste.FocusedRowHandle = zeilen.FindIndex(z => z.DorrinexID == "WJ_BIS");
                // OnRowPicked is the lookup's reaction to a click on a row, and CloseEditor then
                // writes the picked field into the cell.
                Rufe(nachschlagen, "OnRowPicked", liste, EventArgs.Empty);
                view.CloseEditor();
                // The field must be marked as in use before anything is saved, and the saved
                // column is checked after the form closes.
                Assert.True(Feld(w, "WJ_BIS").IsAlreadyAssignedAsTransferField);
            });
            Assert.Equal("WJ_BIS", Spalte(gelesen, Frei));
        }

        [Fact]
        public void ZiehenAusDerFeldlisteOrdnetDerSpalteUnterDerMausZu()
        {
            var gelesen = MitMainForm((form, w, view) =>
            {
                var grid = Feld<GridControl>(form, "gridSourceData");
                // The grid's private Grid property holds the DataGridView that draws the cells,
                // which has the cell rectangles needed for the drop point.
                var dgv = (DataGridView)typeof(GridControl).GetProperty("Grid", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(grid);
                // GetCellDisplayRectangle returns an empty rectangle for a column that is not
                // displayed, so the free column is scrolled into view first.
                dgv.FirstDisplayedScrollingColumnIndex = Frei;
                var zelle = dgv.GetCellDisplayRectangle(Frei, 2, false);
                // DragEventArgs carries screen coordinates, so the grid's position is converted
                // from its parent's coordinates to the screen.
                var ursprung = grid.Parent.PointToScreen(grid.Location);
                // The data object stores the field under the full type name of BindDataFieldItem,
                // next to the one to assign.
                var daten = new DataObject(typeof(BindDataFieldItem).FullName, Feld(w, "WJ_BIS"));
                // An offset of 3 pixels from the cell's top-left corner keeps the drop point
                // inside the cell of the free column, row 2.
                Rufe(form, "gridSourceData_DragDrop", grid, new DragEventArgs(daten, 0, ursprung.X + zelle.X + 3, ursprung.Y + zelle.Y + 3, DragDropEffects.Move, DragDropEffects.Move));
                // After the drop, the target column must also be the focused one.
                Assert.Equal(Frei, view.FocusedColumn.AbsoluteIndex);
            });
            Assert.Equal("WJ_BIS", Spalte(gelesen, Frei));
        }

        /// <summary>Also on a file not used so far, which then stands under "verwendet" in the file list.</summary>
        [Fact]
        public void DoppelklickOrdnetZuUndSpringtBeiVerwendetemFeldZurSpalte()
        {
            var csv = Path.Combine(_dir, "csv", "anlagen.csv");
            // The second file holds the first two lines of anlagen.csv, so it is a readable file
            // with no assignments yet.
            File.WriteAllLines(Path.Combine(_dir, "csv", "zweite.csv"), File.ReadAllLines(csv).Take(2));
            var gelesen = MitMainForm((form, w, view) =>
            {
                var liste = Feld<GridView>(form, "gridViewAvailableDataFields");
                var fields = (BindDataFieldItemList)liste.DataSource;
                Fokus(view, Frei);
                liste.FocusedRowHandle = liste.GetRowHandle(fields.FindIndex(f => f.DorrinexID == "WJ_BIS"));
                // With the free column focused, double-clicking WJ_BIS assigns it there.
                Rufe(form, "gridViewAvailableDataFields_DoubleClick", liste, EventArgs.Empty);
                Assert.True(Feld(w, "WJ_BIS").IsAlreadyAssignedAsTransferField);
                // Double-clicking the same field again from column 0 must not reassign it. Instead
                // the focus jumps to the column that already holds it, and column 0 keeps MDT_ID
                // in the saved result.
                Fokus(view, 0);
                liste.FocusedRowHandle = liste.GetRowHandle(fields.FindIndex(f => f.DorrinexID == "WJ_BIS"));
                Rufe(form, "gridViewAvailableDataFields_DoubleClick", liste, EventArgs.Empty);
                Assert.Equal(Frei, view.FocusedColumn.AbsoluteIndex);

                var quellen = Feld<ViewSourceItems>(form, "viewSourceItems");
                var zweite = quellen.GetSourceFileList().Single(f => f.Title == "zweite.csv");
                // Switching to the unused second file and assigning a field there should move that
                // file into the "verwendet" group of the file list.
                quellen.SelectSourceFile(zweite);
                Fokus(view, 0);
                liste.FocusedRowHandle = liste.GetRowHandle(fields.FindIndex(f => f.DorrinexID == "WG_INVENTARNUMMER"));
                Rufe(form, "gridViewAvailableDataFields_DoubleClick", liste, EventArgs.Empty);
                var dateien = Feld<GridView>(quellen, "gridViewSourceItems");
                // The file's list index is turned into its row handle, and the parent of that
                // handle is the group row whose value is checked.
                int zeile = dateien.GetRowHandle(quellen.GetSourceFileList().IndexOf(zweite));
                Assert.Equal("verwendet", dateien.GetGroupRowValue(dateien.GetParentRowHandle(zeile)));
            });
            Assert.Equal("WJ_BIS", Spalte(gelesen, Frei));
            Assert.Equal("MDT_ID", Spalte(gelesen, 0));
        }

        /// <summary>The form's path for a field that is already in use: FindAssignedDataField, the dialog, then the
        /// copy goes into the free column.</summary>
        private Worker Zuweisen(string id, int option, ulong afaVariante, out bool idOptionFrei)
        {
            // Each call loads its own worker, so earlier calls and the constructor's worker are
            // left alone.
            var w = Neu();
            Worker.SetCurrentWorkerInstance(w);
            // A new item built from the available field is placed in the free column, and the
            // dialog is shown the assignment that is already in use.
            var neu = new BindDataFieldItem(Feld(w, id));
            // Zero leaves the item's AfA variant as it was built.
            if (afaVariante != 0) neu.AfAVariante = afaVariante;
            // The field must already be assigned somewhere, and the call returns the file and the
            // item that use it, which the dialog needs.
            Assert.True(w.FindAssignedDataField(id, true, 1, out BindSourceFile datei, out BindDataFieldItem benutzt));
            using (var dlg = new DlgAssignUsedDataField(w, datei, datei, neu, benutzt))
            {
                var radio = Feld<RadioGroup>(dlg, "radioOptions");
                // The first radio option's enabled state is read before the dialog opens, so that
                // tests can check whether assigning as an identification field was offered.
                idOptionFrei = radio.Properties.Items[0].Enabled;
                // The option is chosen and OK pressed once the dialog shows, so ShowDialog returns
                // without any input from outside.
                dlg.Shown += (s, e) => { radio.SelectedIndex = option; Feld<SimpleButton>(dlg, "btnOk").PerformClick(); };
                Assert.Equal(DialogResult.OK, dlg.ShowDialog());
            }
            // The new item goes into the free column after the dialog, as the form does after it,
            // and the result is then saved and reloaded.
            Tabelle(w).SetDataFieldItem(Frei, neu);
            w.SaveConfiguration(_config);
            return Neu();
        }

        [Fact]
        public void DialogFuegtAlsIdentifikationsfeldEin()
        {
            var gelesen = Zuweisen("MDT_ID", BindDataFieldItem.OPTION_ASSIGN_AS_ID_FIELD, 0, out bool idOptionFrei);
            Assert.True(idOptionFrei);
            // FieldUse 1 marks the copy in the free column, while MDT_ID stays in column 0 as
            // before.
            Assert.Equal(1, Tabelle(gelesen).GetDataFieldItem(Frei).FieldUse);
            Assert.Equal("MDT_ID", Spalte(gelesen, 0));
        }

        [Fact]
        public void DialogVerschiebtDasUebernahmefeld()
        {
            // Moving takes the field out of its old column, so column 5 is expected to be empty
            // afterwards and the moved item has FieldUse 0.
            var gelesen = Zuweisen("WG_NUMMER", BindDataFieldItem.OPTION_MOVE_DATAFIELD_SET, 0, out bool idOptionFrei);
            Assert.False(idOptionFrei); // WG_NUMMER ist kein Identifikationsfeld
            Assert.Equal("WG_NUMMER", Spalte(gelesen, Frei));
            Assert.Equal(0, Tabelle(gelesen).GetDataFieldItem(Frei).FieldUse);
            Assert.Equal("", Spalte(gelesen, 5));
        }

        [Fact]
        public void DialogUebernimmtFuerAndereAfAVariante()
        {
            // Variant 1 is set on the new item before the dialog, and the saved copy in the free
            // column is expected to carry variant 2, while column 11 keeps its PER_BW_ENDE.
            var gelesen = Zuweisen("PER_BW_ENDE", BindDataFieldItem.OPTION_ASSIGN_DATAFIELD_AS_OTHER_AFA_VARIANTE, 1, out _);
            Assert.Equal("PER_BW_ENDE", Spalte(gelesen, Frei));
            Assert.Equal(2ul, Tabelle(gelesen).GetDataFieldItem(Frei).AfAVariante);
            Assert.Equal("PER_BW_ENDE", Spalte(gelesen, 11));
        }

        /// <summary>With the grid scrolled to the right, as the user leaves it; the columns are rebuilt and drawn again.</summary>
        [Fact]
        public void DatenfeldLoeschenEntferntDieZuordnung()
        {
            var gelesen = MitMainForm((form, w, view) =>
            {
                // Every column is widened to 300 pixels and the grid scrolled to its last column,
                // so the delete runs while the grid is scrolled away from its start.
                var dgv = (DataGridView)typeof(GridControl).GetProperty("Grid", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Feld<GridControl>(form, "gridSourceData"));
                foreach (DataGridViewColumn spalte in dgv.Columns) spalte.Width = 300;
                Fokus(view, 5);
                dgv.FirstDisplayedScrollingColumnIndex = dgv.ColumnCount - 1;
                // The focused column 5 loses its field, and the neighbouring column 4 must keep
                // WG_FIBUKONTO.
                Rufe(form, "btnDeleteDataField_ItemClick", null, null);
                // Drawing the grid to a bitmap paints the rebuilt columns at the current scroll
                // position, so an error there fails the test inside the action.
                using (var bild = new System.Drawing.Bitmap(dgv.Width, dgv.Height))
                    dgv.DrawToBitmap(bild, new System.Drawing.Rectangle(0, 0, dgv.Width, dgv.Height));
            });
            Assert.Equal("", Spalte(gelesen, 5));
            Assert.Equal("WG_FIBUKONTO", Spalte(gelesen, 4));
        }

        [Fact]
        public void SpaltenNachLinksUndRechtsVerschieben()
        {
            var gelesen = MitMainForm((form, w, view) =>
            {
                // Column 4 holds WG_FIBUKONTO, and moving it left puts it in the free column 3,
                // with the focus following it.
                Fokus(view, Frei + 1);
                Rufe(form, "btnMoveDataFieldsToLeft_ItemClick", null, null);
                Assert.Equal("WG_FIBUKONTO", Spalte(w, Frei));
                Assert.Equal(Frei, view.FocusedColumn.AbsoluteIndex);
                Fokus(view, 1);
                // The right move starts from column 1 after the left move has left column 4 empty,
                // and the expected order has column 1 empty with WG_FIBUKONTO back in column 4.
                Rufe(form, "btnMoveDataFieldsToRight_ItemClick", null, null);
            });
            Assert.Equal(new[] { "MDT_ID", "", "WJ_ID", "WJ_VON", "WG_FIBUKONTO", "WG_NUMMER" }, Enumerable.Range(0, 6).Select(i => Spalte(gelesen, i)));
        }

        [Fact]
        public void AnzahlDatensaetzeZeigtMehrZeilenVonVorn()
        {
            var csv = Path.Combine(_dir, "csv", "anlagen.csv");
            var zeilen = File.ReadAllLines(csv).ToList();
            // The file becomes its first line followed by four copies of all the other lines, so
            // there are more data lines than the grid shows at first.
            File.WriteAllLines(csv, new[] { zeilen[0] }.Concat(Enumerable.Range(0, 4).SelectMany(i => zeilen.Skip(1))));
            var rows = new List<int>();
            string ersteZeile = null;
            MitMainForm((form, w, view) =>
            {
                rows.Add(view.RowCount);
                // typed into the spin box and taken with Enter
                var anzahl = Alle(form).OfType<SpinEdit>().Single();
                var feld = Alle(anzahl).OfType<NumericUpDown>().Single();
                // Setting the spin box's text and then raising OnKeyDown with Enter acts as typing
                // the amount and confirming it.
                feld.Text = "14";
                typeof(Control).GetMethod("OnKeyDown", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(feld, new object[] { new KeyEventArgs(Keys.Enter) });
                rows.Add(view.RowCount);
                // Row 3 of column 6 shows the same name as before the change, so the larger amount
                // is read again from the start of the file.
                ersteZeile = view.GetRowCellDisplayText(3, view.Columns[6]);
            });
            // The asserted counts go from 2 + 10 to 2 + 14, so the typed amount of 14 raises the
            // shown rows by four over the first count.
            Assert.Equal(new[] { 2 + 10, 2 + 14 }, rows);
            Assert.Equal("PKW", ersteZeile);
        }

        [Fact]
        public void DateiAktualisierenLiestDieGeaenderteDateiUndBehaeltDieZuordnung()
        {
            var csv = Path.Combine(_dir, "csv", "anlagen.csv");
            string text = null;
            var gelesen = MitMainForm((form, w, view) =>
            {
                // The file is changed on disk while the form is open, and only the refresh button
                // should make the grid show the change.
                File.WriteAllText(csv, File.ReadAllText(csv).Replace("PKW", "Transporter"));
                Rufe(form, "btnRefreshSourceFile_ItemClick", null, null);
                text = view.GetRowCellDisplayText(3, view.Columns[6]);
            });
            Assert.Equal("Transporter", text);
            // After the refresh, column 6 must still hold WG_BEZEICHNUNG in the saved
            // configuration.
            Assert.Equal("WG_BEZEICHNUNG", Spalte(gelesen, 6));
        }

        [Fact]
        public void AlleDateitypenAnzeigenZeigtAuchAndereDateien()
        {
            var sichtbar = new List<bool>();
            MitMainForm((form, w, view) =>
            {
                var quellen = Feld<ViewSourceItems>(form, "viewSourceItems");
                var liste = Feld<GridView>(quellen, "gridViewSourceItems");
                int index = quellen.GetSourceFileList().FindIndex(f => f.Title == "liesmich.txt");
                // GetVisibleIndex is negative for a row that the list's filter hides, so zu is
                // true only while liesmich.txt is shown.
                Func<bool> zu = () => liste.GetVisibleIndex(liste.GetRowHandle(index)) >= 0;
                sichtbar.Add(zu());
                // Checking the box for all files must make the text file appear, after it was
                // hidden before.
                Feld<CheckEdit>(quellen, "chkAllItems").Checked = true;
                sichtbar.Add(zu());
            });
            Assert.Equal(new[] { false, true }, sichtbar);
        }

        /// <summary>"Andere Datei auswählen" on the configured file that is no longer found: the file chosen in the
        /// file dialog takes over its assignments.</summary>
        [Fact]
        public void AndereQuelldateiUebernimmtDieZuordnungen()
        {
            string neu = Path.Combine(_dir, "csv", "neu.csv");
            // Renaming the configured file leaves the configuration pointing at a missing file,
            // which the list reports through an error message on that entry.
            File.Move(Path.Combine(_dir, "csv", "anlagen.csv"), neu);
            Exception fehler = null;
            var form = new MainForm(_xmlPath);
            form.Shown += (s, e) => form.BeginInvoke((Action)(() =>
            {
                try
                {
                    var quellen = Feld<ViewSourceItems>(form, "viewSourceItems");
                    var alt = quellen.GetSourceFileList().Single(f => f.HasUserData);
                    Assert.False(string.IsNullOrEmpty(alt.ErrorMessage));
                    // as the right click on the file: the menu holds the file
                    Feld<ContextMenu>(quellen, "contextMenuSourceItems").Tag = alt;
                    // The answering timer starts before the handler opens its modal file dialog,
                    // and its ticks then run inside that dialog's message loop.
                    DateiImDialog(neu);
                    Rufe(quellen, "menuItemChooseOtherFile_Click", null, EventArgs.Empty);
                }
                catch (Exception ex) { fehler = ex; }
                finally { Feld<Worker>(form, "_worker").SaveConfiguration(_config); form.Close(); }
            }));
            string config = _config, root = Path.Combine(_dir, "csv");
            form.ShowDialog(ref config, ref root);
            if (fehler != null) throw new Exception(fehler.Message, fehler);
            var gelesen = Neu();
            // The chosen file takes over the missing file's assignment of column 6.
            Assert.Equal("WG_BEZEICHNUNG", gelesen.SourceFiles.Single(f => f.Title == "neu.csv").GetDataTable(gelesen, false).GetDataFieldItem(6).DorrinexID);
        }

        /// <summary>Answers the file dialog that opens next with the given file, as a user types it and clicks OK.</summary>
        private static void DateiImDialog(string pfad)
        {
            // Forms open before the dialog are remembered, so the first new visible form is taken
            // to be the file dialog.
            var bekannt = Application.OpenForms.Cast<Form>().ToList();
            var timer = new Timer { Interval = 200 };
            timer.Tick += (t, a) =>
            {
                var dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => !bekannt.Contains(f) && f.Visible);
                if (dialog == null) return;
                // The timer disposes itself on the first match, so it answers exactly one dialog.
                timer.Dispose();
                // The first editable combo box is where the path is typed, and the accept button
                // then confirms the dialog as OK would.
                Alle(dialog).OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = pfad;
                dialog.AcceptButton.PerformClick();
            };
            timer.Start();
        }

        /// <summary>"Andere Datei auswählen" on a file without assignments, choosing that same file: it stays in the list.</summary>
        [Fact]
        public void DieselbeDateiNochmalGewaehltBleibtInDerListe()
        {
            var titel = new List<string>();
            MitMainForm((form, w, view) =>
            {
                var quellen = Feld<ViewSourceItems>(form, "viewSourceItems");
                Feld<ContextMenu>(quellen, "contextMenuSourceItems").Tag = quellen.GetSourceFileList().Single(f => f.Title == "liesmich.txt");
                DateiImDialog(Path.Combine(_dir, "csv", "liesmich.txt"));
                // Choosing the same file again must not drop it from the configuration's source
                // list.
                Rufe(quellen, "menuItemChooseOtherFile_Click", null, EventArgs.Empty);
                titel.AddRange(w.Configuration.SourceFileList.Select(f => f.Title));
            });
            Assert.Contains("liesmich.txt", titel);
        }

        /// <summary>
        /// Focusing the column is what makes the settings panel show that column's field, and the
        /// panel is returned for the test to use.
        /// </summary>
        private static DataFieldSettings Einstellungen(MainForm form, GridView view, int column)
        {
            Fokus(view, column);
            return Feld<DataFieldSettings>(form, "dataFieldSettings");
        }

        [Fact]
        public void BedingungenWerdenGespeichert()
        {
            var gelesen = MitMainForm((form, w, view) =>
            {
                var settings = Einstellungen(form, view, 9);
                var seite = Feld<XtraTabPage>(settings, "pageBedingungen");
                Assert.True(seite.PageVisible);
                Feld<XtraTabControl>(settings, "tabControl").SelectedTabPage = seite;
                var grid = Feld<GridControl>(Feld<ViewDataFieldCondition>(settings, "viewDataFieldCondition"), "gridDataFieldConditions");
                var bedingungen = (GridView)grid.MainView;
                // the value typed first into the new row, before a column is chosen
                bedingungen.FocusedColumn = bedingungen.Columns["BindValue"];
                // The handle int.MinValue + 1 is the grid's new-item row, so typing the value
                // there creates the condition.
                bedingungen.FocusedRowHandle = int.MinValue + 1;
                Editor(bedingungen, "2");
                var bedingung = ((BindDataFieldConditionList)grid.DataSource).Single();
                // The other properties are set on the created condition itself, and the reload
                // checks column 0, value 2, the target field and the adding mode.
                bedingung.BindSpalte = "0";
                bedingung.BindModus = BindDataFieldCondition.MODUS_ADDIEREN;
                bedingung.BindTargetDorrinexID = w.GetDataFieldByDorrinexID("PER_AKHK_ABGAENGE");
            });
            var c = Tabelle(gelesen).GetDataFieldItem(9).DataField.ConditionList.Single();
            Assert.Equal(("0", "2", "PER_AKHK_ABGAENGE"), (c.ColumnName, c.Value, c.TargetDorrinexID));
            Assert.Equal(Common.Business.Anl.ImportTool.Configuration.DataFieldCondition.ModusEnum.Addieren, c.Modus);
        }

        [Fact]
        public void VerknuepfungMitAndererDateiWirdGespeichert()
        {
            var gelesen = MitMainForm((form, w, view) =>
            {
                Fokus(view, Frei);
                // GEN_CONNECTION is assigned through the cell's editor, which must make the link
                // page visible in the settings panel.
                Editor(view, Feld(w, "GEN_CONNECTION"));
                var settings = Feld<DataFieldSettings>(form, "dataFieldSettings");
                Assert.True(Feld<XtraTabPage>(settings, "pageVerknuepfung").PageVisible);
                var verknuepfung = Feld<ViewTableConnection>(settings, "viewTableConnection");
                var quellen = Feld<ViewSourceItems>(verknuepfung, "viewSourceItems");
                // Selecting another file first makes the second call a change of selection to
                // anlagen.csv, whose columns then fill the check list.
                quellen.SelectSourceFile(quellen.GetSourceFileList().Single(f => f.Title == "liesmich.txt"));
                quellen.SelectSourceFile(quellen.GetSourceFileList().Single(f => f.Title == "anlagen.csv"));
                var spalten = Feld<CheckedListBoxControl>(verknuepfung, "listBoxDataFields");
                spalten.SetItemChecked(spalten.FindString("5"), true);
                // DoEvents lets queued messages run before the action returns and the
                // configuration is saved.
                Application.DoEvents();
            });
            var feld = Tabelle(gelesen).GetDataFieldItem(Frei);
            Assert.Equal(("GEN_CONNECTION", "anlagen.csv", "5"), (feld.DorrinexID, feld.ConnectedSourceFile, feld.ConnectedColumnKey));
        }

        [Fact]
        public void EigeneParameterWerdenGespeichert()
        {
            var gelesen = MitMainForm((form, w, view) =>
            {
                // PER_BW_ENDE has only the AfA variant option, which is shown in expert mode alone
                var settings = Einstellungen(form, view, 11);
                var seite = Feld<XtraTabPage>(settings, "pageDatenfeldeinstellungen");
                // Before a custom field is assigned, the settings page is visible only in expert
                // mode.
                Assert.Equal(w.ExpertMode, seite.PageVisible);
                Fokus(view, Frei);
                Editor(view, Feld(w, "WG_FREIES_FELD_VALUE"));
                Assert.True(seite.PageVisible);
                Feld<XtraTabControl>(settings, "tabControl").SelectedTabPage = seite;
                // The first text box in the panel's first child holds the category option that is
                // asserted after the reload.
                var kategorie = Feld<System.Windows.Forms.Panel>(settings, "panelDatenfeldeinstellungen").Controls[0].Controls.OfType<TextEdit>().First();
                kategorie.EditValue = "Fuhrpark";
                // WriteValue pushes the edited text through the binding into the option, since
                // nothing else here commits the edit before saving.
                kategorie.DataBindings[0].WriteValue();
            });
            var option = Tabelle(gelesen).GetDataFieldItem(Frei).DataField.CustomDataFieldOptions.FindParamByDorrinexID("OPT_FREIES_FELD_KATEGORIE");
            Assert.Equal("Fuhrpark", option.Value?.ToString());
        }

        [Fact]
        public void WertzuordnungWirdGespeichert()
        {
            var gelesen = MitMainForm((form, w, view) =>
            {
                Fokus(view, Frei);
                Editor(view, Feld(w, "WG_ZUGANGSART"));
                var settings = Feld<DataFieldSettings>(form, "dataFieldSettings");
                Assert.True(Feld<XtraTabPage>(settings, "pageWertzuordnungen").PageVisible);
                var mappings = Feld<GridView>(settings, "gridViewMappings");
                mappings.FocusedColumn = mappings.Columns["Caption"];
                // The mapping row is found by its external value, and the caption typed into it
                // picks the internal value WG_ZUGANGSART_KAUF, which the reload checks.
                mappings.FocusedRowHandle = mappings.GetRowHandle(((BindDataFieldMappingList)mappings.DataSource).FindIndex(m => m.ExternalValue == "31.12.2024"));
                Editor(mappings, "Kauf");
            });
            var mapping = Tabelle(gelesen).GetDataFieldItem(Frei).DataField.ValueMappings.FindByExternalValue("31.12.2024");
            Assert.Equal("WG_ZUGANGSART_KAUF", mapping?.DorrinexID);
        }
    }
}
