using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using Dorrinex.App.Anl.FibuAnbindung;
using Dorrinex.App.Anl.FibuAnbindung.Tools;
using Dorrinex.Business.Anl.Auswertungen;
using Dorrinex.Business.Global.Base;
using WeldeVia.Definitions;
using Xunit;
using static Dorrinex.Tests.FibuAnbindung.ProgrammverbindungTests;

namespace Dorrinex.Tests.AfAVerbuchung
{
    /// <summary>
    /// The reconciliation Anl&lt;-&gt;Fibu (001 AbstimmprogrammView) as the shell opens it for client 15
    /// ("#AnlFilterParams", year 2024), over a copy of the engine stand-in's seed data: an asset addition
    /// not booked in the ledger is shown and removed by its row action "delete movement"; the year's AfA is posted
    /// through the AfA posting dialog (AfAVerbuchDlg) with OK, and then asset side and ledger agree (the message of no
    /// differences shows); posted AfA that differs is reset by its row action through the dialog.
    /// </summary>
    public class AbstimmungTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "anl-abstimm-" + Guid.NewGuid().ToString("N"));
        private readonly CultureInfo _culture = Thread.CurrentThread.CurrentCulture;

        public AbstimmungTests()
        {
            Directory.CreateDirectory(_dir);
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "engine.xml"), Engine);
            Environment.SetEnvironmentVariable("WELDEVIA_DATA", Engine);
            ResourceConnection.CurrentConnectionType = ResourceConnection.ConnectionType.DORRINEX;
            MandantFactory.CurrentMandantNr = 15;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            // The view defers its actions through the UI context; here they run on the test's thread (no control installs
            // Mono's WindowsFormsSynchronizationContext instead, which posts to the thread of the first one made).
            WindowsFormsSynchronizationContext.AutoInstall = false;
            SynchronizationContext.SetSynchronizationContext(new Sofort());
        }

        public void Dispose()
        {
            Thread.CurrentThread.CurrentCulture = _culture;
            Environment.SetEnvironmentVariable("WELDEVIA_DATA", null);
            MandantFactory.CurrentMandantNr = null;
            // the settings the dialog accepted are taken by the next view, not by the next test's
            AuswertungsFactory.TemporaryRepDescCache = null;
            SynchronizationContext.SetSynchronizationContext(null);
            WindowsFormsSynchronizationContext.AutoInstall = true;
            Directory.Delete(_dir, true);
        }

        private sealed class Sofort : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state) => d(state);
        }

        private string Engine => Path.Combine(_dir, "engine.xml");

        private static List<AbstimmProgrammFibuLine> Zeilen(AbstimmprogrammView view) =>
            (List<AbstimmProgrammFibuLine>)Feld<GridControl>(view, "gridMain").DataSource;

        private static void Warten(Func<bool> bis)
        {
            for (int i = 0; i < 300 && !bis(); i++)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        [Fact]
        public void DifferenzWirdGezeigtUndBeseitigtAfAWirdVerbucht()
        {
            var gezeigt = new List<AfAVerbuchBuchung>();
            using (var window = new Form { Size = new System.Drawing.Size(1200, 700) })
            using (var timer = new System.Windows.Forms.Timer { Interval = 100 })
            {
                // The posting dialog: its list is read, then "Buchen" (OK); the question to reload: Yes.
                var fragen = 0;
                timer.Tick += (s, e) =>
                {
                    var frage = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.GetType().Name == "MessageBoxForm");
                    if (frage != null)
                    {
                        fragen++;
                        frage.DialogResult = DialogResult.Yes;
                    }
                    var dlg = Application.OpenForms.OfType<AfAVerbuchDlg>().FirstOrDefault(f => f.Visible);
                    if (dlg == null)
                        return;
                    var liste = Feld<GridControl>(Feld<AfAVerbuchView>(dlg, "_verbuchViewMain"), "gridControlBuchungen").DataSource;
                    gezeigt.AddRange((List<AfAVerbuchBuchung>)liste);
                    Feld<DevExpress.XtraEditors.SimpleButton>(dlg, "btnVerbuchen").PerformClick();
                };
                timer.Start();

                var view = new AbstimmprogrammView { Dock = DockStyle.Fill };
                view.HandleLinkFilter("01.01.2024", "31.12.2024", "", "15", "0");
                window.Controls.Add(view);
                window.Show();

                var anl = Zeilen(view).Single(z => z.Herkunft == "Anl" && z.FibuKontoNummer == 420);
                var fibu = Zeilen(view).Single(z => z.Herkunft == "Fibu" && z.FibuKontoNummer == 420);
                Assert.Equal(2700 + 1200, fibu.BWEnde, 2);
                var nurAnl = anl.Ursachen.Single(u => u.ViewType == AbstimmProgrammFibuUrsache.eViewType.DifferenzNurAnl && u.Aktionen.Count == 0);
                var kopierer = nurAnl.Details.Single();
                Assert.Equal(2400, kopierer.AnlBetrag);
                Assert.Contains(kopierer.Aktionen, a => a.AktionTyp == FibuAbstimmAktion.eAktion.BewegungLoeschen);

                // The differences hide the message that there are none.
                Assert.False(Meldung(view));

                // The row action "delete movement" at the movement's line, then a new analysis.
                Aktion(view, nurAnl, kopierer, FibuAbstimmAktion.eAktion.BewegungLoeschen);
                Assert.DoesNotContain(XDocument.Load(Engine).Root.Elements("Satz"), s => (string)s.Attribute("Id") == "1528");
                view.GetCurrentAuswertung().AnalyzeContent();
                anl = view.GetCurrentAuswertung().Data.Single(z => z.Herkunft == "Anl");
                Assert.DoesNotContain(anl.Ursachen, u => u.Details.Any(d => d.AnlWirtschaftsgut.Contains("Kopierer")));
                var afa = anl.Ursachen.Single(u => u.Aktionen.Any(a => a.AktionTyp == FibuAbstimmAktion.eAktion.AfaVerbuchen));
                Assert.Equal(-(300 + 333.33), afa.Details.Sum(d => d.AnlBetrag), 2);

                // "AfA verbuchen": the posting dialog lists the postings split by cost centre and asset; OK posts them.
                typeof(AbstimmprogrammView).GetMethod("repositoryItemButtonEditAfAVerbuchen_ButtonClick", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                    .Invoke(view, new object[] { null, null });
                Warten(() => gezeigt.Count > 0 && !Application.OpenForms.OfType<AfAVerbuchDlg>().Any() && fragen > 0);
                Assert.Equal(new[] { 300d, 333.33 }, gezeigt.Select(b => Math.Round(b.Betrag, 2)).OrderBy(b => b));
                Assert.Equal("100", gezeigt.Single(b => b.Kost1 != "").Kost1);
                Assert.Equal("Laptop Vertrieb", gezeigt.Single(b => b.Kost1 != "").BelegAufteilungen.Single().WGBezeichnung);
                Assert.All(gezeigt, b => Assert.Equal("4830", b.Konto));

                Assert.DoesNotContain(Zeilen(view), z => z.HasDetails);
                Assert.True(Meldung(view));
                var auswertung = view.GetCurrentAuswertung();
                auswertung.RepDescription.NurDifferenzen = false;
                auswertung.AnalyzeContent();
                anl = auswertung.Data.Single(z => z.Herkunft == "Anl");
                fibu = auswertung.Data.Single(z => z.Herkunft == "Fibu");
                Assert.False(anl.HasDetails);
                Assert.Equal(2700 + 1200 - 633.33, fibu.BWEnde, 2);
                Assert.Equal(anl.BWEnde, fibu.BWEnde, 2);
                Assert.Equal(633.33m, AfABuchungen());

                // The desk's useful life shortened in the asset register: the posted AfA differs; "AfA zurücksetzen" at its
                // line lists the postings from that date in the posting dialog, OK resets them.
                weldevia.Datenbestand.Oeffnen(Engine).Saetze.Single(s => s.Art == "WgVar" && s.Id == 1521)["Nutzdauer"] = "5";
                Aufruf(view, "btnRefresh_ItemClick", (object)null);
                Assert.False(Meldung(view));
                var afaAlt = Zeilen(view).Single(z => z.Herkunft == "Anl").Ursachen.Single(u => u.Details.Any(d => d.Aktionen.Any(a => a.AktionTyp == FibuAbstimmAktion.eAktion.AfaZuruecksetzen)));
                Assert.Empty(afaAlt.Aktionen);
                int vorher = gezeigt.Count;
                Aktion(view, afaAlt, afaAlt.Details.Single(), FibuAbstimmAktion.eAktion.AfaZuruecksetzen);
                Warten(() => gezeigt.Count > vorher && !Application.OpenForms.OfType<AfAVerbuchDlg>().Any());
                Assert.Equal(new[] { 300d, 333.33 }, gezeigt.Skip(vorher).Select(b => Math.Round(b.Betrag, 2)).OrderBy(b => b));
                Assert.Equal(0m, AfABuchungen());
                view.TearDown();
            }
        }

        /// <summary>The AfA booked on account 4830 in the saved data.</summary>
        private decimal AfABuchungen() => XDocument.Load(Engine).Root.Elements("Satz").Where(s => (string)s.Attribute("Art") == "FibuBuchungsDetail" && (string)s.Attribute("Mandant") == "15"
                && s.Elements("W").Any(w => (string)w.Attribute("k") == "KontoNr" && w.Value == "4830"))
            .Sum(s => decimal.Parse(s.Elements("W").Single(w => (string)w.Attribute("k") == "Betrag").Value, CultureInfo.InvariantCulture));

        /// <summary>Whether the bar "no differences" shows above the grid.</summary>
        private static bool Meldung(AbstimmprogrammView view) =>
            Feld<DevExpress.XtraBars.BarDockControl>(view, "barDockControlTop").Controls.OfType<ToolStrip>().Any(t => t.Text == "MessageBar");

        /// <summary>
        /// A row action as the user runs it: the account's line and the cause focused, the click into the cause's list of
        /// lines (its focused view), the line's action cell opened and the action's button pressed (the view's handler).
        /// </summary>
        private static void Aktion(AbstimmprogrammView view, AbstimmProgrammFibuUrsache ursache, AbstimmProgrammFibuDetailLine zeile, FibuAbstimmAktion.eAktion aktion)
        {
            var main = Feld<GridView>(view, "gridViewMain");
            main.FocusedRowHandle = main.GetRowHandle(Zeilen(view).FindIndex(z => z.Ursachen.Contains(ursache)));
            var ursachen = Feld<GridView>(view, "gridViewUrsachen");
            ursachen.FocusedRowHandle = ursachen.GetRowHandle(((List<AbstimmProgrammFibuUrsache>)ursachen.DataSource).IndexOf(ursache));
            var liste = new[] { "gridViewDifferenzenAnl", "gridViewDifferenzenFibu", "gridViewDifferenzenFibuAnl", "gridViewDifferenzenAnlLevel2" }
                .Select(name => Feld<GridView>(view, name)).Single(v => v.DataSource == ursache.Details);
            liste.ExpandAllGroups();
            liste.FocusedRowHandle = liste.GetRowHandle(ursache.Details.IndexOf(zeile));
            liste.FocusedColumn = liste.Columns.Cast<DevExpress.XtraGrid.Columns.GridColumn>().Single(c => c.Visible && c.Name.Contains("Aktionen"));
            Feld<GridControl>(view, "gridMain").FocusedView = liste;
            typeof(GridView).GetMethod("ShowEditor", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(liste, null);
            var knopf = ((DevExpress.XtraEditors.ButtonEdit)liste.ActiveEditor).Properties.Buttons
                .Single(b => ((FibuAbstimmAktion)b.Tag.GetType().GetProperty("AbstimmAktion").GetValue(b.Tag)).AktionTyp == aktion);
            typeof(AbstimmprogrammView).GetMethod("btnEditAction_ButtonClick", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .Invoke(view, new object[] { liste.ActiveEditor, new DevExpress.XtraEditors.Controls.ButtonPressedEventArgs(knopf) });
        }
        [Fact]
        public void EinstellungenPruefenDenZeitraumUndGeltenFuerDieNaechsteSicht()
        {
            var meldungen = new List<string>();
            string okPressed;
            using (var timer = new System.Windows.Forms.Timer { Interval = 100 })
            using (var dialog = new AbstimmprogrammEinstellungenDlg())
            {
                timer.Tick += (s, e) =>
                {
                    var frage = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.GetType().Name == "MessageBoxForm");
                    if (frage != null)
                    {
                        meldungen.Add(Feld<string>(frage, "msgbox_text"));
                        frage.DialogResult = DialogResult.OK;
                    }
                    else if (dialog.Visible)
                    {
                        Feld<DevExpress.XtraEditors.TextEdit>(dialog, "txtZeitraumVon").EditValue = "01.06.2024";
                        Feld<DevExpress.XtraEditors.TextEdit>(dialog, "txtZeitraumBis").EditValue = meldungen.Count == 0 ? "01.03.2024" : "30.09.2024";
                        // OK after the tick has returned, so the next tick can answer its message.
                        dialog.BeginInvoke((Action)(() => Feld<DevExpress.XtraEditors.SimpleButton>(dialog, "btnOk").PerformClick()));
                        timer.Interval = 300;
                    }
                };
                timer.Start();
                dialog.ShowDlg(out okPressed);
            }
            Assert.Equal("1", okPressed);
            Assert.Equal(new[] { "Das Datum 'Von' liegt nach dem Datum 'Bis'." }, meldungen);
            using (var window = new Form())
            {
                var view = new AbstimmprogrammView();
                window.Controls.Add(view);
                Assert.Equal(9, view.GetCurrentAuswertung().RepDescription.ZeitraumBis.Month);
                view.TearDown();
            }
        }

        [Fact]
        public void EinstellungenOhneAfAVarianteWerdenMitOkUebernommen()
        {
            var daten = XDocument.Load(Engine);
            daten.Root.Elements("Satz").Where(s => (string)s.Attribute("Art") == "AfAVariante" && (string)s.Attribute("Mandant") == "15").Remove();
            daten.Save(Engine);
            AbstimmProgrammFibu auswertung = null;
            Assert.Equal(0, AuswertungsFactory.CreateAbstimmProgrammFibu(ref auswertung));
            using (var dialog = new AbstimmprogrammEinstellungenDlg(auswertung.RepDescription, auswertung))
            {
                Aufruf(dialog, "btnOk_Click", EventArgs.Empty);
                Assert.Equal(DialogResult.OK, dialog.DialogResult);
            }
            auswertung.Dispose();
        }
    }
}
