/*
 * Wraps a CsvReader that parses a whole CSV file or stream once and turns its parsed lines into
 * DataRow lists for the import source files. SetFileAccess must run first. ReadDataColumns derives
 * one indexed column per field of the first line, and the GetData and GetDataRows methods map each
 * line's fields to columns by their Index. The filtered GetData binds filters that carry only a
 * DorrinexID to a requested column, then keeps the lines where every bound filter equals the row's
 * value; GetRelevantData calls it with the assigned columns only.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Dorrinex.Diagnostics;

namespace Common.Business.Anl.ImportTool.Configuration
{
    /// <summary>
    /// Klasse für CSV-Files
    /// </summary>
    class SourceFileCsvReader
    {
        #region Constructors
        /// <summary>
        /// new CTOR
        /// </summary>
        public SourceFileCsvReader()
        {
        }

        #endregion
        /// <summary>
        /// CsvReader for data access
        /// </summary>
        private CsvReader csvReader = new CsvReader();

        public void SetFileAccess(String filePath, char separator)
        {
            // Parses the whole file at once with '"' as quote character; the separator is a single
            // character chosen by the caller.
            csvReader.ReadCsv(filePath, separator, '"');
        }

        public void SetFileAccess(System.IO.Stream fileStream, char separator)
        {
            // Same parsing for a stream, such as an entry extracted from a zip archive into
            // memory.
            csvReader.ReadCsv(fileStream, separator, '"');
        }
        #region SourceFile member

        public ColumnList ReadDataColumns()
        {
            ColumnList dataColumns = new ColumnList();

            // The column count comes from the first parsed line only. For example, a first line
            // with three fields gives three columns with indexes 0, 1 and 2 and empty names. A
            // file with no lines gives an empty list.
            if (csvReader.LineInfoList.Count > 0)
            {
                CsvLineInfo lineInfo = csvReader.LineInfoList[0];

                int iCounter = 0;
                foreach (CsvFieldInfo fiCounter in lineInfo)
                {
                    IndexedDataColumn column = new IndexedDataColumn(iCounter, "");
                    dataColumns.Add(column);
                    ++iCounter;
                }
            }

            return dataColumns;
        }

        /// <summary>
        /// Gets all Data
        /// </summary>
        /// <returns></returns>
        public List<DataRow> GetData(ColumnList colList)
        {
            List<DataRow> resultList = new List<DataRow>();

            if (csvReader != null)
            {
                // One row per parsed line, in parser order, with no filtering.
                foreach (CsvLineInfo csvLineInfo in csvReader.LineInfoList)
                {
                    DataRow toBeAddedRow = new DataRow(colList);

                    foreach (IndexedDataColumn newDataColumn in colList)
                    {
                        int colIndex = newDataColumn.Index;
                        // An index the line does not reach gives null. For example, a column with
                        // index 3 on a line of two fields gets null.
                        if (colIndex >= 0 && colIndex < csvLineInfo.Count)
                        {
                            toBeAddedRow[newDataColumn] = csvLineInfo[colIndex].FieldValue;
                        }
                        else
                        {
                            toBeAddedRow[newDataColumn] = null;
                        }
                    }

                    resultList.Add(toBeAddedRow);
                }
            }

            return resultList;
        }

        /// <summary>
        /// Gets the Data
        /// </summary>
        /// <returns></returns>
        public List<DataRow> GetData(ColumnList colList, FilterItemList filterItems)
        {
            FilterItemList alternativeFilterItems = new FilterItemList();
            int iIntermediateFilters = 0;

            foreach (FilterItem filter in filterItems)
            {
                if (filter.Column == null)
                {
                    // Filters without a column are matched by DorrinexID against the requested
                    // columns. Connection columns are never matched.
                    DataColumn col = colList.Where(i => (i.DorrinexID != "GEN_CONNECTION") && (i.DorrinexID == filter.DorrinexID)).FirstOrDefault() as DataColumn;

                    if (col != null)
                    {
                        // A UInt64 filter is kept only if its text parses. On failure, and for any
                        // type other than UInt64 or string, an error is traced and the filter is
                        // dropped, so it no longer restricts the rows.
                        if (filter.ValueType == typeof(UInt64))
                        {
                            UInt64 uiFilterValue = 0;
                            if (UInt64.TryParse(filter.FilterValue, out uiFilterValue))
                            {
                                // The new filter is tied to the found column and holds the parsed
                                // number instead of the text.
                                alternativeFilterItems.Add(new FilterItem(col, filter.DorrinexID, uiFilterValue));
                                ++iIntermediateFilters;
                            }
                            else
                            {
                                TraceHelper.AddError("Wert eines Filterkriteriums konnte nicht konvertiert werden.");
                            }
                        }
                        else if (filter.ValueType == typeof(string))
                        {
                            alternativeFilterItems.Add(new FilterItem(col, filter.DorrinexID, filter.FilterValue));
                            ++iIntermediateFilters;
                        }
                        else
                        {
                            TraceHelper.AddError("Filtertyp nicht implementiert.");
                        }
                    }
                    else
                    {
                        // A DorrinexID with no matching column keeps the filter as it is. Since it
                        // still has no column, the row loop below never applies it.
                        alternativeFilterItems.Add(filter);
                    }
                }
                else
                {
                    alternativeFilterItems.Add(filter);
                }
            }

            // The filter columns are added to the requested ones so that each row holds the values
            // the filters compare against.
            ColumnList getDataColumns = new ColumnList();
            getDataColumns.AddRange(colList);
            foreach (FilterItem iFlItem in alternativeFilterItems)
            {
                if (iFlItem.Column != null)
                {
                    getDataColumns.Add(iFlItem.Column);
                }
            }

            List<DataRow> resultList = new List<DataRow>();
            if (csvReader != null)
            {
                foreach (CsvLineInfo csvLineInfo in csvReader.LineInfoList)
                {
                    DataRow toBeAddedRow = new DataRow(getDataColumns);
                    foreach (IndexedDataColumn newDataColumn in getDataColumns)
                    {
                        int colIndex = newDataColumn.Index;
                        // Unlike the unfiltered overload, a field the line lacks stays unset, and
                        // a filter on that column is skipped for this row.
                        if (colIndex >= 0 && colIndex < csvLineInfo.Count)
                        {
                            toBeAddedRow[newDataColumn] = csvLineInfo[colIndex].FieldValue;
                        }
                    }

                    bool isFilteredOut = false;
                    // Filters are combined with AND: a single mismatch drops the line.
                    foreach (FilterItem iFilter in alternativeFilterItems)
                    {
                        if ((iFilter.Column != null) && (toBeAddedRow.TryGetValue(iFilter.Column, out object rowValue)))
                        {
                            // Filter does not match?
                            if (!iFilter.FilterValue.Equals(rowValue))
                            {
                                isFilteredOut = true;
                            }
                        }
                    }

                    if (!isFilteredOut)
                    {
                        resultList.Add(toBeAddedRow);
                    }
                }
            }

            return resultList;
        }

        /// <summary>
        /// Gets the DataRows
        /// </summary>
        /// <param name="nStartRowIndex">The nStartRowIndex.</param>
        /// <param name="nCount">The nCount.</param>
        /// <param name="bRefresh">if set to <c>true</c> [b refresh].</param>
        /// <returns></returns>

        public List<DataRow> GetDataRows(int nStartRowIndex, int nCount, bool bRefresh, ColumnList columnList)
        {
            List<DataRow> dataRows = new List<DataRow>();

            int lineIndex = nStartRowIndex;
            for (int i = 0; i < nCount; i++)
            {
                if (lineIndex < 0 || lineIndex >= csvReader.LineInfoList.Count)
                {
                    break;
                }

                CsvLineInfo lineInfo = csvReader.LineInfoList[lineIndex];

                DataRow newRow = new DataRow(columnList);
                foreach (IndexedDataColumn dataColumn in columnList)
                {
                    if (dataColumn.Index >= 0 && dataColumn.Index < lineInfo.Count)
                    {
                        newRow[dataColumn] = lineInfo[dataColumn.Index].FieldValue;
                    }
                    else
                    {
                        // A warning is traced for each missing field of each line, and that column
                        // stays unset in the row.
                        TraceHelper.AddWarning("In der Datei fehlt eine für die Konfiguration wichtige Spalte");
                    }
                }

                // The row is added even when some of its fields were missing.
                dataRows.Add(newRow);

                ++lineIndex;
            }

            return dataRows;
        }

        /// <summary>
        /// Gets the relevant DataRows by means of a possibly multi-column equijoin and the Filters provided
        /// </summary>
        /// <param name="filterItems"></param>
        /// <param name="allUsedSourceFiles"></param>
        /// <param name="progress"></param>
        /// <param name="columnList"></param>
        /// <returns></returns>
        public List<DataRow> GetRelevantData(FilterItemList filterItems, SourceFiles allUsedSourceFiles, IProgress progress, ColumnList columnList)
        {
            // The result carries only the columns that GetOnlyAssignedColumns keeps from the given
            // list, so filters bind only to those columns.
            ColumnList onlyAssignedColumns = columnList.GetOnlyAssignedColumns();

            FilterItemList alternativeFilterItems = new FilterItemList();
            int iIntermediateFilters = 0;

            foreach (FilterItem filter in filterItems)
            {
                if (filter.Column == null)
                {
                    DataColumn col = onlyAssignedColumns.Where(i => (i.DorrinexID != "GEN_CONNECTION") && (i.DorrinexID == filter.DorrinexID)).FirstOrDefault() as DataColumn;

                    if (col != null)
                    {
                        if (filter.ValueType == typeof(UInt64))
                        {
                            UInt64 uiFilterValue = 0;
                            if (UInt64.TryParse(filter.FilterValue, out uiFilterValue))
                            {
                                alternativeFilterItems.Add(new FilterItem(col, filter.DorrinexID, uiFilterValue));
                                ++iIntermediateFilters;
                            }
                            else
                            {
                                TraceHelper.AddError("Wert eines Filterkriteriums konnte nicht konvertiert werden.");
                            }
                        }
                        else if (filter.ValueType == typeof(String))
                        {
                            alternativeFilterItems.Add(new FilterItem(col, filter.DorrinexID, filter.FilterValue));
                            ++iIntermediateFilters;
                        }
                        else
                        {
                            TraceHelper.AddError("Filtertyp nicht implementiert.");
                        }
                    }
                    else
                    {
                        alternativeFilterItems.Add(filter);
                    }
                }
                else
                {
                    alternativeFilterItems.Add(filter);
                }
            }

            // The original filter list is passed on; GetData binds filters without a column to the
            // requested columns itself.
            return GetData(onlyAssignedColumns, filterItems);

        }


        #endregion
    }
}
