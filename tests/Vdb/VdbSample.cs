using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Common.App.Global.Elster.VdbVvw;
using Common.Business.Global.Elster.VdbVvw;
using DevExpress.XtraBars;
using Dorrinex.Tests.Shell;
using WeldeVia.Definitions;

namespace Dorrinex.Tests.Vdb
{
    /// <summary>
    /// The authorisation manager as the shell opens it (its #Initialize link) on a copy of the engine data, against
    /// stubs/Vdb started on a free port of this machine (the setting VdbBaseAddress points at it). Modal dialogs and
    /// message boxes are answered in order by the steps given to <see cref="Antworten"/>; their texts are kept.
    /// </summary>
    public abstract class VdbSample : ShellSample, IDisposable
    {
        protected readonly global::Vdb.VdbServer Server;
        protected readonly List<string> Gesehen = new List<string>();
        private readonly Queue<Action<Form>> _schritte = new Queue<Action<Form>>();
        private readonly HashSet<Form> _beantwortet = new HashSet<Form>();
        private Timer _timer;
        // Keeps a window open while the view's windows close, so the shell does not end the message loop of the test's
        // thread (later modal dialogs would return at once).
        private readonly Form _halter = new Form { ShowInTaskbar = false, StartPosition = FormStartPosition.Manual, Location = new System.Drawing.Point(-2000, -2000), Size = new System.Drawing.Size(1, 1) };

        protected VdbSample()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            Server = new global::Vdb.VdbServer(port);
            Server.Start();
            Settings["VdbBaseAddress"] = Server.BaseUrl;
            // the view's awaits continue on this thread's message loop: Mono's WindowsFormsSynchronizationContext (which
            // each new control installs) posts to the thread of the first one made, and after an async test xunit runs
            // the next tests on another thread
            _halter.Show();
            WindowsFormsSynchronizationContext.AutoInstall = false;
            System.Threading.SynchronizationContext.SetSynchronizationContext(new Fensterkontext(_halter));
            Application.DoEvents();
        }

        /// <summary>Posts to the message loop of the thread that owns the window.</summary>
        private sealed class Fensterkontext : System.Threading.SynchronizationContext
        {
            private readonly Control _fenster;
            public Fensterkontext(Control fenster) => _fenster = fenster;
            public override void Post(System.Threading.SendOrPostCallback d, object state) => _fenster.BeginInvoke(d, state);
            public override void Send(System.Threading.SendOrPostCallback d, object state) => _fenster.Invoke(d, state);
        }

        public new void Dispose()
        {
            _timer?.Dispose();
            foreach (var window in Application.OpenForms.OfType<Dorrinex.Shell.ShellWindow>().ToList())
                window.Close();
            _halter.Dispose();
            WindowsFormsSynchronizationContext.AutoInstall = true;
            Server.Dispose();
            base.Dispose();
        }

        protected static ApplicationSettingsBase Settings => (ApplicationSettingsBase)typeof(VdbVvwAPIHelper).Assembly
            .GetType("Common.Business.Global.Elster.VdbVvw.Properties.Settings").GetProperty("Default").GetValue(null);

        /// <summary>Opens the view for the client (or all) in the mode, as the shell's link does.</summary>
        protected VdbVvwControl Oeffnen(string modus, string mandantNr)
        {
            Assert(Dorrinex.Shell.Shell.HandleLink("dorrinex-net://Common/App/Global/Elster/VdbVvw#Initialize?modus=" + modus + "&jahr=&mandantNr=" + mandantNr
                + "&aktenType=" + (mandantNr == "" ? "None" : "Mandant") + "&readOnly=0&adminMode=0"));
            return (VdbVvwControl)Window<VdbVvwControl>().View;
        }

        private static void Assert(bool wert) => Xunit.Assert.True(wert);

        protected void Antworten(params Action<Form>[] schritte)
        {
            foreach (var schritt in schritte)
                _schritte.Enqueue(schritt);
            // on the thread of the test, whose message loops the dialogs run in
            if (_timer == null)
            {
                _timer = new Timer { Interval = 50 };
                _timer.Tick += (s, e) => Beantworten();
                _timer.Start();
            }
        }

        protected static Action<Form> Ergebnis(DialogResult ergebnis) => form => form.DialogResult = ergebnis;

