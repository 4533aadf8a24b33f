/*
 * Creates and arranges the form's controls and connects their events to the handlers in MainForm.
 * A bar manager owns a main menu, a standalone toolbar docked under the source data grid, and a
 * status bar with the client label and the progress bar. A layout control divides the window, with
 * splitters between the parts: a left column holds the root path box, the refresh button, the
 * source file list and the available field list, and a right column holds the data grid and the
 * field detail panel. BeginInit/SuspendLayout and EndInit/ResumeLayout bracket the settings so
 * that they apply together.
 */
using DevExpress.XtraEditors;
using Common.App.Anl.ImportTool.Model;
using Common.Business.Anl.ImportTool.Configuration;
using Common.Business.Anl.ImportTool;

namespace Common.App.Anl.ImportTool
{
    /// <summary>
    /// Zusammenfassung für MainForm.
    /// </summary>
    partial class MainForm
    {
		/// <summary>
		/// Erforderliche Designervariable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Owns all bar items and repository editors; its Images collection supplies the image
		/// indices of the buttons.
		/// </summary>
		private DevExpress.XtraBars.BarManager barManagerMain;
		private DevExpress.XtraBars.Bar barMain;
		private DevExpress.XtraBars.BarDockControl barDockControlTop;
		private DevExpress.XtraBars.BarDockControl barDockControlBottom;
		private DevExpress.XtraBars.BarDockControl barDockControlLeft;
		private DevExpress.XtraBars.BarDockControl barDockControlRight;
		private Dorrinex.Resources.ImageCollections.ResourceImageCollection resourceImageCollectionDorrinex24;
		private DevExpress.XtraBars.BarLinkContainerItem barLinkContainerItem1;
		private DevExpress.XtraBars.BarButtonItem btnNewConfig;
		private DevExpress.XtraBars.BarButtonItem btnSaveConfig;
		private DevExpress.XtraBars.BarButtonItem btnLoadConfig;
		private DevExpress.XtraBars.BarButtonItem btnSettings;
		/// <summary>
		/// AllowDrop is on so that fields dragged from the available list can be dropped here. Its
		/// view turns off sorting, grouping, filtering and column moving, which keeps row handle 0
		/// equal to table row 0, as MainForm's pinned rows require.
		/// </summary>
		private DevExpress.XtraGrid.GridControl gridSourceData;
		private DevExpress.XtraGrid.Views.Grid.GridView gridViewSourceDataMain;
		private DevExpress.XtraGrid.GridControl gridAvailableDataFields;
		/// <summary>
		/// Grouped by GroupName and sorted by group and then name, with the name column using the
		/// custom sort handler; it is read-only, so double click and drag are the ways to use it.
		/// </summary>
		private DevExpress.XtraGrid.Views.Grid.GridView gridViewAvailableDataFields;
		private DevExpress.XtraGrid.Columns.GridColumn colAvailableDataFieldsGroup;
		/// <summary>
		/// Its Name is what the available list's CustomDrawCell compares against; the lookup
		/// editor's column reuses the same name.
		/// </summary>
		private DevExpress.XtraGrid.Columns.GridColumn colAvailableDataFieldsName;
		private DevExpress.XtraBars.BarButtonItem btnConvert;
		private DevExpress.XtraBars.Bar toolBar;
		private DevExpress.XtraBars.BarButtonItem btnDeleteDataField;
		/// <summary>
		/// Spin editor with an integer mask; its start value of 10 is replaced in Init by the
		/// worker's row amount.
		/// </summary>
		private DevExpress.XtraBars.BarEditItem barEditRowAmount;
		private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repBtnEditRowAmount;
		private DevExpress.XtraBars.BarButtonItem btnImport;
		private DevExpress.XtraBars.Bar barStatusControl;
		private DevExpress.XtraBars.BarEditItem barProgress;
		private DevExpress.XtraEditors.Repository.RepositoryItemProgressBar repositoryItemProgressBar;
		private DevExpress.XtraBars.BarButtonItem btnExportToDta;
		private DevExpress.XtraBars.BarButtonItem btnMassDtaExport;
		private DevExpress.XtraBars.BarButtonItem btnRefreshSourceFile;
		private DevExpress.XtraEditors.ButtonEdit txtBtnEditRootPath;
		private DevExpress.XtraEditors.Repository.RepositoryItemSearchLookUpEdit repositoryItemSearchLookUpEdit1;
		private DevExpress.XtraGrid.Views.Grid.GridView repositoryItemSearchLookUpEdit1View;
		private DevExpress.XtraBars.BarButtonItem btnSuchen;
		private DevExpress.XtraEditors.Repository.RepositoryItemPopupContainerEdit repositoryItemPopupContainerEdit1;
		private DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit repositoryItemLookUpEdit1;
		private DevExpress.XtraEditors.Repository.RepositoryItemPopupContainerEdit repositoryItemPopupContainerSearch;
		private ViewSourceItems viewSourceItems;
		private DevExpress.XtraEditors.SimpleButton btnRefreshSourceItems;
		private Dorrinex.Resources.ImageCollections.ResourceImageCollection resourceImageCollection16;
		private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;
		/// <summary>
		/// Hidden by EnableDisable and shown only by ShowDialog(ref, ref); its click closes the
		/// form with OK.
		/// </summary>
		private DevExpress.XtraBars.BarButtonItem barButtonPfadeNachDorrinexUebernehmen;
		private DevExpress.XtraEditors.Repository.RepositoryItemProgressBar repositoryItemProgressBarMandant;
		private DevExpress.XtraBars.BarStaticItem barStaticItemMandantProgress;
		private DevExpress.XtraBars.BarButtonItem barButtonSpeichernUnter;
		private DevExpress.XtraLayout.LayoutControl layoutControlData;
		private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroupData;
		private DevExpress.XtraLayout.LayoutControlItem layoutItemDataPath;
		private DevExpress.XtraLayout.LayoutControlItem layoutItemSourceFiles;
		private DevExpress.XtraLayout.LayoutControlItem layoutItemSourceItemsRefresh;
		private DevExpress.XtraLayout.LayoutControlItem layoutItemDataFieldList;
		private DataFieldSettings dataFieldSettings;
		private DevExpress.XtraLayout.LayoutControl layoutControl1;
		private DevExpress.XtraLayout.LayoutControlGroup Root;
		private DevExpress.XtraLayout.LayoutControlItem layoutControlItem1;
		private DevExpress.XtraLayout.LayoutControlItem layoutItemDataField;
		private DevExpress.XtraLayout.LayoutControlItem layoutItemDataSource;
		/// <summary>
		/// Host of the standalone toolbar, placed below the data grid inside layoutControl1.
		/// </summary>
		private DevExpress.XtraBars.StandaloneBarDockControl standaloneBarDockToolBar;
		private DevExpress.XtraLayout.LayoutControlItem layoutControlItem7;
		private DevExpress.XtraLayout.SplitterItem splitterItem1;
		private DevExpress.XtraLayout.SplitterItem splitterItem2;
		private DevExpress.XtraBars.BarButtonItem btnMoveDataFieldsToRight;
		private DevExpress.XtraBars.BarButtonItem btnMoveDataFieldsToLeft;
		/// <summary>
		/// Uses the toggle switch editor and starts off; Init sets it from the user settings.
		/// </summary>
		private DevExpress.XtraBars.BarEditItem barEditItemExpertenModus;
		private DevExpress.XtraEditors.Repository.RepositoryItemToggleSwitch toggleSwitchExpertenModus;
		private DevExpress.XtraBars.BarToggleSwitchItem barToggleSwitchItem1;
		private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit1;
		private DevExpress.XtraLayout.SplitterItem splitterItem3;
		private DevExpress.XtraBars.BarButtonItem btnShowDataGrid;

