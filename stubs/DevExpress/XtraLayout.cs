// Stand-in for DevExpress.XtraLayout (+ .Utils): a panel that places its controls by layout items.
// Item positions and sizes from the designer form a grid of column/row tracks; on resize the tracks
// of stretchable items share the extra space, tracks of fixed-size items keep their size, and
// tracks only hidden items use collapse.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraLayout.Utils;

namespace DevExpress.XtraLayout.Utils
{
    public struct Padding
    {
        public Padding(int left, int right, int top, int bottom) { Left = left; Right = right; Top = top; Bottom = bottom; }
        public Padding(int all) : this(all, all, all, all) { }
        public int Left { get; set; }
        public int Right { get; set; }
        public int Top { get; set; }
        public int Bottom { get; set; }
        public int Width => Left + Right;
        public int Height => Top + Bottom;
    }

    public enum LayoutVisibility { Always, Never, OnlyInCustomization, OnlyInRuntime }
}

namespace DevExpress.XtraLayout
{
    using Padding = DevExpress.XtraLayout.Utils.Padding;

    public enum SizeConstraintsType { Default, SupportHorzAlignment, SupportVertAlignment, Custom }
    public enum TextAlignMode { UseParentOptions, AlignInLayoutControl, AlignInGroups, AlignInGroupsRecursive, AutoSize, CustomSize }
    public enum TextAlignModeItem { UseParentOptions, AutoSize, CustomSize }

    /// <summary>An element of the layout: a rectangle of the designer layout.</summary>
    public abstract class BaseLayoutItem : Component, ISupportInitialize
    {
        string _text = "";
        LayoutVisibility _visibility;

        public string Name { get; set; }
        public Point Location { get; set; }
        public Size Size { get; set; }
        public int Width => Size.Width;
        public int Height => Size.Height;
        public virtual Size MinSize { get; set; }
        public virtual Size MaxSize { get; set; }
        public SizeConstraintsType SizeConstraintsType { get; set; }
        Padding? PaddingValue;
        public Padding Padding { get => PaddingValue ?? DefaultPadding; set { PaddingValue = value; Changed(); } }
        protected virtual Padding DefaultPadding => new Padding(2);
        public bool TextVisible { get; set; } = true;
        public Size TextSize { get; set; }
        public Locations TextLocation { get; set; }
        public TextAlignModeItem TextAlignMode { get; set; }
        public int TextToControlDistance { get; set; } = 5;
        public bool AllowHotTrack { get; set; }
        public LayoutControlGroup Parent { get; internal set; }
        public object Tag { get; set; }
        public string CustomizationFormText { get; set; }

        public string Text { get => _text; set { _text = value ?? ""; Changed(); } }

        public LayoutVisibility Visibility
        {
            get => _visibility;
            set { if (_visibility == value) return; _visibility = value; Changed(); }
        }

        internal bool IsShown => _visibility == LayoutVisibility.Always || _visibility == LayoutVisibility.OnlyInRuntime;

        internal LayoutControl Owner
        {
            get { BaseLayoutItem i = this; while (i.Parent != null) i = i.Parent; return (i as LayoutControlGroup)?.OwnerControl; }
        }

        protected void Changed() => Owner?.RequestLayout();

        /// <summary>Whether the item keeps its designer size along an axis.</summary>
        internal virtual bool IsFixed(bool horizontal)
        {
            // MaxSize and MinSize count here whatever SizeConstraintsType is set to; DevExpress
            // applies an item's MinSize and MaxSize only when SizeConstraintsType is Custom.
            var max = horizontal ? MaxSize.Width : MaxSize.Height;
            var min = horizontal ? MinSize.Width : MinSize.Height;
            return max > 0 && max <= Math.Max(min, horizontal ? Size.Width : Size.Height);
        }

        /// <summary>Places the item's controls in the given rectangle (or hides them).</summary>
        internal abstract void Arrange(LayoutControl owner, Rectangle bounds, bool shown);

        public void BeginInit() { }
        public void EndInit() { }
    }

    public class LayoutControlItem : BaseLayoutItem
    {
        Control _control;
        bool _contentVisible = true;

        public LayoutControlItem() { }
        public LayoutControlItem(LayoutControl layoutControl, Control control) { Control = control; layoutControl?.Root.Add(this); }

        public Control Control { get => _control; set { _control = value; Changed(); } }
        public bool FillControlToClientArea { get; set; } = true;
        public ContentAlignment ControlAlignment { get; set; } = ContentAlignment.MiddleCenter;
        public bool ContentVisible { get => _contentVisible; set { if (_contentVisible == value) return; _contentVisible = value; Changed(); } }

