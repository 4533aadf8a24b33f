using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;

namespace Common.Business.Anl.ImportTool.Configuration
{
   /// <summary>
   /// Underlying SourceFile => Row with ColumnDefines
   /// </summary>
    public class SourceFileColumnDefined : SourceFile
    {
        #region Constructors
        /// <summary>
        /// new CTOR
        /// </summary>
        /// <param name="filePath"></param>
        public SourceFileColumnDefined(string filePath)
        {
            // The file name is the text after the last backslash or slash. A path without either
            // is used whole as the name.
            this.FilePath = filePath;
            string[] filename = _filePath.Split('\\', '/');

            if (filename.Length > 0)
            {
                this._name = filename[filename.Length - 1];
            }
        }
        /// <summary>
        /// CTOR  with File-Node
        /// </summary>
        /// <param name="baseDirectory"></param>
        /// <param name="fileNode"></param>
        public SourceFileColumnDefined(string baseDirectory, XmlNode fileNode)
        {
            // The path is the base directory plus a backslash plus the Filename element. Without
            // that element, the path is the bare directory.
            String _dirPath = baseDirectory;
            XmlNode filename = fileNode[XML_ELEMENT_FILENAME];

            if (filename != null)
            {
                _dirPath += "\\";
                _dirPath += filename.InnerText;
            }
            FilePath = _dirPath;
        }
        #endregion

        /// <summary>
        /// Setzt den Pfad neu -> ermittelt damit quasi neu Filename
        /// </summary>
        /// <param name="sourcePath"></param>
        public bool SetNewSourcePath(string sourcePath)
        {
            // The stored file name is kept and only the directory changes. Clearing the reader
            // makes the next access re-read the file from the new location.
            FilePath = sourcePath + "\\" + this._name;
            this._csvReader = null;
            return File.Exists(this._filePath);
        }

        #region Fields
        /// <summary>
        /// CsvReader for data access
        /// </summary>
        private CsvReader _csvReader;

        /// <summary>
        /// Gets a reference to the underlying CsvReader
        /// </summary>
        private CsvReader CsvReader
        {
            get
            {
                // The reader is built lazily on first access. If reading throws, the field stays
                // null and ReadingErrorMessage holds the exception text, so every later access
                // tries again.
                if (this._csvReader == null)
                {
                    this.ReadingErrorMessage = String.Empty;
                    if (File.Exists(_filePath))
                    {
                        try
                        {
                            this._csvReader = new CsvReader();
                            // This reader always uses ';' as separator and '"' as quote, whatever
                            // the file contains.
                            this._csvReader.ReadCsv(_filePath, ';', '"');
                        }
                        catch (Exception e)
                        {
                            ReadingErrorMessage = e.Message;
                        }
                    }
                    else
                    {
                        ReadingErrorMessage = "Die Datei konnte nicht gefunden werden.";
                    }
                }

                return this._csvReader;
            }

        }

        /// <summary>
        /// Liste der Spaltendefinition
        /// </summary>
        protected List<int> _ColumnDefines;
        private string _filePath;
        private string _name;

        /// <summary>
        /// Gets or sets the ColumnDefines.
        /// </summary>
        /// <value>The column defines.</value>
        public List<int> ColumnDefines
        {
            get { return _ColumnDefines; }
            set { _ColumnDefines = value; }
        }


        /// <summary>
        /// Ganzer Pfad inkl. Dateiname
        /// </summary>
        public string FilePath
        {
            get { return _filePath; }
            set
            {
                // Setting the path also refreshes ReadingErrorMessage, so the message always
                // reflects whether the last assigned path exists.
                _filePath = value;
                if (!System.IO.File.Exists(_filePath))
                {
                    ReadingErrorMessage = "Die Datei konnte nicht gefunden werden.";
                }
                else
                { 
                    ReadingErrorMessage = string.Empty;
                }
            }
        }
        #endregion

        #region SourceFile member
        /// <summary>
        /// Empty CTOR for Reflection
        /// </summary>
        public SourceFileColumnDefined() : base() { }

