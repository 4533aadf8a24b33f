using DevExpress.XtraGrid.Views.Grid;

namespace Dorrinex.App.Anl.FibuAnbindung.Tools
{
    /// <summary>
    /// Lets the column headers of a view grow with their captions (the balance columns carry the
    /// dates in their captions).
    /// </summary>
    public class GridColumnAutoHeightHelper
    {
        public GridColumnAutoHeightHelper(GridView view)
        {
            view.OptionsView.ColumnHeaderAutoHeight = DevExpress.Utils.DefaultBoolean.True;
        }
    }
}
