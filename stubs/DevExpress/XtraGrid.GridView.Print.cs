// Stand-in for the printing side of DevExpress.XtraGrid's grid view (a printable control in a report):
// the shown columns and every row as its display texts, all groups expanded, in the view's order.
using System.Collections.Generic;
using System.Linq;
using DevExpress.XtraGrid.Columns;

namespace DevExpress.XtraGrid.Views.Grid
{
    public partial class GridView
    {
        /// <summary>The visible columns that are not grouped, in their order.</summary>
        internal List<GridColumn> PrintColumns()
        {
            var grouped = GetGroupColumns();
            return VisibleColumns.Where(c => !grouped.Contains(c)).ToList();
        }

        /// <summary>Number of group levels above the data rows.</summary>
        internal int PrintGroupLevels => GetGroupColumns().Count;

        /// <summary>The rows in order: a group row as its level and text, a data row as its level and cell texts.</summary>
        internal IEnumerable<(int Level, string GroupText, IList<string> Cells)> PrintRows(List<GridColumn> columns)
        {
            IList<string> Cells(int handle) => columns.Select(c => GetRowCellDisplayText(handle, c)).ToList();
            IEnumerable<(int, string, IList<string>)> Group(int handle)
            {
                var g = GetGroup(handle);
                yield return (g.Level, GetGroupText(g), null);
                var rows = g.Children.Count > 0 ? g.Children.SelectMany(Group) : Enumerable.Range(g.First, g.Last - g.First + 1).Select(h => (g.Level + 1, (string)null, Cells(h)));
                foreach (var row in rows) yield return row;
            }
            if (PrintGroupLevels == 0)
                return Enumerable.Range(0, _dataRows.Count).Select(h => (0, (string)null, Cells(h)));
            return Enumerable.Range(0, _groups.Count).Where(i => _groups[i].Level == 0).SelectMany(i => Group(-i - 1));
        }
    }
}
