// Stand-in for DevExpress.XtraGrid.GridControl: a UserControl holding a DataGridView (virtual mode) that
// its main view (a GridView) fills and paints; mouse, key and drag events of the inner grid are passed on.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid
{
    public class ViewRepositoryCollection : System.Collections.ObjectModel.Collection<BaseView>
    {
        public void AddRange(BaseView[] views) { foreach (var v in views) Add(v); }
    }

    /// <summary>Record navigator settings (no navigator is shown).</summary>
    public class ControlNavigator
    {
        public System.Windows.Forms.Padding Margin { get; set; }
    }

    public partial class GridControl : UserControl, ISupportInitialize
    {
        internal const int InvalidRowHandle = int.MinValue;
        internal const int NewItemRowHandle = int.MinValue + 1;

        sealed class InnerGrid : DataGridView
        {
            public InnerGrid() { DoubleBuffered = true; }
            protected override bool ProcessDialogKey(Keys keyData)
            {
                if ((keyData & Keys.KeyCode) == Keys.Enter && Parent is GridControl g && g.MainView is GridView v)
                {
                    var e = new KeyEventArgs(keyData);
                    v.OnGridKeyDown(e);
                    if (e.Handled) return true;
                }
                return base.ProcessDialogKey(keyData);
            }
        }

        readonly InnerGrid _grid = new InnerGrid();
        BaseView _mainView;
        object _dataSource;
        int _initCount;

        public GridControl()
        {
            _grid.Dock = DockStyle.Fill;
            _grid.VirtualMode = true;
            _grid.ReadOnly = true;
            _grid.AllowUserToAddRows = false;
            _grid.AllowUserToDeleteRows = false;
            _grid.AllowUserToResizeRows = false;
            _grid.AutoGenerateColumns = false;
            _grid.MultiSelect = false;
            _grid.SelectionMode = DataGridViewSelectionMode.CellSelect;
            _grid.BackgroundColor = SystemColors.Window;
            _grid.BorderStyle = BorderStyle.None;
            _grid.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            _grid.EnableHeadersVisualStyles = true;
            _grid.StandardTab = true;
            _grid.RowTemplate.Height = 20;
            _grid.CellValueNeeded += (s, e) => View?.OnCellValueNeeded(e);
            _grid.CellPainting += (s, e) => View?.OnCellPainting(e);
            _grid.RowPostPaint += (s, e) => View?.OnRowPostPaint(e);
            _grid.CurrentCellChanged += (s, e) => View?.OnGridCurrentCellChanged();
            _grid.Scroll += (s, e) => View?.CheckTopRow();
            _grid.ColumnWidthChanged += (s, e) => { if (e.Column.Tag is Columns.GridColumn c && !_grid.Columns[e.Column.Index].FillWeight.Equals(0)) c.Width = e.Column.Width; };
            // A clicked grid takes the focus (keys and mouse wheel go to it); Mono does not move it there by itself
            // once a modal dialog (e.g. the file dialog) has closed.
            _grid.MouseDown += (s, e) => { if (!_grid.ContainsFocus) _grid.Focus(); if (View != null) View.OnGridMouseDown(e); else _mainView?.RaiseMouseDown(e); OnMouseDown(e); };
            _grid.MouseMove += (s, e) => { _mainView?.RaiseMouseMove(DXMouseEventArgs.GetMouseArgs(e)); OnMouseMove(e); };
            _grid.MouseUp += (s, e) => { _mainView?.RaiseMouseUp(e); View?.OnGridMouseUp(e); OnMouseUp(e); };
            _grid.MouseClick += (s, e) => { View?.OnGridMouseClick(e); OnMouseClick(e); };
            _grid.Click += (s, e) => { _mainView?.RaiseClick(); OnClick(e); };
            _grid.MouseDoubleClick += (s, e) => View?.OnGridMouseDoubleClick(e);
            _grid.DoubleClick += (s, e) => { _mainView?.RaiseDoubleClick(); OnDoubleClick(e); };
            _grid.KeyDown += (s, e) => { View?.OnGridKeyDown(e); if (!e.Handled) OnKeyDown(e); };
            _grid.KeyPress += (s, e) => View?.OnGridKeyPress(e);
            _grid.DragOver += (s, e) => OnDragOver(e);
            _grid.DragDrop += (s, e) => OnDragDrop(e);
            _grid.DragEnter += (s, e) => OnDragEnter(e);
            _grid.DragLeave += (s, e) => OnDragLeave(e);
            _grid.GotFocus += (s, e) => _grid.Invalidate();
            _grid.LostFocus += (s, e) => _grid.Invalidate();
            Controls.Add(_grid);
            MainView = _defaultView = new GridView();
        }

        internal DataGridView Grid => _grid;
        GridView View => _mainView as GridView;

        internal bool IsLoading => _initCount > 0;

        public BaseView MainView
        {
            get => _mainView;
            set
            {
                if (_mainView == value) return;
                (_mainView as GridView)?.HideEditor();
                _mainView = value;
                if (value != null)
                {
                    value.SetGridControl(this);
                    if (!ViewCollection.Contains(value)) ViewCollection.Add(value);
                    _grid.Columns.Clear();
                    value.Attach();
                }
            }
        }

        public BaseView DefaultView => _mainView;
        public ViewRepositoryCollection ViewCollection { get; } = new ViewRepositoryCollection();
        public RepositoryItemCollection RepositoryItems { get; } = new RepositoryItemCollection();
        public object MenuManager { get; set; }
        public ControlNavigator EmbeddedNavigator { get; } = new ControlNavigator();

        public void BeginUpdate() => _mainView?.BeginUpdate();
        public void EndUpdate() => _mainView?.EndUpdate();

        public object DataSource
        {
            get => _dataSource;
            set { _dataSource = value; _mainView?.Attach(); }
        }

        public override bool AllowDrop { get => base.AllowDrop; set { base.AllowDrop = value; _grid.AllowDrop = value; } }

        public void RefreshDataSource() => _mainView?.Attach();

        public void BeginInit() => _initCount++;
        public void EndInit() { if (_initCount > 0 && --_initCount == 0) _mainView?.Attach(); }
    }
}
