/*
 * Runs the AfA posting dialog for client 11 against a private copy of the engine's data file and
 * checks what it shows and returns. The first test confirms the dialog from inside its own modal
 * loop through an action posted on Shown. The second lets a timer answer two dialogs in turn:
 * first the one opened by the depreciation run, then the one opened through the shell link in
 * reset mode. The third removes the standard AfA mapping and expects every posting to fail.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Grid;
using Dorrinex.App.Anl.FibuAnbindung;
using Dorrinex.Business.Anl.Auswertungen;
using WeldeVia.Definitions;
using Xunit;

namespace Dorrinex.Tests.FibuAnbindung
{
    /// <summary>
    /// The AfA posting dialog (001 AfAVerbuchDlg.ShowDlg) over the engine's analyzer for client 11: the year's
    /// depreciation of each asset (linear, from the month of acquisition) posted through the account mapping,
    /// one posting per account pair split by asset; OK gives "1"; without a mapping the postings fail.
    /// </summary>
    public class AfAVerbuchungTests : IDisposable
    {
        /// <summary>
        /// One folder per test instance, removed in Dispose together with the engine copy.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "anl-afa-" + Guid.NewGuid().ToString("N"));
        private readonly CultureInfo _culture = Thread.CurrentThread.CurrentCulture;

        public AfAVerbuchungTests()
        {
            Directory.CreateDirectory(_dir);
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "engine.xml"), Path.Combine(_dir, "engine.xml"));
            Environment.SetEnvironmentVariable("WELDEVIA_DATA", Path.Combine(_dir, "engine.xml"));
            ResourceConnection.CurrentConnectionType = ResourceConnection.ConnectionType.DORRINEX;
            // Client 11 is set in static state before any dialog or analyzer is created, so they
            // work on that client's data.
            Dorrinex.Business.Global.Base.MandantFactory.CurrentMandantNr = 11;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
        }

        public void Dispose()
        {
            Thread.CurrentThread.CurrentCulture = _culture;
            Environment.SetEnvironmentVariable("WELDEVIA_DATA", null);
            Directory.Delete(_dir, true);
        }

        [Fact]
        public void AbschreibungenWerdenJeKontoMitHerkunftGezeigtUndBestaetigt()
        {
            List<AfAVerbuchBuchung> gezeigt = null;
            List<AfAVerbuchHerkunftWG> herkunft = null;
            using (var dialog = new AfAVerbuchDlg())
            {
                // ShowDlg only returns once the dialog is answered, so the checks run from a
                // BeginInvoke queued on Shown, which executes inside the dialog's message loop
                // after it is displayed.
                dialog.Shown += (s, e) => dialog.BeginInvoke((Action)(() =>
                {
                    var view = ProgrammverbindungTests.Feld<AfAVerbuchView>(dialog, "_verbuchViewMain");
                    var grid = ProgrammverbindungTests.Feld<DevExpress.XtraGrid.GridControl>(view, "gridControlBuchungen");
                    var main = ProgrammverbindungTests.Feld<GridView>(view, "gridViewBuchungenMain");
                    gezeigt = (List<AfAVerbuchBuchung>)grid.DataSource;
                    // The row with contra account 420 is focused because its detail level lists
                    // the assets behind it; FindIndex gives the data-source index that
                    // GetRowHandle turns into a row handle.
                    main.FocusedRowHandle = main.GetRowHandle(gezeigt.FindIndex(b => b.GegenKonto == "420"));
                    // Level 0 is the asset detail; if it is not a GridView the cast yields null
                    // and herkunft stays null, which fails the last assertion.
                    herkunft = (main.GetDetailView(main.FocusedRowHandle, 0) as GridView)?.DataSource as List<AfAVerbuchHerkunftWG>;
                    // Clicking the posting button ends ShowDlg, and GetResult then reports 1.
                    ProgrammverbindungTests.Feld<SimpleButton>(dialog, "btnVerbuchen").PerformClick();
                }));
                dialog.ShowDlg("0", "0", "Folgende Abschreibungen werden gebucht.");
                Assert.Equal("1", dialog.GetResult());
            }
            // Each posting reads as account, contra account and amount; the amount is printed with
            // a decimal comma under the German culture.
            Assert.Equal(new[] { "4830 200 5000", "4830 420 152,56" }, gezeigt.Select(b => b.Konto + " " + b.GegenKonto + " " + b.Betrag).ToArray());
            Assert.Equal("Büroschrank", herkunft.Single().WGBezeichnung);
        }

        /// <summary>
        /// The year's AfA posted by the engine's run (the posting dialog confirmed), then the dialog as the shell opens it
        /// by the README's link in reset mode: it lists the posted postings to reset.
        /// </summary>
        [Fact]
        public void ZuruecksetzenZeigtDieVerbuchteAfA()
        {
            AbstimmProgrammFibu auswertung = null;
            AuswertungsFactory.CreateAbstimmProgrammFibu(ref auswertung);
            var gezeigt = new List<string>();
            AfAVerbuchDlg zuruecksetzen = null;
            // A WinForms timer ticks only while this thread pumps messages, which the dialogs
            // opened by the two calls below do; every 100 ms it looks for a visible posting
            // dialog.
            using (var timer = new System.Windows.Forms.Timer { Interval = 100 })
            {
                timer.Tick += (s, e) =>
                {
                    var dialog = Application.OpenForms.OfType<AfAVerbuchDlg>().FirstOrDefault(f => f.Visible);
                    if (dialog == null)
                        return;
                    var view = ProgrammverbindungTests.Feld<AfAVerbuchView>(dialog, "_verbuchViewMain");
                    var liste = (List<AfAVerbuchBuchung>)ProgrammverbindungTests.Feld<DevExpress.XtraGrid.GridControl>(view, "gridControlBuchungen").DataSource;
                    gezeigt.Add(dialog.Text + ": " + string.Join(", ", liste.Select(b => b.Konto + " " + b.GegenKonto + " " + b.Betrag)));
                    // The second dialog found is kept so it can be disposed once the link call
                    // returns.
                    zuruecksetzen = gezeigt.Count == 2 ? dialog : null;
                    // The first dialog, from the depreciation run, is confirmed so the postings
                    // exist; the second, opened in reset mode, is cancelled after its list is
                    // recorded.
                    ProgrammverbindungTests.Feld<SimpleButton>(dialog, gezeigt.Count == 1 ? "btnVerbuchen" : "btnCancel").PerformClick();
                };
                timer.Start();
                auswertung.StartAbschreibungBuchen(new DateTime(2024, 12, 31));
                Dorrinex.Shell.Shell.HandleLink("dorrinex-net://App/Anl/FibuAnbindung/AfAVerbuchDlg?afaZuruecksetzen=1&verbuchFailed=0&message=Abschreibung%202024");
            }
            // Stays null if fewer than two dialogs were seen.
            zuruecksetzen?.Dispose();
            Assert.Equal(2, gezeigt.Count);
            // The reset dialog lists the same postings that the run just booked.
            Assert.Equal("Abschreibung zurücksetzen: 4830 200 5000, 4830 420 152,56", gezeigt[1]);
        }

        [Fact]
        public void OhneZuordnungSchlagenDieBuchungenFehl()
        {
            var manager = Dorrinex.Business.Anl.FibuAnbindung.AnlFibuZuordnungsFactory.CreateZuordnungsManager(11, 3, 1);
            // Removes the standard mapping for AfA movements and disposes the manager before the
            // analyzer is built, so the analyzer finds no account for the postings.
            manager.Delete(manager.ZuordnungenStandard.Single(z => z.Bewegung == Dorrinex.Business.Anl.FibuAnbindung.AnlEnums.Bewegung.AfA));
            manager.Dispose();

            AuswertungsFactory.GetAfAVerbuchAnalyzer(out AfAVerbuchAnalyzer analyzer);
            // Both postings fail, each with an error about the missing account assignment.
            Assert.Equal(2, analyzer.BuchungenFehlgeschlagen.Count);
            Assert.All(analyzer.BuchungenFehlgeschlagen, b => Assert.Contains("kein Konto zugeordnet", b.Error));
        }
    }
}
