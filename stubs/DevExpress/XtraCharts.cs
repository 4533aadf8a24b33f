// Stand-in for DevExpress.XtraCharts: a ChartControl that draws its series as (stacked) bars over the
// bound data, one bar group per argument; CustomDrawSeriesPoint may change each point's label. Called
// members only.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraCharts
{
    /// <summary>
    /// Imitates a chart control by drawing every series as side-by-side stacked bars in OnPaint,
    /// whatever its View. RefreshData rebuilds each series' points from DataSource and drops
    /// arguments outside a manual AxisX visual range. Painting reads those points, groups series by
    /// StackedGroup and asks GetLabelText for each bar's label. Most option classes only store
    /// values, so scale, legend alignment, zooming and tool-tip settings have no effect.
    /// </summary>
    public enum ScaleType { Qualitative, Numerical, DateTime, Auto }
    public enum ScaleMode { Automatic, Manual, Continuous }
    public enum DateTimeMeasureUnit { Millisecond, Second, Minute, Hour, Day, Week, Month, Quarter, Year }
    public enum DateTimeGridAlignment { Millisecond, Second, Minute, Hour, Day, Week, Month, Quarter, Year }
    public enum LegendAlignmentHorizontal { LeftOutside, Left, Center, Right, RightOutside }
    public enum LegendDirection { TopToBottom, BottomToTop, LeftToRight, RightToLeft }
    public enum FillMode { Empty, Solid, Gradient, Hatch }

    /// <summary>A chart part the designer initialises in a batch.</summary>
    public class ChartElement : ISupportInitialize
    {
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class ChartTitle { public string Text { get; set; } public StringAlignment Alignment { get; set; } public DefaultBoolean Visibility { get; set; } public bool WordWrap { get; set; } }
    public class BorderOptions { public Color Color { get; set; } }
    public class AxisLabel { public BorderOptions Border { get; } = new BorderOptions(); }
    public class Tickmarks { public bool MinorVisible { get; set; } = true; }
    public class DateTimeScaleOptions { public ScaleMode ScaleMode { get; set; } public DateTimeMeasureUnit MeasureUnit { get; set; } public DateTimeGridAlignment GridAlignment { get; set; } }
    public class DateTimeSummaryOptions { public DateTimeMeasureUnit MeasureUnit { get; set; } public int MeasureUnitMultiplier { get; set; } = 1; }
    public class ZoomingOptions { public bool UseKeyboard { get; set; } public bool UseKeyboardWithMouse { get; set; } public bool UseMouseWheel { get; set; } }
    public class FillStyle { public FillMode FillMode { get; set; } }

    /// <summary>The shown range of an axis; with Auto off, SetMinMaxValues limits the arguments drawn.</summary>
    public class VisualRange
    {
        public bool Auto { get; set; } = true;
        public object MinValue { get; private set; }
        public object MaxValue { get; private set; }
        /// <summary>
        /// Only stores the bounds, which take effect at the next RefreshData by dropping points
        /// outside them; DevExpress changes the shown range at once and keeps the data.
        /// </summary>
        public void SetMinMaxValues(object minValue, object maxValue) { MinValue = minValue; MaxValue = maxValue; }
    }

    public class Axis
    {
        public int MinorCount { get; set; }
        public Tickmarks Tickmarks { get; } = new Tickmarks();
        public string VisibleInPanesSerializable { get; set; }
        public AxisLabel Label { get; } = new AxisLabel();
        public ChartTitle Title { get; } = new ChartTitle();
        public DateTimeScaleOptions DateTimeScaleOptions { get; } = new DateTimeScaleOptions();
        public VisualRange VisualRange { get; } = new VisualRange();
    }

    public class XYDiagramPane { public DefaultBoolean EnableAxisXScrolling { get; set; } public ChartTitle Title { get; } = new ChartTitle(); }

    public class Diagram : ChartElement { }

    public class XYDiagram : Diagram
    {
        public Axis AxisX { get; } = new Axis();
        public Axis AxisY { get; } = new Axis();
        public XYDiagramPane DefaultPane { get; } = new XYDiagramPane();
        public bool EnableAxisXZooming { get; set; }
        public ZoomingOptions ZoomingOptions { get; } = new ZoomingOptions();
        public DefaultBoolean DependentAxesYRange { get; set; }
    }

    public class Legend
    {
        public LegendAlignmentHorizontal AlignmentHorizontal { get; set; }
        public LegendDirection Direction { get; set; }
        public string DockTargetName { get; set; }
        public string Name { get; set; }
        public ChartTitle Title { get; } = new ChartTitle();
    }

    public class SeriesLabelBase : ChartElement { public string TextPattern { get; set; } = "{V}"; }
    public class StackedBarSeriesLabel : SeriesLabelBase { }

    public class SeriesViewBase : ChartElement { public Color Color { get; set; } = Color.SteelBlue; }

    /// <summary>Bars of the series with the same StackedGroup stand on each other; groups stand side by side.</summary>
    public class SideBySideStackedBarSeriesView : SeriesViewBase
    {
        public string StackedGroupSerializable { get; set; }
        public object StackedGroup { get => StackedGroupSerializable; set => StackedGroupSerializable = value?.ToString(); }
        public FillStyle FillStyle { get; } = new FillStyle();
    }

    public class SeriesPoint
    {
        public SeriesPoint(object argument, double value) { Argument = argument; Values = new[] { value }; }
        public object Argument { get; }
        public double[] Values { get; }
        /// <summary>The data item the point was made of.</summary>
        public object Tag { get; set; }
    }

    public class Series : ChartElement
    {
        public string Name { get; set; }
        public string ArgumentDataMember { get; set; }
        public ScaleType ArgumentScaleType { get; set; } = ScaleType.Auto;
        public DateTimeSummaryOptions DateTimeSummaryOptions { get; } = new DateTimeSummaryOptions();
        public SeriesLabelBase Label { get; set; } = new SeriesLabelBase();
        public DefaultBoolean LabelsVisibility { get; set; }
        public string ToolTipHintDataMember { get; set; }
        public string ValueDataMembersSerializable { get; set; }
        public SeriesViewBase View { get; set; } = new SideBySideStackedBarSeriesView();
        public DefaultBoolean ToolTipEnabled { get; set; }
        public string ToolTipPointPattern { get; set; }
        public List<SeriesPoint> Points { get; } = new List<SeriesPoint>();
    }

    public class CustomDrawSeriesPointEventArgs : EventArgs
    {
        public CustomDrawSeriesPointEventArgs(Series series, SeriesPoint point, string labelText)
        {
            Series = series;
            SeriesPoint = point;
            LabelText = labelText;
        }

        public Series Series { get; }
        public SeriesPoint SeriesPoint { get; }
        public string LabelText { get; set; }
    }

    public delegate void CustomDrawSeriesPointEventHandler(object sender, CustomDrawSeriesPointEventArgs e);

    /// <summary>
    /// Draws its series from DataSource (a list, or a BindingSource over one): per data item one point a
    /// series (argument from ArgumentDataMember, value from ValueDataMembersSerializable); the points of one
    /// argument form a bar group, stacked by StackedGroup, with the (custom drawn) label inside each bar and
    /// the legend below.
    /// </summary>
    public class ChartControl : Control, ISupportInitialize
    {
        public ChartControl()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
            BackColor = Color.White;
        }

        public object DataSource { get; set; }
        public Diagram Diagram { get; set; } = new XYDiagram();
        public Legend Legend { get; } = new Legend();
        public List<Series> Series { get; } = new List<Series>();
        public Series[] SeriesSerializable { get => Series.ToArray(); set { Series.Clear(); Series.AddRange(value); } }

        public event CustomDrawSeriesPointEventHandler CustomDrawSeriesPoint;

        public void BeginInit() { }
        /// <summary>
        /// Points are built only here and in explicit RefreshData calls, so setting DataSource
        /// alone redraws nothing, unlike DevExpress, which rebinds when DataSource changes.
        /// </summary>
        public void EndInit() => RefreshData();

        /// <summary>Anchored to the right or bottom, the chart fills its parent from its location (Mono keeps
        /// the anchor distances of the designer's batch layout otherwise).</summary>
        protected override void OnParentChanged(EventArgs e)
        {
            base.OnParentChanged(e);
            if (Parent != null)
                Parent.Resize += (s, a) => FitToParent();
        }

        private void FitToParent()
        {
            if (Parent == null)
                return;
            if ((Anchor & AnchorStyles.Right) != 0)
                Width = Math.Max(0, Parent.ClientSize.Width - Left - 12);
            if ((Anchor & AnchorStyles.Bottom) != 0)
                Height = Math.Max(0, Parent.ClientSize.Height - Top - 12);
        }

        private IEnumerable<object> Items
        {
            get
            {
                object source = DataSource is BindingSource bindingSource ? bindingSource.List : DataSource;
                return source is IEnumerable list && !(source is Type) ? list.Cast<object>() : Enumerable.Empty<object>();
            }
        }

        private static object Value(object item, string member) =>
            string.IsNullOrEmpty(member) ? null : TypeDescriptor.GetProperties(item)[member]?.GetValue(item);

        /// <summary>Builds the points of every series from the data source and redraws.</summary>
        public void RefreshData()
        {
            var range = (Diagram as XYDiagram)?.AxisX.VisualRange;
            foreach (Series series in Series)
            {
                series.Points.Clear();
                foreach (object item in Items)
                {
                    object argument = Value(item, series.ArgumentDataMember);
                    if (range != null && !range.Auto && argument is IComparable comparable
                        && (comparable.CompareTo(range.MinValue) < 0 || comparable.CompareTo(range.MaxValue) > 0))
                        continue;
                    series.Points.Add(new SeriesPoint(argument, Convert.ToDouble(Value(item, series.ValueDataMembersSerializable) ?? 0, CultureInfo.InvariantCulture)) { Tag = item });
                }
            }
            Invalidate();
        }

        /// <summary>The label of a point as drawn: the pattern's value, then CustomDrawSeriesPoint.</summary>
        public string GetLabelText(Series series, SeriesPoint point)
        {
            // Only the {V} placeholder is replaced, and without format specifiers; DevExpress
            // patterns also accept others such as {A} and {S}, and formats like {V:F2}.
            string text = (series.Label?.TextPattern ?? "{V}").Replace("{V}", point.Values[0].ToString(CultureInfo.CurrentCulture));
            var args = new CustomDrawSeriesPointEventArgs(series, point, text);
            CustomDrawSeriesPoint?.Invoke(this, args);
            return args.LabelText;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            var diagram = Diagram as XYDiagram;
            using (var font = new Font(Font.FontFamily, 8f))
            {
                float top = 4;
                if (!string.IsNullOrEmpty(diagram?.DefaultPane.Title.Text))
                {
                    g.DrawString(diagram.DefaultPane.Title.Text, Font, Brushes.Black, new RectangleF(0, top, Width, 18), new StringFormat { Alignment = StringAlignment.Center });
                    top += 20;
                }
                float legendHeight = 20, left = 50, bottom = Height - 22 - legendHeight;
                var arguments = Series.SelectMany(s => s.Points).Select(p => p.Argument).Distinct().OrderBy(a => a).ToList();
                var groups = Series.GroupBy(s => (s.View as SideBySideStackedBarSeriesView)?.StackedGroupSerializable ?? s.Name).ToList();
                double max = Math.Max(1, arguments.SelectMany(a => groups.Select(grp => grp.Sum(s => s.Points.Where(p => Equals(p.Argument, a)).Sum(p => p.Values[0])))).DefaultIfEmpty(0).Max());
                g.DrawLine(Pens.Gray, left, top, left, bottom);
                g.DrawLine(Pens.Gray, left, bottom, Width - 8, bottom);
                g.DrawString(max.ToString(CultureInfo.CurrentCulture), font, Brushes.Black, 2, top);
                g.DrawString("0", font, Brushes.Black, 2, bottom - 10);
                if (!string.IsNullOrEmpty(diagram?.AxisY.Title.Text))
                    g.DrawString(diagram.AxisY.Title.Text, font, Brushes.Gray, 2, top + 14);
                float slot = arguments.Count == 0 ? 0 : (Width - 8 - left) / arguments.Count;
                float barWidth = groups.Count == 0 ? 0 : Math.Min(60, slot * 0.7f / groups.Count);
                for (int i = 0; i < arguments.Count; i++)
                {
                    float x = left + i * slot + slot * 0.15f;
                    // DateTime arguments always print as month and year, ignoring
                    // DateTimeScaleOptions and DateTimeSummaryOptions.
                    string argumentText = arguments[i] is DateTime date ? date.ToString("MM.yyyy", CultureInfo.CurrentCulture) : Convert.ToString(arguments[i], CultureInfo.CurrentCulture);
                    g.DrawString(argumentText, font, Brushes.Black, x, bottom + 2);
                    foreach (var group in groups)
                    {
                        float y = bottom;
                        foreach (Series series in group)
                        {
                            foreach (SeriesPoint point in series.Points.Where(p => Equals(p.Argument, arguments[i])))
                            {
                                float h = (float)(point.Values[0] / max * (bottom - top));
                                using (var brush = new SolidBrush(series.View.Color))
                                    g.FillRectangle(brush, x, y - h, barWidth, h);
                                if (series.LabelsVisibility != DefaultBoolean.False && h > 0)
                                    g.DrawString(GetLabelText(series, point), font, Brushes.Black, new RectangleF(x, y - h, barWidth, h), new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center });
                                y -= h;
                            }
                        }
                        x += barWidth;
                    }
                }
                float lx = left;
                foreach (Series series in Series)
                {
                    using (var brush = new SolidBrush(series.View.Color))
                        g.FillRectangle(brush, lx, Height - legendHeight, 10, 10);
                    g.DrawString(series.Name, font, Brushes.Black, lx + 12, Height - legendHeight - 2);
                    lx += 14 + g.MeasureString(series.Name ?? "", font).Width + 10;
                }
            }
        }
    }
}
