/*
 * Builds an editor panel for one asset/financial-accounting mapping, or for a new one when the
 * mapping is null. It keeps the fields, their enabled state and a hint text in step with the
 * selected movement and the level being edited. Laden copies the mapping into the fields, and each
 * user edit marks the panel changed. EnableDisable recomputes what may be edited from the worker's
 * edit mode and lock, the manager's screen control for the movement, and whether a copy already
 * exists. Save checks the accounts, creates or changes the mapping through the manager, and raises
 * OnZuordnungSaving; Abbrechen reloads and raises OnZuordnungAborted.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid;
using Dorrinex.Business.Anl.FibuAnbindung;
using Dorrinex.Business.Base;

namespace Dorrinex.App.Anl.FibuAnbindung
{
    /// <summary>
    /// Editor of one mapping under the grid: movement, asset account (or all asset accounts), account,
    /// contra account and booking text. It saves on the level being edited: Standard for a standard
    /// admin on the Standard level, the client with client control on, else the individual chart
    /// of accounts. A mapping of another level is saved there as a copy.
    /// </summary>
    public class ZuordnungDetail : XtraUserControl
    {
        /// <summary>
        /// Raised after a successful save with the mapping written; for a new mapping or a copy,
        /// this is the newly created one.
        /// </summary>
        public delegate void ZuordnungSavingHandler(AnlFibuZuordnung zuordnung);
        /// <summary>
        /// Raised after Abbrechen has reloaded the fields from the mapping.
        /// </summary>
        public delegate void ZuordnungAbortedHandler();

        public event ZuordnungSavingHandler OnZuordnungSaving;
        public event ZuordnungAbortedHandler OnZuordnungAborted;

        private readonly MainWorker _worker;
        private readonly AnlFibuZuordnung _zuordnung;
        private readonly AnlEnums.ZuordnungsStatus _ebene;
        private readonly bool _isStandardAdmin;
        private readonly ComboBoxEdit _cbBewegung = new ComboBoxEdit();
        private readonly CheckEdit _chkUebergreifend = new CheckEdit { Text = "für alle Anlagenkonten" };
        private readonly ButtonEdit _txtZuordnung = new ButtonEdit();
        private readonly ButtonEdit _txtKonto = new ButtonEdit();
        private readonly ButtonEdit _txtGegenKonto = new ButtonEdit();
        private readonly TextEdit _txtBuchungsText = new TextEdit();
        private readonly CheckEdit _chkStandard = new CheckEdit { Text = "Standardzuordnung der Bewegung" };
        private readonly LabelControl _lblInfo = new LabelControl();
        private readonly SimpleButton _btnSpeichern = new SimpleButton { Text = "Speichern" };
        private readonly SimpleButton _btnAbbrechen = new SimpleButton { Text = "Abbrechen" };
        /// <summary>
        /// Screen control of the selected movement, rebuilt by each EnableDisable; KontoSuche and
        /// Save read its latest state.
        /// </summary>
        private AnlFibuZuordnungsManager.AnzeigeSteuerung _steuerung = new AnlFibuZuordnungsManager.AnzeigeSteuerung(true);
        /// <summary>
        /// True while Laden fills the fields, so the change handlers it triggers do not mark the
        /// panel changed.
        /// </summary>
        private bool _laden;
        /// <summary>
        /// Set by any user edit and cleared by Laden and by a successful save; Save does nothing
        /// while it is false.
        /// </summary>
        private bool _geaendert;

        public ZuordnungDetail(MainWorker worker, AnlFibuZuordnung zuordnung, bool mandantenspezifisch, bool isStandardAdmin, GridControl grid)
        {
            _worker = worker;
            _zuordnung = zuordnung;
            _isStandardAdmin = isStandardAdmin;
            // A standard admin always edits the Standard level, whatever mandantenspezifisch says.
            // Otherwise client control picks the client level, else the individual chart of
            // accounts.
            _ebene = isStandardAdmin ? AnlEnums.ZuordnungsStatus.Standard
                : mandantenspezifisch ? AnlEnums.ZuordnungsStatus.Mandant : AnlEnums.ZuordnungsStatus.Individuell;
            Height = 200;
            Dock = DockStyle.Fill;
            // Without a worker no fields are built, EnableDisable and Save return at once, and
            // _hoehe stays 0.
            if (worker == null)
                return;

            // Rows start at y = 8 and step by 26, so after five rows y = 138, and the check box
            // and buttons share that line; _hoehe is then 138 + 24 + 8 = 170.
            int y = 8;
            AddRow("Bewegung", _cbBewegung, ref y);
            AddRow("Anlagenkonto", _txtZuordnung, ref y);
            // The check box sits to the right of the asset account field: 110 + 180 + 8 gives x =
            // 298.
            _chkUebergreifend.SetBounds(_txtZuordnung.Right + 8, _txtZuordnung.Top, 200, 20);
            Controls.Add(_chkUebergreifend);
            AddRow("Konto", _txtKonto, ref y);
            AddRow("Gegenkonto", _txtGegenKonto, ref y);
            AddRow("Buchungstext", _txtBuchungsText, ref y);
            // Widened after AddRow, which gives every field 180 pixels.
            _txtBuchungsText.Width = 360;
            _chkStandard.SetBounds(110, y, 300, 20);
            _lblInfo.SetBounds(480, 8, 360, 110);
            _lblInfo.AutoSizeMode = LabelAutoSizeMode.Vertical;
            _btnSpeichern.SetBounds(480, y, 90, 24);
            _btnAbbrechen.SetBounds(580, y, 90, 24);
            Controls.AddRange(new Control[] { _chkStandard, _lblInfo, _btnSpeichern, _btnAbbrechen });
            _hoehe = _btnSpeichern.Bottom + 8;

            // Offers the movements AnlEnums returns for the fiscal year start. Keine is left out
            // because the code uses it as "nothing selected".
            foreach (AnlEnums.Bewegung bewegung in AnlEnums.GetBewegungen(worker.Manager.GetWJVon()).Where(b => b != AnlEnums.Bewegung.Keine))
                _cbBewegung.Properties.Items.Add(new BewegungItem(bewegung));
            // Each account field gets one button that opens the account search, and any edit of it
            // marks the panel changed.
            foreach (ButtonEdit edit in new[] { _txtZuordnung, _txtKonto, _txtGegenKonto })
            {
                edit.Properties.Buttons.Add(new EditorButton());
                edit.ButtonClick += KontoSuche;
                edit.EditValueChanged += (s, e) => Geaendert();
            }
            // The movement and the all-accounts box change which fields are active, so they also
            // rerun EnableDisable.
            _cbBewegung.EditValueChanged += (s, e) => { Geaendert(); EnableDisable(); };
            _chkUebergreifend.CheckedChanged += (s, e) => { Geaendert(); EnableDisable(); };
            _txtBuchungsText.EditValueChanged += (s, e) => Geaendert();
            _chkStandard.CheckedChanged += (s, e) => Geaendert();
            _btnSpeichern.Click += (s, e) => Save();
            _btnAbbrechen.Click += (s, e) => Abbrechen();

            // Runs last, after every handler is attached, so the initial values pass through the
            // _laden guard and the panel starts unchanged.
            Laden();
        }

        /// <summary>Height of the editor's lines.</summary>
        private readonly int _hoehe;

        /// <summary>
        /// The host sets its split from its own height less this one's, so this one is at least as high as the
        /// lines and all of the host's height that is no split panel (tool bars, splitter): then the lines show whole.
        /// </summary>
        protected override void OnParentChanged(EventArgs e)
        {
            base.OnParentChanged(e);
            // Climbs to the nearest SplitContainerControl and takes its parent as the host.
            // Example: a host 600 high with panels of 300 and 280 leaves 20 for bars and splitter,
            // so with _hoehe 170 the minimum height is 190. This is computed only when the parent
            // changes.
            Control split = Parent;
            while (split != null && !(split is SplitContainerControl))
                split = split.Parent;
            if (split?.Parent is Control host)
            {
                var panels = (SplitContainerControl)split;
                MinimumSize = new Size(0, _hoehe + host.Height - panels.Panel1.Height - panels.Panel2.Height);
            }
        }

        /// <summary>Set after a save on closing, so that the view is not saved twice.</summary>
        public bool IgnoreSave { get; set; }

        private void AddRow(string text, Control edit, ref int y)
        {
            Controls.Add(new LabelControl { Text = text, Location = new Point(8, y + 3), AutoSize = true });
            edit.SetBounds(110, y, 180, 20);
            Controls.Add(edit);
            y += 26;
        }

        private void Laden()
        {
            _laden = true;
            // A new mapping selects Keine, which is not in the list, so the combo shows no item.
            var bewegung = _zuordnung?.Bewegung ?? AnlEnums.Bewegung.Keine;
            _cbBewegung.EditValue = _cbBewegung.Properties.Items.Cast<BewegungItem>().FirstOrDefault(b => b.Bewegung == bewegung);
            // An asset account of 0 means all asset accounts, which is also the default for a new
            // mapping.
            _chkUebergreifend.Checked = _zuordnung == null || _zuordnung.Zuordnung == 0d;
            _txtZuordnung.EditValue = KontoText(_zuordnung?.Zuordnung ?? 0d);
            _txtKonto.EditValue = KontoText(_zuordnung?.Konto ?? 0d);
            _txtGegenKonto.EditValue = KontoText(_zuordnung?.GegenKonto ?? 0d);
            _txtBuchungsText.EditValue = _zuordnung?.BuchungsText ?? "";
            _chkStandard.Checked = _zuordnung?.StandardZuordnung ?? false;
            _laden = false;
            // Cleared here so that Abbrechen also drops earlier edits.
            _geaendert = false;
            EnableDisable();
        }

        private static string KontoText(double konto) => konto == 0d ? "" : konto.ToString(CultureInfo.CurrentCulture);

        private void Geaendert()
        {
            if (!_laden)
                _geaendert = true;
        }

        private AnlEnums.Bewegung SelectedBewegung => (_cbBewegung.EditValue as BewegungItem)?.Bewegung ?? AnlEnums.Bewegung.Keine;

        /// <summary>A mapping shown from another level is saved as a copy on the level being edited.</summary>
        private bool IsKopie => _zuordnung != null && _zuordnung.ZuordnungsStatus != _ebene;

        /// <summary>
        /// The mapping for the same movement and asset account already stored on the level being
        /// edited; it is looked up only for a copy.
        /// </summary>
        private AnlFibuZuordnung VorhandeneKopie =>
            IsKopie ? _worker.Manager.FindZuordnung(_zuordnung.Bewegung, _zuordnung.Zuordnung, _ebene) : null;

        /// <summary>Enables the fields from the edit mode, the level and the movement's screen control, and updates the hint.</summary>
        public void EnableDisable()
        {
            if (_worker == null)
                return;
            // Starts from a fresh control each time, so flags from the previously selected
            // movement do not carry over.
            _steuerung = new AnlFibuZuordnungsManager.AnzeigeSteuerung(true);
            AnlFibuZuordnungsManager.GetSteuerung(SelectedBewegung, _chkUebergreifend.Checked, ref _steuerung);
            // Editing needs edit mode, either standard-admin rights or IsLocked on the worker, and
            // no stored copy on this level. When a copy exists, the shown mapping is read-only.
            bool bearbeitbar = _worker.EditMode && (_isStandardAdmin || _worker.IsLocked()) && VorhandeneKopie == null;
            // The movement can only be chosen for a new mapping.
            _cbBewegung.Enabled = bearbeitbar && _zuordnung == null;
            _chkUebergreifend.Enabled = bearbeitbar && _steuerung.uebergreifendeZuordnungAktiv && !_steuerung.ohneAnlZuordnung;
            _txtZuordnung.Enabled = bearbeitbar && !_chkUebergreifend.Checked && !_steuerung.ohneAnlZuordnung;
            _txtKonto.Enabled = bearbeitbar && _steuerung.KontoAktiv;
            _txtGegenKonto.Enabled = bearbeitbar && _steuerung.GegenKontoAktiv;
            _txtBuchungsText.Enabled = bearbeitbar;
            _chkStandard.Enabled = bearbeitbar;
            _btnSpeichern.Enabled = bearbeitbar;
            _btnAbbrechen.Enabled = bearbeitbar;

            string info = "";
            AnlFibuZuordnungsManager.GetInfoText(GetInfoTextTyp(), ref info);
            _lblInfo.Text = info;
        }

        private AnlFibuZuordnungsManager.InfoTextTyp GetInfoTextTyp()
        {
            // Example: editing the client level with a mapping shown from Standard and no client
            // copy yet returns MandantZuordnungKopieVonStandard. The default branch covers the
            // individual level, where a copy not from Standard is treated as coming from the
            // client.
            switch (_ebene)
            {
                case AnlEnums.ZuordnungsStatus.Standard:
                    return _zuordnung == null ? AnlFibuZuordnungsManager.InfoTextTyp.StandardZuordnungNeuanlage : AnlFibuZuordnungsManager.InfoTextTyp.StandardZuordnungBearbeiten;
                case AnlEnums.ZuordnungsStatus.Mandant:
                    if (_zuordnung == null)
                        return AnlFibuZuordnungsManager.InfoTextTyp.MandantZuordnungNeuanlage;
                    if (!IsKopie)
                        return AnlFibuZuordnungsManager.InfoTextTyp.MandantZuordnungBearbeiten;
                    if (VorhandeneKopie != null)
                        return AnlFibuZuordnungsManager.InfoTextTyp.MandantZuordnungKopieBereitsVorhanden;
                    return _zuordnung.ZuordnungsStatus == AnlEnums.ZuordnungsStatus.Standard
                        ? AnlFibuZuordnungsManager.InfoTextTyp.MandantZuordnungKopieVonStandard : AnlFibuZuordnungsManager.InfoTextTyp.MandantZuordnungKopieVonIndividuell;
                default:
                    if (_zuordnung == null)
                        return AnlFibuZuordnungsManager.InfoTextTyp.IndividuellZuordnungNeuanlage;
                    if (!IsKopie)
                        return AnlFibuZuordnungsManager.InfoTextTyp.IndividuellZuordnungBearbeiten;
                    if (VorhandeneKopie != null)
                        return AnlFibuZuordnungsManager.InfoTextTyp.IndividuellZuordnungKopieBereitsVorhanden;
                    return _zuordnung.ZuordnungsStatus == AnlEnums.ZuordnungsStatus.Standard
                        ? AnlFibuZuordnungsManager.InfoTextTyp.IndividuellZuordnungKopieVonStandard : AnlFibuZuordnungsManager.InfoTextTyp.IndividuellZuordnungKopieVonMandant;
            }
        }

        private void KontoSuche(object sender, ButtonPressedEventArgs e)
        {
            // The asset account field always searches asset accounts only; the other two follow
            // the movement's screen control. A cancelled search leaves the field unchanged, while
            // an accepted one sets it and so marks the panel changed.
            bool nurAnlagenkonten = sender == _txtZuordnung
                || (sender == _txtKonto && _steuerung.nurAnlageKontenKonto)
                || (sender == _txtGegenKonto && _steuerung.nurAnlageKontenGegenKonto);
            double konto = 0d;
            string bezeichnung = "";
            if (_worker.Manager.SelectFibuKonto(nurAnlagenkonten, ref konto, ref bezeichnung) == Constants.cErrOk)
                ((BaseEdit)sender).EditValue = KontoText(konto);
        }

        private bool ReadKonto(ButtonEdit edit, string name, out double konto)
        {
            string text = Convert.ToString(edit.EditValue)?.Trim() ?? "";
            konto = 0d;
            // An empty or disabled field yields 0 without any check, so a disabled field saves as
            // 0 whatever text it shows.
            if (text.Length == 0 || !edit.Enabled)
                return true;
            string bezeichnung = "";
            if (double.TryParse(text, NumberStyles.Number, CultureInfo.CurrentCulture, out konto) && _worker.GetKontoBezeichnung(konto, ref bezeichnung))
                return true;
            MessageBox.Show("Das " + name + " " + text + " ist in der Finanzbuchhaltung nicht vorhanden.", "Programmverbindung", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            edit.Focus();
            return false;
        }

        /// <summary>
        /// Saves pending changes; true when there was nothing to save or the save succeeded. A new
        /// mapping or a copy is created on the level being edited, an own mapping is changed.
        /// </summary>
        public bool Save()
        {
            // Returns true without saving when there is nothing to save or the panel is not
            // editable, since the save button's enabled state follows bearbeitbar.
            if (_worker == null || IgnoreSave || !_geaendert || !_btnSpeichern.Enabled)
                return true;
            var bewegung = SelectedBewegung;
            if (bewegung == AnlEnums.Bewegung.Keine)
            {
                MessageBox.Show("Bitte wählen Sie eine Bewegung.", "Programmverbindung", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            double zuordnungsKonto = 0d;
            // With all asset accounts checked, the asset account stays 0. The chain stops at the
            // first invalid field, which has already warned and taken focus.
            if ((!_chkUebergreifend.Checked && !ReadKonto(_txtZuordnung, "Anlagenkonto", out zuordnungsKonto))
                || !ReadKonto(_txtKonto, "Konto", out double konto) || !ReadKonto(_txtGegenKonto, "Gegenkonto", out double gegenKonto))
                return false;

            var manager = _worker.Manager;
            // A copy is never changed in place; it goes through the create path on the level being
            // edited.
            AnlFibuZuordnung zuordnung = IsKopie ? null : _zuordnung;
            if (zuordnung == null)
            {
                // Unless the movement allows several mappings, a second one for the same movement
                // and asset account on this level is refused.
                if (!_steuerung.erlaubeMehrfachZuordnung && manager.FindZuordnung(bewegung, zuordnungsKonto, _ebene) != null)
                {
                    MessageBox.Show("Für diese Bewegung und dieses Anlagenkonto ist bereits eine Zuordnung vorhanden.", "Programmverbindung", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }
                if (manager.Create(bewegung, zuordnungsKonto, konto, gegenKonto, _txtBuchungsText.Text, _ebene, ref zuordnung) != Constants.cErrOk)
                    return false;
            }
            else if (zuordnung.Lock() == Constants.cErrOk)
            {
                if (zuordnung.BeginUpdate() == Constants.cErrOk)
                    zuordnung.Zuordnung = zuordnungsKonto;
                zuordnung.CommitUpdate();
                zuordnung.UnLock();
            }
            // Also needed after Create, since Create takes no standard flag and ChangeZuordnung
            // sets it.
            if (manager.ChangeZuordnung(zuordnung, konto, gegenKonto, _txtBuchungsText.Text, _chkStandard.Checked) != Constants.cErrOk)
                return false;
            _geaendert = false;
            OnZuordnungSaving?.Invoke(zuordnung);
            return true;
        }

        private void Abbrechen()
        {
            // Reloads from the mapping, discarding edits and clearing the changed flag before the
            // host is told.
            Laden();
            OnZuordnungAborted?.Invoke();
        }

        /// <summary>
        /// The movement combo is enabled only for an editable new mapping, so otherwise focus goes
        /// to the account field.
        /// </summary>
        public void FocusFirstControl()
        {
            (_cbBewegung.Enabled ? (Control)_cbBewegung : _txtKonto).Focus();
        }

        /// <summary>
        /// Combo item for a movement: it shows the movement text, or the enum name when that text
        /// is empty.
        /// </summary>
        private sealed class BewegungItem
        {
            public BewegungItem(AnlEnums.Bewegung bewegung) { Bewegung = bewegung; }
            public AnlEnums.Bewegung Bewegung { get; }
            public override string ToString()
            {
                string text = "";
                AnlEnums.GetBewegungstext(Bewegung, ref text);
                return text.Length > 0 ? text : Bewegung.ToString();
            }
        }
    }
}
