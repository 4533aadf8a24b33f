/*
 * A small fixed-size dialog that asks for a client number and a firm flag, both prefilled from the
 * given right. After OK the caller reads NewMandant, which builds a new value from the current
 * controls each time it is read. The right itself is never changed here.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Common.Business.Global.Elster.VastBRM;
using DevExpress.XtraEditors;
using WeldeVia.Definitions;

namespace Common.App.Global.Elster.VastBRM
{
    /// <summary>
    /// Ordnet ein VaSt-Recht einem anderen Mandanten oder einer Kanzlei zu (Abweichung zwischen Akte und Mandantenliste).
    /// </summary>
    public class ReorganisiereDialog : XtraForm
    {
        private readonly NumericUpDown _mandantNr;
        private readonly CheckBox _kanzlei;

        public ReorganisiereDialog(IVastRecht recht)
        {
            Text = "Reorganisieren";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(320, 110);
            Controls.Add(new Label { Text = "Mandantennummer:", Location = new Point(10, 14), AutoSize = true });
            // The maximum of uint.MaxValue keeps every entered value convertible by
            // Convert.ToUInt32 in NewMandant. A null right starts at 0 with the box unchecked.
            _mandantNr = new NumericUpDown { Name = "mandantNr", Location = new Point(140, 10), Width = 100, Maximum = uint.MaxValue, Value = recht?.MandantNr ?? 0 };
            _kanzlei = new CheckBox { Name = "kanzlei", Text = "Kanzlei", Location = new Point(140, 40), AutoSize = true, Checked = recht?.IsKanzlei ?? false };
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(150, 75) };
            var abbrechen = new Button { Text = "Abbrechen", DialogResult = DialogResult.Cancel, Location = new Point(235, 75) };
            Controls.AddRange(new Control[] { _mandantNr, _kanzlei, ok, abbrechen });
            AcceptButton = ok;
            CancelButton = abbrechen;
        }

        /// <summary>Der gewählte Mandant oder die gewählte Kanzlei.</summary>
        public MandantOrKanzlei NewMandant => new MandantOrKanzlei(Convert.ToUInt32(_mandantNr.Value), _kanzlei.Checked);
    }
}
