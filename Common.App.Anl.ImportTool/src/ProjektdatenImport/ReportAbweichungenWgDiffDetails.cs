/*
 * Prints a detail report with one table row per BindValidationLine, showing the check field, the
 * external value and the software value side by side. Init replaces the design-time binding source
 * with the given list. Before each row prints, a row whose three values match loses its last two
 * cells, and the check-field cell is widened over their space. After printing, the removed cells
 * and the saved widths are put back, so the next row starts from the four-cell layout again.
 */
namespace Common.App.Anl.ImportTool.ProjektdatenImport
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using Common.App.Anl.ImportTool.Model;
    using DevExpress.Drawing;
    using DevExpress.Utils;
    using DevExpress.XtraPrinting;
    using DevExpress.XtraReports.UI;

    public class ReportAbweichungenWgDiffDetails : XtraReport
    {
        /// <summary>
        /// Widths are saved on the first collapse, while all four cells still exist; a _cell2Width
        /// of zero means they have not been saved yet.
        /// </summary>
        float _cell1Width;
        float _cell2Width;
        float _cell3Width;
        float _cell4Width;
        /// <summary>
        /// Kept here because deleted cells can no longer be reached through the row, and AfterPrint
        /// must add them back.
        /// </summary>
        XRTableCell _cell3;
        XRTableCell _cell4;

        private IContainer components;
        private DetailBand Detail;
        private TopMarginBand TopMargin;
        private BottomMarginBand BottomMargin;
        private BindingSource bindingSource1;
        private XRTable xrTable6;
        private XRTableRow xrTableRow10;
        private XRTableCell xrTableCell32;
        private XRTableCell xrTableCell33;
        private XRTableCell xrTableCell34;
        private XRTableCell xrTableCell1;

        public ReportAbweichungenWgDiffDetails()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Replaces the bindingSource1 data source set in InitializeComponent; the cells bind by
        /// the property names PruefFeld, ValueExtern and ValueSoftware.
        /// </summary>
        public void Init(List<BindValidationLine> detailLines)
        {
            DataSource = detailLines;
        }

        private void xrTableRow10_BeforePrint(object sender, CancelEventArgs e)
        {
            var tableRow = (XRTableRow)sender;
            var cell1 = tableRow.Cells[0];
            var cell2 = tableRow.Cells[1];
            if (_cell3 == null)
            {
                _cell3 = tableRow.Cells[2];
                _cell4 = tableRow.Cells[3];
            }

            // nur die zweite Zelle zeigen wenn Prüffeld, Extern & Software den gleichen Wert haben
            if (cell2.Text.Equals(_cell3.Text) && cell2.Text.Equals(_cell4.Text))
            {
                if (_cell2Width == 0)
                {
                    _cell1Width = cell1.WidthF;
                    _cell2Width = cell2.WidthF;
                    _cell3Width = _cell3.WidthF;
                    _cell4Width = _cell4.WidthF;
                }

                xrTable6.DeleteColumn(_cell3);
                xrTable6.DeleteColumn(_cell4);

                cell1.WidthF = _cell1Width;
                // With the weights on a 650-wide table, the widths are about 100, 192, 200 and
                // 158, so the merged cell becomes about 550 and the row still spans 650.
                cell2.WidthF = _cell2Width + _cell3Width + _cell4Width;
            }
        }

        private void xrTableRow10_AfterPrint(object sender, EventArgs e)
        {
            var tableRow = (XRTableRow)sender;

            // vorherige Zustand wiederherstellen
            if (tableRow.Cells.Count < 3)
            {
                var cell1 = tableRow.Cells[0];
                var cell2 = tableRow.Cells[1];

                tableRow.Cells.Add(_cell3);
                tableRow.Cells.Add(_cell4);

                cell1.WidthF = _cell1Width;
                cell2.WidthF = _cell2Width;
                _cell3.WidthF = _cell3Width;
                _cell4.WidthF = _cell4Width;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
            this.Detail = new DetailBand();
            this.xrTable6 = new XRTable();
            this.xrTableRow10 = new XRTableRow();
            this.xrTableCell1 = new XRTableCell();
            this.xrTableCell32 = new XRTableCell();
            this.xrTableCell33 = new XRTableCell();
            this.xrTableCell34 = new XRTableCell();
            this.TopMargin = new TopMarginBand();
            this.BottomMargin = new BottomMarginBand();
            this.bindingSource1 = new BindingSource(this.components);
            ((ISupportInitialize)this.xrTable6).BeginInit();
            ((ISupportInitialize)this.bindingSource1).BeginInit();
            ((ISupportInitialize)this).BeginInit();
            //
            // Detail
            //
            this.Detail.Controls.AddRange(new XRControl[] {
            this.xrTable6});
            this.Detail.Dpi = 100F;
            this.Detail.HeightF = 25F;
            this.Detail.Name = "Detail";
            this.Detail.Padding = new PaddingInfo(0, 0, 0, 0, 100F);
            this.Detail.TextAlignment = TextAlignment.TopLeft;
            //
            // xrTable6
            //
            this.xrTable6.Dpi = 100F;
            this.xrTable6.Font = new DXFont("Arial", 8F);
            this.xrTable6.LocationFloat = new PointFloat(0F, 0F);
            this.xrTable6.Name = "xrTable6";
            this.xrTable6.Padding = new PaddingInfo(0, 0, 2, 0, 100F);
            this.xrTable6.Rows.AddRange(new XRTableRow[] {
            this.xrTableRow10});
            this.xrTable6.SizeF = new SizeF(650F, 25F);
            this.xrTable6.StylePriority.UseFont = false;
            this.xrTable6.StylePriority.UsePadding = false;
            //
            // xrTableRow10
            //
            this.xrTableRow10.Cells.AddRange(new XRTableCell[] {
            this.xrTableCell1,
            this.xrTableCell32,
            this.xrTableCell33,
            this.xrTableCell34});
            this.xrTableRow10.Dpi = 100F;
            this.xrTableRow10.Name = "xrTableRow10";
            this.xrTableRow10.Weight = 1D;
            this.xrTableRow10.BeforePrint += new BeforePrintEventHandler(this.xrTableRow10_BeforePrint);
            this.xrTableRow10.AfterPrint += new EventHandler(this.xrTableRow10_AfterPrint);
            //
            // xrTableCell1
            //
            this.xrTableCell1.Borders = BorderSide.None;
            this.xrTableCell1.CanGrow = false;
            this.xrTableCell1.Dpi = 100F;
            this.xrTableCell1.Multiline = true;
            this.xrTableCell1.Name = "xrTableCell1";
            this.xrTableCell1.StylePriority.UseBorders = false;
            this.xrTableCell1.Weight = 0.2792834443822368D;
            //
            // xrTableCell32
            //
            this.xrTableCell32.Borders = BorderSide.Right | BorderSide.Bottom;
            this.xrTableCell32.CanShrink = true;
            this.xrTableCell32.DataBindings.AddRange(new XRBinding[] {
            new XRBinding("Text", null, "PruefFeld")});
            this.xrTableCell32.Dpi = 100F;
            this.xrTableCell32.Name = "xrTableCell32";
            this.xrTableCell32.Padding = new PaddingInfo(5, 0, 2, 0, 100F);
            this.xrTableCell32.StylePriority.UseBorders = false;
            this.xrTableCell32.StylePriority.UseFont = false;
            this.xrTableCell32.StylePriority.UsePadding = false;
            this.xrTableCell32.StylePriority.UseTextAlignment = false;
            this.xrTableCell32.TextAlignment = TextAlignment.TopLeft;
            this.xrTableCell32.Weight = 0.5367548489203352D;
            //
            // xrTableCell33
            //
            this.xrTableCell33.Borders = BorderSide.Left | BorderSide.Right | BorderSide.Bottom;
            this.xrTableCell33.CanGrow = false;
            this.xrTableCell33.CanShrink = true;
            this.xrTableCell33.DataBindings.AddRange(new XRBinding[] {
            new XRBinding("Text", null, "ValueExtern")});
            this.xrTableCell33.Dpi = 100F;
            this.xrTableCell33.Name = "xrTableCell33";
            this.xrTableCell33.Padding = new PaddingInfo(0, 5, 2, 0, 100F);
            this.xrTableCell33.ProcessDuplicatesMode = ProcessDuplicatesMode.Merge;
            this.xrTableCell33.StylePriority.UseBorders = false;
            this.xrTableCell33.StylePriority.UseFont = false;
            this.xrTableCell33.StylePriority.UsePadding = false;
            this.xrTableCell33.StylePriority.UseTextAlignment = false;
            this.xrTableCell33.TextAlignment = TextAlignment.TopRight;
            this.xrTableCell33.Weight = 0.5584097149574185D;
            //
            // xrTableCell34
            //
            this.xrTableCell34.Borders = BorderSide.Left | BorderSide.Right | BorderSide.Bottom;
            this.xrTableCell34.CanGrow = false;
            this.xrTableCell34.CanShrink = true;
            this.xrTableCell34.DataBindings.AddRange(new XRBinding[] {
            new XRBinding("Text", null, "ValueSoftware")});
            this.xrTableCell34.Dpi = 100F;
            this.xrTableCell34.Name = "xrTableCell34";
            this.xrTableCell34.Padding = new PaddingInfo(0, 5, 2, 0, 100F);
            this.xrTableCell34.ProcessDuplicatesMode = ProcessDuplicatesMode.Merge;
            this.xrTableCell34.StylePriority.UseBorders = false;
            this.xrTableCell34.StylePriority.UseFont = false;
            this.xrTableCell34.StylePriority.UsePadding = false;
            this.xrTableCell34.StylePriority.UseTextAlignment = false;
            this.xrTableCell34.TextAlignment = TextAlignment.TopRight;
            this.xrTableCell34.Weight = 0.4408943220343297D;
            //
            // TopMargin
            //
            this.TopMargin.Dpi = 100F;
            this.TopMargin.HeightF = 100F;
            this.TopMargin.Name = "TopMargin";
            this.TopMargin.Padding = new PaddingInfo(0, 0, 0, 0, 100F);
            this.TopMargin.TextAlignment = TextAlignment.TopLeft;
            //
            // BottomMargin
            //
            this.BottomMargin.Dpi = 100F;
            this.BottomMargin.HeightF = 100F;
            this.BottomMargin.Name = "BottomMargin";
            this.BottomMargin.Padding = new PaddingInfo(0, 0, 0, 0, 100F);
            this.BottomMargin.TextAlignment = TextAlignment.TopLeft;
            this.BottomMargin.Visible = false;
            //
            // bindingSource1
            //
            this.bindingSource1.DataSource = typeof(BindValidationLine);
            //
            // ReportAbweichungenWgDiffDetails
            //
            this.Bands.AddRange(new Band[] {
            this.Detail,
            this.TopMargin,
            this.BottomMargin});
            this.DataSource = this.bindingSource1;
            this.Version = "15.2";
            ((ISupportInitialize)this.xrTable6).EndInit();
            ((ISupportInitialize)this.bindingSource1).EndInit();
            ((ISupportInitialize)this).EndInit();
        }
    }
}
