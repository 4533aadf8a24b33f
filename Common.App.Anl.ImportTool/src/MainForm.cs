/*
 * Lets the user build an import configuration: source files and the available data fields sit on
 * the left, and sample rows of the selected file fill a grid on the right. In that grid, data row
 * 0 holds the field assigned to each column, and rows 0 and 1 stay pinned at the top while
 * scrolling. Fields are assigned through the row-0 lookup editor, by double click or by drag and
 * drop, always as a copy and after the overwrite and used-elsewhere checks; the lists and the
 * detail panel are then refreshed. A Worker holds the configuration; loading or creating one
 * replaces it only on success, registers it globally, and RefreshAll rebinds the form. Saving with
 * validation, a per-client conversion chain, import, export, column search and a save prompt on
 * close build on the same worker.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Data;
using System.Text;
using System.Windows.Forms;
using System.IO;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.Utils;
using DevExpress.XtraBars;
using Common.App.Anl.ImportTool.Model;
using System.Xml;
using DevExpress.XtraEditors;
using Common.App.Anl.ImportTool.Properties;
using Common.Business.Anl.ImportTool.Configuration;
using Common.Business.Anl.ImportTool;
using DevExpress.Utils.Drawing;
using System.Diagnostics;
using System.Text.RegularExpressions;
// the trace source of 005, whose TraceInformation reaches the listeners under Mono as well
using TraceSource = Dorrinex.Diagnostics.TraceSource;
using Dorrinex.Configuration;

#nullable enable

namespace Common.App.Anl.ImportTool
{
	/// <summary>
	/// Summary description for MainForm.
	/// </summary>
	public partial class MainForm : DevExpress.XtraEditors.XtraForm
	{
		/// <summary>
		/// Data row 0 of the bound table holds the BindDataFieldItem assigned to each column; row
		/// editing, display text and lookups all read this index.
		/// </summary>
		private const int ROW_DATAFIELDS = 0;
		/// <summary>
		/// Data row 1 is painted with the column header painter, so it reads as a second header
		/// line below the grid's own header.
		/// </summary>
		private const int ROW_SECONDHEADER = 1;
		/// <summary>
		/// Number of rows kept at the top of the visible area: CustomDrawCell shows rows 0 and 1 in
		/// the first two visible rows whatever the scroll position, and TopRowChanged repaints this
		/// many extra rows.
		/// </summary>
		private const int FixedRowCount = 2;
		/// <summary>
		/// Used both as the shift of the text to the right and as the icon's distance from the cell
		/// bottom; with a cell bottom at 40 the 15-pixel icon starts at y 22.
		/// </summary>
		private const int DataFieldListImageOffset = 18;      // Offset des Datentypen-Bildes der Datenfelder

		/// <summary>
		/// Created on first need in CustomDrawCell from a GridPainter of the source grid, then
		/// reused for every second-row cell.
		/// </summary>
		private DevExpress.Utils.Drawing.HeaderObjectPainter _headerPainter = null;
		/// <summary>
		/// Built once by GetDataFieldLookUpEdit and shared by every cell of the data-field row; its
		/// list is taken from the worker at the moment it is built.
		/// </summary>
		private DevExpress.XtraEditors.Repository.RepositoryItemGridLookUpEdit _dataFieldLookUpEdit = null;
		/// <summary>
		/// Worker holding the current configuration; replaced only after a successful load or a
		/// confirmed new configuration, and registered as the current instance each time.
		/// </summary>
		private Worker _worker;
		/// <summary>
		/// Hit info of the last left press on a data row of the available list; non-null means a
		/// drag may start, and it is cleared once DoDragDrop returns.
		/// </summary>
		private DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitInfo _dragAndDropDataFieldInfo = null;
		/// <summary>
		/// TopRowChanged compares this with the new top row so that both the old and the new pinned
		/// positions are repainted.
		/// </summary>
		private int _oldTopRowIndex = 0;			// Index der zuletzt angezeigten Zeile ganz oben, benötigt für Refresh
		/// <summary>
		/// Form size, recorded in Init and after each resize that isn't a minimize.
		/// </summary>
		int _previousFormWidth;
		int _previousFormHeight;
		/// <summary>
		/// Set by ShowDialog(ref, ref); while true, EnableDisable leaves the data exchange buttons
		/// in the state that method gave them.
		/// </summary>
		bool _dialogModus = false;
		/// <summary>
		/// Modeless search window; btnSuchen replaces it and rehooks OnSearch once closing has
		/// disposed the old one.
		/// </summary>
		SearchDlg _searchDlg = new SearchDlg();
		#region Properties
		#endregion

		#region Constructor
		/// <summary>
		/// Builds the field definition path from a configured data root read into a 1024-character
		/// buffer: a root of X gives X\import\anl\importtool\AnlDataFields.xml.
		/// </summary>
		public MainForm()
		{
			StringBuilder stringBuilder = new StringBuilder(1024);
			ConfigValues.DestinationManagerGetValue("ZMISDATA", stringBuilder, 1024);
			string configPath = stringBuilder.ToString();
			configPath = Path.Combine(configPath, "import", "anl", "importtool", "AnlDataFields.xml");
			Init(configPath);
		}

		public MainForm(String sConfigPath)
		{
			Init(sConfigPath);
		}

		/// <summary>
		/// InitializeComponent must run first because every later step touches designer controls;
		/// the worker is created and registered before the source view and the row amount read from
		/// it.
		/// </summary>
		public void Init(String sConfigPath)
		{
			InitializeComponent();
			Static.AddHelpId(this, "HID_ANLAGENBUCHHALTUNG_EINLEITUNG");
			((TraceSource)Static.Trace).TraceInformation("Init ConfigPath=" + sConfigPath);
			_previousFormHeight = this.Height;
			_previousFormWidth = this.Width;
			_worker = Worker.CreateNewWorkerInstance(sConfigPath);
			Worker.SetCurrentWorkerInstance(_worker);
			// Expert mode comes from the saved user settings, not from the configuration file.
			_worker.ExpertMode = Common.App.Anl.ImportTool.Properties.Settings.Default.ExpertMode;
			barEditItemExpertenModus.EditValue = _worker.ExpertMode;
			// The expert toggle stays visible only when the local ini entry reads exactly 1; any
			// other value hides it, while the mode loaded above still applies.
			if (IniAccess.GetLokalenWert("Early Access", "AnlFibuImportAdmin", 0, "Todebug.ini", false) != 1)
			{
				barEditItemExpertenModus.Visibility = BarItemVisibility.Never;
			} 			
			// Changing the selected source file or its column definition rebuilds the data grid
			// with fresh column widths.
			viewSourceItems.OnFocusedSourceItemChanged += new ViewSourceItems.FocusedSourceItemChangedDelegate(viewSourceItems_OnFocusedSourceItemChanged);
			viewSourceItems.OnColumDefinitionChanged += new ViewSourceItems.ColumnDefinitionChangedDelegate(viewSourceItems_OnColumnDefinitionChanged);
			viewSourceItems.SetWorker(_worker);
			_searchDlg.OnSearch += new SearchDlg.OnSearchDelegate(_searchDlg_OnSearch);
			barEditRowAmount.EditValue = _worker.DataRowAmount;
			// No column is focused yet here, so this hides the detail panel and disables the
			// delete button.
			RefreshDataFieldSettings();
			EnableDisable();
		}

		private void viewSourceItems_OnFocusedSourceItemChanged(BindSourceFile newFocusedSourceFile)
		{
			RefreshSourceDataColumns(false);
		}

		private void viewSourceItems_OnColumnDefinitionChanged()
		{
			RefreshSourceDataColumns(false);
		}

		/// <summary>
		/// Setting the text fires EditValueChanged, which schedules a source list refresh; the
		/// binding set in EnableDisable carries the value into the worker.
		/// </summary>
		public void SetRootpath(string rootPath)
		{
			this.txtBtnEditRootPath.Text = rootPath;
		}

		#endregion

		#region Structs, Enums, MemberVariables

		#endregion

		#region GridControl Operations
		/// <summary>
		/// Translates a grid row handle into an index of the bound BindDataFieldItemList; group
		/// rows and other special rows give an index outside the list, and then null comes back.
		/// </summary>
		private BindDataFieldItem? GetDataFieldFromGrid(DevExpress.XtraGrid.Views.Grid.GridView gridView, int rowHandle)
		{
			var dataFields = gridView.DataSource as BindDataFieldItemList;
			int rowIndex = gridView.GetDataSourceRowIndex(rowHandle);
			if ((rowIndex >= 0) && (rowIndex < dataFields.Count))
			{
				return dataFields[rowIndex];
			}
			return null;
		}

		/// <summary>
		/// Jumps to where an already assigned field lives: the owning source file is selected in
		/// the list and the grid focus moves to the column holding the field. Nothing happens when
		/// the worker finds no assignment.
		/// </summary>
		private void SelectDataField(BindDataFieldItem dataField)
		{
			BindSourceFile? sourceFile = null;
			BindDataFieldItem? assignedDataField = null;
			if (_worker.FindAssignedDataField(dataField.DorrinexID, true, dataField.AfAVariante, out sourceFile, out assignedDataField))
			{
				viewSourceItems.SelectSourceFile(sourceFile);
				// Suche Column des DataFields
                BindSourceFileDataTable? table = gridSourceData.DataSource as BindSourceFileDataTable;
				if (table != null)
				{
					// The index is checked against the grid's column count, so -1 or a too large
					// value leaves the focus where it is.
					int absoluteColIndex = table.GetDataFieldColIndex(dataField, true);
					if ((absoluteColIndex >= 0) && (absoluteColIndex < gridViewSourceDataMain.Columns.Count))
					{
						gridViewSourceDataMain.FocusedColumn = gridViewSourceDataMain.Columns[absoluteColIndex];
					}
				}
			}
		}

		/// <summary>
		/// Returns false only when the column already carries an assigned field and the user
		/// answers No to overwriting it; free columns, unassigned items and a missing table all
		/// give true.
		/// </summary>
		private bool CanSetDataFieldToColumn(int nColumnIndex)
		{
			bool canSetDataFieldToColumn = true;
            BindSourceFileDataTable? table = gridSourceData.DataSource as BindSourceFileDataTable;
			if (table != null)
			{
				BindDataFieldItem? dataFieldItem = table.GetDataFieldItem(nColumnIndex);
				if ((dataFieldItem != null) && (dataFieldItem.IsAssigned))
				{
					if (DialogResult.No == System.Windows.Forms.MessageBox.Show(Resources.MSG_QUESTION_OVERWRITE_DATAFIELD, Resources.MSG_TITLE, MessageBoxButtons.YesNo, MessageBoxIcon.Question))
					{
						canSetDataFieldToColumn = false;
					}
				}
			}
			return canSetDataFieldToColumn;
		}
		#endregion

		#region Aktualisierung des UI
		/// <summary>
		/// Without a chosen source type (SourceType below 0), saving, settings and conversion are
		/// disabled; the root path editor and its refresh button appear only for the Tarifprogramm
		/// source type.
		/// </summary>
		private void EnableDisable()
		{
			bool bEnable = true; 
			bool bEnableRootPath = false;
			// The binding is rebuilt on each call so it points at the current _worker after a load
			// or a new configuration has replaced it.
			txtBtnEditRootPath.DataBindings.Clear();
			txtBtnEditRootPath.DataBindings.Add("Text", _worker, "DirectBindSourceRootPath", true, DataSourceUpdateMode.OnPropertyChanged);
			txtBtnEditRootPath.Visible = false;
			BindGeneralConfiguration config = new BindGeneralConfiguration(_worker);
			if (config.SourceType < 0)
			{
				bEnable = false;
			}
			txtBtnEditRootPath.DataBindings.Clear();
			txtBtnEditRootPath.DataBindings.Add("Text", _worker, "DirectBindSourceRootPath", true, DataSourceUpdateMode.OnPropertyChanged);
			txtBtnEditRootPath.Visible = false;
			if (config.eSourceType == ImportConfigurationBase.SourceType.Tarifprogramm)
			{
				txtBtnEditRootPath.Visible = true;
				bEnableRootPath = true;
			}
			btnConvert.Enabled = bEnable;
			btnSettings.Enabled = bEnable;
			btnSaveConfig.Enabled = bEnable;
			barButtonSpeichernUnter.Enabled = bEnable;
			btnRefreshSourceItems.Visible = bEnableRootPath;

			// Schaltflächen für Modus Datenaustausch
			if (!_dialogModus)
			{
				// Outside dialog mode the exchange buttons follow expert mode; in dialog mode
				// ShowDialog(ref, ref) has already hidden them and they stay hidden.
				BarItemVisibility visibleBtnDta = _worker.ExpertMode ? BarItemVisibility.Always : BarItemVisibility.Never;
				btnConvert.Visibility = visibleBtnDta;
				btnImport.Visibility = visibleBtnDta;
				btnExportToDta.Visibility = visibleBtnDta;
				btnMassDtaExport.Visibility = visibleBtnDta;
				// Pfade an Dorrinex übergeben
				barButtonPfadeNachDorrinexUebernehmen.Visibility = BarItemVisibility.Never;
			}
			// The raw data button follows expert mode in both modes.
			btnShowDataGrid.Visibility = _worker.ExpertMode ? BarItemVisibility.Always : BarItemVisibility.Never;
		}

		/// <summary>
		/// Redraws everything that depends on the worker. Title examples: a loaded C:\a.xml gives
		/// "C:\a.xml - Importkonfiguration Anlagenbuchhaltung", an unsaved configuration gives
		/// "Neue Konfiguration - …", and no configuration gives only the base title.
		/// </summary>
		private void RefreshAll()
		{
			string title = "";
			if (_worker.Configuration != null)
			{
				if (!string.IsNullOrWhiteSpace(_worker.ConfigFilePath))
				{
					title = _worker.ConfigFilePath;
				}
				else
				{
					title ="Neue Konfiguration";
				}
				title += " - ";
			}
			
			title += "Importkonfiguration Anlagenbuchhaltung";

			this.Text = title;
			// The source view gets the worker again because _worker may now be a different
			// instance than the one it was given.
			viewSourceItems.SetWorker(_worker);
			viewSourceItems.RefreshSourceFiles();
			RefreshAvailableDataFields();
			RefreshSourceDataColumns(false);
			EnableDisable();
		}

		/// <summary>
		/// Fülle die Liste der verfügbaren Datenfelder und expandiere die Zeilen, ausser im Expertenmodus.
		/// </summary>
		private void RefreshAvailableDataFields()
        {
            // The list is fetched anew on each call, so the assignment flags that drive the icon
            // and the sort order are current.
            gridAvailableDataFields.DataSource = _worker.GetAvailableDataFields(_worker.ExpertMode);
            gridAvailableDataFields.RefreshDataSource();

            if (!_worker.ExpertMode)
            {
                gridViewAvailableDataFields.ExpandAllGroups();
            }
        }

		/// <summary>
		/// Rebinds the data grid to the selected file's table. PopulateColumns recreates every
		/// column, so with rememberLayout the layout, horizontal scroll and focused column are
		/// saved before the rebind and restored after it; otherwise the columns are best-fitted. A
		/// missing file, or one with an error message, leaves the grid empty.
		/// </summary>
		private void RefreshSourceDataColumns(bool rememberLayout)
		{
			var sourceFile = viewSourceItems.GetCurrentSourceFile();
			if ((sourceFile != null) && (string.IsNullOrEmpty(sourceFile.ErrorMessage)))
			{
				// Only read in the rememberLayout branch; it stays empty otherwise.
				var layout = new byte[] { };
				if (rememberLayout)
				{
					// Save current layout
					MemoryStream memStream = new MemoryStream();
					gridViewSourceDataMain.SaveLayoutToStream(memStream);
					layout = memStream.ToArray();
				}
				// Focus and horizontal scroll are captured before the rebind, which resets them.
				var levelObject = gridViewSourceDataMain.FocusedColumn;
				var levelObject1 = gridViewSourceDataMain.LeftCoord;

				// The table is built from the file together with the worker; its row 0 holds the
				// assigned data fields.
				gridSourceData.DataSource = sourceFile.GetDataTable(_worker, true);
				gridSourceData.RefreshDataSource();
				gridViewSourceDataMain.PopulateColumns();
				if (rememberLayout)
				{
					// Lade Spaltenanordnung 
					MemoryStream memStream = new MemoryStream(layout);
					gridViewSourceDataMain.RestoreLayoutFromStream(memStream);
					gridViewSourceDataMain.LeftCoord = levelObject1;
					gridViewSourceDataMain.FocusedColumn = levelObject;
				}
				else
				{
					// Spaltenbreiten neu ausrichten
					gridViewSourceDataMain.BestFitColumns();
				}
			}
			else
			{
				gridSourceData.DataSource = null;
				gridSourceData.RefreshDataSource();
				gridViewSourceDataMain.PopulateColumns();
			}
		}

		/// <summary>
		/// Die Funktion liefert die, der FocusedColumn angehörenden DataColumn.
		/// </summary>
		private Common.Business.Anl.ImportTool.Configuration.DataColumn? GetFocusedDataColumn()
		{
			// Reads the row-0 cell at the focused column's absolute index and returns that item's
			// DataColumn. No focus, an empty table, an index past the row's values, or a cell that
			// isn't a BindDataFieldItem all give null.
			Common.Business.Anl.ImportTool.Configuration.DataColumn? dataColumn = null;
			if (gridViewSourceDataMain.FocusedColumn != null)
			{
				var table = gridSourceData.DataSource as BindSourceFileDataTable;
				if ((table != null) && (table.Rows.Count > 0)) // Auch keine Spaltenüberschriften?
				{
					// Find DataFieldItem of this column
					var row = table.Rows[ROW_DATAFIELDS]; // First are the DataFields
					if (row.ItemArray.Length > gridViewSourceDataMain.FocusedColumn.AbsoluteIndex)
					{
						var dataField = row.ItemArray[gridViewSourceDataMain.FocusedColumn.AbsoluteIndex] as BindDataFieldItem;
						if (dataField != null)
						{
							dataColumn = dataField.DataColumn;
						}
					}
				}
			}
			return dataColumn;
		}

		/// <summary>
		/// Die Funktion aktualisiert Aufbau und Einstellungen des Datenfeldes in der Detailansicht.
		/// </summary>
		private void RefreshDataFieldSettings()
		{
			// Starts from the disabled state; only the path below that finds an assigned field
			// turns the button and the panel on.
			btnDeleteDataField.Enabled = false;
			bool bDataFieldItemAvailable = false;
			if (gridViewSourceDataMain.FocusedColumn != null)
			{
				var sourceFile = viewSourceItems.GetCurrentSourceFile();
				if (sourceFile != null)
				{
					var table = gridSourceData.DataSource as BindSourceFileDataTable;
					if ((table != null) && (table.Rows.Count > 0)) // Auch keine Spaltenüberschriften?
					{
						// Find DataFieldItem of this column
						var row = table.Rows[ROW_DATAFIELDS]; // First are the DataFields
						if (row.ItemArray.Length > gridViewSourceDataMain.FocusedColumn.AbsoluteIndex)
						{
							var dataField = row.ItemArray[gridViewSourceDataMain.FocusedColumn.AbsoluteIndex] as BindDataFieldItem;
							if (dataField != null)
							{
								if (dataField.IsAssigned)
								{
									bDataFieldItemAvailable = true;
									btnDeleteDataField.Enabled = true;
									// The panel is given the current worker, file and field so
									// that its edits apply to this column.
									dataFieldSettings.Init(_worker, sourceFile, dataField);
									dataFieldSettings.OnVerwendungChanged += new DataFieldSettings.VerwendungChangedDelegate(settings_OnVerwendungChanged);
								}
							}
						}
					}
				}
			}

			layoutItemDataField.ContentVisible = bDataFieldItemAvailable;
		}

		/// <summary>
		/// A change of usage in the detail panel can change which fields count as used, so the
		/// available list is reloaded.
		/// </summary>
		private void settings_OnVerwendungChanged()
		{
			RefreshAvailableDataFields();
		}

		#endregion

		#region DataFieldLookUpEdit
		/// <summary>
		/// Builds the row-0 editor once and returns the same instance afterwards. The dropdown
		/// doesn't open by itself and typing is disabled, so a field can only be chosen from the
		/// grouped list in the popup.
		/// </summary>
		private RepositoryItemGridLookUpEdit GetDataFieldLookUpEdit()
		{
			// create Datafield editor
			if (_dataFieldLookUpEdit == null)
			{
				_dataFieldLookUpEdit = new DevExpress.XtraEditors.Repository.RepositoryItemGridLookUpEdit();
				_dataFieldLookUpEdit.DataSource = _worker.GetAvailableDataFields(_worker.ExpertMode);
				_dataFieldLookUpEdit.ShowDropDown = ShowDropDown.Never;
				_dataFieldLookUpEdit.TextEditStyle = TextEditStyles.DisableTextEditor;
				// Two CustomDisplayText handlers are attached and run in the order they were
				// added, so the text set by dataFieldLookUpEdit_CustomDisplayText is the one
				// shown.
				_dataFieldLookUpEdit.CustomDisplayText += new CustomDisplayTextEventHandler(lookUp_CustomDisplayText);
				_dataFieldLookUpEdit.EditValueChanged += new EventHandler(dataFieldLookUpEdit_EditValueChanged);
				// EditValueChanging performs the overwrite and used-elsewhere checks and may
				// cancel; EditValueChanged then refreshes the views after the value is posted.
				_dataFieldLookUpEdit.EditValueChanging += new ChangingEventHandler(dataFieldLookUpEdit_EditValueChanging);
				_dataFieldLookUpEdit.CustomDisplayText += new CustomDisplayTextEventHandler(dataFieldLookUpEdit_CustomDisplayText);
				// QueryPopUp begins an update on the popup view and Popup ends it, so clearing the
				// filter and expanding the groups redraw only once.
				_dataFieldLookUpEdit.QueryPopUp += new CancelEventHandler(dataFieldLookUpEdit_QueryPopUp);
				_dataFieldLookUpEdit.Popup += new EventHandler(dataFieldLookUpEdit_Popup);

				_dataFieldLookUpEdit.View.OptionsView.ShowAutoFilterRow = true;
				// Reuses the available list's drawing so assigned fields show the same icon here;
				// it matches because the column added below gets the same name as
				// colAvailableDataFieldsName.
				_dataFieldLookUpEdit.View.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(gridViewAvailableDataFields_CustomDrawCell);
				// Vorgabe 2 Spalten: Group und DataField
				_dataFieldLookUpEdit.View.Columns.Clear();
				GridColumn gridGroupsColumn = _dataFieldLookUpEdit.View.Columns.Add();
				if (gridGroupsColumn != null)
				{
					gridGroupsColumn.Visible = true;
					gridGroupsColumn.FieldName = "GroupName";
					// GroupIndex 0 groups the popup rows by group name; Popup expands all groups
					// each time it opens.
					gridGroupsColumn.GroupIndex = 0;
					gridGroupsColumn.Caption = "Gruppe";
					gridGroupsColumn.Name = "colAvailableDataFieldsGroup";
				}
				GridColumn gridAvailableDataFieldsColumn = _dataFieldLookUpEdit.View.Columns.Add();
				if (gridAvailableDataFieldsColumn != null)
				{
					gridAvailableDataFieldsColumn.FieldName = "Caption";
					gridAvailableDataFieldsColumn.Caption = "Datenfeld";
					gridAvailableDataFieldsColumn.Visible = true;
					gridAvailableDataFieldsColumn.Name = "colAvailableDataFieldsName";
					// Contains lets the auto filter row match any part of a field caption.
					gridAvailableDataFieldsColumn.OptionsFilter.AutoFilterCondition = AutoFilterCondition.Contains;
				}
			}
			return _dataFieldLookUpEdit;
		}
		#endregion

		#region Save/Load Configuration
		/// <summary>
		/// Returns false when no path was chosen or saving failed; CanClose relies on that to keep
		/// the form open when the file dialog is cancelled.
		/// </summary>
		private bool SaveCurrentConfiguration(bool validate, bool forceChoosePath)
		{
			bool ok = false;
			string filePath = _worker.ConfigFilePath;
			// A file dialog appears only when no path is known yet or a new one is forced; a
			// cancelled dialog leaves filePath as it was.
			if (string.IsNullOrEmpty(filePath) || (forceChoosePath))
			{
				// File Broser
				SaveFileDialog dlg = new SaveFileDialog();
				dlg.Filter = "XML|*.xml";
				if (dlg.ShowDialog() == DialogResult.OK)
				{
					filePath = dlg.FileName;
				}
			}
			if (!string.IsNullOrEmpty(filePath))
			{
				try
				{
					// A false result shows the failure message and an exception shows only its
					// text; both leave ok false.
					ok = _worker.SaveConfiguration(filePath);
					if (!ok)
					{
						System.Windows.Forms.MessageBox.Show(Resources.MSG_SAVE_FAILED, Resources.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
				}
				catch (Exception ex)
				{
					System.Windows.Forms.MessageBox.Show(ex.Message);
				}
				if (ok)
				{
					System.Windows.Forms.MessageBox.Show(Resources.MSG_SAVING_DONE, Resources.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
				// Validation runs whenever a path was present, whether or not the save worked; a
				// nonzero result opens the error and warning log as a modeless window.
				if (validate)
				{
					if (_worker.ValidateConfiguration() != 0)
					{
						ProtokollDlg protokoll = new ProtokollDlg("In der Konfiguration sind noch Fehler vorhanden", _worker.GetFehlerProtokoll(true), _worker.GetWarnungsProtokoll(true));
						protokoll.Show();
					}
				}
				// Updates the title with the path just used.
				RefreshAll();
			}
			return ok;
		}

		/// <summary>
		/// Lets the user pick an XML file; a cancelled dialog changes nothing.
		/// </summary>
		private void LoadConfiguration()
		{
			OpenFileDialog dlg = new OpenFileDialog();
			dlg.Filter = "XML|*.xml";
			if (dlg.ShowDialog() == DialogResult.OK)
			{
				LoadConfiguration(dlg.FileName);
			}
		}

		/// <summary>
		/// Loads into a fresh worker built on the current field definitions, so a failed load
		/// leaves the current worker and the grids untouched. The logs are cleared first so that
		/// only messages from this load are listed.
		/// </summary>
		private void LoadConfiguration(string configPath)
		{
			((TraceSource)Static.Trace).TraceInformation("LoadConfiguration " + configPath);
			var worker = Worker.CreateNewWorkerInstance(_worker.DefaultDataFieldsDocument);
			worker.ClearFehlerProtokoll();
			worker.ClearWarnungsProtokoll();
			if (worker.LoadConfiguration(configPath, false))
			{
				((TraceSource)Static.Trace).TraceInformation("Configuration loaded");
				// Only a successful load replaces and registers the worker and then redraws the
				// form from it.
				_worker = worker;
				Worker.SetCurrentWorkerInstance(_worker);
				RefreshAll();
			}
			else
			{
				var fehlerListe = worker.GetFehlerProtokoll(true);
				var warnungenListe = worker.GetWarnungsProtokoll(true);

                ((TraceSource)Static.Trace).TraceEvent(TraceEventType.Error, 0, string.Format("Error loading Configuration: {0}, {1}", fehlerListe.Count, warnungenListe.Count));

				// The log dialog opens only when the load produced messages; a failure with empty
				// logs shows nothing beyond the trace entry.
				if (fehlerListe.Count > 0 || warnungenListe.Count > 0)
				{
					ProtokollDlg protokollDlg = new ProtokollDlg("Einlesen der Konfiguration", fehlerListe, warnungenListe);
					protokollDlg.ShowDialog();
				}
			}
		}
		#endregion

		#region Convert Operations
		private void DoConvert()
		{
			// Shows the log whenever it holds any error or warning, even when the check passed,
			// and stops only when the check failed.
			bool ok = _worker.ConfigurationCheck();
			var fehlerListe = _worker.GetFehlerProtokoll(true);
			var warnungenListe = _worker.GetWarnungsProtokoll(true);
			if ((fehlerListe.Count > 0) || (warnungenListe.Count > 0))
			{
				ProtokollDlg protokoll = new ProtokollDlg("Konvertierungs-Protokoll", fehlerListe, warnungenListe);
				protokoll.ShowDialog();
			}
			if (!ok)
				return;

			DlgPreImport dlg = new DlgPreImport(_worker);
			if (dlg.ShowDialog() == DialogResult.OK)
			{
				barStaticItemMandantProgress.Visibility = BarItemVisibility.Always;
				// Starts the chain at position 0; each client's completion callback goes on with
				// the next position.
				DoConvertNextMandant(dlg.SelectedMandanten, 0, dlg.SelectedPath);
			}
		}

		/// <summary>
		/// Converts one client per call and chains the next one through the conversion's completion
		/// callback. With a list of 3 it converts positions 0, 1 and 2, and the call with position
		/// 3 shows the result; an empty list goes straight to the result.
		/// </summary>
		private void DoConvertNextMandant(List<BindMandant> mandantenList, int pos, String selectedPath)
		{
			// Process Mandant
			BindMandant? mandant = null;
			if (pos < mandantenList.Count)
			{
				mandant = mandantenList.ElementAt(pos);
			}
			if (mandant != null)
			{
				// Statusmeldung
				this.Invoke(new MethodInvoker(delegate ()
				{
					// Invoke runs the caption update on the UI thread whichever thread this call
					// comes from; at position 1 of 3 it reads "Konvertiere Mandant 2/3".
					barStaticItemMandantProgress.Caption = String.Format("Konvertiere Mandant {0}/{1}", pos + 1, mandantenList.Count);
				}));
				// Verzeichnise anlegen oder sicherstellen, dass diese existieren.
				string mandantDirectory = selectedPath;
				// Target folder is the selected path, an optional Berater-<BeraterNummer> folder,
				// the client number and Anl: path C:\out, BeraterNummer 7 and number 1001 give
				// C:\out\Berater-7\1001\Anl.
				if (mandant.BeraterNummer != null)
					mandantDirectory = Path.Combine(mandantDirectory, string.Format("Berater-{0}", mandant.BeraterNummer.Value));
				mandantDirectory = Path.Combine(mandantDirectory, mandant.Number.ToString(), "Anl");
				if (!Directory.Exists(mandantDirectory))
				{
					try { Directory.CreateDirectory(mandantDirectory); }
					catch (Exception ex)
					{
						// When the folder can't be created, the error is logged and the chain ends
						// here, so no later client is converted.
						TraceHelper.AddError(ex.Message);
						return;
					}
				}

				// VistaDb: aktueller Konvertierungsweg
				string xmlFileName = Path.GetFileName(_worker.Configuration!.ConfigFilePath);
                // The output file keeps the configuration file's name with the worker's database
                // extension, so anl.xml becomes anl.<extension>.
                xmlFileName = Path.ChangeExtension(xmlFileName, "." + Worker.VistaDbFileExtension);
				string targetPath = Path.Combine(mandantDirectory, xmlFileName);
				// The filter is narrowed to this one client and standalone mode is set before
				// converting, so each output holds only this client's data.
				_worker.Configuration.MandantenFilter.Clear();
				_worker.Configuration.MandantenFilter.Add(new MandantenFilterItem(mandant.Number, mandant.ID, mandant.BeraterNummer));
				_worker.Configuration.IsStandalone = true;
				// The callback runs after this client's conversion: it writes the client info into
				// the folder, then recurses with the next position.
				_worker.ConvertDataToVistaDBStandalone(targetPath, barProgress, this, repositoryItemProgressBar, delegate()
				{
                    _worker.CreateMandantenInfoForVistaDB(mandantDirectory, mandant);
					DoConvertNextMandant(mandantenList, pos + 1, selectedPath);
				});
			}
			else
			{
				// The filter narrowed to the last client is dropped, so a following DTA export reads all clients again.
				_worker.Configuration.MandantenFilter.Clear();
				// Standalone mode and the progress label are reset once the last client is done.
				_worker.Configuration.IsStandalone = false;
				barStaticItemMandantProgress.Visibility = BarItemVisibility.Never;
				var fehlerListe = _worker.GetFehlerProtokoll(true);
				var warnungenListe = _worker.GetWarnungsProtokoll(true);
				// Any collected error or warning replaces the success message with the log dialog.
				if (fehlerListe.Count > 0 || warnungenListe.Count > 0)
				{
					ProtokollDlg protokoll = new ProtokollDlg("Konvertierungs-Protokoll", fehlerListe, warnungenListe);
					protokoll.ShowDialog();
				}
				else
				{
					System.Windows.Forms.MessageBox.Show(Resources.MSG_EXPORTING_DONE, "Konvertieren", MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
			}
		}
		#endregion

		#region Import Operations
		/// <summary>
		/// Imports a file the user picks, filtered to the worker's database extension, with
		/// progress in the status bar.
		/// </summary>
		public void DoImport() 
		{
			OpenFileDialog dlg = new OpenFileDialog();
			dlg.Filter = "Vista-DB|*." + Worker.VistaDbFileExtension;
			if (dlg.ShowDialog() == DialogResult.OK)
			{
				_worker.ImportData(dlg.FileName, barProgress, this, repositoryItemProgressBar);
			}
		}
		#endregion

		#region UI Event Handlers
		private void txtBtnEditRootPath_EditValueChanged(object sender, EventArgs e)
		{
			// Wenn ich hier RefreshSourceFiles() aufrufe ist die Anzahl der ImportItems mit altem Wurzelpfad oder null
			// Mit BeginInvoke habe ich die Situation, dass zuerst alle Bindings aktualisiert werden und erst dann alles andere gemacht wird.
			BeginInvoke(new MethodInvoker(RefreshSourceFiles));
		}

		/// <summary>
		/// Reloads the source list first, then rebuilds the grid from whichever file is selected
		/// afterwards.
		/// </summary>
		private void RefreshSourceFiles()
		{
			viewSourceItems.RefreshSourceFiles();
			RefreshSourceDataColumns(false);
		}

		/// <summary>
		/// The new worker shares the current field definitions and is adopted only when the dialog
		/// returns OK; cancelling keeps the current configuration.
		/// </summary>
		private void btnNewConfig_ItemClick(object sender, ItemClickEventArgs e)
		{
			Worker worker = Worker.CreateNewWorkerInstance(_worker.DefaultDataFieldsDocument);
			DlgNewImportConfig dlg = new DlgNewImportConfig(worker, true);
			if (dlg.ShowDialog() == DialogResult.OK)
			{
				_worker = worker;
				Worker.SetCurrentWorkerInstance(_worker);
				RefreshAll();
			}
		}

		/// <summary>
		/// Edits the current worker in place; only OK triggers the redraw.
		/// </summary>
		private void btnSettings_ItemClick(object sender, ItemClickEventArgs e)
		{
			DlgNewImportConfig dlg = new DlgNewImportConfig(_worker, false);
			if (dlg.ShowDialog() == DialogResult.OK)
			{
				RefreshAll();
			}
		}

		/// <summary>
		/// Für die Darstellung der ersten beiden Zeilen müssen die Werte von Zeile 0 genommen werden.
		/// </summary>
		private void gridViewSourceDataMain_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
		{
			DevExpress.XtraGrid.Views.Grid.GridView gridView = sender as GridView;
			// viewRow is the position relative to the top visible row: with TopRowIndex 5, a cell
			// on visible row 6 has viewRow 1 and is drawn with data row 1's text as a header cell,
			// so rows 0 and 1 stay on top while scrolling.
			int viewRow = gridView.GetVisibleIndex(e.RowHandle) - gridView.TopRowIndex;
			if (viewRow < FixedRowCount)
			{
				if (viewRow == ROW_DATAFIELDS)
				{
					// Row handle 0 is data row 0 because sorting and grouping are switched off for
					// this view in the designer.
					e.DisplayText = gridView.GetRowCellDisplayText(0, e.Column);
				}
				else if (viewRow == ROW_SECONDHEADER)
				{
					e.DisplayText = gridView.GetRowCellDisplayText(1, e.Column);
					if (_headerPainter == null)
						_headerPainter = new DevExpress.XtraGrid.Views.Grid.Drawing.GridPainter(gridViewSourceDataMain).ElementsPainter.Column;
					DevExpress.Utils.Drawing.HeaderObjectInfoArgs info = new DevExpress.Utils.Drawing.HeaderObjectInfoArgs();
					Rectangle bounds = e.Bounds;
					// The bounds grow by one pixel on each side so the header frame covers the
					// cell's grid lines; the caption rectangle has the same size but is moved to
					// the origin.
					bounds.Inflate(1, 1);
					info.Bounds = bounds;
					info.Caption = e.DisplayText;
					info.Cache = e.Cache;
					bounds.Offset(-bounds.Location.X, -bounds.Location.Y);
					info.CaptionRect = bounds;
					info.Appearance.Assign(e.Appearance);
					(_headerPainter as DevExpress.Utils.Drawing.ObjectPainter).DrawObject(info);
					// Handled stops the grid from drawing this cell itself.
					e.Handled = true;
				}
			}

			// Spalte von FocusedColumn einfärben
			if ((e.Column.Name.Equals(gridViewSourceDataMain.FocusedColumn.Name)) && (viewRow != 1))
			{
				// Every cell of the focused column, except those on the header-styled row, gets a
				// light blue fill that marks the column across the rows.
				Brush brush = new SolidBrush(Color.FromArgb(226, 234, 253));
				e.Graphics.FillRectangle(brush, e.Bounds);
			}
		}

		/// <summary>
		/// Refreshes from the new top row through the larger of the old and new top plus
		/// FixedRowCount, inclusive, so rows leaving or entering the pinned positions are redrawn.
		/// Old top 3 and new top 5 refresh rows 5 to 7; old 8 and new 5 refresh rows 5 to 10.
		/// </summary>
		private void gridViewSourceDataMain_TopRowChanged(object sender, EventArgs e)
		{
			GridView view = sender as GridView;
			int max = (_oldTopRowIndex > view.TopRowIndex) ? _oldTopRowIndex + FixedRowCount : view.TopRowIndex + FixedRowCount;
			for (int i = view.TopRowIndex; i < (max + 1); i++)
			{
				view.RefreshRow(i);
			}
			_oldTopRowIndex = view.TopRowIndex;
		}

		/// <summary>
		/// Only the top visible row gets the data-field lookup editor; other cells keep their
		/// default editor, and ShowingEditor blocks editing there anyway.
		/// </summary>
		private void gridViewSourceDataMain_CustomRowCellEdit(object sender, CustomRowCellEditEventArgs e)
		{
			// Ab best. Zeile werden keine editoren angezeigt
			DevExpress.XtraGrid.Views.Grid.GridView view = sender as GridView;
			if (view.GetVisibleIndex(e.RowHandle) - view.TopRowIndex == ROW_DATAFIELDS)
			{
				DevExpress.XtraEditors.Repository.RepositoryItemGridLookUpEdit repositoryItemGridLookUpEdit = GetDataFieldLookUpEdit();
				e.RepositoryItem = repositoryItemGridLookUpEdit;
			}
		}

		/// <summary>
		/// On the top row the text starts as row 0's value, then a non-null edit value replaces it;
		/// the handler added after this one sets the final text.
		/// </summary>
		private void lookUp_CustomDisplayText(object sender, CustomDisplayTextEventArgs e)
		{
			if (gridViewSourceDataMain.FocusedRowHandle - gridViewSourceDataMain.TopRowIndex == ROW_DATAFIELDS)
			{
				e.DisplayText = gridViewSourceDataMain.GetRow(ROW_DATAFIELDS).ToString();
			}
			if (e.Value != null)
			{
				e.DisplayText = e.Value.ToString();
			}
		}

		/// <summary>
		/// Editing is allowed only while the focused row sits in the top visible position, where
		/// the lookup editor appears; all other cells are read-only.
		/// </summary>
		private void gridViewSourceDataMain_ShowingEditor(object sender, CancelEventArgs e)
		{
			// Nur für das Anzeigen des Editors auf der ersten Zeile (Row 0) editierbar sein.
			GridView view = sender as GridView;
			if (view.GetVisibleIndex(gridViewSourceDataMain.FocusedRowHandle) - view.TopRowIndex == ROW_DATAFIELDS)
			{
				e.Cancel = false;
				return;
			}
			e.Cancel = true;
		}

		/// <summary>
		/// A new column focus changes what the detail panel shows, and Invalidate repaints the grid
		/// so the column highlight moves.
		/// </summary>
		private void gridViewSourceDataMain_FocusedColumnChanged(object sender, FocusedColumnChangedEventArgs e)
		{
			// Settings aktualisieren
			RefreshDataFieldSettings();
			gridViewSourceDataMain.Invalidate();
		}

		/// <summary>
		/// Validates and saves to the known path, asking for one only when none is known yet.
		/// </summary>
		private void btnSaveConfig_ItemClick(object sender, ItemClickEventArgs e)
		{
			SaveCurrentConfiguration(true, false);
		}

		/// <summary>
		/// Validates and asks for a path every time.
		/// </summary>
		private void barButtonSpeichernUnter_ItemClick(object sender, ItemClickEventArgs e)
		{
			SaveCurrentConfiguration(true, true);
		}

		private void btnLoadConfig_ItemClick(object sender, ItemClickEventArgs e)
		{
			LoadConfiguration();
		}

		/// <summary>
		/// This button starts the conversion, not the import.
		/// </summary>
		private void btnDoImport_ItemClick(object sender, ItemClickEventArgs e)
		{
			DoConvert();
		}

		private void btnImport_ItemClick(object sender, ItemClickEventArgs e)
		{
			DoImport();
		}
		/// <summary>
		/// Writes an export file to a path the user picks, with progress in the status bar.
		/// </summary>
		private void btnExportToDta_ItemClick(object sender, ItemClickEventArgs e)
		{
			SaveFileDialog dlg = new SaveFileDialog();
			dlg.Filter = "dta|*.dta";
			if (dlg.ShowDialog() == DialogResult.OK)
			{
				_worker.ConvertDataToDorrinexDta(dlg.FileName, barProgress, this, repositoryItemProgressBar);
			}
		}

		/// <summary>
		/// Removes the field from the focused column, whose position in Columns matches the table's
		/// column index, then rebuilds the grid with its layout kept and refreshes both lists.
		/// </summary>
		private void btnDeleteDataField_ItemClick(object sender, ItemClickEventArgs e)
		{
			BindSourceFileDataTable? dataTable = gridSourceData.DataSource as BindSourceFileDataTable;
			if (dataTable != null)
			{
				int columnIndex = gridViewSourceDataMain.Columns.IndexOf(gridViewSourceDataMain.FocusedColumn);
				dataTable.DeleteDataField(columnIndex);
				RefreshSourceDataColumns(true);
				viewSourceItems.RefreshSourceFiles();
				RefreshAvailableDataFields();
			}
		}

		/// <summary>
		/// Takes effect only while a table is shown: the worker keeps the new count, the table is
		/// asked to load rows for it, and the grid is rebuilt with its layout kept.
		/// </summary>
		private void barEditRowAmount_EditValueChanged(object sender, EventArgs e)
		{
			BindSourceFileDataTable? dataTable = gridSourceData.DataSource as BindSourceFileDataTable;
			if (dataTable != null)
			{
				_worker.DataRowAmount = Convert.ToInt32(barEditRowAmount.EditValue);
				dataTable.LoadMoreRows(_worker.DataRowAmount);
				RefreshSourceDataColumns(true);
			}
		}

		/// <summary>
		/// Runs after lookUp_CustomDisplayText. When the focused row sits in the top visible
		/// position but isn't data row 0 (the grid is scrolled), the editor shows row 0's text for
		/// the focused column, matching what CustomDrawCell paints; otherwise the edit value's text
		/// is used, or an empty string for null.
		/// </summary>
		private void dataFieldLookUpEdit_CustomDisplayText(object sender, CustomDisplayTextEventArgs e)
		{
			bool bHandled = false;
			if ((gridViewSourceDataMain.GetVisibleIndex(gridViewSourceDataMain.FocusedRowHandle) - gridViewSourceDataMain.TopRowIndex == ROW_DATAFIELDS) && 
				(gridViewSourceDataMain.GetVisibleIndex(gridViewSourceDataMain.FocusedRowHandle) != 0))
			{
				GridColumn column = gridViewSourceDataMain.FocusedColumn;
				e.DisplayText = gridViewSourceDataMain.GetRowCellDisplayText(0, column);				
				bHandled = true;
			}
			else if (e.Value != null)
			{
				e.DisplayText = e.Value.ToString();
				bHandled = true;
			}
			if (!bHandled)
			{
				e.DisplayText = "";
			}
		}

		private void dataFieldLookUpEdit_EditValueChanging(object sender, ChangingEventArgs e)
		{
			// 1.) Vor dem Setzen prüfen, ob es bereits ein Datenfeld gibt und nachfragen
			// 2.) Prüfen, ob es schon dieses Datenfeld gibt, und dieses löschen
			// 3.) Prüfen, ob das Feld "mehrfach verwendbar" ist.
			if (CanSetDataFieldToColumn(gridViewSourceDataMain.FocusedColumn.AbsoluteIndex))
			{
				var editor = sender as GridLookUpEdit;
				if (editor != null)
				{
					// The chosen item is copied so the table gets its own instance, not the one
					// listed among the available fields; a null selection skips the checks below
					// and the change goes through.
					var newDataField = e.NewValue as BindDataFieldItem;
					BindDataFieldItem? newDataFieldCopy = null;
					if (newDataField != null)
					{
						newDataFieldCopy = new BindDataFieldItem(newDataField);
					}
					if (newDataFieldCopy != null)
					{
						BindSourceFile? usedSourceFile = null;
						BindDataFieldItem? usedDataField = null;
						// Fields that allow neither conditions nor multiple assignment may be in
						// use in only one place; when the worker finds them already used, the user
						// must confirm DlgAssignUsedDataField or the change is cancelled.
						if (!newDataFieldCopy.AllowConditions && !newDataFieldCopy.AllowMultiAssignment)
						{
							if (_worker.FindAssignedDataField(newDataFieldCopy.DorrinexID, true, 1, out usedSourceFile, out usedDataField))
							{
								DlgAssignUsedDataField dlg = new DlgAssignUsedDataField(_worker, viewSourceItems.GetCurrentSourceFile(), usedSourceFile, newDataFieldCopy, usedDataField!);
								if (dlg.ShowDialog() != DialogResult.OK)
								{
									e.Cancel = true;
									return;
								}
							}
						}
						// Hier wird sichergestellt, dass die Werte der ersten Zeile (Row 1) gesetzt werden
						if (gridViewSourceDataMain.FocusedRowHandle == ROW_DATAFIELDS)
						{
							// The editor is on data row 0 itself, so the copy simply becomes the
							// new value.
							e.NewValue = newDataFieldCopy;
						}
						else
						{
							// The editor is on a scrolled top row, for example row 4 with
							// TopRowIndex 4, whose data must not change: it keeps its old value
							// and the copy is written into row 0 of the same column instead.
							e.NewValue = e.OldValue;
							gridViewSourceDataMain.SetRowCellValue(ROW_DATAFIELDS, gridViewSourceDataMain.FocusedColumn, newDataFieldCopy);
						}
					}
				}
			}
			else
			{
				e.Cancel = true;	// User will keep data => editor schliessen
			}
		}

		/// <summary>
		/// Nach einem Überschreiben der bisherigen Zelle muss auch die Sicht der Quelldatendatei aktualisiert werden
		/// </summary>
		private void dataFieldLookUpEdit_EditValueChanged(object sender, EventArgs e)
		{
			// PostEditor writes the value into the table first, so the refreshes below see the new
			// assignment.
			gridViewSourceDataMain.PostEditor();
			viewSourceItems.RefreshSourceFiles();
			RefreshAvailableDataFields();
			RefreshDataFieldSettings();
		}

		private void dataFieldLookUpEdit_QueryPopUp(object sender, CancelEventArgs e)
		{
			e.Cancel = false;
			GridLookUpEdit gridLookUpEdit = sender as GridLookUpEdit;
			// Paired with EndUpdate in dataFieldLookUpEdit_Popup.
			gridLookUpEdit.Properties.View.BeginUpdate();
		}

		private void dataFieldLookUpEdit_Popup(object sender, EventArgs e)
		{
			GridLookUpEdit gridLookUpEdit = sender as GridLookUpEdit;
			GridView view = gridLookUpEdit.Properties.View;
			// Each opening starts unfiltered and fully expanded; EndUpdate closes the update begun
			// in QueryPopUp.
			view.ActiveFilter.Clear();
			view.ExpandAllGroups();
			view.EndUpdate();
		}

		/// <summary>
		/// Draws only name cells of already assigned fields: the text is shifted right by
		/// DataFieldListImageOffset and a 15×15 icon is drawn at the left, its top
		/// DataFieldListImageOffset above the cell bottom. All other cells keep the default
		/// drawing.
		/// </summary>
		private void gridViewAvailableDataFields_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
		{
			// Zeichne Image nur ein Mal
			if (e.Column.Name.Equals(colAvailableDataFieldsName.Name))
			{
				BindDataFieldItem? dataFieldValue = GetDataFieldFromGrid(sender as GridView, e.RowHandle);
				if ((dataFieldValue != null) && (dataFieldValue.IsAlreadyAssignedAsTransferField))
				{
					Image image = resourceImageCollectionDorrinex24.Images[401];
					Rectangle rectangle = new Rectangle(e.Bounds.Left, e.Bounds.Bottom - DataFieldListImageOffset, 15, 15);
					Rectangle bounds = e.Bounds;
					bounds.Offset(DataFieldListImageOffset, 0);
					e.Appearance.DrawString(e.Cache, e.DisplayText, bounds);
					e.Graphics.DrawImage(image, rectangle);
					e.Handled = true;
				}
			}
		}

		/// <summary>
		/// When both rows are data fields, an assigned field compares as smaller (-1) than an
		/// unassigned one, and fields with equal state fall back to a culture-aware caption
		/// comparison. Rows of other types leave Handled unset, so the grid compares them itself.
		/// </summary>
		private void gridViewAvailableDataFields_CustomColumnSort(object sender, CustomColumnSortEventArgs e)
		{
			// Bereits verwendete Felder nach unten sortieren
			BindDataFieldItem? datafield1 = e.RowObject1 as BindDataFieldItem;
			BindDataFieldItem? datafield2 = e.RowObject2 as BindDataFieldItem;
			if ((datafield1 != null) && (datafield2 != null))
			{
				e.Handled = true;
				e.Result = 0;
				if (datafield1.IsAlreadyAssignedAsTransferField && !datafield2.IsAlreadyAssignedAsTransferField)
				{
					e.Result = -1;
				}
				else if (!datafield1.IsAlreadyAssignedAsTransferField && datafield2.IsAlreadyAssignedAsTransferField)
				{
					e.Result = 1;
				}
				else
				{
					e.Result = string.Compare(datafield1.Caption, datafield2.Caption);
				}
			}
		}

		/// <summary>
		/// A double click on an assigned field jumps to it; on a free field, a copy goes into the
		/// focused column after the overwrite check, and then both lists and the grid (layout kept)
		/// are refreshed.
		/// </summary>
		private void gridViewAvailableDataFields_DoubleClick(object sender, EventArgs e)
		{
			BindDataFieldItem? dataFieldItem = GetDataFieldFromGrid(sender as GridView, gridViewAvailableDataFields.FocusedRowHandle);
			if (dataFieldItem != null)
			{
				if (dataFieldItem.IsAlreadyAssignedAsTransferField)
				{
					SelectDataField(dataFieldItem);
				}
				else
				{
					BindDataFieldItem dataFieldItemCopy = new BindDataFieldItem(dataFieldItem);
					if (gridViewSourceDataMain.FocusedColumn != null)
					{
						var tableBindItem = gridSourceData.DataSource as BindSourceFileDataTable;
						if (tableBindItem != null)
						{
							int columnIndex = gridViewSourceDataMain.FocusedColumn.AbsoluteIndex;
							if (CanSetDataFieldToColumn(columnIndex))
							{
								tableBindItem.SetDataFieldItem(columnIndex, dataFieldItemCopy);
								viewSourceItems.RefreshSourceFiles();
								RefreshAvailableDataFields();
								RefreshSourceDataColumns(true);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Rereads the selected file from its source and rebuilds the grid with new column widths.
		/// </summary>
		private void btnRefreshSourceFile_ItemClick(object sender, ItemClickEventArgs e)
		{
			BindSourceFile? activeItem = viewSourceItems.GetCurrentSourceFile();
			if (activeItem != null)
			{
				activeItem.ReloadSourceFile();
				viewSourceItems.RefreshSourceFiles();
				RefreshSourceDataColumns(false);
			}
		}

		private void MainForm_Resize(object sender, EventArgs e)
		{
			// A minimized window's size isn't recorded.
			if (this.WindowState == FormWindowState.Minimized)
			{
				return;
			}
			_previousFormHeight = this.Height;
			_previousFormWidth = this.Width;
		}

		/// <summary>
		/// Lets the worker rescan the source files and redraws the list; the data grid isn't
		/// rebuilt here.
		/// </summary>
		private void btnRefreshSourceItems_Click(object sender, EventArgs e)
		{
			_worker.RefreshSourceFiles();
			viewSourceItems.RefreshSourceFiles();
		}

		/// <summary>
		/// Remembers a left press on a data row; negative handles, such as group rows or the auto
		/// filter row, start no drag.
		/// </summary>
		private void gridViewAvailableDataFields_MouseDown(object sender, MouseEventArgs e)
		{
			GridView view = sender as GridView;
			if ((e.Button == MouseButtons.Left) && (view != null))
			{
				GridHitInfo hitInfo = view.CalcHitInfo(e.Location);
				if ((hitInfo != null) && (hitInfo.RowHandle >= 0))
				{
					_dragAndDropDataFieldInfo = hitInfo;
				}
			}
		}

		private void gridViewAvailableDataFields_MouseMove(object sender, MouseEventArgs e)
		{
			GridView view = sender as GridView;
			if (view != null)
			{
				if ((e.Button == MouseButtons.Left) && (_dragAndDropDataFieldInfo != null))
				{
					// A drag starts once the pointer leaves the system drag rectangle centred on
					// the press point: with a 4×4 size and a press at (100,50), the rectangle
					// covers x 98 to 101 and y 48 to 51, so a move to (102,50) starts the drag.
					Size dragSize = SystemInformation.DragSize;
                    Rectangle dragRect = new Rectangle(new System.Drawing.Point(_dragAndDropDataFieldInfo.HitPoint.X - dragSize.Width / 2, _dragAndDropDataFieldInfo.HitPoint.Y - dragSize.Height / 2), dragSize);
                    
					if (!dragRect.Contains(new System.Drawing.Point(e.X, e.Y)))
					{
						var dataFields = view.DataSource as BindDataFieldItemList;
						if (dataFields != null)
						{
							int dataSourceRow = view.GetDataSourceRowIndex(_dragAndDropDataFieldInfo.RowHandle);
							if ((dataSourceRow >= 0) && (dataSourceRow < dataFields.Count))
							{
								BindDataFieldItem item = dataFields[dataSourceRow];
								// DoDragDrop blocks until the drop ends; the pending hit is then
								// cleared and the mouse event marked handled, so the grid doesn't
								// process it as well.
								view.GridControl.DoDragDrop(item, DragDropEffects.Move);
								_dragAndDropDataFieldInfo = null;
								DevExpress.Utils.DXMouseEventArgs.GetMouseArgs(e).Handled = true;
							}
						}
					}
				}
			}
		}

		private void gridSourceData_DragOver(object sender, DragEventArgs e)
		{
			// Only a BindDataFieldItem payload is accepted; anything else gets no drop effect.
			if (e.Data.GetDataPresent(typeof(BindDataFieldItem)))
			{
				e.Effect = DragDropEffects.Move;
			}
			else
			{
				e.Effect = DragDropEffects.None;
			}
		}

		private void gridSourceData_DragDrop(object sender, DragEventArgs e)
		{
			// Order matters: the item is copied, the used-elsewhere check may abort the drop, the
			// drop point then picks the column, and the overwrite question comes last. After
			// setting the field, the target column is focused before the refreshes so the detail
			// panel shows the new field.
			GridControl? gridSourceDataControl = sender as GridControl;
			if (gridSourceDataControl != null)
			{
				BindDataFieldItem? newItem = e.Data.GetData(typeof(BindDataFieldItem)) as BindDataFieldItem;
				BindDataFieldItem? newItemCopy = null;
				if (newItem != null)
				{
					newItemCopy = new BindDataFieldItem(newItem);
				}
				if (newItemCopy != null)
				{
					BindSourceFile? usedSourceFile = null;
					BindDataFieldItem? usedDataField = null;
					if (!newItemCopy.AllowMultiAssignment && 
						!newItemCopy.AllowConditions && 
						_worker.FindAssignedDataField(newItemCopy.DorrinexID, true, 1, out usedSourceFile, out usedDataField))
					{
						DlgAssignUsedDataField dlg = new DlgAssignUsedDataField(_worker, viewSourceItems.GetCurrentSourceFile(), usedSourceFile, newItemCopy, usedDataField!);
						if (dlg.ShowDialog() != DialogResult.OK)
						{
							return;
						}
					}
					// e.X and e.Y are screen coordinates; subtracting the grid's screen position
					// gives client coordinates, so a grid at screen (300,200) and a drop at
					// (450,260) hit-test at (150,60).
					var pt = gridSourceDataControl.Parent.PointToScreen(gridSourceDataControl.Location);
					GridHitInfo hitInfo = gridSourceDataControl.MainView.CalcHitInfo(e.X - pt.X, e.Y - pt.Y) as GridHitInfo;
					if ((hitInfo != null) && (hitInfo.Column != null))
					{
						BindSourceFileDataTable? tableBindItem = gridSourceDataControl.DataSource as BindSourceFileDataTable;
						if (tableBindItem != null)
						{
							int columnIndex = hitInfo.Column.AbsoluteIndex;
							// Erst einmal prüfen, ob wir das Datenfeld überhaupt setzen dürfen
							if (CanSetDataFieldToColumn(columnIndex))
							{
								tableBindItem.SetDataFieldItem(columnIndex, newItemCopy);
								gridViewSourceDataMain.FocusedColumn = hitInfo.Column;
								viewSourceItems.RefreshSourceFiles();
								RefreshAvailableDataFields();
								RefreshDataFieldSettings();
								RefreshSourceDataColumns(true);
							}
						}
					}
				}
			}
		}

		private void txtBtnEditRootPath_Click(object sender, EventArgs e)
		{
			// Opens at the current root; on OK both the worker and the text box get the new
			// folder.
			FolderBrowserDialog dlg = new FolderBrowserDialog();
			dlg.SelectedPath = _worker.DirectBindSourceRootPath;
			if (dlg.ShowDialog() == DialogResult.OK)
			{
				_worker.DirectBindSourceRootPath = dlg.SelectedPath;
				SetRootpath(dlg.SelectedPath);
			}
		}

		private void btnMassDtaExport_ItemClick(object sender, ItemClickEventArgs e)
		{
			// Runs the mass export into the chosen folder, then shows a completion message; a
			// cancelled folder dialog shows nothing.
			System.Windows.Forms.FolderBrowserDialog folderDlg = new FolderBrowserDialog();
			if (folderDlg.ShowDialog() == DialogResult.OK)
			{
				_worker.MassConvertDataToDorrinexDta(folderDlg.SelectedPath, barProgress, this, repositoryItemProgressBar);
				System.Windows.Forms.MessageBox.Show("Massenkonvertierung abgeschlossen", "DORRINEX");
			}
		}

		private void btnSuchen_ItemClick(object sender, ItemClickEventArgs e)
		{
			// Closing a modeless form disposes it, so a closed search window is replaced and
			// OnSearch hooked to the new one; an open one is only brought to the front.
			if (_searchDlg.IsDisposed == true)
			{
				_searchDlg = new SearchDlg();
				_searchDlg.OnSearch += new SearchDlg.OnSearchDelegate(_searchDlg_OnSearch);
			}
			if (_searchDlg.Visible)
			{
				_searchDlg.BringToFront();
			}
			else
			{
				_searchDlg.Show();
			}
		}

		/// <summary>
		/// SearchColumn sucht in einer Tabelle
		/// </summary>
		/// <param name="startColIndex"> Index ahb dem gesucht wird, default -1 für Suche von Anfang an</param>
		/// <returns>Ersten Index der passenden Spalte (-1 für Nichts gefunden)</returns>
		private int SearchColumn(BindSourceFile sourceFile, string searchString, int startColIndex)
		{
			// Search terms are separated by ';'. Each term must appear, case-insensitively, in
			// some column after startColIndex, not necessarily the same one, and the result is the
			// column where the last open term was found. Example: "konto;name" over Kontonr, Name,
			// Betrag from -1 returns 1.
			List<string> searchFilters = new List<string>(searchString.Split(';'));
			bool filterCompleted = false;
			// An empty search string yields one empty term, which every column contains, so the
			// first column after startColIndex is returned; a file without columns gives -1.
			List<string> columnNames = sourceFile.GetColumnList();
			// For Dorrinex and TaxFolder sources the column names come from data row FixedRowCount,
			// the third table row, when it exists.
			if ((_worker.Configuration.ConfigSourceType == ImportConfigurationBase.SourceType.Dorrinex) ||
				(_worker.Configuration.ConfigSourceType == ImportConfigurationBase.SourceType.TaxFolder))
			{
				BindSourceFileDataTable? dataTable = sourceFile.GetDataTable(_worker!, true);
				// Needs at least FixedRowCount + 1 = 3 rows; shorter tables keep the file's own
				// column list.
				if (dataTable != null && dataTable.Rows.Count >= (FixedRowCount + 1))
				{
					// User data field names of Row 3
					columnNames.Clear();
					foreach (var col in dataTable.Rows[FixedRowCount].ItemArray)
					{
						columnNames.Add(col!.ToString()!);
					}
				}
			}
			int i = 0;
			foreach (String colIter in columnNames)
			{
				String colIterLowerCase = colIter.ToLower();
				// Columns up to startColIndex are passed over, but i still counts them, so the
				// result is an absolute column index.
				if (i > startColIndex)
				{
					searchFilters.RemoveAll(delegate (string filterIter)
					{
						if (colIterLowerCase.Contains(filterIter.ToLower()))
						{
							return true;
						}
						return false;
					});
				}
				if (searchFilters.Count <= 0)
				{
					// Alle Filter zutreffend
					filterCompleted = true;
					break;
				}
				i++;
			}
			// Running out of columns with terms still open means no match.
			if (!filterCompleted)
			{
				i = -1;
			}
			return i;
		}

		private void _searchDlg_OnSearch(object sender, OnSearchEventArgs eventArgs)
		{
			BindSourceFile? sourceFileSearch = null;
			// Continuing, or searching only the current table, starts in the selected file (at the
			// focused column when continuing); a fresh search over all tables starts at the first
			// file from its beginning.
			if ((eventArgs.SearchFromCurrentPosition) || (eventArgs.SearchArea == OnSearchEventArgs.SearchAreaEnum.CurrentTable))
			{
				sourceFileSearch = viewSourceItems.GetCurrentSourceFile();
			}
			else
			{
				// Erste Position: Kontenplan oder Tarifliste
				List<BindSourceFile> sourceList = viewSourceItems.GetSourceFileList();
				if (sourceList.Count > 0)
				{
					sourceFileSearch = sourceList[0];
				}
			}
			if (sourceFileSearch != null)
			{
				BindSourceFile? sourceFileChange = null;
				int searchDlgPos = -1;
				if (gridViewSourceDataMain.FocusedColumn != null && eventArgs.SearchFromCurrentPosition) 
				{
					searchDlgPos = gridViewSourceDataMain.FocusedColumn.AbsoluteIndex;
				}
				int searchReturn = SearchColumn(sourceFileSearch, eventArgs.SearchString, searchDlgPos);
				// With no hit and all tables chosen, the files after the start file are tried from
				// their first column, wrapping round to the first file; the last pass reaches the
				// start file and searches it again from the beginning. With files A, B, C and
				// start B, the order is C, A, B.
				if ((searchReturn < 0) && (eventArgs.SearchArea == OnSearchEventArgs.SearchAreaEnum.AllTables))
				{
					List<BindSourceFile> sourceList = viewSourceItems.GetSourceFileList();
					int i = sourceList.IndexOf(sourceFileSearch);
					int sourceFileSearchPosStart = i;
					do
					{
						i += 1;
						if (i >= sourceList.Count)
						{
							i = 0;
						}
						searchReturn = SearchColumn(sourceList[i], eventArgs.SearchString, -1);
 						if (searchReturn >= 0)
						{
							sourceFileChange = sourceList[i];
							break;
						}
					} while (sourceFileSearchPosStart != i);
				}
				if (searchReturn >= 0)
				{
					bool bSetFocus = true;
					// A hit in another file selects that file first; a hit at the very column the
					// search started from means the wrap found nothing new, and the focus stays.
					if ((sourceFileChange != null) && (sourceFileChange != viewSourceItems.GetCurrentSourceFile()))
					{
						viewSourceItems.SelectSourceFile(sourceFileChange);
					}
					else if (searchReturn == searchDlgPos)
					{
						bSetFocus = false;
						eventArgs.Result = false;
						eventArgs.ResultMessage = "Kein weiteres Ergebnis gefunden.";
					}
					if (bSetFocus)
					{
						// The index counts the file's columns and is used directly as an index
						// into the grid's Columns.
						gridViewSourceDataMain.FocusedColumn = gridViewSourceDataMain.Columns[searchReturn];
						eventArgs.Result = true;
					}
				}
			}
			// Without a result, the default message is set unless a more specific one is already
			// there.
			if ((!eventArgs.Result) && (String.IsNullOrEmpty(eventArgs.ResultMessage)))
			{
				eventArgs.ResultMessage = "Es wurden keine Ergebnisse gefunden.";
			}
		}

		/// <summary>
		/// Opens the form modally for another caller: the data exchange buttons are hidden and the
		/// take-over button shown, and the given configuration and root path are loaded. On OK both
		/// ref values are replaced by the worker's current paths, with null becoming empty; any
		/// other result leaves them unchanged.
		/// </summary>
		public void ShowDialog(ref string configurationFile, ref string rootPath)
		{
			_dialogModus = true;
			barButtonPfadeNachDorrinexUebernehmen.Visibility = BarItemVisibility.Always;
			btnConvert.Visibility = BarItemVisibility.Never;
			btnImport.Visibility = BarItemVisibility.Never;
			btnExportToDta.Visibility = BarItemVisibility.Never;
			btnMassDtaExport.Visibility = BarItemVisibility.Never;
			if (!string.IsNullOrEmpty(configurationFile))
			{
				LoadConfiguration(configurationFile);
				// The root path is set after the load so it reaches the worker the load may have
				// put in place.
				_worker.DirectBindSourceRootPath = rootPath;
				RefreshSourceFiles();
				RefreshSourceDataColumns(false);
			}
			if (this.ShowDialog() == DialogResult.OK)
			{
				rootPath = "";
				configurationFile = "";
				if (_worker.DirectBindSourceRootPath != null)
				{
					rootPath = _worker.DirectBindSourceRootPath;
				}
				if (_worker.ConfigFilePath != null)
				{
					configurationFile = _worker.ConfigFilePath;
				}
			}
		}

		/// <summary>
		/// Asks only when the worker reports changes. Yes saves, asking for a path when none is
		/// known, and a cancelled dialog or a failed save keeps the form open; No closes without
		/// saving; Cancel keeps the form open.
		/// </summary>
		private bool CanClose()
		{
			bool bResult = true;
			if (_worker.ConfigurationChanged())
			{
				XmlDocument configurationDoc = new XmlDocument();
                _worker.Configuration!.SaveConfigurationToXmlDocument(ref configurationDoc);
				DialogResult saveResult = System.Windows.Forms.MessageBox.Show(Resources.MSG_SAVE_ON_CLOSE, "Importassistent", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
				if (saveResult == DialogResult.Yes)
				{
					if (string.IsNullOrEmpty(_worker.ConfigFilePath))
					{
						if (!SaveCurrentConfiguration(false, false))
						{
							bResult = false;
						}
					}
					else
					{
						bResult = _worker.SaveConfiguration(_worker.ConfigFilePath);
						if (!bResult)
						{
							System.Windows.Forms.MessageBox.Show(Resources.MSG_SAVE_FAILED, "Importassistent", MessageBoxButtons.OK, MessageBoxIcon.Error);
						}
					}
				}
				else if (saveResult == DialogResult.Cancel)
				{
					bResult = false;
				}
			}
			return bResult;
		}

		private void barButtonPfadeNachDorrinexUebernehmen_ItemClick(object sender, ItemClickEventArgs e)
		{
			// The only place that sets OK, which makes ShowDialog(ref, ref) hand back the paths;
			// FormClosing still asks about unsaved changes first.
			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			// A false result from CanClose cancels the close.
			e.Cancel = !CanClose();
		}

		/// <summary>
		/// Shifts the focus by move visible columns; a target outside 0 to count-1 is ignored, so a
		/// move of -1 from the first column does nothing.
		/// </summary>
		private void MoveCurrentColumnFocus(int move)
		{
			var index = gridViewSourceDataMain.VisibleColumns.IndexOf(gridViewSourceDataMain.FocusedColumn);
			index += move;
			if ((index >= 0) && (index < gridViewSourceDataMain.VisibleColumns.Count))
			{
				gridViewSourceDataMain.FocusedColumn = gridViewSourceDataMain.VisibleColumns[index];
			}
		}

		/// <summary>
		/// Asks the table to move everything from the focused visible column on to the left,
		/// repaints the rows without rebuilding the columns, and moves the focus one column left;
		/// an exception from the table is only shown as a message.
		/// </summary>
		private void btnMoveDataFieldsToLeft_ItemClick(object sender, ItemClickEventArgs e)
        {
            BindSourceFileDataTable? dataTable = gridSourceData.DataSource as BindSourceFileDataTable;
			
			int focusedColumnIndex = gridViewSourceDataMain.FocusedColumn.VisibleIndex;
			try
			{
				dataTable!.MoveAllColumnsToLeft(focusedColumnIndex);
				gridViewSourceDataMain.RefreshData();
				MoveCurrentColumnFocus(-1);
			}
            catch (Exception ex)
			{
				System.Windows.Forms.MessageBox.Show(ex.Message, "DORRINEX", MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
		}

		/// <summary>
		/// Mirror of the left shift: moves from the focused visible column on to the right and
		/// moves the focus one column right.
		/// </summary>
		private void btnMoveDataFieldsToRight_ItemClick(object sender, ItemClickEventArgs e)
        {
            BindSourceFileDataTable? dataTable = gridSourceData.DataSource as BindSourceFileDataTable;
            int focusedColumnIndex = gridViewSourceDataMain.FocusedColumn.VisibleIndex;
			try
			{
				dataTable!.MoveAllColumnsToRight(focusedColumnIndex);
				gridViewSourceDataMain.RefreshData();
				MoveCurrentColumnFocus(1);
			}
			catch (Exception ex)
			{
				System.Windows.Forms.MessageBox.Show(ex.Message, "DORRINEX", MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
		}

		/// <summary>
		/// Stores the switch in the user settings at once and redraws everything, since the
		/// available list, its grouping and the visible buttons depend on expert mode.
		/// </summary>
		private void barEditItemExpertenModus_EditValueChanged(object sender, EventArgs e)
		{
			_worker.ExpertMode = (bool)barEditItemExpertenModus.EditValue;
			Common.App.Anl.ImportTool.Properties.Settings.Default.ExpertMode = _worker.ExpertMode;
			Common.App.Anl.ImportTool.Properties.Settings.Default.Save();
			RefreshAll();
		}

		/// <summary>
		/// When the row-0 lookup opens on a column with a known source column, its list is replaced
		/// with the worker's suggestions for that column; an empty suggestion list keeps the full
		/// list.
		/// </summary>
		private void gridViewSourceDataMain_ShownEditor(object sender, EventArgs e)
		{
			ColumnView columnView = (ColumnView)sender;
			if (columnView != null)
            {
                GridLookUpEdit? gridLookUpEdit = columnView.ActiveEditor as GridLookUpEdit;

				if (gridLookUpEdit != null)
				{
					var focusedColumn = GetFocusedDataColumn();
					if (focusedColumn != null)
					{
						var dataFieldSuggestions = _worker.GetDataFieldSuggestionList(this.viewSourceItems.GetCurrentSourceFile()!.SourceFile, focusedColumn);
						if (dataFieldSuggestions.Count > 0)
						{
							gridLookUpEdit.Properties.DataSource = dataFieldSuggestions;
						}
					}
                }
			}
		}

		/// <summary>
		/// Shows the selected file's raw data in a separate non-modal form, with progress in the
		/// status bar; column captions come from table row 1 as far as that row has values. The
		/// progress is hidden at the end, also when no file is selected.
		/// </summary>
		private void btnShowDataGrid_ItemClick(object sender, ItemClickEventArgs e)
		{
			IProgress trace = new DxProgressBar(this, barProgress!, repositoryItemProgressBar!);
			var sourceFile = viewSourceItems.GetCurrentSourceFile();
			if (sourceFile != null)
			{
				var gridControl = new DevExpress.XtraGrid.GridControl();
				var table = sourceFile.GetRawData(trace);
				gridControl.DataSource = table;
				// Create a new Form for the data and Init Controls
				var form = new DevExpress.XtraEditors.XtraForm();
				form.Text = sourceFile.Title;
				form.Controls.Add(gridControl);
				gridControl.Dock = DockStyle.Fill;
				form.Show();
				if (gridControl.MainView is GridView gridView)
				{
					gridView.OptionsView.ColumnAutoWidth = false;
					gridView.OptionsView.ShowAutoFilterRow = true;
					var bindSourceColumns = table.Rows[1];
					for (int i = 0; i < gridView.Columns.Count; i++)
					{
						if (i < bindSourceColumns.ItemArray.Length)
						{
							gridView.Columns[i].Caption = bindSourceColumns.ItemArray[i]?.ToString();
						}
					}
					gridView.BestFitColumns(true);
				}
			}
			trace.Hide();
		}

		#endregion
	}
}
