/*
 * Each test works on its own copy of the seed data and opens the control as often as it needs,
 * once per client or mode. Klicken runs a private handler by reflection while a timer answers the
 * modal dialogs the handler opens, and it records their titles. Auswaehlen sets the grid selection
 * before a handler runs. Reopening a control with Oeffnen reads back what the earlier one saved,
 * so the final asserts check the stored state, not a grid still in memory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Common.App.Global.Elster.VastBRM;
using Common.Business.Global.Elster.VastBRM;
using Common.UI.Global.Elster;
using DevExpress.XtraGrid.Views.Grid;
using WeldeVia.Definitions;
using Xunit;

namespace Dorrinex.Tests.Elster
{
    /// <summary>
    /// The VaSt rights control (008) as the shell opens it (Initialize, BuildUp), its buttons and menu items
    /// through their handlers, over a copy of the engine stand-in's seed data (clients 20-23, two certificates).
    /// Dialogs and message boxes are answered by a timer while a handler waits for them.
    /// </summary>
    public class VastBRMTests : IDisposable
    {
        /// <summary>
        /// These are the ids of the two seed certificates. Zertifikat selects the office one at
        /// list index 0 and any other guid at index 1.
        /// </summary>
        private const string KanzleiZertifikat = "6f1c0e2a-2090-4a51-9c1e-0000000020a0";
        private const string PersoenlichesZertifikat = "6f1c0e2a-2091-4a51-9c1e-0000000020a1";
        /// <summary>
        /// The directory name is unique for each test class instance, so no two tests share a data
        /// copy.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "vast-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// These are the windows made by Oeffnen, which returns only the control; Dispose closes
        /// them after the test.
        /// </summary>
        private readonly List<Form> _fenster = new List<Form>();

        public VastBRMTests()
        {
            // The engine file is copied before the variable points at it, so whatever a test saves
            // lands in the copy and never in the seed file.
            Directory.CreateDirectory(_dir);
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "engine.xml"), Path.Combine(_dir, "engine.xml"));
            Environment.SetEnvironmentVariable("WELDEVIA_DATA", Path.Combine(_dir, "engine.xml"));
            ResourceConnection.CurrentConnectionType = ResourceConnection.ConnectionType.DORRINEX;
        }

        public void Dispose()
        {
            // The windows are disposed before the directory holding their data is deleted.
            foreach (var form in _fenster)
                form.Dispose();
            Environment.SetEnvironmentVariable("WELDEVIA_DATA", null);
            Directory.Delete(_dir, true);
        }

        /// <summary>Opens the control in a window as the shell does.</summary>
        private VastBRMControl Oeffnen(string mandantNr = "", string modus = "", string jahr = "")
        {
            var control = new VastBRMControl { Dock = DockStyle.Fill };
            var form = new Form { Size = new System.Drawing.Size(1000, 600) };
            form.Controls.Add(control);
            _fenster.Add(form);
            // Initialize runs before BuildUp, in the shell's order; the empty defaults leave the
            // control without a fixed client or mode.
            control.Initialize(modus, jahr, mandantNr, "", "0", "1");
            control.BuildUp();
            form.Show();
            // DoEvents lets the messages queued by Show run before the test reads the grid.
            Application.DoEvents();
            return control;
        }

        private static GridView Grid(VastBRMControl control) => Feld<GridView>(control, "gridView1");

        /// <summary>
        /// Only fields declared on the runtime type itself are found; a missing name makes GetValue
        /// fail on a null field.
        /// </summary>
        private static T Feld<T>(object o, string name) => (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);

        private static List<IVastRecht> Rechte(VastBRMControl control)
        {
            var grid = Grid(control);
            // The rights come back in the order the grid shows them, one per row handle from 0 to
            // RowCount - 1.
            return Enumerable.Range(0, grid.RowCount).Select(h => (IVastRecht)grid.GetRow(h)).ToList();
        }

        private static void Auswaehlen(VastBRMControl control, Func<IVastRecht, bool> welche)
        {
            var grid = Grid(control);
            // The old selection is cleared first, so only the rows matching welche end up
            // selected.
            grid.ClearSelection();
            for (int h = 0; h < grid.RowCount; h++)
                if (welche((IVastRecht)grid.GetRow(h)))
                    grid.SelectRow(h);
        }

        /// <summary>
        /// Runs a handler of the control; the dialogs it opens meanwhile are answered by <paramref name="antwort"/>
        /// (else Yes / OK). Returns the titles of the dialogs in the order they came.
        /// </summary>
        private static List<string> Klicken(object control, string handler, Func<Form, bool> antwort = null)
        {
            // This snapshot keeps the control's own windows from being taken for dialogs; each
            // answered dialog is added at 371, so it is not answered again while it closes.
            var vorher = Application.OpenForms.Cast<Form>().ToList();
            var titel = new List<string>();
            // Ticks come through while the handler runs only because a modal dialog runs its own
            // message loop; a handler that opens no dialog returns before the first tick.
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                var dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => !vorher.Contains(f) && f.Visible && f.Modal);
                if (dialog == null)
                    return;
                vorher.Add(dialog);
                // The prefix separates an error dialog from a normal one with the same title, as
                // in "Fehler: VaSt Berechtigungen beantragen".
                titel.Add(dialog is FehlerDialog ? "Fehler: " + dialog.Text : dialog.Text);
                // When the callback returns false, the default answer is given. Zertifikat, for
                // example, answers only the certificate dialog, so the result message after it
                // still gets Yes or OK here.
                if (antwort == null || !antwort(dialog))
                {
                    // Mono's message box buttons carry no DialogResult: they are found by their text.
                    var buttons = Alle(dialog).OfType<Button>().ToList();
                    // Yes is preferred over OK. The ampersand is stripped because a mnemonic turns
                    // "Yes" into "&Yes"; a dialog with neither button is closed.
                    var button = buttons.FirstOrDefault(b => b.DialogResult == DialogResult.Yes || b.Text.Replace("&", "") == "Yes")
                                 ?? buttons.FirstOrDefault(b => b.DialogResult == DialogResult.OK || b.Text == "OK");
                    if (button != null) button.PerformClick(); else dialog.Close();
                }
            };
            timer.Start();
            try
            {
                var method = control.GetType().GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic);
                // The sender is always null. The second argument is EventArgs.Empty only when the
                // parameter type is exactly EventArgs; any more specific type gets null.
                method.Invoke(control, new object[] { null, method.GetParameters()[1].ParameterType == typeof(EventArgs) ? EventArgs.Empty : null });
            }
            finally
            {
                // The timer is disposed even when the handler throws, so it answers no dialogs
                // after this call.
                timer.Dispose();
            }
            return titel;
        }

        /// <summary>
        /// Walks depth-first: each control comes before its children, so First picks the outermost
        /// match.
        /// </summary>
        private static IEnumerable<Control> Alle(Control c) => c.Controls.Cast<Control>().SelectMany(k => new[] { k }.Concat(Alle(k)));

        /// <summary>Picks the certificate of the given guid in the certificate dialog.</summary>
        private static Func<Form, bool> Zertifikat(string guid) => dialog =>
        {
            // Any other dialog gets false and so the default answer from Klicken.
            if (!(dialog is ZertifikatsAuswahlDialog auswahl))
                return false;
            var liste = Alle(auswahl).OfType<ListBox>().First();
            liste.SelectedIndex = guid == KanzleiZertifikat ? 0 : 1;
            // Checks that the index chosen above really selects the wanted certificate before the
            // dialog is confirmed.
            Assert.Equal(guid, auswahl.Certificate.Id);
            // Setting DialogResult closes the modal dialog; returning true keeps Klicken from also
            // pressing a button.
            auswahl.DialogResult = DialogResult.OK;
            return true;
        };

        /// <summary>Adds client 20 (taxpayer and spouse) and requests both rights with the office certificate.</summary>
        private VastBRMControl Beantragt()
        {
            var control = Oeffnen("20");
            // With client 20 fixed, adding opens no picker and creates the taxpayer's and the
            // spouse's rights directly.
            Klicken(control, "barButtonItemAdd_ItemClick");
            Auswaehlen(control, r => true);
            // The request asks for a certificate first and then shows its result.
            Assert.Equal(new[] { "Zertifikat auswählen", "VaSt Berechtigungen beantragen" }, Klicken(control, "barButtonItemRechtBeantragen_ItemClick", Zertifikat(KanzleiZertifikat)));
            return control;
        }

        private void Freischalten(VastBRMControl control)
        {
            Klicken(control, "barButtonItemRechtFreischalten_ItemClick", dialog =>
            {
                if (!(dialog is FreischaltDialog))
                    return false;
                var grid = Alle(dialog).OfType<DataGridView>().First();
                foreach (DataGridViewRow row in grid.Rows)
                    row.Cells[2].Value = "ABCD-1234-EF";
                Alle(dialog).OfType<Button>().First(b => b.Name == "simpleButton1").PerformClick();
                return true;
            });
        }

        [Fact]
        public void Hinzufuegen_legt_Steuerpflichtigen_und_Ehegatten_an_und_meldet_fehlende_IdNr()
        {
            // without a fixed client the picker "MandantKanzlei" offers the engine's clients
            var control = Oeffnen();
            var meldungen = new List<string>();
            Assert.Equal(new[] { "Mandanten / Kanzleien auswählen", "Fehler: Vast Rechte hinzufügen" }, Klicken(control, "barButtonItemAdd_ItemClick", dialog =>
            {
                // The error dialog's list is recorded, and since it has no CheckedListBox the
                // callback returns false and the dialog gets the default answer.
                if (dialog is FehlerDialog)
                    meldungen.AddRange(Alle(dialog).OfType<ListBox>().Single().Items.Cast<string>());
                var liste = Alle(dialog).OfType<CheckedListBox>().SingleOrDefault();
                if (liste == null)
                    return false;
                for (int i = 0; i < liste.Items.Count; i++)
                    liste.SetItemChecked(i, liste.Items[i].ToString().StartsWith("20 ") || liste.Items[i].ToString().StartsWith("22 "));
                Alle(dialog).OfType<Button>().Single(b => b.DialogResult == DialogResult.OK).PerformClick();
                return true;
            }));

            // Client 22 is refused for its missing tax id, so reopening it at 456 shows no rights,
            // while client 20 got both people.
            Assert.Equal(new[] { "Der Steuerpflichtige Ohneid, Dieter der Mandantennummer 22 hat keine Steueridentnummer. Es wurde kein Antrag erstellt." }, meldungen);
            var rechte = Rechte(Oeffnen("20"));
            Assert.Equal(new[] { "20 Dr. Muster, Anna", "20 Muster, Bernd" }, rechte.Select(r => r.Ordnungsbegriff).OrderBy(o => o));
            Assert.All(rechte, r => Assert.Equal(AntragsStatus.Nicht_Beantragt, r.Status));
            Assert.Empty(Rechte(Oeffnen("22")));
        }

        [Fact]
        public void Beantragen_Freischalten_Stornieren_aendern_den_Status()
        {
            var control = Beantragt();
            // After the request every right is Offen, carries the office certificate and has a
            // request id.
            Assert.All(Rechte(control), r => { Assert.Equal(AntragsStatus.Offen, r.Status); Assert.Equal(KanzleiZertifikat, r.CertGuid); Assert.NotEmpty(r.AntragsId); });

            // an open request is refused a second time by ELSTER: the answer lists the error
            Auswaehlen(control, r => r.Vorname == "Anna");
            Assert.Equal(new[] { "Zertifikat auswählen", "Fehler: VaSt Berechtigungen beantragen" }, Klicken(control, "barButtonItemRechtBeantragen_ItemClick", Zertifikat(KanzleiZertifikat)));
            // The refused right keeps the error line of the answer, its code before the semicolon.
            Assert.StartsWith("610301020;", Rechte(control).Single(r => r.Vorname == "Anna").Fehler);
            // Only Anna is still selected, so only her right is unlocked, which the reopened data
            // at 474 shows as Genehmigt.
            Freischalten(control);
            Auswaehlen(control, r => r.Vorname == "Bernd");
            // Cancelling asks for confirmation first and then shows its result.
            Assert.Equal(new[] { "Stornieren bestätigen", "VaSt Berechtigungen stornieren" }, Klicken(control, "barButtonItemStorno_ItemClick"));

            var rechte = Rechte(Oeffnen("20"));
            Assert.Equal(AntragsStatus.Genehmigt, rechte.Single(r => r.Vorname == "Anna").Status);
            Assert.Equal(AntragsStatus.Storniert, rechte.Single(r => r.Vorname == "Bernd").Status);
        }

        [Fact]
        public void Stornieren_mit_verschiedenen_Zertifikaten_wird_abgelehnt()
        {
            var control = Oeffnen("20");
            Klicken(control, "barButtonItemAdd_ItemClick");
            Auswaehlen(control, r => r.Vorname == "Anna");
            Klicken(control, "barButtonItemRechtBeantragen_ItemClick", Zertifikat(KanzleiZertifikat));
            Auswaehlen(control, r => r.Vorname == "Bernd");
            // Anna and Bernd are requested with different certificates, one request per person.
            Klicken(control, "barButtonItemRechtBeantragen_ItemClick", Zertifikat(PersoenlichesZertifikat));

            Auswaehlen(control, r => true);
            // Cancelling both rights together ends in a notice instead of a result, and the
            // reopened data shows no status changed.
            Assert.Equal(new[] { "Stornieren bestätigen", "Hinweis" }, Klicken(control, "barButtonItemStorno_ItemClick"));
            Assert.All(Rechte(Oeffnen("20")), r => Assert.Equal(AntragsStatus.Offen, r.Status));
        }

        [Fact]
        public void Abruf_der_Rechteliste_gleicht_Status_ab_und_legt_fehlende_Rechte_an()
        {
            var control = Beantragt();
            Auswaehlen(control, r => r.Vorname == "Bernd");
            // Bernd's right is deleted and Anna's is marked as refused by hand, so the retrieved
            // list has a missing right and a differing status to reconcile.
            Klicken(control, "barButtonItemDelete_ItemClick");
            Auswaehlen(control, r => r.Vorname == "Anna");
            Klicken(control, "barButtonItemStatusAbgelehnt_ItemClick");
            Assert.Equal(AntragsStatus.Abgelehnt, Rechte(Oeffnen("20")).Single().Status);

            // The result of the list retrieval shows as a dialog with an empty title.
            Assert.Equal(new[] { "Zertifikat auswählen", "" }, Klicken(control, "barButtonItemAbrufRechteListe_ItemClick", Zertifikat(KanzleiZertifikat)));
            Assert.StartsWith("Die Liste mit den Vast-Berechtigungen wurde erfolgreich", Feld<IList<string>>(control, "_fehlerList").Single());

            var rechte = Rechte(Oeffnen("20"));
            // Bernd's right is created again from the list, and Anna's refused status is replaced
            // by Offen.
            Assert.Equal(new[] { "12345678901", "23456789012" }, rechte.Select(r => r.SteuerId).OrderBy(s => s));
            Assert.All(rechte, r => Assert.Equal(AntragsStatus.Offen, r.Status));
        }

        [Fact]
        public void Belegabruf_und_Beleganzeige_fuer_genehmigte_Rechte()
        {
            var control = Beantragt();
            Auswaehlen(control, r => r.Vorname == "Anna");
            Freischalten(control);

            // In the retrieval mode for 2025, only Anna's approved right is listed, so Bernd's
            // open one is left out.
            var belegabruf = Oeffnen("20", "Belegabruf", "2025");
            Assert.Equal("Anna", Rechte(belegabruf).Single().Vorname);
            Auswaehlen(belegabruf, r => true);
            Klicken(belegabruf, "barButtonItemBelegabruf_ItemClick");
            Assert.Contains(Feld<IList<string>>(belegabruf, "_fehlerList"), s => s.StartsWith("0;OK 2 Beleg(e)") && s.EndsWith("_20_12345678901_2025)"));
            // The retrieval stores its time on the right, which the reopened control reads back.
            Assert.NotEqual(default(DateTime), Rechte(Oeffnen("20", "Belegabruf", "2025")).Single().LetzterBelegabruf);

            Klicken(belegabruf, "barButtonItemBeleganzeige_ItemClick");
            // The display writes both retrieved documents into a folder named by client and year
            // inside the test's data directory.
            Assert.Equal(2, Directory.GetFiles(Path.Combine(_dir, "POZ", "20_2025")).Length);
        }

        [Fact]
        public void VDB_Export_schreibt_die_Tabulatordatei_in_Codepage_1252()
        {
            var control = Oeffnen("20");
            Klicken(control, "barButtonItemAdd_ItemClick");
            var datei = Path.Combine(_dir, "vdb.csv");
            IList<IVastRecht> rechte = Rechte(control);
            string fehler;
            using (var vastHelper = new VastHelper())
                fehler = vastHelper.ExportVdb(ref rechte, datei);

            // The file is read in codepage 1252, so the umlauts of the header's check field only
            // match if they were written in that codepage.
            var zeilen = File.ReadAllLines(datei, Encoding.GetEncoding(1252));
            Assert.EndsWith("Version:2.0\tPrüfzeichen:ÄÖÜäöüß\t", zeilen[0]);
            Assert.StartsWith("1\tN\t12345678901\t2166\t218/150/08150\tStpfl\t20\tDr. Muster\tAnna\tDr.\t", zeilen[1]);
            Assert.StartsWith("1\tN\t23456789012\t2166\t218/150/08150\tEhegatte\t20\tMuster\tBernd\t", zeilen[2]);
            Assert.Equal("", fehler);
            Assert.Equal(2, rechte.Count);
        }

        [Fact]
        public void Aenderungen_bleiben_nach_dem_Wiederoeffnen()
        {
            var control = Oeffnen("20");
            Klicken(control, "barButtonItemAdd_ItemClick");
            Auswaehlen(control, r => r.Vorname == "Anna");
            // Anna is approved and marked as changed while she is selected alone; the reopened
            // data at 569 shows Genehmigt, change type 2 and no certificate.
            Klicken(control, "barButtonItemStatusGenehmigt_ItemClick");
            Klicken(control, "barButtonItemAenderung_ItemClick");
            Klicken(control, "SwitchToVdbToolStripMenuItem_Click");
            Auswaehlen(control, r => r.Vorname == "Bernd");
            var grid = Grid(control);
            // The reorganising handler runs with Bernd's row both selected and focused.
            grid.FocusedRowHandle = grid.GetSelectedRows().Single();
            Klicken(control, "ReorganisierenToolStripMenuItem_Click", dialog =>
            {
                // The number entered moves Bernd to client 21, as his new Ordnungsbegriff at 574
                // shows.
                Alle(dialog).OfType<NumericUpDown>().Single().Value = 21;
                dialog.DialogResult = DialogResult.OK;
                return true;
            });
            // The status is edited in the cell directly, with no handler, and the reopened data at
            // 573 still shows it, so the cell edit itself is stored.
            grid.SetRowCellValue(grid.FocusedRowHandle, grid.Columns["Status"], AntragsStatus.Abgelehnt);

            var anna = Rechte(Oeffnen("20")).Single();
            Assert.Equal(AntragsStatus.Genehmigt, anna.Status);
            Assert.Equal(2, anna.Aenderungstyp);
            Assert.Equal("", anna.CertGuid);
            var bernd = Rechte(Oeffnen("21")).Single(r => r.Vorname == "Bernd");
            Assert.Equal(AntragsStatus.Abgelehnt, bernd.Status);
            Assert.Equal("21 Muster, Bernd", bernd.Ordnungsbegriff);

            var wieder = Oeffnen("21");
            Auswaehlen(wieder, r => r.Vorname == "Bernd");
            Klicken(wieder, "barButtonItemDelete_ItemClick");
            // After Bernd is deleted, only the seed data's own right of client 21, Clara's,
            // remains.
            Assert.Equal("Clara", Rechte(Oeffnen("21")).Single().Vorname);
        }
    }
}
