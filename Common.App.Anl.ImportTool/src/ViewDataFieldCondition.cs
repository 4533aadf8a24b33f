/*
 * Edits the condition list of one data field in a DevExpress grid. Each row holds a source column,
 * a comparer, a value, a value mode and an optional other target field. Init must run first: it
 * binds the grid to the field's list and fills the item cache, and until then CustomRowCellEdit
 * leaves the default editors. CustomRowCellEdit picks each cell's editor, building the value
 * editor from the mappings of a row's column. CustomColumnDisplayText adds mapping captions and
 * group names to the shown text.
 */
namespace Common.App.Anl.ImportTool
{
    using DevExpress.XtraEditors;
    using DevExpress.XtraEditors.Repository;
    using DevExpress.XtraGrid;
    using DevExpress.XtraGrid.Columns;
    using DevExpress.XtraGrid.Views.Grid;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;


    public class ViewDataFieldCondition : DevExpress.XtraEditors.XtraUserControl
    {
	    /// <summary>
	    /// Keyed by DorrinexID and rebuilt on every Init.
	    /// </summary>
	    private Dictionary<string, Model.BindDataFieldItem> _dataFieldItemCache = new Dictionary<string, Model.BindDataFieldItem>();
        /// <summary>
        /// Mapping lists keyed by source column name and filled lazily by GetDataFieldMappings;
        /// Init does not clear it, so entries stay for the control's lifetime.
        /// </summary>
        private Dictionary<string, Model.BindDataFieldMappingList> _dataFieldMappingsCache = new Dictionary<string, Model.BindDataFieldMappingList>();

        private Model.Worker _worker;
        private Model.BindSourceFile _sourceFile;
	    private Model.BindDataFieldItem _dataFieldItem;
        private DataFieldLookUpEdit _targetDorrinexIdPicker;
        private RepositoryItemComboBox _werteModusComboBox;

        private System.ComponentModel.IContainer components = null;
        private DevExpress.XtraEditors.LabelControl lblIntro;
        private DevExpress.XtraGrid.GridControl gridDataFieldConditions;
        private DevExpress.XtraGrid.Views.Grid.GridView gridViewDataFieldConditions;
        private DevExpress.XtraGrid.Columns.GridColumn colSpalteCaption;
        private DevExpress.XtraGrid.Columns.GridColumn colCompareType;
        private DevExpress.XtraGrid.Columns.GridColumn colValue;
        private DevExpress.XtraGrid.Columns.GridColumn colTargetDorrinexID;
        private DevExpress.XtraGrid.Columns.GridColumn colModus;

        public ViewDataFieldCondition()
	    {
		    InitializeComponent();
	    }

        public void Init(Model.BindDataFieldItem dataField, Model.BindSourceFile sourceFile, Model.Worker worker)
	    {
		    _sourceFile = sourceFile;
		    _dataFieldItem = dataField;
		    _worker = worker;

			// The grid is bound to the field's own condition list, so rows added or deleted in the
			// grid change that list.
			this.gridDataFieldConditions.DataSource = dataField.DataFieldConditions;

            _dataFieldItemCache.Clear();
            foreach (Model.BindDataFieldItem item in worker.GetAvailableDataFields(_worker.ExpertMode))
            {
        	    // Dictionary.Add throws if two available fields share an DorrinexID.
        	    _dataFieldItemCache.Add(item.DorrinexID, item);
            }
        }

        /// <summary>
        /// Returns null for any index outside 0 to Count-1, so callers get null rather than an
        /// exception.
        /// </summary>
        private Model.BindDataFieldCondition GetConditionByDataSourceIndex(int dataSourceIndex)
	    {
            Model.BindDataFieldCondition condition = null;

            if ((dataSourceIndex >= 0) && (dataSourceIndex < _dataFieldItem.DataFieldConditions.Count))
		    {
			    condition = _dataFieldItem.DataFieldConditions[dataSourceIndex];
		    }
		    return condition;
	    }

