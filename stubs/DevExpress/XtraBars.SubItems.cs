// Stand-in for the editor-showing event of DevExpress bar edit items and the grid menu namespace.
using System.ComponentModel;

namespace DevExpress.XtraBars
{
    public class ItemCancelEventArgs : CancelEventArgs
    {
        public ItemCancelEventArgs(BarItem item) { Item = item; }
        public BarItem Item { get; }
    }
    public delegate void ItemCancelEventHandler(object sender, ItemCancelEventArgs e);
}

namespace DevExpress.XtraGrid.Menu
{
    /// <summary>The grid's own menus; the stand-in shows the form's context menus instead.</summary>
    public class GridViewMenu { }
}
