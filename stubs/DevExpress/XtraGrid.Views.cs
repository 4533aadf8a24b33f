// Stand-in for DevExpress.XtraGrid.Views.Base / .Grid / .Grid.ViewInfo / .Grid.Drawing / .Base.ViewInfo:
// the grid view that lays the rows of a data source out in a DataGridView (virtual mode): filtering,
// sorting, grouping with group rows, focused row/column, hit tests, in-cell editors made from repository
// items, custom draw and the view events raised at the moments the code expects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base.ViewInfo;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace DevExpress.XtraGrid.Views.Base.ViewInfo
{
    public class BaseHitInfo { }
    public class BaseViewInfo { }
}

namespace DevExpress.XtraGrid.Views.Base
{
    public enum ShowFilterPanelMode { Default, ShowAlways, Never }

    /// <summary>A view shown by a GridControl.</summary>
    public abstract class BaseView : Component, ISupportInitialize
    {
        GridControl _grid;
        int _updateCount;
        int _initCount;

        public string Name { get; set; }
        public object Tag { get; set; }

        public GridControl GridControl
        {
            get => _grid;
            set { if (_grid == value) return; _grid = value; if (value != null && value.MainView != this && value.HasOwnMainView == false) value.MainView = this; }
        }

        internal void SetGridControl(GridControl grid) => _grid = grid;

        /// <summary>The list the rows come from (a DataTable gives its DataView).</summary>
        public object DataSource => GetList();

        internal abstract IList GetList();

        protected bool IsUpdateLocked => _updateCount > 0 || _initCount > 0 || (_grid != null && _grid.IsLoading);

        public void BeginUpdate() => _updateCount++;
        public void EndUpdate() { if (_updateCount > 0 && --_updateCount == 0) RefreshData(); }

        public abstract void RefreshData();
        public void Invalidate() => _grid?.Grid.Invalidate();

        public BaseHitInfo CalcHitInfo(Point pt) => CalcHitInfoCore(pt);
        internal abstract BaseHitInfo CalcHitInfoCore(Point pt);
        public BaseHitInfo CalcHitInfo(int x, int y) => CalcHitInfo(new Point(x, y));

        public event MouseEventHandler MouseDown;
        public event MouseEventHandler MouseMove;
        public event MouseEventHandler MouseUp;
        public event EventHandler Click;
        public event EventHandler DoubleClick;

        internal void RaiseMouseDown(MouseEventArgs e) => MouseDown?.Invoke(this, e);
        internal void RaiseMouseMove(MouseEventArgs e) => MouseMove?.Invoke(this, e);
        internal void RaiseMouseUp(MouseEventArgs e) => MouseUp?.Invoke(this, e);
        internal void RaiseClick() => Click?.Invoke(this, EventArgs.Empty);
        internal void RaiseDoubleClick() => DoubleClick?.Invoke(this, EventArgs.Empty);

        internal abstract void Attach();

        public void BeginInit() => _initCount++;
        public void EndInit() { if (_initCount > 0 && --_initCount == 0) RefreshData(); }
    }

    /// <summary>A view with columns and rows.</summary>
    public abstract class ColumnView : BaseView
    {
        protected ColumnView()
        {
            Columns = new GridColumnCollection(this);
            SortInfo = new GridColumnSortInfoCollection(this);
        }

        public GridColumnCollection Columns { get; }
        public GridColumnSortInfoCollection SortInfo { get; }

        /// <summary>
        /// Builds a new List on each call, sorted by visible index and then by place in Columns;
        /// DevExpress returns the view's read-only column collection instead, so adding to or
        /// removing from the list taken here does not change the view.
        /// </summary>
        public List<GridColumn> VisibleColumns
            => Columns.Where(c => c.Visible).OrderBy(c => c.VisibleIndexCore).ThenBy(c => Columns.IndexOf(c)).ToList();

        internal abstract void OnColumnsChanged();
        internal abstract void OnDataLayoutChanged();
        internal abstract void BestFitColumn(GridColumn column);
        internal abstract int GetVisibleWidth(GridColumn column);

        internal void OnColumnOrderChanged(GridColumn column, int index)
        {
            if (index >= 0)
            {
                // Re-number the visible columns so that the moved one takes the wanted place.
                var order = VisibleColumns.Where(c => c != column).ToList();
                order.Insert(Math.Min(index, order.Count), column);
                for (int i = 0; i < order.Count; i++) order[i].VisibleIndexCore = i;
            }
            OnColumnsChanged();
        }

