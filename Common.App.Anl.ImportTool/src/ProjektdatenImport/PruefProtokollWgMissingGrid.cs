/*
 * Shows validation lines in a grouped DevExpress grid where the user picks which Wirtschaftsgüter
 * to import via the checkbox column bound to each line's Import flag. Init binds the list and
 * picks the grouping for single- or multi-variant mode. SetWgImportModus then writes Import on
 * every bound line from the chosen mode and ZeigtWgOhneDifferenzen. Edits in the grid raise
 * OnImportSelectionChanged, and the display-text handler trims variant group captions in
 * single-variant mode.
 */
namespace Common.App.Anl.ImportTool.ProjektdatenImport
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using static Common.Business.Anl.ImportTool.Configuration.ImportOptions;
    using Common.App.Anl.ImportTool.Model;
    using DevExpress.Data;
    using DevExpress.XtraEditors;
    using DevExpress.XtraGrid;
    using DevExpress.XtraGrid.Columns;
    using DevExpress.XtraGrid.Views.Base;
    using DevExpress.XtraGrid.Views.Grid;

    public class PruefProtokollWgMissingGrid : XtraUserControl
    {
        /// <summary>
        /// Read by the display-text handler, so it must be set in Init before the grid is bound.
        /// </summary>
        private bool _mehrereAfAVarianten;

        private IContainer components;
        private GridControl gridControlWgs;
        private GridView gridViewWgs;
        private GridColumn colWirtschaftsjahr;
        private GridColumn colFibuKonto;
        private GridColumn colWg;
        private GridColumn colAfAVariante;
        private GridColumn colImport;

        public delegate void ImportSelectionChangedDelegate();

        /// <summary>
        /// Read only by SetWgImportModus in the Update and NewAndUpdate cases, so set it before
        /// that call; changing it later does not recompute the checkboxes.
        /// </summary>
        public bool ZeigtWgOhneDifferenzen { get; set; }

        public event ImportSelectionChangedDelegate OnImportSelectionChanged;

        /// <summary>
        /// Only hides or shows the checkbox column; the Import values on the lines stay as they
        /// are.
        /// </summary>
        public bool IsImportSelectionColumnVisible
        {
            get => colImport.Visible;
            set => colImport.Visible = value;
        }

        public PruefProtokollWgMissingGrid()
        {
            this.InitializeComponent();
        }

        public void Init(List<BindValidationLine> lines, bool mehrereImportVarianten)
        {
            _mehrereAfAVarianten = mehrereImportVarianten;

            // The designer's GroupCount of 2 groups by fiscal year and account; here the WG
            // becomes a third group level.
            if (mehrereImportVarianten)
            {
                // grouping by afa varianten is not needed, then always focuses on the same wg
                // info-columns "fibu konto" and "afa variante" are not helpful in a multiple variants-context
                colWg.GroupIndex = gridViewWgs.GroupCount;
            }
            else
            {
                // This groups by fiscal year, then variant, then account, and the WG stays a data
                // row.
                colAfAVariante.GroupIndex = 1;
                colFibuKonto.GroupIndex = 2;
            }

            // ExpandAllGroups runs after binding because group rows exist only once data is
            // present.
            gridControlWgs.DataSource = lines;
            gridViewWgs.ExpandAllGroups();
        }

        public void SetWgImportModus(WirtschaftsgutImportModus modus)
        {
            // Init must have run first. Otherwise the cast yields null and the loop throws.
            foreach (var line in gridControlWgs.DataSource as List<BindValidationLine>)
            {
                // There is no default case, so any other mode value leaves every line's Import
                // unchanged.
                switch (modus)
                {
                    case WirtschaftsgutImportModus.Update:      // WGs ohne Unterschiede ignorieren
                    case WirtschaftsgutImportModus.NewAndUpdate:// WGs ohne Unterschiede ignorieren
                        // Lines are preselected only when the grid is not listing WGs without
                        // differences.
                        line.Import = !ZeigtWgOhneDifferenzen;
                        break;
                    case WirtschaftsgutImportModus.New:         // keine WGs überschreiben
                        line.Import = true;
                        break;
                    case WirtschaftsgutImportModus.None:        // WG nicht importieren
                        line.Import = false;
                        break;
                }
            }

            // The list raises no change notifications, so without this the checkboxes would show
            // stale values.
            gridControlWgs.RefreshDataSource();
        }

        private void gridViewWgs_CustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
        {
            // The variant is a group level only in single-variant mode, and there the prefix would
            // repeat the column caption.
            if(!_mehrereAfAVarianten && e.Column == colAfAVariante)
            {
                // For example, a group caption "AfA-Variante X" is shown as "X"; text without that
                // prefix passes through unchanged.
                e.DisplayText = e.DisplayText.Replace("AfA-Variante ", "");
            }
        }

        /// <summary>
        /// This fires before the edited value is written to the line, so handlers may still read
        /// the old Import value.
        /// </summary>
        private void gridViewWgs_CellValueChanging(object sender, CellValueChangedEventArgs e)
        {
            // Only the Import column is editable, so in practice this fires on checkbox toggles;
            // listeners get no arguments and must read the lines themselves.
            OnImportSelectionChanged?.Invoke();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// GroupCount 2, together with the ascending sort on Wirtschaftsjahr and Konto, makes those
        /// two columns the initial group levels. Only colImport leaves AllowEdit at its default.
        /// </summary>
        private void InitializeComponent()
        {
            this.gridControlWgs = new GridControl();
            this.gridViewWgs = new GridView();
            this.colWirtschaftsjahr = new GridColumn();
            this.colFibuKonto = new GridColumn();
            this.colWg = new GridColumn();
            this.colAfAVariante = new GridColumn();
            this.colImport = new GridColumn();
            ((ISupportInitialize)this.gridControlWgs).BeginInit();
            ((ISupportInitialize)this.gridViewWgs).BeginInit();
            this.SuspendLayout();
            //
            // gridControlWgs
            //
            this.gridControlWgs.Dock = DockStyle.Fill;
            this.gridControlWgs.EmbeddedNavigator.Margin = new Padding(3, 4, 3, 4);
            this.gridControlWgs.Location = new Point(0, 0);
            this.gridControlWgs.MainView = this.gridViewWgs;
            this.gridControlWgs.Margin = new Padding(3, 4, 3, 4);
            this.gridControlWgs.Name = "gridControlWgs";
            this.gridControlWgs.Size = new Size(951, 474);
            this.gridControlWgs.TabIndex = 2;
            this.gridControlWgs.ViewCollection.AddRange(new BaseView[] {
            this.gridViewWgs});
            //
            // gridViewWgs
            //
            this.gridViewWgs.Appearance.EvenRow.BackColor = Color.White;
            this.gridViewWgs.Appearance.EvenRow.Options.UseBackColor = true;
            this.gridViewWgs.Columns.AddRange(new GridColumn[] {
            this.colWirtschaftsjahr,
            this.colFibuKonto,
            this.colWg,
            this.colAfAVariante,
            this.colImport});
            this.gridViewWgs.GridControl = this.gridControlWgs;
            this.gridViewWgs.GroupCount = 2;
            this.gridViewWgs.Name = "gridViewWgs";
            this.gridViewWgs.OptionsCustomization.AllowColumnMoving = false;
            this.gridViewWgs.OptionsCustomization.AllowColumnResizing = false;
            this.gridViewWgs.OptionsCustomization.AllowFilter = false;
            this.gridViewWgs.OptionsCustomization.AllowGroup = false;
            this.gridViewWgs.OptionsView.EnableAppearanceEvenRow = true;
            this.gridViewWgs.OptionsView.ShowDetailButtons = false;
            this.gridViewWgs.OptionsView.ShowGroupPanel = false;
            this.gridViewWgs.OptionsView.ShowIndicator = false;
            this.gridViewWgs.SortInfo.AddRange(new GridColumnSortInfo[] {
            new GridColumnSortInfo(this.colWirtschaftsjahr, ColumnSortOrder.Ascending),
            new GridColumnSortInfo(this.colFibuKonto, ColumnSortOrder.Ascending)});
            this.gridViewWgs.CellValueChanging += new CellValueChangedEventHandler(this.gridViewWgs_CellValueChanging);
            this.gridViewWgs.CustomColumnDisplayText += new CustomColumnDisplayTextEventHandler(this.gridViewWgs_CustomColumnDisplayText);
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
            this.colWg.VisibleIndex = 0;
            this.colWg.Width = 413;
            //
            // colAfAVariante
            //
            this.colAfAVariante.Caption = "AfA-Variante";
            this.colAfAVariante.FieldName = "BindAfAVariante";
            this.colAfAVariante.Name = "colAfAVariante";
            this.colAfAVariante.OptionsColumn.AllowEdit = false;
            this.colAfAVariante.Visible = true;
            this.colAfAVariante.VisibleIndex = 1;
            this.colAfAVariante.Width = 365;
            //
            // colImport
            //
            this.colImport.Caption = "Übernehmen";
            this.colImport.FieldName = "Import";
            this.colImport.Name = "colImport";
            this.colImport.Visible = true;
            this.colImport.VisibleIndex = 2;
            this.colImport.Width = 35;
            //
            // PruefProtokollWgMissingGrid
            //
            this.AutoScaleDimensions = new SizeF(7F, 16F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.gridControlWgs);
            this.Margin = new Padding(3, 4, 3, 4);
            this.Name = "PruefProtokollWgMissingGrid";
            this.Size = new Size(951, 474);
            ((ISupportInitialize)this.gridControlWgs).EndInit();
            ((ISupportInitialize)this.gridViewWgs).EndInit();
            this.ResumeLayout(false);
        }
    }
}
