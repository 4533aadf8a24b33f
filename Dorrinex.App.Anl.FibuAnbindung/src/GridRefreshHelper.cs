using System.Collections.Generic;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;

namespace Dorrinex.App.Anl.FibuAnbindung
{
    /// <summary>
    /// Keeps the state of a grid view across a reload of its data: the expanded groups (by their
    /// group values), the focused row (by the value of a key column) and the focused row handle.
    /// </summary>
    public class GridRefreshHelper
    {
        private readonly GridView _view;
        private readonly string _keyField;
        private readonly List<string> _expandedGroups = new List<string>();
        private object _focusedKey;

        public GridRefreshHelper(GridView view, string keyField)
        {
            _view = view;
            _keyField = keyField;
        }

        public int SelectedRowHandle { get; set; }

        private GridColumn KeyColumn => _view.Columns[_keyField];

        /// <summary>Path of group values from the top level down to the group row.</summary>
        private string GroupPath(int groupRowHandle)
        {
            string path = "";
            for (int handle = groupRowHandle; _view.IsGroupRow(handle); handle = _view.GetParentRowHandle(handle))
                path = _view.GetGroupRowValue(handle) + "\u0001" + path;
            return path;
        }

        public void SaveViewInfo()
        {
            _expandedGroups.Clear();
            for (int handle = -1; _view.IsValidRowHandle(handle); handle--)
                if (_view.GetRowExpanded(handle))
                    _expandedGroups.Add(GroupPath(handle));
            SelectedRowHandle = _view.FocusedRowHandle;
            _focusedKey = KeyColumn != null && _view.IsDataRow(SelectedRowHandle) ? _view.GetRowCellValue(SelectedRowHandle, KeyColumn) : null;
        }

        public void LoadViewInfo()
        {
            _view.BeginUpdate();
            try
            {
                for (int handle = -1; _view.IsValidRowHandle(handle); handle--)
                    _view.SetRowExpanded(handle, _expandedGroups.Contains(GroupPath(handle)));
            }
            finally
            {
                _view.EndUpdate();
            }
            int focus = SelectedRowHandle;
            if (_focusedKey != null)
                for (int handle = 0; _view.IsValidRowHandle(handle); handle++)
                    if (Equals(_view.GetRowCellValue(handle, KeyColumn), _focusedKey))
                    {
                        focus = handle;
                        break;
                    }
            _view.FocusedRowHandle = focus;
        }
    }
}