        public BaseEdit ActiveEditor { get; protected set; }
    }

    public class RowCellCustomDrawEventArgs : EventArgs
    {
        internal RowCellCustomDrawEventArgs(GraphicsCache cache, Rectangle bounds, AppearanceObject appearance, int rowHandle, GridColumn column, object cellValue, string displayText)
        { Cache = cache; Bounds = bounds; Appearance = appearance; RowHandle = rowHandle; Column = column; CellValue = cellValue; DisplayText = displayText; }
        public GraphicsCache Cache { get; }
        public Graphics Graphics => Cache.Graphics;
        public Rectangle Bounds { get; }
        public AppearanceObject Appearance { get; }
        public int RowHandle { get; }
        public GridColumn Column { get; }
        /// <summary>
        /// CellValue is internal in this stub, whereas DevExpress's RowCellCustomDrawEventArgs
        /// exposes the cell value as a public property.
        /// </summary>
        internal object CellValue { get; }
        public string DisplayText { get; set; }
        public bool Handled { get; set; }
        /// <summary>Layout of the cell being drawn (a GridCellInfo).</summary>
        public object Cell { get; internal set; }
    }
    public delegate void RowCellCustomDrawEventHandler(object sender, RowCellCustomDrawEventArgs e);

    public class RowObjectCustomDrawEventArgs : EventArgs
    {
        internal RowObjectCustomDrawEventArgs(GraphicsCache cache, ObjectPainter painter, ObjectInfoArgs info, AppearanceObject appearance, int rowHandle)
        { Cache = cache; Painter = painter; Info = info; Appearance = appearance; RowHandle = rowHandle; }
        public GraphicsCache Cache { get; }
        public Graphics Graphics => Cache.Graphics;
        public ObjectPainter Painter { get; }
        public ObjectInfoArgs Info { get; }
        public AppearanceObject Appearance { get; }
        public Rectangle Bounds => Info.Bounds;
        public int RowHandle { get; }
        public bool Handled { get; set; }
    }
    public delegate void RowObjectCustomDrawEventHandler(object sender, RowObjectCustomDrawEventArgs e);

    public class CustomColumnDisplayTextEventArgs : EventArgs
    {
        internal CustomColumnDisplayTextEventArgs(GridColumn column, object value, string displayText, int listSourceRowIndex)
        { Column = column; Value = value; DisplayText = displayText; ListSourceRowIndex = listSourceRowIndex; }
        public GridColumn Column { get; }
        public object Value { get; }
        public string DisplayText { get; set; }
        public int ListSourceRowIndex { get; }
    }
    public delegate void CustomColumnDisplayTextEventHandler(object sender, CustomColumnDisplayTextEventArgs e);

    public partial class CustomColumnSortEventArgs : EventArgs
    {
        internal CustomColumnSortEventArgs(GridColumn column, object rowObject1, object rowObject2)
        { Column = column; RowObject1 = rowObject1; RowObject2 = rowObject2; }
        public GridColumn Column { get; }
        public object RowObject1 { get; }
        public object RowObject2 { get; }
        public int Result { get; set; }
        public bool Handled { get; set; }
    }
    public delegate void CustomColumnSortEventHandler(object sender, CustomColumnSortEventArgs e);

    public class RowFilterEventArgs : EventArgs
    {
        internal RowFilterEventArgs(int listSourceRow) { ListSourceRow = listSourceRow; }
        public int ListSourceRow { get; }
        public bool Visible { get; set; } = true;
        public bool Handled { get; set; }
    }
    public delegate void RowFilterEventHandler(object sender, RowFilterEventArgs e);

    public class FocusedColumnChangedEventArgs : EventArgs
    {
        public FocusedColumnChangedEventArgs(GridColumn focusedColumn) { FocusedColumn = focusedColumn; }
        public GridColumn FocusedColumn { get; }
    }
    public delegate void FocusedColumnChangedEventHandler(object sender, FocusedColumnChangedEventArgs e);

    public class FocusedRowChangedEventArgs : EventArgs
    {
        public FocusedRowChangedEventArgs(int prevFocusedRowHandle, int focusedRowHandle) { PrevFocusedRowHandle = prevFocusedRowHandle; FocusedRowHandle = focusedRowHandle; }
        public int PrevFocusedRowHandle { get; }
        public int FocusedRowHandle { get; }
    }
    public delegate void FocusedRowChangedEventHandler(object sender, FocusedRowChangedEventArgs e);

