using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Common.App.Anl.ImportTool;
using Common.App.Anl.ImportTool.Model;
using Common.Business.Anl.ImportTool.Configuration;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using VistaDB.Provider;
using Xunit;

namespace Dorrinex.Tests.ImportTool
{
    /// <summary>
    /// "Konvertierung starten", "Dta-Export" and "Massenkonvertierung" of program 1 on the CSV folder of two clients
    /// (Berater 7 and 8), run in the open MainForm with its status-bar progress bar as its menu handlers run them.
    /// </summary>
    public class KonvertierungTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "anl-konv-" + Guid.NewGuid().ToString("N"));
        private readonly CultureInfo _culture = Thread.CurrentThread.CurrentCulture;
        private readonly string _xmlPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "import", "anl", "ImportTool", "AnlDataFields.xml");
        private string _configFile;

        public KonvertierungTests()
        {
            var data = Path.Combine(Path.GetDirectoryName(SourceFile()), "..", "Engine", "data");
            Directory.CreateDirectory(Path.Combine(_dir, "csv"));
            File.Copy(Path.Combine(data, "csv", "anlagen.csv"), Path.Combine(_dir, "csv", "anlagen.csv"));
            _configFile = Path.Combine(_dir, "anlagen.xml");
            // the client columns 12-14 of the source (MDT_NR, MDT_NAME, MDT_BERATERNUMMER) assigned as well, as DlgPreImport lists clients from them
            string mandantFelder = string.Concat(new[] { "MDT_NR", "MDT_NAME", "MDT_BERATERNUMMER" }.Select((id, i) =>
                $"<DataField><DorrinexID>{id}</DorrinexID><Group>Mandant</Group><AssignedColumnIndex>{12 + i}</AssignedColumnIndex></DataField>"));
            File.WriteAllText(_configFile, File.ReadAllText(Path.Combine(data, "Konfiguration.xml")).Replace("{QUELLE}", Path.Combine(_dir, "csv"))
                .Replace("</DataFields></SourceFile>", mandantFelder + "</DataFields></SourceFile>"));
            // saved once by the tool, so closing the form finds nothing to save
            var worker = Worker.CreateNewWorkerInstance(_xmlPath);
            Assert.True(worker.LoadConfiguration(_configFile, false));
            worker.SaveConfiguration(_configFile);
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
        }

        public void Dispose()
        {
            Thread.CurrentThread.CurrentCulture = _culture;
            Directory.Delete(_dir, true);
        }

        private static string SourceFile([CallerFilePath] string path = null) => path;

        private static T Feld<T>(object form, string name) =>
            (T)form.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);

        /// <summary>Opens MainForm with the configuration and runs <paramref name="job"/> once it is shown; the job closes it.</summary>
        private void InMainForm(Action<MainForm, Worker> job)
        {
            string rootPath = Path.Combine(_dir, "csv");
            var form = new MainForm(_xmlPath);
            Exception fehler = null;
            form.Shown += (s, e) => form.BeginInvoke((Action)(() =>
            {
                try { job(form, Feld<Worker>(form, "_worker")); }
                catch (Exception ex) { fehler = ex; Schliessen(form, Feld<Worker>(form, "_worker")); }
            }));
            form.ShowDialog(ref _configFile, ref rootPath);
            if (fehler != null)
                throw new Exception(fehler.Message, fehler);
        }

        /// <summary>Calls <paramref name="step"/> on the UI thread every 100 ms until it returns true (at most a minute), then closes the form.</summary>
        private void Warten(MainForm form, Worker worker, Func<bool> step)
        {
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            var ende = DateTime.Now.AddMinutes(1);
            timer.Tick += (s, e) =>
            {
                if (DateTime.Now > ende || step())
                {
                    timer.Dispose();
                    Schliessen(form, worker);
                }
            };
            timer.Start();
        }

        /// <summary>Closes MainForm; the configuration is saved first, so closing asks nothing.</summary>
        private void Schliessen(MainForm form, Worker worker)
        {
            worker.SaveConfiguration(_configFile);
            form.Close();
        }

        /// <summary>True once the file exists and its writer has closed it.</summary>
        private static bool Geschrieben(string file)
        {
            try { using (File.Open(file, FileMode.Open, FileAccess.Read, FileShare.None)) return true; }
            catch (IOException) { return false; }
        }

        /// <summary>Clicks the group row of the Berater in DlgPreImport beside its expand button, where the check box is drawn.</summary>
        private static void GruppeKlicken(DlgPreImport dlg, ulong berater)
        {
            var grid = Feld<GridControl>(dlg, "gridControlMandanten");
            var view = Feld<GridView>(dlg, "gridViewMandanten");
            var punkt = Enumerable.Range(0, grid.Height).Select(y => new Point(30, y))
                .First(p => { var hit = view.CalcHitInfo(p); return hit.InRow && view.IsGroupRow(hit.RowHandle) && Equals(view.GetGroupRowValue(hit.RowHandle), berater); });
            Cursor.Position = grid.PointToScreen(punkt);
            typeof(DlgPreImport).GetMethod("gridControlMandanten_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(dlg, new object[] { grid, EventArgs.Empty });
        }

        [Fact]
        public void KonvertierungSchreibtJeGewaehltemMandantenVdbUndMandantCsv()
        {
            string ziel = Path.Combine(_dir, "ziel");
            List<BindMandant> liste = null;
            var nachGruppenklick = new List<string>();
            var schritte = new List<string>();
            string meldung = null;
            int filterDanach = -1;
            InMainForm((form, worker) =>
            {
                var fortschritt = Feld<BarEditItem>(form, "barProgress");
                fortschritt.EditValueChanged += (s, e) => schritte.Add(Feld<BarStaticItem>(form, "barStaticItemMandantProgress").Caption + " " + fortschritt.EditValue);
                // the dialogs DoConvert opens: the client selection, then the message after the last client
                var bekannt = Application.OpenForms.Cast<Form>().ToList();
                bool gewaehlt = false;
                Form letzte = null;
                var ende = DateTime.Now.AddMinutes(1);
                var timer = new System.Windows.Forms.Timer { Interval = 100 };
                timer.Tick += (s, e) =>
                {
                    // the message after the last client is shown by the conversion's thread and keeps MainForm disabled
                    // until its thread has closed it: MainForm is closed once it is gone
                    if (meldung != null)
                    {
                        if (Application.OpenForms.Cast<Form>().Contains(letzte)) return;
                        timer.Dispose();
                        Schliessen(form, worker);
                        return;
                    }
                    var neu = Application.OpenForms.Cast<Form>().FirstOrDefault(f => !bekannt.Contains(f) && f.Visible);
                    if (neu != null) bekannt.Add(neu);
                    if (neu is DlgPreImport dlg)
                    {
                        try
                        {
                            liste = Feld<GridControl>(dlg, "gridControlMandanten").DataSource as List<BindMandant>;
                            Feld<SimpleButton>(dlg, "btnKeine").PerformClick();
                            GruppeKlicken(dlg, 8);
                            nachGruppenklick.AddRange(liste.Where(m => m.Convert).Select(m => m.Name));
                            GruppeKlicken(dlg, 7);
                            Feld<ButtonEdit>(dlg, "buttonEditTargetDir").Text = ziel;
                            Directory.CreateDirectory(ziel);
                            gewaehlt = true;
                            Feld<SimpleButton>(dlg, "btnOK").PerformClick();
                        }
                        catch (Exception) { dlg.Close(); }
                    }
                    else if (neu is ProtokollDlg && !gewaehlt) neu.Close();
                    else if (neu != null || DateTime.Now > ende)
                    {
                        meldung = neu == null ? "" : neu.GetType().Name + " " + neu.Text;
                        letzte = neu;
                        neu?.Close();
                        filterDanach = worker.Configuration.MandantenFilter.Count;
                    }
                };
                timer.Start();
                typeof(MainForm).GetMethod("btnDoImport_ItemClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { null, null });
            });

            Assert.Equal(new[] { "1 Huber KG 7", "2 Maier GmbH 8" }, liste.Where(m => m.Number > 0).Select(m => $"{m.Number} {m.Name} {m.BeraterNummer}").OrderBy(n => n));
            Assert.Equal(new[] { "Maier GmbH" }, nachGruppenklick);
            Assert.Contains(schritte, z => z.StartsWith("Konvertiere Mandant 2/2 ") && !z.EndsWith(" 0"));
            Assert.Equal("MessageBoxForm Konvertieren", meldung);
            // the filter narrowed to the last client is dropped again, so a following DTA export reads all clients
            Assert.Equal(0, filterDanach);
            foreach (var (berater, nr, name, anlagen) in new[] { ("7", "1", "Huber KG", new[] { "PKW", "Regal" }), ("8", "2", "Maier GmbH", new[] { "Gabelstapler", "Maschine" }) })
            {
                string anl = Path.Combine(ziel, "Berater-" + berater, nr, "Anl");
                Assert.Equal(name, File.ReadAllText(Path.Combine(anl, "mandant.csv"), Encoding.GetEncoding(1252)).Trim());
                Assert.Equal(anlagen, Anlagen(Path.Combine(anl, "anlagen.vdb5")));
            }
        }

        [Fact]
        public void DtaExportSchreibtDieGewaehlteDatei()
        {
            string dta = Path.Combine(_dir, "export", "anlagen.dta");
            Directory.CreateDirectory(Path.GetDirectoryName(dta));
            InMainForm((form, worker) =>
            {
                // as btnExportToDta_ItemClick after the file dialog
                worker.ConvertDataToDorrinexDta(dta, Feld<BarEditItem>(form, "barProgress"), form, Feld<RepositoryItemProgressBar>(form, "repositoryItemProgressBar"));
                // after the file the conversion's thread hides the progress bar through MainForm, which must still be open then
                Warten(form, worker, () => Geschrieben(dta) && Feld<BarEditItem>(form, "barProgress").Visibility == BarItemVisibility.Never);
            });

            string text = File.ReadAllText(dta, Encoding.Default);
            Assert.All(new[] { "PKW", "Regal", "Maschine", "Gabelstapler" }, anlage => Assert.Contains(anlage, text));
        }

        [Fact]
        public void MassenkonvertierungSchreibtExportDtaInJedenMandantenordner()
        {
            // a folder of client folders, each with the source file of its own client
            string wurzel = Path.Combine(_dir, "mandanten");
            var zeilen = File.ReadAllLines(Path.Combine(_dir, "csv", "anlagen.csv"), Encoding.Default);
            foreach (var nr in new[] { "1", "2" })
            {
                Directory.CreateDirectory(Path.Combine(wurzel, nr));
                File.WriteAllLines(Path.Combine(wurzel, nr, "anlagen.csv"), zeilen.Take(1).Concat(zeilen.Where(z => z.StartsWith(nr + ";"))), Encoding.Default);
            }
            InMainForm((form, worker) =>
            {
                // as btnMassDtaExport_ItemClick after the folder dialog
                worker.MassConvertDataToDorrinexDta(wurzel, Feld<BarEditItem>(form, "barProgress"), form, Feld<RepositoryItemProgressBar>(form, "repositoryItemProgressBar"));
                Schliessen(form, worker);
            });

            string eins = File.ReadAllText(Path.Combine(wurzel, "1", "Export.dta"), Encoding.Default);
            string zwei = File.ReadAllText(Path.Combine(wurzel, "2", "Export.dta"), Encoding.Default);
            Assert.Contains("Regal", eins);
            Assert.DoesNotContain("Maschine", eins);
            Assert.Contains("Gabelstapler", zwei);
            Assert.DoesNotContain("PKW", zwei);
        }

        /// <summary>The asset names written into a .vdb5, sorted.</summary>
        private static List<string> Anlagen(string vdb)
        {
            var namen = new List<string>();
            using (var connection = new VistaDBConnection("Data Source='" + vdb + "'"))
            {
                connection.Open();
                var reader = new VistaDBCommand("SELECT WG_BEZEICHNUNG FROM WirtschaftsgutStamm", connection).ExecuteReader();
                while (reader.Read())
                    namen.Add(reader.GetString(0));
            }
            return namen.OrderBy(n => n).ToList();
        }
    }
}
