/*
 * Drives the machine-learning dashboard through its shell link, as a user would, against a
 * per-test copy of engine.xml and a temporary profile root. The constructor points WELDEVIA_DATA,
 * XDG_CONFIG_HOME and APPDATA at the temp folder and clears the state caches, so each test sees
 * only what it writes. Dispose closes the open forms, restores or clears the variables and deletes
 * the folder. Tests save a starting state with Zustand before Oeffnen, find controls by name with
 * Feld, and read saved state back with GespeicherterZustand. Exceptions raised in view handlers
 * are collected and checked with Assert.Empty.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Common.App.ReWe.MachineLearning;
using Common.Business.ReWe.ML.Business.Statistic;
using Common.Business.ReWe.ML.Business.Tools;
using DevExpress.XtraCharts;
using DevExpress.XtraEditors;
using Dorrinex.Framework.Base;
using Dorrinex.Tests.ImportTool;
using Xunit;

namespace Dorrinex.Tests.MLQueue
{
    /// <summary>
    /// The ML dashboard (017) as the shell opens it from its link for client 30 of the engine stand-in;
    /// profile root and engine data are copies in a temp folder.
    /// </summary>
    public class DashboardTests : IDisposable
    {
        /// <summary>
        /// Shell link of the dashboard view. Oeffnen appends an #Initialize fragment with client 30
        /// and isKanzleiMandant=false, which matches Mandant.
        /// </summary>
        private const string Link = "dorrinex-net://Common/App/Rewe/MachineLearning/MainUserControl";
        /// <summary>
        /// A new GUID per test instance keeps each run's files in its own folder, which Dispose
        /// deletes.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "ml-dashboard-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Captured before the constructor overwrites it, so Dispose can restore the caller's
        /// value. APPDATA and WELDEVIA_DATA are cleared instead.
        /// </summary>
        private readonly string _xdg = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
        /// <summary>
        /// Second argument false, matching isKanzleiMandant=false in the link that Oeffnen follows.
        /// </summary>
        private static readonly MandantIdent Mandant = new MandantIdent(30, false);
        // The message loop hands an exception of a view's handler to Application.ThreadException (Mono prints it and goes on).
        private readonly List<Exception> _fehler = new List<Exception>();

        public DashboardTests()
        {
            Directory.CreateDirectory(_dir);
            // Each test works on its own copy, so writes by the view or by Zustand leave the seed
            // file under the output folder's data directory untouched.
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "engine.xml"), Path.Combine(_dir, "engine.xml"));
            Environment.SetEnvironmentVariable("WELDEVIA_DATA", Path.Combine(_dir, "engine.xml"));
            // The profile root lies under APPDATA, or under XDG_CONFIG_HOME on Mono. Setting both
            // puts it in _dir/appdata on either runtime, which is where ToUpload looks.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(_dir, "appdata"));
            Environment.SetEnvironmentVariable("APPDATA", Path.Combine(_dir, "appdata"));
            // The state objects cache what they have read. Clearing them after the paths are
            // redirected stops state from a previous test from leaking into this one.
            MandantStates.GetMandantStates(Mandant).ClearCache();
            SystemStates.GetSystemStates().ClearCache();
            // Done before Oeffnen calls Shell.HandleLink.
            Dorrinex.Shell.Shell.Register();
            // Without this handler the message loop would only print such exceptions. With it,
            // Oeffnen and the tests can assert that none occurred.
            Application.ThreadException += Fehler;
        }

        private void Fehler(object sender, System.Threading.ThreadExceptionEventArgs e) => _fehler.Add(e.Exception);

        public void Dispose()
        {
            // Application.ThreadException is a static event. Unsubscribing keeps this instance and
            // its list from being referenced after the test ends.
            Application.ThreadException -= Fehler;
            // Closing, not only disposing, lets the shell forget the view.
            foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
            {
                // The loop runs over a copied list because closing a form removes it from
                // Application.OpenForms while the loop is running.
                form.Close();
                form.Dispose();
            }
            Environment.SetEnvironmentVariable("WELDEVIA_DATA", null);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", _xdg);
            Environment.SetEnvironmentVariable("APPDATA", null);
            // Clearing the caches again drops state that was read from the temp profile, which is
            // deleted next.
            MandantStates.GetMandantStates(Mandant).ClearCache();
            SystemStates.GetSystemStates().ClearCache();
            // Deletion is best effort: an IOException is swallowed, so cleanup cannot replace the
            // test's own result.
            try { Directory.Delete(_dir, true); } catch (IOException) { }
        }

        /// <summary>
        /// Folder in which journalled bookings of client 30 wait for upload. The segment 30 is the
        /// client number.
        /// </summary>
        private string ToUpload => Path.Combine(_dir, "appdata", "DORRINEX", "OfficeProfile", "6", "0", "MachineLearning", "1", "30", "ToUpload");

        /// <summary>
        /// Opens the dashboard via the link and takes the one shell window whose view is
        /// MainUserControl; Single fails on none or several. Then DoEvents runs the pending load
        /// handlers, and the assert fails if any of them threw.
        /// </summary>
        private Dorrinex.Shell.ShellWindow Oeffnen()
        {
            Assert.True(Dorrinex.Shell.Shell.HandleLink(Link + "#Initialize?mandantenNr=30&isKanzleiMandant=false"));
            var window = Application.OpenForms.OfType<Dorrinex.Shell.ShellWindow>().Single(w => w.View is MainUserControl);
            Application.DoEvents();
            Assert.Empty(_fehler);
            return window;
        }

        /// <summary>
        /// Searches all nested controls. Single fails on a missing or duplicated name, and the cast
        /// fails if the control has another type.
        /// </summary>
        private static T Feld<T>(Control control, string name) where T : Control => (T)control.Controls.Find(name, true).Single();

        /// <summary>The caption the switch shows.</summary>
        private static string Beschriftung(Control window) => Feld<ToggleSwitch>(window, "toggleSwitchMandantState").Controls.OfType<CheckBox>().Single().Text;

        /// <summary>
        /// Clearing the cache first makes this read the saved file rather than the copy in memory.
        /// </summary>
        private static MandantStates.State GespeicherterZustand()
        {
            MandantStates.GetMandantStates(Mandant).ClearCache();
            return MandantStates.GetMandantStates(Mandant).GetSystemState(MachineLearningSystem.Coraixx);
        }

        /// <summary>
        /// Saves a supply state and phase for client 30, with transfer counted from 1 January 2024.
        /// The cache is then cleared so the view opened next reads the file.
        /// </summary>
        private static void Zustand(MandantSupplyState supply, MandantPhase phase)
        {
            var states = MandantStates.GetMandantStates(Mandant);
            var state = states.GetSystemState(MachineLearningSystem.Coraixx);
            state.SupplyState = supply;
            state.MandantPhase = phase;
            state.SupplySinceWjBeginn = new DateTime(2024, 1, 1);
            states.Write();
            states.ClearCache();
        }

        [Fact]
        public void Erstes_Einschalten_fragt_und_journalisiert_alle_Kreditorbuchungen_mit_Beleg()
        {
            // Transfer has never been switched on, so switching it on must ask first.
            Zustand(MandantSupplyState.NotSupplied, MandantPhase.InActive);
            var window = Oeffnen();
            var schalter = Feld<ToggleSwitch>(window, "toggleSwitchMandantState");
            Assert.False(schalter.IsOn);
            Assert.Equal("Aus", Beschriftung(window));

            // With No as the dialog answer, the switch must fall back to off, queue nothing and
            // keep NotSupplied.
            using (var dialoge = new Dialoge(DialogResult.No))
                schalter.IsOn = true;
            Assert.False(schalter.IsOn);
            // Passes when the folder is absent or holds no files.
            Assert.False(Directory.Exists(ToUpload) && Directory.EnumerateFiles(ToUpload).Any());
            Assert.Equal(MandantSupplyState.NotSupplied, GespeicherterZustand().SupplyState);

            // Progress reports are recorded so the last one can be checked after the transfer.
            var fortschritt = new List<ProgressEventArgs>();
            ((DefaultApplication)ApplicationFactory.Application).Progress += (s, e) => fortschritt.Add(e);
            using (var dialoge = new Dialoge(DialogResult.Yes))
            {
                schalter.IsOn = true;
                // Exactly one message was shown, and it names the date that Zustand saved as
                // SupplySinceWjBeginn.
                Assert.Contains("Sollen die Buchungen ab dem 01.01.2024 an das Machine-Learning-System übertragen werden?", dialoge.Meldungen.Single());
            }
            // Each record id is appended to a fixed prefix; for example, 3010 gives
            // 3a1f0c2e-7b44-4c1d-9e30-000000003010.learn. Only .learn orders appear, and they are
            // compared in sorted order.
            Assert.Equal(new[] { "3010", "3013", "3016", "3019" }.Select(id => "3a1f0c2e-7b44-4c1d-9e30-00000000" + id + ".learn"),
                Directory.GetFiles(ToUpload).Select(Path.GetFileName).OrderBy(n => n));
            Assert.Equal(0, fortschritt.Last().MaxCount);
            var zustand = GespeicherterZustand();
            // Confirming saves Active with phase Learn, and the caption changes from Aus to Aktiv.
            Assert.Equal(MandantSupplyState.Active, zustand.SupplyState);
            Assert.Equal(MandantPhase.Learn, zustand.MandantPhase);
            Assert.Equal("Aktiv", Beschriftung(window));
            Assert.Empty(_fehler);
        }

        [Fact]
        public void Aus_Ein_und_Phase_werden_gespeichert_und_beim_Oeffnen_gezeigt()
        {
            // Starting from Active/Learn, switching off saves Inactive and shows Inaktiv, while
            // NotSupplied in the first test shows Aus.
            Zustand(MandantSupplyState.Active, MandantPhase.Learn);
            var window = Oeffnen();
            Feld<ToggleSwitch>(window, "toggleSwitchMandantState").IsOn = false;
            Assert.Equal("Inaktiv", Beschriftung(window));
            var phase = Feld<ComboBoxEdit>(window, "comboBoxMandantPhase");
            // The two phases are listed in this order, so index 1 selects PredictAndValidate.
            Assert.Equal(new object[] { "Lernen", "Vorschlagen und validieren" }, phase.Properties.Items.Cast<object>());
            phase.SelectedIndex = 1;
            // The saved state is read only after the window closes, and reopening checks that the
            // view shows it again.
            window.Close();

            var zustand = GespeicherterZustand();
            Assert.Equal(MandantSupplyState.Inactive, zustand.SupplyState);
            Assert.Equal(MandantPhase.PredictAndValidate, zustand.MandantPhase);
            window = Oeffnen();
            Assert.False(Feld<ToggleSwitch>(window, "toggleSwitchMandantState").IsOn);
            Assert.Equal("Inaktiv", Beschriftung(window));
            Assert.Equal("Vorschlagen und validieren", Feld<ComboBoxEdit>(window, "comboBoxMandantPhase").SelectedItem);
        }

        [Fact]
        public void Diagramme_zeigen_die_Statistik_in_Prozent_und_ein_Mandantenwechsel_schliesst()
        {
            Zustand(MandantSupplyState.Active, MandantPhase.PredictAndValidate);
            var mandant = new QualitySeries();
            // One month of client statistics: 3 correctly and 1 incorrectly validated bookings.
            mandant.MonthlyQualities.Add(new MonthlyQuality { MonthYear = new DateTime(2024, 6, 1), SuccessfullyValidatedMlBuchungen = 3, IncorrectValidatedMlBuchungen = 1 });
            StatisticAccess.WriteMandantStatistic(MachineLearningSystem.Coraixx, Mandant, mandant);
            var window = Oeffnen();

            var chart = Feld<ChartControl>(window, "chartControlMandant");
            Assert.True(chart.Visible);
            // Each series holds one point with the raw count, while the labels show its share of
            // the sum: 3 of 4 is 75%, 1 of 4 is 25%.
            Assert.Equal(new[] { 3.0, 1.0 }, chart.Series.Select(s => s.Points.Single().Values[0]));
            Assert.Equal(new[] { "75%", "25%" }, chart.Series.Select(s => chart.GetLabelText(s, s.Points.Single())));
            // No system statistics were written, so that chart stays hidden.
            Assert.False(Feld<ChartControl>(window, "chartControlSystem").Visible);

            // Announcing client 31 must close or hide the dashboard opened for client 30, leaving
            // no visible shell window.
            Dorrinex.Shell.Shell.RaiseNumberChanged(31);
            Assert.True(window.IsDisposed || !window.Visible);
            Assert.DoesNotContain(Application.OpenForms.OfType<Dorrinex.Shell.ShellWindow>(), w => w.Visible);
        }
    }
}