    public class CellValueChangedEventArgs : EventArgs
    {
        public CellValueChangedEventArgs(int rowHandle, GridColumn column, object value) { RowHandle = rowHandle; Column = column; Value = value; }
        public int RowHandle { get; }
        public GridColumn Column { get; }
        public object Value { get; }
    }
    public delegate void CellValueChangedEventHandler(object sender, CellValueChangedEventArgs e);
}

namespace DevExpress.XtraGrid.Views.Grid.ViewInfo
{
    public enum GridHitTest { None, RowCell, Row, RowIndicator, RowGroupButton, Column, ColumnButton, GroupPanel, EmptyRow }

    /// <summary>What lies at a point of the grid.</summary>
    public class GridHitInfo : BaseHitInfo
    {
        public GridHitTest HitTest { get; internal set; }
        public int RowHandle { get; internal set; } = GridControl.InvalidRowHandle;
        public GridColumn Column { get; internal set; }
        public Point HitPoint { get; internal set; }
        public bool InRow => HitTest == GridHitTest.RowCell || HitTest == GridHitTest.Row || HitTest == GridHitTest.RowGroupButton || HitTest == GridHitTest.RowIndicator;
        internal bool InRowCell => HitTest == GridHitTest.RowCell;
        internal bool InGroupRow => InRow && RowHandle < 0;
    }

    /// <summary>Layout figures of a grid view.</summary>
    public class GridViewInfo : BaseViewInfo
    {
        internal const int LevelIndent = 16;
        public int CalcLevelIndent() => LevelIndent;
    }

    /// <summary>A tree line drawn in a row's indent.</summary>
    public class IndentInfo
    {
        public Rectangle Bounds { get; private set; }
        public void OffsetContent(int x, int y) { var b = Bounds; b.Offset(x, y); Bounds = b; }
    }

    public class GridRowInfo
    {
        /// <summary>Indent lines of the row (this grid draws none).</summary>
        public List<IndentInfo> Lines { get; } = new List<IndentInfo>();
    }

    public partial class GridCellInfo
    {
        public GridRowInfo RowInfo { get; } = new GridRowInfo();
    }

    /// <summary>Layout of a group row as it is painted.</summary>
    public class GridGroupRowInfo : ObjectInfoArgs
    {
        internal int RowHandle { get; set; }
        public string GroupText { get; set; }
        public Rectangle ButtonBounds { get; internal set; }
        internal bool IsExpanded { get; set; }
        internal AppearanceObject Appearance { get; set; }
    }
}

namespace DevExpress.XtraGrid.Views.Grid.Drawing
{
    /// <summary>Draws group rows: expand button and group text.</summary>
    public class GridGroupRowPainter : ObjectPainter
    {
        public override void DrawObject(ObjectInfoArgs e)
        {
            if (!(e is GridGroupRowInfo info) || e.Graphics == null) return;
            var g = e.Graphics;
            var b = info.ButtonBounds;
            g.FillRectangle(Brushes.White, b);
            g.DrawRectangle(SystemPens.ControlDark, b);
            int cy = b.Top + b.Height / 2, cx = b.Left + b.Width / 2;
            g.DrawLine(SystemPens.ControlText, b.Left + 2, cy, b.Right - 2, cy);
            if (!info.IsExpanded) g.DrawLine(SystemPens.ControlText, cx, b.Top + 2, cx, b.Bottom - 2);
            var textBounds = new Rectangle(b.Right + 4, info.Bounds.Top, Math.Max(0, info.Bounds.Right - b.Right - 4), info.Bounds.Height);
            var appearance = new AppearanceObject();
            appearance.Assign(info.Appearance);
            if (appearance.Font == null) appearance.Font = new Font(Control.DefaultFont, FontStyle.Bold);
            appearance.DrawString(info.Cache, info.GroupText, textBounds);
        }
    }

    public class GridElementsPainter
    {
        public HeaderObjectPainter Column { get; } = new HeaderObjectPainter();
    }

    public class GridPainter
    {
        /// <summary>
        /// The view passed in is dropped, and the painter holds only a header painter; DevExpress's
        /// GridPainter keeps the view it paints.
        /// </summary>
        public GridPainter(GridView view) { }
        public GridElementsPainter ElementsPainter { get; } = new GridElementsPainter();
    }
}
