/*
 * Lets the user enter an activation code for each open request and sends all requests that have
 * one to ELSTER in a single call. The constructor keeps only non-null open requests, in their
 * order, and shows one grid row per request, so grid row i belongs to _rechte[i]. Freischalten
 * copies the codes back and requires at least one code and at most one certificate. It then
 * selects that certificate or asks for one, runs the transfer and shows any errors. Afterwards it
 * hands back the sent requests in AntragsListe with DialogResult OK.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Common.Business.Global.Elster.VastBRM;
using Common.UI.Global.Elster;
using DevExpress.XtraEditors;
using WeldeVia.Definitions;

namespace Common.App.Global.Elster.VastBRM
{
    /// <summary>
    /// Erfasst je offenem Antrag den vom Dateninhaber gelieferten Freischaltcode und schaltet die Berechtigungen
    /// mit Freischaltcode bei ELSTER frei (Datenart SpezRechtFreischaltung, mit dem Zertifikat der Anträge).
    /// </summary>
    public class FreischaltDialog : XtraForm
    {
        private readonly List<IVastRecht> _rechte;
        private readonly DataGridView _grid;

        public FreischaltDialog(List<IVastRecht> rechte)
        {
            // This filter fixes the order that the grid rows and the index loop in Freischalten
            // rely on; rechte itself must not be null.
            _rechte = rechte.Where(r => r != null && r.Status == AntragsStatus.Offen).ToList();
            AntragsListe = new List<IVastRecht>();
            Text = "VaSt Berechtigungen freischalten";
            Size = new Size(640, 360);
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            ShowInTaskbar = false;
            _grid = new DataGridView { Name = "gridFreischaltcodes", Dock = DockStyle.Fill, AllowUserToAddRows = false, AllowUserToDeleteRows = false, RowHeadersVisible = false, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill };
            _grid.Columns.Add("Ordnungsbegriff", "Ordnungsbegriff");
            _grid.Columns.Add("SteuerId", "Steuer-IdNr.");
            _grid.Columns.Add("Freischaltcode", "Freischaltcode");
            // Only the code column can be edited.
            _grid.Columns[0].ReadOnly = true;
            _grid.Columns[1].ReadOnly = true;
            foreach (var recht in _rechte)
                _grid.Rows.Add(recht.Ordnungsbegriff, recht.SteuerId, recht.Freischaltcode);
            var simpleButton1 = new SimpleButton { Name = "simpleButton1", Text = "Freischalten", Width = 90 };
            var abbrechen = new SimpleButton { Text = "Abbrechen", DialogResult = DialogResult.Cancel, Width = 90 };
            simpleButton1.Click += (s, e) => Freischalten();
            var unten = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 40, FlowDirection = FlowDirection.RightToLeft, Padding = new Padding(4) };
            unten.Controls.AddRange(new Control[] { abbrechen, simpleButton1 });
            Controls.Add(_grid);
            Controls.Add(unten);
            CancelButton = abbrechen;
        }

        /// <summary>Die bei ELSTER freigeschalteten Berechtigungen.</summary>
        public List<IVastRecht> AntragsListe { get; private set; }

        private void Freischalten()
        {
            // Commits a cell still being edited, so a code typed without leaving the cell is read.
            _grid.EndEdit();
            for (int i = 0; i < _rechte.Count; i++)
                _rechte[i].Freischaltcode = (_grid.Rows[i].Cells[2].Value as string)?.Trim();
            var freizuschalten = _rechte.Where(r => !string.IsNullOrEmpty(r.Freischaltcode)).ToList();
            if (freizuschalten.Count == 0)
            {
                MessageBox.Show(this, "Bitte geben Sie die Freischaltcodes der freizuschaltenden Anträge ein.", Text);
                return;
            }

            // Requests without a certificate id are ignored here. Two or more distinct ids stop
            // with a warning.
            var certGuids = freizuschalten.Select(r => r.CertGuid).Where(g => !string.IsNullOrEmpty(g)).Distinct().ToList();
            if (certGuids.Count > 1)
            {
                MessageBox.Show(this, Properties.Resources.FreischaltDialog_simpleButton1_Click_Die_Anträge_wurden_mit_verschiedenen_Zertifikaten_gestellt,
                    "Hinweis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            using (var vastHelper = new VastHelper())
            {
                // A single id is selected directly. With none the user picks a certificate, and a
                // non-zero result returns without sending.
                if (certGuids.Count == 1)
                    vastHelper.SelectCert(certGuids[0]);
                else if (Static.SelectCert(this, vastHelper) != 0)
                    return;

                // Errors reported by the transfer are collected into this list.
                var fehlerList = new List<string>();
                vastHelper.ElsterVastBRM(96, freizuschalten, fehlerList, "SpezRechtFreischaltung");
                // The error dialog appears only if at least one line does not contain "0;OK"; a
                // list made only of such lines counts as success.
                if (fehlerList.Count > 0 && !fehlerList.All(s => s.Contains("0;OK")))
                {
                    using (var fehlerDlg = new FehlerDialog(Text, fehlerList))
                        fehlerDlg.ShowDialog(this);
                }
            }

            // Reached also after errors were shown. Only the no-code case, conflicting
            // certificates and a cancelled certificate choice return without closing.
            AntragsListe = freizuschalten;
            DialogResult = DialogResult.OK;
        }
    }
}
