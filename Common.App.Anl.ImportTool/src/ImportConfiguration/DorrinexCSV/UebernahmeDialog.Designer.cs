namespace Common.App.Anl.ImportTool.ImportConfiguration.DorrinexCSV
{
    partial class UebernahmeDialog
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
            this.buttonEditImportFile = new DevExpress.XtraEditors.ButtonEdit();
            this.layoutControl1 = new DevExpress.XtraLayout.LayoutControl();
            this.btnSettings = new DevExpress.XtraEditors.SimpleButton();
            this.resourceImageCollection16 = new Dorrinex.Resources.ImageCollections.ResourceImageCollection();
            this.checkEditBuchungsStatusUebernehmen = new DevExpress.XtraEditors.CheckEdit();
            this.comboStammDatenOverrideMode = new DevExpress.XtraEditors.ComboBoxEdit();
            this.checkEditVortragen = new DevExpress.XtraEditors.CheckEdit();
            this.pruefProgrammPages = new Common.App.Anl.ImportTool.ProjektdatenImport.PruefProgrammPages();
            this.comboWgOverrideMode = new DevExpress.XtraEditors.ComboBoxEdit();
            this.uebernahmeDefinitionPage = new UebernahmeDefinitionPage();
            this.btnImport = new DevExpress.XtraEditors.SimpleButton();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.txtHinweise = new DevExpress.XtraEditors.MemoEdit();
            this.btnRefresh = new DevExpress.XtraEditors.SimpleButton();
            this.layoutControlGroup1 = new DevExpress.XtraLayout.LayoutControlGroup();
            this.layoutControlItemVerzeichnis = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItemAfAVarianten = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItemHinweise = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItemCancel = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItemImport = new DevExpress.XtraLayout.LayoutControlItem();
            this.emptySpaceItem1 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.emptySpaceItemBottom = new DevExpress.XtraLayout.EmptySpaceItem();
            this.layoutControlItemVorschau = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItemWjAbhVortragen = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItemStammdatenOverride = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItemWgOverride = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItemBuchungsStatus = new DevExpress.XtraLayout.LayoutControlItem();
            this.lblWgOverride = new DevExpress.XtraLayout.SimpleLabelItem();
            this.lblStammDatenOverride = new DevExpress.XtraLayout.SimpleLabelItem();
            this.layoutControlItemSettings = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItemRefresh = new DevExpress.XtraLayout.LayoutControlItem();
            ((System.ComponentModel.ISupportInitialize)(this.buttonEditImportFile.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).BeginInit();
            this.layoutControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.resourceImageCollection16)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditBuchungsStatusUebernehmen.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboStammDatenOverrideMode.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditVortragen.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboWgOverrideMode.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtHinweise.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemVerzeichnis)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemAfAVarianten)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemHinweise)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemCancel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemImport)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItemBottom)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemVorschau)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemWjAbhVortragen)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemStammdatenOverride)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemWgOverride)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemBuchungsStatus)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblWgOverride)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblStammDatenOverride)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemSettings)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemRefresh)).BeginInit();
            this.SuspendLayout();
            // 
            // buttonEditImportFile
            // 
            this.buttonEditImportFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonEditImportFile.EnterMoveNextControl = true;
            this.buttonEditImportFile.Location = new System.Drawing.Point(68, -98);
            this.buttonEditImportFile.Name = "buttonEditImportFile";
            this.buttonEditImportFile.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.buttonEditImportFile.Size = new System.Drawing.Size(980, 20);
            this.buttonEditImportFile.StyleController = this.layoutControl1;
            this.buttonEditImportFile.TabIndex = 1;
            this.buttonEditImportFile.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.buttonEditImportFile_ButtonClick);
            this.buttonEditImportFile.Validated += new System.EventHandler(this.buttonEditDirectory_Validated);
            // 
            // layoutControl1
            // 
            this.layoutControl1.AllowCustomization = false;
            this.layoutControl1.Controls.Add(this.btnSettings);
            this.layoutControl1.Controls.Add(this.checkEditBuchungsStatusUebernehmen);
            this.layoutControl1.Controls.Add(this.comboStammDatenOverrideMode);
            this.layoutControl1.Controls.Add(this.checkEditVortragen);
            this.layoutControl1.Controls.Add(this.pruefProgrammPages);
            this.layoutControl1.Controls.Add(this.comboWgOverrideMode);
            this.layoutControl1.Controls.Add(this.buttonEditImportFile);
            this.layoutControl1.Controls.Add(this.uebernahmeDefinitionPage);
            this.layoutControl1.Controls.Add(this.btnImport);
            this.layoutControl1.Controls.Add(this.btnCancel);
            this.layoutControl1.Controls.Add(this.txtHinweise);
            this.layoutControl1.Controls.Add(this.btnRefresh);
            this.layoutControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.layoutControl1.Location = new System.Drawing.Point(0, 0);
            this.layoutControl1.Margin = new System.Windows.Forms.Padding(0);
            this.layoutControl1.Name = "layoutControl1";
            this.layoutControl1.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize = new System.Drawing.Rectangle(1317, 260, 562, 555);
            this.layoutControl1.OptionsItemText.TextAlignMode = DevExpress.XtraLayout.TextAlignMode.CustomSize;
            this.layoutControl1.Root = this.layoutControlGroup1;
            this.layoutControl1.Size = new System.Drawing.Size(1076, 477);
            this.layoutControl1.TabIndex = 13;
            this.layoutControl1.Text = "layoutControl1";
            this.layoutControl1.LayoutUpdate += new System.EventHandler(this.layoutControl1_LayoutUpdate);
            // 
            // btnSettings
            // 
            this.btnSettings.ImageOptions.ImageIndex = 48;
            this.btnSettings.ImageOptions.ImageList = this.resourceImageCollection16;
            this.btnSettings.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            this.btnSettings.Location = new System.Drawing.Point(711, 50);
            this.btnSettings.Name = "btnSettings";
            this.btnSettings.Size = new System.Drawing.Size(36, 30);
            this.btnSettings.StyleController = this.layoutControl1;
            this.btnSettings.TabIndex = 13;
            this.btnSettings.Click += new System.EventHandler(this.btnSettings_Click);
            // 
            // resourceImageCollection16
            // 
            this.resourceImageCollection16.ImageSize = new System.Drawing.Size(16, 16);
            this.resourceImageCollection16.ImageStream = null;
            this.resourceImageCollection16.IsDpiAware = DevExpress.Utils.DefaultBoolean.True;
            this.resourceImageCollection16.ListKey = "Images16";
            // 
            // checkEditBuchungsStatusUebernehmen
            // 
            this.checkEditBuchungsStatusUebernehmen.EditValue = true;
            this.checkEditBuchungsStatusUebernehmen.Location = new System.Drawing.Point(11, 86);
            this.checkEditBuchungsStatusUebernehmen.Name = "checkEditBuchungsStatusUebernehmen";
            this.checkEditBuchungsStatusUebernehmen.Properties.Caption = "Verbucht-Status übernehmen";
            this.checkEditBuchungsStatusUebernehmen.Size = new System.Drawing.Size(306, 20);
            this.checkEditBuchungsStatusUebernehmen.StyleController = this.layoutControl1;
            this.checkEditBuchungsStatusUebernehmen.TabIndex = 12;
            // 
            // comboStammDatenOverrideMode
            // 
            this.comboStammDatenOverrideMode.EditValue = "nicht überschreiben";
            this.comboStammDatenOverrideMode.Location = new System.Drawing.Point(481, 86);
            this.comboStammDatenOverrideMode.Name = "comboStammDatenOverrideMode";
            this.comboStammDatenOverrideMode.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.comboStammDatenOverrideMode.Properties.DropDownRows = 2;
            this.comboStammDatenOverrideMode.Properties.Items.AddRange(new object[] {
            "nicht überschreiben",
            "überschreiben"});
            this.comboStammDatenOverrideMode.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.comboStammDatenOverrideMode.Size = new System.Drawing.Size(191, 20);
            this.comboStammDatenOverrideMode.StyleController = this.layoutControl1;
            this.comboStammDatenOverrideMode.TabIndex = 11;
            // 
            // checkEditVortragen
            // 
            this.checkEditVortragen.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.checkEditVortragen.EditValue = true;
            this.checkEditVortragen.Location = new System.Drawing.Point(11, 55);
            this.checkEditVortragen.Name = "checkEditVortragen";
            this.checkEditVortragen.Properties.Caption = "Wirtschaftsjahrabhängige Daten in Folgejahre vortragen";
            this.checkEditVortragen.Size = new System.Drawing.Size(306, 20);
            this.checkEditVortragen.StyleController = this.layoutControl1;
            this.checkEditVortragen.TabIndex = 7;
            // 
            // pruefProgrammPages
            // 
            this.pruefProgrammPages.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.pruefProgrammPages.IsImportSelectionColumnVisible = true;
            this.pruefProgrammPages.Location = new System.Drawing.Point(11, 112);
            this.pruefProgrammPages.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.pruefProgrammPages.Name = "pruefProgrammPages";
            this.pruefProgrammPages.ShowEqualWgs = false;
            this.pruefProgrammPages.Size = new System.Drawing.Size(1037, 355);
            this.pruefProgrammPages.TabIndex = 10;
            this.pruefProgrammPages.OnImportSelectionChanged += new Common.App.Anl.ImportTool.ProjektdatenImport.PruefProgrammPages.ImportSelectionChangedDelegate(this.pruefProgrammPages_OnImportSelectionChanged);
            // 
            // comboWgOverrideMode
            // 
            this.comboWgOverrideMode.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.comboWgOverrideMode.EditValue = "Neue";
            this.comboWgOverrideMode.Location = new System.Drawing.Point(481, 55);
            this.comboWgOverrideMode.Name = "comboWgOverrideMode";
            this.comboWgOverrideMode.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.comboWgOverrideMode.Properties.DropDownRows = 4;
            this.comboWgOverrideMode.Properties.Items.AddRange(new object[] {
            "Neue",
            "Neue und Abweichende",
            "Alle",
            "Individuell"});
            this.comboWgOverrideMode.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.comboWgOverrideMode.Size = new System.Drawing.Size(191, 20);
            this.comboWgOverrideMode.StyleController = this.layoutControl1;
            this.comboWgOverrideMode.TabIndex = 11;
            this.comboWgOverrideMode.SelectedIndexChanged += new System.EventHandler(this.comboWgOverrideMode_SelectedIndexChanged);
            // 
            // uebernahmeDefinitionPage
            // 
            this.uebernahmeDefinitionPage.Location = new System.Drawing.Point(11, -70);
            this.uebernahmeDefinitionPage.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.uebernahmeDefinitionPage.Name = "uebernahmeDefinitionPage";
            this.uebernahmeDefinitionPage.Size = new System.Drawing.Size(464, 116);
            this.uebernahmeDefinitionPage.TabIndex = 0;
            // 
            // btnImport
            // 
            this.btnImport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnImport.Enabled = false;
            this.btnImport.Location = new System.Drawing.Point(791, 50);
            this.btnImport.Name = "btnImport";
            this.btnImport.Size = new System.Drawing.Size(120, 30);
            this.btnImport.StyleController = this.layoutControl1;
            this.btnImport.TabIndex = 3;
            this.btnImport.Text = "Importieren";
            this.btnImport.Click += new System.EventHandler(this.btnImport_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(915, 50);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(133, 30);
            this.btnCancel.StyleController = this.layoutControl1;
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "Abbrechen";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // txtHinweise
            // 
            this.txtHinweise.Location = new System.Drawing.Point(479, -70);
            this.txtHinweise.Name = "txtHinweise";
            this.txtHinweise.Properties.ReadOnly = true;
            this.txtHinweise.Size = new System.Drawing.Size(569, 116);
            this.txtHinweise.StyleController = this.layoutControl1;
            this.txtHinweise.TabIndex = 5;
            // 
            // btnRefresh
            // 
            this.btnRefresh.ImageOptions.ImageIndex = 23;
            this.btnRefresh.ImageOptions.ImageList = this.resourceImageCollection16;
            this.btnRefresh.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            this.btnRefresh.Location = new System.Drawing.Point(751, 50);
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.Size = new System.Drawing.Size(36, 30);
            this.btnRefresh.StyleController = this.layoutControl1;
            this.btnRefresh.TabIndex = 9;
            this.btnRefresh.Click += new System.EventHandler(this.btnVorschau_Click);
            // 
            // layoutControlGroup1
            // 
            this.layoutControlGroup1.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            this.layoutControlGroup1.GroupBordersVisible = false;
            this.layoutControlGroup1.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlItemVerzeichnis,
            this.layoutControlItemAfAVarianten,
            this.layoutControlItemHinweise,
            this.layoutControlItemCancel,
            this.layoutControlItemImport,
            this.emptySpaceItem1,
            this.emptySpaceItemBottom,
            this.layoutControlItemVorschau,
            this.layoutControlItemWjAbhVortragen,
            this.layoutControlItemStammdatenOverride,
            this.layoutControlItemWgOverride,
            this.layoutControlItemBuchungsStatus,
            this.lblWgOverride,
            this.lblStammDatenOverride,
            this.layoutControlItemSettings,
            this.layoutControlItemRefresh});
            this.layoutControlGroup1.Name = "Root";
            this.layoutControlGroup1.OptionsItemText.TextToControlDistance = 5;
            this.layoutControlGroup1.Size = new System.Drawing.Size(1059, 585);
            this.layoutControlGroup1.TextVisible = false;
            // 
            // layoutControlItemVerzeichnis
            // 
            this.layoutControlItemVerzeichnis.Control = this.buttonEditImportFile;
            this.layoutControlItemVerzeichnis.Location = new System.Drawing.Point(0, 0);
            this.layoutControlItemVerzeichnis.MaxSize = new System.Drawing.Size(0, 28);
            this.layoutControlItemVerzeichnis.MinSize = new System.Drawing.Size(1000, 28);
            this.layoutControlItemVerzeichnis.Name = "layoutControlItemVerzeichnis";
            this.layoutControlItemVerzeichnis.Size = new System.Drawing.Size(1041, 28);
            this.layoutControlItemVerzeichnis.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.layoutControlItemVerzeichnis.Text = "Verzeichnis";
            this.layoutControlItemVerzeichnis.TextSize = new System.Drawing.Size(53, 13);
            // 
            // layoutControlItemAfAVarianten
            // 
            this.layoutControlItemAfAVarianten.Control = this.uebernahmeDefinitionPage;
            this.layoutControlItemAfAVarianten.Location = new System.Drawing.Point(0, 28);
            this.layoutControlItemAfAVarianten.MaxSize = new System.Drawing.Size(0, 197);
            this.layoutControlItemAfAVarianten.MinSize = new System.Drawing.Size(15, 120);
            this.layoutControlItemAfAVarianten.Name = "layoutControlItemAfAVarianten";
            this.layoutControlItemAfAVarianten.Size = new System.Drawing.Size(468, 120);
            this.layoutControlItemAfAVarianten.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.layoutControlItemAfAVarianten.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItemAfAVarianten.TextVisible = false;
            // 
            // layoutControlItemHinweise
            // 
            this.layoutControlItemHinweise.Control = this.txtHinweise;
            this.layoutControlItemHinweise.ControlAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.layoutControlItemHinweise.Location = new System.Drawing.Point(468, 28);
            this.layoutControlItemHinweise.MinSize = new System.Drawing.Size(14, 20);
            this.layoutControlItemHinweise.Name = "layoutControlItemHinweise";
            this.layoutControlItemHinweise.Size = new System.Drawing.Size(573, 120);
            this.layoutControlItemHinweise.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.layoutControlItemHinweise.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItemHinweise.TextVisible = false;
            // 
            // layoutControlItemCancel
            // 
            this.layoutControlItemCancel.Control = this.btnCancel;
            this.layoutControlItemCancel.Location = new System.Drawing.Point(904, 148);
            this.layoutControlItemCancel.MaxSize = new System.Drawing.Size(137, 34);
            this.layoutControlItemCancel.MinSize = new System.Drawing.Size(137, 34);
            this.layoutControlItemCancel.Name = "layoutControlItemCancel";
            this.layoutControlItemCancel.Size = new System.Drawing.Size(137, 34);
            this.layoutControlItemCancel.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.layoutControlItemCancel.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItemCancel.TextVisible = false;
            // 
            // layoutControlItemImport
            // 
            this.layoutControlItemImport.Control = this.btnImport;
            this.layoutControlItemImport.Location = new System.Drawing.Point(780, 148);
            this.layoutControlItemImport.MaxSize = new System.Drawing.Size(124, 34);
            this.layoutControlItemImport.MinSize = new System.Drawing.Size(124, 34);
            this.layoutControlItemImport.Name = "layoutControlItemImport";
            this.layoutControlItemImport.Size = new System.Drawing.Size(124, 34);
            this.layoutControlItemImport.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.layoutControlItemImport.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItemImport.TextVisible = false;
            // 
            // emptySpaceItem1
            // 
            this.emptySpaceItem1.AllowHotTrack = false;
            this.emptySpaceItem1.Location = new System.Drawing.Point(665, 148);
            this.emptySpaceItem1.MaxSize = new System.Drawing.Size(0, 34);
            this.emptySpaceItem1.MinSize = new System.Drawing.Size(30, 34);
            this.emptySpaceItem1.Name = "emptySpaceItem1";
            this.emptySpaceItem1.Size = new System.Drawing.Size(35, 34);
            this.emptySpaceItem1.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.emptySpaceItem1.TextSize = new System.Drawing.Size(0, 0);
            // 
            // emptySpaceItemBottom
            // 
            this.emptySpaceItemBottom.AllowHotTrack = false;
            this.emptySpaceItemBottom.Location = new System.Drawing.Point(665, 182);
            this.emptySpaceItemBottom.MaxSize = new System.Drawing.Size(0, 28);
            this.emptySpaceItemBottom.MinSize = new System.Drawing.Size(10, 28);
            this.emptySpaceItemBottom.Name = "emptySpaceItemBottom";
            this.emptySpaceItemBottom.Size = new System.Drawing.Size(376, 28);
            this.emptySpaceItemBottom.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.emptySpaceItemBottom.TextSize = new System.Drawing.Size(0, 0);
            // 
            // layoutControlItemVorschau
            // 
            this.layoutControlItemVorschau.Control = this.pruefProgrammPages;
            this.layoutControlItemVorschau.Location = new System.Drawing.Point(0, 210);
            this.layoutControlItemVorschau.MinSize = new System.Drawing.Size(9, 359);
            this.layoutControlItemVorschau.Name = "layoutControlItemVorschau";
            this.layoutControlItemVorschau.Size = new System.Drawing.Size(1041, 359);
            this.layoutControlItemVorschau.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.layoutControlItemVorschau.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItemVorschau.TextVisible = false;
            // 
            // layoutControlItemWjAbhVortragen
            // 
            this.layoutControlItemWjAbhVortragen.Control = this.checkEditVortragen;
            this.layoutControlItemWjAbhVortragen.ControlAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.layoutControlItemWjAbhVortragen.FillControlToClientArea = false;
            this.layoutControlItemWjAbhVortragen.Location = new System.Drawing.Point(0, 148);
            this.layoutControlItemWjAbhVortragen.MaxSize = new System.Drawing.Size(310, 34);
            this.layoutControlItemWjAbhVortragen.MinSize = new System.Drawing.Size(310, 34);
            this.layoutControlItemWjAbhVortragen.Name = "layoutControlItemWjAbhVortragen";
            this.layoutControlItemWjAbhVortragen.Size = new System.Drawing.Size(310, 34);
            this.layoutControlItemWjAbhVortragen.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.layoutControlItemWjAbhVortragen.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItemWjAbhVortragen.TextVisible = false;
            // 
            // layoutControlItemStammdatenOverride
            // 
            this.layoutControlItemStammdatenOverride.Control = this.comboStammDatenOverrideMode;
            this.layoutControlItemStammdatenOverride.ControlAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.layoutControlItemStammdatenOverride.FillControlToClientArea = false;
            this.layoutControlItemStammdatenOverride.Location = new System.Drawing.Point(470, 182);
            this.layoutControlItemStammdatenOverride.MinSize = new System.Drawing.Size(130, 24);
            this.layoutControlItemStammdatenOverride.Name = "layoutControlItemStammdatenOverride";
            this.layoutControlItemStammdatenOverride.Size = new System.Drawing.Size(195, 28);
            this.layoutControlItemStammdatenOverride.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.layoutControlItemStammdatenOverride.Text = "Stammdaten";
            this.layoutControlItemStammdatenOverride.TextAlignMode = DevExpress.XtraLayout.TextAlignModeItem.CustomSize;
            this.layoutControlItemStammdatenOverride.TextLocation = DevExpress.Utils.Locations.Left;
            this.layoutControlItemStammdatenOverride.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItemStammdatenOverride.TextToControlDistance = 0;
            this.layoutControlItemStammdatenOverride.TextVisible = false;
            // 
            // layoutControlItemWgOverride
            // 
            this.layoutControlItemWgOverride.Control = this.comboWgOverrideMode;
            this.layoutControlItemWgOverride.ControlAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.layoutControlItemWgOverride.FillControlToClientArea = false;
            this.layoutControlItemWgOverride.Location = new System.Drawing.Point(470, 148);
            this.layoutControlItemWgOverride.MaxSize = new System.Drawing.Size(195, 34);
            this.layoutControlItemWgOverride.MinSize = new System.Drawing.Size(195, 34);
            this.layoutControlItemWgOverride.Name = "layoutControlItemWgOverride";
            this.layoutControlItemWgOverride.Size = new System.Drawing.Size(195, 34);
            this.layoutControlItemWgOverride.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.layoutControlItemWgOverride.Text = "Wirtschaftsgüter";
            this.layoutControlItemWgOverride.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItemWgOverride.TextVisible = false;
            // 
            // layoutControlItemBuchungsStatus
            // 
            this.layoutControlItemBuchungsStatus.Control = this.checkEditBuchungsStatusUebernehmen;
            this.layoutControlItemBuchungsStatus.ControlAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.layoutControlItemBuchungsStatus.FillControlToClientArea = false;
            this.layoutControlItemBuchungsStatus.Location = new System.Drawing.Point(0, 182);
            this.layoutControlItemBuchungsStatus.MaxSize = new System.Drawing.Size(310, 28);
            this.layoutControlItemBuchungsStatus.MinSize = new System.Drawing.Size(310, 28);
            this.layoutControlItemBuchungsStatus.Name = "layoutControlItemBuchungsStatus";
            this.layoutControlItemBuchungsStatus.Size = new System.Drawing.Size(310, 28);
            this.layoutControlItemBuchungsStatus.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.layoutControlItemBuchungsStatus.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItemBuchungsStatus.TextVisible = false;
            // 
            // lblWgOverride
            // 
            this.lblWgOverride.AllowHotTrack = false;
            this.lblWgOverride.CustomizationFormText = "Übernahme Wirtschaftsgüter";
            this.lblWgOverride.Location = new System.Drawing.Point(310, 148);
            this.lblWgOverride.MaxSize = new System.Drawing.Size(160, 34);
            this.lblWgOverride.MinSize = new System.Drawing.Size(160, 34);
            this.lblWgOverride.Name = "lblWgOverride";
            this.lblWgOverride.Size = new System.Drawing.Size(160, 34);
            this.lblWgOverride.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.lblWgOverride.Text = "Übernahme Wirtschaftsgüter";
            this.lblWgOverride.TextSize = new System.Drawing.Size(139, 13);
            // 
            // lblStammDatenOverride
            // 
            this.lblStammDatenOverride.AllowHotTrack = false;
            this.lblStammDatenOverride.Location = new System.Drawing.Point(310, 182);
            this.lblStammDatenOverride.MaxSize = new System.Drawing.Size(160, 28);
            this.lblStammDatenOverride.MinSize = new System.Drawing.Size(160, 28);
            this.lblStammDatenOverride.Name = "lblStammDatenOverride";
            this.lblStammDatenOverride.Size = new System.Drawing.Size(160, 28);
            this.lblStammDatenOverride.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.lblStammDatenOverride.Text = "Übernahme Stammdaten";
            this.lblStammDatenOverride.TextSize = new System.Drawing.Size(118, 13);
            // 
            // layoutControlItemSettings
            // 
            this.layoutControlItemSettings.Control = this.btnSettings;
            this.layoutControlItemSettings.ControlAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.layoutControlItemSettings.Location = new System.Drawing.Point(700, 148);
            this.layoutControlItemSettings.MaxSize = new System.Drawing.Size(40, 34);
            this.layoutControlItemSettings.MinSize = new System.Drawing.Size(40, 34);
            this.layoutControlItemSettings.Name = "layoutControlItemSettings";
            this.layoutControlItemSettings.Size = new System.Drawing.Size(40, 34);
            this.layoutControlItemSettings.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.layoutControlItemSettings.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItemSettings.TextVisible = false;
            // 
            // layoutControlItemRefresh
            // 
            this.layoutControlItemRefresh.Control = this.btnRefresh;
            this.layoutControlItemRefresh.Location = new System.Drawing.Point(740, 148);
            this.layoutControlItemRefresh.MaxSize = new System.Drawing.Size(40, 34);
            this.layoutControlItemRefresh.MinSize = new System.Drawing.Size(40, 34);
            this.layoutControlItemRefresh.Name = "layoutControlItemRefresh";
            this.layoutControlItemRefresh.Size = new System.Drawing.Size(40, 34);
            this.layoutControlItemRefresh.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.layoutControlItemRefresh.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItemRefresh.TextVisible = false;
            // 
            // UebernahmeDialog
            // 
            this.AcceptButton = this.btnImport;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(1076, 477);
            this.Controls.Add(this.layoutControl1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Name = "UebernahmeDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Import der Wirtschaftsgüter";
            ((System.ComponentModel.ISupportInitialize)(this.buttonEditImportFile.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).EndInit();
            this.layoutControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.resourceImageCollection16)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditBuchungsStatusUebernehmen.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboStammDatenOverrideMode.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditVortragen.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboWgOverrideMode.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtHinweise.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemVerzeichnis)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemAfAVarianten)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemHinweise)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemCancel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemImport)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItemBottom)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemVorschau)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemWjAbhVortragen)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemStammdatenOverride)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemWgOverride)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemBuchungsStatus)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblWgOverride)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblStammDatenOverride)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemSettings)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemRefresh)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private DevExpress.XtraEditors.ButtonEdit buttonEditImportFile;
        private DevExpress.XtraEditors.SimpleButton btnImport;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
        private DevExpress.XtraEditors.MemoEdit txtHinweise;
        private DevExpress.XtraEditors.CheckEdit checkEditVortragen;
        private DevExpress.XtraEditors.SimpleButton btnRefresh;
        private Common.App.Anl.ImportTool.ProjektdatenImport.PruefProgrammPages pruefProgrammPages;
        private DevExpress.XtraEditors.ComboBoxEdit comboWgOverrideMode;
        private DevExpress.XtraEditors.ComboBoxEdit comboStammDatenOverrideMode;
        private Dorrinex.Resources.ImageCollections.ResourceImageCollection resourceImageCollection16;
        private UebernahmeDefinitionPage uebernahmeDefinitionPage;
        private DevExpress.XtraLayout.LayoutControl layoutControl1;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup1;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItemVerzeichnis;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItemAfAVarianten;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItemHinweise;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItemRefresh;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItemImport;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItemCancel;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItemVorschau;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItemWgOverride;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItemStammdatenOverride;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItemWjAbhVortragen;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem1;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItemBottom;
        private DevExpress.XtraEditors.CheckEdit checkEditBuchungsStatusUebernehmen;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItemBuchungsStatus;
        private DevExpress.XtraLayout.SimpleLabelItem lblWgOverride;
        private DevExpress.XtraLayout.SimpleLabelItem lblStammDatenOverride;
        private DevExpress.XtraEditors.SimpleButton btnSettings;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItemSettings;
    }
}
