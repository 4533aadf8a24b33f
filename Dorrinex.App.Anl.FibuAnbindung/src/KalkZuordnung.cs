/*
 * Shows a fixed-size dialog with three account fields for one level's imputed depreciation
 * mapping, filled from the manager when it is built. OK checks each field in turn against the
 * financial accounting through the worker. Only when all three pass does it write the numbers back
 * for the same level and close with DialogResult.OK. Cancel closes without writing.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Dorrinex.Business.Anl.FibuAnbindung;
using Dorrinex.Business.Base;

namespace Dorrinex.App.Anl.FibuAnbindung
{
    /// <summary>
    /// Dialog of the imputed-depreciation mapping of one level: the imputed depreciation account and
    /// the clearing account with its contra account. OK saves them on that level.
    /// </summary>
    public class KalkZuordnung : XtraForm
    {
        private readonly MainWorker _worker;
        private readonly AnlEnums.ZuordnungsStatus _ebene;
        private readonly TextEdit _txtKonto = new TextEdit();
        private readonly TextEdit _txtVerrechnung = new TextEdit();
        private readonly TextEdit _txtGegenKonto = new TextEdit();

        public KalkZuordnung(MainWorker worker, AnlEnums.ZuordnungsStatus ebene)
        {
            _worker = worker;
            _ebene = ebene;
            Text = "Kalkulatorische Abschreibung";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = false;
            // Three rows of 28 starting at y = 12 end at y = 96, so the buttons sit from 104 to
            // 128, inside the 150-pixel client height.
            ClientSize = new Size(380, 150);

            int y = 12;
            AddRow("Kalkulatorische Abschreibung", _txtKonto, ref y);
            AddRow("Verrechnungskonto", _txtVerrechnung, ref y);
            AddRow("Gegenkonto Verrechnung", _txtGegenKonto, ref y);
            var ok = new SimpleButton { Text = "OK", Location = new Point(200, y + 8), Size = new Size(80, 24) };
            // Only Cancel carries a DialogResult; OK has none, so the form stays open until
            // Ok_Click sets DialogResult.OK after a successful write.
            var abbrechen = new SimpleButton { Text = "Abbrechen", Location = new Point(288, y + 8), Size = new Size(80, 24), DialogResult = DialogResult.Cancel };
            ok.Click += Ok_Click;
            Controls.AddRange(new Control[] { ok, abbrechen });
            AcceptButton = ok;
            CancelButton = abbrechen;

            // If reading the stored mapping fails, the fields stay empty; a stored 0 also shows as
            // empty through KontoText.
            if (worker.Manager.GetKalkulatorischeZuordnung(ebene, out double konto, out double verrechnung, out double gegenKonto) == Constants.cErrOk)
            {
                _txtKonto.EditValue = KontoText(konto);
                _txtVerrechnung.EditValue = KontoText(verrechnung);
                _txtGegenKonto.EditValue = KontoText(gegenKonto);
            }
        }

        private void AddRow(string text, TextEdit edit, ref int y)
        {
            Controls.Add(new LabelControl { Text = text, Location = new Point(12, y + 3), AutoSize = true });
            edit.SetBounds(200, y, 168, 20);
            Controls.Add(edit);
            y += 28;
        }

        /// <summary>
        /// 0 stands for no account and shows as an empty field, which ReadKonto turns back into 0.
        /// </summary>
        private static string KontoText(double konto) => konto == 0d ? "" : konto.ToString(CultureInfo.CurrentCulture);

        private bool ReadKonto(TextEdit edit, out double konto)
        {
            string text = Convert.ToString(edit.EditValue)?.Trim() ?? "";
            konto = 0d;
            string bezeichnung = "";
            // An empty field is accepted as 0; otherwise the text must parse in the current
            // culture and name an account the worker can describe. NumberStyles.Number allows
            // group separators, so under de-DE "4.830" reads as 4830.
            if (text.Length == 0 || (double.TryParse(text, NumberStyles.Number, CultureInfo.CurrentCulture, out konto) && _worker.GetKontoBezeichnung(konto, ref bezeichnung)))
                return true;
            MessageBox.Show("Das Konto " + text + " ist in der Finanzbuchhaltung nicht vorhanden.", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            edit.Focus();
            return false;
        }

        private void Ok_Click(object sender, EventArgs e)
        {
            // The && chain stops at the first invalid field, which has already warned and taken
            // focus. Nothing is written unless all three pass, and a failed write leaves the
            // dialog open.
            if (ReadKonto(_txtKonto, out double konto) && ReadKonto(_txtVerrechnung, out double verrechnung) && ReadKonto(_txtGegenKonto, out double gegenKonto)
                && _worker.Manager.SetKalkulatorischeZuordnung(_ebene, konto, verrechnung, gegenKonto) == Constants.cErrOk)
            {
                DialogResult = DialogResult.OK;
            }
        }
    }
}