        /// <summary>
        /// Check if the File could be accessed
        /// </summary>
        /// <returns></returns>
        public override bool CanAccess()
        {
            return System.IO.File.Exists(this.FilePath);
        }

        /// <summary>
        /// Gets the Metadata (the DataColumns) available in the CsvDefinition
        /// </summary>
        /// <value></value>
        public override ColumnList DataColumns
        {
            get
            {
                // Columns are built once and cached. Changing ColumnDefines afterwards has no
                // effect until _dataColumns is reset.
                if (this._dataColumns == null)
                {
                    this._dataColumns = base.DataColumns;

                    // Without split positions the whole line forms a single column 0.
                    if (ColumnDefines == null || ColumnDefines.Count == 0)
                    {
                        this._dataColumns.Add(new IndexedDataColumn(0, _name));
                    }
                    else
                    {
                        // N split positions give N+1 columns, hence the inclusive bound. For
                        // example, positions [5, 12] give columns 0, 1 and 2.
                        for (int iCounter = 0; iCounter <= ColumnDefines.Count; iCounter++)
                        {
                            this._dataColumns.Add(new IndexedDataColumn(iCounter, _name));
                        }
                    }
                }

                return this._dataColumns;
            }
        }

        /// <summary>
        /// Gets all Data
        /// </summary>
        /// <returns></returns>
        public override List<DataRow> GetData(ColumnList colList)
        {
            FilterItemList filterItems = new FilterItemList();
            return GetData(colList, filterItems);
        }

