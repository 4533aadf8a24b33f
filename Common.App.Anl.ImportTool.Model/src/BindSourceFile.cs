/*
 * Wraps one SourceFile for the UI, exposing its title, usage group and reading error, and building
 * views of its data on demand. Two views are cached: a BindSourceFileDataTable used for preview
 * and mapping, and the list of external column names. Renaming or reloading the file drops both
 * caches, so the next request rebuilds them from the SourceFile. GetRawData instead builds a fresh
 * table with every row, as text, without touching the cache.
 */
using System.Collections.Generic;
using System.Data;
using Common.Business.Anl.ImportTool;
using Common.Business.Anl.ImportTool.Configuration;
using IProgress = Common.Business.Anl.ImportTool.IProgress;
using DataColumn = Common.Business.Anl.ImportTool.Configuration.DataColumn;
using DataRow = System.Data.DataRow;
namespace Common.App.Anl.ImportTool.Model
{
    public class BindSourceFile
    {
        private readonly SourceFile _item;

        private BindSourceFileDataTable _dataTable;

        private List<string> _columnList;

        public SourceFile SourceFile
        {
            get
            {
                return this._item;
            }
        }

        public string Group
        {
            get
            {
                // Grouping label derived only from HasUserData: "verwendet" when true, otherwise
                // "nicht verwendet".
                return this._item.HasUserData ? "verwendet" : "nicht verwendet";
            }
        }

        public bool HasUserData
        {
            get
            {
                return this._item.HasUserData;
            }
        }

        public string Title
        {
            get
            {
                return this._item.Title;
            }
            set
            {
                // Only CSV source files can be renamed; any other kind throws. A rename drops both
                // caches because the new file's columns and rows may differ.
                if (this._item is SourceFileCSV sourceFileCSV)
                {
                    sourceFileCSV.SetNewSourceFileName(value);
                    this._dataTable = null;
                    this._columnList = null;
                    return;
                }
                throw new System.Exception("Not allowed");
            }
        }

        public string ErrorMessage
        {
            get
            {
                return this._item.ReadingErrorMessage;
            }
        }

        public BindSourceFile(SourceFile item)
        {
            this._item = item;
        }

        /// <summary>
        /// The table is created once and reused, so mapping edits held in its row 0 persist between
        /// calls. LoadMoreRows reads only when worker.DataRowAmount exceeds the largest count
        /// loaded so far. With bReadExternalDataRows false, a new table has just its two header
        /// rows.
        /// </summary>
        public BindSourceFileDataTable GetDataTable(Worker worker, bool bReadExternalDataRows)
        {
            if (this._dataTable == null)
            {
                this._dataTable = new BindSourceFileDataTable(this._item);
            }
            if (bReadExternalDataRows)
            {
                this._dataTable.LoadMoreRows(worker.DataRowAmount);
            }
            return this._dataTable;
        }

        /// <summary>
        /// The initial maximum of 5 covers only the read step; it is replaced by the row count once
        /// the rows are loaded.
        /// </summary>
        public DataTable GetRawData(IProgress progress)
        {
            progress.SetMax(5);
            progress.SetCaption("Daten werden gelesen...");
            progress.Counter();
            BindSourceFileDataTable bindSourceFileDataTable = new BindSourceFileDataTable(this._item);
            // Int32.MaxValue requests every row. The loaded table also contains its two header
            // rows, so the result starts with the mapping items and the column names, both as
            // text.
            bindSourceFileDataTable.LoadMoreRows(System.Int32.MaxValue);
            progress.SetMax(bindSourceFileDataTable.Rows.Count);
            progress.SetCaption("Daten werden vorbereitet...");
            DataTable dataTable = new DataTable();
            foreach (System.Data.DataColumn dataColumn in bindSourceFileDataTable.Columns)
            {
                dataTable.Columns.Add(dataColumn.ColumnName);
            }
            foreach (DataRow dataRow in bindSourceFileDataTable.Rows)
            {
                progress.Counter();
                DataRow dataRow2 = dataTable.NewRow();
                object[] itemArray = dataRow.ItemArray;
                for (int i = 0; i < itemArray.Length; i++)
                {
                    // ItemArray yields DBNull for empty cells, and DBNull.ToString() gives an
                    // empty string, so empty cells become "".
                    dataRow2.SetField(i, itemArray[i].ToString());
                }
                dataTable.Rows.Add(dataRow2);
            }
            return dataTable;
        }

        public List<string> GetColumnList()
        {
            // Built once, in DataColumns order. The same list instance is returned on later calls,
            // so a caller that changes it changes the cache.
            if (this._columnList == null)
            {
                this._columnList = new List<string>();
                foreach (DataColumn dataColumn in this._item.DataColumns)
                {
                    DataColumn dataColumn2 = dataColumn;
                    this._columnList.Add(dataColumn2.ExternalDataColumnName);
                }
            }
            return this._columnList;
        }

        /// <summary>
        /// Keys are the group names of columns that have an assigned field, each added once;
        /// columns without a field are skipped. Every value is true.
        /// </summary>
        public Dictionary<string, bool> GetAllUsedDataFieldGroups()
        {
            Dictionary<string, bool> dictionary = new Dictionary<string, bool>();
            foreach (DataColumn dataColumn in this._item.DataColumns)
            {
                DataColumn dataColumn2 = dataColumn;
                if (dataColumn2.AssignedDataField != null && !dictionary.ContainsKey(dataColumn2.AssignedDataField.GroupName))
                {
                    dictionary.Add(dataColumn2.AssignedDataField.GroupName, true);
                }
            }
            return dictionary;
        }

        public void ReloadSourceFile()
        {
            // The caches are cleared before the reload, so any later GetDataTable or GetColumnList
            // call rebuilds from the reloaded item.
            this._columnList = null;
            this._dataTable = null;
            this._item.Reload();
        }

        /// <summary>
        /// Returns null when no column matches or the matched column has no assigned field. Each
        /// call creates a new BindDataFieldItem.
        /// </summary>
        public BindDataFieldItem GetDataFieldByColumn(string externalNameOrNumber)
        {
            BindDataFieldItem result = null;
            DataColumn dataColumn = this._item.DataColumns.FindByExternalNameOrNumber(externalNameOrNumber);
            if (dataColumn != null && dataColumn.AssignedDataField != null)
            {
                result = new BindDataFieldItem(dataColumn);
            }
            return result;
        }
    }
}
