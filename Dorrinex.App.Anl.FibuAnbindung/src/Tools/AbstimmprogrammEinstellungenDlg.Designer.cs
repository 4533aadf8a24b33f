namespace Dorrinex.App.Anl.FibuAnbindung.Tools
{
  partial class AbstimmprogrammEinstellungenDlg
  {
    /// <summary>
    /// Erforderliche Designervariable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Verwendete Ressourcen bereinigen.
    /// </summary>
    /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Vom Windows Form-Designer generierter Code

    /// <summary>
    /// Erforderliche Methode für die Designerunterstützung.
    /// </summary>
    private void InitializeComponent()
    {
      this.btnOk = new DevExpress.XtraEditors.SimpleButton();
      this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
      this.lblZeitraumVon = new DevExpress.XtraEditors.LabelControl();
      this.grpZeitraum = new DevExpress.XtraEditors.GroupControl();
      this.txtZeitraumBis = new DevExpress.XtraEditors.TextEdit();
      this.txtZeitraumVon = new DevExpress.XtraEditors.TextEdit();
      this.lblZeitraumBis = new DevExpress.XtraEditors.LabelControl();
      this.grpSelektion = new DevExpress.XtraEditors.GroupControl();
      this.btnSelektionListe = new DevExpress.XtraEditors.SimpleButton();
      this.resourceImageCollectionDorrinex16 = new Dorrinex.Resources.ImageCollections.ResourceImageCollection();
      this.btnSelektionBis = new DevExpress.XtraEditors.SimpleButton();
      this.btnSelektionVon = new DevExpress.XtraEditors.SimpleButton();
      this.txtSelektionListe = new DevExpress.XtraEditors.TextEdit();
      this.chkSelektionListe = new DevExpress.XtraEditors.CheckEdit();
      this.txtSelektionBis = new DevExpress.XtraEditors.TextEdit();
      this.txtSelektionVon = new DevExpress.XtraEditors.TextEdit();
      this.lblSelektionBis = new DevExpress.XtraEditors.LabelControl();
      this.chkSelektionVon = new DevExpress.XtraEditors.CheckEdit();
      this.chkSelektionAlle = new DevExpress.XtraEditors.CheckEdit();
      this.grpAuswertungskreis = new DevExpress.XtraEditors.GroupControl();
      this.comboAfAVarianten = new DevExpress.XtraEditors.ComboBoxEdit();
      this.lblAfAVariante = new DevExpress.XtraEditors.LabelControl();
      this.lblAuswertungskreis = new DevExpress.XtraEditors.LabelControl();
      this.comboAuswertungskreis = new DevExpress.XtraEditors.ComboBoxEdit();
      ((System.ComponentModel.ISupportInitialize)(this.grpZeitraum)).BeginInit();
      this.grpZeitraum.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.txtZeitraumBis.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.txtZeitraumVon.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.grpSelektion)).BeginInit();
      this.grpSelektion.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.resourceImageCollectionDorrinex16)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.txtSelektionListe.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.chkSelektionListe.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.txtSelektionBis.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.txtSelektionVon.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.chkSelektionVon.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.chkSelektionAlle.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.grpAuswertungskreis)).BeginInit();
      this.grpAuswertungskreis.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.comboAfAVarianten.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.comboAuswertungskreis.Properties)).BeginInit();
      this.SuspendLayout();
      // 
      // btnOk
      // 
      this.btnOk.Location = new System.Drawing.Point(251, 208);
      this.btnOk.Name = "btnOk";
      this.btnOk.Size = new System.Drawing.Size(75, 23);
      this.btnOk.TabIndex = 12;
      this.btnOk.Text = "OK";
      this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
      // 
      // btnCancel
      // 
      this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.btnCancel.Location = new System.Drawing.Point(333, 208);
      this.btnCancel.Name = "btnCancel";
      this.btnCancel.Size = new System.Drawing.Size(97, 23);
      this.btnCancel.TabIndex = 13;
      this.btnCancel.Text = "Abbrechen";
      // 
      // lblZeitraumVon
      // 
      this.lblZeitraumVon.Location = new System.Drawing.Point(14, 35);
      this.lblZeitraumVon.Name = "lblZeitraumVon";
      this.lblZeitraumVon.Size = new System.Drawing.Size(18, 13);
      this.lblZeitraumVon.TabIndex = 2;
      this.lblZeitraumVon.Text = "Von";
      // 
      // grpZeitraum
      // 
      this.grpZeitraum.Controls.Add(this.txtZeitraumBis);
      this.grpZeitraum.Controls.Add(this.txtZeitraumVon);
      this.grpZeitraum.Controls.Add(this.lblZeitraumBis);
      this.grpZeitraum.Controls.Add(this.lblZeitraumVon);
      this.grpZeitraum.Location = new System.Drawing.Point(12, 12);
      this.grpZeitraum.Name = "grpZeitraum";
      this.grpZeitraum.Size = new System.Drawing.Size(185, 84);
      this.grpZeitraum.TabIndex = 3;
      this.grpZeitraum.Text = "Datumsbereich";
      // 
      // txtZeitraumBis
      // 
      this.txtZeitraumBis.EnterMoveNextControl = true;
      this.txtZeitraumBis.Location = new System.Drawing.Point(125, 32);
      this.txtZeitraumBis.Name = "txtZeitraumBis";
      this.txtZeitraumBis.Properties.Appearance.Options.UseTextOptions = true;
      this.txtZeitraumBis.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
      this.txtZeitraumBis.Properties.DisplayFormat.FormatString = "MM.yyyy";
      this.txtZeitraumBis.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
      this.txtZeitraumBis.Properties.EditFormat.FormatString = "MM.yyyy";
      this.txtZeitraumBis.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
      this.txtZeitraumBis.Properties.ValidateOnEnterKey = true;
      this.txtZeitraumBis.Size = new System.Drawing.Size(49, 20);
      this.txtZeitraumBis.TabIndex = 2;
      this.txtZeitraumBis.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtZeitraumBis_KeyDown);
      this.txtZeitraumBis.Leave += new System.EventHandler(this.txtZeitraumBis_Leave);
      // 
      // txtZeitraumVon
      // 
      this.txtZeitraumVon.EnterMoveNextControl = true;
      this.txtZeitraumVon.Location = new System.Drawing.Point(38, 32);
      this.txtZeitraumVon.Name = "txtZeitraumVon";
      this.txtZeitraumVon.Properties.Appearance.Options.UseTextOptions = true;
      this.txtZeitraumVon.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
      this.txtZeitraumVon.Properties.DisplayFormat.FormatString = "MM.yyyy";
      this.txtZeitraumVon.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
      this.txtZeitraumVon.Properties.EditFormat.FormatString = "MM.yyyy";
      this.txtZeitraumVon.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
      this.txtZeitraumVon.Properties.ValidateOnEnterKey = true;
      this.txtZeitraumVon.Size = new System.Drawing.Size(49, 20);
      this.txtZeitraumVon.TabIndex = 1;
      this.txtZeitraumVon.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtZeitraumVon_KeyDown);
      this.txtZeitraumVon.Leave += new System.EventHandler(this.txtZeitraumVon_Leave);
      // 
      // lblZeitraumBis
      // 
      this.lblZeitraumBis.Location = new System.Drawing.Point(106, 35);
      this.lblZeitraumBis.Name = "lblZeitraumBis";
      this.lblZeitraumBis.Size = new System.Drawing.Size(13, 13);
      this.lblZeitraumBis.TabIndex = 2;
      this.lblZeitraumBis.Text = "Bis";
      // 
      // grpSelektion
      // 
      this.grpSelektion.Controls.Add(this.btnSelektionListe);
      this.grpSelektion.Controls.Add(this.btnSelektionBis);
      this.grpSelektion.Controls.Add(this.btnSelektionVon);
      this.grpSelektion.Controls.Add(this.txtSelektionListe);
      this.grpSelektion.Controls.Add(this.chkSelektionListe);
      this.grpSelektion.Controls.Add(this.txtSelektionBis);
      this.grpSelektion.Controls.Add(this.txtSelektionVon);
      this.grpSelektion.Controls.Add(this.lblSelektionBis);
      this.grpSelektion.Controls.Add(this.chkSelektionVon);
      this.grpSelektion.Controls.Add(this.chkSelektionAlle);
      this.grpSelektion.Location = new System.Drawing.Point(12, 102);
      this.grpSelektion.Name = "grpSelektion";
      this.grpSelektion.Size = new System.Drawing.Size(418, 100);
      this.grpSelektion.TabIndex = 4;
      this.grpSelektion.Text = "Kontenbereich";
      // 
      // btnSelektionListe
      // 
      this.btnSelektionListe.ImageIndex = 60;
      this.btnSelektionListe.ImageList = this.resourceImageCollectionDorrinex16;
      this.btnSelektionListe.ImageLocation = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
      this.btnSelektionListe.Location = new System.Drawing.Point(288, 74);
      this.btnSelektionListe.Name = "btnSelektionListe";
      this.btnSelektionListe.Size = new System.Drawing.Size(26, 22);
      this.btnSelektionListe.TabIndex = 11;
      this.btnSelektionListe.Click += new System.EventHandler(this.btnKonten_Click);
      // 
      // resourceImageCollectionDorrinex16
      // 
      this.resourceImageCollectionDorrinex16.ImageStream = null;
      this.resourceImageCollectionDorrinex16.ListKey = "Images16";
      // 
      // btnSelektionBis
      // 
      this.btnSelektionBis.ImageIndex = 60;
      this.btnSelektionBis.ImageList = this.resourceImageCollectionDorrinex16;
      this.btnSelektionBis.ImageLocation = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
      this.btnSelektionBis.Location = new System.Drawing.Point(231, 48);
      this.btnSelektionBis.Name = "btnSelektionBis";
      this.btnSelektionBis.Size = new System.Drawing.Size(26, 22);
      this.btnSelektionBis.TabIndex = 8;
      this.btnSelektionBis.Click += new System.EventHandler(this.btnKontoBis_Click);
      // 
      // btnSelektionVon
      // 
      this.btnSelektionVon.ImageIndex = 60;
      this.btnSelektionVon.ImageList = this.resourceImageCollectionDorrinex16;
      this.btnSelektionVon.ImageLocation = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
      this.btnSelektionVon.Location = new System.Drawing.Point(231, 25);
      this.btnSelektionVon.Name = "btnSelektionVon";
      this.btnSelektionVon.Size = new System.Drawing.Size(26, 22);
      this.btnSelektionVon.TabIndex = 6;
      this.btnSelektionVon.Click += new System.EventHandler(this.btnKontoVon_Click);
      // 
      // txtSelektionListe
      // 
      this.txtSelektionListe.EnterMoveNextControl = true;
      this.txtSelektionListe.Location = new System.Drawing.Point(125, 75);
      this.txtSelektionListe.Name = "txtSelektionListe";
      this.txtSelektionListe.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.True;
      this.txtSelektionListe.Properties.Mask.EditMask = "([0-9]+[;]?+[-]?)+";
      this.txtSelektionListe.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
      this.txtSelektionListe.Properties.Mask.ShowPlaceHolders = false;
      this.txtSelektionListe.Size = new System.Drawing.Size(159, 20);
      this.txtSelektionListe.TabIndex = 10;
      this.txtSelektionListe.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtSelektionListe_KeyDown);
      // 
      // chkSelektionListe
      // 
      this.chkSelektionListe.Location = new System.Drawing.Point(12, 76);
      this.chkSelektionListe.Name = "chkSelektionListe";
      this.chkSelektionListe.Properties.Caption = "Konten";
      this.chkSelektionListe.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
      this.chkSelektionListe.Size = new System.Drawing.Size(75, 19);
      this.chkSelektionListe.TabIndex = 9;
      this.chkSelektionListe.CheckedChanged += new System.EventHandler(this.chkKonten_CheckedChanged);
      // 
      // txtSelektionBis
      // 
      this.txtSelektionBis.EnterMoveNextControl = true;
      this.txtSelektionBis.Location = new System.Drawing.Point(125, 49);
      this.txtSelektionBis.Name = "txtSelektionBis";
      this.txtSelektionBis.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.True;
      this.txtSelektionBis.Properties.Mask.EditMask = "d";
      this.txtSelektionBis.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
      this.txtSelektionBis.Size = new System.Drawing.Size(100, 20);
      this.txtSelektionBis.TabIndex = 7;
      this.txtSelektionBis.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtSelektionBis_KeyDown);
      // 
      // txtSelektionVon
      // 
      this.txtSelektionVon.EnterMoveNextControl = true;
      this.txtSelektionVon.Location = new System.Drawing.Point(125, 26);
      this.txtSelektionVon.Name = "txtSelektionVon";
      this.txtSelektionVon.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.True;
      this.txtSelektionVon.Properties.Mask.EditMask = "d";
      this.txtSelektionVon.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
      this.txtSelektionVon.Size = new System.Drawing.Size(100, 20);
      this.txtSelektionVon.TabIndex = 5;
      this.txtSelektionVon.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtSelektionVon_KeyDown);
      // 
      // lblSelektionBis
      // 
      this.lblSelektionBis.Location = new System.Drawing.Point(94, 47);
      this.lblSelektionBis.Name = "lblSelektionBis";
      this.lblSelektionBis.Size = new System.Drawing.Size(13, 13);
      this.lblSelektionBis.TabIndex = 7;
      this.lblSelektionBis.Text = "Bis";
      // 
      // chkSelektionVon
      // 
      this.chkSelektionVon.Location = new System.Drawing.Point(71, 24);
      this.chkSelektionVon.Name = "chkSelektionVon";
      this.chkSelektionVon.Properties.Caption = "Von";
      this.chkSelektionVon.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
      this.chkSelektionVon.Size = new System.Drawing.Size(75, 19);
      this.chkSelektionVon.TabIndex = 4;
      this.chkSelektionVon.CheckedChanged += new System.EventHandler(this.chkVonBis_CheckedChanged);
      // 
      // chkSelektionAlle
      // 
      this.chkSelektionAlle.Location = new System.Drawing.Point(12, 24);
      this.chkSelektionAlle.Name = "chkSelektionAlle";
      this.chkSelektionAlle.Properties.Caption = "Alle";
      this.chkSelektionAlle.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
      this.chkSelektionAlle.Size = new System.Drawing.Size(75, 19);
      this.chkSelektionAlle.TabIndex = 3;
      this.chkSelektionAlle.CheckedChanged += new System.EventHandler(this.chkAlleKonten_CheckedChanged);
      // 
      // grpAuswertungskreis
      // 
      this.grpAuswertungskreis.Controls.Add(this.comboAfAVarianten);
      this.grpAuswertungskreis.Controls.Add(this.lblAfAVariante);
      this.grpAuswertungskreis.Controls.Add(this.lblAuswertungskreis);
      this.grpAuswertungskreis.Controls.Add(this.comboAuswertungskreis);
      this.grpAuswertungskreis.Location = new System.Drawing.Point(203, 12);
      this.grpAuswertungskreis.Name = "grpAuswertungskreis";
      this.grpAuswertungskreis.Size = new System.Drawing.Size(227, 84);
      this.grpAuswertungskreis.TabIndex = 14;
      this.grpAuswertungskreis.Text = "Auswertungskreis";
      // 
      // comboAfAVarianten
      // 
      this.comboAfAVarianten.Location = new System.Drawing.Point(100, 54);
      this.comboAfAVarianten.Name = "comboAfAVarianten";
      this.comboAfAVarianten.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
      this.comboAfAVarianten.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
      this.comboAfAVarianten.Size = new System.Drawing.Size(122, 20);
      this.comboAfAVarianten.TabIndex = 3;
      this.comboAfAVarianten.SelectedIndexChanged += new System.EventHandler(this.comboAfAVarianten_SelectedIndexChanged);
      // 
      // lblAfAVariante
      // 
      this.lblAfAVariante.Location = new System.Drawing.Point(31, 57);
      this.lblAfAVariante.Name = "lblAfAVariante";
      this.lblAfAVariante.Size = new System.Drawing.Size(62, 13);
      this.lblAfAVariante.TabIndex = 2;
      this.lblAfAVariante.Text = "AfA-Variante";
      // 
      // lblAuswertungskreis
      // 
      this.lblAuswertungskreis.Location = new System.Drawing.Point(8, 31);
      this.lblAuswertungskreis.Name = "lblAuswertungskreis";
      this.lblAuswertungskreis.Size = new System.Drawing.Size(85, 13);
      this.lblAuswertungskreis.TabIndex = 1;
      this.lblAuswertungskreis.Text = "Auswertungskreis";
      // 
      // comboAuswertungskreis
      // 
      this.comboAuswertungskreis.Location = new System.Drawing.Point(100, 28);
      this.comboAuswertungskreis.Name = "comboAuswertungskreis";
      this.comboAuswertungskreis.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
      this.comboAuswertungskreis.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
      this.comboAuswertungskreis.Size = new System.Drawing.Size(122, 20);
      this.comboAuswertungskreis.TabIndex = 0;
      this.comboAuswertungskreis.SelectedIndexChanged += new System.EventHandler(this.comboAuswertungskreis_SelectedIndexChanged);
      // 
      // AbstimmprogrammEinstellungenDlg
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(442, 243);
      this.Controls.Add(this.grpAuswertungskreis);
      this.Controls.Add(this.grpSelektion);
      this.Controls.Add(this.grpZeitraum);
      this.Controls.Add(this.btnCancel);
      this.Controls.Add(this.btnOk);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
      this.Name = "AbstimmprogrammEinstellungenDlg";
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "Einstellungen";
      this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.AbstimmprogrammEinstellungenDlg_FormClosed);
      ((System.ComponentModel.ISupportInitialize)(this.grpZeitraum)).EndInit();
      this.grpZeitraum.ResumeLayout(false);
      this.grpZeitraum.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.txtZeitraumBis.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.txtZeitraumVon.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.grpSelektion)).EndInit();
      this.grpSelektion.ResumeLayout(false);
      this.grpSelektion.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.resourceImageCollectionDorrinex16)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.txtSelektionListe.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.chkSelektionListe.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.txtSelektionBis.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.txtSelektionVon.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.chkSelektionVon.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.chkSelektionAlle.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.grpAuswertungskreis)).EndInit();
      this.grpAuswertungskreis.ResumeLayout(false);
      this.grpAuswertungskreis.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.comboAfAVarianten.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.comboAuswertungskreis.Properties)).EndInit();
      this.ResumeLayout(false);

    }

    #endregion

    private DevExpress.XtraEditors.SimpleButton btnOk;
    private DevExpress.XtraEditors.SimpleButton btnCancel;
    private DevExpress.XtraEditors.LabelControl lblZeitraumVon;
    private DevExpress.XtraEditors.GroupControl grpZeitraum;
    private DevExpress.XtraEditors.LabelControl lblZeitraumBis;
    private DevExpress.XtraEditors.TextEdit txtZeitraumBis;
    private DevExpress.XtraEditors.TextEdit txtZeitraumVon;
    private DevExpress.XtraEditors.GroupControl grpSelektion;
    private DevExpress.XtraEditors.CheckEdit chkSelektionAlle;
    private DevExpress.XtraEditors.CheckEdit chkSelektionVon;
    private DevExpress.XtraEditors.LabelControl lblSelektionBis;
    private DevExpress.XtraEditors.CheckEdit chkSelektionListe;
    private DevExpress.XtraEditors.TextEdit txtSelektionBis;
    private DevExpress.XtraEditors.TextEdit txtSelektionVon;
    private DevExpress.XtraEditors.TextEdit txtSelektionListe;
    private DevExpress.XtraEditors.SimpleButton btnSelektionVon;
    private DevExpress.XtraEditors.SimpleButton btnSelektionListe;
    private DevExpress.XtraEditors.SimpleButton btnSelektionBis;
    private Dorrinex.Resources.ImageCollections.ResourceImageCollection resourceImageCollectionDorrinex16;
    private DevExpress.XtraEditors.GroupControl grpAuswertungskreis;
    private DevExpress.XtraEditors.ComboBoxEdit comboAfAVarianten;
    private DevExpress.XtraEditors.LabelControl lblAfAVariante;
    private DevExpress.XtraEditors.LabelControl lblAuswertungskreis;
    private DevExpress.XtraEditors.ComboBoxEdit comboAuswertungskreis;
  }
}
