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
    public partial class ToolTipItem
    {
        public DefaultBoolean AllowHtmlText { get; set; }
    }

    public class ToolTipSeparatorItem : ToolTipItem { }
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
    public partial class LinkPersistInfo
    {
        /// <summary>
        /// Ignores userDefine and paintStyle and keeps only the item, so a paint style passed here
        /// has no effect, unlike DevExpress, which applies it to the link.
        /// </summary>
        public LinkPersistInfo(BarLinkUserDefines userDefine, BarItem item, BarItemPaintStyle paintStyle) : this(item, false) { }
    }

    public partial class BarEditItem
    {
        public event ItemCancelEventHandler ShowingEditor;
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

namespace DevExpress.Utils
{
    public enum EditorShowMode { Default, MouseDown, MouseUp, Click, MouseDownFocused }
}

namespace DevExpress.XtraEditors
{
    public class FormIconOptions
    {
        public bool ShowIcon { get; set; } = true;
    }

    public partial class XtraForm
    {
        readonly FormIconOptions _iconOptions = new FormIconOptions();

        /// <summary>Icon settings; ShowIcon follows the form's own.</summary>
        public FormIconOptions IconOptions { get { _iconOptions.ShowIcon = ShowIcon; return _iconOptions; } }

        protected override void OnLoad(EventArgs e)
        {
            ShowIcon = _iconOptions.ShowIcon;
            base.OnLoad(e);
        }
    }

    public partial class LabelControl
    {
        public bool ShowLineShadow { get; set; }
    }
}

namespace DevExpress.XtraGrid
{
    public partial class GridControl
    {
        public bool ShowOnlyPredefinedDetails { get; set; }
    }
}

namespace DevExpress.XtraGrid.Views.Grid
{
    public class GridOptionsPrint
    {
        public bool PrintDetails { get; set; }
    }

    public partial class GridOptionsBehavior
    {
        public DevExpress.Utils.EditorShowMode EditorShowMode { get; set; }
    }

    public partial class GridView
    {
        public GridOptionsPrint OptionsPrint { get; } = new GridOptionsPrint();
    }
}
