/*
 * Lists the authorisations to be deleted and offers two places to delete them. OK copies both
 * check boxes into public static flags, which the caller reads after the dialog closes. Because
 * the flags are static, they are shared by every instance and keep their last values. Abbrechen
 * leaves them as they were.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using WeldeVia.Definitions;

namespace Common.App.Global.Elster.VdbVvw
{
    /// <summary>
    /// Asks where the selected authorisations are to be deleted: in the VDB, in the authorisation manager or both.
    /// The choice is kept in the static flags after OK.
    /// </summary>
    public class VDBDeleteDialog : XtraForm
    {
        public static bool deleteflagVDB;
        public static bool deleteflagVVW;

        /// <summary>
        /// The VDB box starts ticked and the manager box does not. Both can be cleared, and then OK
        /// stores false for both.
        /// </summary>
        private readonly CheckBox _checkVdb = new CheckBox { Name = "checkEditVDB", Text = "In der Vollmachtsdatenbank (VDB) löschen", Checked = true, AutoSize = true, Location = new Point(12, 180) };
        private readonly CheckBox _checkVvw = new CheckBox { Name = "checkEditVVW", Text = "Im Vollmachtsverwalter löschen", AutoSize = true, Location = new Point(12, 205) };

        public VDBDeleteDialog(IEnumerable<IVdbVvwRecht> rechte)
        {
            Text = "Vollmachten löschen";
            Size = new Size(460, 310);
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            ShowInTaskbar = false;
            var liste = new ListBox { Name = "listBoxVollmachten", Location = new Point(12, 12), Size = new Size(420, 160) };
            // Each line is the client number, a space, then the company name, or "Name, Vorname"
            // when the company name is empty.
            liste.Items.AddRange(rechte.Select(r => (object)(r.MandantNr + " " + (string.IsNullOrEmpty(r.AuthorisationCompanyName) ? r.Name + ", " + r.Vorname : r.AuthorisationCompanyName))).ToArray());
            var ok = new SimpleButton { Name = "simpleButtonOk", Text = "Löschen", DialogResult = DialogResult.OK, Location = new Point(250, 235), Width = 85 };
            var abbrechen = new SimpleButton { Name = "simpleButtonAbbrechen", Text = "Abbrechen", DialogResult = DialogResult.Cancel, Location = new Point(345, 235), Width = 85 };
            ok.Click += (s, e) =>
            {
                deleteflagVDB = _checkVdb.Checked;
                deleteflagVVW = _checkVvw.Checked;
            };
            Controls.AddRange(new Control[] { liste, _checkVdb, _checkVvw, ok, abbrechen });
            AcceptButton = ok;
            CancelButton = abbrechen;
        }
    }
}
