// Stand-in for DevExpress XtraGrid (no DevExpress here): the auto filter row of a GridView
// (OptionsView.ShowAutoFilterRow), a text box above each shown column; a row stays when every typed
// text is found in its cell as the column's AutoFilterCondition says (Contains, else the start).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraGrid.Columns;

namespace DevExpress.XtraGrid.Views.Grid
{
    public partial class GridView
    {
        readonly Dictionary<GridColumn, string> _autoFilter = new Dictionary<GridColumn, string>();
        Panel _filterRow;

        bool PassesAutoFilter(int listIndex)
        {
            foreach (var filter in _autoFilter)
            {
                if (!Columns.Contains(filter.Key)) continue;
                string text = Convert.ToString(GetListValue(listIndex, filter.Key)) ?? "";
                bool contains = filter.Key.OptionsFilter.AutoFilterCondition == AutoFilterCondition.Contains;
                int at = text.IndexOf(filter.Value, StringComparison.CurrentCultureIgnoreCase);
                if (contains ? at < 0 : at != 0) return false;
            }
            return true;
        }

        internal void ClearAutoFilter()
        {
            _autoFilter.Clear();
            if (_filterRow != null) foreach (Control box in _filterRow.Controls) box.Text = "";
        }

        /// <summary>Lays the filter row out over the shown columns (after a rebuild, scroll or width change).</summary>
        void SyncAutoFilterRow()
        {
            var dgv = Dgv;
            if (dgv == null || GridControl == null) return;
            if (_filterRow != null && _filterRow.Parent != GridControl)
            {
                // the view is shown in another grid (a lookup's drop-down is made anew each time): it starts unfiltered
                _filterRow.Dispose(); _filterRow = null;
                _autoFilter.Clear();
            }
            if (!OptionsView.ShowAutoFilterRow)
            {
                if (_filterRow != null) { GridControl.Controls.Remove(_filterRow); _filterRow.Dispose(); _filterRow = null; }
                return;
            }
            if (_filterRow == null)
            {
                _filterRow = new Panel { Dock = DockStyle.Top, Height = 22 };
                GridControl.Controls.Add(_filterRow);
                _filterRow.SendToBack();
                dgv.Scroll += (s, e) => SyncAutoFilterRow();
                dgv.ColumnWidthChanged += (s, e) => SyncAutoFilterRow();
            }
            var boxes = _filterRow.Controls.OfType<TextBox>().ToList();
            if (!boxes.Select(b => b.Tag).SequenceEqual(_shownColumns))
            {
                _filterRow.Controls.Clear();
                foreach (var b in boxes) b.Dispose();
                boxes = _shownColumns.Select(column =>
                {
                    var box = new TextBox { Tag = column, Text = _autoFilter.TryGetValue(column, out string typed) ? typed : "" };
                    box.TextChanged += (s, e) =>
                    {
                        if (box.Text.Length > 0) _autoFilter[column] = box.Text; else _autoFilter.Remove(column);
                        RefreshData();
                    };
                    return box;
                }).ToList();
                _filterRow.Controls.AddRange(boxes.ToArray());
            }
            // (a width change while the columns are being added comes before all of them are there)
            for (int i = 0; i < boxes.Count && i < dgv.ColumnCount; i++)
            {
                var cell = dgv.GetColumnDisplayRectangle(i, false);
                boxes[i].Visible = cell.Width > 0;
                boxes[i].SetBounds(cell.X, 0, cell.Width, _filterRow.Height);
            }
        }
    }
}
