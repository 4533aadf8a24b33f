using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Xml;
using Common.App.Anl.ImportTool;
using Common.App.Anl.ImportTool.Model;
using Xunit;

namespace Dorrinex.Tests.ImportTool
{
    /// <summary>
    /// Konfiguration laden, speichern, speichern unter und schließen (MainForm): die Datei wird als XML
    /// geschrieben und wieder gelesen, jede Speicherung zählt die Version hoch, und beim Schließen einer
    /// geänderten Konfiguration fragt das Programm, ob gespeichert werden soll.
    /// </summary>
    public class KonfigurationDateiTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "anl-konfig-" + Guid.NewGuid().ToString("N"));

        public void Dispose() => Directory.Delete(_dir, true);

        internal static string XmlPath => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "import", "anl", "ImportTool", "AnlDataFields.xml");

        /// <summary>Legt den CSV-Ordner der Testdaten und die Konfiguration darüber in <paramref name="dir"/> an.</summary>
        internal static string Konfiguration(string dir, Func<string, string> aendern = null, [CallerFilePath] string source = null)
        {
            var data = Path.Combine(Path.GetDirectoryName(source), "..", "Engine", "data");
            Directory.CreateDirectory(Path.Combine(dir, "csv"));
            File.Copy(Path.Combine(data, "csv", "anlagen.csv"), Path.Combine(dir, "csv", "anlagen.csv"));
            string text = File.ReadAllText(Path.Combine(data, "Konfiguration.xml")).Replace("{QUELLE}", Path.Combine(dir, "csv"));
            string file = Path.Combine(dir, "anlagen.xml");
            File.WriteAllText(file, aendern == null ? text : aendern(text));
            return file;
        }

        internal static T Feld<T>(object objekt, string name) =>
            (T)objekt.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(objekt);

        internal static void Handler(MainForm form, string name) =>
            typeof(MainForm).GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { null, null });

        private static XmlDocument Lesen(string file)
        {
            var doc = new XmlDocument();
            doc.Load(file);
            return doc;
        }

        [Fact]
        public void SpeichernUnterZaehltDieVersionUndSchliessenFragtNachAenderungen()
        {
            string file = Konfiguration(_dir);
            string kopie = Path.Combine(_dir, "kopie.xml");
            string rootPath = Path.Combine(_dir, "csv");
            string titel = null;
            bool nachSpeichernGeaendert = true, nachLoeschenGeaendert = false;
            var form = new MainForm(XmlPath);
            using (var dialoge = new Dialoge(DialogResult.Yes))
            {
                form.Shown += (s, e) => form.BeginInvoke((Action)(() =>
                {
                    Handler(form, "btnSaveConfig_ItemClick");
                    titel = form.Text;
                    var worker = Worker.GetWorkerInstance();
                    nachSpeichernGeaendert = worker.ConfigurationChanged();
                    // "Speichern unter...": the file chosen in the dialog goes to the same save.
                    worker.SaveConfiguration(kopie);
                    // "Datenfeld löschen" on the column of WG_BEZEICHNUNG
                    worker.SourceFiles.Single(f => f.Title == "anlagen.csv").GetDataTable(worker, true).DeleteDataField(6);
                    nachLoeschenGeaendert = worker.ConfigurationChanged();
                    form.Close();
                }));
                form.ShowDialog(ref file, ref rootPath);
                // saved, then on closing asked whether to save the change, answered "Ja"
                Assert.Equal(2, dialoge.Meldungen.Count);
                Assert.Contains("geändert", dialoge.Meldungen[1]);
            }

            Assert.Equal(file + " - Importkonfiguration Anlagenbuchhaltung", titel);
            Assert.False(nachSpeichernGeaendert);
            Assert.True(nachLoeschenGeaendert);
            Assert.Equal("1", Lesen(file).SelectSingleNode("//Version").InnerText);
            Assert.Equal("Kein", Lesen(file).SelectSingleNode("//FremdsystemTyp").InnerText);
            Assert.NotNull(Lesen(file).SelectSingleNode("//DataField[DorrinexID='WG_BEZEICHNUNG']"));
            Assert.Equal("3", Lesen(kopie).SelectSingleNode("//Version").InnerText);
            Assert.Null(Lesen(kopie).SelectSingleNode("//DataField[DorrinexID='WG_BEZEICHNUNG']"));

            // "Konfiguration laden" reads the copy back as it was saved.
            var geladen = Worker.CreateNewWorkerInstance(XmlPath);
            Assert.True(geladen.LoadConfiguration(kopie, false));
            Assert.Equal(3UL, geladen.Configuration.Version);
            Assert.False(geladen.ConfigurationChanged());
            Assert.False(geladen.GetAvailableDataFields(true).Single(f => f.DorrinexID == "WG_BEZEICHNUNG").IsAlreadyAssignedAsTransferField);
        }
    }

    /// <summary>
    /// Beantwortet im Test die Meldungen des Programms (MessageBox), schließt die Protokolle
    /// (ProtokollDlg), die es zeigt, nachdem es Titel und Zeilen festgehalten hat, und jeden anderen Dialog.
    /// </summary>
    internal sealed class Dialoge : IDisposable
    {
        private readonly Timer _timer = new Timer { Interval = 100 };
        private readonly DialogResult _antwort;

        public List<string> Meldungen { get; } = new List<string>();

        public List<KeyValuePair<string, List<string>>> Protokolle { get; } = new List<KeyValuePair<string, List<string>>>();

        public Dialoge(DialogResult antwort)
        {
            _antwort = antwort;
            _timer.Tick += (s, e) => Pruefen();
            _timer.Start();
        }

        private void Pruefen()
        {
            foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Visible).ToList())
            {
                if (form.GetType().Name == "MessageBoxForm")
                {
                    Meldungen.Add(KonfigurationDateiTests.Feld<string>(form, "msgbox_text"));
                    bool nurOk = KonfigurationDateiTests.Feld<MessageBoxButtons>(form, "msgbox_buttons") == MessageBoxButtons.OK;
                    form.DialogResult = nurOk ? DialogResult.OK : _antwort;
                }
                else if (form is ProtokollDlg)
                {
                    var zeilen = KonfigurationDateiTests.Feld<List<ProtokollDlg.ProtokollEintrag>>(form, "_eintraege");
                    Protokolle.Add(new KeyValuePair<string, List<string>>(form.Text, zeilen.Select(z => z.Art + ": " + z.Meldung).ToList()));
                    form.Close();
                }
                else if (form.Modal && !(form is MainForm))
                {
                    // any other dialog ends the run instead of waiting for a click
                    Meldungen.Add(form.GetType().Name);
                    form.Close();
                }
            }
        }

        public void Dispose() => _timer.Dispose();
    }
}