        /// <summary>
        /// Converts a grid row handle, which follows the view's row order, to a list index before
        /// the lookup.
        /// </summary>
        private Model.BindDataFieldCondition GetConditionAt(int rowHandle)
	    {
            return GetConditionByDataSourceIndex(gridViewDataFieldConditions.GetDataSourceRowIndex(rowHandle));
	    }

        private Model.BindDataFieldCondition GetFocusedCondition()
	    {
            return GetConditionByDataSourceIndex(gridViewDataFieldConditions.GetFocusedDataSourceRowIndex());
	    }

	    private RepositoryItemComboBox InitColumnComboBox()
	    {
		    RepositoryItemComboBox spaltenBox = null;

		    // With no source file or no columns this returns null rather than an empty editor.
		    var columns = _sourceFile?.GetColumnList();
		    if (columns?.Count > 0)
		    {
			    spaltenBox = new RepositoryItemComboBox();
			    // The blank first entry lets the user clear the column choice.
			    spaltenBox.Items.Add(string.Empty);
			    spaltenBox.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			    foreach (string spalte in columns)
			    {
				    spaltenBox.Items.Add(spalte);
			    }
			    // Each pick posts the edit and prunes empty rows.
			    spaltenBox.SelectedIndexChanged +=
				    new EventHandler(comboBoxEdit_SelectedIndexChanged);
		    }
		    return spaltenBox;
	    }

	    private RepositoryItemComboBox InitCompareTypeComboBox()
	    {
		    // Only the two comparer strings can be chosen, because typing is disabled.
		    RepositoryItemComboBox result = new RepositoryItemComboBox{Items= { "=", "!=" }};

			// SSt#775: TextEditStyles define if the combobox can be edited
			result.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;

		    result.SelectedIndexChanged += new EventHandler(comboBoxEdit_SelectedIndexChanged);
		    return result;
	    }

	    private void comboBoxEdit_SelectedIndexChanged(object sender, EventArgs e)
	    {
            // PostEditor writes the new choice into the condition first, so RemoveEmptyItems and
            // RefreshData see it and not the old value.
            gridViewDataFieldConditions.PostEditor();
            // The cast yields null if the grid is bound to another list type, and then only the
            // refresh runs.
            var conditionList = gridViewDataFieldConditions.DataSource as Model.BindDataFieldConditionList;
			if (conditionList != null)
			{
				conditionList.RemoveEmptyItems();
			}
			gridViewDataFieldConditions.RefreshData();
	    }

	    /// <summary>
	    /// Looks up a column's mappings once and caches them. If the column has no data field,
	    /// nothing is cached, so the lookup repeats on the next call and returns null again.
	    /// </summary>
	    private Model.BindDataFieldMappingList GetDataFieldMappings(string spalte)
	    {
		    Model.BindDataFieldMappingList dataMappings = null;
            if (!_dataFieldMappingsCache.TryGetValue(spalte, out dataMappings))
		    {
			    Model.BindDataFieldItem dataField = _sourceFile.GetDataFieldByColumn(spalte);
			    if (dataField != null)
			    {
				    dataMappings = dataField.GetDataFieldMappings(_sourceFile);
				    _dataFieldMappingsCache.Add(spalte, dataMappings);
			    }
		    }

		    return dataMappings;
	    }

	    private RepositoryItemComboBox InitValueComboBox()
	    {
		    RepositoryItemComboBox valueBox = null;

		    // The mappings come from the column chosen in the focused row.
		    Model.BindDataFieldCondition condition = GetFocusedCondition();
		    if (condition != null)
		    {
			    Model.BindDataFieldMappingList dataMappings = GetDataFieldMappings(condition.BindSpalte);
			    if ((dataMappings != null) && (dataMappings.Count > 0))
			    {
				    valueBox = new RepositoryItemComboBox();
				    foreach (Model.BindDataFieldMapping dataMapping in dataMappings)
				    {
					    valueBox.Items.Add(new DataMappingComboItem(dataMapping));
				    }

				    // Selecting an item goes to comboBox_SelectedIndexChanged, which stores the
				    // mapping's external value.
				    valueBox.SelectedIndexChanged += new EventHandler(comboBox_SelectedIndexChanged);
			    }
		    }

		    return valueBox;
	    }

