/*
 * Edits the first authorisation of the given list in a form laid out row by row through Feld.
 * Dates use checkable pickers, and the notification address is a drop-down of the given addresses
 * plus an empty entry with id 0. Six check boxes hold the scope. Only Speichern runs Uebernehmen,
 * which writes every field back into the object and adds it to AntragsListe, while Abbrechen
 * leaves it untouched. Other items of the list are ignored.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Common.Business.Global.Elster.VdbVvw.Models;
using DevExpress.XtraEditors;
using WeldeVia.Definitions;

namespace Common.App.Global.Elster.VdbVvw
{
    /// <summary>
    /// Shows the authorisation with its VDB data (validity, notification address of the organisation, exclusion,
    /// signatures, scope) and lets them be edited; after OK the edited authorisation is in <see cref="AntragsListe"/>.
    /// </summary>
    public class VdbAnzeigeBerechtigungDialog : XtraForm
    {
        private readonly IVdbVvwRecht _recht;
        private readonly DateTimePicker _gueltigVon, _gueltigBis, _unterschrift, _unterschriftAtt;
        private readonly TextBox _ort, _ortAtt, _ausschluss;
        private readonly ComboBox _bekanntgabe;
        private readonly CheckBox[] _umfang;
        /// <summary>
        /// Next free layout row; each Feld call uses it and advances it by one.
        /// </summary>
        private int _zeile;

        public VdbAnzeigeBerechtigungDialog(List<IVdbVvwRecht> rechte, List<Announcement> bekanntgabeadressen)
        {
            // First throws on an empty list.
            _recht = rechte.First();
            AntragsListe = new List<IVdbVvwRecht>();
            Text = "Vollmacht " + _recht.Ordnungsbegriff;
            Size = new Size(520, 560);
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            Feld("Mandant", new Label { Text = _recht.MandantNr + " " + (string.IsNullOrEmpty(_recht.AuthorisationCompanyName) ? _recht.Name + ", " + _recht.Vorname : _recht.AuthorisationCompanyName), AutoSize = true });
            // An id of 0 is shown as not transferred.
            Feld("Vollmacht-Id", new Label { Text = _recht.AuthorisationId == 0 ? "(nicht übertragen)" : _recht.AuthorisationId.ToString(), AutoSize = true });
            _gueltigVon = Feld("Gültig von", Datum(_recht.AuthorisationGültigVon));
            _gueltigBis = Feld("Gültig bis", Datum(_recht.Gueltigkeitsdauer));
            _bekanntgabe = Feld("Bekanntgabeadresse", new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 300, DisplayMember = "Text" });
            // The entry with id 0 and empty text stands for no address and is the fallback
            // selection.
            _bekanntgabe.Items.Add(new Eintrag(0, ""));
            foreach (var adresse in bekanntgabeadressen ?? new List<Announcement>())
                _bekanntgabe.Items.Add(new Eintrag(Convert.ToInt32(adresse.Id), adresse.Name + ", " + adresse.Street + ", " + adresse.ZipCode + " " + adresse.City));
            // Selects the address whose id matches the stored one, else the empty entry. A stored
            // id missing from the list is therefore saved back as 0.
            _bekanntgabe.SelectedItem = _bekanntgabe.Items.Cast<Eintrag>().FirstOrDefault(i => i.Id == _recht.AuthorisationAnnouncementId) ?? _bekanntgabe.Items[0];
            _ausschluss = Feld("Ausschluss", new TextBox { Text = _recht.AuthorisationExclusion, Width = 300 });
            _unterschrift = Feld("Unterschrift Mandant am", Datum(_recht.AuthorisationSignatureDate));
            _ort = Feld("in", new TextBox { Text = _recht.AuthorisationSignaturePlace, Width = 300 });
            _unterschriftAtt = Feld("Unterschrift Berater am", Datum(_recht.AuthorisationSignatureDateAtt));
            _ortAtt = Feld("in", new TextBox { Text = _recht.AuthorisationSignaturePlaceAtt, Width = 300 });
            // Uebernehmen maps this array back by index 0 to 5, so changing the order here without
            // changing it there swaps the flags.
            _umfang = new[]
            {
                Feld("", new CheckBox { Text = "Untervollmacht", Checked = _recht.AuthorisationIsSubauthorisation, AutoSize = true }),
                Feld("", new CheckBox { Text = "Unbeschränkter Datenabruf", Checked = _recht.AuthorisationIsUnlimitedDataRetrieval, AutoSize = true }),
                Feld("", new CheckBox { Text = "Steuerbescheide", Checked = _recht.AuthorisationIsTaxAssessment, AutoSize = true }),
                Feld("", new CheckBox { Text = "Digitale Bekanntgabe", Checked = _recht.AuthorisationIsDigitalNotification, AutoSize = true }),
                Feld("", new CheckBox { Text = "Vollstreckung", Checked = _recht.AuthorisationIsEnforcement, AutoSize = true }),
                Feld("", new CheckBox { Text = "Vorherige Vollmacht löschen", Checked = _recht.AuthorisationIsDeletePreviousAuthorisation, AutoSize = true }),
            };
            // Sixteen Feld rows end with the last control at y 12 + 15 * 28 = 432, so the buttons
            // at 480 sit below them.
            var ok = new SimpleButton { Name = "simpleButtonOk", Text = "Speichern", DialogResult = DialogResult.OK, Location = new Point(310, 480), Width = 85 };
            var abbrechen = new SimpleButton { Name = "simpleButtonAbbrechen", Text = "Abbrechen", DialogResult = DialogResult.Cancel, Location = new Point(405, 480), Width = 85 };
            ok.Click += (s, e) => Uebernehmen();
            Controls.AddRange(new Control[] { ok, abbrechen });
            AcceptButton = ok;
            CancelButton = abbrechen;
        }

        public List<IVdbVvwRecht> AntragsListe { get; private set; }

        private T Feld<T>(string titel, T control) where T : Control
        {
            // Labels sit at y 15 and controls at y 12, in steps of 28; row 2 puts its label at 71
            // and its control at 68, at x 180.
            Controls.Add(new Label { Text = titel, Location = new Point(12, 15 + _zeile * 28), AutoSize = true });
            control.Location = new Point(180, 12 + _zeile++ * 28);
            Controls.Add(control);
            return control;
        }

        private static DateTimePicker Datum(DateTime? wert)
        {
            // A date counts as set only if present, after DateTime.MinValue and in a year before
            // 9999. Otherwise the picker is unchecked and shows today, so 31.12.9999 reads as no
            // date.
            bool gesetzt = wert.HasValue && wert.Value > DateTime.MinValue && wert.Value.Year < 9999;
            return new DateTimePicker { Format = DateTimePickerFormat.Short, ShowCheckBox = true, Checked = gesetzt, Value = gesetzt ? wert.Value : DateTime.Today, Width = 130 };
        }

        /// <summary>
        /// An unchecked picker gives null; a checked one gives the date without its time of day.
        /// </summary>
        private static DateTime? Wert(DateTimePicker datum) => datum.Checked ? datum.Value.Date : (DateTime?)null;

        private void Uebernehmen()
        {
            // Every field is written back, unchanged ones included, and unchecked dates become
            // null.
            _recht.AuthorisationGültigVon = Wert(_gueltigVon);
            _recht.Gueltigkeitsdauer = Wert(_gueltigBis);
            // The cast holds because the drop-down-list style allows no free text and the
            // constructor always selects an Eintrag.
            _recht.AuthorisationAnnouncementId = ((Eintrag)_bekanntgabe.SelectedItem).Id;
            _recht.AuthorisationExclusion = _ausschluss.Text;
            _recht.AuthorisationSignatureDate = Wert(_unterschrift);
            _recht.AuthorisationSignaturePlace = _ort.Text;
            _recht.AuthorisationSignatureDateAtt = Wert(_unterschriftAtt);
            _recht.AuthorisationSignaturePlaceAtt = _ortAtt.Text;
            _recht.AuthorisationIsSubauthorisation = _umfang[0].Checked;
            _recht.AuthorisationIsUnlimitedDataRetrieval = _umfang[1].Checked;
            _recht.AuthorisationIsTaxAssessment = _umfang[2].Checked;
            _recht.AuthorisationIsDigitalNotification = _umfang[3].Checked;
            _recht.AuthorisationIsEnforcement = _umfang[4].Checked;
            _recht.AuthorisationIsDeletePreviousAuthorisation = _umfang[5].Checked;
            // The edited object itself is added, so the caller also sees the changes through its
            // own list.
            AntragsListe.Add(_recht);
        }

        /// <summary>
        /// Drop-down item pairing an address id with its display text; DisplayMember "Text" makes
        /// the combo box show Text.
        /// </summary>
        private sealed class Eintrag
        {
            public Eintrag(int id, string text)
            {
                Id = id;
                Text = text;
            }

            public int Id { get; }
            public string Text { get; }
        }
    }
}
