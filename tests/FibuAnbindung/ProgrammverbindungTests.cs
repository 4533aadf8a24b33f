/*
 * Opens the account-mapping editor as the shell would, for client 11, over a copy of the engine's
 * data file, and checks editing, saving, deleting and printing through its private controls. Feld
 * and Aufruf reach those private fields and handlers by reflection, and the other test classes of
 * this namespace use them too. A mapping saved in one window is written to the copied file at
 * once, so a second window built from scratch reads it back. The delete is then checked both in
 * the grid and in the file.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using Dorrinex.App.Anl.FibuAnbindung;
using Dorrinex.Business.Anl.FibuAnbindung;
using Dorrinex.Tests.ImportTool;
using WeldeVia.Definitions;
using Xunit;

namespace Dorrinex.Tests.FibuAnbindung
{
    /// <summary>
    /// The mapping editor (001 MainControl) as the shell opens it for client 11 with client control on
    /// ("#AnlParams"), over a copy of the engine stand-in's seed data: the edit mode, a new mapping
    /// entered in the detail view and saved, seen again by a new view (a restart), deleted with the
    /// toolbar's delete after confirming.
    /// </summary>
    public class ProgrammverbindungTests : IDisposable
    {
        /// <summary>
        /// One folder per test instance, removed in Dispose.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "anl-fibu-" + Guid.NewGuid().ToString("N"));
        private readonly CultureInfo _culture = Thread.CurrentThread.CurrentCulture;

        public ProgrammverbindungTests()
        {
            Directory.CreateDirectory(_dir);
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "engine.xml"), Engine);
            Environment.SetEnvironmentVariable("WELDEVIA_DATA", Engine);
            ResourceConnection.CurrentConnectionType = ResourceConnection.ConnectionType.DORRINEX;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
        }

        public void Dispose()
        {
            Thread.CurrentThread.CurrentCulture = _culture;
            Environment.SetEnvironmentVariable("WELDEVIA_DATA", null);
            Directory.Delete(_dir, true);
        }

        private string Engine => Path.Combine(_dir, "engine.xml");

        /// <summary>
        /// Reads a non-public instance field declared on the object's runtime type; a private field
        /// of a base class is not found, and an unknown name ends in a NullReferenceException from
        /// the null FieldInfo.
        /// </summary>
        internal static T Feld<T>(object o, string name) =>
            (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);

        /// <summary>
        /// Calls a non-public instance method. With no arguments it passes null, for parameterless
        /// methods such as OnNew; otherwise the object itself goes first as sender, so
        /// Aufruf(dialog, "x", EventArgs.Empty) invokes x(dialog, EventArgs.Empty).
        /// </summary>
        internal static void Aufruf(object o, string name, params object[] argumente) =>
            o.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(o, argumente.Length == 0 ? null : new object[] { o }.Concat(argumente).ToArray());

        /// <summary>The view as the shell opens it: created, HandleLink with the link's values, shown in a window.</summary>
        private static MainControl Oeffnen(Form window)
        {
            var control = new MainControl { Dock = DockStyle.Fill };
            // The eight link values are passed as strings before the control is added to the
            // window and shown.
            control.HandleLink("3", "1", "11", "1", "1", "2", "2", "1");
            window.Controls.Add(control);
            window.Show();
            return control;
        }

        /// <summary>
        /// The grid's data source is copied into a list, so a list already taken does not change
        /// with the grid.
        /// </summary>
        private static List<AnlFibuZuordnung> Zeilen(MainControl control) =>
            ((IEnumerable<AnlFibuZuordnung>)Feld<GridControl>(control, "gridBewegungen").DataSource).ToList();

        /// <summary>The editor under the grid shows whole: its buttons lie inside the split's lower panel.</summary>
        private static void GanzSichtbar(ZuordnungDetail detail)
        {
            var speichern = Feld<SimpleButton>(detail, "_btnSpeichern");
            // The failure message carries both heights to show by how much the button overflows.
            Assert.True(speichern.Bottom <= detail.Parent.ClientSize.Height, speichern.Bottom + " > " + detail.Parent.ClientSize.Height);
        }

        [Fact]
        public void ZuordnungWirdAngelegtGespeichertUndGeloescht()
        {
            using (var window = new Form { Size = new System.Drawing.Size(1000, 700) })
            {
                var control = Oeffnen(window);
                // Before any edit the grid holds the two seeded rows, AfA and then SofortGWG.
                Assert.Equal(new[] { AnlEnums.Bewegung.AfA, AnlEnums.Bewegung.SofortGWG }, Zeilen(control).Select(z => z.Bewegung).ToArray());

                // Edit mode is switched on first, then OnNew opens the detail editor under the
                // grid.
                Feld<BarCheckItem>(control, "barCheckEditMode").Checked = true;
                Aufruf(control, "OnNew");
                var detail = Feld<ZuordnungDetail>(control, "_detailView");
                GanzSichtbar(detail);
                var bewegung = Feld<ComboBoxEdit>(detail, "_cbBewegung");
                // The movement is chosen by the item's display text, not by its position in the
                // list.
                bewegung.EditValue = bewegung.Properties.Items.Cast<object>().Single(i => i.ToString() == "Sonderabschreibung");
                Feld<CheckEdit>(detail, "_chkUebergreifend").Checked = false;
                Feld<ButtonEdit>(detail, "_txtZuordnung").EditValue = "420";
                Feld<ButtonEdit>(detail, "_txtKonto").EditValue = "4830";
                Feld<ButtonEdit>(detail, "_txtGegenKonto").EditValue = "420";
                Feld<TextEdit>(detail, "_txtBuchungsText").EditValue = "Sonderabschreibung BGA";
                // Save must succeed, and the record is on disk at once, as the next lines read it
                // from the file.
                Assert.True(detail.Save());

                // Exactly one mapping record for client 11 exists; the seeded rows are not stored
                // as client-11 records, as the check at the end confirms.
                var satz = XDocument.Load(Engine).Root.Elements("Satz").Single(s => (string)s.Attribute("Art") == "AnlFibuZuordnung" && (string)s.Attribute("Mandant") == "11");
                Assert.Equal("420", satz.Elements("W").Single(w => (string)w.Attribute("k") == "Zuordnung").Value);
                // TearDown releases the view before the window is disposed, and the second window
                // then starts from the file alone.
                control.TearDown();
            }

            using (var window = new Form { Size = new System.Drawing.Size(1000, 700) })
            using (new Dialoge(DialogResult.Yes))
            {
                var control = Oeffnen(window);
                var neu = Zeilen(control).Single(z => z.Bewegung == AnlEnums.Bewegung.SAfA);
                Assert.Equal(AnlEnums.ZuordnungsStatus.Mandant, neu.ZuordnungsStatus);
                // Konto is a double, hence 4830d.
                Assert.Equal(4830d, neu.Konto);
                Assert.Equal("Sonderabschreibung BGA", neu.BuchungsText);

                var view = Feld<DevExpress.XtraGrid.Views.Grid.GridView>(control, "gridViewBewegungen");
                // Groups are expanded first so the new row has a visible row handle, to which its
                // data-source index is then converted.
                view.ExpandAllGroups();
                view.FocusedRowHandle = view.GetRowHandle(Zeilen(control).IndexOf(neu));
                Aufruf(control, "OnDelete");
                Assert.DoesNotContain(Zeilen(control), z => z.Bewegung == AnlEnums.Bewegung.SAfA);
                // After the delete a new entry is opened again to check that the editor still fits
                // below the grid.
                Aufruf(control, "OnNew");
                GanzSichtbar(Feld<ZuordnungDetail>(control, "_detailView"));
                control.TearDown();
            }
            // The deletion reaches the file too: no client-11 mapping record remains.
            Assert.DoesNotContain(XDocument.Load(Engine).Root.Elements("Satz"), s => (string)s.Attribute("Art") == "AnlFibuZuordnung" && (string)s.Attribute("Mandant") == "11");
        }

        /// <summary>Printing (toolbar "Drucken"): the report over the active grid with the current client's address and the
        /// office stamp, written as a PDF preview that lists the grid's mapping rows (groups expanded) and numbers its pages.</summary>
        [Fact]
        public void DruckZeigtMandantKanzleistempelUndRaster()
        {
            // The report reads the current client's address, so client 11 is set in static state
            // first.
            Dorrinex.Business.Global.Base.MandantFactory.CurrentMandantNr = 11;
            using (var window = new Form { Size = new System.Drawing.Size(1000, 700) })
            {
                var control = Oeffnen(window);
                var grid = Feld<GridControl>(control, "gridBewegungen");
                var report = new Report(grid, 11);
                // The expected label lines are joined with the platform's line break before
                // comparing.
                Assert.Equal("Anlagen Muster AG\r\nHauptstraße 1\r\n12345 Musterstadt\r\nMandant 11".Replace("\r\n", Environment.NewLine),
                    Feld<DevExpress.XtraReports.UI.XRLabel>(report, "lblMandant").Text);
                Assert.StartsWith("Steuerkanzlei Beispiel", Feld<DevExpress.XtraReports.UI.XRLabel>(report, "lblKanzleiText").Text);
                // The preview is written to a PDF whose path the report class exposes; its text
                // items are read out and the file removed.
                report.ShowPreviewDialog();
                var texte = Dorrinex.Tests.ImportTool.PruefungsprotokollTests.PdfTexte(DevExpress.XtraReports.UI.XtraReport.LastPreviewFile);
                File.Delete(DevExpress.XtraReports.UI.XtraReport.LastPreviewFile);
                // each mapping row: asset account (all: *), account, contra account, booking text, level
                int zeile = texte.IndexOf("Sofortabschreibung GWG");
                // The failure message joins all text items found, to show what the PDF held.
                Assert.True(zeile >= 2, string.Join(" | ", texte));
                Assert.Equal(new[] { "*", "4855", "*", "Sofortabschreibung GWG", "Standard" }, texte.Skip(zeile - 3).Take(5));
                Assert.Contains("4830", texte);
                Assert.Contains("Seite 1 von 1", texte);
                control.TearDown();
            }
        }
    }
}
