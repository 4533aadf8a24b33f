namespace Common.App.Anl.ImportTool
{
    partial class ViewSourceItems
    {
        /// <summary> 
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Komponenten-Designer generierter Code

        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.gridControlSourceItems = new DevExpress.XtraGrid.GridControl();
            this.gridViewSourceItems = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colSourceItemsGroup = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colSourceItemsName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemSourceFilePictureEdit = new DevExpress.XtraEditors.Repository.RepositoryItemPictureEdit();
            this.contextMenuSourceItems = new System.Windows.Forms.ContextMenu();
            this.menuItemChooseOtherFile = new System.Windows.Forms.MenuItem();
            this.menuItemStartColumnDefinition = new System.Windows.Forms.MenuItem();
            this.toolTipControllerSourceFiles = new DevExpress.Utils.ToolTipController(this.components);
            this.resourceImageCollectionDorrinex24 = new Dorrinex.Resources.ImageCollections.ResourceImageCollection();
            this.chkAllItems = new DevExpress.XtraEditors.CheckEdit();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlSourceItems)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewSourceItems)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSourceFilePictureEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.resourceImageCollectionDorrinex24)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkAllItems.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // gridControlSourceItems
            // 
            this.gridControlSourceItems.Dock = System.Windows.Forms.DockStyle.Top;
            this.gridControlSourceItems.EmbeddedNavigator.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.gridControlSourceItems.Location = new System.Drawing.Point(0, 0);
            this.gridControlSourceItems.MainView = this.gridViewSourceItems;
            this.gridControlSourceItems.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.gridControlSourceItems.Name = "gridControlSourceItems";
            this.gridControlSourceItems.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemSourceFilePictureEdit});
            this.gridControlSourceItems.Size = new System.Drawing.Size(294, 451);
            this.gridControlSourceItems.TabIndex = 1;
            this.gridControlSourceItems.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewSourceItems});
            this.gridControlSourceItems.MouseUp += new System.Windows.Forms.MouseEventHandler(this.gridControlSourceItems_MouseUp);
            // 
            // gridViewSourceItems
            // 
            this.gridViewSourceItems.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colSourceItemsGroup,
            this.colSourceItemsName});
            this.gridViewSourceItems.DetailHeight = 431;
            this.gridViewSourceItems.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.RowFocus;
            this.gridViewSourceItems.GridControl = this.gridControlSourceItems;
            this.gridViewSourceItems.GroupCount = 1;
            this.gridViewSourceItems.Name = "gridViewSourceItems";
            this.gridViewSourceItems.OptionsMenu.EnableColumnMenu = false;
            this.gridViewSourceItems.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.gridViewSourceItems.OptionsView.ShowAutoFilterRow = true;
            this.gridViewSourceItems.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
            this.gridViewSourceItems.OptionsView.ShowGroupPanel = false;
            this.gridViewSourceItems.OptionsView.ShowIndicator = false;
            this.gridViewSourceItems.SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] {
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.colSourceItemsGroup, DevExpress.Data.ColumnSortOrder.Descending),
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.colSourceItemsName, DevExpress.Data.ColumnSortOrder.Ascending)});
            this.gridViewSourceItems.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.gridViewSourceItems_CustomDrawCell);
            this.gridViewSourceItems.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.gridViewSourceItems_FocusedRowChanged);
            this.gridViewSourceItems.CustomRowFilter += new DevExpress.XtraGrid.Views.Base.RowFilterEventHandler(this.gridViewSourceItems_CustomRowFilter);
            // 
            // colSourceItemsGroup
            // 
            this.colSourceItemsGroup.Caption = "Status";
            this.colSourceItemsGroup.FieldName = "Group";
            this.colSourceItemsGroup.MinWidth = 23;
            this.colSourceItemsGroup.Name = "colSourceItemsGroup";
            this.colSourceItemsGroup.OptionsColumn.AllowEdit = false;
            this.colSourceItemsGroup.Visible = true;
            this.colSourceItemsGroup.VisibleIndex = 0;
            this.colSourceItemsGroup.Width = 87;
            // 
            // colSourceItemsName
            // 
            this.colSourceItemsName.Caption = "Bezeichnung";
            this.colSourceItemsName.FieldName = "Title";
            this.colSourceItemsName.MinWidth = 23;
            this.colSourceItemsName.Name = "colSourceItemsName";
            this.colSourceItemsName.OptionsColumn.AllowEdit = false;
            this.colSourceItemsName.OptionsFilter.AutoFilterCondition = DevExpress.XtraGrid.Columns.AutoFilterCondition.Contains;
            this.colSourceItemsName.Visible = true;
            this.colSourceItemsName.VisibleIndex = 0;
            this.colSourceItemsName.Width = 87;
            // 
            // repositoryItemSourceFilePictureEdit
            // 
            this.repositoryItemSourceFilePictureEdit.Name = "repositoryItemSourceFilePictureEdit";
            // 
            // contextMenuSourceItems
            // 
            this.contextMenuSourceItems.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemChooseOtherFile,
            this.menuItemStartColumnDefinition});
            // 
            // menuItemChooseOtherFile
            // 
            this.menuItemChooseOtherFile.Index = 0;
            this.menuItemChooseOtherFile.Text = "Andere Datei auswählen";
            this.menuItemChooseOtherFile.Click += new System.EventHandler(this.menuItemChooseOtherFile_Click);
            // 
            // menuItemStartColumnDefinition
            // 
            this.menuItemStartColumnDefinition.Index = 1;
            this.menuItemStartColumnDefinition.Text = "Spalten definieren";
            this.menuItemStartColumnDefinition.Click += new System.EventHandler(this.menuItemStartColumnDefinition_Click);
            // 
            // toolTipControllerSourceFiles
            // 
            this.toolTipControllerSourceFiles.GetActiveObjectInfo += new DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventHandler(this.toolTipControllerSourceFiles_GetActiveObjectInfo);
            // 
            // resourceImageCollectionDorrinex24
            // 
            this.resourceImageCollectionDorrinex24.ImageSize = new System.Drawing.Size(30, 30);
            this.resourceImageCollectionDorrinex24.ImageStream = null;
            this.resourceImageCollectionDorrinex24.IsDpiAware = DevExpress.Utils.DefaultBoolean.True;
            this.resourceImageCollectionDorrinex24.ListKey = "Images24";
            // 
            // chkAllItems
            // 
            this.chkAllItems.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.chkAllItems.Location = new System.Drawing.Point(0, 459);
            this.chkAllItems.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.chkAllItems.Name = "chkAllItems";
            this.chkAllItems.Properties.Caption = "Alle Dateitypen anzeigen";
            this.chkAllItems.Size = new System.Drawing.Size(294, 20);
            this.chkAllItems.TabIndex = 2;
            this.chkAllItems.CheckedChanged += new System.EventHandler(this.chkAllItems_CheckedChanged);
            // 
            // ViewSourceItems
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.chkAllItems);
            this.Controls.Add(this.gridControlSourceItems);
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Name = "ViewSourceItems";
            this.Size = new System.Drawing.Size(294, 479);
            ((System.ComponentModel.ISupportInitialize)(this.gridControlSourceItems)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewSourceItems)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSourceFilePictureEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.resourceImageCollectionDorrinex24)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkAllItems.Properties)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
        private DevExpress.XtraGrid.GridControl gridControlSourceItems;
        private DevExpress.XtraGrid.Views.Grid.GridView gridViewSourceItems;
        private DevExpress.XtraGrid.Columns.GridColumn colSourceItemsGroup;
        private DevExpress.XtraGrid.Columns.GridColumn colSourceItemsName;
        private DevExpress.XtraEditors.Repository.RepositoryItemPictureEdit repositoryItemSourceFilePictureEdit;
        private System.Windows.Forms.ContextMenu contextMenuSourceItems;
        private System.Windows.Forms.MenuItem menuItemChooseOtherFile;
        private DevExpress.Utils.ToolTipController toolTipControllerSourceFiles;
        private Dorrinex.Resources.ImageCollections.ResourceImageCollection resourceImageCollectionDorrinex24;
        private System.Windows.Forms.MenuItem menuItemStartColumnDefinition;
        private DevExpress.XtraEditors.CheckEdit chkAllItems;
    }
}
