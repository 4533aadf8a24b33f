/*
 * Builds a resizable message window in code: a list of the given lines fills the form, and an OK
 * button sits in a bottom strip. Null meldungen gives an empty list. OK, Enter and Escape all
 * close the window with DialogResult.OK.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Common.UI.Global.Elster
{
    /// <summary>
    /// Zeigt die Meldungen einer ELSTER-Aktion (je Zeile eine Meldung, z.B. "Code;Text") in einer Liste.
    /// </summary>
    public class FehlerDialog : Form
    {
        public FehlerDialog(string caption, IList<string> meldungen)
        {
            Text = caption;
            Size = new Size(640, 360);
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            ShowInTaskbar = false;
            var liste = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false, HorizontalScrollbar = true, Name = "listBoxMeldungen" };
            if (meldungen != null)
            {
                foreach (var meldung in meldungen)
                    liste.Items.Add(meldung);
            }
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            var unten = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 40, FlowDirection = FlowDirection.RightToLeft, Padding = new Padding(4) };
            unten.Controls.Add(ok);
            // The list is added before the panel. WinForms docks the control added last first, so
            // the panel takes the bottom strip and the list fills the rest.
            Controls.Add(liste);
            Controls.Add(unten);
            AcceptButton = ok;
            CancelButton = ok;
        }
    }
}
