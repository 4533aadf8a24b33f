// Stand-in additions for the asset-to-ledger views (001): the view, column, bar and editor settings
// their designers set (kept as settings; the plain controls draw with their defaults where WinForms
// has no counterpart), row styles, leaving rows, grouping helpers and the bar manager's active editor.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.Utils
{
    public enum ToolTipAnchor { Default, Object, Cursor }

    public struct KeyShortcut
    {
        public KeyShortcut(Keys key) { Key = key; }
        public Keys Key { get; }
    }

    public class SerializableAppearanceObject : AppearanceObject { }

    public partial class AppearanceOptions
    {
        public bool UseImage { get; set; }
        public bool UseForeColor { get; set; }
    }

    public partial class AppearanceObject
    {
        public Color BackColor2 { get; set; }
        public System.Drawing.Drawing2D.LinearGradientMode GradientMode { get; set; }
    }
}

namespace DevExpress.XtraEditors.Controls
{
    public enum CheckStyles { Standard, Radio, UserDefined }

    public class EditorButtonImageOptions
    {
        public Image Image { get; set; }
    }

    public partial class EditorButton
    {
        /// <summary>
        /// This stub passes kind on and keeps only caption, width, enabled, the image, tool tip and
        /// tag. The visible, isLeft, shortcut, four appearance, super tip and anchor arguments are
        /// dropped, whereas the DevExpress constructor applies them.
        /// </summary>
        public EditorButton(ButtonPredefines kind, string caption, int width, bool enabled, bool visible, bool isLeft,
            EditorButtonImageOptions imageOptions, KeyShortcut shortcut, SerializableAppearanceObject appearance, SerializableAppearanceObject appearanceHovered,
            SerializableAppearanceObject appearancePressed, SerializableAppearanceObject appearanceDisabled, string toolTip, object tag, SuperToolTip superTip, ToolTipAnchor anchor)
            : this(kind)
        {
            Caption = caption;
            Width = width;
            Enabled = enabled;
            Image = imageOptions?.Image;
            ToolTip = toolTip;
            Tag = tag;
        }

        public string Caption { get; set; }
        public int Width { get; set; } = -1;
        public bool Enabled { get; set; } = true;
        public Image Image { get; set; }
        public string ToolTip { get; set; }
        public object Tag { get; set; }
    }

}

namespace DevExpress.XtraEditors.Mask
{
    public partial class MaskProperties
    {
        public bool ShowPlaceHolders { get; set; } = true;
    }
}

namespace DevExpress.Drawing
{
    public partial class DXFont
    {
        public static implicit operator DXFont(Font font) =>
            new DXFont(font.Name, font.SizeInPoints, (font.Bold ? DXFontStyle.Bold : 0) | (font.Italic ? DXFontStyle.Italic : 0));
    }
}

namespace DevExpress.XtraEditors.Repository
{
    public partial class RepositoryItemCheckEdit
    {
        public CheckStyles CheckStyle { get; set; }
    }

    public partial class RepositoryItemTextEdit
    {
        public bool AllowFocused { get; set; } = true;
        public DefaultBoolean AllowNullInput { get; set; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
    }

    public partial class RepositoryItemImageEdit
    {
        public EditorButtonCollection Buttons { get; } = new EditorButtonCollection();
    }

    public partial class RepositoryItemPictureEdit
    {
        public double ZoomAccelerationFactor { get; set; } = 1;
    }

}

namespace DevExpress.XtraEditors
{
    public partial class XtraUserControl
    {
        public AppearanceObject Appearance { get; } = new AppearanceObject();
    }

    public partial class LabelControl
    {
        public object StyleController { get; set; }
    }

    public partial class ComboBoxEdit
    {
        public object SelectedItem { get => EditValue; set => EditValue = value; }
    }
}

namespace DevExpress.XtraBars
{
    public enum BarLinkUserDefines { None = 0, PaintStyle = 1, Width = 2, Caption = 4 }

    public partial class BarItem
    {
        public SuperToolTip SuperTip { get; set; }
        public int ImageIndex { get => ImageOptions.ImageIndex; set => ImageOptions.ImageIndex = value; }
        public Image Glyph { get; set; }
        public AppearanceObjectContainer ItemAppearance { get; } = new AppearanceObjectContainer();
    }

