namespace Common.App.Anl.ImportTool.ProjektdatenImport
{
    partial class PruefProtokollGrid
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
            this.gridControlWgs = new DevExpress.XtraGrid.GridControl();
            this.gridViewWgs = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colWirtschaftsjahr = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colFibuKonto = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colWg = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colAfAVariante = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colPrueffeld = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colValExtern = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colValSoftware = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colUebernehmen = new DevExpress.XtraGrid.Columns.GridColumn();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlWgs)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewWgs)).BeginInit();
            this.SuspendLayout();
            // 
            // gridControlWgs
            // 
            this.gridControlWgs.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridControlWgs.EmbeddedNavigator.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.gridControlWgs.Location = new System.Drawing.Point(0, 0);
            this.gridControlWgs.MainView = this.gridViewWgs;
            this.gridControlWgs.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.gridControlWgs.Name = "gridControlWgs";
            this.gridControlWgs.Size = new System.Drawing.Size(1353, 559);
            this.gridControlWgs.TabIndex = 1;
            this.gridControlWgs.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewWgs});
            // 
            // gridViewWgs
            // 
            this.gridViewWgs.Appearance.EvenRow.BackColor = System.Drawing.Color.White;
            this.gridViewWgs.Appearance.EvenRow.Options.UseBackColor = true;
            this.gridViewWgs.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colWirtschaftsjahr,
            this.colFibuKonto,
            this.colWg,
            this.colAfAVariante,
            this.colPrueffeld,
            this.colValExtern,
            this.colValSoftware,
            this.colUebernehmen});
            this.gridViewWgs.GridControl = this.gridControlWgs;
            this.gridViewWgs.GroupCount = 4;
            this.gridViewWgs.Name = "gridViewWgs";
            this.gridViewWgs.OptionsCustomization.AllowColumnMoving = false;
            this.gridViewWgs.OptionsCustomization.AllowFilter = false;
            this.gridViewWgs.OptionsCustomization.AllowGroup = false;
            this.gridViewWgs.OptionsView.EnableAppearanceEvenRow = true;
            this.gridViewWgs.OptionsView.ShowDetailButtons = false;
            this.gridViewWgs.OptionsView.ShowGroupPanel = false;
            this.gridViewWgs.OptionsView.ShowIndicator = false;
            this.gridViewWgs.SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] {
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.colWirtschaftsjahr, DevExpress.Data.ColumnSortOrder.Ascending),
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.colFibuKonto, DevExpress.Data.ColumnSortOrder.Ascending),
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.colWg, DevExpress.Data.ColumnSortOrder.Ascending),
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.colAfAVariante, DevExpress.Data.ColumnSortOrder.Ascending)});
            this.gridViewWgs.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.gridViewWgs_CustomDrawCell);
            this.gridViewWgs.CustomRowCellEdit += new DevExpress.XtraGrid.Views.Grid.CustomRowCellEditEventHandler(this.gridViewWgs_CustomRowCellEdit);
            this.gridViewWgs.CellValueChanging += new DevExpress.XtraGrid.Views.Base.CellValueChangedEventHandler(this.gridViewWgs_CellValueChanging);
            this.gridViewWgs.DoubleClick += new System.EventHandler(this.gridViewWgs_DoubleClick);
            // 
            // colWirtschaftsjahr
            // 
            this.colWirtschaftsjahr.Caption = "Wirtschaftsjahr";
            this.colWirtschaftsjahr.FieldName = "Wirtschaftsjahr";
            this.colWirtschaftsjahr.Name = "colWirtschaftsjahr";
            this.colWirtschaftsjahr.OptionsColumn.AllowEdit = false;
            this.colWirtschaftsjahr.Visible = true;
            this.colWirtschaftsjahr.VisibleIndex = 0;
            this.colWirtschaftsjahr.Width = 83;
            // 
            // colFibuKonto
            // 
            this.colFibuKonto.Caption = "Konto";
            this.colFibuKonto.FieldName = "FibuKontoNummer";
            this.colFibuKonto.Name = "colFibuKonto";
            this.colFibuKonto.OptionsColumn.AllowEdit = false;
            this.colFibuKonto.Visible = true;
            this.colFibuKonto.VisibleIndex = 1;
            // 
            // colWg
            // 
            this.colWg.Caption = "Wirtschaftsgut";
            this.colWg.FieldName = "WirtschaftsgutNummerUndBezeichnung";
            this.colWg.Name = "colWg";
            this.colWg.OptionsColumn.AllowEdit = false;
            this.colWg.Visible = true;
            this.colWg.VisibleIndex = 2;
            this.colWg.Width = 136;
            // 
            // colAfAVariante
            // 
            this.colAfAVariante.Caption = "AfA-Variante";
            this.colAfAVariante.FieldName = "AfAVariante";
            this.colAfAVariante.Name = "colAfAVariante";
            this.colAfAVariante.OptionsColumn.AllowEdit = false;
            this.colAfAVariante.Visible = true;
            this.colAfAVariante.VisibleIndex = 0;
            this.colAfAVariante.Width = 145;
            // 
            // colPrueffeld
            // 
            this.colPrueffeld.Caption = "Prüffeld";
            this.colPrueffeld.FieldName = "PruefFeld";
            this.colPrueffeld.Name = "colPrueffeld";
            this.colPrueffeld.OptionsColumn.AllowEdit = false;
            this.colPrueffeld.Visible = true;
            this.colPrueffeld.VisibleIndex = 1;
            this.colPrueffeld.Width = 322;
            // 
            // colValExtern
            // 
            this.colValExtern.Caption = "Fremdsystem";
            this.colValExtern.FieldName = "ValueExtern";
            this.colValExtern.Name = "colValExtern";
            this.colValExtern.OptionsColumn.AllowEdit = false;
            this.colValExtern.Visible = true;
            this.colValExtern.VisibleIndex = 2;
            this.colValExtern.Width = 394;
            // 
            // colValSoftware
            // 
            this.colValSoftware.Caption = "DORRINEX";
            this.colValSoftware.FieldName = "ValueSoftware";
            this.colValSoftware.Name = "colValSoftware";
            this.colValSoftware.OptionsColumn.AllowEdit = false;
            this.colValSoftware.Visible = true;
            this.colValSoftware.VisibleIndex = 3;
            this.colValSoftware.Width = 531;
            // 
            // colUebernehmen
            // 
            this.colUebernehmen.Caption = "Übernehmen";
            this.colUebernehmen.FieldName = "Import";
            this.colUebernehmen.Name = "colUebernehmen";
            this.colUebernehmen.OptionsColumn.AllowSize = false;
            this.colUebernehmen.OptionsColumn.FixedWidth = true;
            this.colUebernehmen.Visible = true;
            this.colUebernehmen.VisibleIndex = 0;
            this.colUebernehmen.Width = 104;
            // 
            // PruefProtokollGrid
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gridControlWgs);
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Name = "PruefProtokollGrid";
            this.Size = new System.Drawing.Size(1353, 559);
            ((System.ComponentModel.ISupportInitialize)(this.gridControlWgs)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewWgs)).EndInit();
            this.ResumeLayout(false);
        }

        private DevExpress.XtraGrid.GridControl gridControlWgs;
        private DevExpress.XtraGrid.Views.Grid.GridView gridViewWgs;
        private DevExpress.XtraGrid.Columns.GridColumn colWirtschaftsjahr;
        private DevExpress.XtraGrid.Columns.GridColumn colFibuKonto;
        private DevExpress.XtraGrid.Columns.GridColumn colWg;
        private DevExpress.XtraGrid.Columns.GridColumn colAfAVariante;
        private DevExpress.XtraGrid.Columns.GridColumn colPrueffeld;
        private DevExpress.XtraGrid.Columns.GridColumn colValExtern;
        private DevExpress.XtraGrid.Columns.GridColumn colValSoftware;
        private DevExpress.XtraGrid.Columns.GridColumn colUebernehmen;
    }
}
