// Stand-in for DevExpress.XtraBars sub menus, the bar look controller and the editor-showing event of bar edit items.
using System;
using System.ComponentModel;

namespace DevExpress.XtraBars
{
    /// <summary>Sub menu of a bar: a drop-down of its links.</summary>
    public class BarSubItem : BarLinkContainerItem { }

    /// <summary>Shared look of the bars; the stand-in draws the strips in the system look.</summary>
    public partial class BarAndDockingController : Component, ISupportInitialize
    {
        public BarAndDockingController() { }
        public BarAndDockingController(IContainer container) { container?.Add(this); }
        public void BeginInit() { }
        public void EndInit() { }
    }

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
