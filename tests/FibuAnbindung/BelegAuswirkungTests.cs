/*
 * Opens the posting-effects dialog over a DataSet registered under a fresh GUID and drives it from
 * the test. Registrieren comes first, since the dialog receives only the key as a string and finds
 * the data by it. In mode 1 the dialog waits for an answer, so a click is queued on Shown or given
 * by a timer. In mode 2 ShowDlg returns with the list still open, which lets the test focus a row
 * and fire the double-click by reflection, or ask the question while the list remains visible.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.BandedGrid;
using Dorrinex.App.Anl.FibuAnbindung.Tools;
using Dorrinex.Framework.Base;
using Xunit;

namespace Dorrinex.Tests.FibuAnbindung
{
    /// <summary>
    /// The posting-effects dialog (001 AnlBelegAuswirkungDlg) on a DataSet the host registered as a named
    /// object: mode 1 asks Yes/No and GetResult answers "1" for Yes; mode 2 lists the movements, and a
    /// double-click hands the anl://wgut link of the movement to the application.
    /// </summary>
    public class BelegAuswirkungTests
    {
        private static string SourceFile([CallerFilePath] string path = null) => path;

        private static Guid Registrieren()
        {
            var dataSet = new DataSet();
            // ReadSchema takes the table and column types from the schema stored inline in the
            // file next to this source.
            dataSet.ReadXml(Path.Combine(Path.GetDirectoryName(SourceFile()), "data", "BelegAuswirkung.xml"), XmlReadMode.ReadSchema);
            var key = Guid.NewGuid();
            // Each call registers a new DataSet under a new key, so tests do not share one.
            ApplicationFactory.Application.AddNamedObject(key, dataSet);
            return key;
        }

        [Fact]
        public void JaNeinAbfrageUndVerweisAufDieBewegung()
        {
            var key = Registrieren();
            using (var dialog = new AnlBelegAuswirkungDlg())
            {
                dialog.Shown += (s, e) => dialog.BeginInvoke((Action)(() => ProgrammverbindungTests.Feld<SimpleButton>(dialog, "btnYes").PerformClick()));
                dialog.ShowDlg(key.ToString(), "1", "01.01.2024", "31.12.2024");
                Assert.Equal("1", dialog.GetResult());
            }

            var application = (DefaultApplication)ApplicationFactory.Application;
            var handler = application.LinkHandler;
            string link = null;
            // The application's link handler is swapped for one that records the link and reports
            // it handled; the finally block restores the original so later code gets the normal
            // handler.
            application.LinkHandler = l => { link = l; return true; };
            try
            {
                using (var dialog = new AnlBelegAuswirkungDlg())
                {
                    dialog.ShowDlg(key.ToString(), "2", "01.01.2024", "31.12.2024");
                    var view = ProgrammverbindungTests.Feld<BandedGridView>(dialog, "gridViewMain");
                    // Row handle 1 is the second row of the list; its movement's link is the one
                    // expected below.
                    view.FocusedRowHandle = 1;
                    // Aufruf passes the dialog as sender, so this calls
                    // gridViewMain_DoubleClick(dialog, EventArgs.Empty).
                    ProgrammverbindungTests.Aufruf(dialog, "gridViewMain_DoubleClick", EventArgs.Empty);
                    // Opening a movement's link leaves the dialog's result at 0.
                    Assert.Equal("0", dialog.GetResult());
                }
            }
            finally
            {
                application.LinkHandler = handler;
            }
            Assert.Equal("anl://wgut?konto=420&anlkonto=420&zusatznr=1&wgid=1001&afavar=2&von=01.01.2024&bis=31.12.2024&reiterbewegungen=1&bewegung=4&bewegungbuschl=1&bewegungdatum=15.03.2024", link);
        }

        [Fact]
        public void JaNeinAbfrageWaehrendDieListeOffenIst()
        {
            var key = Registrieren();
            var statisch = new AnlBelegAuswirkungDlgStatic();
            // The static entry opens the list in mode 2 and returns while it stays open.
            statisch.ShowDlg(key.ToString(), "2", "01.01.2024", "31.12.2024");
            var liste = Application.OpenForms.OfType<AnlBelegAuswirkungDlg>().Single(f => f.Visible);
            try
            {
                AnlBelegAuswirkungDlg frage = null;
                using (var timer = new Timer { Interval = 100 })
                {
                    timer.Tick += (s, e) =>
                    {
                        // The question is any other visible dialog of the same type; the timer
                        // stops before clicking so Yes is pressed only once.
                        frage = Application.OpenForms.OfType<AnlBelegAuswirkungDlg>().FirstOrDefault(f => f != liste && f.Visible);
                        if (frage != null)
                        {
                            timer.Stop();
                            ProgrammverbindungTests.Feld<SimpleButton>(frage, "btnYes").PerformClick();
                        }
                    };
                    timer.Start();
                    // This mode 1 call returns only after the timer's click has answered it.
                    statisch.ShowDlg(key.ToString(), "1", "01.01.2024", "31.12.2024");
                }
                Assert.NotNull(frage);
                // Answering the question must leave the list opened earlier in place.
                Assert.True(liste.Visible);
            }
            finally
            {
                liste.Close();
            }
        }
    }
}
