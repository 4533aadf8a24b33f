/*
 * Lets the user pick one entry from a list of certificate infos, each shown as owner and keystore
 * path. A row's index maps straight back into the given list, which is how Certificate finds the
 * entry. The first row is preselected. OK, Enter or a double-click close the dialog with OK;
 * Abbrechen or Escape close it with Cancel.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using WeldeVia.Definitions;

namespace Common.UI.Global.Elster
{
    /// <summary>
    /// Auswahl eines ELSTER-Zertifikats aus den vorhandenen (Inhaber und Ablage); OK übernimmt es in Certificate.
    /// </summary>
    public class ZertifikatsAuswahlDialog : Form
    {
        /// <summary>
        /// Kept to map the selected row back to its entry. If the caller changes the list after
        /// construction, rows and entries no longer line up.
        /// </summary>
        private readonly IList<CertInfo> _zertifikate;
        private readonly ListBox _liste;

        public ZertifikatsAuswahlDialog(IList<CertInfo> zertifikate)
        {
            _zertifikate = zertifikate;
            Text = "Zertifikat auswählen";
            Size = new Size(480, 300);
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            _liste = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false, Name = "listBoxZertifikate" };
            // A null list throws here. An empty list leaves nothing selected, so Certificate is
            // null even after OK.
            foreach (var zertifikat in zertifikate)
                _liste.Items.Add(zertifikat.Owner + "  (" + zertifikat.PathToKeystore + ")");
            if (_liste.Items.Count > 0)
                _liste.SelectedIndex = 0;
            // Setting DialogResult on a modal form closes it. A double-click on empty space below
            // the rows also closes with OK and keeps the current selection.
            _liste.DoubleClick += (s, e) => { DialogResult = DialogResult.OK; };
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            var abbrechen = new Button { Text = "Abbrechen", DialogResult = DialogResult.Cancel };
            var unten = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 40, FlowDirection = FlowDirection.RightToLeft, Padding = new Padding(4) };
            // With right-to-left flow the first control added sits rightmost, so Abbrechen is at
            // the right edge and OK to its left.
            unten.Controls.AddRange(new Control[] { abbrechen, ok });
            Controls.Add(_liste);
            Controls.Add(unten);
            AcceptButton = ok;
            CancelButton = abbrechen;
        }

        /// <summary>Das gewählte Zertifikat, null ohne Auswahl.</summary>
        public CertInfo Certificate => _liste.SelectedIndex >= 0 ? _zertifikate[_liste.SelectedIndex] : null;
    }
}
