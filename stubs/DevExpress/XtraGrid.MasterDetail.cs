// Stand-in for the master-detail part of DevExpress.XtraGrid (level tree, detail events of the grid
// view) and the grid's row style/print events. As plain WinForms a view asks its handlers for a row's
// child list and relation through these events; the focused row's detail shows below the grid.
using System;
using System.Collections;
using System.Collections.Generic;
using DevExpress.Utils;
using DevExpress.XtraGrid.Views.Base;

namespace DevExpress.XtraGrid
{
    public class GridLevelNode
    {
        public string RelationName { get; set; }
        public BaseView LevelTemplate { get; set; }
        public GridLevelNodeCollection Nodes { get; } = new GridLevelNodeCollection();
    }

    public class GridLevelNodeCollection : System.Collections.ObjectModel.Collection<GridLevelNode>
    {
        public void AddRange(GridLevelNode[] nodes) { foreach (var n in nodes) Add(n); }
    }

    public class GridLevelTree
    {
        public GridLevelNodeCollection Nodes { get; } = new GridLevelNodeCollection();
    }
}

namespace DevExpress.XtraGrid.Views.Grid
{
    public enum DetailMode { Default, Classic, Embedded }

    public class GridOptionsDetail
    {
        public DetailMode DetailMode { get; set; }
        public bool ShowDetailTabs { get; set; } = true;
    }

    public class MasterRowEventArgs : EventArgs
    {
        public MasterRowEventArgs(int rowHandle, int relationIndex) { RowHandle = rowHandle; RelationIndex = relationIndex; }
        public int RowHandle { get; }
        public int RelationIndex { get; }
    }

    public class MasterRowGetChildListEventArgs : MasterRowEventArgs
    {
        public MasterRowGetChildListEventArgs(int rowHandle, int relationIndex) : base(rowHandle, relationIndex) { }
        public IList ChildList { get; set; }
    }

    public class MasterRowGetRelationNameEventArgs : MasterRowEventArgs
    {
        public MasterRowGetRelationNameEventArgs(int rowHandle, int relationIndex) : base(rowHandle, relationIndex) { }
        public string RelationName { get; set; }
    }

    public class MasterRowGetRelationCountEventArgs : EventArgs
    {
        public MasterRowGetRelationCountEventArgs(int rowHandle) { RowHandle = rowHandle; }
        public int RowHandle { get; }
        public int RelationCount { get; set; }
    }

    public class MasterRowEmptyEventArgs : MasterRowEventArgs
    {
        public MasterRowEmptyEventArgs(int rowHandle, int relationIndex) : base(rowHandle, relationIndex) { }
        public bool IsEmpty { get; set; }
    }

    public class CustomMasterRowEventArgs : MasterRowEventArgs
    {
        public CustomMasterRowEventArgs(int rowHandle, int relationIndex) : base(rowHandle, relationIndex) { }
    }

    public delegate void MasterRowGetChildListEventHandler(object sender, MasterRowGetChildListEventArgs e);
    public delegate void MasterRowGetRelationNameEventHandler(object sender, MasterRowGetRelationNameEventArgs e);
    public delegate void MasterRowGetRelationCountEventHandler(object sender, MasterRowGetRelationCountEventArgs e);
    public delegate void MasterRowEmptyEventHandler(object sender, MasterRowEmptyEventArgs e);
    public delegate void CustomMasterRowEventHandler(object sender, CustomMasterRowEventArgs e);

    public class RowCellStyleEventArgs : EventArgs
    {
        public RowCellStyleEventArgs(int rowHandle, Columns.GridColumn column, AppearanceObject appearance) { RowHandle = rowHandle; Column = column; Appearance = appearance; }
        public int RowHandle { get; }
        public Columns.GridColumn Column { get; }
        public AppearanceObject Appearance { get; }
    }

    public partial class RowStyleEventArgs : EventArgs
    {
        public RowStyleEventArgs(int rowHandle, AppearanceObject appearance) { RowHandle = rowHandle; Appearance = appearance; }
        public int RowHandle { get; }
        public AppearanceObject Appearance { get; }
    }

    public class RowAllowEventArgs : EventArgs
    {
        public RowAllowEventArgs(int rowHandle) { RowHandle = rowHandle; }
        public int RowHandle { get; }
        public bool Allow { get; set; } = true;
    }

