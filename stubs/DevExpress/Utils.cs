// Stand-in for the DevExpress.Utils namespaces (appearances, tool tips, image collections, painters)
// used by the import tool, written on plain System.Drawing / System.Windows.Forms.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils.Drawing;

namespace DevExpress.Utils
{
    /// <summary>
    /// Draws with plain System.Drawing. AppearanceObject turns its colours, font and alignment into
    /// brushes and a StringFormat. GraphicsCache wraps a Graphics and reuses one SolidBrush per
    /// colour. HeaderObjectPainter draws a button face with the caption through its appearance.
    /// ImageCollection's indexer and the static GetImage give null for a negative or out-of-range
    /// index.
    /// </summary>
    public enum DefaultBoolean { True, False, Default }
    public enum HorzAlignment { Default, Near, Center, Far }
    public enum WordWrap { Default, Wrap, NoWrap }
    public enum FormatType { None, Numeric, DateTime, Custom }
    public enum Locations { Default, Left, Top, Right, Bottom }

    /// <summary>Format of displayed values: a .NET format string applied to the value.</summary>
    public class FormatInfo
    {
        public FormatType FormatType { get; set; }
        public string FormatString { get; set; } = "";

        public string Format(object value)
        {
            if (value == null || value == DBNull.Value) return "";
            if (FormatType != FormatType.None && !string.IsNullOrEmpty(FormatString) && value is IFormattable f)
                return f.ToString(FormatString, null);
            return value.ToString();
        }
    }

    public class TextOptions
    {
        public HorzAlignment HAlignment { get; set; }
        public WordWrap WordWrap { get; set; }
    }

    public partial class AppearanceOptions
    {
        public bool UseFont { get; set; }
        public bool UseBackColor { get; set; }
        public bool UseTextOptions { get; set; }
    }

    /// <summary>Colours, font and text alignment of a visual element.</summary>
    public partial class AppearanceObject
    {
        public Font Font { get; set; }
        public Color ForeColor { get; set; }
        public Color BackColor { get; set; }
        public AppearanceOptions Options { get; } = new AppearanceOptions();
        public TextOptions TextOptions { get; } = new TextOptions();

        public void Assign(AppearanceObject source)
        {
            // Only the font, colours and text options are copied, so the Use flags in Options stay
            // as they were, whereas the DevExpress Assign copies the options too.
            if (source == null) return;
            Font = source.Font; ForeColor = source.ForeColor; BackColor = source.BackColor;
            TextOptions.HAlignment = source.TextOptions.HAlignment;
            TextOptions.WordWrap = source.TextOptions.WordWrap;
        }

        internal Font GetFont() => Font ?? Control.DefaultFont;

        internal StringFormat GetStringFormat()
        {
            var sf = new StringFormat { LineAlignment = StringAlignment.Center, Trimming = StringTrimming.EllipsisCharacter };
            sf.Alignment = TextOptions.HAlignment == HorzAlignment.Center ? StringAlignment.Center
                : TextOptions.HAlignment == HorzAlignment.Far ? StringAlignment.Far : StringAlignment.Near;
            if (TextOptions.WordWrap != WordWrap.Wrap) sf.FormatFlags |= StringFormatFlags.NoWrap;
            return sf;
        }

        public void DrawString(GraphicsCache cache, string text, Rectangle bounds)
        {
            using (var brush = new SolidBrush(ForeColor.IsEmpty ? SystemColors.WindowText : ForeColor))
            using (var sf = GetStringFormat())
                cache.Graphics.DrawString(text ?? "", GetFont(), brush, bounds, sf);
        }

        /// <summary>Brush of the back colour (white where none is set).</summary>
        public Brush GetBackBrush(GraphicsCache cache) => cache.GetSolidBrush(BackColor.IsEmpty ? Color.White : BackColor);

        public void DrawBackground(GraphicsCache cache, Rectangle bounds) => cache.Graphics.FillRectangle(GetBackBrush(cache), bounds);
    }

    /// <summary>Images kept in a list, addressed by index (bars, grids and editors read them).</summary>
    public class ImageCollection : Component, ISupportInitialize
    {
        readonly List<Image> _images = new List<Image>();

        public ImageCollection() { }
        public ImageCollection(IContainer container) { container?.Add(this); }

        public Size ImageSize { get; set; } = new Size(16, 16);
        public DefaultBoolean IsDpiAware { get; set; }
        public IList<Image> Images => _images;
        internal Image this[int index] => index >= 0 && index < _images.Count ? _images[index] : null;

