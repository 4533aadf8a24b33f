/*
 * Checks the machine-learning booking queue end to end for client 30. The engine's journal call
 * writes order files into state folders under the profile root. The queue service's entry point
 * uploads them to a CoraixxServer on a local port, downloads the prediction, validates it and
 * writes statistics, and the dashboard can validate the kept prediction again. Each test gets a
 * temp copy of engine.xml and a temp profile root through environment variables, which Dispose
 * resets. Journalisieren saves the client's state before journalling, and Dateien lists one state
 * folder. Two tests run the service's exe as a separate process.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Common.Business.ReWe.ML.Business.Download.Api;
using Common.Business.ReWe.ML.Business.Statistic;
using Common.Business.ReWe.ML.Business.Tools;
using Coraixx;
using Xunit;

namespace Dorrinex.Tests.MLQueue
{
    /// <summary>
    /// The ML booking queue on client 30 of the engine stand-in: the booking engine's journal call
    /// (CppCallNetApi.JournalOneBuchung) and the queue service (015's Main) against stubs/Coraixx.
    /// The profile root (%APPDATA%\DORRINEX, under Mono $XDG_CONFIG_HOME) and the engine data are copies in a temp folder.
    /// </summary>
    public class QueueServiceTests : IDisposable
    {
        /// <summary>
        /// Client number used in the journal parameters, as the folder name that Dateien reads, and
        /// inside a MandantIdent with false as second argument.
        /// </summary>
        private const uint Mandant = 30;
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "ml-queue-" + Guid.NewGuid().ToString("N"));
        private readonly string _xdg = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");

        public QueueServiceTests()
        {
            Directory.CreateDirectory(_dir);
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "engine.xml"), Path.Combine(_dir, "engine.xml"));
            Environment.SetEnvironmentVariable("WELDEVIA_DATA", Path.Combine(_dir, "engine.xml"));
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(_dir, "appdata"));
            Environment.SetEnvironmentVariable("APPDATA", Path.Combine(_dir, "appdata"));
            // The state caches are cleared after the paths are redirected, so nothing from an
            // earlier test is reused.
            MandantStates.GetMandantStates(new MandantIdent(Mandant, false)).ClearCache();
            SystemStates.GetSystemStates().ClearCache();
        }

        public void Dispose()
        {
            // Forms are copied to a list because closing them changes Application.OpenForms. The
            // dashboard opened in the service test is closed here.
            foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
            {
                form.Close();
                form.Dispose();
            }
            Environment.SetEnvironmentVariable("WELDEVIA_DATA", null);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", _xdg);
            Environment.SetEnvironmentVariable("APPDATA", null);
            MandantStates.GetMandantStates(new MandantIdent(Mandant, false)).ClearCache();
            SystemStates.GetSystemStates().ClearCache();
            // Deletion is best effort: an IOException is swallowed so cleanup cannot replace the
            // test's result.
            try { Directory.Delete(_dir, true); } catch (IOException) { }
        }

        /// <summary>
        /// Appends the record id to a fixed prefix. The result parses as a GUID only for four-digit
        /// ids; for example, 3019 gives 3a1f0c2e-7b44-4c1d-9e30-000000003019.
        /// </summary>
        private static Guid BuchungsId(int satzId) => Guid.Parse("3a1f0c2e-7b44-4c1d-9e30-00000000" + satzId);

        /// <summary>
        /// Queue root passed to the service as /dir. Client folders lie below it as
        /// 1\&lt;client&gt;\&lt;state&gt;.
        /// </summary>
        private string Queue => Path.Combine(_dir, "appdata", "DORRINEX", "OfficeProfile", "6", "0", "MachineLearning");

        /// <summary>
        /// Returns the sorted file names of one state folder such as ToUpload, Uploaded or
        /// Downloaded. A missing folder counts as empty, so assertions work before anything has
        /// been written.
        /// </summary>
        private string[] Dateien(string zustand)
        {
            string ordner = Path.Combine(Queue, "1", Mandant.ToString(), zustand);
            return Directory.Exists(ordner) ? Directory.GetFiles(ordner).Select(Path.GetFileName).OrderBy(n => n).ToArray() : new string[0];
        }

        /// <summary>Switches the client's transfer as the dashboard saves it and makes the engine's journal call per booking.</summary>
        private static string Journalisieren(MandantSupplyState supply, MandantPhase phase, params int[] satzIds)
        {
            // The state is saved before journalling because JournalOneBuchung uses it to decide
            // whether and what to queue, as the first test shows.
            var states = MandantStates.GetMandantStates(new MandantIdent(Mandant, false));
            var state = states.GetSystemState(MachineLearningSystem.Coraixx);
            state.SupplyState = supply;
            state.MandantPhase = phase;
            state.SupplySinceWjBeginn = new DateTime(2024, 1, 1);
            states.Write();
            // Passed by ref to every call; the value left after the last call is returned.
            string errorMessage = "";
            foreach (int satzId in satzIds)
            {
                string errors = "", warnings = "", logFile = "";
                // Parameters travel as one semicolon-separated key=value string. The :d format
                // writes the date in the current culture's short date format.
                new CppCallNetApi().JournalOneBuchung($"Mandant={Mandant};Kanzleimandant=false;WJBeginn={new DateTime(2024, 1, 1):d};BuchungsId={BuchungsId(satzId)}",
                    ref errors, ref warnings, ref errorMessage, ref logFile);
            }
            return errorMessage;
        }

        [Fact]
        public void JournalOneBuchung_schreibt_Auftraege_nach_Phase_des_Mandanten()
        {
            // NotSupplied queues nothing, even in phase Learn.
            Journalisieren(MandantSupplyState.NotSupplied, MandantPhase.Learn, 3010);
            Assert.Empty(Dateien("ToUpload"));

            Journalisieren(MandantSupplyState.Active, MandantPhase.Learn, 3010);
            // In Learn a booking gets a .learn order; in PredictAndValidate it gets both .learn
            // and .predict. That gives three files in sorted order.
            Journalisieren(MandantSupplyState.Active, MandantPhase.PredictAndValidate, 3019);
            Assert.Equal(new[] { BuchungsId(3010) + ".learn", BuchungsId(3019) + ".learn", BuchungsId(3019) + ".predict" }, Dateien("ToUpload"));
            // The order file carries the client number as a JSON field.
            Assert.Contains("\"MandantenNr\": 30", File.ReadAllText(Path.Combine(Queue, "1", "30", "ToUpload", BuchungsId(3010) + ".learn")));

            string errors = "", warnings = "", errorMessage = "", logFile = "";
            // This string lacks Kanzleimandant and BuchungsId, so it is rejected with this
            // message.
            new CppCallNetApi().JournalOneBuchung("Mandant=30;WJBeginn=01.01.2024", ref errors, ref warnings, ref errorMessage, ref logFile);
            Assert.Equal("Der JournalOneBuchung wurde unvollständig initialisiert!", errorMessage);
        }

        [Fact]
        public void Dienst_laedt_hoch_laedt_Vorhersage_herunter_validiert_schreibt_Statistiken_die_das_Dashboard_neu_validiert()
        {
            int port;
            // Port 0 makes the system choose a free port. It is read, and the listener stopped, so
            // CoraixxServer can bind that port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            using (var server = new CoraixxServer(port, "mlqueue", "geheim"))
            {
                server.Start();
                // The service's assembly is reached through a type it contains, so its settings
                // and entry point can be used in this process.
                var program = typeof(Common.Business.ReWe.ML.QueueWatcher.Coraixx.Model.DocumentStatusResponse).Assembly;
                // Settings.Default is read by reflection and overwritten in memory, so the service
                // talks to the local server with that server's user and password.
                var settings = (ApplicationSettingsBase)program.GetType("Common.Business.ReWe.ML.QueueWatcher.Properties.Settings").GetProperty("Default").GetValue(null);
                settings["CoraixxBaseUrl"] = server.BaseUrl;
                settings["CoraixxAPIUser"] = "mlqueue";
                settings["CoraixxAPIPW"] = "geheim";
                settings["CoraixxWebDirName"] = "share";
                settings["CoraixxWebDirPW"] = "share";
                settings["QueueInterval"] = 1;

                // Three bookings in Learn and one in PredictAndValidate queue four .learn orders
                // and one .predict order.
                Journalisieren(MandantSupplyState.Active, MandantPhase.Learn, 3010, 3013, 3016);
                Journalisieren(MandantSupplyState.Active, MandantPhase.PredictAndValidate, 3019);

                // The service runs until a line is typed: that line comes once the prediction is downloaded.
                string downloaded = Path.Combine(Queue, "1", "30", "Downloaded", BuchungsId(3019) + ".txt.predict");
                // Console.In is swapped, so the service's read of a typed line returns only once
                // the prediction file exists. The finally restores it even if the entry point
                // throws.
                var stdin = Console.In;
                Console.SetIn(new WartendeEingabe(() => File.Exists(downloaded)));
                int rc;
                try
                {
                    // Main gets /dir as the queue root and /appdata with the temp data folder; its
                    // return value is the exit code.
                    rc = (int)program.EntryPoint.Invoke(null, new object[] { new[] { "/clienttype:dorrinex", "/appdata:DataPath=" + _dir, "/target:1", "/id1:test", "/dir:" + Queue } });
                }
                finally
                {
                    Console.SetIn(stdin);
                }

                Assert.Equal(0, rc);
                // Four bookings were learned and the predicted booking's document was uploaded as
                // <guid>.txt. All five orders moved to Uploaded, the prediction was kept in
                // Downloaded, and the intermediate folders are empty.
                Assert.Equal(4, server.GelernteBuchungen);
                Assert.Contains(BuchungsId(3019) + ".txt", server.Dokumentnamen);
                Assert.Equal(new[] { 3010, 3013, 3016, 3019 }.Select(id => BuchungsId(id) + ".learn").Concat(new[] { BuchungsId(3019) + ".predict" }).OrderBy(n => n), Dateien("Uploaded"));
                Assert.Equal(new[] { BuchungsId(3019) + ".txt.predict" }, Dateien("Downloaded"));
                Assert.Empty(Dateien("ToUpload").Concat(Dateien("ToDownload")).Concat(Dateien("Downloading")));
                // The one validated prediction counts as a success in June 2024, in both the
                // client and the system statistics.
                var monat = StatisticAccess.ReadMandantStatistics(MachineLearningSystem.Coraixx, new MandantIdent(Mandant, false)).MonthlyQualities.Single();
                Assert.Equal(new DateTime(2024, 6, 1), monat.MonthYear);
                Assert.Equal(1u, monat.SuccessfullyValidatedMlBuchungen);
                Assert.Equal(0u, monat.IncorrectValidatedMlBuchungen);
                Assert.Equal(1u, StatisticAccess.ReadSystemStatistics(MachineLearningSystem.Coraixx).MonthlyQualities.Single().SuccessfullyValidatedMlBuchungen);

                // Ctrl+click on the dashboard's "Phase" validates the kept prediction (<client profile>\1\Downloaded\<guid>.json) again.
                Dorrinex.Shell.Shell.Register();
                // Opens the dashboard for client 30. The Ctrl+click below validates the kept
                // prediction again, raising the success count from 1 to 2.
                Assert.True(Dorrinex.Shell.Shell.HandleLink("dorrinex-net://Common/App/Rewe/MachineLearning/MainUserControl#Initialize?mandantenNr=30&isKanzleiMandant=false"));
                Application.DoEvents();
                var phase = Application.OpenForms.OfType<Dorrinex.Shell.ShellWindow>().Single().Controls.Find("labelControlMandantPhase", true).Single();
                // OnClick is not public, so it is invoked by reflection to raise Click without a
                // real mouse event. MitStrg makes Control.ModifierKeys report Ctrl during the
                // call.
                MitStrg(() => typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(phase, new object[] { EventArgs.Empty }));
                Assert.Equal(2u, StatisticAccess.ReadMandantStatistics(MachineLearningSystem.Coraixx, new MandantIdent(Mandant, false)).MonthlyQualities.Single().SuccessfullyValidatedMlBuchungen);
            }
        }

        [Fact]
        public void Vorhersage_ohne_Bankverbindung_des_Kreditors_wird_validiert()
        {
            // The service's details of booking 4 (RE-2024-1307), its creditor recognised without a bank account.
            string details = @"{""document"":{""doc_type"":[{""value"":""Rechnung"",""confidence"":""1.0""}],""doc_details"":{""extraction"":{
                ""invoice_details"":{""invoice_number"":[{""value"":""RE-2024-1307"",""confidence"":""1.0""}],""invoice_date"":[{""value"":""2024-06-03"",""confidence"":""1.0""}],
                    ""currency"":[{""value"":""EUR"",""confidence"":""1.0""}],""gross_total"":[{""value"":""357.00"",""confidence"":""1.0""}]},
                ""creditor"":{""creditor_name"":[{""value"":""Bohnenhandel Süd GmbH"",""confidence"":""1.0""}],""creditor_vat_id"":[{""value"":""DE811234567"",""confidence"":""1.0""}]}},
                ""prediction"":{""accounting"":[{""position"":[{""value"":""1"",""confidence"":""1.00""}],""amount"":[{""value"":""-357.00"",""confidence"":""1.00""}],
                    ""account"":[{""value"":""Kreditor"",""confidence"":""1.00""}],""contra_account"":[{""value"":""AufwRHB.WarEK.5400@2"",""confidence"":""1.00""}]}]}}}}";
            // The creditor has a name and a VAT id but no bank account, and validation must still
            // count as a success.
            var mandant = new MandantIdent(Mandant, false);
            using (var connection = DBConnection.GetInstance())
            {
                // Opens the business library on the temp data folder; the validator works through
                // this connection.
                Assert.NotNull(connection.GetBOLibrary("DataPath=" + _dir, "dorrinex", true));
                // The validator takes details per client as pairs of booking id and JSON; here
                // there is one prediction, for booking 3019.
                new PredictionsValidator(connection, MachineLearningSystem.Coraixx).Process(new Dictionary<MandantIdent, List<Tuple<Guid, string>>>
                    { { mandant, new List<Tuple<Guid, string>> { Tuple.Create(BuchungsId(3019), details) } } });
            }
            // One successful validation is recorded for the client.
            Assert.Equal(1u, StatisticAccess.ReadMandantStatistics(MachineLearningSystem.Coraixx, mandant).MonthlyQualities.Single().SuccessfullyValidatedMlBuchungen);
        }

        /// <summary>Starts the service's exe (with its config file) in the given working folder.</summary>
        private static Process DienstStarten(string argumente, string arbeitsordner)
        {
            // Under Mono the exe runs through the mono runtime, with its quoted path as the first
            // argument; elsewhere it starts directly. Redirected input and output let the test
            // type exit and read what the service prints. Redirection requires UseShellExecute
            // false.
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Common.Business.ReWe.ML.QueueWatcher.exe");
            bool mono = Type.GetType("Mono.Runtime") != null;
            return Process.Start(new ProcessStartInfo(mono ? "mono" : exe, (mono ? "\"" + exe + "\" " : "") + argumente)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardInput = true,
                WorkingDirectory = arbeitsordner
            });
        }

        [Fact]
        public void Dienst_schreibt_seine_Protokolle_in_den_Datenordner()
        {
            // An empty working folder of its own lets the last assert check that the service
            // writes nothing into its current directory.
            string start = Path.Combine(_dir, "start");
            Directory.CreateDirectory(start);
            Directory.CreateDirectory(Queue);
            using (var process = DienstStarten("/clienttype:dorrinex /appdata:DataPath=" + _dir + " /target:1 /id1:test \"/dir:" + _dir + "\\OfficeProfile\\6\\0\\MachineLearning\"", start))
            {
                // Typing exit ends the service. Output is read to the end before waiting, so a
                // full pipe cannot block the process.
                process.StandardInput.WriteLine("exit");
                process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                Assert.Equal(0, process.ExitCode);
            }
            // The log is written below the data folder given by /appdata, in a file whose name
            // carries the values 1 and test passed as /target and /id1.
            Assert.Contains(">>> Begin execution", File.ReadAllText(Path.Combine(_dir, "0", "0", "Logs", "ML-Processing", "Common.Business.ReWe.ML.QueueWatcher_1_test.log")));
            Assert.Empty(Directory.GetFiles(start));
        }

        [Fact]
        public void Dienst_endet_mit_minus_eins_ohne_Pflichtargument()
        {
            // Without /target the service prints the missing argument and exits with -1.
            using (var process = DienstStarten("/clienttype:dorrinex /appdata:DataPath=" + _dir + " /id1:test", _dir))
            {
                string ausgabe = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                // Only the low byte is compared because on Unix an exit code of -1 is reported as
                // 255.
                Assert.Equal(-1 & 0xFF, process.ExitCode & 0xFF);
                Assert.Contains("Missing command line argument 'target'", ausgabe);
            }
        }

        /// <summary>Runs the action with Ctrl held, as Mono's X11 keyboard state (read by Control.ModifierKeys) records a pressed key.</summary>
        private static void MitStrg(Action aktion)
        {
            // Reaches Mono's XplatUI driver and its keyboard's key_state_table by reflection, then
            // sets the high bit of the ControlKey entry, which marks the key as held. The finally
            // clears that bit, so Ctrl counts as released even if the action throws.
            var xplatUi = typeof(Control).Assembly.GetType("System.Windows.Forms.XplatUI");
            var driver = xplatUi.GetField("driver", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            var keyboard = driver.GetType().GetField("Keyboard", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            var tasten = (byte[])keyboard.GetType().GetField("key_state_table", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(keyboard);
            tasten[(int)Keys.ControlKey] |= 0x80;
            try { aktion(); }
            finally { tasten[(int)Keys.ControlKey] &= 0x7F; }
        }

        /// <summary>Standard input whose first line comes once the condition holds (at most after two minutes).</summary>
        private sealed class WartendeEingabe : TextReader
        {
            private readonly Func<bool> _bedingung;

            public WartendeEingabe(Func<bool> bedingung)
            {
                _bedingung = bedingung;
            }

            public override string ReadLine()
            {
                // Polls the condition every 200 ms until it holds or two minutes pass, waits
                // another half second, then returns exit whether or not the condition held.
                var ende = DateTime.Now.AddMinutes(2);
                while (!_bedingung() && DateTime.Now < ende)
                    Thread.Sleep(200);
                Thread.Sleep(500);
                return "exit";
            }
        }
    }
}