    public delegate void RowCellStyleEventHandler(object sender, RowCellStyleEventArgs e);
    public delegate void RowStyleEventHandler(object sender, RowStyleEventArgs e);
    public delegate void RowAllowEventHandler(object sender, RowAllowEventArgs e);

    public partial class GridView
    {
        public GridOptionsDetail OptionsDetail { get; } = new GridOptionsDetail();

        public event MasterRowGetChildListEventHandler MasterRowGetChildList;
        public event MasterRowGetRelationNameEventHandler MasterRowGetRelationName;
        public event MasterRowGetRelationCountEventHandler MasterRowGetRelationCount;
        public event MasterRowEmptyEventHandler MasterRowEmpty;
        public event CustomMasterRowEventHandler MasterRowExpanded;

        /// <summary>The master view of a detail view (null for a main view).</summary>
        public BaseView ParentView { get; internal set; }
        /// <summary>Row of the master view this detail view belongs to.</summary>
        public int SourceRowHandle { get; internal set; } = GridControl.InvalidRowHandle;
        public int DetailLevel => ParentView is GridView parent ? parent.DetailLevel + 1 : 0;
        public bool IsVisible => GridControl != null && GridControl.Visible;

        public bool IsMasterRowEmpty(int rowHandle) => IsMasterRowEmptyEx(rowHandle, 0);

        public bool IsMasterRowEmptyEx(int rowHandle, int relationIndex)
        {
            var e = new MasterRowEmptyEventArgs(rowHandle, relationIndex);
            MasterRowEmpty?.Invoke(this, e);
            return e.IsEmpty || GetChildList(rowHandle, relationIndex) == null;
        }

        public string GetRelationName(int rowHandle, int relationIndex)
        {
            var e = new MasterRowGetRelationNameEventArgs(rowHandle, relationIndex);
            // With no MasterRowGetRelationName handler, this stub returns null, unlike DevExpress,
            // which falls back to the relation names of the bound data source.
            MasterRowGetRelationName?.Invoke(this, e);
            return e.RelationName;
        }

        public IList GetChildList(int rowHandle, int relationIndex)
        {
            var e = new MasterRowGetChildListEventArgs(rowHandle, relationIndex);
            // With no MasterRowGetChildList handler, the child list stays null. That makes
            // IsMasterRowEmptyEx report the row as empty. DevExpress instead reads the child rows
            // from the data source's relations.
            MasterRowGetChildList?.Invoke(this, e);
            return e.ChildList;
        }

        /// <summary>The detail view shown for the row, if it is the focused row's open detail.</summary>
        public BaseView GetDetailView(int rowHandle, int relationIndex) => GridControl?.OpenDetailView(this, rowHandle);

        /// <summary>Rebuilds the focused row's detail (e.g. after the relation of the rows changed).</summary>
        public void CollapseAllDetails() => GridControl?.ShowDetail(this, FocusedRowHandle);
    }
}

namespace DevExpress.XtraGrid.Views.Printing
{
    public class CancelPrintRowEventArgs : EventArgs
    {
        public int RowHandle { get; set; }
        public bool Cancel { get; set; }
    }
}

namespace DevExpress.XtraGrid.Drawing
{
    /// <summary>The group row painter the grid hands to CustomDrawGroupRow: background, then button and text.</summary>
    public class GridGroupRowPainter : Views.Grid.Drawing.GridGroupRowPainter
    {
        public void DrawGroupRowBackground(Utils.Drawing.ObjectInfoArgs e)
        {
            // Only fills the row bounds with the appearance's plain BackColor. There is no
            // gradient or skin, unlike the DevExpress painter. Nothing is drawn when the arguments
            // are not group row info or carry no Graphics.
            if (e is Views.Grid.ViewInfo.GridGroupRowInfo info && e.Graphics != null)
                using (var brush = new System.Drawing.SolidBrush(info.Appearance.BackColor)) e.Graphics.FillRectangle(brush, info.Bounds);
        }
    }
}

namespace DevExpress.Skins
{
    /// <summary>Skins are not drawn by the plain controls; the namespace is imported only.</summary>
    public static class SkinManager { }
}
