// Stand-in additions for the authorisation manager (009): removing a row, clearing the filter and the data
// controller's thread-check switch (kept as a setting).
namespace DevExpress.Data
{
    public class CurrencyDataController
    {
        public static bool DisableThreadingProblemsDetection { get; set; }
    }
}

namespace DevExpress.XtraGrid.Views.Grid
{
    public partial class GridView
    {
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