        protected static T Finden<T>(Control control, Func<T, bool> passt) where T : Control =>
            control.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(Alle(c))).OfType<T>().First(passt);

        private static IEnumerable<Control> Alle(Control control) => control.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(Alle(c)));

        /// <summary>Types the path into the file dialog and accepts it.</summary>
        protected static Action<Form> Datei(string pfad) => form =>
        {
            Finden<ComboBox>(form, c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = pfad;
            Finden<Button>(form, b => b.Text.Replace("&", "") == "Save" || b.Text.Replace("&", "") == "Speichern").PerformClick();
        };

        private void Beantworten()
        {
            var form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible && !_beantwortet.Contains(f));
            if (form == null || _schritte.Count == 0)
                return;
            _beantwortet.Add(form);
            var text = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(form) as string;
            Gesehen.Add(form.Text + ": " + (text ?? string.Join(" | ", Texte(form))));
            _schritte.Dequeue()(form);
        }

        private static IEnumerable<string> Texte(Control control) => control.Controls.Cast<Control>()
            .SelectMany(c => (c is ListBox l ? l.Items.Cast<object>().Select(o => o.ToString()) : new[] { c.Text }).Concat(Texte(c)));

        /// <summary>Clicks the link of the bar item that the view's tool bar or its menus show, as a user does, and pumps
        /// messages until the view is enabled again and the steps are used.</summary>
        protected void Klicken(VdbVvwControl view, string feld)
        {
            var item = (BarItem)typeof(VdbVvwControl).GetField(feld, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(view);
            var links = (List<ToolStripItem>)typeof(BarItem).GetField("Links", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(item);
            var link = Alle(view).OfType<ToolStrip>().Where(s => s.Visible).SelectMany(s => Eintraege(s.Items)).FirstOrDefault(links.Contains);
            Xunit.Assert.True(link != null, item.Caption + " is not shown in the view's bars");
            link.PerformClick();
            Pumpen(() => view.Enabled && _schritte.Count == 0);
        }

        private static IEnumerable<ToolStripItem> Eintraege(ToolStripItemCollection items) => items.Cast<ToolStripItem>().Where(i => i.Available)
            .SelectMany(i => new[] { i }.Concat(i is ToolStripDropDownItem menu ? Eintraege(menu.DropDownItems) : Enumerable.Empty<ToolStripItem>()));

        protected static void Pumpen(Func<bool> fertig)
        {
            var ende = DateTime.Now.AddSeconds(30);
            do
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
            while (!fertig() && DateTime.Now < ende);
            for (int i = 0; i < 10; i++)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
        }

        /// <summary>Selects the rows of the upper grid whose order term starts with the text.</summary>
        protected static void Auswaehlen(VdbVvwControl view, params string[] ordnungsbegriffe)
        {
            var grid = (DevExpress.XtraGrid.Views.Grid.GridView)typeof(VdbVvwControl).GetField("gridView1", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(view);
            grid.ClearSelection();
            for (int i = 0; i < grid.RowCount; i++)
                if (grid.GetRow(i) is IVdbVvwRecht recht && ordnungsbegriffe.Any(o => recht.Ordnungsbegriff.StartsWith(o)))
                    grid.SelectRow(i);
        }

        protected static List<IVdbVvwRecht> Zeilen(VdbVvwControl view)
        {
            var grid = (DevExpress.XtraGrid.Views.Grid.GridView)typeof(VdbVvwControl).GetField("gridView1", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(view);
            return Enumerable.Range(0, grid.RowCount).Select(i => grid.GetRow(i)).OfType<IVdbVvwRecht>().ToList();
        }

        /// <summary>The powers of attorney in the engine data file, by client.</summary>
        protected List<IVdbVvwRecht> Gespeichert(uint mandantNr)
        {
            using (var provider = new RechteDataProvider())
                return provider.LoadVdbVvwRechte(new Dictionary<string, string> { { "mandant", mandantNr.ToString() } }).ToList();
        }

        /// <summary>Opens the view for the client, adds it (the persons of a client, the company of a firm) and transfers it to the VDB.</summary>
        protected VdbVvwControl Uebertragen(string mandantNr)
        {
            var view = Oeffnen("Vollmachtsverwalter", mandantNr);
            Klicken(view, "barButtonItemAdd");
            Klicken(view, "barButtonItemUebertragungStammdatenVDB");
            return view;
        }

        /// <summary>An authorisation entered in the VDB by another of its users.</summary>
        protected void InVdbAnlegen(string json)
        {
            using (var client = new HttpClient())
                Xunit.Assert.Equal(HttpStatusCode.Created, client.PostAsync(Server.BaseUrl + "organisations/1/authorisations", new StringContent(json, Encoding.UTF8, "application/json")).Result.StatusCode);
        }
    }
}
