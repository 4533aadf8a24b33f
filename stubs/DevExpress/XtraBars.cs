// Stand-in for DevExpress.XtraBars: a bar manager whose bars become a MenuStrip (main menu), a StatusStrip
// (status bar) or ToolStrips placed in the dock controls, with items as menu / tool strip items that raise
// ItemClick, and edit items hosting an editor made from their repository item (EditValueChanged).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraBars
{
    /// <summary>
    /// Turns DevExpress-style bar definitions into standard WinForms tool strips. BarManager.Build
    /// runs from EndInit, or when the form's handle is first created. It clears every item's links,
    /// replaces each bar's old strip with a MenuStrip, StatusStrip or ToolStrip filled from its
    /// LinksPersistInfo, and puts that strip in the matching dock control. Items keep the links
    /// they create, so later changes to Caption, Enabled, Visibility, Checked or EditValue reach
    /// every strip item. DevExpress draws its bars as its own controls, but here no customization,
    /// floating or dragging is offered.
    /// </summary>
    public enum BarDockStyle { None, Left, Top, Right, Bottom, Standalone }
    [Flags] public enum BarCanDockStyle { Floating = 1, Left = 2, Top = 4, Right = 8, Bottom = 16, Standalone = 32, All = 63 }
    public enum BarItemVisibility { Always, Never, OnlyInCustomizing, OnlyInRuntime }
    public enum BarItemPaintStyle { Standard, Caption, CaptionInMenu, CaptionGlyph }
    public enum BarItemLinkAlignment { Default, Left, Right }
    public enum BarItemEventFireMode { Default, Immediate, Postponed }

    public class ItemClickEventArgs : EventArgs
    {
        public ItemClickEventArgs(BarItem item) { Item = item; }
        public BarItem Item { get; }
    }
    public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);

    public partial class BarItemImageOptions
    {
        public int ImageIndex { get; set; } = -1;
    }

    /// <summary>A command shown by its links in bars and menus.</summary>
    public abstract partial class BarItem : Component
    {
        string _caption = "";
        BarItemVisibility _visibility;
        bool _enabled = true;
        internal readonly List<ToolStripItem> Links = new List<ToolStripItem>();

        public int Id { get; set; }
        public string Name { get; set; }
        public BarItemImageOptions ImageOptions { get; } = new BarItemImageOptions();
        public BarItemPaintStyle PaintStyle { get; set; }
        public BarItemLinkAlignment Alignment { get; set; }
        public BarItemEventFireMode ItemClickFireMode { get; set; }
        public BarManager Manager { get; internal set; }

        public event ItemClickEventHandler ItemClick;

        public string Caption { get => _caption; set { _caption = value ?? ""; foreach (var l in Links) UpdateText(l); } }

        public BarItemVisibility Visibility
        {
            get => _visibility;
            set { _visibility = value; foreach (var l in Links) l.Visible = IsVisible; }
        }

        public bool Enabled { get => _enabled; set { _enabled = value; foreach (var l in Links) l.Enabled = value; } }

        internal bool IsVisible => _visibility == BarItemVisibility.Always || _visibility == BarItemVisibility.OnlyInRuntime;

        /// <summary>
        /// Only the item's own ItemClick is raised here; DevExpress also raises
        /// BarManager.ItemClick for every item, and its event arguments carry the clicked link.
        /// </summary>
        protected internal virtual void OnClick()
        {
            var e = new ItemClickEventArgs(this);
            ItemClick?.Invoke(this, e);
        }

        internal Image GetImage() => ImageCollection.GetImage(Manager?.Images, ImageOptions.ImageIndex);

        /// <summary>Creates one link of the item, for a menu (drop-down / menu bar) or a tool/status bar.</summary>
        internal ToolStripItem CreateLink(bool inMenu)
        {
            var link = CreateLinkCore(inMenu);
            link.Tag = inMenu;
            link.Visible = IsVisible;
            link.Enabled = _enabled;
            if (Alignment == BarItemLinkAlignment.Right) link.Alignment = ToolStripItemAlignment.Right;
            UpdateText(link);
            var image = GetImage();
            if (image != null && !(link is ToolStripControlHost))
            {
                link.Image = image;
                // The images are blank placeholders, so a captioned tool-bar button shows its caption beside the image.
                bool showText = inMenu || PaintStyle == BarItemPaintStyle.Caption || PaintStyle == BarItemPaintStyle.CaptionGlyph || string.IsNullOrEmpty(_caption) == false;
                link.DisplayStyle = PaintStyle == BarItemPaintStyle.Caption ? ToolStripItemDisplayStyle.Text : showText ? ToolStripItemDisplayStyle.ImageAndText : ToolStripItemDisplayStyle.Image;
                if (link.DisplayStyle == ToolStripItemDisplayStyle.Image) link.ToolTipText = _caption.Replace("&&", "&");
            }
            Links.Add(link);
            return link;
        }

        protected virtual ToolStripItem CreateLinkCore(bool inMenu)
        {
            ToolStripItem link = inMenu ? new ToolStripMenuItem() : (ToolStripItem)new ToolStripButton();
            link.Click += (s, e) => OnClick();
            return link;
        }

        internal virtual void UpdateText(ToolStripItem link) { if (!(link is ToolStripControlHost)) link.Text = _caption; }

        internal void ClearLinks() => Links.Clear();
    }

    public class BarButtonItem : BarItem { }

    /// <summary>Item with a checked state (check button / check menu item).</summary>
    public partial class BarCheckItem : BarItem
    {
        bool _checked;
        public bool Checked
        {
            get => _checked;
            set
            {
                if (_checked == value) return;
                _checked = value;
                foreach (var l in Links) { if (l is ToolStripButton b) b.Checked = value; else if (l is ToolStripMenuItem m) m.Checked = value; }
                OnCheckedChanged();
            }
        }

        partial void OnCheckedChanged();

        protected override ToolStripItem CreateLinkCore(bool inMenu)
        {
            ToolStripItem link = inMenu ? new ToolStripMenuItem { Checked = _checked } : (ToolStripItem)new ToolStripButton { Checked = _checked };
            link.Click += (s, e) => { Checked = !Checked; OnClick(); };
            return link;
        }
    }

    public class BarToggleSwitchItem : BarCheckItem { }

    /// <summary>Text in a bar (a label).</summary>
    public partial class BarStaticItem : BarItem
    {
        protected override ToolStripItem CreateLinkCore(bool inMenu)
        {
            var link = new ToolStripLabel();
            link.Click += (s, e) => OnClick();
            return link;
        }
    }

    /// <summary>Submenu holding links to other items.</summary>
    public class BarLinkContainerItem : BarItem
    {
        public LinksInfo LinksPersistInfo { get; } = new LinksInfo();

        protected override ToolStripItem CreateLinkCore(bool inMenu)
        {
            var link = new ToolStripMenuItem();
            BarManager.AddLinks(link.DropDownItems, LinksPersistInfo, true);
            if (!inMenu)
            {
                return new ToolStripDropDownButton { DropDown = link.DropDown };
            }
            return link;
        }
    }

    /// <summary>Item hosting an editor made from Edit; its EditValue follows the editor.</summary>
    public partial class BarEditItem : BarItem
    {
        object _editValue;

        public RepositoryItem Edit { get; set; }
        public int EditWidth { get; set; } = 100;
        public int EditHeight { get; set; }
        public bool VisibleWhenVertical { get; set; }

        public event EventHandler EditValueChanged;

        public object EditValue
        {
            get => _editValue;
            set
            {
                if (Equals(_editValue, value)) return;
                _editValue = value;
                foreach (var host in Links.OfType<ToolStripControlHost>())
                    if (host.Control is EditHost eh && !Equals(eh.Editor.EditValue, value)) eh.Editor.SetEditValueSilently(value);
                EditValueChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        protected override ToolStripItem CreateLinkCore(bool inMenu)
        {
            var editor = Edit?.CreateSharedEditor() ?? new TextEdit();
            editor.SetEditValueSilently(_editValue);
            editor.EditValueChanged += (s, e) => EditValue = editor.EditValue;
            editor.Click += (s, e) => OnClick();
            // The stub raises ShowingEditor when the editor gets focus and ignores Cancel; in
            // DevExpress a handler that sets Cancel keeps the editor from opening.
            editor.Enter += (s, e) => ShowingEditor?.Invoke(this, new ItemCancelEventArgs(this));
            var panel = new EditHost(editor, EditWidth, EditHeight);
            var host = new ToolStripControlHost(panel) { AutoSize = false, Size = panel.Size, Margin = new System.Windows.Forms.Padding(1, 1, 1, 1) };
            panel.SizeChanged += (s, e) => host.Size = panel.Size;
            return host;
        }

        internal override void UpdateText(ToolStripItem link)
        {
            if (link is ToolStripControlHost h && h.Control is EditHost eh) eh.SetCaption(Caption);
        }

        /// <summary>Caption label followed by the editor.</summary>
        internal sealed class EditHost : Panel
        {
            readonly Label _label = new Label { AutoSize = true, TextAlign = ContentAlignment.MiddleLeft };
            public EditHost(BaseEdit editor, int width, int height)
            {
                Editor = editor;
                editor.Width = width;
                if (height > 18) editor.Height = height;
                Controls.Add(_label);
                Controls.Add(editor);
                Arrange();
            }
            public BaseEdit Editor { get; }
            public void SetCaption(string caption) { _label.Text = caption; _label.Visible = !string.IsNullOrEmpty(caption); Arrange(); }
            protected override void OnFontChanged(EventArgs e) { base.OnFontChanged(e); Arrange(); }
            void Arrange()
            {
                int h = Math.Max(Editor.Height, 20);
                int x = 0;
                if (!string.IsNullOrEmpty(_label.Text))
                {
                    var size = TextRenderer.MeasureText(_label.Text, _label.Font);
                    _label.Location = new Point(0, (h - size.Height) / 2);
                    x = size.Width + 6;
                }
                Editor.Location = new Point(x, (h - Editor.Height) / 2);
                var wanted = new Size(x + Editor.Width, h);
                if (Size != wanted) Size = wanted;
            }
        }
    }

    public partial class LinkPersistInfo
    {
        public LinkPersistInfo(BarItem item) : this(item, false) { }
        public LinkPersistInfo(BarItem item, bool beginGroup) { Item = item; BeginGroup = beginGroup; }
        internal BarItem Item { get; }
        internal bool BeginGroup { get; }
    }

    public class LinksInfo : Collection<LinkPersistInfo>
    {
        public void AddRange(LinkPersistInfo[] links) { foreach (var l in links) Add(l); }
    }

    public partial class OptionsBar
    {
        public bool AllowQuickCustomization { get; set; } = true;
        public bool DisableCustomization { get; set; }
        public bool DrawDragBorder { get; set; } = true;
        public bool MultiLine { get; set; }
        public bool UseWholeRow { get; set; }
    }

    /// <summary>A bar of item links, docked by DockStyle or into a standalone dock control.</summary>
    public partial class Bar
    {
        public string BarName { get; set; }
        public string Text { get; set; }
        public int DockCol { get; set; }
        public int DockRow { get; set; }
        public BarDockStyle DockStyle { get; set; }
        public BarCanDockStyle CanDockStyle { get; set; } = BarCanDockStyle.All;
        public Point FloatLocation { get; set; }
        public Size FloatSize { get; set; }
        public LinksInfo LinksPersistInfo { get; } = new LinksInfo();
        public OptionsBar OptionsBar { get; } = new OptionsBar();
        public StandaloneBarDockControl StandaloneBarDockControl { get; set; }
        internal ToolStrip Strip;
    }

    public class BarDockControl : Panel
    {
        public BarDockControl() { TabStop = false; }
        public BarManager Manager { get; set; }
    }

    public class StandaloneBarDockControl : BarDockControl { }

    public class BarCollection : Collection<Bar>
    {
        public void AddRange(Bar[] bars) { foreach (var b in bars) Add(b); }
    }

    public class BarItems : Collection<BarItem>
    {
        readonly BarManager _manager;
        internal BarItems(BarManager manager) { _manager = manager; }
        public void AddRange(BarItem[] items) { foreach (var i in items) Add(i); }
        protected override void InsertItem(int index, BarItem item) { base.InsertItem(index, item); item.Manager = _manager; }
    }

    /// <summary>Builds the bars into strips when initialisation ends (or the form's handle is made).</summary>
    public partial class BarManager : Component, ISupportInitialize
    {
        Control _form;
        bool _built;

        public BarManager() { Bars = new BarCollection(); Items = new BarItems(this); }
        public BarManager(IContainer container) : this() { container.Add(this); }

        public BarCollection Bars { get; }
        public BarItems Items { get; }
        public Collection<BarDockControl> DockControls { get; } = new Collection<BarDockControl>();
        public RepositoryItemCollection RepositoryItems { get; } = new RepositoryItemCollection();
        public object Images { get; set; }
        public Bar MainMenu { get; set; }
        public Bar StatusBar { get; set; }
        public int MaxItemId { get; set; }

        public Control Form
        {
            get => _form;
            set { _form = value; if (value != null) value.HandleCreated += (s, e) => { if (!_built) Build(); }; }
        }

        public void BeginInit() { }
        public void EndInit() => Build();

        internal static void AddLinks(ToolStripItemCollection target, LinksInfo links, bool inMenu)
        {
            foreach (var info in links)
            {
                if (info.Item == null) continue;
                if (info.BeginGroup && target.Count > 0) target.Add(new ToolStripSeparator());
                target.Add(info.Item.CreateLink(inMenu));
            }
        }

        /// <summary>
        /// DockRow, DockCol, FloatLocation, FloatSize and CanDockStyle are ignored here, so strips
        /// are placed only by dock side.
        /// </summary>
        void Build()
        {
            foreach (var item in Items) item.ClearLinks();
            foreach (var bar in Bars)
            {
                bar.Strip?.Parent?.Controls.Remove(bar.Strip);
                bar.Strip?.Dispose();
                ToolStrip strip = bar == MainMenu ? new MenuStrip() : bar == StatusBar ? (ToolStrip)new StatusStrip { SizingGrip = false } : new ToolStrip { GripStyle = ToolStripGripStyle.Hidden };
                strip.Text = bar.Text;
                strip.Dock = DockStyle.Top;
                strip.Stretch = true;
                strip.CanOverflow = !bar.OptionsBar.MultiLine;
                if (bar.OptionsBar.MultiLine) strip.LayoutStyle = ToolStripLayoutStyle.Flow;
                strip.ImageScalingSize = (Images as ImageCollection)?.ImageSize ?? new Size(16, 16);
                AddLinks(strip.Items, bar.LinksPersistInfo, bar == MainMenu);
                bar.Strip = strip;
                var dock = GetDockControl(bar);
                if (dock == null) continue;
                dock.Controls.Add(strip);
                if (!(dock is StandaloneBarDockControl))
                {
                    dock.Height = dock.Controls.OfType<ToolStrip>().Sum(s => s.PreferredSize.Height);
                    if (bar.DockStyle == BarDockStyle.Left || bar.DockStyle == BarDockStyle.Right) dock.Width = strip.PreferredSize.Width;
                    // a multi-line bar wraps its links when the window narrows: the dock grows with it
                    else if (bar.OptionsBar.MultiLine) strip.SizeChanged += (s, e) => dock.Height = dock.Controls.OfType<ToolStrip>().Sum(t => t.Height);
                }
            }
            _built = true;
        }

        BarDockControl GetDockControl(Bar bar)
        {
            if (bar.DockStyle == BarDockStyle.Standalone) return bar.StandaloneBarDockControl;
            // BarDockStyle.None, which makes a bar float in DevExpress, lands in the top dock
            // control in this stub.
            var wanted = bar.DockStyle == BarDockStyle.Bottom ? DockStyle.Bottom : bar.DockStyle == BarDockStyle.Left ? DockStyle.Left : bar.DockStyle == BarDockStyle.Right ? DockStyle.Right : DockStyle.Top;
            return DockControls.FirstOrDefault(d => !(d is StandaloneBarDockControl) && d.Dock == wanted);
        }
    }
}
