// Stand-in for the value/display members and columns of DevExpress lookup editors, the spin editor's range,
// super tool tips, and the smaller bar, grid and error-provider settings the ELSTER views set.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Controls
{
    public class LookUpColumnInfo
    {
        public LookUpColumnInfo(string fieldName, string caption, int width) { FieldName = fieldName; Caption = caption; Width = width; }
        public string FieldName { get; }
        public string Caption { get; }
        public int Width { get; }
    }

    public class LookUpColumnInfoCollection : Collection<LookUpColumnInfo> { }
}

namespace DevExpress.XtraEditors.Repository
{
    public partial class RepositoryItemLookUpEditBase
    {
        /// <summary>Member of a data row that is the edit value; empty: the row itself.</summary>
        public string ValueMember { get; set; } = "";
        /// <summary>Member of a data row that is shown; empty: the value itself.</summary>
        public string DisplayMember { get; set; } = "";
        public LookUpColumnInfoCollection Columns { get; } = new LookUpColumnInfoCollection();

        internal static object MemberValue(object row, string member)
        {
            if (row == null || string.IsNullOrEmpty(member)) return row;
            return TypeDescriptor.GetProperties(row).Find(member, false)?.GetValue(row);
        }

        protected override object ValueToDisplay(object value)
            => string.IsNullOrEmpty(DisplayMember) || value == null ? value : MemberValue(FindRowByValue(value), DisplayMember);
    }

    public partial class RepositoryItemSpinEdit
    {
        public decimal MinValue { get; set; }
        public decimal MaxValue { get; set; }
        public event EventHandler ValueChanged
        {
            add => EditValueChanged += value;
            remove => EditValueChanged -= value;
        }
    }
}

namespace DevExpress.Utils
{
    public class BaseToolTipItem
    {
        public string Text { get; set; }
        public DefaultBoolean AllowHtmlText { get; set; }
        public int LeftIndent { get; set; }
    }

    public class ToolTipItem : BaseToolTipItem { }
    public class ToolTipTitleItem : BaseToolTipItem { }
    public class ToolTipSeparatorItem : BaseToolTipItem { }

    public class ToolTipItemCollection : Collection<BaseToolTipItem> { }

    /// <summary>Tool tip of several items; the stand-in shows their texts one per line.</summary>
    public class SuperToolTip
    {
        public ToolTipItemCollection Items { get; } = new ToolTipItemCollection();
        public override string ToString() => string.Join(Environment.NewLine, Items.Where(i => !string.IsNullOrEmpty(i.Text)).Select(i => i.Text));
    }

    public partial class AppearanceObject
    {
        /// <summary>Second colour of a gradient; the stand-in fills with BackColor alone.</summary>
        public Color BackColor2 { get; set; }
    }
}

namespace DevExpress.Data
{
    public enum UnboundColumnType { Bound, Integer, Decimal, DateTime, String, Boolean, Object }
}

namespace DevExpress.XtraGrid
{
    public enum ColumnFilterMode { Value, DisplayText }
}

namespace DevExpress.XtraGrid.Columns
{
    public partial class GridColumn
    {
        public ColumnFilterMode FilterMode { get; set; }
    }
}

namespace DevExpress.XtraBars.Docking2010.Views
{
    public enum DockingViewStyle { Default, Classic, Light }
}

namespace DevExpress.XtraBars
{
    public enum BarLinkUserDefines { None = 0, Caption = 1, PaintStyle = 2, Width = 4 }

    public partial class LinkPersistInfo
    {
        public LinkPersistInfo(BarLinkUserDefines userDefine, BarItem item, BarItemPaintStyle paintStyle) : this(item, false) { }
    }

    public partial class BarItem
    {
        DevExpress.Utils.SuperToolTip _superTip;

        /// <summary>Tool tip of the item's links.</summary>
        public DevExpress.Utils.SuperToolTip SuperTip
        {
            get => _superTip;
            set { _superTip = value; foreach (var l in Links) l.ToolTipText = value?.ToString(); }
        }
    }

    public partial class BarEditItem
    {
        public event ItemCancelEventHandler ShowingEditor;
    }

    public partial class OptionsBar
    {
        public bool DisableClose { get; set; }
    }

    public partial class BarManager
    {
        public object LargeImages { get; set; }
        public BarAndDockingController Controller { get; set; }
        public bool AllowQuickCustomization { get; set; } = true;
        public bool AllowMoveBarOnToolbar { get; set; } = true;
        public bool AllowCustomization { get; set; } = true;
    }

    public partial class BarAndDockingController
    {
        public DockingProperties PropertiesDocking { get; } = new DockingProperties();

        public class DockingProperties
        {
            public Docking2010.Views.DockingViewStyle ViewStyle { get; set; }
        }
    }
}

namespace DevExpress.XtraEditors.DXErrorProvider
{
    /// <summary>Shows the IDXDataErrorInfo errors of the current row of its data source.</summary>
    public partial class DXErrorProvider
    {
        public DXErrorProvider() { }
        public DXErrorProvider(IContainer container) : base(container) { }
    }
}