        internal Label CaptionLabel;

        internal override bool IsFixed(bool horizontal)
        {
            if (base.IsFixed(horizontal)) return true;
            if (horizontal) return false;
            // single-line editors, buttons and labels keep their height
            return _control is BaseEdit && !(_control is MemoEdit) && !(_control is RadioGroup) && !(_control is PictureEdit)
                || _control is SimpleButton || _control is LabelControl || _control is XtraBars.StandaloneBarDockControl;
        }

        internal override void Arrange(LayoutControl owner, Rectangle bounds, bool shown)
        {
            bool showText = shown && TextVisible && !string.IsNullOrEmpty(Text);
            if (showText && CaptionLabel == null)
            {
                CaptionLabel = new Label { AutoSize = false, TextAlign = ContentAlignment.MiddleLeft, AutoEllipsis = true };
                owner.Controls.Add(CaptionLabel);
            }
            var p = Padding;
            var inner = new Rectangle(bounds.Left + p.Left, bounds.Top + p.Top, Math.Max(0, bounds.Width - p.Width), Math.Max(0, bounds.Height - p.Height));
            if (CaptionLabel != null)
            {
                CaptionLabel.Visible = showText;
                if (showText)
                {
                    CaptionLabel.Text = Text;
                    // OptionsItemText.TextAlignMode of the item, its group and the control is
                    // never read here. Each caption gets its own measured width unless TextSize is
                    // set, so captions are not lined up to one width as DevExpress does in its
                    // aligning modes.
                    int textWidth = TextSize.Width > 0 ? TextSize.Width : TextRenderer.MeasureText(Text, CaptionLabel.Font).Width + 2;
                    // Only Top is told apart here: any other TextLocation, Right and Bottom
                    // included, puts the caption on the left. DevExpress places the caption on the
                    // side that is named.
                    if (TextLocation == Locations.Top)
                    {
                        int h = TextSize.Height > 0 ? TextSize.Height : CaptionLabel.Font.Height + 2;
                        CaptionLabel.Bounds = new Rectangle(inner.Left, inner.Top, inner.Width, h);
                        inner = new Rectangle(inner.Left, inner.Top + h + 2, inner.Width, Math.Max(0, inner.Height - h - 2));
                    }
                    else
                    {
                        int h = _control != null && IsFixed(false) ? Math.Min(inner.Height, Math.Max(_control.Height, CaptionLabel.Font.Height + 4)) : CaptionLabel.Font.Height + 6;
                        CaptionLabel.Bounds = new Rectangle(inner.Left, inner.Top, textWidth, Math.Min(h, inner.Height));
                        int shift = textWidth + TextToControlDistance;
                        inner = new Rectangle(inner.Left + shift, inner.Top, Math.Max(0, inner.Width - shift), inner.Height);
                    }
                }
            }
            if (_control == null) return;
            if (_control.Parent != owner) owner.Controls.Add(_control);
            _control.Visible = shown && _contentVisible;
            if (!_control.Visible) return;
            if (FillControlToClientArea) _control.Bounds = inner;
            else
            {
                var size = new Size(Math.Min(_control.Width, inner.Width), Math.Min(_control.Height, inner.Height));
                int x = inner.Left, y = inner.Top;
                var a = ControlAlignment;
                if (a == ContentAlignment.TopCenter || a == ContentAlignment.MiddleCenter || a == ContentAlignment.BottomCenter) x += (inner.Width - size.Width) / 2;
                if (a == ContentAlignment.TopRight || a == ContentAlignment.MiddleRight || a == ContentAlignment.BottomRight) x += inner.Width - size.Width;
                if (a == ContentAlignment.MiddleLeft || a == ContentAlignment.MiddleCenter || a == ContentAlignment.MiddleRight) y += (inner.Height - size.Height) / 2;
                if (a == ContentAlignment.BottomLeft || a == ContentAlignment.BottomCenter || a == ContentAlignment.BottomRight) y += inner.Height - size.Height;
                _control.Bounds = new Rectangle(new Point(x, y), size);
            }
        }
    }

    /// <summary>Free space.</summary>
    public class EmptySpaceItem : BaseLayoutItem
    {
        protected override Padding DefaultPadding => new Padding(0);
        internal override void Arrange(LayoutControl owner, Rectangle bounds, bool shown) { }
    }

    /// <summary>Gap between items; keeps its thickness.</summary>
    public class SplitterItem : BaseLayoutItem
    {
        protected override Padding DefaultPadding => new Padding(0);
        internal override bool IsFixed(bool horizontal) => horizontal ? Size.Width <= Size.Height : Size.Height < Size.Width;
        /// <summary>
        /// The splitter neither draws nor moves anything in this stub, so the user cannot drag it.
        /// In DevExpress, dragging a splitter item resizes the items next to it.
        /// </summary>
        internal override void Arrange(LayoutControl owner, Rectangle bounds, bool shown) { }
    }

