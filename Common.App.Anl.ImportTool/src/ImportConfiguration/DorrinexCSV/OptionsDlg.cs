/*
 * Edits the DORRINEX-CSV import options in a modal dialog: the account mapping view and two
 * controls bound to a BindImportOptions object. The caller must call SetImportConfiguration before
 * showing the dialog and may set HasZusatzNummern. After ShowDialog it reads NeedsRefresh. Edits
 * reach the options object as soon as they are made, and btnOk_Click calls Save only after the
 * mapping view's checks pass.
 */
using System;
using System.Windows.Forms;
using Common.App.Anl.ImportTool.Model;
using Common.Business.Anl.ImportTool.Configuration;
using DevExpress.XtraEditors;

namespace Common.App.Anl.ImportTool.ImportConfiguration.DorrinexCSV
{
    /// <summary>
    /// Einstellungen der DORRINEX-CSV-Übernahme: Kontenüberleitung (KontenMappingView) und Vergabe
    /// einer Zusatznummer. Die Eingaben gehen in die BindImportOptions und mit OK in die Konfiguration.
    /// </summary>
    public class OptionsDlg : XtraForm
    {
        /// <summary>
        /// Set only by SetImportConfiguration and null until then, so btnOk_Click depends on that
        /// call having been made.
        /// </summary>
        private BindImportOptions _importOptions;

        public OptionsDlg()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Enthalten die Importdaten schon Zusatznummern, kann keine Zusatznummer vergeben werden,
        /// denn die Vergabe überschreibt die Zusatznummer jedes Wirtschaftsguts.
        /// </summary>
        public bool HasZusatzNummern
        {
            // Write-only. True disables both additional-number controls and shows the hint label,
            // and false does the reverse. The bound Checked value is left as it is.
            set
            {
                chkZusatzNummerVergeben.Enabled = !value;
                txtZusatzNummer.Enabled = !value;
                lblZusatzNummernVorhanden.Visible = value;
            }
        }

        /// <summary>
        /// True, wenn mit OK Einstellungen oder die Kontenüberleitung geändert wurden und die
        /// Vorschau neu erstellt werden muss.
        /// </summary>
        public bool NeedsRefresh { get; private set; }

