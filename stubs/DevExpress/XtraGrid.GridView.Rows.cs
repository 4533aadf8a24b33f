// Stand-in for DevExpress.XtraGrid row styles, unbound columns, the row context menu, the active filter
// string and the selection of several rows (the DataGridView's own row selection).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace DevExpress.XtraGrid.Views.Base
{
    public class CustomColumnDataEventArgs : EventArgs
    {
        /// <summary>
        /// IsGetData is fixed at true and the event is raised only to read values; DevExpress also
        /// raises it with IsSetData to store a value typed into an unbound cell.
        /// </summary>
        internal CustomColumnDataEventArgs(GridColumn column, int listSourceRowIndex, object row) { Column = column; ListSourceRowIndex = listSourceRowIndex; Row = row; IsGetData = true; }
        public GridColumn Column { get; }
        public int ListSourceRowIndex { get; }
        public object Row { get; }
        public bool IsGetData { get; }
        public object Value { get; set; }
    }
    public delegate void CustomColumnDataEventHandler(object sender, CustomColumnDataEventArgs e);
}

namespace DevExpress.XtraGrid.Columns
{
    public partial class GridColumn
    {
        public UnboundColumnType UnboundType { get; set; }
    }
}

namespace DevExpress.XtraGrid.Views.Grid
{
    public partial class RowStyleEventArgs
    {
        /// <summary>The row's colours win over the even/odd row colours (the stand-in always lets them).</summary>
        public bool HighPriority { get; set; }
    }

    /// <summary>
    /// Unlike DevExpress's event arguments, these carry no Menu or MenuType, so a handler gets no
    /// built-in menu to change.
    /// </summary>
    public class PopupMenuShowingEventArgs : EventArgs
    {
        internal PopupMenuShowingEventArgs(Point point, GridHitInfo hitInfo) { Point = point; HitInfo = hitInfo; }
        public Point Point { get; }
        public GridHitInfo HitInfo { get; }
        public bool Allow { get; set; } = true;
    }
    public delegate void PopupMenuShowingEventHandler(object sender, PopupMenuShowingEventArgs e);

    public partial class GridView
    {
        string _activeFilterString = "";

        public event PopupMenuShowingEventHandler PopupMenuShowing;
        public event CustomColumnDataEventHandler CustomUnboundColumnData;

        /// <summary>
        /// Filter of the view in the filter language; the stand-in knows the form "[Field] = value" and
        /// "[Field] = ##ToString#Text#" (the field's text), several joined by "And".
        /// </summary>
        public string ActiveFilterString
        {
            get => _activeFilterString;
            set { _activeFilterString = value ?? ""; RefreshData(); }
        }

        internal bool PassesActiveFilter(int listIndex)
        {
            if (string.IsNullOrWhiteSpace(_activeFilterString)) return true;
            foreach (var part in Regex.Split(_activeFilterString, @"\s+And\s+", RegexOptions.IgnoreCase))
            {
                var m = Regex.Match(part.Trim(), @"^\[(?<f>[^\]]+)\]\s*=\s*(?:##ToString#(?<t>.*)#|'(?<t>.*)'|(?<t>.*))$");
                // A part in any other form, such as a comparison with <> or a function call, is
                // skipped and lets every row pass, while DevExpress's criteria language evaluates
                // such operators.
                if (!m.Success) continue;
                var column = Columns.ColumnByFieldName(m.Groups["f"].Value) ?? new GridColumn { FieldName = m.Groups["f"].Value };
                var value = GetListValue(listIndex, column);
                // An enum value matches under each of its names (aliases share a value).
                var names = value is Enum e ? Enum.GetNames(e.GetType()).Where(n => Equals(Enum.Parse(e.GetType(), n), value)) : new[] { Convert.ToString(value) };
                if (!names.Any(n => string.Equals(n, m.Groups["t"].Value, StringComparison.OrdinalIgnoreCase))) return false;
            }
            return true;
        }

        internal bool IsUnbound(GridColumn column) => column.UnboundType != UnboundColumnType.Bound;

        internal object GetUnboundValue(int listIndex, GridColumn column)
        {
            var e = new CustomColumnDataEventArgs(column, listIndex, _list[listIndex]);
            CustomUnboundColumnData?.Invoke(this, e);
            return e.Value;
        }

        internal void OnGridMouseUp(MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Right || PopupMenuShowing == null) return;
            var hit = CalcHitInfo(e.Location);
            if (hit.InRow && hit.RowHandle >= 0 && Dgv != null && !IsRowSelected(hit.RowHandle))
            {
                ClearSelection();
                SelectRow(hit.RowHandle);
            }
            PopupMenuShowing(this, new PopupMenuShowingEventArgs(e.Location, hit));
        }


        /// <summary>Handles of the selected data rows, in the order shown; without a selection the focused row.</summary>
        public int[] GetSelectedRows()
        {
            var dgv = Dgv;
            if (dgv == null) return FocusedRowHandle >= 0 ? new[] { FocusedRowHandle } : new int[0];
            var handles = dgv.SelectedRows.Cast<DataGridViewRow>().Select(r => r.Index).Concat(dgv.SelectedCells.Cast<DataGridViewCell>().Select(c => c.RowIndex))
                .Distinct().Where(i => i >= 0 && i < _visible.Count).OrderBy(i => i).Select(i => _visible[i]).Where(h => h >= 0).ToArray();
            if (handles.Length == 0 && FocusedRowHandle >= 0) handles = new[] { FocusedRowHandle };
            return handles;
        }

        public bool IsRowSelected(int rowHandle) => GetSelectedRows().Contains(rowHandle);

        public void SelectRow(int rowHandle)
        {
            int i = GetVisibleIndex(rowHandle);
            if (Dgv != null && i >= 0 && i < Dgv.RowCount)
                foreach (DataGridViewCell cell in Dgv.Rows[i].Cells) cell.Selected = true;
        }

        public void ClearSelection() => Dgv?.ClearSelection();

        public void UnselectRow(int rowHandle)
        {
            int i = GetVisibleIndex(rowHandle);
            if (Dgv != null && i >= 0 && i < Dgv.RowCount)
                foreach (DataGridViewCell cell in Dgv.Rows[i].Cells) cell.Selected = false;
        }

        public void BeginDataUpdate() => BeginUpdate();
        public void EndDataUpdate() => EndUpdate();
        public void LayoutChanged() => RefreshData();

        /// <summary>Removes the selected rows from the data source.</summary>
        public void DeleteSelectedRows()
        {
            foreach (var row in GetSelectedRows().Select(GetRow).Where(r => r != null).ToList())
                _list.Remove(row);
            RefreshData();
        }

        public void SelectAll() => Dgv?.SelectAll();
    }
}