    public class AppearanceObjectContainer
    {
        public AppearanceObject Normal { get; } = new AppearanceObject();
    }

    public partial class BarItemImageOptions
    {
        public int LargeImageIndex { get; set; } = -1;
    }

    public partial class BarCheckItem
    {
        public event ItemClickEventHandler CheckedChanged;
        public bool BindableChecked { get => Checked; set => Checked = value; }
        partial void OnCheckedChanged() => CheckedChanged?.Invoke(this, new ItemClickEventArgs(this));
    }

    public partial class BarStaticItem
    {
        public BorderStyles Border { get; set; }
        public StringAlignment TextAlignment { get; set; }
    }

    public partial class BarEditItem
    {
        public int Width { get => EditWidth; set => EditWidth = value; }
    }

    public partial class LinkPersistInfo
    {
        /// <summary>
        /// Only item and beginGroup reach the other constructor here. userDefines, caption,
        /// visible, mostRecentlyUsed and width are ignored, while DevExpress keeps them on the
        /// link.
        /// </summary>
        public LinkPersistInfo(BarLinkUserDefines userDefines, BarItem item, string caption, bool beginGroup, bool visible, bool mostRecentlyUsed, int width)
            : this(item, beginGroup) { }
    }

    public partial class OptionsBar
    {
        public bool DisableClose { get; set; }
        public bool DrawBorder { get; set; } = true;
        public bool RotateWhenVertical { get; set; } = true;
    }

    public partial class Bar
    {
        bool _visible = true;
        BarDockControl _hiddenFrom;

        /// <summary>A hidden bar leaves its dock, which shrinks to the bars left, until it is shown again.</summary>
        public bool Visible
        {
            get => _visible;
            set
            {
                _visible = value;
                var dock = value ? _hiddenFrom : Strip?.Parent as BarDockControl;
                if (Strip == null || dock == null)
                    return;
                _hiddenFrom = value ? null : dock;
                if (value) dock.Controls.Add(Strip);
                else dock.Controls.Remove(Strip);
                if (!(dock is StandaloneBarDockControl) && (dock.Dock == System.Windows.Forms.DockStyle.Top || dock.Dock == System.Windows.Forms.DockStyle.Bottom))
                    dock.Height = dock.Controls.OfType<ToolStrip>().Sum(t => t.Height);
            }
        }
    }

    public partial class BarManager
    {
        public bool AllowCustomization { get; set; } = true;
        public bool AllowMoveBarOnToolbar { get; set; } = true;
        public bool AllowQuickCustomization { get; set; } = true;
        public bool AllowShowToolbarsPopup { get; set; } = true;
        public BarAndDockingController Controller { get; set; }
        public object LargeImages { get; set; }

        /// <summary>The bar editor that has the focus (the one being changed).</summary>
        public BaseEdit ActiveEditor
        {
            get
            {
                // Any focused BaseEdit on the form counts here, even one outside a bar, while
                // DevExpress returns only the editor open in a bar edit item.
                var focused = Form?.ContainsFocus == true ? FindFocused(Form) : null;
                for (var c = focused; c != null; c = c.Parent)
                    if (c is BaseEdit edit)
                        return edit;
                return null;
            }
        }

        static Control FindFocused(Control c)
        {
            while (c is ContainerControl cc && cc.ActiveControl != null) c = cc.ActiveControl;
            return c.Controls.Cast<Control>().FirstOrDefault(x => x.ContainsFocus) is Control child ? FindFocused(child) : c;
        }
    }

}

namespace DevExpress.XtraGrid
{
    public partial class GridControl
    {
        public GridLevelTree LevelTree { get; } = new GridLevelTree();
        public ToolTipController ToolTipController { get; set; }
        public ViewRepositoryCollection Views => ViewCollection;

        BaseView _focusedView;

        /// <summary>The view the user works in: the main view, or the detail view whose rows took the focus last
        /// while it is shown.</summary>
        public BaseView FocusedView
        {
            get => _focusedView?.GridControl is GridControl g && g != this && g.Visible ? _focusedView : MainView;
            set => _focusedView = value;
        }

