/*
 * A plain window with one centred label saying that the document retrieval has run; it takes no
 * data and has no buttons of its own.
 */
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Common.App.Global.Elster.VastBRM
{
    /// <summary>
    /// Hinweisfenster nach einem erfolgreichen Belegabruf (nur mit [debug] DumpVastBRM=1).
    /// </summary>
    public class XtraForm1 : XtraForm
    {
        public XtraForm1()
        {
            Text = "Belegabruf";
            Size = new Size(300, 120);
            StartPosition = FormStartPosition.CenterParent;
            Controls.Add(new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter, Text = "Der Belegabruf wurde ausgeführt." });
        }
    }
}