		#region Windows Form-Designer generierter Code

		/// <summary>
		/// Verwendete Ressourcen bereinigen.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Disposing the container releases everything created with it, including the bar
			// manager.
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung. 
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.barManagerMain = new DevExpress.XtraBars.BarManager(this.components);
			this.barMain = new DevExpress.XtraBars.Bar();
			this.barLinkContainerItem1 = new DevExpress.XtraBars.BarLinkContainerItem();
			this.btnNewConfig = new DevExpress.XtraBars.BarButtonItem();
			this.btnSaveConfig = new DevExpress.XtraBars.BarButtonItem();
			this.btnLoadConfig = new DevExpress.XtraBars.BarButtonItem();
			this.btnSettings = new DevExpress.XtraBars.BarButtonItem();
			this.barEditItemExpertenModus = new DevExpress.XtraBars.BarEditItem();
			this.toggleSwitchExpertenModus = new DevExpress.XtraEditors.Repository.RepositoryItemToggleSwitch();
			this.btnConvert = new DevExpress.XtraBars.BarButtonItem();
			this.btnImport = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonPfadeNachDorrinexUebernehmen = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonSpeichernUnter = new DevExpress.XtraBars.BarButtonItem();
			this.btnExportToDta = new DevExpress.XtraBars.BarButtonItem();
			this.btnMassDtaExport = new DevExpress.XtraBars.BarButtonItem();
			this.toolBar = new DevExpress.XtraBars.Bar();
			this.btnDeleteDataField = new DevExpress.XtraBars.BarButtonItem();
			this.btnRefreshSourceFile = new DevExpress.XtraBars.BarButtonItem();
			this.btnSuchen = new DevExpress.XtraBars.BarButtonItem();
			this.barEditRowAmount = new DevExpress.XtraBars.BarEditItem();
			this.repBtnEditRowAmount = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
			this.btnMoveDataFieldsToLeft = new DevExpress.XtraBars.BarButtonItem();
			this.btnMoveDataFieldsToRight = new DevExpress.XtraBars.BarButtonItem();
			this.btnShowDataGrid = new DevExpress.XtraBars.BarButtonItem();
			this.standaloneBarDockToolBar = new DevExpress.XtraBars.StandaloneBarDockControl();
			this.barStatusControl = new DevExpress.XtraBars.Bar();
			this.barStaticItemMandantProgress = new DevExpress.XtraBars.BarStaticItem();
			this.barProgress = new DevExpress.XtraBars.BarEditItem();
			this.repositoryItemProgressBar = new DevExpress.XtraEditors.Repository.RepositoryItemProgressBar();
			this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
			this.resourceImageCollectionDorrinex24 = new Dorrinex.Resources.ImageCollections.ResourceImageCollection();
			this.barToggleSwitchItem1 = new DevExpress.XtraBars.BarToggleSwitchItem();
			this.repositoryItemSearchLookUpEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemSearchLookUpEdit();
			this.repositoryItemSearchLookUpEdit1View = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.repositoryItemPopupContainerEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemPopupContainerEdit();
			this.repositoryItemLookUpEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit();
			this.repositoryItemPopupContainerSearch = new DevExpress.XtraEditors.Repository.RepositoryItemPopupContainerEdit();
			this.repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
			this.repositoryItemProgressBarMandant = new DevExpress.XtraEditors.Repository.RepositoryItemProgressBar();
			this.repositoryItemCheckEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
			this.btnRefreshSourceItems = new DevExpress.XtraEditors.SimpleButton();
			this.resourceImageCollection16 = new Dorrinex.Resources.ImageCollections.ResourceImageCollection();
			this.layoutControlData = new DevExpress.XtraLayout.LayoutControl();
			this.layoutControl1 = new DevExpress.XtraLayout.LayoutControl();
			this.gridSourceData = new DevExpress.XtraGrid.GridControl();
			this.gridViewSourceDataMain = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.Root = new DevExpress.XtraLayout.LayoutControlGroup();
			this.layoutControlItem1 = new DevExpress.XtraLayout.LayoutControlItem();
			this.layoutControlItem7 = new DevExpress.XtraLayout.LayoutControlItem();
			this.dataFieldSettings = new DataFieldSettings();
			this.gridAvailableDataFields = new DevExpress.XtraGrid.GridControl();
			this.gridViewAvailableDataFields = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.colAvailableDataFieldsGroup = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colAvailableDataFieldsName = new DevExpress.XtraGrid.Columns.GridColumn();
			this.viewSourceItems = new ViewSourceItems();
			this.txtBtnEditRootPath = new DevExpress.XtraEditors.ButtonEdit();
			this.layoutControlGroupData = new DevExpress.XtraLayout.LayoutControlGroup();
			this.layoutItemDataPath = new DevExpress.XtraLayout.LayoutControlItem();
			this.layoutItemSourceFiles = new DevExpress.XtraLayout.LayoutControlItem();
			this.layoutItemSourceItemsRefresh = new DevExpress.XtraLayout.LayoutControlItem();
			this.layoutItemDataFieldList = new DevExpress.XtraLayout.LayoutControlItem();
			this.layoutItemDataField = new DevExpress.XtraLayout.LayoutControlItem();
			this.layoutItemDataSource = new DevExpress.XtraLayout.LayoutControlItem();
			this.splitterItem2 = new DevExpress.XtraLayout.SplitterItem();
			this.splitterItem1 = new DevExpress.XtraLayout.SplitterItem();
			this.splitterItem3 = new DevExpress.XtraLayout.SplitterItem();
			((System.ComponentModel.ISupportInitialize)(this.barManagerMain)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.toggleSwitchExpertenModus)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repBtnEditRowAmount)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemProgressBar)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.resourceImageCollectionDorrinex24)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemSearchLookUpEdit1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemSearchLookUpEdit1View)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemPopupContainerEdit1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemLookUpEdit1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemPopupContainerSearch)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemProgressBarMandant)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.resourceImageCollection16)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.layoutControlData)).BeginInit();
			this.layoutControlData.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).BeginInit();
			this.layoutControl1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.gridSourceData)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridViewSourceDataMain)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.Root)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.layoutControlItem1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.layoutControlItem7)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridAvailableDataFields)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridViewAvailableDataFields)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtBtnEditRootPath.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.layoutControlGroupData)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.layoutItemDataPath)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.layoutItemSourceFiles)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.layoutItemSourceItemsRefresh)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.layoutItemDataFieldList)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.layoutItemDataField)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.layoutItemDataSource)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.splitterItem2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.splitterItem1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.splitterItem3)).BeginInit();
			this.SuspendLayout();
			// 
			// barManagerMain
			// 
			this.barManagerMain.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.barMain,
            this.toolBar,
            this.barStatusControl});
			this.barManagerMain.DockControls.Add(this.barDockControlTop);
			this.barManagerMain.DockControls.Add(this.barDockControlBottom);
			this.barManagerMain.DockControls.Add(this.barDockControlLeft);
			this.barManagerMain.DockControls.Add(this.barDockControlRight);
			this.barManagerMain.DockControls.Add(this.standaloneBarDockToolBar);
			this.barManagerMain.Form = this;
			this.barManagerMain.Images = this.resourceImageCollectionDorrinex24;
			this.barManagerMain.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.barLinkContainerItem1,
            this.btnNewConfig,
            this.btnSaveConfig,
            this.btnLoadConfig,
            this.btnSettings,
            this.btnConvert,
            this.btnDeleteDataField,
            this.barEditRowAmount,
            this.btnImport,
            this.barProgress,
            this.btnExportToDta,
            this.btnMassDtaExport,
            this.btnRefreshSourceFile,
            this.btnSuchen,
            this.barButtonPfadeNachDorrinexUebernehmen,
            this.barStaticItemMandantProgress,
            this.barButtonSpeichernUnter,
            this.btnMoveDataFieldsToRight,
            this.btnMoveDataFieldsToLeft,
            this.barToggleSwitchItem1,
            this.barEditItemExpertenModus,
            this.btnShowDataGrid});
			this.barManagerMain.MainMenu = this.barMain;
			this.barManagerMain.MaxItemId = 37;
			this.barManagerMain.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repBtnEditRowAmount,
            this.repositoryItemProgressBar,
            this.repositoryItemSearchLookUpEdit1,
            this.repositoryItemPopupContainerEdit1,
            this.repositoryItemLookUpEdit1,
            this.repositoryItemPopupContainerSearch,
            this.repositoryItemTextEdit1,
            this.repositoryItemProgressBarMandant,
            this.repositoryItemCheckEdit1,
            this.toggleSwitchExpertenModus});
			this.barManagerMain.StatusBar = this.barStatusControl;
			// 
			// barMain
			// 
			this.barMain.BarName = "Main menu";
			this.barMain.DockCol = 0;
			this.barMain.DockRow = 0;
			this.barMain.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
			this.barMain.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barLinkContainerItem1),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnNewConfig, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnSaveConfig),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonSpeichernUnter),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnLoadConfig),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnSettings, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnConvert, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnImport, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnExportToDta, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnMassDtaExport),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonPfadeNachDorrinexUebernehmen, true)});
			this.barMain.OptionsBar.AllowQuickCustomization = false;
			this.barMain.OptionsBar.DisableCustomization = true;
			this.barMain.OptionsBar.DrawDragBorder = false;
			this.barMain.OptionsBar.MultiLine = true;
			this.barMain.OptionsBar.UseWholeRow = true;
			this.barMain.Text = "Main menu";
			// 
			// barLinkContainerItem1
			// 
			this.barLinkContainerItem1.Caption = "Konfiguration";
			this.barLinkContainerItem1.Id = 0;
			this.barLinkContainerItem1.ImageOptions.ImageIndex = 54;
			this.barLinkContainerItem1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.btnNewConfig),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnSaveConfig),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnLoadConfig),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnSettings, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.barEditItemExpertenModus),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnConvert, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnImport, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonPfadeNachDorrinexUebernehmen, true)});
			this.barLinkContainerItem1.Name = "barLinkContainerItem1";
			this.barLinkContainerItem1.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionInMenu;
			// 
			// btnNewConfig
			// 
			this.btnNewConfig.Caption = "Neue Konfiguration";
			this.btnNewConfig.Id = 1;
			this.btnNewConfig.ImageOptions.ImageIndex = 53;
			this.btnNewConfig.Name = "btnNewConfig";
			this.btnNewConfig.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnNewConfig_ItemClick);
			// 
			// btnSaveConfig
			// 
			this.btnSaveConfig.Caption = "Konfiguration speichern";
			this.btnSaveConfig.Id = 2;
			this.btnSaveConfig.ImageOptions.ImageIndex = 24;
			this.btnSaveConfig.Name = "btnSaveConfig";
			this.btnSaveConfig.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnSaveConfig_ItemClick);
			// 
			// btnLoadConfig
			// 
			this.btnLoadConfig.Caption = "Konfiguration laden";
			this.btnLoadConfig.Id = 3;
			this.btnLoadConfig.ImageOptions.ImageIndex = 523;
			this.btnLoadConfig.Name = "btnLoadConfig";
			this.btnLoadConfig.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnLoadConfig_ItemClick);
			// 
			// btnSettings
			// 
			this.btnSettings.Caption = "Einstellungen";
			this.btnSettings.Id = 4;
			this.btnSettings.ImageOptions.ImageIndex = 84;
			this.btnSettings.Name = "btnSettings";
			this.btnSettings.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnSettings_ItemClick);
			// 
			// barEditItemExpertenModus
			// 
			this.barEditItemExpertenModus.Caption = "Expertenmodus";
			this.barEditItemExpertenModus.Edit = this.toggleSwitchExpertenModus;
			this.barEditItemExpertenModus.EditValue = false;
			this.barEditItemExpertenModus.Id = 34;
			this.barEditItemExpertenModus.ImageOptions.ImageIndex = 110;
			this.barEditItemExpertenModus.ItemClickFireMode = DevExpress.XtraBars.BarItemEventFireMode.Immediate;
			this.barEditItemExpertenModus.Name = "barEditItemExpertenModus";
			this.barEditItemExpertenModus.EditValueChanged += new System.EventHandler(this.barEditItemExpertenModus_EditValueChanged);
			// 
			// toggleSwitchExpertenModus
			// 
			this.toggleSwitchExpertenModus.AutoHeight = false;
			this.toggleSwitchExpertenModus.Name = "toggleSwitchExpertenModus";
			this.toggleSwitchExpertenModus.OffText = "Off";
			this.toggleSwitchExpertenModus.OnText = "On";
			// 
			// btnConvert
			// 
			this.btnConvert.Caption = "Konvertierung starten";
			this.btnConvert.Id = 5;
			this.btnConvert.ImageOptions.ImageIndex = 373;
			this.btnConvert.Name = "btnConvert";
			this.btnConvert.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnDoImport_ItemClick);
			// 
			// btnImport
			// 
			this.btnImport.Caption = "Import";
			this.btnImport.Id = 10;
			this.btnImport.ImageOptions.ImageIndex = 120;
			this.btnImport.Name = "btnImport";
			this.btnImport.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnImport_ItemClick);
			// 
			// barButtonPfadeNachDorrinexUebernehmen
			// 
			this.barButtonPfadeNachDorrinexUebernehmen.Caption = "Beenden && Übernehmen";
			this.barButtonPfadeNachDorrinexUebernehmen.Id = 24;
			this.barButtonPfadeNachDorrinexUebernehmen.Name = "barButtonPfadeNachDorrinexUebernehmen";
			this.barButtonPfadeNachDorrinexUebernehmen.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonPfadeNachDorrinexUebernehmen_ItemClick);
			// 
			// barButtonSpeichernUnter
			// 
			this.barButtonSpeichernUnter.Caption = "Speichern unter...";
			this.barButtonSpeichernUnter.Id = 27;
			this.barButtonSpeichernUnter.ImageOptions.ImageIndex = 520;
			this.barButtonSpeichernUnter.Name = "barButtonSpeichernUnter";
			this.barButtonSpeichernUnter.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonSpeichernUnter_ItemClick);
			// 
			// btnExportToDta
			// 
			this.btnExportToDta.Caption = "Dta-Export";
			this.btnExportToDta.Id = 12;
			this.btnExportToDta.Name = "btnExportToDta";
			this.btnExportToDta.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnExportToDta_ItemClick);
			// 
			// btnMassDtaExport
			// 
			this.btnMassDtaExport.Caption = "Massenkonvertierung";
			this.btnMassDtaExport.Id = 13;
			this.btnMassDtaExport.Name = "btnMassDtaExport";
			this.btnMassDtaExport.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnMassDtaExport_ItemClick);
			// 
			// toolBar
			// 
			this.toolBar.BarName = "Custom 3";
			this.toolBar.DockCol = 0;
			this.toolBar.DockRow = 0;
			this.toolBar.DockStyle = DevExpress.XtraBars.BarDockStyle.Standalone;
			this.toolBar.FloatLocation = new System.Drawing.Point(209, 375);
			this.toolBar.FloatSize = new System.Drawing.Size(310, 39);
			this.toolBar.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.btnDeleteDataField),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnRefreshSourceFile, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnSuchen, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.barEditRowAmount, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnMoveDataFieldsToLeft, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnMoveDataFieldsToRight),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnShowDataGrid)});
			this.toolBar.OptionsBar.AllowQuickCustomization = false;
			this.toolBar.OptionsBar.DrawDragBorder = false;
			this.toolBar.OptionsBar.UseWholeRow = true;
			this.toolBar.StandaloneBarDockControl = this.standaloneBarDockToolBar;
			this.toolBar.Text = "Custom 3";
			// 
			// btnDeleteDataField
			// 
			this.btnDeleteDataField.Caption = "Datenfeld löschen";
			this.btnDeleteDataField.Id = 7;
			this.btnDeleteDataField.ImageOptions.ImageIndex = 59;
			this.btnDeleteDataField.Name = "btnDeleteDataField";
			this.btnDeleteDataField.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnDeleteDataField_ItemClick);
			// 
			// btnRefreshSourceFile
			// 
			this.btnRefreshSourceFile.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
			this.btnRefreshSourceFile.Caption = "Datei Aktualisieren";
			this.btnRefreshSourceFile.Id = 14;
			this.btnRefreshSourceFile.ImageOptions.ImageIndex = 37;
			this.btnRefreshSourceFile.Name = "btnRefreshSourceFile";
			this.btnRefreshSourceFile.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnRefreshSourceFile_ItemClick);
			// 
			// btnSuchen
			// 
			this.btnSuchen.Caption = "Suchen";
			this.btnSuchen.Id = 20;
			this.btnSuchen.ImageOptions.ImageIndex = 20;
			this.btnSuchen.Name = "btnSuchen";
			this.btnSuchen.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnSuchen_ItemClick);
			// 
			// barEditRowAmount
			// 
			this.barEditRowAmount.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
			this.barEditRowAmount.Caption = "Anzahl Datensätze";
			this.barEditRowAmount.Edit = this.repBtnEditRowAmount;
			this.barEditRowAmount.EditHeight = 10;
			this.barEditRowAmount.EditValue = ((long)(10));
			this.barEditRowAmount.Id = 8;
			this.barEditRowAmount.Name = "barEditRowAmount";
			this.barEditRowAmount.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
			this.barEditRowAmount.VisibleWhenVertical = true;
			this.barEditRowAmount.EditValueChanged += new System.EventHandler(this.barEditRowAmount_EditValueChanged);
			// 
			// repBtnEditRowAmount
			// 
			this.repBtnEditRowAmount.AutoHeight = false;
			this.repBtnEditRowAmount.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
			this.repBtnEditRowAmount.Mask.EditMask = "d";
			this.repBtnEditRowAmount.Name = "repBtnEditRowAmount";
			// 
			// btnMoveDataFieldsToLeft
			// 
			this.btnMoveDataFieldsToLeft.Caption = "Ab hier nach links verschieben";
			this.btnMoveDataFieldsToLeft.Id = 29;
			this.btnMoveDataFieldsToLeft.ImageOptions.ImageIndex = 544;
			this.btnMoveDataFieldsToLeft.Name = "btnMoveDataFieldsToLeft";
			this.btnMoveDataFieldsToLeft.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnMoveDataFieldsToLeft_ItemClick);
			// 
			// btnMoveDataFieldsToRight
			// 
			this.btnMoveDataFieldsToRight.Caption = "Ab hier nach rechts verschieben";
			this.btnMoveDataFieldsToRight.Id = 28;
			this.btnMoveDataFieldsToRight.ImageOptions.ImageIndex = 545;
			this.btnMoveDataFieldsToRight.Name = "btnMoveDataFieldsToRight";
			this.btnMoveDataFieldsToRight.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnMoveDataFieldsToRight_ItemClick);
			// 
			// btnShowDataGrid
			// 
			this.btnShowDataGrid.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
			this.btnShowDataGrid.Caption = "Alle Daten anzeigen";
			this.btnShowDataGrid.Id = 36;
			this.btnShowDataGrid.ImageOptions.ImageIndex = 73;
			this.btnShowDataGrid.Name = "btnShowDataGrid";
			this.btnShowDataGrid.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnShowDataGrid_ItemClick);
			// 
			// standaloneBarDockToolBar
			// 
			this.standaloneBarDockToolBar.CausesValidation = false;
			this.standaloneBarDockToolBar.Location = new System.Drawing.Point(2, 199);
			this.standaloneBarDockToolBar.Manager = this.barManagerMain;
			this.standaloneBarDockToolBar.Name = "standaloneBarDockToolBar";
			this.standaloneBarDockToolBar.Size = new System.Drawing.Size(1022, 39);
			this.standaloneBarDockToolBar.Text = "standaloneBarDockControl1";
			// 
			// barStatusControl
			// 
			this.barStatusControl.BarName = "Custom 4";
			this.barStatusControl.CanDockStyle = DevExpress.XtraBars.BarCanDockStyle.Bottom;
			this.barStatusControl.DockCol = 0;
			this.barStatusControl.DockRow = 0;
			this.barStatusControl.DockStyle = DevExpress.XtraBars.BarDockStyle.Bottom;
			this.barStatusControl.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barStaticItemMandantProgress),
            new DevExpress.XtraBars.LinkPersistInfo(this.barProgress)});
			this.barStatusControl.OptionsBar.AllowQuickCustomization = false;
			this.barStatusControl.OptionsBar.DrawDragBorder = false;
			this.barStatusControl.OptionsBar.UseWholeRow = true;
			this.barStatusControl.Text = "Custom 4";
			// 
			// barStaticItemMandantProgress
			// 
			this.barStaticItemMandantProgress.Caption = "MandantProgress";
			this.barStaticItemMandantProgress.Id = 26;
			this.barStaticItemMandantProgress.Name = "barStaticItemMandantProgress";
			this.barStaticItemMandantProgress.Visibility = DevExpress.XtraBars.BarItemVisibility.OnlyInCustomizing;
			// 
			// barProgress
			// 
			this.barProgress.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
			this.barProgress.Edit = this.repositoryItemProgressBar;
			this.barProgress.EditWidth = 228;
			this.barProgress.Id = 11;
			this.barProgress.Name = "barProgress";
			this.barProgress.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.Caption;
			this.barProgress.Visibility = DevExpress.XtraBars.BarItemVisibility.OnlyInCustomizing;
			// 
			// repositoryItemProgressBar
			// 
			this.repositoryItemProgressBar.Name = "repositoryItemProgressBar";
			// 
			// barDockControlTop
			// 
			this.barDockControlTop.CausesValidation = false;
			this.barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
			this.barDockControlTop.Location = new System.Drawing.Point(0, 0);
			this.barDockControlTop.Manager = this.barManagerMain;
			this.barDockControlTop.Size = new System.Drawing.Size(1315, 32);
			// 
			// barDockControlBottom
			// 
			this.barDockControlBottom.CausesValidation = false;
			this.barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.barDockControlBottom.Location = new System.Drawing.Point(0, 558);
			this.barDockControlBottom.Manager = this.barManagerMain;
			this.barDockControlBottom.Size = new System.Drawing.Size(1315, 25);
			// 
			// barDockControlLeft
			// 
			this.barDockControlLeft.CausesValidation = false;
			this.barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
			this.barDockControlLeft.Location = new System.Drawing.Point(0, 32);
			this.barDockControlLeft.Manager = this.barManagerMain;
			this.barDockControlLeft.Size = new System.Drawing.Size(0, 526);
			// 
			// barDockControlRight
			// 
			this.barDockControlRight.CausesValidation = false;
			this.barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
			this.barDockControlRight.Location = new System.Drawing.Point(1315, 32);
			this.barDockControlRight.Manager = this.barManagerMain;
			this.barDockControlRight.Size = new System.Drawing.Size(0, 526);
			// 
			// resourceImageCollectionDorrinex24
			// 
			this.resourceImageCollectionDorrinex24.ImageSize = new System.Drawing.Size(24, 24);
			this.resourceImageCollectionDorrinex24.ImageStream = null;
			this.resourceImageCollectionDorrinex24.IsDpiAware = DevExpress.Utils.DefaultBoolean.True;
			this.resourceImageCollectionDorrinex24.ListKey = "Images24";
			// 
			// barToggleSwitchItem1
			// 
			this.barToggleSwitchItem1.Caption = "Expertenmodus";
			this.barToggleSwitchItem1.Id = 32;
			this.barToggleSwitchItem1.Name = "barToggleSwitchItem1";
			// 
			// repositoryItemSearchLookUpEdit1
			// 
			this.repositoryItemSearchLookUpEdit1.AutoHeight = false;
			this.repositoryItemSearchLookUpEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.repositoryItemSearchLookUpEdit1.Name = "repositoryItemSearchLookUpEdit1";
			this.repositoryItemSearchLookUpEdit1.PopupView = this.repositoryItemSearchLookUpEdit1View;
			// 
			// repositoryItemSearchLookUpEdit1View
			// 
			this.repositoryItemSearchLookUpEdit1View.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.RowFocus;
			this.repositoryItemSearchLookUpEdit1View.Name = "repositoryItemSearchLookUpEdit1View";
			this.repositoryItemSearchLookUpEdit1View.OptionsSelection.EnableAppearanceFocusedCell = false;
			this.repositoryItemSearchLookUpEdit1View.OptionsView.ShowGroupPanel = false;
			// 
			// repositoryItemPopupContainerEdit1
			// 
			this.repositoryItemPopupContainerEdit1.AutoHeight = false;
			this.repositoryItemPopupContainerEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.repositoryItemPopupContainerEdit1.Name = "repositoryItemPopupContainerEdit1";
			// 
			// repositoryItemLookUpEdit1
			// 
			this.repositoryItemLookUpEdit1.AutoHeight = false;
			this.repositoryItemLookUpEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.repositoryItemLookUpEdit1.Name = "repositoryItemLookUpEdit1";
			// 
			// repositoryItemPopupContainerSearch
			// 
			this.repositoryItemPopupContainerSearch.AutoHeight = false;
			this.repositoryItemPopupContainerSearch.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.repositoryItemPopupContainerSearch.Name = "repositoryItemPopupContainerSearch";
			this.repositoryItemPopupContainerSearch.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
			// 
			// repositoryItemTextEdit1
			// 
			this.repositoryItemTextEdit1.AutoHeight = false;
			this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
			this.repositoryItemTextEdit1.ReadOnly = true;
			// 
			// repositoryItemProgressBarMandant
			// 
			this.repositoryItemProgressBarMandant.Name = "repositoryItemProgressBarMandant";
			// 
			// repositoryItemCheckEdit1
			// 
			this.repositoryItemCheckEdit1.AutoHeight = false;
			this.repositoryItemCheckEdit1.Name = "repositoryItemCheckEdit1";
			// 
			// btnRefreshSourceItems
			// 
			this.btnRefreshSourceItems.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnRefreshSourceItems.ImageOptions.ImageIndex = 23;
			this.btnRefreshSourceItems.ImageOptions.ImageList = this.resourceImageCollection16;
			this.btnRefreshSourceItems.Location = new System.Drawing.Point(246, 10);
			this.btnRefreshSourceItems.Name = "btnRefreshSourceItems";
			this.btnRefreshSourceItems.Size = new System.Drawing.Size(28, 22);
			this.btnRefreshSourceItems.StyleController = this.layoutControlData;
			this.btnRefreshSourceItems.TabIndex = 5;
			this.btnRefreshSourceItems.Click += new System.EventHandler(this.btnRefreshSourceItems_Click);
			// 
			// resourceImageCollection16
			// 
			this.resourceImageCollection16.ImageSize = new System.Drawing.Size(16, 16);
			this.resourceImageCollection16.ImageStream = null;
			this.resourceImageCollection16.IsDpiAware = DevExpress.Utils.DefaultBoolean.True;
			this.resourceImageCollection16.ListKey = "Images16";
			// 
			// layoutControlData
			// 
			this.layoutControlData.Controls.Add(this.layoutControl1);
			this.layoutControlData.Controls.Add(this.dataFieldSettings);
			this.layoutControlData.Controls.Add(this.gridAvailableDataFields);
			this.layoutControlData.Controls.Add(this.btnRefreshSourceItems);
			this.layoutControlData.Controls.Add(this.viewSourceItems);
			this.layoutControlData.Controls.Add(this.txtBtnEditRootPath);
			this.layoutControlData.Dock = System.Windows.Forms.DockStyle.Fill;
			this.layoutControlData.Location = new System.Drawing.Point(0, 32);
			this.layoutControlData.Name = "layoutControlData";
			this.layoutControlData.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize = new System.Drawing.Rectangle(912, 681, 450, 400);
			this.layoutControlData.Root = this.layoutControlGroupData;
			this.layoutControlData.Size = new System.Drawing.Size(1315, 526);
			this.layoutControlData.TabIndex = 1;
			this.layoutControlData.Text = "layoutControl1";
			// 
			// layoutControl1
			// 
			this.layoutControl1.Controls.Add(this.standaloneBarDockToolBar);
			this.layoutControl1.Controls.Add(this.gridSourceData);
			this.layoutControl1.Location = new System.Drawing.Point(279, 10);
			this.layoutControl1.Name = "layoutControl1";
			this.layoutControl1.Root = this.Root;
			this.layoutControl1.Size = new System.Drawing.Size(1026, 240);
			this.layoutControl1.TabIndex = 8;
			this.layoutControl1.Text = "layoutControl1";
			// 
			// gridSourceData
			// 
			this.gridSourceData.AllowDrop = true;
			this.gridSourceData.Location = new System.Drawing.Point(2, 2);
			this.gridSourceData.MainView = this.gridViewSourceDataMain;
			this.gridSourceData.MenuManager = this.barManagerMain;
			this.gridSourceData.Name = "gridSourceData";
			this.gridSourceData.Size = new System.Drawing.Size(1022, 193);
			this.gridSourceData.TabIndex = 0;
			this.gridSourceData.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewSourceDataMain});
			this.gridSourceData.DragDrop += new System.Windows.Forms.DragEventHandler(this.gridSourceData_DragDrop);
			this.gridSourceData.DragOver += new System.Windows.Forms.DragEventHandler(this.gridSourceData_DragOver);
			// 
			// gridViewSourceDataMain
			// 
			this.gridViewSourceDataMain.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
			this.gridViewSourceDataMain.GridControl = this.gridSourceData;
			this.gridViewSourceDataMain.Name = "gridViewSourceDataMain";
			this.gridViewSourceDataMain.OptionsCustomization.AllowColumnMoving = false;
			this.gridViewSourceDataMain.OptionsCustomization.AllowFilter = false;
			this.gridViewSourceDataMain.OptionsCustomization.AllowGroup = false;
			this.gridViewSourceDataMain.OptionsCustomization.AllowQuickHideColumns = false;
			this.gridViewSourceDataMain.OptionsCustomization.AllowSort = false;
			this.gridViewSourceDataMain.OptionsMenu.EnableColumnMenu = false;
			this.gridViewSourceDataMain.OptionsSelection.EnableAppearanceFocusedRow = false;
			this.gridViewSourceDataMain.OptionsSelection.MultiSelectMode = DevExpress.XtraGrid.Views.Grid.GridMultiSelectMode.CellSelect;
			this.gridViewSourceDataMain.OptionsView.ColumnAutoWidth = false;
			this.gridViewSourceDataMain.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
			this.gridViewSourceDataMain.OptionsView.ShowGroupPanel = false;
			this.gridViewSourceDataMain.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.gridViewSourceDataMain_CustomDrawCell);
			this.gridViewSourceDataMain.CustomRowCellEdit += new DevExpress.XtraGrid.Views.Grid.CustomRowCellEditEventHandler(this.gridViewSourceDataMain_CustomRowCellEdit);
			this.gridViewSourceDataMain.TopRowChanged += new System.EventHandler(this.gridViewSourceDataMain_TopRowChanged);
			this.gridViewSourceDataMain.ShowingEditor += new System.ComponentModel.CancelEventHandler(this.gridViewSourceDataMain_ShowingEditor);
			this.gridViewSourceDataMain.ShownEditor += new System.EventHandler(this.gridViewSourceDataMain_ShownEditor);
			this.gridViewSourceDataMain.FocusedColumnChanged += new DevExpress.XtraGrid.Views.Base.FocusedColumnChangedEventHandler(this.gridViewSourceDataMain_FocusedColumnChanged);
			// 
			// Root
			// 
			this.Root.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
			this.Root.GroupBordersVisible = false;
			this.Root.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlItem1,
            this.layoutControlItem7});
			this.Root.Name = "Root";
			this.Root.Padding = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
			this.Root.Size = new System.Drawing.Size(1026, 240);
			this.Root.TextVisible = false;
			// 
			// layoutControlItem1
			// 
			this.layoutControlItem1.Control = this.gridSourceData;
			this.layoutControlItem1.Location = new System.Drawing.Point(0, 0);
			this.layoutControlItem1.Name = "layoutControlItem1";
			this.layoutControlItem1.Size = new System.Drawing.Size(1026, 197);
			this.layoutControlItem1.TextSize = new System.Drawing.Size(0, 0);
			this.layoutControlItem1.TextVisible = false;
			// 
			// layoutControlItem7
			// 
			this.layoutControlItem7.Control = this.standaloneBarDockToolBar;
			this.layoutControlItem7.Location = new System.Drawing.Point(0, 197);
			this.layoutControlItem7.Name = "layoutControlItem7";
			this.layoutControlItem7.Size = new System.Drawing.Size(1026, 43);
			this.layoutControlItem7.TextSize = new System.Drawing.Size(0, 0);
			this.layoutControlItem7.TextVisible = false;
			// 
			// dataFieldSettings
			// 
			this.dataFieldSettings.AutoScroll = true;
			this.dataFieldSettings.Location = new System.Drawing.Point(279, 255);
			this.dataFieldSettings.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.dataFieldSettings.MinimumSize = new System.Drawing.Size(0, 260);
			this.dataFieldSettings.Name = "dataFieldSettings";
			this.dataFieldSettings.Size = new System.Drawing.Size(1026, 261);
			this.dataFieldSettings.TabIndex = 6;
			// 
			// gridAvailableDataFields
			// 
			this.gridAvailableDataFields.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.gridAvailableDataFields.Location = new System.Drawing.Point(10, 290);
			this.gridAvailableDataFields.MainView = this.gridViewAvailableDataFields;
			this.gridAvailableDataFields.MenuManager = this.barManagerMain;
			this.gridAvailableDataFields.Name = "gridAvailableDataFields";
			this.gridAvailableDataFields.Size = new System.Drawing.Size(264, 226);
			this.gridAvailableDataFields.TabIndex = 0;
			this.gridAvailableDataFields.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewAvailableDataFields});
			// 
			// gridViewAvailableDataFields
			// 
			this.gridViewAvailableDataFields.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colAvailableDataFieldsGroup,
            this.colAvailableDataFieldsName});
			this.gridViewAvailableDataFields.GridControl = this.gridAvailableDataFields;
			this.gridViewAvailableDataFields.GroupCount = 1;
			this.gridViewAvailableDataFields.Name = "gridViewAvailableDataFields";
			this.gridViewAvailableDataFields.OptionsBehavior.Editable = false;
			this.gridViewAvailableDataFields.OptionsCustomization.AllowColumnMoving = false;
			this.gridViewAvailableDataFields.OptionsCustomization.AllowColumnResizing = false;
			this.gridViewAvailableDataFields.OptionsCustomization.AllowFilter = false;
			this.gridViewAvailableDataFields.OptionsCustomization.AllowGroup = false;
			this.gridViewAvailableDataFields.OptionsCustomization.AllowQuickHideColumns = false;
			this.gridViewAvailableDataFields.OptionsMenu.EnableColumnMenu = false;
			this.gridViewAvailableDataFields.OptionsView.ShowAutoFilterRow = true;
			this.gridViewAvailableDataFields.OptionsView.ShowDetailButtons = false;
			this.gridViewAvailableDataFields.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
			this.gridViewAvailableDataFields.OptionsView.ShowGroupPanel = false;
			this.gridViewAvailableDataFields.SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] {
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.colAvailableDataFieldsGroup, DevExpress.Data.ColumnSortOrder.Ascending),
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.colAvailableDataFieldsName, DevExpress.Data.ColumnSortOrder.Ascending)});
			this.gridViewAvailableDataFields.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.gridViewAvailableDataFields_CustomDrawCell);
			this.gridViewAvailableDataFields.CustomColumnSort += new DevExpress.XtraGrid.Views.Base.CustomColumnSortEventHandler(this.gridViewAvailableDataFields_CustomColumnSort);
			this.gridViewAvailableDataFields.MouseDown += new System.Windows.Forms.MouseEventHandler(this.gridViewAvailableDataFields_MouseDown);
			this.gridViewAvailableDataFields.MouseMove += new System.Windows.Forms.MouseEventHandler(this.gridViewAvailableDataFields_MouseMove);
			this.gridViewAvailableDataFields.DoubleClick += new System.EventHandler(this.gridViewAvailableDataFields_DoubleClick);
			// 
			// colAvailableDataFieldsGroup
			// 
			this.colAvailableDataFieldsGroup.Caption = "Typ";
			this.colAvailableDataFieldsGroup.FieldName = "GroupName";
			this.colAvailableDataFieldsGroup.Name = "colAvailableDataFieldsGroup";
			this.colAvailableDataFieldsGroup.Visible = true;
			this.colAvailableDataFieldsGroup.VisibleIndex = 0;
			// 
			// colAvailableDataFieldsName
			// 
			this.colAvailableDataFieldsName.Caption = "Verfügbare Datenfelder";
			this.colAvailableDataFieldsName.FieldName = "Caption";
			this.colAvailableDataFieldsName.Name = "colAvailableDataFieldsName";
			this.colAvailableDataFieldsName.OptionsFilter.AutoFilterCondition = DevExpress.XtraGrid.Columns.AutoFilterCondition.Contains;
			this.colAvailableDataFieldsName.SortMode = DevExpress.XtraGrid.ColumnSortMode.Custom;
			this.colAvailableDataFieldsName.Visible = true;
			this.colAvailableDataFieldsName.VisibleIndex = 0;
			// 
			// viewSourceItems
			// 
			this.viewSourceItems.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.viewSourceItems.Location = new System.Drawing.Point(10, 32);
			this.viewSourceItems.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.viewSourceItems.Name = "viewSourceItems";
			this.viewSourceItems.Size = new System.Drawing.Size(264, 253);
			this.viewSourceItems.TabIndex = 4;
			this.viewSourceItems.WorkWithYourOwnSourceFileList = false;
			// 
			// txtBtnEditRootPath
			// 
			this.txtBtnEditRootPath.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.txtBtnEditRootPath.Location = new System.Drawing.Point(10, 10);
			this.txtBtnEditRootPath.Name = "txtBtnEditRootPath";
			this.txtBtnEditRootPath.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
			this.txtBtnEditRootPath.Size = new System.Drawing.Size(236, 20);
			this.txtBtnEditRootPath.StyleController = this.layoutControlData;
			this.txtBtnEditRootPath.TabIndex = 3;
			this.txtBtnEditRootPath.EditValueChanged += new System.EventHandler(this.txtBtnEditRootPath_EditValueChanged);
			this.txtBtnEditRootPath.Click += new System.EventHandler(this.txtBtnEditRootPath_Click);
			// 
			// layoutControlGroupData
			// 
			this.layoutControlGroupData.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
			this.layoutControlGroupData.GroupBordersVisible = false;
			this.layoutControlGroupData.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutItemDataPath,
            this.layoutItemSourceFiles,
            this.layoutItemSourceItemsRefresh,
            this.layoutItemDataFieldList,
            this.layoutItemDataField,
            this.layoutItemDataSource,
            this.splitterItem2,
            this.splitterItem1,
            this.splitterItem3});
			this.layoutControlGroupData.Name = "Root";
			this.layoutControlGroupData.Size = new System.Drawing.Size(1315, 526);
			this.layoutControlGroupData.TextVisible = false;
			// 
			// layoutItemDataPath
			// 
			this.layoutItemDataPath.Control = this.txtBtnEditRootPath;
			this.layoutItemDataPath.Location = new System.Drawing.Point(0, 0);
			this.layoutItemDataPath.Name = "layoutItemDataPath";
			this.layoutItemDataPath.Padding = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
			this.layoutItemDataPath.Size = new System.Drawing.Size(236, 22);
			this.layoutItemDataPath.TextSize = new System.Drawing.Size(0, 0);
			this.layoutItemDataPath.TextVisible = false;
			// 
			// layoutItemSourceFiles
			// 
			this.layoutItemSourceFiles.Control = this.viewSourceItems;
			this.layoutItemSourceFiles.Location = new System.Drawing.Point(0, 22);
			this.layoutItemSourceFiles.Name = "layoutItemSourceFiles";
			this.layoutItemSourceFiles.Padding = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
			this.layoutItemSourceFiles.Size = new System.Drawing.Size(264, 253);
			this.layoutItemSourceFiles.TextSize = new System.Drawing.Size(0, 0);
			this.layoutItemSourceFiles.TextVisible = false;
			// 
			// layoutItemSourceItemsRefresh
			// 
			this.layoutItemSourceItemsRefresh.Control = this.btnRefreshSourceItems;
			this.layoutItemSourceItemsRefresh.FillControlToClientArea = false;
			this.layoutItemSourceItemsRefresh.Location = new System.Drawing.Point(236, 0);
			this.layoutItemSourceItemsRefresh.MaxSize = new System.Drawing.Size(28, 22);
			this.layoutItemSourceItemsRefresh.MinSize = new System.Drawing.Size(28, 22);
			this.layoutItemSourceItemsRefresh.Name = "layoutItemSourceItemsRefresh";
			this.layoutItemSourceItemsRefresh.Padding = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
			this.layoutItemSourceItemsRefresh.Size = new System.Drawing.Size(28, 22);
			this.layoutItemSourceItemsRefresh.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
			this.layoutItemSourceItemsRefresh.TextSize = new System.Drawing.Size(0, 0);
			this.layoutItemSourceItemsRefresh.TextVisible = false;
			// 
			// layoutItemDataFieldList
			// 
			this.layoutItemDataFieldList.Control = this.gridAvailableDataFields;
			this.layoutItemDataFieldList.Location = new System.Drawing.Point(0, 280);
			this.layoutItemDataFieldList.Name = "layoutItemDataFieldList";
			this.layoutItemDataFieldList.Padding = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
			this.layoutItemDataFieldList.Size = new System.Drawing.Size(264, 226);
			this.layoutItemDataFieldList.TextSize = new System.Drawing.Size(0, 0);
			this.layoutItemDataFieldList.TextVisible = false;
			// 
			// layoutItemDataField
			// 
			this.layoutItemDataField.Control = this.dataFieldSettings;
			this.layoutItemDataField.Location = new System.Drawing.Point(269, 245);
			this.layoutItemDataField.Name = "layoutItemDataField";
			this.layoutItemDataField.Padding = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
			this.layoutItemDataField.Size = new System.Drawing.Size(1026, 261);
			this.layoutItemDataField.TextSize = new System.Drawing.Size(0, 0);
			this.layoutItemDataField.TextVisible = false;
			// 
			// layoutItemDataSource
			// 
			this.layoutItemDataSource.Control = this.layoutControl1;
			this.layoutItemDataSource.Location = new System.Drawing.Point(269, 0);
			this.layoutItemDataSource.Name = "layoutItemDataSource";
			this.layoutItemDataSource.Padding = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
			this.layoutItemDataSource.Size = new System.Drawing.Size(1026, 240);
			this.layoutItemDataSource.TextSize = new System.Drawing.Size(0, 0);
			this.layoutItemDataSource.TextVisible = false;
			// 
			// splitterItem2
			// 
			this.splitterItem2.AllowHotTrack = true;
			this.splitterItem2.Location = new System.Drawing.Point(264, 0);
			this.splitterItem2.Name = "splitterItem2";
			this.splitterItem2.Size = new System.Drawing.Size(5, 506);
			// 
			// splitterItem1
			// 
			this.splitterItem1.AllowHotTrack = true;
			this.splitterItem1.Location = new System.Drawing.Point(0, 275);
			this.splitterItem1.Name = "splitterItem1";
			this.splitterItem1.Size = new System.Drawing.Size(264, 5);
			// 
			// splitterItem3
			// 
			this.splitterItem3.AllowHotTrack = true;
			this.splitterItem3.Location = new System.Drawing.Point(269, 240);
			this.splitterItem3.Name = "splitterItem3";
			this.splitterItem3.Size = new System.Drawing.Size(1026, 5);
			// 
			// MainForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(1315, 583);
			this.Controls.Add(this.layoutControlData);
			this.Controls.Add(this.barDockControlLeft);
			this.Controls.Add(this.barDockControlRight);
			this.Controls.Add(this.barDockControlBottom);
			this.Controls.Add(this.barDockControlTop);
			this.Name = "MainForm";
			this.Text = "Importkonfiguration Anlagenbuchhaltung";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
			this.Resize += new System.EventHandler(this.MainForm_Resize);
			((System.ComponentModel.ISupportInitialize)(this.barManagerMain)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.toggleSwitchExpertenModus)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repBtnEditRowAmount)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemProgressBar)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.resourceImageCollectionDorrinex24)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemSearchLookUpEdit1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemSearchLookUpEdit1View)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemPopupContainerEdit1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemLookUpEdit1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemPopupContainerSearch)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemProgressBarMandant)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.resourceImageCollection16)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.layoutControlData)).EndInit();
			this.layoutControlData.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).EndInit();
			this.layoutControl1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.gridSourceData)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridViewSourceDataMain)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.Root)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.layoutControlItem1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.layoutControlItem7)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridAvailableDataFields)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridViewAvailableDataFields)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtBtnEditRootPath.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.layoutControlGroupData)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.layoutItemDataPath)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.layoutItemSourceFiles)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.layoutItemSourceItemsRefresh)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.layoutItemDataFieldList)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.layoutItemDataField)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.layoutItemDataSource)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.splitterItem2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.splitterItem1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.splitterItem3)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

	}
}