        /// <summary>The grid whose view the user works in: a detail grid's rows focused make its view the top grid's focused one.</summary>
        internal void TrackFocusedView(GridControl detail)
        {
            GridControl top = this;
            while (top.Parent is GridControl parent) top = parent;
            detail.Grid.Enter += (s, e) => top.FocusedView = detail.MainView;
            Grid.Enter += (s, e) => top.FocusedView = MainView;
        }
    }
}

namespace DevExpress.XtraGrid.Columns
{
    public partial class OptionsColumn
    {
        public bool AllowFocus { get; set; } = true;
        public bool AllowIncrementalSearch { get; set; } = true;
        public DefaultBoolean AllowMerge { get; set; }
        public bool AllowMove { get; set; } = true;
        public bool AllowShowHide { get; set; } = true;
        public bool ShowCaption { get; set; } = true;
        public bool ShowInCustomizationForm { get; set; } = true;
        public bool TabStop { get; set; } = true;
    }

    public partial class OptionsColumnFilter
    {
        public bool AllowAutoFilter { get; set; } = true;
    }

    public partial class GridColumn
    {
        public AppearanceObject AppearanceHeader { get; } = new AppearanceObject();
        public int MaxWidth { get; set; }
        public int SortIndex
        {
            get => View?.SortInfo.ToList().FindIndex(s => s.Column == this) ?? -1;
            // A value of 0 or more only appends the column to the end of SortInfo, and only when
            // the column is not sorted yet. A value below 0 is ignored. In DevExpress, SortIndex
            // places the column at that position and -1 removes its sort.
            set { if (value >= 0 && View != null && SortIndex < 0) View.SortInfo.Add(new GridColumnSortInfo(this, SortOrder == DevExpress.Data.ColumnSortOrder.None ? DevExpress.Data.ColumnSortOrder.Ascending : SortOrder)); }
        }

        /// <summary>Groups the rows by this column after the columns already grouped.</summary>
        public void Group() => GroupIndex = View == null ? 0 : View.Columns.Count(c => c.GroupIndex >= 0);
    }

    public partial class GridColumnSortInfoCollection
    {
        /// <summary>Replaces the sort columns; the first groupCount of them group the rows.</summary>
        public void ClearAndAddRange(GridColumnSortInfo[] infos, int groupCount)
        {
            var view = infos.FirstOrDefault()?.Column.View as GridView;
            foreach (var c in Items.Select(i => i.Column).Concat(infos.Select(i => i.Column)).Distinct().ToList()) c.GroupIndex = -1;
            Clear();
            for (int i = 0; i < infos.Length; i++)
            {
                Add(infos[i]);
                if (i < groupCount) infos[i].Column.GroupIndex = i;
            }
        }
    }
}

namespace DevExpress.XtraGrid.Views.Base
{
    public enum ScrollVisibility { Auto, Always, Never }
    public enum ShowButtonModeEnum { Default, ShowAlways, ShowForFocusedRow, ShowForFocusedCell, ShowOnlyInEditor }

    public partial class CustomColumnSortEventArgs
    {
        internal Func<object, object> ValueOf { get; set; }
        public object Value1 => ValueOf?.Invoke(RowObject1);
        public object Value2 => ValueOf?.Invoke(RowObject2);
    }
}

namespace DevExpress.XtraGrid.Views.Grid.ViewInfo
{
    public partial class GridCellInfo
    {
        public Rectangle CellButtonRect { get; set; }
    }
}

namespace DevExpress.XtraGrid.Views.Grid
{
    [Flags] public enum ScrollStyleFlags { None = 0, LiveHorzScroll = 1, LiveVertScroll = 2 }
    public enum GroupFooterShowMode { Hidden, VisibleIfExpanded, VisibleAlways }

    public partial class GridOptionsView
    {
        public DefaultBoolean ColumnHeaderAutoHeight { get; set; }
        public GroupFooterShowMode GroupFooterShowMode { get; set; }
        public bool RowAutoHeight { get; set; }
        public ShowButtonModeEnum ShowButtonMode { get; set; }
        public bool ShowColumnHeaders { get; set; } = true;
        public DefaultBoolean ShowHorizontalLines { get; set; }
        public DefaultBoolean ShowVerticalLines { get; set; }
    }

