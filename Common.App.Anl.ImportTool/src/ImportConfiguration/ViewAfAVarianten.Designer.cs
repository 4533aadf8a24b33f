namespace Common.App.Anl.ImportTool.ImportConfiguration
{
    partial class ViewAfAVarianten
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.gridControlAfAVarianten = new DevExpress.XtraGrid.GridControl();
            this.gridViewAfAVarianten = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colSelect = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemCheckSelected = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.colDorrinexNumber = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemTextEditDorrinexNumber = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.colName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemTextEditName = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.colErinnerungswert = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemTextEditDecimal = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.colErinnerungswertGWG = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colAfAAusweis = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemComboBoxAfAAusweis = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.colExternalID = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colExternalName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colAbschlBis = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemComboBoxAbschlBis = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlAfAVarianten)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewAfAVarianten)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckSelected)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditDorrinexNumber)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditDecimal)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBoxAfAAusweis)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBoxAbschlBis)).BeginInit();
            this.SuspendLayout();
            // 
            // gridControlAfAVarianten
            // 
            this.gridControlAfAVarianten.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridControlAfAVarianten.Location = new System.Drawing.Point(0, 0);
            this.gridControlAfAVarianten.MainView = this.gridViewAfAVarianten;
            this.gridControlAfAVarianten.Name = "gridControlAfAVarianten";
            this.gridControlAfAVarianten.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemTextEditDorrinexNumber,
            this.repositoryItemTextEditName,
            this.repositoryItemCheckSelected,
            this.repositoryItemComboBoxAfAAusweis,
            this.repositoryItemTextEditDecimal,
            this.repositoryItemComboBoxAbschlBis});
            this.gridControlAfAVarianten.Size = new System.Drawing.Size(717, 324);
            this.gridControlAfAVarianten.TabIndex = 0;
            this.gridControlAfAVarianten.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewAfAVarianten});
            // 
            // gridViewAfAVarianten
            // 
            this.gridViewAfAVarianten.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colSelect,
            this.colDorrinexNumber,
            this.colName,
            this.colErinnerungswert,
            this.colErinnerungswertGWG,
            this.colAfAAusweis,
            this.colExternalID,
            this.colExternalName,
            this.colAbschlBis});
            this.gridViewAfAVarianten.GridControl = this.gridControlAfAVarianten;
            this.gridViewAfAVarianten.Name = "gridViewAfAVarianten";
            this.gridViewAfAVarianten.OptionsCustomization.AllowColumnMoving = false;
            this.gridViewAfAVarianten.OptionsCustomization.AllowFilter = false;
            this.gridViewAfAVarianten.OptionsCustomization.AllowQuickHideColumns = false;
            this.gridViewAfAVarianten.OptionsView.ColumnAutoWidth = false;
            this.gridViewAfAVarianten.OptionsView.ShowGroupPanel = false;
            this.gridViewAfAVarianten.CellValueChanged += new DevExpress.XtraGrid.Views.Base.CellValueChangedEventHandler(this.gridViewAfAVarianten_CellValueChanged);
            this.gridViewAfAVarianten.CustomColumnDisplayText += new DevExpress.XtraGrid.Views.Base.CustomColumnDisplayTextEventHandler(this.gridViewAfAVarianten_CustomColumnDisplayText);
            // 
            // colSelect
            // 
            this.colSelect.Caption = " Übernehmen";
            this.colSelect.ColumnEdit = this.repositoryItemCheckSelected;
            this.colSelect.FieldName = "Uebernehmen";
            this.colSelect.MinWidth = 30;
            this.colSelect.Name = "colSelect";
            this.colSelect.OptionsColumn.FixedWidth = true;
            // 
            // repositoryItemCheckSelected
            // 
            this.repositoryItemCheckSelected.AutoHeight = false;
            this.repositoryItemCheckSelected.Caption = "Check";
            this.repositoryItemCheckSelected.Name = "repositoryItemCheckSelected";
            this.repositoryItemCheckSelected.EditValueChanging += new DevExpress.XtraEditors.Controls.ChangingEventHandler(this.repositoryItemCheckSelected_EditValueChanging);
            // 
            // colDorrinexNumber
            // 
            this.colDorrinexNumber.Caption = "Nr.";
            this.colDorrinexNumber.ColumnEdit = this.repositoryItemTextEditDorrinexNumber;
            this.colDorrinexNumber.FieldName = "DorrinexNumber";
            this.colDorrinexNumber.MinWidth = 23;
            this.colDorrinexNumber.Name = "colDorrinexNumber";
            this.colDorrinexNumber.OptionsColumn.FixedWidth = true;
            this.colDorrinexNumber.Visible = true;
            this.colDorrinexNumber.VisibleIndex = 0;
            this.colDorrinexNumber.Width = 23;
            // 
            // repositoryItemTextEditDorrinexNumber
            // 
            this.repositoryItemTextEditDorrinexNumber.AutoHeight = false;
            this.repositoryItemTextEditDorrinexNumber.Name = "repositoryItemTextEditDorrinexNumber";
            this.repositoryItemTextEditDorrinexNumber.ValidateOnEnterKey = true;
            this.repositoryItemTextEditDorrinexNumber.EditValueChanged += new System.EventHandler(this.repositoryItemTextEditDorrinexNumber_EditValueChanged);
            // 
            // colName
            // 
            this.colName.Caption = "Bezeichnung";
            this.colName.ColumnEdit = this.repositoryItemTextEditName;
            this.colName.FieldName = "DorrinexName";
            this.colName.MinWidth = 30;
            this.colName.Name = "colName";
            this.colName.Visible = true;
            this.colName.VisibleIndex = 1;
            this.colName.Width = 150;
            // 
            // repositoryItemTextEditName
            // 
            this.repositoryItemTextEditName.AutoHeight = false;
            this.repositoryItemTextEditName.Name = "repositoryItemTextEditName";
            this.repositoryItemTextEditName.EditValueChanged += new System.EventHandler(this.repositoryItemTextEditName_EditValueChanged);
            // 
            // colErinnerungswert
            // 
            this.colErinnerungswert.Caption = "Erin.W.";
            this.colErinnerungswert.ColumnEdit = this.repositoryItemTextEditDecimal;
            this.colErinnerungswert.DisplayFormat.FormatString = "f";
            this.colErinnerungswert.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.colErinnerungswert.FieldName = "Erinnerungswert";
            this.colErinnerungswert.MinWidth = 10;
            this.colErinnerungswert.Name = "colErinnerungswert";
            this.colErinnerungswert.OptionsColumn.FixedWidth = true;
            this.colErinnerungswert.Visible = true;
            this.colErinnerungswert.VisibleIndex = 2;
            // 
            // repositoryItemTextEditDecimal
            // 
            this.repositoryItemTextEditDecimal.AutoHeight = false;
            this.repositoryItemTextEditDecimal.Mask.EditMask = "f";
            this.repositoryItemTextEditDecimal.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.repositoryItemTextEditDecimal.Name = "repositoryItemTextEditDecimal";
            // 
            // colErinnerungswertGWG
            // 
            this.colErinnerungswertGWG.Caption = "Erin.W. GWG";
            this.colErinnerungswertGWG.ColumnEdit = this.repositoryItemTextEditDecimal;
            this.colErinnerungswertGWG.DisplayFormat.FormatString = "f";
            this.colErinnerungswertGWG.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.colErinnerungswertGWG.FieldName = "ErinnerungswertGWG";
            this.colErinnerungswertGWG.Name = "colErinnerungswertGWG";
            this.colErinnerungswertGWG.OptionsColumn.FixedWidth = true;
            this.colErinnerungswertGWG.Visible = true;
            this.colErinnerungswertGWG.VisibleIndex = 3;
            // 
            // colAfAAusweis
            // 
            this.colAfAAusweis.Caption = "AfA-Ausweis";
            this.colAfAAusweis.ColumnEdit = this.repositoryItemComboBoxAfAAusweis;
            this.colAfAAusweis.FieldName = "AfAAusweis";
            this.colAfAAusweis.MinWidth = 10;
            this.colAfAAusweis.Name = "colAfAAusweis";
            this.colAfAAusweis.OptionsColumn.FixedWidth = true;
            this.colAfAAusweis.Visible = true;
            this.colAfAAusweis.VisibleIndex = 4;
            this.colAfAAusweis.Width = 110;
            // 
            // repositoryItemComboBoxAfAAusweis
            // 
            this.repositoryItemComboBoxAfAAusweis.AutoHeight = false;
            this.repositoryItemComboBoxAfAAusweis.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemComboBoxAfAAusweis.EditFormat.FormatType = DevExpress.Utils.FormatType.Custom;
            this.repositoryItemComboBoxAfAAusweis.ExportMode = DevExpress.XtraEditors.Repository.ExportMode.DisplayText;
            this.repositoryItemComboBoxAfAAusweis.Items.AddRange(new object[] {
            "direkte Methode",
            "indirekte Methode"});
            this.repositoryItemComboBoxAfAAusweis.Name = "repositoryItemComboBoxAfAAusweis";
            this.repositoryItemComboBoxAfAAusweis.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.repositoryItemComboBoxAfAAusweis.ParseEditValue += new DevExpress.XtraEditors.Controls.ConvertEditValueEventHandler(this.repositoryItemComboBoxAfAAusweis_ParseEditValue);
            // 
            // colExternalID
            // 
            this.colExternalID.Caption = "Externe Nr.";
            this.colExternalID.FieldName = "ExternalID";
            this.colExternalID.MinWidth = 23;
            this.colExternalID.Name = "colExternalID";
            this.colExternalID.OptionsColumn.AllowEdit = false;
            this.colExternalID.OptionsColumn.FixedWidth = true;
            this.colExternalID.Visible = true;
            this.colExternalID.VisibleIndex = 6;
            this.colExternalID.Width = 63;
            // 
            // colExternalName
            // 
            this.colExternalName.Caption = "Externe Bezeichnung";
            this.colExternalName.FieldName = "ExternalName";
            this.colExternalName.MinWidth = 30;
            this.colExternalName.Name = "colExternalName";
            this.colExternalName.OptionsColumn.AllowEdit = false;
            this.colExternalName.Visible = true;
            this.colExternalName.VisibleIndex = 7;
            this.colExternalName.Width = 150;
            // 
            // colAbschlBis
            // 
            this.colAbschlBis.Caption = "Abschl. bis";
            this.colAbschlBis.ColumnEdit = this.repositoryItemComboBoxAbschlBis;
            this.colAbschlBis.FieldName = "AbschlBis";
            this.colAbschlBis.Name = "colAbschlBis";
            this.colAbschlBis.Visible = true;
            this.colAbschlBis.VisibleIndex = 5;
            // 
            // repositoryItemComboBoxAbschlBis
            // 
            this.repositoryItemComboBoxAbschlBis.AutoHeight = false;
            this.repositoryItemComboBoxAbschlBis.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemComboBoxAbschlBis.Name = "repositoryItemComboBoxAbschlBis";
            this.repositoryItemComboBoxAbschlBis.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.repositoryItemComboBoxAbschlBis.EditValueChanged += new System.EventHandler(this.repositoryItemComboBoxAbschlBis_EditValueChanged);
            // 
            // ViewAfAVarianten
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gridControlAfAVarianten);
            this.Name = "ViewAfAVarianten";
            this.Size = new System.Drawing.Size(717, 324);
            ((System.ComponentModel.ISupportInitialize)(this.gridControlAfAVarianten)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewAfAVarianten)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckSelected)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditDorrinexNumber)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditDecimal)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBoxAfAAusweis)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBoxAbschlBis)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraGrid.GridControl gridControlAfAVarianten;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEditDorrinexNumber;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEditName;
        private DevExpress.XtraGrid.Columns.GridColumn colSelect;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckSelected;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBoxAfAAusweis;
        internal DevExpress.XtraGrid.Columns.GridColumn colDorrinexNumber;
        internal DevExpress.XtraGrid.Columns.GridColumn colName;
        internal DevExpress.XtraGrid.Columns.GridColumn colExternalID;
        internal DevExpress.XtraGrid.Columns.GridColumn colErinnerungswert;
        internal DevExpress.XtraGrid.Columns.GridColumn colAfAAusweis;
        internal DevExpress.XtraGrid.Views.Grid.GridView gridViewAfAVarianten;
        internal DevExpress.XtraGrid.Columns.GridColumn colErinnerungswertGWG;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEditDecimal;
        internal DevExpress.XtraGrid.Columns.GridColumn colAbschlBis;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBoxAbschlBis;
        internal DevExpress.XtraGrid.Columns.GridColumn colExternalName;
    }
}
