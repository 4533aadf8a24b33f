namespace Common.App.Anl.ImportTool.ImportConfiguration.HmdPro
{
	partial class OptionsDialog
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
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
			((System.ComponentModel.ISupportInitialize)(this.groupControl3)).BeginInit();
			this.groupControl3.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.textEditStatusOffenWirtschaftsjahre.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.radioGroupStatus.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// btnOk
			// 
			this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOk.Location = new System.Drawing.Point(13, 288);
			this.btnOk.Name = "btnOk";
			this.btnOk.Size = new System.Drawing.Size(75, 23);
			this.btnOk.TabIndex = 0;
			this.btnOk.Text = "OK";
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(94, 288);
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
			this.txtErinnerungswert.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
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
			this.groupControl2.Controls.Add(this.groupControl3);
			this.groupControl2.Location = new System.Drawing.Point(13, 152);
			this.groupControl2.Name = "groupControl2";
			this.groupControl2.Size = new System.Drawing.Size(358, 130);
			this.groupControl2.TabIndex = 4;
			this.groupControl2.Text = "Allgemeine Vorgaben";
			// 
			// groupControl3
			// 
			this.groupControl3.Controls.Add(this.textEditStatusOffenWirtschaftsjahre);
			this.groupControl3.Controls.Add(this.radioGroupStatus);
			this.groupControl3.Location = new System.Drawing.Point(5, 24);
			this.groupControl3.Name = "groupControl3";
			this.groupControl3.Size = new System.Drawing.Size(347, 99);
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
			this.radioGroupStatus.Size = new System.Drawing.Size(337, 70);
			this.radioGroupStatus.TabIndex = 0;
			this.radioGroupStatus.SelectedIndexChanged += new System.EventHandler(this.radioGroupStatus_SelectedIndexChanged);
			// 
			// OptionsDialog
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(385, 323);
			this.Controls.Add(this.groupControl2);
			this.Controls.Add(this.groupAfAVar);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOk);
			this.Name = "OptionsDialog";
			this.Text = "Vorbelegung für HMD-Rewe³-Datenübernahmen";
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
			((System.ComponentModel.ISupportInitialize)(this.groupControl3)).EndInit();
			this.groupControl3.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.textEditStatusOffenWirtschaftsjahre.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.radioGroupStatus.Properties)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion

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
	}
}