    public partial class GridOptionsBehavior
    {
        public bool AutoExpandAllGroups { get; set; }
        public bool SmartVertScrollBar { get; set; } = true;
    }

    public partial class GridOptionsCustomization
    {
        public bool AllowBandMoving { get; set; } = true;
        public bool AllowBandResizing { get; set; } = true;
    }

    public partial class GridOptionsFilter
    {
        public bool AllowFilterIncrementalSearch { get; set; } = true;
        public bool AllowMRUFilterList { get; set; } = true;
    }

    public partial class GridOptionsMenu
    {
        public bool ShowAutoFilterRowItem { get; set; } = true;
    }

    public partial class GridOptionsSelection
    {
        public bool UseIndicatorForSelection { get; set; } = true;
    }

    public class GridOptionsNavigation
    {
        public bool AutoMoveRowFocus { get; set; } = true;
    }

    public partial class GridViewAppearances
    {
        public AppearanceObject Row { get; } = new AppearanceObject();
        public AppearanceObject GroupRow { get; } = new AppearanceObject();
    }

    public partial class GridView
    {
        public GridOptionsNavigation OptionsNavigation { get; } = new GridOptionsNavigation();
        public ScrollVisibility HorzScrollVisibility { get; set; }
        public ScrollVisibility VertScrollVisibility { get; set; }
        public ScrollStyleFlags ScrollStyle { get; set; }
        public BorderStyles BorderStyle { get; set; }
        public int IndicatorWidth { get; set; } = -1;
        public bool ActiveFilterEnabled { get; set; } = true;

        public event RowCellStyleEventHandler RowCellStyle;
        public event RowStyleEventHandler RowStyle;
        public event RowAllowEventHandler BeforeLeaveRow;
        public event EventHandler<DevExpress.XtraGrid.Views.Printing.CancelPrintRowEventArgs> BeforePrintRow;
        public event CustomRowCellEditEventHandler CustomRowCellEditForEditing;
        public event EventHandler EndGrouping;
        public event EventHandler GotFocus;

        void RaiseRowCellStyle(int rowHandle, GridColumn column, AppearanceObject appearance)
        {
            if (appearance.Font == null) appearance.Font = GridControl?.Font ?? Control.DefaultFont;
            RowStyle?.Invoke(this, new RowStyleEventArgs(rowHandle, appearance));
            RowCellStyle?.Invoke(this, new RowCellStyleEventArgs(rowHandle, column, appearance));
        }

        bool RaiseBeforeLeaveRow(int rowHandle)
        {
            if (BeforeLeaveRow == null || !IsValidRowHandle(rowHandle)) return true;
            var e = new RowAllowEventArgs(rowHandle);
            BeforeLeaveRow(this, e);
            return e.Allow;
        }

        /// <summary>Group level of a group row (0 = top); data rows lie one below the deepest group.</summary>
        public int GetRowLevel(int rowHandle)
        {
            int level = 0;
            for (int h = GetParentRowHandle(rowHandle); IsGroupRow(h); h = GetParentRowHandle(h)) level++;
            return level;
        }

        public void CollapseAllGroups()
        {
            BeginUpdate();
            for (int h = -1; IsValidRowHandle(h); h--) SetRowExpanded(h, false);
            EndUpdate();
        }

        public void ExpandGroupLevel(int level)
        {
            BeginUpdate();
            for (int h = -1; IsValidRowHandle(h); h--) if (GetRowLevel(h) == level) SetRowExpanded(h, true);
            EndUpdate();
        }

        public string GetGroupRowDisplayText(int rowHandle) => Convert.ToString(GetGroupRowValue(rowHandle));

        public int ViewRowHandleToDataSourceIndex(int rowHandle) => GetDataSourceRowIndex(rowHandle);

        public System.Data.DataRow GetDataRow(int rowHandle) => (GetRow(rowHandle) as System.Data.DataRowView)?.Row;

        public System.Data.DataRow GetFocusedDataRow() => GetDataRow(FocusedRowHandle);
    }
}
