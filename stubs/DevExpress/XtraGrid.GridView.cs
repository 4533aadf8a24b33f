// Stand-in for DevExpress.XtraGrid.Views.Grid.GridView: rows of the data source in a DataGridView
// (virtual mode) with grouping, sorting, filtering, focus, custom draw, in-cell editors and layout streams.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Base.ViewInfo;
using DevExpress.XtraGrid.Views.Grid.Drawing;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace DevExpress.XtraGrid.Views.Grid
{
    public enum DrawFocusRectStyle { None, CellFocus, RowFocus, RowFullFocus }
    public enum GridMultiSelectMode { RowSelect, CellSelect }
    public enum NewItemRowPosition { None, Top, Bottom }

    public partial class GridOptionsView
    {
        public bool ShowGroupPanel { get; set; } = true;
        public bool ShowAutoFilterRow { get; set; }
        public bool ShowIndicator { get; set; } = true;
        public bool ColumnAutoWidth { get; set; } = true;
        public bool ShowDetailButtons { get; set; } = true;
        public bool EnableAppearanceEvenRow { get; set; }
        public bool EnableAppearanceOddRow { get; set; }
        public ShowFilterPanelMode ShowFilterPanelMode { get; set; }
        public NewItemRowPosition NewItemRowPosition { get; set; }
    }

    public partial class GridOptionsBehavior
    {
        public bool Editable { get; set; } = true;
        public bool ReadOnly { get; set; }
        public DefaultBoolean AllowAddRows { get; set; }
        public DefaultBoolean AllowDeleteRows { get; set; }
    }

    public partial class GridOptionsSelection
    {
        public bool MultiSelect { get; set; }
        public GridMultiSelectMode MultiSelectMode { get; set; }
        public bool EnableAppearanceFocusedCell { get; set; } = true;
        public bool EnableAppearanceFocusedRow { get; set; } = true;
    }

    public partial class GridOptionsCustomization
    {
        public bool AllowColumnMoving { get; set; } = true;
        public bool AllowColumnResizing { get; set; } = true;
        public bool AllowGroup { get; set; } = true;
        public bool AllowFilter { get; set; } = true;
        public bool AllowSort { get; set; } = true;
        public bool AllowQuickHideColumns { get; set; } = true;
    }

    public partial class GridOptionsFilter { public bool AllowFilterEditor { get; set; } = true; }
    public class GridOptionsFind { public bool AllowFindPanel { get; set; } = true; }
    public partial class GridOptionsMenu
    {
        public bool EnableColumnMenu { get; set; } = true;
        public bool EnableGroupPanelMenu { get; set; } = true;
        public bool EnableFooterMenu { get; set; } = true;
    }

    public partial class GridViewAppearances
    {
        public AppearanceObject EvenRow { get; } = new AppearanceObject();
        public AppearanceObject OddRow { get; } = new AppearanceObject();
    }

    public class CustomRowCellEditEventArgs : EventArgs
    {
        internal CustomRowCellEditEventArgs(int rowHandle, GridColumn column, RepositoryItem item) { RowHandle = rowHandle; Column = column; RepositoryItem = item; }
        public int RowHandle { get; }
        public GridColumn Column { get; }
        public RepositoryItem RepositoryItem { get; set; }
    }
    public delegate void CustomRowCellEditEventHandler(object sender, CustomRowCellEditEventArgs e);

    /// <summary>Tabular view. Row handles: data rows 0..n-1 in shown order, group rows -1, -2, ...; the
    /// visible index counts the rows on screen (group rows and rows of expanded groups).</summary>
    public partial class GridView : ColumnView
    {
        sealed class GroupRow
        {
            public int Level;
            public GridColumn Column;
            public object Value;
            public int First, Last;      // data row handles covered
            public string Key;
            public List<int> Children = new List<int>();   // sub group handles
        }

        IList _list;
        PropertyDescriptorCollection _props;
        List<int> _dataRows = new List<int>();
        List<GroupRow> _groups = new List<GroupRow>();
        List<int> _visible = new List<int>();
        Dictionary<int, int> _visibleIndexOf = new Dictionary<int, int>();
        readonly HashSet<string> _expanded = new HashSet<string>();
        List<GridColumn> _shownColumns = new List<GridColumn>();
        int _focusedRowHandle = GridControl.InvalidRowHandle;
        GridColumn _focusedColumn;
        int _lastTopRow;
        bool _syncingFocus;
        bool _expandAll;
        int _groupCount;
        GridColumn _editColumn;
        int _editRow;
        IBindingList _listenedList;

        public GridView() { ActiveFilter = new ViewFilter(this); }
        public GridView(GridControl grid) : this() { GridControl = grid; }

        /// <summary>
        /// A new GridViewInfo is created at each call here, whereas DevExpress returns the view's
        /// own view info object, which holds the layout it has calculated.
        /// </summary>
        public BaseViewInfo GetViewInfo() => new GridViewInfo();

        public GridOptionsView OptionsView { get; } = new GridOptionsView();
        public GridOptionsBehavior OptionsBehavior { get; } = new GridOptionsBehavior();
        public GridOptionsSelection OptionsSelection { get; } = new GridOptionsSelection();
        public GridOptionsCustomization OptionsCustomization { get; } = new GridOptionsCustomization();
        public GridOptionsFilter OptionsFilter { get; } = new GridOptionsFilter();
        public GridOptionsFind OptionsFind { get; } = new GridOptionsFind();
        public GridOptionsMenu OptionsMenu { get; } = new GridOptionsMenu();
        public GridViewAppearances Appearance { get; } = new GridViewAppearances();
        public DrawFocusRectStyle FocusRectStyle { get; set; } = DrawFocusRectStyle.CellFocus;
        public int DetailHeight { get; set; }
        public ViewFilter ActiveFilter { get; }

        public event RowCellCustomDrawEventHandler CustomDrawCell;
        public event RowObjectCustomDrawEventHandler CustomDrawGroupRow;
        public event CustomRowCellEditEventHandler CustomRowCellEdit;
        public event CancelEventHandler ShowingEditor;
        public event EventHandler ShownEditor;
        public event CustomColumnSortEventHandler CustomColumnSort;
        public event CustomColumnDisplayTextEventHandler CustomColumnDisplayText;
        public event RowFilterEventHandler CustomRowFilter;
        public event FocusedColumnChangedEventHandler FocusedColumnChanged;
        public event FocusedRowChangedEventHandler FocusedRowChanged;
        public event CellValueChangedEventHandler CellValueChanged;
        public event CellValueChangedEventHandler CellValueChanging;
        public event EventHandler TopRowChanged;

        /// <summary>A data row was clicked or chosen with Enter (lookup popups take it).</summary>
        internal event EventHandler RowPicked;

        DataGridView Dgv => GridControl?.MainView == this ? GridControl.Grid : null;

        // ---------------------------------------------------------------- data
        internal override IList GetList() => _list;

        internal override void Attach()
        {
            if (_listenedList != null) _listenedList.ListChanged -= OnListChanged;
            _listenedList = null;
            _list = null; _props = null;
            var source = GridControl?.DataSource;
            if (source != null)
            {
                _list = ListBindingHelper.GetList(source) as IList;
                if (_list != null) _props = ListBindingHelper.GetListItemProperties(_list);
                _listenedList = _list as IBindingList;
                if (_listenedList != null) _listenedList.ListChanged += OnListChanged;
            }
            if (Columns.Count == 0 && _props != null && GridControl?.MainView == this) PopulateColumns();
            RefreshData();
        }

        void OnListChanged(object sender, ListChangedEventArgs e)
        {
            if (e.ListChangedType == ListChangedType.ItemChanged) { Invalidate(); return; }
            if (e.ListChangedType == ListChangedType.PropertyDescriptorAdded || e.ListChangedType == ListChangedType.PropertyDescriptorDeleted || e.ListChangedType == ListChangedType.PropertyDescriptorChanged)
                _props = ListBindingHelper.GetListItemProperties(_list);
            if (ActiveEditor == null) RefreshData();
        }

        public void PopulateColumns()
        {
            Columns.Clear();
            if (_props == null && GridControl?.DataSource != null) _props = ListBindingHelper.GetListItemProperties(GridControl.DataSource);
            if (_props == null) return;
            int i = 0;
            foreach (PropertyDescriptor p in _props)
            {
                if (!p.IsBrowsable) continue;
                var column = CreateColumn();
                column.FieldName = p.Name; column.Caption = p.DisplayName; column.Name = "col" + p.Name; column.Visible = true; column.VisibleIndexCore = i++;
                Columns.Add(column);
            }
        }

        internal virtual GridColumn CreateColumn() => new GridColumn();

        object GetListValue(int listIndex, GridColumn column)
        {
            if (_list == null || listIndex < 0 || listIndex >= _list.Count || column == null) return null;
            var row = _list[listIndex];
            if (IsUnbound(column)) return GetUnboundValue(listIndex, column);
            var p = _props?.Find(column.FieldName, false) ?? (row == null ? null : TypeDescriptor.GetProperties(row).Find(column.FieldName, false));
            var v = p?.GetValue(row);
            return v == DBNull.Value ? null : v;
        }

        /// <summary>Re-reads the rows; while updates are locked only the row lists are rebuilt (no repaint).</summary>
        public override void RefreshData()
        {
            int focusedList = GetDataSourceRowIndex(_focusedRowHandle), rows = _dataRows.Count;
            BuildRows();
            // an editor whose row went away (a row action removed it) goes with it
            if (ActiveEditor != null && (rows != _dataRows.Count || !IsDataRow(_editRow))) HideEditor();
            if (IsUpdateLocked) return;
            BuildColumns();
            var dgv = Dgv;
            if (dgv != null)
            {
                _syncingFocus = true;
                try
                {
                    dgv.RowCount = 0;
                    if (dgv.ColumnCount > 0) dgv.RowCount = _visible.Count + (HasNewItemRow ? 1 : 0);
                }
                finally { _syncingFocus = false; }
                dgv.Invalidate();
            }
            int handle = focusedList >= 0 ? _dataRows.IndexOf(focusedList) : -1;
            if (handle < 0 && _focusedRowHandle >= 0 && _focusedRowHandle < _dataRows.Count) handle = _focusedRowHandle;
            if (handle < 0) handle = _visible.Count > 0 ? _visible[0] : GridControl.InvalidRowHandle;
            int before = _focusedRowHandle;
            SetFocus(handle, _focusedColumn ?? _shownColumns.FirstOrDefault(), true);
            // the focused row's detail shows the new data (a new focused row has shown its own)
            if (_focusedRowHandle == before && GridControl?.MainView == this) GridControl.ShowDetail(this, before);
        }

        void BuildRows()
        {
            var rows = new List<int>();
            int count = _list?.Count ?? 0;
            for (int i = 0; i < count; i++)
            {
                // When a handler sets Handled with Visible false, the row is dropped. When it sets
                // Handled with Visible true, the row here still goes through the active filter and
                // the auto filter. In DevExpress, a handled event with Visible true shows the row
                // whatever the filter says.
                if (CustomRowFilter != null)
                {
                    var e = new RowFilterEventArgs(i);
                    CustomRowFilter(this, e);
                    if (e.Handled && !e.Visible) continue;
                }
                if (!PassesActiveFilter(i)) continue;
                if (_autoFilter.Count > 0 && !PassesAutoFilter(i)) continue;
                rows.Add(i);
            }

            var groupColumns = GetGroupColumns();
            var sortColumns = new List<(GridColumn col, ColumnSortOrder order)>();
            foreach (var g in groupColumns) sortColumns.Add((g, g.SortOrder == ColumnSortOrder.Descending ? ColumnSortOrder.Descending : ColumnSortOrder.Ascending));
            foreach (var si in SortInfo) if (!groupColumns.Contains(si.Column)) sortColumns.Add((si.Column, si.SortOrder));
            foreach (var c in Columns) if (c.SortOrder != ColumnSortOrder.None && !sortColumns.Any(s => s.col == c)) sortColumns.Add((c, c.SortOrder));

            if (sortColumns.Count > 0)
            {
                var keyed = rows.Select((r, pos) => (r, pos)).ToList();
                keyed.Sort((a, b) =>
                {
                    foreach (var (col, order) in sortColumns)
                    {
                        int res = CompareRows(col, order, a.r, b.r);
                        if (res != 0) return order == ColumnSortOrder.Descending ? -res : res;
                    }
                    return a.pos.CompareTo(b.pos);
                });
                rows = keyed.Select(k => k.r).ToList();
            }
            _dataRows = rows;

            _groups = new List<GroupRow>();
            var top = BuildGroups(groupColumns, 0, 0, rows.Count - 1, "");
            _visible = new List<int>();
            if (groupColumns.Count == 0) _visible.AddRange(Enumerable.Range(0, rows.Count));
            else foreach (var g in top) AddVisible(g);
            _visibleIndexOf = new Dictionary<int, int>();
            for (int i = 0; i < _visible.Count; i++) _visibleIndexOf[_visible[i]] = i;
        }

        List<GridColumn> GetGroupColumns()
        {
            var list = Columns.Where(c => c.GroupIndex >= 0).OrderBy(c => c.GroupIndex).ToList();
            if (list.Count == 0 && _groupCount > 0) list = SortInfo.Take(_groupCount).Select(s => s.Column).ToList();
            return list;
        }

        int CompareRows(GridColumn col, ColumnSortOrder order, int r1, int r2)
        {
            object v1 = GetListValue(r1, col), v2 = GetListValue(r2, col);
            if (col.SortMode == ColumnSortMode.Custom && CustomColumnSort != null)
            {
                var e = new CustomColumnSortEventArgs(col, _list[r1], _list[r2]) { ValueOf = row => GetListValue(_list.IndexOf(row), col) };
                CustomColumnSort(this, e);
                if (e.Handled) return e.Result;
            }
            if (col.SortMode == ColumnSortMode.DisplayText)
                return string.Compare(GetDisplayText(-1, r1, col, v1), GetDisplayText(-1, r2, col, v2), StringComparison.CurrentCulture);
            return CompareValues(v1, v2);
        }

        static int CompareValues(object v1, object v2)
        {
            if (v1 == null) return v2 == null ? 0 : -1;
            if (v2 == null) return 1;
            if (v1 is string s1 && v2 is string s2) return string.Compare(s1, s2, StringComparison.CurrentCulture);
            if (v1 is IComparable c && v1.GetType() == v2.GetType()) return c.CompareTo(v2);
            return string.Compare(v1.ToString(), v2.ToString(), StringComparison.CurrentCulture);
        }

        List<int> BuildGroups(List<GridColumn> groupColumns, int level, int first, int last, string parentKey)
        {
            var handles = new List<int>();
            if (level >= groupColumns.Count || first > last) return handles;
            var col = groupColumns[level];
            int start = first;
            while (start <= last)
            {
                object value = GetListValue(_dataRows[start], col);
                int end = start;
                while (end + 1 <= last && CompareValues(GetListValue(_dataRows[end + 1], col), value) == 0) end++;
                var g = new GroupRow { Level = level, Column = col, Value = value, First = start, Last = end, Key = parentKey + "\u0001" + Convert.ToString(value, CultureInfo.InvariantCulture) };
                _groups.Add(g);
                int handle = -_groups.Count;
                if (_expandAll || OptionsBehavior.AutoExpandAllGroups) _expanded.Add(g.Key);
                g.Children = BuildGroups(groupColumns, level + 1, start, end, g.Key);
                handles.Add(handle);
                start = end + 1;
            }
            return handles;
        }

        void AddVisible(int groupHandle)
        {
            _visible.Add(groupHandle);
            var g = _groups[-groupHandle - 1];
            if (!_expanded.Contains(g.Key)) return;
            if (g.Children.Count > 0) foreach (var c in g.Children) AddVisible(c);
            else for (int h = g.First; h <= g.Last; h++) _visible.Add(h);
        }

        GroupRow GetGroup(int handle) => handle < 0 && -handle - 1 < _groups.Count ? _groups[-handle - 1] : null;

        /// <summary>
        /// Only the Bottom position gives a new item row in this stub: it is one extra grid row
        /// after the visible rows. NewItemRowPosition.Top adds no row here, while DevExpress shows
        /// the new item row above the data rows.
        /// </summary>
        bool HasNewItemRow => OptionsView.NewItemRowPosition == NewItemRowPosition.Bottom && OptionsBehavior.AllowAddRows != DefaultBoolean.False
                              && OptionsBehavior.Editable && _list is IBindingList bl && bl.AllowNew;

        // ---------------------------------------------------------------- rows
        public int RowCount => _visible.Count;
        public int GroupCount { get => _groupCount > 0 ? _groupCount : Columns.Count(c => c.GroupIndex >= 0); set { _groupCount = value; OnDataLayoutChanged(); } }
        public int FocusedRowHandle { get => _focusedRowHandle; set => SetFocus(value, _focusedColumn, false); }
        public bool IsValidRowHandle(int rowHandle) => rowHandle >= 0 ? rowHandle < _dataRows.Count : GetGroup(rowHandle) != null;
        public bool IsGroupRow(int rowHandle) => GetGroup(rowHandle) != null;
        public bool IsDataRow(int rowHandle) => rowHandle >= 0 && rowHandle < _dataRows.Count;
        public int GetVisibleIndex(int rowHandle) => _visibleIndexOf.TryGetValue(rowHandle, out int i) ? i : -1;
        /// <summary>The row's index in the list; -1 also for a row the list no longer has (a plain list shrunk before RefreshData).</summary>
        public int GetDataSourceRowIndex(int rowHandle) => rowHandle >= 0 && rowHandle < _dataRows.Count && _dataRows[rowHandle] < (_list?.Count ?? 0) ? _dataRows[rowHandle] : -1;
        public int GetRowHandle(int dataSourceIndex) { int h = _dataRows.IndexOf(dataSourceIndex); return h >= 0 ? h : GridControl.InvalidRowHandle; }
        public object GetRow(int rowHandle) { int i = GetDataSourceRowIndex(rowHandle); return i >= 0 ? _list[i] : null; }
        public object GetFocusedRow() => GetRow(_focusedRowHandle);
        public object GetRowCellValue(int rowHandle, GridColumn column) => GetListValue(GetDataSourceRowIndex(rowHandle), column);
        public object GetGroupRowValue(int rowHandle) => GetGroup(rowHandle)?.Value;
        public int GetFocusedDataSourceRowIndex() => GetDataSourceRowIndex(_focusedRowHandle);

        /// <summary>Group row holding a row (the deepest group for a data row).</summary>
        public int GetParentRowHandle(int rowHandle)
        {
            if (rowHandle >= 0)
            {
                for (int k = _groups.Count - 1; k >= 0; k--)
                    if (_groups[k].Children.Count == 0 && _groups[k].First <= rowHandle && rowHandle <= _groups[k].Last) return -k - 1;
                return GridControl.InvalidRowHandle;
            }
            var g = GetGroup(rowHandle);
            if (g == null || g.Level == 0) return GridControl.InvalidRowHandle;
            for (int k = 0; k < _groups.Count; k++) if (_groups[k].Children.Contains(rowHandle)) return -k - 1;
            return GridControl.InvalidRowHandle;
        }

        public int GetDataRowHandleByGroupRowHandle(int groupRowHandle) => GetGroup(groupRowHandle)?.First ?? GridControl.InvalidRowHandle;

        public int GetChildRowHandle(int groupRowHandle, int childIndex)
        {
            var g = GetGroup(groupRowHandle);
            if (g == null) return GridControl.InvalidRowHandle;
            return g.Children.Count > 0 ? g.Children[childIndex] : g.First + childIndex;
        }

        public bool GetRowExpanded(int rowHandle) { var g = GetGroup(rowHandle); return g != null && _expanded.Contains(g.Key); }

        public void SetRowExpanded(int rowHandle, bool expanded)
        {
            var g = GetGroup(rowHandle);
            if (g == null) return;
            if (expanded) _expanded.Add(g.Key); else _expanded.Remove(g.Key);
            RefreshData();
        }

        public void ExpandAllGroups()
        {
            foreach (var g in _groups) _expanded.Add(g.Key);
            _expandAll = true;
            RefreshData();
        }

        public void RefreshRow(int rowHandle)
        {
            int vi = GetVisibleIndex(rowHandle);
            if (Dgv != null && vi >= 0 && vi < Dgv.RowCount) Dgv.InvalidateRow(vi);
        }

        public void SetRowCellValue(int rowHandle, GridColumn column, object value)
        {
            int listIndex = GetDataSourceRowIndex(rowHandle);
            if (listIndex < 0 || column == null) return;
            var row = _list[listIndex];
            var p = _props?.Find(column.FieldName, false) ?? TypeDescriptor.GetProperties(row).Find(column.FieldName, false);
            if (p == null || p.IsReadOnly) return;
            object converted = value;
            var type = Nullable.GetUnderlyingType(p.PropertyType) ?? p.PropertyType;
            if (value != null && !type.IsInstanceOfType(value) && value is IConvertible && typeof(IConvertible).IsAssignableFrom(type))
            {
                try { converted = Convert.ChangeType(value, type, CultureInfo.CurrentCulture); } catch (FormatException) { return; } catch (InvalidCastException) { return; } catch (OverflowException) { return; }
            }
            p.SetValue(row, converted ?? (row is System.Data.DataRowView ? (object)DBNull.Value : null));
            if (row is IEditableObject eo && !(row is System.Data.DataRowView)) eo.EndEdit();
            (row as System.Data.DataRowView)?.EndEdit();
            CellValueChanged?.Invoke(this, new CellValueChangedEventArgs(rowHandle, column, value));
            RefreshRow(rowHandle);
        }


        /// <summary>Value of the focused cell: into the open editor, else into the row.</summary>
        public void SetFocusedValue(object value)
        {
            if (ActiveEditor != null) ActiveEditor.EditValue = value;
            else SetRowCellValue(_focusedRowHandle, _focusedColumn, value);
        }

        internal void FocusRowObject(object row)
        {
            if (_list == null) return;
            int i = _list.IndexOf(row);
            int h = i >= 0 ? _dataRows.IndexOf(i) : -1;
            if (h >= 0) FocusedRowHandle = h;
        }

        // ---------------------------------------------------------------- columns and focus
        /// <summary>A column that is no longer one of the view's columns (e.g. after PopulateColumns) stands for the
        /// view's column of the same field; without one it is not taken.</summary>
        public GridColumn FocusedColumn
        {
            get => _focusedColumn;
            set
            {
                if (value != null && !Columns.Contains(value) && (value = Columns.ColumnByFieldName(value.FieldName)) == null) return;
                SetFocus(_focusedRowHandle, value, false);
            }
        }

        public int TopRowIndex
        {
            get => Dgv != null && Dgv.RowCount > 0 ? Math.Max(0, Dgv.FirstDisplayedScrollingRowIndex) : 0;
            set
            {
                if (Dgv == null || Dgv.RowCount == 0) return;
                try { Dgv.FirstDisplayedScrollingRowIndex = Math.Max(0, Math.Min(value, Dgv.RowCount - 1)); } catch (InvalidOperationException) { }
                CheckTopRow();
            }
        }

        public int LeftCoord
        {
            get => Dgv?.HorizontalScrollingOffset ?? 0;
            set { if (Dgv != null) try { Dgv.HorizontalScrollingOffset = Math.Max(0, value); } catch (ArgumentOutOfRangeException) { } }
        }

        internal override void OnColumnsChanged()
        {
            if (IsUpdateLocked || Dgv == null) return;
            BuildColumns();
            _syncingFocus = true;
            // A DataGridView without columns takes no rows.
            try { Dgv.RowCount = Dgv.ColumnCount > 0 ? _visible.Count + (HasNewItemRow ? 1 : 0) : 0; } finally { _syncingFocus = false; }
            // As in the real grid, a view with columns always has a focused column (the first one by default).
            var column = _focusedColumn == null || !_shownColumns.Contains(_focusedColumn) ? _shownColumns.FirstOrDefault() : _focusedColumn;
            if (column != _focusedColumn) SetFocus(_focusedRowHandle, column, false); else ApplyFocusToGrid();
            Dgv.Invalidate();
        }

        internal override void OnDataLayoutChanged() => RefreshData();

        void BuildColumns()
        {
            var dgv = Dgv;
            if (dgv == null) return;
            var groupColumns = GetGroupColumns();
            var shown = VisibleColumns.Where(c => !groupColumns.Contains(c)).ToList();
            bool same = shown.Count == _shownColumns.Count && shown.SequenceEqual(_shownColumns) && dgv.Columns.Count == shown.Count;
            _shownColumns = shown;
            // captions of more than one line make the headers as high as their lines
            int lines = shown.Select(c => c.GetCaption().Split('\n').Length).DefaultIfEmpty(1).Max();
            if (lines > 1)
            {
                dgv.ColumnHeadersDefaultCellStyle.WrapMode = DataGridViewTriState.True;
                dgv.ColumnHeadersHeight = lines * (dgv.ColumnHeadersDefaultCellStyle.Font ?? dgv.Font).Height + 8;
            }
            dgv.RowHeadersVisible = OptionsView.ShowIndicator;
            dgv.MultiSelect = OptionsSelection.MultiSelect;
            dgv.RowHeadersWidth = 24;
            dgv.AllowUserToResizeColumns = OptionsCustomization.AllowColumnResizing;
            dgv.AllowUserToOrderColumns = false;
            dgv.AutoSizeColumnsMode = OptionsView.ColumnAutoWidth ? DataGridViewAutoSizeColumnsMode.Fill : DataGridViewAutoSizeColumnsMode.None;
            if (same)
            {
                for (int i = 0; i < shown.Count; i++) dgv.Columns[i].HeaderText = shown[i].GetCaption();
                return;
            }
            _syncingFocus = true;
            try
            {
                // Mono's grid keeps the old current cell's position through the rebuild and fails on it.
                try { dgv.CurrentCell = null; } catch (InvalidOperationException) { }
                dgv.RowCount = 0;
                // nor its horizontal scroll over the old columns, which the new ones may not reach
                (dgv as GridControl.InnerGrid)?.ResetHorizontalScroll();
                dgv.Columns.Clear();
                foreach (var c in shown)
                {
                    var dc = new DataGridViewTextBoxColumn
                    {
                        HeaderText = c.GetCaption(),
                        Name = string.IsNullOrEmpty(c.Name) ? c.FieldName : c.Name,
                        Tag = c,
                        SortMode = DataGridViewColumnSortMode.Programmatic,
                        MinimumWidth = Math.Max(2, c.MinWidth),
                        FillWeight = Math.Max(1, c.Width),
                        Width = Math.Max(c.MinWidth, c.Width),
                        Resizable = c.OptionsColumn.AllowSize && !c.OptionsColumn.FixedWidth ? DataGridViewTriState.True : DataGridViewTriState.False,
                    };
                    if (c.OptionsColumn.FixedWidth && OptionsView.ColumnAutoWidth) dc.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
                    if (c.SortOrder != ColumnSortOrder.None) dc.HeaderCell.SortGlyphDirection = c.SortOrder == ColumnSortOrder.Ascending ? SortOrder.Ascending : SortOrder.Descending;
                    dgv.Columns.Add(dc);
                }
            }
            finally { _syncingFocus = false; }
            SyncAutoFilterRow();
        }

        internal override void BestFitColumn(GridColumn column)
        {
            int i = _shownColumns.IndexOf(column);
            if (Dgv == null || i < 0 || i >= Dgv.ColumnCount) return;
            using (var g = Dgv.CreateGraphics())
            {
                int width = TextRenderer.MeasureText(g, column.GetCaption(), Dgv.ColumnHeadersDefaultCellStyle.Font ?? Dgv.Font).Width + 20;
                // Only the first 200 visible rows are measured, and the width is capped at 400
                // pixels. These limits belong to this stub. DevExpress by default measures all
                // rows when it best-fits a column.
                int rows = Math.Min(_visible.Count, 200);
                for (int v = 0; v < rows; v++)
                {
                    int h = _visible[v];
                    if (h < 0) continue;
                    width = Math.Max(width, TextRenderer.MeasureText(g, GetRowCellDisplayText(h, column) ?? "", Dgv.Font).Width + 8);
                }
                column.Width = Math.Max(Math.Min(width, 400), Dgv.Columns[i].MinimumWidth);
                Dgv.Columns[i].Width = column.Width;
            }
        }

        internal override int GetVisibleWidth(GridColumn column)
        {
            int i = _shownColumns.IndexOf(column);
            return Dgv != null && i >= 0 && i < Dgv.ColumnCount ? Dgv.Columns[i].Width : 0;
        }

        public void BestFitColumns() => BestFitColumns(false);

        /// <summary>
        /// fitOnlyVisibleRows is ignored, so both overloads measure alike. In DevExpress, true
        /// limits the measuring to the rows shown on screen.
        /// </summary>
        public void BestFitColumns(bool fitOnlyVisibleRows)
        {
            if (Dgv == null) return;
            bool auto = OptionsView.ColumnAutoWidth;
            // Captions and the auto-width option set after the grid was shown take effect here.
            Dgv.AutoSizeColumnsMode = auto ? DataGridViewAutoSizeColumnsMode.Fill : DataGridViewAutoSizeColumnsMode.None;
            for (int i = 0; i < _shownColumns.Count && i < Dgv.ColumnCount; i++) Dgv.Columns[i].HeaderText = _shownColumns[i].GetCaption();
            foreach (var c in _shownColumns.ToList()) BestFitColumn(c);
            if (auto) foreach (DataGridViewColumn dc in Dgv.Columns) dc.FillWeight = Math.Max(1, ((GridColumn)dc.Tag).Width);
        }

        void SetFocus(int rowHandle, GridColumn column, bool silentIfSame)
        {
            int prevRow = _focusedRowHandle;
            var prevCol = _focusedColumn;
            if (rowHandle != prevRow && !RaiseBeforeLeaveRow(prevRow)) { ApplyFocusToGrid(); return; }
            if (rowHandle != prevRow || column != prevCol) CloseEditor();
            _focusedRowHandle = rowHandle;
            _focusedColumn = column;
            ApplyFocusToGrid();
            if (prevCol != column) FocusedColumnChanged?.Invoke(this, new FocusedColumnChangedEventArgs(column));
            if (prevRow != rowHandle) FocusedRowChanged?.Invoke(this, new FocusedRowChangedEventArgs(prevRow, rowHandle));
            if (prevRow != rowHandle && GridControl?.MainView == this) GridControl.ShowDetail(this, rowHandle);
        }

        void ApplyFocusToGrid()
        {
            var dgv = Dgv;
            if (dgv == null || _syncingFocus) return;
            int vi = GetVisibleIndex(_focusedRowHandle);
            int ci = _shownColumns.IndexOf(_focusedColumn);
            if (vi < 0 || dgv.ColumnCount == 0) return;
            if (ci < 0) ci = dgv.CurrentCell?.ColumnIndex ?? 0;
            if (ci < 0 || ci >= dgv.ColumnCount || vi >= dgv.RowCount) return;
            _syncingFocus = true;
            try
            {
                if (dgv.CurrentCell == null || dgv.CurrentCell.RowIndex != vi || dgv.CurrentCell.ColumnIndex != ci)
                    dgv.CurrentCell = dgv.Rows[vi].Cells[ci];
            }
            catch (InvalidOperationException) { }
            finally { _syncingFocus = false; }
            dgv.Invalidate();
        }

        internal void OnGridCurrentCellChanged()
        {
            var dgv = Dgv;
            if (_syncingFocus || dgv?.CurrentCell == null) return;
            int vi = dgv.CurrentCell.RowIndex;
            int handle = vi < _visible.Count ? _visible[vi] : GridControl.NewItemRowHandle;
            var column = dgv.CurrentCell.ColumnIndex >= 0 && dgv.CurrentCell.ColumnIndex < _shownColumns.Count ? _shownColumns[dgv.CurrentCell.ColumnIndex] : null;
            _syncingFocus = true;
            try { SetFocus(handle, column, false); } finally { _syncingFocus = false; }
            dgv.Invalidate();
        }

        internal void CheckTopRow()
        {
            int top = TopRowIndex;
            if (top == _lastTopRow) return;
            _lastTopRow = top;
            CloseEditor();
            TopRowChanged?.Invoke(this, EventArgs.Empty);
        }

        // ---------------------------------------------------------------- display
        RepositoryItem GetCellItem(int rowHandle, GridColumn column)
        {
            RepositoryItem item = column.ColumnEdit;
            if (CustomRowCellEdit != null && rowHandle >= 0)
            {
                var e = new CustomRowCellEditEventArgs(rowHandle, column, item);
                CustomRowCellEdit(this, e);
                item = e.RepositoryItem;
            }
            return item;
        }

        string GetDisplayText(int rowHandle, int listIndex, GridColumn column, object value)
        {
            var item = rowHandle >= 0 ? GetCellItem(rowHandle, column) : column.ColumnEdit;
            // a date without a format of its own shows as a short date
            string text = item != null ? item.GetDisplayText(value) : value is DateTime date && column.DisplayFormat.FormatType == FormatType.None ? date.ToString("d") : column.DisplayFormat.Format(value);
            if (CustomColumnDisplayText != null)
            {
                var e = new CustomColumnDisplayTextEventArgs(column, value, text, listIndex);
                CustomColumnDisplayText(this, e);
                text = e.DisplayText;
            }
            return text;
        }

        public string GetRowCellDisplayText(int rowHandle, GridColumn column)
        {
            if (column == null) return "";
            int listIndex = GetDataSourceRowIndex(rowHandle);
            return GetDisplayText(rowHandle, listIndex, column, GetListValue(listIndex, column));
        }

        public string GetRowCellDisplayText(int rowHandle, string fieldName) => GetRowCellDisplayText(rowHandle, Columns.ColumnByFieldName(fieldName));

        string GetGroupText(GroupRow g)
        {
            return g.Column.GetCaption() + ": " + GetDisplayText(-1, -1, g.Column, g.Value);
        }

        internal void OnCellValueNeeded(DataGridViewCellValueEventArgs e)
        {
            if (e.RowIndex >= _visible.Count || e.ColumnIndex >= _shownColumns.Count) return;
            int handle = _visible[e.RowIndex];
            e.Value = handle < 0 ? "" : GetRowCellDisplayText(handle, _shownColumns[e.ColumnIndex]);
        }

        internal void OnCellPainting(DataGridViewCellPaintingEventArgs e)
        {
            if (e.RowIndex < 0) return;   // column headers: default painting
            e.Handled = true;
            var g = e.Graphics;
            var bounds = e.CellBounds;
            if (e.ColumnIndex < 0)
            {
                e.PaintBackground(bounds, false);
                if (e.RowIndex < _visible.Count && _visible[e.RowIndex] == _focusedRowHandle)
                    g.DrawString("▶", Control.DefaultFont, Brushes.Black, bounds.Left + 4, bounds.Top + (bounds.Height - 12) / 2);
                return;
            }
            if (e.RowIndex >= _visible.Count)
            {
                // new item row
                g.FillRectangle(Brushes.White, bounds);
                g.DrawRectangle(SystemPens.ControlLight, bounds.X, bounds.Y, bounds.Width - 1, bounds.Height - 1);
                return;
            }
            int handle = _visible[e.RowIndex];
            if (handle < 0) return;     // group rows: RowPostPaint

            var column = _shownColumns[e.ColumnIndex];
            int listIndex = GetDataSourceRowIndex(handle);
            object value = GetListValue(listIndex, column);
            var appearance = new AppearanceObject();
            if (OptionsView.EnableAppearanceOddRow && e.RowIndex % 2 == 1 && !Appearance.OddRow.BackColor.IsEmpty) appearance.BackColor = Appearance.OddRow.BackColor;
            if (OptionsView.EnableAppearanceEvenRow && e.RowIndex % 2 == 0 && !Appearance.EvenRow.BackColor.IsEmpty) appearance.BackColor = Appearance.EvenRow.BackColor;
            if (column.AppearanceCell.Font != null) appearance.Font = column.AppearanceCell.Font;
            if (!column.AppearanceCell.ForeColor.IsEmpty) appearance.ForeColor = column.AppearanceCell.ForeColor;
            if (!column.AppearanceCell.BackColor.IsEmpty) appearance.BackColor = column.AppearanceCell.BackColor;
            appearance.TextOptions.HAlignment = column.AppearanceCell.TextOptions.HAlignment;
            if (appearance.TextOptions.HAlignment == HorzAlignment.Default && IsNumber(value)) appearance.TextOptions.HAlignment = HorzAlignment.Far;
            RaiseRowCellStyle(handle, column, appearance);
            bool focusedRow = handle == _focusedRowHandle && Dgv.Focused | Dgv.ContainsFocus;
            bool focusedCell = focusedRow && column == _focusedColumn;
            if (focusedRow && OptionsSelection.EnableAppearanceFocusedRow && FocusRectStyle != DrawFocusRectStyle.None)
                appearance.BackColor = Color.FromArgb(200, 220, 245);
            if (focusedCell && OptionsSelection.EnableAppearanceFocusedCell)
                appearance.BackColor = Color.FromArgb(160, 195, 240);

            var cache = new GraphicsCache(g);
            using (var back = new SolidBrush(appearance.BackColor.IsEmpty ? Color.White : appearance.BackColor)) g.FillRectangle(back, bounds);
            var item = GetCellItem(handle, column);
            string text = GetDisplayText(handle, listIndex, column, value);
            var args = new RowCellCustomDrawEventArgs(cache, bounds, appearance, handle, column, value, text)
            {
                Cell = new GridCellInfo()
            };
            CustomDrawCell?.Invoke(this, args);
            if (!args.Handled)
            {
                var inner = Rectangle.Inflate(bounds, -2, 0);
                if (item is RepositoryItemCheckEdit || (item == null && value is bool))
                {
                    bool isChecked = value is bool b1 && b1;
                    var box = new Rectangle(bounds.Left + (bounds.Width - 13) / 2, bounds.Top + (bounds.Height - 13) / 2, 13, 13);
                    ControlPaint.DrawCheckBox(g, box, isChecked ? ButtonState.Checked | ButtonState.Flat : ButtonState.Normal | ButtonState.Flat);
                }
                else if (value is Image image)
                {
                    int size = Math.Min(image.Height, bounds.Height - 2);
                    int w = image.Height > 0 ? image.Width * size / image.Height : size;
                    g.DrawImage(image, new Rectangle(bounds.Left + 2, bounds.Top + (bounds.Height - size) / 2, w, size));
                }
                else appearance.DrawString(cache, args.DisplayText, inner);
            }
            using (var pen = new Pen(Color.FromArgb(220, 220, 220)))
            {
                g.DrawLine(pen, bounds.Left, bounds.Bottom - 1, bounds.Right - 1, bounds.Bottom - 1);
                g.DrawLine(pen, bounds.Right - 1, bounds.Top, bounds.Right - 1, bounds.Bottom - 1);
            }
            if (focusedCell && FocusRectStyle == DrawFocusRectStyle.CellFocus)
                ControlPaint.DrawFocusRectangle(g, Rectangle.Inflate(bounds, -1, -1));
        }

        static bool IsNumber(object v) => v is int || v is long || v is decimal || v is double || v is float || v is ulong || v is uint || v is short;

        GridGroupRowInfo GetGroupInfo(int visibleIndex, Rectangle rowBounds)
        {
            int handle = _visible[visibleIndex];
            var g = GetGroup(handle);
            int indent = (Dgv.RowHeadersVisible ? Dgv.RowHeadersWidth : 0) - Dgv.HorizontalScrollingOffset + g.Level * GridViewInfo.LevelIndent;
            var bounds = new Rectangle(rowBounds.Left + indent, rowBounds.Top, Math.Max(0, rowBounds.Width - indent), rowBounds.Height - 1);
            return new GridGroupRowInfo
            {
                RowHandle = handle, IsExpanded = _expanded.Contains(g.Key),
                GroupText = GetGroupText(g), Bounds = bounds, Appearance = new AppearanceObject { BackColor = Color.FromArgb(235, 235, 235) },
                ButtonBounds = new Rectangle(bounds.Left + 4, bounds.Top + (bounds.Height - 11) / 2, 11, 11),
            };
        }

        internal void OnRowPostPaint(DataGridViewRowPostPaintEventArgs e)
        {
            if (e.RowIndex >= _visible.Count || _visible[e.RowIndex] >= 0) return;
            var g = e.Graphics;
            var cache = new GraphicsCache(g);
            var rowBounds = new Rectangle(0, e.RowBounds.Top, Dgv.ClientSize.Width, e.RowBounds.Height);
            var info = GetGroupInfo(e.RowIndex, rowBounds);
            info.Cache = cache;
            var appearance = info.Appearance;
            using (var brush = new SolidBrush(appearance.BackColor)) g.FillRectangle(brush, rowBounds);
            var painter = new DevExpress.XtraGrid.Drawing.GridGroupRowPainter();
            var args = new RowObjectCustomDrawEventArgs(cache, painter, info, appearance, info.RowHandle);
            CustomDrawGroupRow?.Invoke(this, args);
            if (!args.Handled) painter.DrawObject(info);
            using (var pen = new Pen(Color.FromArgb(200, 200, 200))) g.DrawLine(pen, rowBounds.Left, rowBounds.Bottom - 1, rowBounds.Right, rowBounds.Bottom - 1);
            if (info.RowHandle == _focusedRowHandle) ControlPaint.DrawFocusRectangle(g, Rectangle.Inflate(rowBounds, -1, -1));
        }

        // ---------------------------------------------------------------- hit test and mouse
        public new GridHitInfo CalcHitInfo(Point pt) => (GridHitInfo)CalcHitInfoCore(pt);
        /// <summary>
        /// Only column headers, data cells, row indicators, group rows with their expand buttons
        /// and the empty area get a hit type here. A point anywhere else keeps the GridHitInfo
        /// default. DevExpress also reports areas such as the group panel, footers and column
        /// edges.
        /// </summary>
        public new GridHitInfo CalcHitInfo(int x, int y) => CalcHitInfo(new Point(x, y));
        internal override BaseHitInfo CalcHitInfoCore(Point pt)
        {
            var info = new GridHitInfo { HitPoint = pt };
            var dgv = Dgv;
            if (dgv == null) return info;
            var ht = dgv.HitTest(pt.X, pt.Y);
            if (ht.Type == DataGridViewHitTestType.ColumnHeader && ht.ColumnIndex >= 0 && ht.ColumnIndex < _shownColumns.Count)
            {
                info.HitTest = GridHitTest.Column; info.Column = _shownColumns[ht.ColumnIndex];
            }
            else if ((ht.Type == DataGridViewHitTestType.Cell || ht.Type == DataGridViewHitTestType.RowHeader) && ht.RowIndex >= 0 && ht.RowIndex < _visible.Count)
            {
                int handle = _visible[ht.RowIndex];
                info.RowHandle = handle;
                if (handle < 0)
                {
                    var rowRect = dgv.GetRowDisplayRectangle(ht.RowIndex, false);
                    var gi = GetGroupInfo(ht.RowIndex, new Rectangle(0, rowRect.Top, dgv.ClientSize.Width, rowRect.Height));
                    info.HitTest = Rectangle.Inflate(gi.ButtonBounds, 2, 2).Contains(pt) ? GridHitTest.RowGroupButton : GridHitTest.Row;
                }
                else if (ht.Type == DataGridViewHitTestType.RowHeader) info.HitTest = GridHitTest.RowIndicator;
                else
                {
                    info.HitTest = GridHitTest.RowCell;
                    info.Column = ht.ColumnIndex >= 0 && ht.ColumnIndex < _shownColumns.Count ? _shownColumns[ht.ColumnIndex] : null;
                }
            }
            else if (ht.Type == DataGridViewHitTestType.None) info.HitTest = GridHitTest.EmptyRow;
            return info;
        }

        bool _cellWasFocused;

        internal void OnGridMouseDown(MouseEventArgs e)
        {
            var dx = DXMouseEventArgs.GetMouseArgs(e);
            RaiseMouseDown(dx);
            if (dx.Handled) return;
            var hit = CalcHitInfo(e.Location);
            _cellWasFocused = hit.InRowCell && hit.RowHandle == _focusedRowHandle && hit.Column == _focusedColumn;
            if (ActiveEditor != null) CloseEditor();
            if (e.Button == MouseButtons.Left && hit.HitTest == GridHitTest.RowGroupButton)
                SetRowExpanded(hit.RowHandle, !GetRowExpanded(hit.RowHandle));
            else if (e.Button == MouseButtons.Left && hit.HitTest == GridHitTest.Column && hit.Column != null
                     && OptionsCustomization.AllowSort && hit.Column.OptionsColumn.AllowSort != DefaultBoolean.False && e.Clicks == 1)
                ToggleSort(hit.Column);
        }

        internal void OnGridMouseClick(MouseEventArgs e)
        {
            var hit = CalcHitInfo(e.Location);
            if (e.Button != MouseButtons.Left || !hit.InRowCell || hit.Column == null) return;
            RowPicked?.Invoke(this, EventArgs.Empty);
            var item = GetCellItem(hit.RowHandle, hit.Column);
            var value = GetRowCellValue(hit.RowHandle, hit.Column);
            if (item is RepositoryItemCheckEdit || (item == null && value is bool)) { ShowEditor(); ToggleCheckEditor(); return; }
            // a cell of buttons only (row actions) shows them at the first click
            if (_cellWasFocused || (item is RepositoryItemButtonEdit b && b.TextEditStyle == XtraEditors.Controls.TextEditStyles.HideTextEditor)) ShowEditor();
        }

        internal void OnGridMouseDoubleClick(MouseEventArgs e)
        {
            var hit = CalcHitInfo(e.Location);
            if (hit.InGroupRow && hit.HitTest != GridHitTest.RowGroupButton) SetRowExpanded(hit.RowHandle, !GetRowExpanded(hit.RowHandle));
        }

        internal void OnGridKeyDown(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F2 || (e.KeyCode == Keys.Enter && ActiveEditor == null && OptionsBehavior.Editable))
            {
                if (e.KeyCode == Keys.Enter) RowPicked?.Invoke(this, EventArgs.Empty);
                if (IsGroupRow(_focusedRowHandle)) SetRowExpanded(_focusedRowHandle, !GetRowExpanded(_focusedRowHandle));
                else ShowEditor();
                e.Handled = true;
            }
            else if (e.KeyCode == Keys.Enter) { RowPicked?.Invoke(this, EventArgs.Empty); e.Handled = true; }
            else if (IsGroupRow(_focusedRowHandle) && (e.KeyCode == Keys.Left || e.KeyCode == Keys.Right || e.KeyCode == Keys.Add || e.KeyCode == Keys.Subtract))
            {
                SetRowExpanded(_focusedRowHandle, e.KeyCode == Keys.Right || e.KeyCode == Keys.Add);
                e.Handled = true;
            }
        }

        internal void OnGridKeyPress(KeyPressEventArgs e)
        {
            if (char.IsControl(e.KeyChar) || ActiveEditor != null || _focusedRowHandle < 0 && _focusedRowHandle != GridControl.NewItemRowHandle) return;
            ShowEditor();
            if (ActiveEditor is TextEdit te && !te.Box.ReadOnly)
            {
                te.Box.Text = e.KeyChar.ToString();
                te.Box.SelectionStart = te.Box.Text.Length;
                e.Handled = true;
            }
        }

        /// <summary>
        /// A header click always makes this column the only sort column, apart from the grouping
        /// columns, and switches it between ascending and descending. DevExpress also adds a column
        /// to a multi-column sort on Shift+click and clears a column's sort on Ctrl+click, which
        /// this stub does not handle.
        /// </summary>
        void ToggleSort(GridColumn column)
        {
            var next = column.SortOrder == ColumnSortOrder.Ascending ? ColumnSortOrder.Descending : ColumnSortOrder.Ascending;
            var groupColumns = GetGroupColumns();
            BeginUpdate();
            foreach (var c in Columns) if (c != column && !groupColumns.Contains(c)) c.SortOrder = ColumnSortOrder.None;
            var infos = SortInfo.Where(s => groupColumns.Contains(s.Column)).ToList();
            SortInfo.Clear();
            foreach (var i in infos) SortInfo.Add(i);
            column.SortOrder = next;
            EndUpdate();
            if (Dgv != null)
                foreach (DataGridViewColumn dc in Dgv.Columns)
                {
                    var gc = (GridColumn)dc.Tag;
                    dc.HeaderCell.SortGlyphDirection = gc.SortOrder == ColumnSortOrder.Ascending ? SortOrder.Ascending : gc.SortOrder == ColumnSortOrder.Descending ? SortOrder.Descending : SortOrder.None;
                }
        }

        // ---------------------------------------------------------------- editing
        internal void ShowEditor()
        {
            // This method is internal here, while ShowEditor is public on the DevExpress view, so
            // outside code cannot open an editor through this stub.
            var dgv = Dgv;
            if (ActiveEditor != null || dgv == null || _focusedColumn == null) return;
            if (!OptionsBehavior.Editable || !_focusedColumn.OptionsColumn.AllowEdit) return;
            // a read-only list or column opens its editors read-only: values stay, editor buttons still work
            bool readOnly = OptionsBehavior.ReadOnly || _focusedColumn.OptionsColumn.ReadOnly;
            int handle = _focusedRowHandle;
            bool newRow = handle == GridControl.NewItemRowHandle;
            if (newRow ? readOnly : !IsDataRow(handle)) return;
            var cancel = new CancelEventArgs();
            ShowingEditor?.Invoke(this, cancel);
            if (cancel.Cancel) return;
            if (newRow)
            {
                ((IBindingList)_list).AddNew();
                RefreshData();
                handle = _dataRows.Count - 1;
                SetFocus(handle, _focusedColumn, false);
            }
            var value = GetRowCellValue(handle, _focusedColumn);
            var item = GetCellItem(handle, _focusedColumn);
            if (item == null) item = value is bool ? (RepositoryItem)new RepositoryItemCheckEdit() : new RepositoryItemTextEdit();
            var editor = item.CreateEditor();
            if (editor == null) return;
            if (readOnly) editor.PropertiesCore.ReadOnly = true;
            editor.SetEditValueSilently(value);
            int vi = GetVisibleIndex(handle), ci = _shownColumns.IndexOf(_focusedColumn);
            if (vi < 0 || ci < 0) return;
            var rect = dgv.GetCellDisplayRectangle(ci, vi, false);
            editor.Bounds = rect;
            _editRow = handle; _editColumn = _focusedColumn;
            editor.EditValueChanged += OnEditorValueChanged;
            editor.KeyDown += OnEditorKeyDown;
            ActiveEditor = editor;
            dgv.Controls.Add(editor);
            editor.Focus();
            editor.SelectAll();
            ShownEditor?.Invoke(this, EventArgs.Empty);
        }

        void OnEditorValueChanged(object sender, EventArgs e)
        {
            if (sender == ActiveEditor)
                CellValueChanging?.Invoke(this, new CellValueChangedEventArgs(_editRow, _editColumn, ((BaseEdit)sender).EditValue));
        }

        void OnEditorKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape) { HideEditor(); Dgv?.Focus(); e.Handled = true; }
            else if (e.KeyCode == Keys.Enter && !(sender is MemoEdit)) { CloseEditor(); Dgv?.Focus(); e.Handled = true; }
        }

        void ToggleCheckEditor()
        {
            if (ActiveEditor is CheckEdit ce) { ce.Checked = !ce.Checked; CloseEditor(); }
        }

        /// <summary>Writes the editor's value into the cell.</summary>
        public bool PostEditor()
        {
            // No validation is done: the value is written, if it differs, and true is returned in
            // every case, including for a read-only editor whose value is not written. DevExpress
            // validates the editor value first and returns false when it is not valid.
            var editor = ActiveEditor;
            if (editor == null || editor.PropertiesCore.ReadOnly) return true;
            editor.CommitText();
            var current = GetRowCellValue(_editRow, _editColumn);
            if (!Equals(current, editor.EditValue)) SetRowCellValue(_editRow, _editColumn, editor.EditValue);
            return true;
        }

        /// <summary>
        /// The editor is always removed after posting, because PostEditor here never reports
        /// failure. In DevExpress, an editor whose value fails validation stays open.
        /// </summary>
        public void CloseEditor()
        {
            if (ActiveEditor == null) return;
            PostEditor();
            HideEditor();
        }

        /// <summary>
        /// This method is internal in the stub but public on the DevExpress view. Here it discards
        /// the editor value without posting it.
        /// </summary>
        internal void HideEditor()
        {
            var editor = ActiveEditor;
            if (editor == null) return;
            ActiveEditor = null;
            editor.EditValueChanged -= OnEditorValueChanged;
            editor.KeyDown -= OnEditorKeyDown;
            (editor as PopupBaseEdit)?.ClosePopup();
            editor.Parent?.Controls.Remove(editor);
            editor.Dispose();
            Dgv?.Invalidate();
        }

        // ---------------------------------------------------------------- layout streams
        /// <summary>Writes column order, visibility, widths, sorting and grouping.</summary>
        public void SaveLayoutToStream(Stream stream)
        {
            // Each column is written as one tab-separated text line with seven fields: name,
            // field, visibility, visible index, width, sort order and group index. Nothing else
            // about the view is stored. DevExpress saves the layout as XML, including view
            // options, so a stream from one cannot be read by the other. Lines with fewer than
            // seven fields are skipped on restore.
            var writer = new StreamWriter(stream);
            foreach (var c in Columns)
                writer.WriteLine(string.Join("\t", Escape(c.Name), Escape(c.FieldName), c.Visible ? "1" : "0", c.VisibleIndex.ToString(CultureInfo.InvariantCulture),
                    c.Width.ToString(CultureInfo.InvariantCulture), ((int)c.SortOrder).ToString(CultureInfo.InvariantCulture), c.GroupIndex.ToString(CultureInfo.InvariantCulture)));
            writer.Flush();
        }

        public void RestoreLayoutFromStream(Stream stream)
        {
            var reader = new StreamReader(stream);
            BeginUpdate();
            try
            {
                string line;
                var order = new List<(GridColumn col, int index)>();
                while ((line = reader.ReadLine()) != null)
                {
                    var parts = line.Split('\t');
                    if (parts.Length < 7) continue;
                    var c = (parts[0].Length > 0 ? Columns.ColumnByName(Unescape(parts[0])) : null) ?? Columns.ColumnByFieldName(Unescape(parts[1]));
                    if (c == null) continue;
                    c.Width = int.Parse(parts[4], CultureInfo.InvariantCulture);
                    c.SetSortOrderSilently((ColumnSortOrder)int.Parse(parts[5], CultureInfo.InvariantCulture));
                    c.GroupIndex = int.Parse(parts[6], CultureInfo.InvariantCulture);
                    if (parts[2] == "1") order.Add((c, int.Parse(parts[3], CultureInfo.InvariantCulture))); else c.Visible = false;
                }
                foreach (var (col, index) in order.OrderBy(o => o.index)) { col.Visible = true; col.VisibleIndexCore = index; }
            }
            finally { EndUpdate(); }
        }

        static string Escape(string s) => (s ?? "").Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n");
        static string Unescape(string s) => s.Replace("\\n", "\n").Replace("\\t", "\t").Replace("\\\\", "\\");
    }
}

namespace DevExpress.XtraGrid.Views.Grid
{
    /// <summary>Filter set on a view by the user; Clear removes it.</summary>
    public class ViewFilter
    {
        readonly GridView _view;
        internal ViewFilter(GridView view) { _view = view; }
        public void Clear() { _view.ClearAutoFilter(); _view.RefreshData(); }
    }
}
