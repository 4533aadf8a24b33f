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
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using Xunit;

namespace Dorrinex.Tests.ImportTool
{
    /// <summary>
    /// Program 1 (018): MainForm over the data-field catalogue beside the program, opened with a configuration as a
    /// caller does through MainForm.ShowDialog(ref, ref). The list of available data fields holds the catalogue (outside expert mode without its expert fields),
    /// grouped by its groups, and marks the fields the configuration already uses. MainForm's trace lines reach the debug console.
    /// </summary>
    public class StartTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "anl-start-" + Guid.NewGuid().ToString("N"));

        public void Dispose() => Directory.Delete(_dir, true);

        private static string SourceFile([CallerFilePath] string path = null) => path;

        private static T Feld<T>(MainForm form, string name) =>
            (T)typeof(MainForm).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);

        [Fact]
        public void MainFormZeigtDenDatenfeldkatalogGruppiert()
        {
            var data = Path.Combine(Path.GetDirectoryName(SourceFile()), "..", "Engine", "data");
            Directory.CreateDirectory(Path.Combine(_dir, "csv"));
            File.Copy(Path.Combine(data, "csv", "anlagen.csv"), Path.Combine(_dir, "csv", "anlagen.csv"));
            string configFile = Path.Combine(_dir, "anlagen.xml");
            File.WriteAllText(configFile, File.ReadAllText(Path.Combine(data, "Konfiguration.xml")).Replace("{QUELLE}", Path.Combine(_dir, "csv")));
            string rootPath = Path.Combine(_dir, "csv");

            // as Program.Main: <program folder>/import/anl/ImportTool/AnlDataFields.xml
            string xmlPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "import", "anl", "ImportTool", "AnlDataFields.xml");
            // saved once by the tool ("Konfiguration speichern"), so closing the form finds nothing to save
            var worker = Worker.CreateNewWorkerInstance(xmlPath);
            Assert.True(worker.LoadConfiguration(configFile, false));
            worker.SaveConfiguration(configFile);
            var catalogue = new XmlDocument();
            catalogue.Load(xmlPath);
            var ids = catalogue.SelectNodes("//DataField[not(@ExpertMode='1')]/DorrinexID").Cast<XmlNode>().Select(n => n.InnerText).ToList();
            var groups = catalogue.SelectNodes("//DataField/Group").Cast<XmlNode>().Select(n => n.InnerText).Distinct().OrderBy(g => g).ToList();

            BindDataFieldItemList fields = null;
            var shownGroups = new List<string>();
            // Program.Main with -DebugConsole opens the console first
            var console = new Dorrinex.ModelSystem.Windows.Diagnostics.DebugConsole();
            var form = new MainForm(xmlPath);
            form.Shown += (s, e) => form.BeginInvoke((Action)(() =>
            {
                fields = Feld<GridControl>(form, "gridAvailableDataFields").DataSource as BindDataFieldItemList;
                var view = Feld<GridView>(form, "gridViewAvailableDataFields");
                for (int handle = -1; view.IsGroupRow(handle); handle--)
                    shownGroups.Add((string)view.GetGroupRowValue(handle));
                form.Close();
            }));
            form.ShowDialog(ref configFile, ref rootPath);

            var ausgabe = (TextBox)console.GetType().GetField("_output", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(console);
            Assert.Contains("Init ConfigPath=" + xmlPath, ausgabe.Text);
            console.Dispose();
            Assert.NotNull(fields);
            Assert.Equal(ids.OrderBy(i => i), fields.Select(f => f.DorrinexID).OrderBy(i => i));
            Assert.Equal(groups, shownGroups.OrderBy(g => g));
            Assert.True(fields.Single(f => f.DorrinexID == "WG_BEZEICHNUNG").IsAlreadyAssignedAsTransferField);
            Assert.False(fields.Single(f => f.DorrinexID == "WG_INVENTARNUMMER").IsAlreadyAssignedAsTransferField);
        }
    }
}
