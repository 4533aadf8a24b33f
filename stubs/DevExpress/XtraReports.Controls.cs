// Stand-in for the XtraReports picture box, control styles, the container of a WinForms control (a grid
// printed as its rows, another control drawn into the PDF as its picture) and the print preview, which writes the report as a PDF
// file and hands it to the system's viewer.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraPrinting;

namespace DevExpress.XtraPrinting
{
    public enum ImageSizeMode { Normal, StretchImage, AutoSize, ZoomImage, CenterImage, Squeeze, Tile }
}

namespace DevExpress.XtraReports.UI
{
    public class XRPictureBox : XRControl
    {
        public Image Image { get; set; }
        public ImageSizeMode Sizing { get; set; }

        internal override float Layout(PdfRenderer r, float x, float y, List<DrawItem> items, HashSet<XRControl> hidden)
        {
            if (Image != null)
                items.Add(new DrawItem { Bounds = new RectangleF(x, y, WidthF, HeightF), Image = Image });
            return HeightF;
        }
    }

    /// <summary>A WinForms control printed as its picture (report units are 1/100 inch, screen pixels 1/96).</summary>
    public class WinControlContainer : XRControl
    {
        public Control WinControl { get; set; }
        public Point Location { get => new Point((int)LocationFloat.X, (int)LocationFloat.Y); set => LocationFloat = new Utils.PointFloat(value.X, value.Y); }
        public Size Size { get => Size.Round(SizeF); set => SizeF = value; }

        internal override float Layout(PdfRenderer r, float x, float y, List<DrawItem> items, HashSet<XRControl> hidden)
        {
            // a grid is printable: it prints its column captions and all its rows, groups expanded, as texts
            if (WinControl is GridControl grid && grid.MainView is GridView view)
                return LayoutRows(r, view, x, y, Math.Min(WidthF, r.ContentWidth), items);
            if (WinControl == null || WinControl.Width <= 0 || WinControl.Height <= 0)
                return HeightF;
            var bitmap = new Bitmap(WinControl.Width, WinControl.Height);
            WinControl.DrawToBitmap(bitmap, new Rectangle(Point.Empty, WinControl.Size));
            float width = WidthF, height = WidthF * bitmap.Height / bitmap.Width;
            items.Add(new DrawItem { Bounds = new RectangleF(x, y, width, height), Image = bitmap });
            return height;
        }

        /// <summary>One line a row: the captions, a group row's text indented by its level, a data row's cells in the
        /// columns' shares of the width (below the deepest group); returns the height of all lines.</summary>
        float LayoutRows(PdfRenderer r, GridView view, float x, float y, float width, List<DrawItem> items)
        {
            const float indent = 15f;
            var columns = view.PrintColumns();
            float cellsLeft = x + indent * view.PrintGroupLevels, cellsWidth = Math.Max(1f, x + width - cellsLeft);
            float Share(DevExpress.XtraGrid.Columns.GridColumn c) => Math.Max(1, view.GetVisibleWidth(c) > 0 ? view.GetVisibleWidth(c) : c.Width);
            float total = columns.Sum(Share);
            Drawing.DXFont font = WinControl.Font;
            float top = y;
            float Line(IEnumerable<(string text, float left, float width)> cells, bool bold)
            {
                var labels = cells.Select(c => (label: new XRLabel
                {
                    Text = c.text ?? "", ParentControl = this, Borders = BorderSide.Bottom, Padding = new PaddingInfo(2, 2, 1, 1, 100f),
                    Font = bold ? new Drawing.DXFont(font.Name, font.Size, Drawing.DXFontStyle.Bold) : font, SizeF = new SizeF(c.width, 0),
                }, c.left)).ToList();
                float height = labels.Max(l => r.MeasureTextHeight(l.label, l.label.WidthF));
                foreach (var (label, left) in labels) items.Add(DrawItem.ForText(label, new RectangleF(left, top, label.WidthF, height)));
                return height;
            }
            IEnumerable<(string, float, float)> Cells(IList<string> texts)
            {
                float left = cellsLeft;
                for (int i = 0; i < columns.Count; i++)
                {
                    float w = cellsWidth * Share(columns[i]) / total;
                    yield return (texts[i], left, w);
                    left += w;
                }
            }
            top += Line(Cells(columns.Select(c => c.GetCaption()).ToList()), true);
            foreach (var (level, groupText, texts) in view.PrintRows(columns))
                top += groupText != null ? Line(new[] { (groupText, x + indent * level, x + width - (x + indent * level)) }, true) : Line(Cells(texts), false);
            return top - y;
        }
    }

    public partial class XRPageInfo
    {
        /// <summary>Text with {0} for the page number and {1} for the number of pages.</summary>
        public string Format { get => Text; set => Text = value; }
    }

    public class XRControlStyle
    {
        public string Name { get; set; }
        public Color ForeColor { get; set; }
        public Color BackColor { get; set; }
        public PaddingInfo Padding { get; set; }
    }

    public class XRControlStyleSheet : System.Collections.ObjectModel.Collection<XRControlStyle>
    {
        public void AddRange(XRControlStyle[] styles) { foreach (var s in styles) Add(s); }
    }

    public partial class XtraReport
    {
        public XRControlStyleSheet StyleSheet { get; } = new XRControlStyleSheet();

        /// <summary>The file the last preview was written to.</summary>
        public static string LastPreviewFile { get; private set; }

        /// <summary>Writes the report as a PDF into the temporary folder and opens it in the system's viewer.</summary>
        public void ShowPreviewDialog()
        {
            string name = string.IsNullOrEmpty(DisplayName) ? GetType().Name : DisplayName;
            string path = Path.Combine(Path.GetTempPath(), name + "-" + DateTime.Now.ToString("yyyyMMdd-HHmmss") + ".pdf");
            ExportToPdf(path, new PdfExportOptions());
            LastPreviewFile = path;
            Console.WriteLine("Druckvorschau: " + path);
            try
            {
                Process.Start(new ProcessStartInfo(path) { UseShellExecute = true });
            }
            catch (Exception)
            {
                // no viewer on this machine: the file stays for the user
            }
        }
    }
}
