// Stand-in for DevExpress.XtraGrid.Columns: grid columns (field, caption, visibility, order, sorting,
// grouping, in-cell editor) as plain objects read by the DataGridView-based grid view.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Base;

namespace DevExpress.XtraGrid
{
    public enum ColumnSortMode { Default, Value, DisplayText, Custom }
}

namespace DevExpress.XtraGrid.Columns
{
    /// <summary>
    /// The auto filter row here tests Contains as a substring and every other value, Equals and
    /// Like included, as the start of the text; in DevExpress Equals matches the whole value.
    /// </summary>
    public enum AutoFilterCondition { Default, Like, Equals, Contains, BeginsWith }

    public partial class OptionsColumn
    {
        public bool AllowEdit { get; set; } = true;
        public bool ReadOnly { get; set; }
        public DefaultBoolean AllowSort { get; set; } = DefaultBoolean.Default;
        public DefaultBoolean AllowGroup { get; set; } = DefaultBoolean.Default;
        public bool AllowSize { get; set; } = true;
        public bool FixedWidth { get; set; }
    }

    public partial class OptionsColumnFilter
    {
        public AutoFilterCondition AutoFilterCondition { get; set; }
        public bool AllowFilter { get; set; } = true;
    }

    /// <summary>A grid column: a property (FieldName) of the rows, shown when Visible at VisibleIndex.</summary>
    public partial class GridColumn : Component
    {
        bool _visible;
        int _visibleIndex = -1;
        int _groupIndex = -1;
        ColumnSortOrder _sortOrder;

        public string FieldName { get; set; } = "";
        string _caption = "";
        /// <summary>A new caption shows in the header at once.</summary>
        public string Caption { get => _caption; set { if (_caption == (value ?? "")) return; _caption = value ?? ""; View?.OnColumnsChanged(); } }
        public string Name { get; set; } = "";
        public int Width { get; set; } = 75;
        public int MinWidth { get; set; } = 20;
        public RepositoryItem ColumnEdit { get; set; }
        public OptionsColumn OptionsColumn { get; } = new OptionsColumn();
        public OptionsColumnFilter OptionsFilter { get; } = new OptionsColumnFilter();
        public FormatInfo DisplayFormat { get; } = new FormatInfo();
        public AppearanceObject AppearanceCell { get; } = new AppearanceObject();
        public ColumnSortMode SortMode { get; set; }
        public string ToolTip { get; set; }
        public object Tag { get; set; }

        public ColumnView View { get; internal set; }

        /// <summary>Position among the columns of the view.</summary>
        public int AbsoluteIndex => View == null ? -1 : View.Columns.IndexOf(this);

        public bool Visible
        {
            get => _visible;
            set
            {
                if (_visible == value) return;
                _visible = value;
                if (value && _visibleIndex < 0) _visibleIndex = int.MaxValue;
                if (!value) _visibleIndex = -1;
                View?.OnColumnsChanged();
            }
        }

        public int VisibleIndex
        {
            get => _visible ? (View?.VisibleColumns.IndexOf(this) ?? _visibleIndex) : -1;
            set
            {
                _visibleIndex = value;
                _visible = value >= 0;
                View?.OnColumnOrderChanged(this, value);
            }
        }

        internal int VisibleIndexCore { get => _visibleIndex; set => _visibleIndex = value; }

        public int GroupIndex
        {
            get => _groupIndex;
            set { _groupIndex = value; View?.OnDataLayoutChanged(); }
        }

        public ColumnSortOrder SortOrder
        {
            get => _sortOrder;
            // Only the column's own order changes and no entry is added to the view's sort info
            // collection, unlike DevExpress, where a column given a SortOrder joins SortInfo.
            set { _sortOrder = value; View?.OnDataLayoutChanged(); }
        }

        internal void SetSortOrderSilently(ColumnSortOrder order) => _sortOrder = order;

        /// <summary>Width on screen (0 when the column is not shown).</summary>
        public int VisibleWidth => View?.GetVisibleWidth(this) ?? 0;

        internal virtual string GetCaption() => !string.IsNullOrEmpty(Caption) ? Caption : FieldName;

        public override string ToString() => GetCaption();
    }

    public class GridColumnCollection : System.Collections.ObjectModel.Collection<GridColumn>
    {
        readonly ColumnView _view;
        internal GridColumnCollection(ColumnView view) { _view = view; }

        public GridColumn this[string fieldName] => ColumnByFieldName(fieldName);

        public GridColumn Add()
        {
            var column = new GridColumn();
            Add(column);
            return column;
        }

        public void AddRange(GridColumn[] columns) { foreach (var c in columns) Add(c); }
        internal GridColumn ColumnByFieldName(string fieldName)
        {
            foreach (var c in this) if (string.Equals(c.FieldName, fieldName, StringComparison.Ordinal)) return c;
            return null;
        }

        internal GridColumn ColumnByName(string name)
        {
            foreach (var c in this) if (c.Name == name) return c;
            return null;
        }

        protected override void InsertItem(int index, GridColumn item) { base.InsertItem(index, item); item.View = _view; _view.OnColumnsChanged(); }
        protected override void RemoveItem(int index) { this[index].View = null; base.RemoveItem(index); _view.OnColumnsChanged(); }
        protected override void ClearItems() { foreach (var c in this) c.View = null; base.ClearItems(); _view.OnColumnsChanged(); }
    }

    public class GridColumnSortInfo
    {
        public GridColumnSortInfo(GridColumn column, ColumnSortOrder sortOrder) { Column = column; SortOrder = sortOrder; }
        internal GridColumn Column { get; }
        internal ColumnSortOrder SortOrder { get; }
    }

    /// <summary>Sort columns in order; the first GroupCount of them group the rows.</summary>
    public partial class GridColumnSortInfoCollection : System.Collections.ObjectModel.Collection<GridColumnSortInfo>
    {
        readonly ColumnView _view;
        internal GridColumnSortInfoCollection(ColumnView view) { _view = view; }

        public void AddRange(GridColumnSortInfo[] infos)
        {
            foreach (var i in infos) Add(i);
        }

        protected override void InsertItem(int index, GridColumnSortInfo item)
        {
            base.InsertItem(index, item);
            item.Column.SetSortOrderSilently(item.SortOrder);
            _view.OnDataLayoutChanged();
        }

        /// <summary>
        /// Only clearing resets the columns' sort orders: an entry removed on its own leaves its
        /// column's SortOrder as it was, while DevExpress unsorts a column taken out of SortInfo.
        /// </summary>
        protected override void ClearItems()
        {
            foreach (var i in this) i.Column.SetSortOrderSilently(ColumnSortOrder.None);
            base.ClearItems();
            _view.OnDataLayoutChanged();
        }
    }
}