        /// <summary>
        /// Call this once per dialog instance: a second call would add a second binding to the same
        /// control property.
        /// </summary>
        public void SetImportConfiguration(ImportConfigurationBase configuration, BindImportOptions importOptions)
        {
            _importOptions = importOptions;
            kontenMappingView.SetImportConfiguration(configuration, importOptions);
            // OnPropertyChanged writes each tick or keystroke into _importOptions right away, not
            // when the control is validated.
            chkZusatzNummerVergeben.DataBindings.Add("Checked", _importOptions, "EnableZusatzNummerVergabe", false, DataSourceUpdateMode.OnPropertyChanged);
            txtZusatzNummer.DataBindings.Add("EditValue", _importOptions, "ZusatzNummerVergabe", false, DataSourceUpdateMode.OnPropertyChanged);
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // Fehlende Zuordnungen und eine nicht speicherbare Überleitungstabelle halten den Dialog offen.
            if (kontenMappingView.ShowMissingMappings()
                || (kontenMappingView.IsMappingCsvSaveEnabled && !kontenMappingView.SaveCsvFile()))
            {
                // btnOk has DialogResult.OK, so the form would close after this handler; None
                // cancels that close and the user can correct the input.
                DialogResult = DialogResult.None;
                return;
            }

            bool changed;
            _importOptions.Save(out changed);
            // Either source of change forces a new preview: changed options reported by Save, or a
            // changed account mapping in the view.
            NeedsRefresh = changed || kontenMappingView.HasKontoMappingChanged;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            this.groupKonten = new DevExpress.XtraEditors.GroupControl();
            this.kontenMappingView = new Common.App.Anl.ImportTool.ImportConfiguration.KontenMappingView();
            this.groupZusatzNummer = new DevExpress.XtraEditors.GroupControl();
            this.chkZusatzNummerVergeben = new DevExpress.XtraEditors.CheckEdit();
            this.txtZusatzNummer = new DevExpress.XtraEditors.TextEdit();
            this.lblZusatzNummernVorhanden = new DevExpress.XtraEditors.LabelControl();
            this.btnOk = new DevExpress.XtraEditors.SimpleButton();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.groupKonten.SuspendLayout();
            this.groupZusatzNummer.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupKonten
            // 
            this.groupKonten.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom
                                      | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.groupKonten.Controls.Add(this.kontenMappingView);
            this.groupKonten.Location = new System.Drawing.Point(12, 12);
            this.groupKonten.Name = "groupKonten";
            this.groupKonten.Size = new System.Drawing.Size(695, 390);
            this.groupKonten.TabIndex = 0;
            this.groupKonten.Text = "Kontenüberleitung";
            // 
            // kontenMappingView
            // 
            this.kontenMappingView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.kontenMappingView.Name = "kontenMappingView";
            this.kontenMappingView.TabIndex = 0;
            // 
            // groupZusatzNummer
            // 
            this.groupZusatzNummer.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left
                                            | System.Windows.Forms.AnchorStyles.Right;
            this.groupZusatzNummer.Controls.Add(this.chkZusatzNummerVergeben);
            this.groupZusatzNummer.Controls.Add(this.txtZusatzNummer);
            this.groupZusatzNummer.Controls.Add(this.lblZusatzNummernVorhanden);
            this.groupZusatzNummer.Location = new System.Drawing.Point(12, 408);
            this.groupZusatzNummer.Name = "groupZusatzNummer";
            this.groupZusatzNummer.Size = new System.Drawing.Size(695, 75);
            this.groupZusatzNummer.TabIndex = 1;
            this.groupZusatzNummer.Text = "Zusatznummer";
            // 
            // chkZusatzNummerVergeben
            // 
            this.chkZusatzNummerVergeben.Location = new System.Drawing.Point(10, 22);
            this.chkZusatzNummerVergeben.Name = "chkZusatzNummerVergeben";
            this.chkZusatzNummerVergeben.Properties.Caption = "Zusatznummer für alle Wirtschaftsgüter vergeben";
            this.chkZusatzNummerVergeben.Size = new System.Drawing.Size(280, 19);
            this.chkZusatzNummerVergeben.TabIndex = 0;
            // 
            // txtZusatzNummer
            // 
            this.txtZusatzNummer.Location = new System.Drawing.Point(300, 21);
            this.txtZusatzNummer.Name = "txtZusatzNummer";
            this.txtZusatzNummer.Size = new System.Drawing.Size(80, 20);
            this.txtZusatzNummer.TabIndex = 1;
            // 
            // lblZusatzNummernVorhanden
            // 
            this.lblZusatzNummernVorhanden.Location = new System.Drawing.Point(12, 50);
            this.lblZusatzNummernVorhanden.Name = "lblZusatzNummernVorhanden";
            this.lblZusatzNummernVorhanden.Size = new System.Drawing.Size(400, 13);
            this.lblZusatzNummernVorhanden.TabIndex = 2;
            this.lblZusatzNummernVorhanden.Text = "Die Importdaten enthalten bereits Zusatznummern.";
            this.lblZusatzNummernVorhanden.Visible = false;
            // 
            // btnOk
            // 
            this.btnOk.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOk.Location = new System.Drawing.Point(551, 492);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 2;
            this.btnOk.Text = "OK";
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(632, 492);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "Abbrechen";
            // 
            // OptionsDlg
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(719, 527);
            this.Controls.Add(this.groupKonten);
            this.Controls.Add(this.groupZusatzNummer);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnCancel);
            this.MinimizeBox = false;
            this.MaximizeBox = false;
            this.Name = "OptionsDlg";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Einstellungen";
            this.groupKonten.ResumeLayout(false);
            this.groupZusatzNummer.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private DevExpress.XtraEditors.GroupControl groupKonten;
        private Common.App.Anl.ImportTool.ImportConfiguration.KontenMappingView kontenMappingView;
        private DevExpress.XtraEditors.GroupControl groupZusatzNummer;
        private DevExpress.XtraEditors.CheckEdit chkZusatzNummerVergeben;
        private DevExpress.XtraEditors.TextEdit txtZusatzNummer;
        private DevExpress.XtraEditors.LabelControl lblZusatzNummernVorhanden;
        private DevExpress.XtraEditors.SimpleButton btnOk;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
    }
}
