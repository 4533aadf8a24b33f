/*
 * Works on the passed objects directly: the list box and _rechte are filled in the same order from
 * the filtered list, so list index i is _rechte[i]. Nothing is sent anywhere; OK only changes
 * status and fills AntragsListe.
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
    /// Activates the open authorisations among the selected ones: those ticked are set to approved and handed back in
    /// <see cref="AntragsListe"/>.
    /// </summary>
    public class FreischaltDialog : XtraForm
    {
        private readonly List<IVdbVvwRecht> _rechte;
        private readonly CheckedListBox _liste;

        public FreischaltDialog(List<IVdbVvwRecht> rechte)
        {
            // Only non-null open authorisations are listed, all pre-ticked; rechte must not be
            // null.
            _rechte = rechte.Where(r => r != null && r.Status == AntragsStatus.Offen).ToList();
            AntragsListe = new List<IVdbVvwRecht>();
            Text = "Vollmachten freischalten";
            Size = new Size(460, 300);
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            _liste = new CheckedListBox { Name = "checkedListBoxVollmachten", Location = new Point(12, 12), Size = new Size(420, 200), CheckOnClick = true };
            foreach (var recht in _rechte)
                _liste.Items.Add(recht.Ordnungsbegriff, true);
            var ok = new SimpleButton { Name = "simpleButton1", Text = "Freischalten", DialogResult = DialogResult.OK, Location = new Point(250, 225), Width = 85 };
            var abbrechen = new SimpleButton { Text = "Abbrechen", DialogResult = DialogResult.Cancel, Location = new Point(345, 225), Width = 85 };
            ok.Click += (s, e) =>
            {
                // The status change and the AntragsListe entries happen in the click handler
                // before the OK result closes the form. Abbrechen changes nothing.
                foreach (int i in _liste.CheckedIndices)
                {
                    _rechte[i].Status = AntragsStatus.Genehmigt;
                    AntragsListe.Add(_rechte[i]);
                }
            };
            Controls.AddRange(new Control[] { _liste, ok, abbrechen });
            CancelButton = abbrechen;
        }

        public List<IVdbVvwRecht> AntragsListe { get; private set; }
    }
}