	    private DataFieldLookUpEdit InitTargetDorrinexIdPicker()
	    {
		    // Built from the data field of the first call, so later Init calls with another field
		    // keep this picker and its group list.
		    if (_targetDorrinexIdPicker == null)
		    {
			    List<string> _groupNames = new List<string>();

			    _groupNames.Add(_dataFieldItem.GroupName);

			    _targetDorrinexIdPicker = new DataFieldLookUpEdit(_worker, _groupNames, gridViewDataFieldConditions);
		    }

		    return _targetDorrinexIdPicker;
	    }

        private RepositoryItemComboBox InitWerteModusPicker()
        {
            if (_werteModusComboBox == null)
            {
                _werteModusComboBox = new RepositoryItemComboBox();
                _werteModusComboBox.Items.Add("Ersetzen");
                _werteModusComboBox.Items.Add("Addieren");
                _werteModusComboBox.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            }

            return _werteModusComboBox;
        }

        private void gridViewDataFieldConditions_CustomRowCellEdit(object sender, CustomRowCellEditEventArgs e)
	    {
		    // Before Init no worker is set, and the grid keeps its default editors.
		    if (_worker == null)
		    {
			    return;
		    }

		    // Columns are matched by Name, so renaming a designer column removes its custom
		    // editor.
		    if (e.Column.Name.Equals(colSpalteCaption.Name))
		    {
			    e.RepositoryItem = this.InitColumnComboBox();
		    }
		    else if (e.Column.Name.Equals(colCompareType.Name))
		    {
			    e.RepositoryItem = this.InitCompareTypeComboBox();
		    }
		    else if (e.Column.Name.Equals(colValue.Name))
		    {
			    e.RepositoryItem = this.InitValueComboBox();
		    }
		    else if (e.Column.Name.Equals(colTargetDorrinexID.Name))
		    {
			    e.RepositoryItem = this.InitTargetDorrinexIdPicker();
		    }
            else if (e.Column.Name.Equals(colModus.Name))
            {
                e.RepositoryItem = this.InitWerteModusPicker();
            }
        }

	    private void comboBox_SelectedIndexChanged(object sender, EventArgs e)
	    {
		    DevExpress.XtraEditors.ComboBoxEdit comboBox = sender as DevExpress.XtraEditors.ComboBoxEdit;
		    if (comboBox != null)
		    {
			    var mappingItem = comboBox.EditValue as DataMappingComboItem;
			    if (mappingItem != null)
			    {
				    // Writes the mapping's ExternalValue rather than the combo item, so BindValue
				    // stays a plain value; for example, picking "Land (10)" stores 10.
				    gridViewDataFieldConditions.SetFocusedValue(mappingItem.Mapping.ExternalValue);
			    }
		    }
	    }

	    /// <summary>
	    /// Only the shown text changes; the stored values stay as they are.
	    /// </summary>
	    private void gridViewDataFieldConditions_CustomColumnDisplayText(object sender, DevExpress.XtraGrid.Views.Base.CustomColumnDisplayTextEventArgs e)
	    {
		    if (e.Column.Name.Equals(colValue.Name))
		    { // BUG 2031

			    // If no condition, mapping list or matching mapping is found, the grid's own text
			    // is kept.
			    Model.BindDataFieldCondition condition = GetConditionAt(e.ListSourceRowIndex);
			    if (condition != null)
			    {
				    Model.BindDataFieldMappingList dataMappingList = GetDataFieldMappings(condition.BindSpalte);
				    if ((dataMappingList != null) && (dataMappingList.Count > 0))
				    {
					    // Takes the first mapping whose ExternalValue equals the stored value.
					    Model.BindDataFieldMapping mapping = dataMappingList.Find(item => { return item.ExternalValue.Equals(condition.BindValue); });
					    if (mapping != null)
					    {
						    // For example, value 10 with caption Land shows as "10 (Land)", the
						    // reverse order of the combo items.
						    e.DisplayText = String.Format("{0} ({1})", condition.BindValue, mapping.Caption);
						    return;
					    }
				    }
			    }
		    }
		    else if (e.Column.Name.Equals(colTargetDorrinexID.Name))
		    {
			    // Only a data field object gets the caption and group text; any other value keeps
			    // its default text.
			    Model.BindDataFieldItem dataField = e.Value as Model.BindDataFieldItem;
			    if (dataField != null)
			    {
				    e.DisplayText = String.Format("{0} ({1})", dataField.Caption, dataField.GroupName);
			    }
		    }
	    }