    /// <summary>A text line in the layout.</summary>
    public class SimpleLabelItem : BaseLayoutItem
    {
        Label _label;
        internal override bool IsFixed(bool horizontal) => base.IsFixed(horizontal) || !horizontal;
        internal override void Arrange(LayoutControl owner, Rectangle bounds, bool shown)
        {
            if (_label == null) { _label = new Label { AutoSize = false, TextAlign = ContentAlignment.MiddleLeft }; owner.Controls.Add(_label); }
            _label.Visible = shown;
            _label.Text = Text;
            var p = Padding;
            _label.Bounds = new Rectangle(bounds.Left + p.Left, bounds.Top + p.Top, Math.Max(0, bounds.Width - p.Width), Math.Max(0, bounds.Height - p.Height));
        }
    }

    public class LayoutItemCollection : Collection<BaseLayoutItem>
    {
        readonly LayoutControlGroup _group;
        internal LayoutItemCollection(LayoutControlGroup group) { _group = group; }
        public void AddRange(BaseLayoutItem[] items) { foreach (var i in items) Add(i); }
        protected override void InsertItem(int index, BaseLayoutItem item) { base.InsertItem(index, item); item.Parent = _group; _group.OwnerChanged(); }
        protected override void RemoveItem(int index) { this[index].Parent = null; base.RemoveItem(index); _group.OwnerChanged(); }
    }

    /// <summary>Items laid out together; a bordered group draws a frame with its caption.</summary>
    public class LayoutControlGroup : BaseLayoutItem
    {
        GroupBox _frame;
        Size _computedMin;

        public LayoutControlGroup() { Items = new LayoutItemCollection(this); }

        public LayoutItemCollection Items { get; }
        public DefaultBoolean EnableIndentsWithoutBorders { get; set; }
        public bool GroupBordersVisible { get; set; } = true;
        public OptionsItemText OptionsItemText { get; } = new OptionsItemText();
        internal LayoutControl OwnerControl { get; set; }

        /// <summary>
        /// A borderless nested group gets no padding here, whatever EnableIndentsWithoutBorders
        /// says; in DevExpress that option keeps the indents of a group that shows no borders.
        /// </summary>
        protected override Padding DefaultPadding => Parent == null ? new Padding(10) : GroupBordersVisible ? new Padding(5, 5, 20, 5) : new Padding(0);

        /// <summary>Smallest size: fixed tracks at their size, shown stretchable tracks at their designer size.</summary>
        public override Size MinSize { get => _computedMin.IsEmpty ? base.MinSize : _computedMin; set => base.MinSize = value; }

        internal void OwnerChanged() => Changed();

        /// <summary>Appends an item under the others, as wide as the group.</summary>
        public BaseLayoutItem Add(BaseLayoutItem item)
        {
            if (item.Location.IsEmpty && item.Size.IsEmpty)
            {
                int bottom = Items.Count == 0 ? 0 : Items.Max(i => i.Location.Y + i.Size.Height);
                int width = Items.Count == 0 ? Math.Max(200, Size.Width - Padding.Width) : Items.Max(i => i.Location.X + i.Size.Width);
                int height = (item as LayoutControlItem)?.Control?.Height ?? 20;
                item.Location = new Point(0, bottom);
                item.Size = new Size(width, height + item.Padding.Height);
            }
            Items.Add(item);
            return item;
        }

        internal override void Arrange(LayoutControl owner, Rectangle bounds, bool shown)
        {
            if (Parent != null && GroupBordersVisible)
            {
                // The frame is a plain WinForms GroupBox sent behind the items, whereas DevExpress
                // paints the group's border and caption itself.
                if (_frame == null) { _frame = new GroupBox(); owner.Controls.Add(_frame); _frame.SendToBack(); }
                _frame.Text = TextVisible ? Text : "";
                _frame.Visible = shown;
                _frame.Bounds = bounds;
            }
            var p = Padding;
            var content = new Rectangle(bounds.Left + p.Left, bounds.Top + p.Top, Math.Max(0, bounds.Width - p.Width), Math.Max(0, bounds.Height - p.Height));
            var items = Items.ToList();
            if (items.Count == 0) return;
            int ox = items.Min(i => i.Location.X), oy = items.Min(i => i.Location.Y);
            var xs = MapAxis(items, true, ox, content.Left, content.Width, shown, out int minW);
            var ys = MapAxis(items, false, oy, content.Top, content.Height, shown, out int minH);
            _computedMin = new Size(minW + p.Width, minH + p.Height);
            foreach (var item in items)
            {
                int x1 = xs[item.Location.X - ox], x2 = xs[item.Location.X - ox + item.Size.Width];
                int y1 = ys[item.Location.Y - oy], y2 = ys[item.Location.Y - oy + item.Size.Height];
                item.Arrange(owner, new Rectangle(x1, y1, Math.Max(0, x2 - x1), Math.Max(0, y2 - y1)), shown && item.IsShown);
            }
        }

