// Stand-in for DevExpress.XtraEditors' container controls (panel, split container) as WinForms panels
// and a SplitContainer, and the image combo / image edit repository items.
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors
{
    public enum SplitPanelVisibility { Both, Panel1, Panel2 }
    public enum SplitFixedPanel { None, Panel1, Panel2 }

    public class PanelControl : Panel, System.ComponentModel.ISupportInitialize
    {
        /// <summary>
        /// Only stored here: this class draws no border from it, and it hides the WinForms
        /// Panel.BorderStyle, while a DevExpress panel paints the chosen border style.
        /// </summary>
        public BorderStyles BorderStyle { get; set; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class SplitGroupPanel : PanelControl { }

    /// <summary>Two panels with a splitter; Horizontal = false stacks them (Panel1 above Panel2), and
    /// SplitterPosition is the size of Panel1.</summary>
    public class SplitContainerControl : Control, System.ComponentModel.ISupportInitialize
    {
        readonly SplitContainer _split = new SplitContainer { Dock = DockStyle.Fill, FixedPanel = System.Windows.Forms.FixedPanel.Panel1 };
        SplitPanelVisibility _visibility;

        public SplitContainerControl()
        {
            Panel1 = new SplitGroupPanel { Dock = DockStyle.Fill };
            Panel2 = new SplitGroupPanel { Dock = DockStyle.Fill };
            _split.Panel1.Controls.Add(Panel1);
            _split.Panel2.Controls.Add(Panel2);
            Controls.Add(_split);
        }

        public SplitGroupPanel Panel1 { get; }
        public SplitGroupPanel Panel2 { get; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();

        public bool Horizontal
        {
            get => _split.Orientation == Orientation.Vertical;
            set => _split.Orientation = value ? Orientation.Vertical : Orientation.Horizontal;
        }

        /// <summary>Size of Panel1; kept until the container is large enough to show it.</summary>
        public int SplitterPosition
        {
            // Returns the live splitter distance, so after a set that is still waiting for the
            // container to grow it returns the old size. The value is always Panel1's size here,
            // while DevExpress counts Panel2's size when FixedPanel is Panel2.
            get => _split.SplitterDistance;
            set
            {
                _wantedPosition = value;
                ApplySplitterPosition();
            }
        }

        int _wantedPosition;

        /// <summary>A position set while the splitter is still smaller (layout suspended) is applied once it fits.</summary>
        void ApplySplitterPosition()
        {
            int size = Horizontal ? _split.Width : _split.Height;
            if (_wantedPosition > 0 && size > 0 && _wantedPosition < size)
            {
                _split.SplitterDistance = _wantedPosition;
                _wantedPosition = 0;
            }
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            ApplySplitterPosition();
        }

        public SplitFixedPanel FixedPanel
        {
            get => (SplitFixedPanel)_split.FixedPanel;
            set => _split.FixedPanel = (FixedPanel)value;
        }

        public SplitPanelVisibility PanelVisibility
        {
            get => _visibility;
            set
            {
                _visibility = value;
                _split.Panel1Collapsed = value == SplitPanelVisibility.Panel2;
                _split.Panel2Collapsed = value == SplitPanelVisibility.Panel1;
            }
        }

        public void BeginInit() { }
        public void EndInit() { }
    }
}

namespace DevExpress.XtraEditors.Repository
{
    public class ImageComboBoxItem
    {
        public ImageComboBoxItem() { }
        public ImageComboBoxItem(string description, object value, int imageIndex) { Description = description; Value = value; ImageIndex = imageIndex; }
        public ImageComboBoxItem(object value, int imageIndex) : this(value?.ToString(), value, imageIndex) { }
        public ImageComboBoxItem(object value) : this(value?.ToString(), value, -1) { }
        public string Description { get; set; }
        public object Value { get; set; }
        public int ImageIndex { get; set; } = -1;
        public override string ToString() => Description;
    }

    public class ImageComboBoxItemCollection : ChangeNotifyingCollection<ImageComboBoxItem>
    {
        public void AddRange(ImageComboBoxItem[] items) { foreach (var i in items) Add(i); }
    }

    /// <summary>Combo whose items have a description, a value and an image.</summary>
    public class RepositoryItemImageComboBox : RepositoryItemComboBox
    {
        public new ImageComboBoxItemCollection Items { get; } = new ImageComboBoxItemCollection();
        public object SmallImages { get; set; }
    }

    public partial class RepositoryItemImageEdit : RepositoryItemPictureEdit { }
}

namespace DevExpress.XtraBars
{
    /// <summary>Submenu of a bar (the same as a link container).</summary>
    public class BarSubItem : BarLinkContainerItem
    {
        public bool ShowMenuCaption { get; set; }
        public Utils.SuperToolTip SuperTip { get; set; }
    }

    public class BarAndDockingControllerBarProperties
    {
        public bool ScaleEditors { get; set; }
        public Size DefaultGlyphSize { get; set; }
        public Size DefaultLargeGlyphSize { get; set; }
    }

    public partial class BarAndDockingController : System.ComponentModel.Component, System.ComponentModel.ISupportInitialize
    {
        public BarAndDockingController() { }
        public BarAndDockingController(System.ComponentModel.IContainer container) { container.Add(this); }
        public BarAndDockingControllerBarProperties PropertiesBar { get; } = new BarAndDockingControllerBarProperties();
        public void BeginInit() { }
        public void EndInit() { }
    }
}

namespace DevExpress.Utils
{
    /// <summary>A tool tip of title and text items; a bar item shows its text as the link's tool tip.</summary>
    public class SuperToolTip
    {
        public ToolTipItemCollection Items { get; } = new ToolTipItemCollection();
        public override string ToString() => string.Join(System.Environment.NewLine, System.Linq.Enumerable.Select(Items, i => i.Text));
    }

    public partial class ToolTipItem
    {
        public string Text { get; set; }
        public int LeftIndent { get; set; }
    }

    public class ToolTipTitleItem : ToolTipItem { }

    public class ToolTipItemCollection : System.Collections.ObjectModel.Collection<ToolTipItem> { }
}