        #region Windows Form Designer generated code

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
            this.lblIntro = new DevExpress.XtraEditors.LabelControl();
            this.gridDataFieldConditions = new DevExpress.XtraGrid.GridControl();
            this.gridViewDataFieldConditions = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colSpalteCaption = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colCompareType = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colValue = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colModus = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colTargetDorrinexID = new DevExpress.XtraGrid.Columns.GridColumn();
            ((System.ComponentModel.ISupportInitialize)(this.gridDataFieldConditions)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewDataFieldConditions)).BeginInit();
            this.SuspendLayout();
            // 
            // lblIntro
            // 
            this.lblIntro.Location = new System.Drawing.Point(3, 4);
            this.lblIntro.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.lblIntro.Name = "lblIntro";
            this.lblIntro.Size = new System.Drawing.Size(538, 16);
            this.lblIntro.TabIndex = 0;
            this.lblIntro.Text = "Die aktuelle Spalte nur verwenden, wenn mindestens eine der folgenden Bedingungen zutrifft:";
            // 
            // gridDataFieldConditions
            // 
            this.gridDataFieldConditions.EmbeddedNavigator.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.gridDataFieldConditions.Location = new System.Drawing.Point(3, 27);
            this.gridDataFieldConditions.MainView = this.gridViewDataFieldConditions;
            this.gridDataFieldConditions.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.gridDataFieldConditions.Name = "gridDataFieldConditions";
            this.gridDataFieldConditions.Size = new System.Drawing.Size(866, 246);
            this.gridDataFieldConditions.TabIndex = 1;
            this.gridDataFieldConditions.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewDataFieldConditions});
            // 
            // gridViewDataFieldConditions
            // 
            this.gridViewDataFieldConditions.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colSpalteCaption,
            this.colCompareType,
            this.colValue,
            this.colModus,
            this.colTargetDorrinexID});
            this.gridViewDataFieldConditions.GridControl = this.gridDataFieldConditions;
            this.gridViewDataFieldConditions.Name = "gridViewDataFieldConditions";
            this.gridViewDataFieldConditions.OptionsBehavior.AllowAddRows = DevExpress.Utils.DefaultBoolean.True;
            this.gridViewDataFieldConditions.OptionsBehavior.AllowDeleteRows = DevExpress.Utils.DefaultBoolean.True;
            this.gridViewDataFieldConditions.OptionsCustomization.AllowColumnMoving = false;
            this.gridViewDataFieldConditions.OptionsCustomization.AllowColumnResizing = false;
            this.gridViewDataFieldConditions.OptionsCustomization.AllowFilter = false;
            this.gridViewDataFieldConditions.OptionsCustomization.AllowGroup = false;
            this.gridViewDataFieldConditions.OptionsCustomization.AllowQuickHideColumns = false;
            this.gridViewDataFieldConditions.OptionsCustomization.AllowSort = false;
            this.gridViewDataFieldConditions.OptionsFilter.AllowFilterEditor = false;
            this.gridViewDataFieldConditions.OptionsFind.AllowFindPanel = false;
            this.gridViewDataFieldConditions.OptionsMenu.EnableColumnMenu = false;
            this.gridViewDataFieldConditions.OptionsMenu.EnableFooterMenu = false;
            this.gridViewDataFieldConditions.OptionsMenu.EnableGroupPanelMenu = false;
            this.gridViewDataFieldConditions.OptionsView.NewItemRowPosition = DevExpress.XtraGrid.Views.Grid.NewItemRowPosition.Bottom;
            this.gridViewDataFieldConditions.OptionsView.ShowGroupPanel = false;
            this.gridViewDataFieldConditions.OptionsView.ShowIndicator = false;
            this.gridViewDataFieldConditions.CustomRowCellEdit += new DevExpress.XtraGrid.Views.Grid.CustomRowCellEditEventHandler(this.gridViewDataFieldConditions_CustomRowCellEdit);
            this.gridViewDataFieldConditions.CustomColumnDisplayText += new DevExpress.XtraGrid.Views.Base.CustomColumnDisplayTextEventHandler(this.gridViewDataFieldConditions_CustomColumnDisplayText);
            // 
            // colSpalteCaption
            // 
            this.colSpalteCaption.Caption = "Spalte";
            this.colSpalteCaption.FieldName = "BindSpalte";
            this.colSpalteCaption.Name = "colSpalteCaption";
            this.colSpalteCaption.Visible = true;
            this.colSpalteCaption.VisibleIndex = 0;
            this.colSpalteCaption.Width = 106;
            // 
            // colCompareType
            // 
            this.colCompareType.AppearanceCell.Options.UseTextOptions = true;
            this.colCompareType.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.colCompareType.Caption = "    ";
            this.colCompareType.FieldName = "BindComparer";
            this.colCompareType.Name = "colCompareType";
            this.colCompareType.Visible = true;
            this.colCompareType.VisibleIndex = 1;
            this.colCompareType.Width = 42;
            // 
            // colValue
            // 
            this.colValue.Caption = "Wert";
            this.colValue.FieldName = "BindValue";
            this.colValue.Name = "colValue";
            this.colValue.Visible = true;
            this.colValue.VisibleIndex = 2;
            this.colValue.Width = 250;
            // 
            // colModus
            // 
            this.colModus.Caption = "Wertmodus";
            this.colModus.FieldName = "BindModus";
            this.colModus.Name = "colModus";
            this.colModus.Visible = true;
            this.colModus.VisibleIndex = 3;
            // 
            // colTargetDorrinexID
            // 
            this.colTargetDorrinexID.Caption = "Abweichendes Datenfeld (optional)";
            this.colTargetDorrinexID.FieldName = "BindTargetDorrinexID";
            this.colTargetDorrinexID.Name = "colTargetDorrinexID";
            this.colTargetDorrinexID.Visible = true;
            this.colTargetDorrinexID.VisibleIndex = 4;
            this.colTargetDorrinexID.Width = 342;
            // 
            // ViewDataFieldCondition
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gridDataFieldConditions);
            this.Controls.Add(this.lblIntro);
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Name = "ViewDataFieldCondition";
            this.Size = new System.Drawing.Size(873, 331);
            ((System.ComponentModel.ISupportInitialize)(this.gridDataFieldConditions)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewDataFieldConditions)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
	}

	/// <summary>
	/// Wraps one mapping so the value combo can list it and the selection handler can still reach
	/// the mapping.
	/// </summary>
	internal class DataMappingComboItem
	{
		private Model.BindDataFieldMapping _mapping;

		public DataMappingComboItem(Model.BindDataFieldMapping mapping)
		{
			_mapping = mapping;
		}

		public Model.BindDataFieldMapping Mapping
		{
			get { return _mapping; }
		}

		/// <summary>
		/// Caption comes first, then the value; for example, "Land (10)".
		/// </summary>
		public override string ToString()
		{
			// BUG 2037
			return String.Format("{0} ({1})", _mapping.Caption, _mapping.ExternalValue);
		}
	}
}
