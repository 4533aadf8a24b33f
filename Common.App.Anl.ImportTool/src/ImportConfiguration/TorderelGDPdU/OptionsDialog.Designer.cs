namespace Common.App.Anl.ImportTool.ImportConfiguration.TorderelGDPdU;

partial class OptionsDialog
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

    private void InitializeComponent()
    {
        this.btnOk = new DevExpress.XtraEditors.SimpleButton();
        this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
        this.groupAfAVar = new DevExpress.XtraEditors.GroupControl();
        this.groupControl1 = new DevExpress.XtraEditors.GroupControl();
        this.radioGroupAfAAusweis = new DevExpress.XtraEditors.RadioGroup();
        this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
        this.txtErinnerungswert = new DevExpress.XtraEditors.TextEdit();
        this.chkBeleguebergabeAktivieren = new DevExpress.XtraEditors.CheckEdit();
        this.groupControl2 = new DevExpress.XtraEditors.GroupControl();
        this.groupControl6 = new DevExpress.XtraEditors.GroupControl();
        this.comboDarstellungZuschuss = new DevExpress.XtraEditors.ComboBoxEdit();
        this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
        this.groupControl5 = new DevExpress.XtraEditors.GroupControl();
        this.radioGroupGWGInAuswertungen = new DevExpress.XtraEditors.RadioGroup();
        this.groupControl4 = new DevExpress.XtraEditors.GroupControl();
        this.txtUebernahmeAbWj = new DevExpress.XtraEditors.TextEdit();
        this.label1 = new System.Windows.Forms.Label();
        this.groupControl3 = new DevExpress.XtraEditors.GroupControl();
        this.textEditStatusOffenWirtschaftsjahre = new DevExpress.XtraEditors.TextEdit();
        this.radioGroupStatus = new DevExpress.XtraEditors.RadioGroup();
        ((System.ComponentModel.ISupportInitialize)(this.groupAfAVar)).BeginInit();
        this.groupAfAVar.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.groupControl1)).BeginInit();
        this.groupControl1.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.radioGroupAfAAusweis.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.txtErinnerungswert.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.chkBeleguebergabeAktivieren.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.groupControl2)).BeginInit();
        this.groupControl2.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.groupControl6)).BeginInit();
        this.groupControl6.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.comboDarstellungZuschuss.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.groupControl5)).BeginInit();
        this.groupControl5.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.radioGroupGWGInAuswertungen.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.groupControl4)).BeginInit();
        this.groupControl4.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.txtUebernahmeAbWj.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.groupControl3)).BeginInit();
        this.groupControl3.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.textEditStatusOffenWirtschaftsjahre.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.radioGroupStatus.Properties)).BeginInit();
        this.SuspendLayout();
        // 
        // btnOk
        // 
        this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
        this.btnOk.Location = new System.Drawing.Point(12, 336);
        this.btnOk.Name = "btnOk";
        this.btnOk.Size = new System.Drawing.Size(75, 23);
        this.btnOk.TabIndex = 0;
        this.btnOk.Text = "OK";
        // 
        // btnCancel
        // 
        this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        this.btnCancel.Location = new System.Drawing.Point(94, 336);
        this.btnCancel.Name = "btnCancel";
        this.btnCancel.Size = new System.Drawing.Size(75, 23);
        this.btnCancel.TabIndex = 1;
        this.btnCancel.Text = "Abbrechen";
        // 
        // groupAfAVar
        // 
        this.groupAfAVar.Controls.Add(this.groupControl1);
        this.groupAfAVar.Controls.Add(this.labelControl1);
        this.groupAfAVar.Controls.Add(this.txtErinnerungswert);
        this.groupAfAVar.Controls.Add(this.chkBeleguebergabeAktivieren);
        this.groupAfAVar.Location = new System.Drawing.Point(13, 13);
        this.groupAfAVar.Name = "groupAfAVar";
        this.groupAfAVar.Size = new System.Drawing.Size(358, 133);
        this.groupAfAVar.TabIndex = 2;
        this.groupAfAVar.Text = "AfA-Variante";
        // 
        // groupControl1
        // 
        this.groupControl1.Controls.Add(this.radioGroupAfAAusweis);
        this.groupControl1.Location = new System.Drawing.Point(5, 47);
        this.groupControl1.Name = "groupControl1";
        this.groupControl1.Size = new System.Drawing.Size(195, 80);
        this.groupControl1.TabIndex = 3;
        this.groupControl1.Text = "AfA-Ausweis";
        // 
        // radioGroupAfAAusweis
        // 
        this.radioGroupAfAAusweis.EditValue = 1;
        this.radioGroupAfAAusweis.Location = new System.Drawing.Point(5, 24);
        this.radioGroupAfAAusweis.Name = "radioGroupAfAAusweis";
        this.radioGroupAfAAusweis.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(1, "direkte Methode"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(2, "indirekte Methode")});
        this.radioGroupAfAAusweis.Size = new System.Drawing.Size(185, 50);
        this.radioGroupAfAAusweis.TabIndex = 0;
        // 
        // labelControl1
        // 
        this.labelControl1.Location = new System.Drawing.Point(5, 24);
        this.labelControl1.Name = "labelControl1";
        this.labelControl1.Size = new System.Drawing.Size(79, 13);
        this.labelControl1.TabIndex = 2;
        this.labelControl1.Text = "Erinnerungswert";
        // 
        // txtErinnerungswert
        // 
        this.txtErinnerungswert.EditValue = new decimal(new int[] {
            0,
            0,
            0,
            131072});
        this.txtErinnerungswert.Location = new System.Drawing.Point(90, 21);
        this.txtErinnerungswert.Name = "txtErinnerungswert";
        this.txtErinnerungswert.Properties.DisplayFormat.FormatString = "f";
        this.txtErinnerungswert.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
        this.txtErinnerungswert.Properties.EditFormat.FormatString = "f";
        this.txtErinnerungswert.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
        this.txtErinnerungswert.Size = new System.Drawing.Size(110, 20);
        this.txtErinnerungswert.TabIndex = 1;
        // 
        // chkBeleguebergabeAktivieren
        // 
        this.chkBeleguebergabeAktivieren.Location = new System.Drawing.Point(205, 22);
        this.chkBeleguebergabeAktivieren.Name = "chkBeleguebergabeAktivieren";
        this.chkBeleguebergabeAktivieren.Properties.Caption = "Belegübergabe aktivieren";
        this.chkBeleguebergabeAktivieren.Size = new System.Drawing.Size(147, 19);
        this.chkBeleguebergabeAktivieren.TabIndex = 0;
        // 
        // groupControl2
        // 
        this.groupControl2.Controls.Add(this.groupControl6);
        this.groupControl2.Controls.Add(this.groupControl5);
        this.groupControl2.Controls.Add(this.groupControl4);
        this.groupControl2.Controls.Add(this.groupControl3);
        this.groupControl2.Location = new System.Drawing.Point(13, 152);
        this.groupControl2.Name = "groupControl2";
        this.groupControl2.Size = new System.Drawing.Size(624, 178);
        this.groupControl2.TabIndex = 4;
        this.groupControl2.Text = "Allgemeine Vorgaben";
        // 
        // groupControl6
        // 
        this.groupControl6.Controls.Add(this.comboDarstellungZuschuss);
        this.groupControl6.Controls.Add(this.labelControl2);
        this.groupControl6.Location = new System.Drawing.Point(357, 119);
        this.groupControl6.Name = "groupControl6";
        this.groupControl6.Size = new System.Drawing.Size(256, 49);
        this.groupControl6.TabIndex = 7;
        this.groupControl6.Text = "Darstellung";
        // 
        // comboDarstellungZuschuss
        // 
        this.comboDarstellungZuschuss.Location = new System.Drawing.Point(56, 24);
        this.comboDarstellungZuschuss.Name = "comboDarstellungZuschuss";
        this.comboDarstellungZuschuss.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
        this.comboDarstellungZuschuss.Properties.Items.AddRange(new object[] {
            "Darstellung als Abgang",
            "Darstellung als Zugang"});
        this.comboDarstellungZuschuss.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
        this.comboDarstellungZuschuss.Size = new System.Drawing.Size(195, 20);
        this.comboDarstellungZuschuss.TabIndex = 1;
        // 
        // labelControl2
        // 
        this.labelControl2.Location = new System.Drawing.Point(6, 27);
        this.labelControl2.Name = "labelControl2";
        this.labelControl2.Size = new System.Drawing.Size(44, 13);
        this.labelControl2.TabIndex = 0;
        this.labelControl2.Text = "Zuschuss";
        // 
        // groupControl5
        // 
        this.groupControl5.Controls.Add(this.radioGroupGWGInAuswertungen);
        this.groupControl5.Location = new System.Drawing.Point(357, 24);
        this.groupControl5.Name = "groupControl5";
        this.groupControl5.Size = new System.Drawing.Size(256, 94);
        this.groupControl5.TabIndex = 6;
        this.groupControl5.Text = "GWG in Auswertungen";
        // 
        // radioGroupGWGInAuswertungen
        // 
        this.radioGroupGWGInAuswertungen.Location = new System.Drawing.Point(9, 24);
        this.radioGroupGWGInAuswertungen.Name = "radioGroupGWGInAuswertungen";
        this.radioGroupGWGInAuswertungen.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(0, "Zugang, Abschreibung und Abgang"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(1, "Zugang und Abschreibung")});
        this.radioGroupGWGInAuswertungen.Size = new System.Drawing.Size(242, 49);
        this.radioGroupGWGInAuswertungen.TabIndex = 0;
        // 
        // groupControl4
        // 
        this.groupControl4.Controls.Add(this.txtUebernahmeAbWj);
        this.groupControl4.Controls.Add(this.label1);
        this.groupControl4.Location = new System.Drawing.Point(10, 119);
        this.groupControl4.Name = "groupControl4";
        this.groupControl4.Size = new System.Drawing.Size(341, 49);
        this.groupControl4.TabIndex = 5;
        this.groupControl4.Text = "Übernahme";
        // 
        // txtUebernahmeAbWj
        // 
        this.txtUebernahmeAbWj.Location = new System.Drawing.Point(166, 24);
        this.txtUebernahmeAbWj.Name = "txtUebernahmeAbWj";
        this.txtUebernahmeAbWj.Properties.Mask.EditMask = "f0";
        this.txtUebernahmeAbWj.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
        this.txtUebernahmeAbWj.Size = new System.Drawing.Size(89, 20);
        this.txtUebernahmeAbWj.TabIndex = 1;
        // 
        // label1
        // 
        this.label1.AutoSize = true;
        this.label1.Location = new System.Drawing.Point(6, 27);
        this.label1.Name = "label1";
        this.label1.Size = new System.Drawing.Size(154, 13);
        this.label1.TabIndex = 0;
        this.label1.Text = "Übernahme ab Wirtschaftsjahr";
        // 
        // groupControl3
        // 
        this.groupControl3.Controls.Add(this.textEditStatusOffenWirtschaftsjahre);
        this.groupControl3.Controls.Add(this.radioGroupStatus);
        this.groupControl3.Location = new System.Drawing.Point(10, 24);
        this.groupControl3.Name = "groupControl3";
        this.groupControl3.Size = new System.Drawing.Size(341, 94);
        this.groupControl3.TabIndex = 4;
        this.groupControl3.Text = "Status";
        // 
        // textEditStatusOffenWirtschaftsjahre
        // 
        this.textEditStatusOffenWirtschaftsjahre.Location = new System.Drawing.Point(105, 29);
        this.textEditStatusOffenWirtschaftsjahre.Name = "textEditStatusOffenWirtschaftsjahre";
        this.textEditStatusOffenWirtschaftsjahre.Size = new System.Drawing.Size(41, 20);
        this.textEditStatusOffenWirtschaftsjahre.TabIndex = 1;
        // 
        // radioGroupStatus
        // 
        this.radioGroupStatus.Location = new System.Drawing.Point(5, 24);
        this.radioGroupStatus.Name = "radioGroupStatus";
        this.radioGroupStatus.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(1, "Bilanz offen für                 Wirtschaftsjahre"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(2, "Status aus Fibu übernehmen"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(3, "Letztes Bilanzjahr offen")});
        this.radioGroupStatus.Size = new System.Drawing.Size(331, 65);
        this.radioGroupStatus.TabIndex = 0;
        this.radioGroupStatus.SelectedIndexChanged += new System.EventHandler(this.radioGroupStatus_SelectedIndexChanged);
        // 
        // OptionsDialog
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.ClientSize = new System.Drawing.Size(649, 381);
        this.Controls.Add(this.groupControl2);
        this.Controls.Add(this.groupAfAVar);
        this.Controls.Add(this.btnCancel);
        this.Controls.Add(this.btnOk);
        this.Name = "OptionsDialog";
        this.Text = "Vorbelegung für Torderel-GDPdU-Übernahme";
        ((System.ComponentModel.ISupportInitialize)(this.groupAfAVar)).EndInit();
        this.groupAfAVar.ResumeLayout(false);
        this.groupAfAVar.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(this.groupControl1)).EndInit();
        this.groupControl1.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)(this.radioGroupAfAAusweis.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.txtErinnerungswert.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.chkBeleguebergabeAktivieren.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.groupControl2)).EndInit();
        this.groupControl2.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)(this.groupControl6)).EndInit();
        this.groupControl6.ResumeLayout(false);
        this.groupControl6.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(this.comboDarstellungZuschuss.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.groupControl5)).EndInit();
        this.groupControl5.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)(this.radioGroupGWGInAuswertungen.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.groupControl4)).EndInit();
        this.groupControl4.ResumeLayout(false);
        this.groupControl4.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(this.txtUebernahmeAbWj.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.groupControl3)).EndInit();
        this.groupControl3.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)(this.textEditStatusOffenWirtschaftsjahre.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.radioGroupStatus.Properties)).EndInit();
        this.ResumeLayout(false);
    }

    private DevExpress.XtraEditors.SimpleButton btnOk;
    private DevExpress.XtraEditors.SimpleButton btnCancel;
    private DevExpress.XtraEditors.GroupControl groupAfAVar;
    private DevExpress.XtraEditors.CheckEdit chkBeleguebergabeAktivieren;
    private DevExpress.XtraEditors.GroupControl groupControl1;
    private DevExpress.XtraEditors.LabelControl labelControl1;
    private DevExpress.XtraEditors.TextEdit txtErinnerungswert;
    private DevExpress.XtraEditors.RadioGroup radioGroupAfAAusweis;
    private DevExpress.XtraEditors.GroupControl groupControl2;
    private DevExpress.XtraEditors.GroupControl groupControl3;
    private DevExpress.XtraEditors.TextEdit textEditStatusOffenWirtschaftsjahre;
    private DevExpress.XtraEditors.RadioGroup radioGroupStatus;
    private DevExpress.XtraEditors.GroupControl groupControl4;
    private DevExpress.XtraEditors.TextEdit txtUebernahmeAbWj;
    private System.Windows.Forms.Label label1;
    private DevExpress.XtraEditors.RadioGroup radioGroupGWGInAuswertungen;
    private DevExpress.XtraEditors.GroupControl groupControl5;
    private DevExpress.XtraEditors.GroupControl groupControl6;
    private DevExpress.XtraEditors.ComboBoxEdit comboDarstellungZuschuss;
    private DevExpress.XtraEditors.LabelControl labelControl2;
}
