namespace Dorrinex.App.Anl.FibuAnbindung
{
    partial class AfAVerbuchDlg
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AfAVerbuchDlg));
            this.btnVerbuchen = new DevExpress.XtraEditors.SimpleButton();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.imageCollection = new Dorrinex.Resources.ImageCollections.ResourceImageCollection();
            this.lblAufgliederung = new DevExpress.XtraEditors.LabelControl();
            this.comboAufgliederung = new DevExpress.XtraEditors.ComboBoxEdit();
            this.btnClose = new DevExpress.XtraEditors.SimpleButton();
            this.splitContainerControlMain = new DevExpress.XtraEditors.SplitContainerControl();
            this._verbuchViewMain = new AfAVerbuchView();
            this.splitContainerControlBottom = new DevExpress.XtraEditors.SplitContainerControl();
            this._viewBuchungenNotFound = new AfAVerbuchView();
            this._viewBuchungenMitAlterAnbindung = new AfAVerbuchView();
            ((System.ComponentModel.ISupportInitialize)(this.imageCollection)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboAufgliederung.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControlMain)).BeginInit();
            this.splitContainerControlMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControlBottom)).BeginInit();
            this.splitContainerControlBottom.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnVerbuchen
            // 
            this.btnVerbuchen.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnVerbuchen.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnVerbuchen.Location = new System.Drawing.Point(1008, 12);
            this.btnVerbuchen.Name = "btnVerbuchen";
            this.btnVerbuchen.Size = new System.Drawing.Size(80, 23);
            this.btnVerbuchen.TabIndex = 1;
            this.btnVerbuchen.Text = "Buchen";
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(1008, 41);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(80, 23);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Abbrechen";
            // 
            // imageCollection
            // 
            this.imageCollection.ImageSize = new System.Drawing.Size(24, 24);
            this.imageCollection.ImageStream = null;
            this.imageCollection.ListKey = "Images24";
            // 
            // lblAufgliederung
            // 
            this.lblAufgliederung.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblAufgliederung.Location = new System.Drawing.Point(1008, 87);
            this.lblAufgliederung.Name = "lblAufgliederung";
            this.lblAufgliederung.Size = new System.Drawing.Size(67, 13);
            this.lblAufgliederung.TabIndex = 3;
            this.lblAufgliederung.Text = "Aufgliederung";
            // 
            // comboAufgliederung
            // 
            this.comboAufgliederung.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.comboAufgliederung.Location = new System.Drawing.Point(1008, 106);
            this.comboAufgliederung.Name = "comboAufgliederung";
            this.comboAufgliederung.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.comboAufgliederung.Properties.Items.AddRange(new object[] {
            "Herkunft",
            "Kost"});
            this.comboAufgliederung.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.comboAufgliederung.Size = new System.Drawing.Size(88, 20);
            this.comboAufgliederung.TabIndex = 4;
            this.comboAufgliederung.SelectedIndexChanged += new System.EventHandler(this.comboAufgliederung_SelectedIndexChanged);
            // 
            // btnClose
            // 
            this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClose.Location = new System.Drawing.Point(1013, 454);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 6;
            this.btnClose.Text = "Schließen";
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // splitContainerControlMain
            // 
            this.splitContainerControlMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.splitContainerControlMain.Horizontal = false;
            this.splitContainerControlMain.Location = new System.Drawing.Point(12, 12);
            this.splitContainerControlMain.Name = "splitContainerControlMain";
            this.splitContainerControlMain.Panel1.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.splitContainerControlMain.Panel1.Controls.Add(this._verbuchViewMain);
            this.splitContainerControlMain.Panel1.Text = "Panel1";
            this.splitContainerControlMain.Panel2.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.splitContainerControlMain.Panel2.Controls.Add(this.splitContainerControlBottom);
            this.splitContainerControlMain.Panel2.Text = "Panel2";
            this.splitContainerControlMain.Size = new System.Drawing.Size(990, 465);
            this.splitContainerControlMain.SplitterPosition = 229;
            this.splitContainerControlMain.TabIndex = 8;
            this.splitContainerControlMain.Text = "splitContainerControl1";
            // 
            // _verbuchViewMain
            // 
            this._verbuchViewMain.Appearance.BackColor = System.Drawing.Color.Transparent;
            this._verbuchViewMain.Appearance.Options.UseBackColor = true;
            this._verbuchViewMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this._verbuchViewMain.Location = new System.Drawing.Point(0, 0);
            this._verbuchViewMain.Name = "_verbuchViewMain";
            this._verbuchViewMain.Size = new System.Drawing.Size(986, 225);
            this._verbuchViewMain.TabIndex = 7;
            // 
            // splitContainerControlBottom
            // 
            this.splitContainerControlBottom.Appearance.BackColor = System.Drawing.Color.White;
            this.splitContainerControlBottom.Appearance.Options.UseBackColor = true;
            this.splitContainerControlBottom.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerControlBottom.Horizontal = false;
            this.splitContainerControlBottom.Location = new System.Drawing.Point(0, 0);
            this.splitContainerControlBottom.Name = "splitContainerControlBottom";
            this.splitContainerControlBottom.Panel1.Controls.Add(this._viewBuchungenNotFound);
            this.splitContainerControlBottom.Panel1.Text = "Panel1";
            this.splitContainerControlBottom.Panel2.Controls.Add(this._viewBuchungenMitAlterAnbindung);
            this.splitContainerControlBottom.Panel2.Text = "Panel2";
            this.splitContainerControlBottom.Size = new System.Drawing.Size(986, 227);
            this.splitContainerControlBottom.SplitterPosition = 111;
            this.splitContainerControlBottom.TabIndex = 0;
            this.splitContainerControlBottom.Text = "splitContainerControl1";
            // 
            // _viewBuchungenNotFound
            // 
            this._viewBuchungenNotFound.Appearance.BackColor = System.Drawing.Color.White;
            this._viewBuchungenNotFound.Appearance.Options.UseBackColor = true;
            this._viewBuchungenNotFound.Dock = System.Windows.Forms.DockStyle.Fill;
            this._viewBuchungenNotFound.Location = new System.Drawing.Point(0, 0);
            this._viewBuchungenNotFound.Name = "_viewBuchungenNotFound";
            this._viewBuchungenNotFound.Size = new System.Drawing.Size(986, 111);
            this._viewBuchungenNotFound.TabIndex = 0;
            // 
            // _viewBuchungenMitAlterAnbindung
            // 
            this._viewBuchungenMitAlterAnbindung.Appearance.BackColor = System.Drawing.Color.White;
            this._viewBuchungenMitAlterAnbindung.Appearance.Options.UseBackColor = true;
            this._viewBuchungenMitAlterAnbindung.Dock = System.Windows.Forms.DockStyle.Fill;
            this._viewBuchungenMitAlterAnbindung.Location = new System.Drawing.Point(0, 0);
            this._viewBuchungenMitAlterAnbindung.Name = "_viewBuchungenMitAlterAnbindung";
            this._viewBuchungenMitAlterAnbindung.Size = new System.Drawing.Size(986, 111);
            this._viewBuchungenMitAlterAnbindung.TabIndex = 0;
            // 
            // AfAVerbuchDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1100, 489);
            this.Controls.Add(this.splitContainerControlMain);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.comboAufgliederung);
            this.Controls.Add(this.lblAufgliederung);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnVerbuchen);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "AfAVerbuchDlg";
            this.Text = "Abschreibung buchen";
            this.Shown += new System.EventHandler(this.AfAVerbuchDlg_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.imageCollection)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboAufgliederung.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControlMain)).EndInit();
            this.splitContainerControlMain.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControlBottom)).EndInit();
            this.splitContainerControlBottom.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private DevExpress.XtraEditors.SimpleButton btnVerbuchen;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
        private Dorrinex.Resources.ImageCollections.ResourceImageCollection imageCollection;
        private DevExpress.XtraEditors.LabelControl lblAufgliederung;
        private DevExpress.XtraEditors.ComboBoxEdit comboAufgliederung;
        private DevExpress.XtraEditors.SimpleButton btnClose;
        private AfAVerbuchView _verbuchViewMain;
        private DevExpress.XtraEditors.SplitContainerControl splitContainerControlMain;
        private AfAVerbuchView _viewBuchungenNotFound;
        private DevExpress.XtraEditors.SplitContainerControl splitContainerControlBottom;
        private AfAVerbuchView _viewBuchungenMitAlterAnbindung;
    }
}
