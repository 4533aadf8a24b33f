/*
 * Lays out a DataTable for column mapping in three parts. Row 0 holds one BindDataFieldItem per
 * source column, row 1 holds the external column names, and rows from 2 on hold data read from the
 * SourceFile. The constructor builds the two header rows, and LoadMoreRows refills the data
 * beneath them. Every method that reads, assigns, clears or shifts a mapping works on the items in
 * row 0, so that row must stay first. The ColumnChanging handler keeps the existing row-0 items in
 * place when another item is assigned, copying across only its DataField.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Common.Business.Anl.ImportTool.Configuration;
using DataColumn = Common.Business.Anl.ImportTool.Configuration.DataColumn;
using DataRow = System.Data.DataRow;
namespace Common.App.Anl.ImportTool.Model
{
    public class BindSourceFileDataTable : DataTable
    {
        private readonly SourceFile _sourceItem;

        /// <summary>
        /// Largest row count loaded successfully, starting at 0. A request for this many rows or
        /// fewer does nothing.
        /// </summary>
        private int _biggestRowCountLoaded;

        private readonly List<string> _header;

        public BindSourceFileDataTable(SourceFile sourceItem)
        {
            ColumnChanging += new DataColumnChangeEventHandler(BindSourceFileDataTable_ColumnChanging);
            List<BindDataFieldItem> list = new List<BindDataFieldItem>();
            _header = new List<string>();
            _sourceItem = sourceItem;
           
            foreach (DataColumn dataColumn in sourceItem.DataColumns)
            {
                DataColumn dataColumn2 = dataColumn;
                System.Data.DataColumn dataColumn3 = Columns.Add();
                // Typed as object so one column can hold a BindDataFieldItem in row 0, a string in
                // row 1 and any value in the data rows.
                dataColumn3.DataType = typeof(object);
                dataColumn3.Caption = dataColumn2.ExternalDataColumnName;
                _header.Add(dataColumn2.ExternalDataColumnName);
                list.Add(new BindDataFieldItem(dataColumn2));
            }
            // Row 0: the mapping items, one per column, in DataColumns order.
            DataRow dataRow = Rows.Add();
            for (int num = 0; num < list.Count; num++)
            {
                dataRow[num] = list[num];
            }
            // Row 1: the external column names, also kept in _header.
            dataRow = Rows.Add();
            dataRow.ItemArray = _header.ToArray();
        }

        /// <summary>
        /// Fires only when a cell changes. If the old and new values are both BindDataFieldItems,
        /// the old item takes the new item's DataField and stays in the cell, so references to it
        /// held elsewhere remain valid. Any other value is stored unchanged.
        /// </summary>
        private void BindSourceFileDataTable_ColumnChanging(object sender, DataColumnChangeEventArgs e)
        {
            int nColIndex = Columns.IndexOf(e.Column);
            BindDataFieldItem sourceColumn = e.Row[nColIndex] as BindDataFieldItem;
            if (sourceColumn != null)
            {
                BindDataFieldItem targetColumn = e.ProposedValue as BindDataFieldItem;
                if (targetColumn != null)
                {
                    sourceColumn.DataField = targetColumn.DataField;
                    e.ProposedValue = sourceColumn;
                }
            }
        }

        public void SetDataFieldItem(int nColIndex, BindDataFieldItem dataFieldItem)
        {
            // nColIndex must be a valid column index. A cell that does not hold a
            // BindDataFieldItem is left alone, and the existing item keeps its identity while only
            // its DataField changes.
            BindDataFieldItem bindDataFieldItem = Rows[0][nColIndex] as BindDataFieldItem;
            if (bindDataFieldItem != null)
            {
                bindDataFieldItem.DataField = dataFieldItem.DataField;
            }
        }

        public BindDataFieldItem GetDataFieldItem(int nColIndex)
        {
            BindDataFieldItem result = null;
            // Returns null for a negative or too-large index. MoveAllColumnsToLeft and
            // MoveAllColumnsToRight rely on this when they probe one column past either edge.
            if (nColIndex >= 0 && Rows[0].ItemArray.Length > nColIndex)
            {
                result = (Rows[0][nColIndex] as BindDataFieldItem);
            }
            return result;
        }

        /// <summary>
        /// Returns the first column whose assigned field has the same DorrinexID; with bSkipIdFields
        /// only transfer fields count. Cast fails if row 0 holds anything but mapping items.
        /// </summary>
        public int GetDataFieldColIndex(BindDataFieldItem dataFieldItem, bool bSkipIdFields)
        {
            DataRow dataRow = Rows[0];
            if (dataRow != null)
            {
                int num = -1;
                object[] itemArray = dataRow.ItemArray;
                for (int i = 0; i < itemArray.Length; i++)
                {
                    BindDataFieldItem bindDataFieldItem = (BindDataFieldItem)itemArray[i];
                    num++;
                    if (bindDataFieldItem.IsAssigned && (!bSkipIdFields || bindDataFieldItem.DataField.IsTransferField) && bindDataFieldItem.DorrinexID.Equals(dataFieldItem.DorrinexID))
                    {
                        return num;
                    }
                }
            }

            return -1;
        }

        public void DeleteDataField(int colIndex)
        {
            // An index out of range, or a cell that is not a BindDataFieldItem, is ignored.
            // Clearing sets the DataField to null and keeps the item object.
            if (Rows.Count > 0)
            {
                DataRow dataRow = Rows[0];
                if (colIndex >= 0 && colIndex < dataRow.ItemArray.Length)
                {
                    if (dataRow[colIndex] is BindDataFieldItem bindDataFieldItem)
                    {
                        bindDataFieldItem.DataField = null;
                    }
                }
            }
        }

        public void DeleteDataField(string dorrinexID)
        {
            if (Rows.Count > 0)
            {
                // The foreach casts every row-0 cell to BindDataFieldItem. Only the first item
                // with a matching ID is cleared; if none matches, nothing changes.
                foreach (BindDataFieldItem bindDataFieldItem in Rows[0].ItemArray)
                {
                    if (bindDataFieldItem.DorrinexID.Equals(dorrinexID))
                    {
                        bindDataFieldItem.DataField = null;
                        return;
                    }
                }
            }

            return;
        }

        public void LoadMoreRows(int nRowCount)
        {
            // When the source returns null, the table and _biggestRowCountLoaded stay as they
            // were, so a later call with the same count tries again.
            if (nRowCount > _biggestRowCountLoaded)
            {
                List<Common.Business.Anl.ImportTool.Configuration.DataRow> dataRows = _sourceItem.GetDataRows(0, nRowCount, true);
                if (dataRows != null)
                {
                    // The two header rows are saved, all rows are cleared and the headers
                    // re-added, so the data rows are replaced rather than appended. The re-added
                    // rows hold the same BindDataFieldItem objects, so mappings survive.
                    object[] itemArray = Rows[0].ItemArray;
                    object[] itemArray2 = Rows[1].ItemArray;
                    Rows.Clear();
                    Rows.Add(itemArray);
                    Rows.Add(itemArray2);
                    foreach (Common.Business.Anl.ImportTool.Configuration.DataRow dataRow in dataRows)
                    {
                        Rows.Add(dataRow.Values.ToArray());
                    }
                    _biggestRowCountLoaded = nRowCount;
                }
            }

            return;
        }

        /// <summary>
        /// Moves each mapped field one column to the left, walking from startIndex rightward so a
        /// column freed by one move can receive the next. Example: fields in columns 2 and 3 with
        /// column 1 empty and startIndex 2 end up in columns 1 and 2. It throws with a German
        /// message when the target column already has a field or the field is in column 0. Moves
        /// made before the throw are kept.
        /// </summary>
        public void MoveAllColumnsToLeft(int startIndex)
        {
            for (int num = startIndex; num < Columns.Count; num++)
            {
                BindDataFieldItem dataFieldItem = GetDataFieldItem(num);
                BindDataFieldItem dataFieldItem2 = GetDataFieldItem(num - 1);
                if (dataFieldItem != null && dataFieldItem.DataField != null)
                {
                    if ((dataFieldItem2 != null && dataFieldItem2.DataField != null) || num <= 0)
                    {
                        throw new Exception(string.Format("Das Feld in Spalte {0} kann nicht weiter nach links verschoben werden. Vorgang abgebrochen.", num));
                    }
                    // The target gets a new DataField copied from the source, and then the source
                    // item is cleared.
                    dataFieldItem2.DataField = new DataField();
                    dataFieldItem2.DataField.CopyFrom(dataFieldItem.DataField);
                    dataFieldItem.DataField = null;
                }
            }
        }

        /// <summary>
        /// The mirror of MoveAllColumnsToLeft. It walks from the last column back to startIndex, so
        /// the rightmost field moves first and frees room for the one before it. It throws when the
        /// target column is occupied or the field is already in the last column.
        /// </summary>
        public void MoveAllColumnsToRight(int startIndex)
        {
            for (int num = Columns.Count - 1; num >= startIndex; num--)
            {
                BindDataFieldItem dataFieldItem = GetDataFieldItem(num);
                BindDataFieldItem dataFieldItem2 = GetDataFieldItem(num + 1);
                if (dataFieldItem != null && dataFieldItem.DataField != null)
                {
                    if ((dataFieldItem2 != null && dataFieldItem2.DataField != null) || num >= Columns.Count - 1)
                    {
                        throw new Exception(string.Format("Das Feld in Spalte {0} kann nicht weiter nach rechts verschoben werden. Vorgang abgebrochen.", num));
                    }
                    dataFieldItem2.DataField = new DataField();
                    dataFieldItem2.DataField.CopyFrom(dataFieldItem.DataField);
                    dataFieldItem.DataField = null;
                }
            }
        }
    }
}