        public void AddImage(Image image) { _images.Add(image); }
        public void Clear() { _images.Clear(); }

        internal static Image GetImage(object images, int index)
            => index < 0 ? null : images is ImageCollection ic ? ic[index]
               : images is ImageList il && index < il.Images.Count ? il.Images[index] : null;

        public void BeginInit() { }
        public void EndInit() { }
    }

    /// <summary>Serialised image stream of the designer; nothing is read from it.</summary>
    public class ImageCollectionStreamer { }

    /// <summary>Mouse arguments with a Handled flag.</summary>
    public class DXMouseEventArgs : MouseEventArgs
    {
        public DXMouseEventArgs(MouseButtons buttons, int clicks, int x, int y, int delta) : base(buttons, clicks, x, y, delta) { }
        public bool Handled { get; set; }
        public static DXMouseEventArgs GetMouseArgs(MouseEventArgs e)
            => e as DXMouseEventArgs ?? new DXMouseEventArgs(e.Button, e.Clicks, e.X, e.Y, e.Delta);
    }

    public class ToolTipControlInfo
    {
        /// <summary>
        /// This stub drops both arguments, whereas the DevExpress class keeps them as its Object
        /// and Text.
        /// </summary>
        public ToolTipControlInfo(object obj, string text) { }
    }

    public class ToolTipControllerGetActiveObjectInfoEventArgs : EventArgs
    {
        public ToolTipControllerGetActiveObjectInfoEventArgs(Control control, Point location) { SelectedControl = control; ControlMousePosition = location; }
        public Control SelectedControl { get; }
        public Point ControlMousePosition { get; }
        public ToolTipControlInfo Info { get; set; }
    }
    public delegate void ToolTipControllerGetActiveObjectInfoEventHandler(object sender, ToolTipControllerGetActiveObjectInfoEventArgs e);

    /// <summary>Tool tip source of controls that are given it; the code gives it to none, so it only carries the event.</summary>
    public class ToolTipController : Component
    {
        public ToolTipController(IContainer container) { container.Add(this); }
        public event ToolTipControllerGetActiveObjectInfoEventHandler GetActiveObjectInfo;
    }
}

namespace DevExpress.Utils.Drawing
{
    /// <summary>Wraps the Graphics an element is painted with.</summary>
    public class GraphicsCache
    {
        readonly Dictionary<Color, SolidBrush> _brushes = new Dictionary<Color, SolidBrush>();

        public GraphicsCache(Graphics graphics) { Graphics = graphics; ClipInfo = new GraphicsClip(graphics); }
        public Graphics Graphics { get; }
        public GraphicsClip ClipInfo { get; }

        internal SolidBrush GetSolidBrush(Color color)
        {
            if (!_brushes.TryGetValue(color, out var brush)) _brushes[color] = brush = new SolidBrush(color);
            return brush;
        }
    }

    public class GraphicsClip
    {
        readonly Graphics _graphics;
        internal GraphicsClip(Graphics graphics) { _graphics = graphics; }
        public void SetClip(Rectangle rect) => _graphics.SetClip(rect);
    }

    /// <summary>Fills areas of painted elements.</summary>
    public class XPaint
    {
        public void FillRectangle(Graphics g, Brush brush, Rectangle r) => g.FillRectangle(brush, r);
    }

    public class ObjectInfoArgs
    {
        public XPaint Paint { get; } = new XPaint();
        public Rectangle Bounds { get; set; }
        public GraphicsCache Cache { get; set; }
        internal Graphics Graphics => Cache?.Graphics;
    }

    public class HeaderObjectInfoArgs : ObjectInfoArgs
    {
        public string Caption { get; set; }
        public Rectangle CaptionRect { get; set; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
    }

    /// <summary>Draws an element described by ObjectInfoArgs.</summary>
    public abstract class ObjectPainter
    {
        public abstract void DrawObject(ObjectInfoArgs e);
    }

    /// <summary>Draws a column header: a raised button face with the caption.</summary>
    public class HeaderObjectPainter : ObjectPainter
    {
        public override void DrawObject(ObjectInfoArgs e)
        {
            var g = e.Graphics; if (g == null) return;
            ControlPaint.DrawButton(g, e.Bounds, ButtonState.Normal);
            if (e is HeaderObjectInfoArgs h)
            {
                var r = Rectangle.Inflate(e.Bounds, -3, 0);
                h.Appearance.DrawString(e.Cache, h.Caption, r);
            }
        }
    }
}
