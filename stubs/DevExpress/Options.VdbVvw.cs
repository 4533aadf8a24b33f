// Stand-in additions for the authorisation manager (009, 013): the form icon option, the label's line shadow,
// the grid's editor show mode, predefined details and print settings (kept as settings; the plain WinForms
// controls have no counterpart), removing a row, clearing the filter and the data controller's thread-check switch.
using System.Windows.Forms;

namespace DevExpress.Utils
{
    public enum EditorShowMode { Default, MouseDown, MouseUp, Click, MouseDownFocused }

    public class FormIconOptions
    {
        private readonly Form _form;

        public FormIconOptions(Form form)
        {
            _form = form;
        }

        public bool ShowIcon
        {
            get => _form.ShowIcon;
            set => _form.ShowIcon = value;
        }
    }
}

namespace DevExpress.Data
{
    /// <summary>The grid's data controller switch for the thread-misuse check (kept as a setting).</summary>
    public class CurrencyDataController
    {
        public static bool DisableThreadingProblemsDetection { get; set; }
    }
}

namespace DevExpress.XtraEditors
{
    public partial class XtraForm
    {
        private DevExpress.Utils.FormIconOptions _iconOptions;
        public DevExpress.Utils.FormIconOptions IconOptions => _iconOptions ?? (_iconOptions = new DevExpress.Utils.FormIconOptions(this));
    }

    public partial class LabelControl
    {
        public bool ShowLineShadow { get; set; } = true;
    }
}

namespace DevExpress.XtraGrid
{
    public partial class GridControl
    {
        public bool ShowOnlyPredefinedDetails { get; set; }
    }
}

namespace DevExpress.XtraGrid.Views.Grid
{
    public class GridOptionsPrint
    {
        public bool PrintDetails { get; set; }
    }

    public partial class GridOptionsBehavior
    {
        public DevExpress.Utils.EditorShowMode EditorShowMode { get; set; }
    }

    public partial class GridView
    {
        public GridOptionsPrint OptionsPrint { get; } = new GridOptionsPrint();

        /// <summary>Removes the row from the data source.</summary>
        public void DeleteRow(int rowHandle)
        {
            var row = GetRow(rowHandle);
            if (row != null)
                _list.Remove(row);
            RefreshData();
        }

        public void ClearColumnsFilter() => ActiveFilterString = "";
    }
}
