namespace Common.App.Anl.ImportTool
{
    partial class DlgNewImportConfig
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
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Vom Windows Form-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.tabControlMain = new DevExpress.XtraTab.XtraTabControl();
            this.tabPageDataSource = new DevExpress.XtraTab.XtraTabPage();
            this.groupControlDataSource = new DevExpress.XtraEditors.GroupControl();
            this.radioDataSource = new DevExpress.XtraEditors.RadioGroup();
            this.tabPageDataPathFileSystem = new DevExpress.XtraTab.XtraTabPage();
            this.txtSeparator = new DevExpress.XtraEditors.TextEdit();
            this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
            this.lblDirectory = new DevExpress.XtraEditors.LabelControl();
            this.btnEditDirectory = new DevExpress.XtraEditors.ButtonEdit();
            this.tabPageMSSQLConnection = new DevExpress.XtraTab.XtraTabPage();
            this.comboDatabase = new DevExpress.XtraEditors.ComboBoxEdit();
            this.lblDatabase = new DevExpress.XtraEditors.LabelControl();
            this.btnConnect = new DevExpress.XtraEditors.SimpleButton();
            this.chkWindowsAuthentification = new DevExpress.XtraEditors.CheckEdit();
            this.txtPassword = new DevExpress.XtraEditors.TextEdit();
            this.lblPassword = new DevExpress.XtraEditors.LabelControl();
            this.lblUserName = new DevExpress.XtraEditors.LabelControl();
            this.txtUsername = new DevExpress.XtraEditors.TextEdit();
            this.btnRefreshServerList = new DevExpress.XtraEditors.SimpleButton();
            this.resourceImageCollectionDorrinex24 = new Dorrinex.Resources.ImageCollections.ResourceImageCollection();
            this.lblServer = new DevExpress.XtraEditors.LabelControl();
            this.comboDBServer = new DevExpress.XtraEditors.ComboBoxEdit();
            this.tabPageAfAVarianten = new DevExpress.XtraTab.XtraTabPage();
            this.tabPageODBCConnection = new DevExpress.XtraTab.XtraTabPage();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.txtODBCConnectionString = new DevExpress.XtraEditors.TextEdit();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.txtODBCDSN = new DevExpress.XtraEditors.TextEdit();
            this.tabPageFSColSeperated = new DevExpress.XtraTab.XtraTabPage();
            this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
            this.btnEditDirectory2 = new DevExpress.XtraEditors.ButtonEdit();
            this.btnDone = new DevExpress.XtraEditors.SimpleButton();
            this.btnNext = new DevExpress.XtraEditors.SimpleButton();
            this.btnBack = new DevExpress.XtraEditors.SimpleButton();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.tabControlMain)).BeginInit();
            this.tabControlMain.SuspendLayout();
            this.tabPageDataSource.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlDataSource)).BeginInit();
            this.groupControlDataSource.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.radioDataSource.Properties)).BeginInit();
            this.tabPageDataPathFileSystem.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtSeparator.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnEditDirectory.Properties)).BeginInit();
            this.tabPageMSSQLConnection.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comboDatabase.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkWindowsAuthentification.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtPassword.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtUsername.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.resourceImageCollectionDorrinex24)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboDBServer.Properties)).BeginInit();
            this.tabPageODBCConnection.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtODBCConnectionString.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtODBCDSN.Properties)).BeginInit();
            this.tabPageFSColSeperated.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnEditDirectory2.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // tabControlMain
            // 
            this.tabControlMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabControlMain.Location = new System.Drawing.Point(0, 0);
            this.tabControlMain.Name = "tabControlMain";
            this.tabControlMain.SelectedTabPage = this.tabPageDataSource;
            this.tabControlMain.Size = new System.Drawing.Size(444, 213);
            this.tabControlMain.TabIndex = 0;
            this.tabControlMain.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.tabPageDataSource,
            this.tabPageDataPathFileSystem,
            this.tabPageMSSQLConnection,
            this.tabPageAfAVarianten,
            this.tabPageODBCConnection,
            this.tabPageFSColSeperated});
            this.tabControlMain.SelectedPageChanged += new DevExpress.XtraTab.TabPageChangedEventHandler(this.tabControlMain_SelectedPageChanged);
            // 
            // tabPageDataSource
            // 
            this.tabPageDataSource.Controls.Add(this.groupControlDataSource);
            this.tabPageDataSource.Name = "tabPageDataSource";
            this.tabPageDataSource.Size = new System.Drawing.Size(442, 188);
            this.tabPageDataSource.Text = "Datenquelle";
            // 
            // groupControlDataSource
            // 
            this.groupControlDataSource.Controls.Add(this.radioDataSource);
            this.groupControlDataSource.Location = new System.Drawing.Point(11, 15);
            this.groupControlDataSource.Name = "groupControlDataSource";
            this.groupControlDataSource.Size = new System.Drawing.Size(287, 137);
            this.groupControlDataSource.TabIndex = 2;
            this.groupControlDataSource.Text = "Datenquelle";
            // 
            // radioDataSource
            // 
            this.radioDataSource.Location = new System.Drawing.Point(5, 24);
            this.radioDataSource.Name = "radioDataSource";
            this.radioDataSource.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(null, "Dateisystem (CSV)"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(null, "Dateisystem (Spalten)"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(null, "Datenbank (MSSQL)"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(null, "Datenbank (ODBC)")});
            this.radioDataSource.Size = new System.Drawing.Size(277, 105);
            this.radioDataSource.TabIndex = 0;
            // 
            // tabPageDataPathFileSystem
            // 
            this.tabPageDataPathFileSystem.Controls.Add(this.txtSeparator);
            this.tabPageDataPathFileSystem.Controls.Add(this.labelControl4);
            this.tabPageDataPathFileSystem.Controls.Add(this.lblDirectory);
            this.tabPageDataPathFileSystem.Controls.Add(this.btnEditDirectory);
            this.tabPageDataPathFileSystem.Name = "tabPageDataPathFileSystem";
            this.tabPageDataPathFileSystem.Size = new System.Drawing.Size(442, 188);
            this.tabPageDataPathFileSystem.Text = "Datenpfad";
            // 
            // txtSeparator
            // 
            this.txtSeparator.EditValue = ";";
            this.txtSeparator.Location = new System.Drawing.Point(83, 41);
            this.txtSeparator.Name = "txtSeparator";
            this.txtSeparator.Size = new System.Drawing.Size(27, 20);
            this.txtSeparator.TabIndex = 3;
            // 
            // labelControl4
            // 
            this.labelControl4.Location = new System.Drawing.Point(11, 44);
            this.labelControl4.Name = "labelControl4";
            this.labelControl4.Size = new System.Drawing.Size(64, 13);
            this.labelControl4.TabIndex = 2;
            this.labelControl4.Text = "Trennzeichen";
            // 
            // lblDirectory
            // 
            this.lblDirectory.Location = new System.Drawing.Point(11, 21);
            this.lblDirectory.Name = "lblDirectory";
            this.lblDirectory.Size = new System.Drawing.Size(53, 13);
            this.lblDirectory.TabIndex = 1;
            this.lblDirectory.Text = "Verzeichnis";
            // 
            // btnEditDirectory
            // 
            this.btnEditDirectory.Location = new System.Drawing.Point(83, 18);
            this.btnEditDirectory.Name = "btnEditDirectory";
            this.btnEditDirectory.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.btnEditDirectory.Size = new System.Drawing.Size(321, 20);
            this.btnEditDirectory.TabIndex = 0;
            this.btnEditDirectory.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.btnEditDirectory_ButtonClick);
            // 
            // tabPageMSSQLConnection
            // 
            this.tabPageMSSQLConnection.Controls.Add(this.comboDatabase);
            this.tabPageMSSQLConnection.Controls.Add(this.lblDatabase);
            this.tabPageMSSQLConnection.Controls.Add(this.btnConnect);
            this.tabPageMSSQLConnection.Controls.Add(this.chkWindowsAuthentification);
            this.tabPageMSSQLConnection.Controls.Add(this.txtPassword);
            this.tabPageMSSQLConnection.Controls.Add(this.lblPassword);
            this.tabPageMSSQLConnection.Controls.Add(this.lblUserName);
            this.tabPageMSSQLConnection.Controls.Add(this.txtUsername);
            this.tabPageMSSQLConnection.Controls.Add(this.btnRefreshServerList);
            this.tabPageMSSQLConnection.Controls.Add(this.lblServer);
            this.tabPageMSSQLConnection.Controls.Add(this.comboDBServer);
            this.tabPageMSSQLConnection.Name = "tabPageMSSQLConnection";
            this.tabPageMSSQLConnection.Size = new System.Drawing.Size(442, 188);
            this.tabPageMSSQLConnection.Text = "Datenbankserver";
            // 
            // comboDatabase
            // 
            this.comboDatabase.Location = new System.Drawing.Point(100, 135);
            this.comboDatabase.Name = "comboDatabase";
            this.comboDatabase.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.comboDatabase.Size = new System.Drawing.Size(169, 20);
            this.comboDatabase.TabIndex = 10;
            // 
            // lblDatabase
            // 
            this.lblDatabase.Location = new System.Drawing.Point(42, 138);
            this.lblDatabase.Name = "lblDatabase";
            this.lblDatabase.Size = new System.Drawing.Size(52, 13);
            this.lblDatabase.TabIndex = 9;
            this.lblDatabase.Text = "Datenbank";
            // 
            // btnConnect
            // 
            this.btnConnect.Location = new System.Drawing.Point(275, 97);
            this.btnConnect.Name = "btnConnect";
            this.btnConnect.Size = new System.Drawing.Size(64, 23);
            this.btnConnect.TabIndex = 8;
            this.btnConnect.Text = "Verbinden";
            this.btnConnect.Click += new System.EventHandler(this.btnConnect_Click);
            // 
            // chkWindowsAuthentification
            // 
            this.chkWindowsAuthentification.Location = new System.Drawing.Point(98, 44);
            this.chkWindowsAuthentification.Name = "chkWindowsAuthentification";
            this.chkWindowsAuthentification.Properties.Caption = "Mit Windowsbenutzer anmelden";
            this.chkWindowsAuthentification.Size = new System.Drawing.Size(183, 20);
            this.chkWindowsAuthentification.TabIndex = 7;
            this.chkWindowsAuthentification.CheckedChanged += new System.EventHandler(this.chkWindowsAuthentification_CheckedChanged);
            // 
            // txtPassword
            // 
            this.txtPassword.Location = new System.Drawing.Point(100, 99);
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.Properties.PasswordChar = '*';
            this.txtPassword.Size = new System.Drawing.Size(169, 20);
            this.txtPassword.TabIndex = 6;
            // 
            // lblPassword
            // 
            this.lblPassword.Location = new System.Drawing.Point(48, 102);
            this.lblPassword.Name = "lblPassword";
            this.lblPassword.Size = new System.Drawing.Size(46, 13);
            this.lblPassword.TabIndex = 5;
            this.lblPassword.Text = "Kennwort";
            // 
            // lblUserName
            // 
            this.lblUserName.Location = new System.Drawing.Point(25, 76);
            this.lblUserName.Name = "lblUserName";
            this.lblUserName.Size = new System.Drawing.Size(69, 13);
            this.lblUserName.TabIndex = 4;
            this.lblUserName.Text = "Benutzername";
            // 
            // txtUsername
            // 
            this.txtUsername.Location = new System.Drawing.Point(100, 73);
            this.txtUsername.Name = "txtUsername";
            this.txtUsername.Size = new System.Drawing.Size(169, 20);
            this.txtUsername.TabIndex = 3;
            // 
            // btnRefreshServerList
            // 
            this.btnRefreshServerList.ImageOptions.ImageIndex = 37;
            this.btnRefreshServerList.ImageOptions.ImageList = this.resourceImageCollectionDorrinex24;
            this.btnRefreshServerList.Location = new System.Drawing.Point(275, 15);
            this.btnRefreshServerList.Name = "btnRefreshServerList";
            this.btnRefreshServerList.Size = new System.Drawing.Size(34, 23);
            this.btnRefreshServerList.TabIndex = 2;
            this.btnRefreshServerList.Click += new System.EventHandler(this.btnRefreshServerList_Click);
            // 
            // resourceImageCollectionDorrinex24
            // 
            this.resourceImageCollectionDorrinex24.ImageSize = new System.Drawing.Size(24, 24);
            this.resourceImageCollectionDorrinex24.ImageStream = null;
            this.resourceImageCollectionDorrinex24.IsDpiAware = DevExpress.Utils.DefaultBoolean.True;
            this.resourceImageCollectionDorrinex24.ListKey = "Images24";
            // 
            // lblServer
            // 
            this.lblServer.Location = new System.Drawing.Point(11, 21);
            this.lblServer.Name = "lblServer";
            this.lblServer.Size = new System.Drawing.Size(83, 13);
            this.lblServer.TabIndex = 1;
            this.lblServer.Text = "Datenbankserver";
            // 
            // comboDBServer
            // 
            this.comboDBServer.Location = new System.Drawing.Point(100, 18);
            this.comboDBServer.Name = "comboDBServer";
            this.comboDBServer.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.comboDBServer.Size = new System.Drawing.Size(169, 20);
            this.comboDBServer.TabIndex = 0;
            // 
            // tabPageAfAVarianten
            // 
            this.tabPageAfAVarianten.Name = "tabPageAfAVarianten";
            this.tabPageAfAVarianten.Size = new System.Drawing.Size(442, 188);
            this.tabPageAfAVarianten.Text = "AfA-Varianten";
            // 
            // tabPageODBCConnection
            // 
            this.tabPageODBCConnection.Controls.Add(this.labelControl2);
            this.tabPageODBCConnection.Controls.Add(this.txtODBCConnectionString);
            this.tabPageODBCConnection.Controls.Add(this.labelControl1);
            this.tabPageODBCConnection.Controls.Add(this.txtODBCDSN);
            this.tabPageODBCConnection.Name = "tabPageODBCConnection";
            this.tabPageODBCConnection.Size = new System.Drawing.Size(442, 188);
            this.tabPageODBCConnection.Text = "ODBC";
            // 
            // labelControl2
            // 
            this.labelControl2.Location = new System.Drawing.Point(44, 42);
            this.labelControl2.Name = "labelControl2";
            this.labelControl2.Size = new System.Drawing.Size(85, 13);
            this.labelControl2.TabIndex = 8;
            this.labelControl2.Text = "Connection String";
            // 
            // txtODBCConnectionString
            // 
            this.txtODBCConnectionString.Location = new System.Drawing.Point(135, 39);
            this.txtODBCConnectionString.Name = "txtODBCConnectionString";
            this.txtODBCConnectionString.Size = new System.Drawing.Size(169, 20);
            this.txtODBCConnectionString.TabIndex = 7;
            // 
            // labelControl1
            // 
            this.labelControl1.Location = new System.Drawing.Point(9, 16);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Size = new System.Drawing.Size(120, 13);
            this.labelControl1.TabIndex = 6;
            this.labelControl1.Text = "Data Source Name (DSN)";
            // 
            // txtODBCDSN
            // 
            this.txtODBCDSN.Location = new System.Drawing.Point(135, 13);
            this.txtODBCDSN.Name = "txtODBCDSN";
            this.txtODBCDSN.Size = new System.Drawing.Size(169, 20);
            this.txtODBCDSN.TabIndex = 5;
            // 
            // tabPageFSColSeperated
            // 
            this.tabPageFSColSeperated.Controls.Add(this.labelControl3);
            this.tabPageFSColSeperated.Controls.Add(this.btnEditDirectory2);
            this.tabPageFSColSeperated.Name = "tabPageFSColSeperated";
            this.tabPageFSColSeperated.Size = new System.Drawing.Size(442, 188);
            this.tabPageFSColSeperated.Text = "Datenpfad";
            // 
            // labelControl3
            // 
            this.labelControl3.Location = new System.Drawing.Point(11, 28);
            this.labelControl3.Name = "labelControl3";
            this.labelControl3.Size = new System.Drawing.Size(53, 13);
            this.labelControl3.TabIndex = 2;
            this.labelControl3.Text = "Verzeichnis";
            // 
            // btnEditDirectory2
            // 
            this.btnEditDirectory2.Location = new System.Drawing.Point(88, 25);
            this.btnEditDirectory2.Name = "btnEditDirectory2";
            this.btnEditDirectory2.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.btnEditDirectory2.Size = new System.Drawing.Size(334, 20);
            this.btnEditDirectory2.TabIndex = 1;
            this.btnEditDirectory2.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.btnEditDirectory_ButtonClick);
            // 
            // btnDone
            // 
            this.btnDone.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDone.Location = new System.Drawing.Point(283, 214);
            this.btnDone.Name = "btnDone";
            this.btnDone.Size = new System.Drawing.Size(75, 23);
            this.btnDone.TabIndex = 11;
            this.btnDone.Text = "Fertigstellen";
            this.btnDone.Click += new System.EventHandler(this.btnDatenbankServerOk_Click);
            // 
            // btnNext
            // 
            this.btnNext.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnNext.Location = new System.Drawing.Point(202, 214);
            this.btnNext.Name = "btnNext";
            this.btnNext.Size = new System.Drawing.Size(75, 23);
            this.btnNext.TabIndex = 12;
            this.btnNext.Text = "Weiter";
            this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
            // 
            // btnBack
            // 
            this.btnBack.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnBack.Location = new System.Drawing.Point(121, 214);
            this.btnBack.Name = "btnBack";
            this.btnBack.Size = new System.Drawing.Size(75, 23);
            this.btnBack.TabIndex = 13;
            this.btnBack.Text = "Zurück";
            this.btnBack.Click += new System.EventHandler(this.btnBack_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.Location = new System.Drawing.Point(364, 214);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 14;
            this.btnCancel.Text = "Abbrechen";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // DlgNewImportConfig
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(444, 243);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnBack);
            this.Controls.Add(this.btnNext);
            this.Controls.Add(this.btnDone);
            this.Controls.Add(this.tabControlMain);
            this.Name = "DlgNewImportConfig";
            this.Text = "Einstellungen";
            ((System.ComponentModel.ISupportInitialize)(this.tabControlMain)).EndInit();
            this.tabControlMain.ResumeLayout(false);
            this.tabPageDataSource.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.groupControlDataSource)).EndInit();
            this.groupControlDataSource.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.radioDataSource.Properties)).EndInit();
            this.tabPageDataPathFileSystem.ResumeLayout(false);
            this.tabPageDataPathFileSystem.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtSeparator.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnEditDirectory.Properties)).EndInit();
            this.tabPageMSSQLConnection.ResumeLayout(false);
            this.tabPageMSSQLConnection.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comboDatabase.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkWindowsAuthentification.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtPassword.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtUsername.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.resourceImageCollectionDorrinex24)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboDBServer.Properties)).EndInit();
            this.tabPageODBCConnection.ResumeLayout(false);
            this.tabPageODBCConnection.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtODBCConnectionString.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtODBCDSN.Properties)).EndInit();
            this.tabPageFSColSeperated.ResumeLayout(false);
            this.tabPageFSColSeperated.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnEditDirectory2.Properties)).EndInit();
            this.ResumeLayout(false);

        }




        #endregion

    }//ENDE der Klasse
}//ENDE des Namensraumes