        /// <summary>
        /// Gets the Data
        /// </summary>
        /// <returns></returns>
        public override List<DataRow> GetData(ColumnList colList, FilterItemList filterItems)
        {
            FilterItemList alternativeFilterItems = new FilterItemList();
            int iIntermediateFilters = 0;

            foreach (FilterItem filter in filterItems)
            {
                if (filter.Column == null)
                {
                    // Filters without a column are matched to a column of the request by
                    // DorrinexID. Connection columns are excluded from this match.
                    DataColumn col = colList.Where(i => (i.DorrinexID != "GEN_CONNECTION") && (i.DorrinexID == filter.DorrinexID)).FirstOrDefault() as DataColumn;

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

            // The result columns are the requested ones plus each column a filter refers to, so
            // filter values can be compared per row.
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
            if (this.CsvReader != null)
            {
                // Every line of the file is re-read on each call because refresh is forced. A file
                // whose line lengths differ gives no rows (GetDataRows returns null for it).
                foreach (DataRow sourceRow in GetDataRows(0, int.MaxValue, true) ?? new List<DataRow>())
                {
                    DataRow toBeAddedRow = new DataRow(getDataColumns);

                    foreach (IndexedDataColumn newDataColumn in getDataColumns)
                    {
                        // Rows are copied column by column from the parsed source row into a row
                        // shaped by the requested columns.
                        toBeAddedRow[newDataColumn] = sourceRow[newDataColumn];
                    }

                    bool isFilteredOut = false;
                    // Only filters with a column, including those bound above, are applied here. A
                    // row is dropped as soon as one of these filters differs from the row value.
                    foreach (FilterItem iFilter in alternativeFilterItems)
                    {
                        // A filter whose column is absent from the row does not exclude the row.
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
        public override List<DataRow> GetDataRows(int nStartRowIndex, int nCount, bool bRefresh)
        {
            // The non-short-circuit '|' evaluates both operands. Either an empty cache or a
            // refresh request rebuilds the rows.
            if (this._dataRows == null | bRefresh)
            {
                this._dataRows = new List<DataRow>();

                // Encoding.Default is the system ANSI code page, so the file is decoded with the
                // machine's local code page.
                StreamReader sr = new StreamReader(FilePath, System.Text.Encoding.Default);

                int expectedLogLineLength = -1;
                bool csvFormatMismatchDetected = false;
                int iCsvLinesRead = 0;
                // nStartRowIndex is not used. Reading always begins at the first line and stops
                // after nCount lines or at the first length mismatch.
                for (int i = 0; i < nCount && !csvFormatMismatchDetected; i++, iCsvLinesRead++)
                {
                    String buffer = sr.ReadLine();
                    if (buffer == null)
                    {
                        break;
                    }
                    else
                    {
                        // The first line read fixes the expected length for fixed-width data. Any
                        // later line with a different length stops reading; a last line of another
                        // length is left out.
                        if (expectedLogLineLength < 0)
                        {
                            expectedLogLineLength = buffer.Length;
                        }
                        else if (buffer.Length != expectedLogLineLength)
                        {
                            if (sr.EndOfStream)
                            {
                                break; // allow last incomplete line
                            }
                            // Detection of log lines in which spaces were eaten away e.g. because owner invoked..\bin\Debug\exe-File
                            csvFormatMismatchDetected = true;
                            continue;
                        }
                    }


                    // Each row uses the cached DataColumns, so column count follows ColumnDefines
                    // at the time the columns were first built.
                    DataRow newRow = new DataRow(DataColumns);

                    if (ColumnDefines == null || ColumnDefines.Count == 0)
                    {
                        newRow[new IndexedDataColumn(0, _name)] = buffer;
                    }
                    else
                    {
                        // Each column spans from the previous split position up to its own
                        // position. With positions [5, 12] and a 20-character line, column 0 is
                        // [0,5), column 1 is [5,12), and the last column starts at 12.
                        int iStart = 0;
                        foreach (IndexedDataColumn dataColumn in DataColumns)
                        {
                            // The last column has no split position of its own and takes the
                            // remainder of the line.
                            if (DataColumns.LastOrDefault() == dataColumn)
                            {  // letzte Spalte berücksichtigt auch die restliche Zeichenanzahl
                                int iCount = buffer.Length - iStart;
                                newRow[dataColumn] = buffer.Substring(iStart, iCount);
                            }
                            else
                            {
                                // Split positions must be ascending and within the line length,
                                // otherwise Substring throws.
                                int iCount = ColumnDefines[dataColumn.Index] - iStart;
                                newRow[dataColumn] = buffer.Substring(iStart, iCount);
                                iStart = ColumnDefines[dataColumn.Index];
                            }

                        }
                    }

                    this._dataRows.Add(newRow);
                }

                // On a length mismatch the caller gets null. The rows read so far stay cached in
                // _dataRows.
                if (csvFormatMismatchDetected)
                {
                    return null;
                }
            }
            return _dataRows;
        }

        /// <summary>
        /// Gets the relevant DataRows by means of a possibly multi-column equijoin and the Filters provided
        /// </summary>
        /// <param name="filterItems"></param>
        /// <param name="allUsedSourceFiles"></param>
        /// <param name="progress"></param>
        /// <param name="zeileIrrelevant"></param>
        /// <returns></returns>
        protected override List<DataRow> GetRelevantDataRecursive(FilterItemList filterItems, SourceFiles allUsedSourceFiles, IProgress progress, out bool zeileIrrelevant)
        {
            // Only columns assigned in the configuration take part in the query.
            ColumnList onlyAssignedColumns = DataColumns.GetOnlyAssignedColumns();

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

            // The rows are fetched with the original filter list; GetData binds filters without a
            // column to the requested columns itself.
            List<DataRow> dataRows = GetData(onlyAssignedColumns, filterItems);

            zeileIrrelevant = false;

            // The rows are then joined against the dependent source files through
            // ResolveSourceFileConnectionsRecursive.
            if (!zeileIrrelevant)
            {
                // Processing of dependencies with another source files ...
                ResolveSourceFileConnectionsRecursive(ref dataRows, allUsedSourceFiles, filterItems, progress, ref zeileIrrelevant);
            }

            return dataRows;
        }

        #region Configuration-Handling
        private const string XML_ELEMENT_FILENAME = "Filename";
        private const string XML_ELEMENT_COLUMNDEFINITIONS = "ColumnDefinitions";
        private const string XML_ELEMENT_PREFIX_COLUMN = "Column";

        /// <summary>
        /// Loads the Configuration.
        /// </summary>
        /// <param name="configuration">The configuration.</param>
        /// <param name="fileNode">The file node.</param>
        /// <returns></returns>
        public override bool LoadConfiguration(ImportConfigurationBase configuration, XmlNode fileNode)
        {
            // A missing Filename element leaves the name as "Error", and that name is also what
            // NameID and Title return.
            XmlNode file = fileNode[XML_ELEMENT_FILENAME];

            // without Filename false !
            if (file != null)
            {
                this._name = file.InnerText;
            }
            else
            {
                this._name = "Error";
            }

            XmlNode columnDefines = fileNode[XML_ELEMENT_COLUMNDEFINITIONS];
            // Entries that are empty or not integers are skipped. The remaining positions keep
            // their document order.
            if (columnDefines != null)
            {
                foreach (XmlNode column in columnDefines.ChildNodes)
                {
                    // Loaded positions are appended to any existing list. Loading twice without
                    // resetting duplicates them.
                    if (this.ColumnDefines == null)
                    {
                        this.ColumnDefines = new List<int>();
                    }
                    string value = column.InnerText;
                    if (value.Any())
                    {
                        int columnDefine = 0;
                        if (Int32.TryParse(value, out columnDefine))
                        {
                            this.ColumnDefines.Add(columnDefine);
                        }
                    }
                }
            }

            return base.LoadConfiguration(configuration, fileNode);
        }

        /// <summary>
        /// Saves the Configuration.
        /// </summary>
        /// <param name="document">The document.</param>
        /// <param name="rootElement">The rootElement.</param>
        /// <returns></returns>
        public override bool SaveConfiguration(XmlDocument document, XmlElement rootElement)
        {
            // filename
            XmlElement filenameElement = document.CreateElement(SourceFileColumnDefined.XML_ELEMENT_FILENAME);
            filenameElement.InnerText = this._name;
            rootElement.AppendChild(filenameElement);

            // column defines
            if (ColumnDefines != null && ColumnDefines.Count > 0)
            {
                XmlElement columnDefines = document.CreateElement(SourceFileColumnDefined.XML_ELEMENT_COLUMNDEFINITIONS);
                rootElement.AppendChild(columnDefines);

                int iCounter = 0;
                string columnID = SourceFileColumnDefined.XML_ELEMENT_PREFIX_COLUMN + iCounter.ToString();
                XmlElement columnElement = null;

                foreach (int iDefine in ColumnDefines)
                {
                    // Child elements are named Column0, Column1 and so on. Loading ignores these
                    // names and relies only on element order.
                    columnID = SourceFileColumnDefined.XML_ELEMENT_PREFIX_COLUMN + iCounter.ToString();
                    ++iCounter;
                    columnElement = document.CreateElement(columnID);
                    columnElement.InnerText = iDefine.ToString();
                    columnDefines.AppendChild(columnElement);
                }
            }

            return base.SaveConfiguration(document, rootElement);
        }

        #endregion

        /// <summary>
        /// Der eindeutige Identifier, mit dem dieses Element benannt wird.
        /// </summary>
        public override string NameID
        {
            get { return _name; }
        }

        /// <summary>
        /// Der angezeigte Titel, mit dem dieses Element benannt wird.
        /// </summary>
        public override string Title
        {
            get { return _name; }
        }


        /// <summary>
        /// Merges the specified merge from.
        /// </summary>
        /// <param name="mergeFrom">The merge from.</param>
        public override void MergeConfigFrom(SourceFile mergeFrom)
        {
            SourceFileColumnDefined innerMergeFrom = mergeFrom as SourceFileColumnDefined;

            if (innerMergeFrom != null)
            {
                // The list reference is shared, not copied, so later edits to either object's list
                // affect both.
                this.ColumnDefines = innerMergeFrom.ColumnDefines;
            }

            base.MergeConfigFrom(mergeFrom);
        }

        #endregion
    }
}