        /// <summary>Maps designer coordinates of item edges to screen coordinates along one axis.</summary>
        static Dictionary<int, int> MapAxis(List<BaseLayoutItem> items, bool horizontal, int origin, int start, int available, bool shown, out int minimum)
        {
            int Pos(BaseLayoutItem i) => (horizontal ? i.Location.X : i.Location.Y) - origin;
            int Len(BaseLayoutItem i) => horizontal ? i.Size.Width : i.Size.Height;
            var edges = items.SelectMany(i => new[] { Pos(i), Pos(i) + Len(i) }).Distinct().OrderBy(e => e).ToList();
            int n = edges.Count - 1;
            var length = new int[Math.Max(0, n)];
            var isFixed = new bool[Math.Max(0, n)];
            var dead = new bool[Math.Max(0, n)];
            for (int k = 0; k < n; k++)
            {
                int a = edges[k], b = edges[k + 1];
                length[k] = b - a;
                var covering = items.Where(i => Pos(i) <= a && Pos(i) + Len(i) >= b).ToList();
                var visible = covering.Where(i => i.IsShown).ToList();
                dead[k] = visible.Count == 0;
                isFixed[k] = visible.Any(i => i.IsFixed(horizontal) && Pos(i) == a && Pos(i) + Len(i) == b)
                             || (visible.Count > 0 && visible.All(i => i.IsFixed(horizontal)));
            }
            int fixedTotal = 0, flexTotal = 0;
            for (int k = 0; k < n; k++)
            {
                if (dead[k]) continue;
                if (isFixed[k]) fixedTotal += length[k]; else flexTotal += length[k];
            }
            minimum = fixedTotal + flexTotal;
            int extra = available - fixedTotal - flexTotal;
            var map = new Dictionary<int, int>();
            double pos = start;
            if (n < 0) return map;
            map[edges[0]] = start;
            for (int k = 0; k < n; k++)
            {
                double len = dead[k] ? 0 : isFixed[k] || flexTotal == 0 ? length[k] : Math.Max(0, length[k] + (double)extra * length[k] / flexTotal);
                pos += len;
                map[edges[k + 1]] = (int)Math.Round(pos);
            }
            return map;
        }
    }

    public class OptionsCustomizationForm { public Rectangle DesignTimeCustomizationFormPositionAndSize { get; set; } }
    public class OptionsItemText
    {
        public TextAlignMode TextAlignMode { get; set; }
        public int TextToControlDistance { get; set; } = 5;
    }

    /// <summary>Panel that lays its controls out by the items of Root.</summary>
    public class LayoutControl : Panel, IStyleController, ISupportInitialize
    {
        LayoutControlGroup _root;
        int _initCount;
        bool _arranging;

        public LayoutControl() { Root = new LayoutControlGroup { Name = "Root", GroupBordersVisible = false, TextVisible = false }; }

        public LayoutControlGroup Root
        {
            get => _root;
            set { if (_root != null) _root.OwnerControl = null; _root = value; if (value != null) value.OwnerControl = this; RequestLayout(); }
        }

        public OptionsCustomizationForm OptionsCustomizationForm { get; } = new OptionsCustomizationForm();
        public OptionsItemText OptionsItemText { get; } = new OptionsItemText();
        /// <summary>
        /// AllowCustomization is only stored: this panel offers no runtime customization, whereas
        /// DevExpress lets the user rearrange the layout when the option is true.
        /// </summary>
        public bool AllowCustomization { get; set; } = true;

        public event EventHandler LayoutUpdate;

        internal void RequestLayout()
        {
            if (_initCount == 0 && !_arranging) PerformLayout();
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            if (_initCount > 0 || _arranging || _root == null) return;
            _arranging = true;
            try { _root.Arrange(this, ClientRectangle, true); }
            finally { _arranging = false; }
            LayoutUpdate?.Invoke(this, EventArgs.Empty);
        }

        public void BeginInit() => _initCount++;
        public void EndInit() { if (_initCount > 0 && --_initCount == 0) RequestLayout(); }
    }
}
