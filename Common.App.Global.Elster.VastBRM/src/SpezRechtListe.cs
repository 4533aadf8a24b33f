/*
 * Shows the given XML read-only in an unwrapped monospace box with scroll bars that fills the
 * window; null shows as an empty box.
 */
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Common.App.Global.Elster.VastBRM
{
    /// <summary>
    /// Zeigt die von ELSTER abgerufene Rechteliste (XML) zur Kontrolle an.
    /// </summary>
    public class SpezRechtListe : XtraForm
    {
        public SpezRechtListe(string xml)
        {
            Text = "Abgerufene Rechteliste";
            Size = new Size(800, 600);
            StartPosition = FormStartPosition.CenterParent;
            Controls.Add(new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, WordWrap = false, Dock = DockStyle.Fill, Font = new Font(FontFamily.GenericMonospace, 9f), Text = xml ?? "" });
        }
    }
}
