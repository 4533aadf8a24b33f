using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace Common.Business.Anl.ImportTool.Configuration
{
    /// <summary>
    /// Klasse für CSV-Files
    /// </summary>
    public class SourceFileCSV : SourceFile
    {
        #region Constructors
        /// <summary>
        /// new CTOR
        /// </summary>
        /// <param name="filePath"></param>
        public SourceFileCSV(string filePath, string csvSeparator)
        {
            // FilePath is assigned first because the name is derived from _filePath, which that
            // setter fills.
            FilePath = filePath;
            _csvSeparator = csvSeparator;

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
        public SourceFileCSV(string baseDirectory, XmlNode fileNode, string csvSeparator)
        {
            String _dirPath = baseDirectory;
            XmlNode filename = fileNode[XML_ELEMENT_FILENAME];

            if (filename != null)
            {
                _dirPath += "\\";
                _dirPath += filename.InnerText;
            }
            FilePath = _dirPath;
            _csvSeparator = csvSeparator;
        }
        #endregion

        /// <summary>
        /// Setzt den Pfad neu -> ermittelt damit quasi neu Filename
        /// </summary>
        /// <param name="sourcePath"></param>
        public bool SetNewSourcePath(string sourcePath)
        {
            // Clearing the reader makes the next CsvReader access re-read the file at the new
            // location.
            FilePath = sourcePath + "\\" + this._name;
            this.sourceFileCsvReader = null;
            return File.Exists(this._filePath);
        }

        /// <summary>
        /// Setzt den Pfad neu -> ermittelt damit quasi neu Filename
        /// </summary>
        /// <param name="sourcePath"></param>
        public void SetNewSourceFileName(string sFileName)
        {
            // This expects FilePath to contain a backslash. Without one LastIndexOf returns -1 and
            // Remove throws.
            string sPath = FilePath;
            int iIndex = sPath.LastIndexOf('\\');
            string sNewPath = sPath.Remove(iIndex);
            sNewPath = sNewPath + "\\" + sFileName;
            this._name = sFileName;
            this.FilePath = sNewPath;
            this.sourceFileCsvReader = null;
        }


        #region Fields
        private string _filePath;

        /// <summary>
        /// Ganzer Pfad inkl. Dateiname
        /// </summary>
        public string FilePath
        {
            get { return _filePath; }
            set
            {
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

        /// <summary>
        /// SourceFileCsvReader for data access
        /// </summary>
        private SourceFileCsvReader CsvReader
        {
            get
            {
                // The reader is re-initialised on every access while it is null, so a failed or
                // skipped init is retried each time.
                if (sourceFileCsvReader == null)
                    InitCsvReader();
                return sourceFileCsvReader;

            }
        }

        private void InitCsvReader()
        {
            ReadingErrorMessage = string.Empty;
            // Only files with the extension ".csv", in any case, get a reader. Any other
            // extension leaves the reader null with no error message.
            if (!string.Equals(Path.GetExtension(_filePath), ".csv", StringComparison.OrdinalIgnoreCase))
            {
                return;
            }
            if (File.Exists(_filePath))
            {
                try
                {
                    // The placeholder "[Tab]" from the configuration is mapped to a real tab
                    // character.
                    _csvSeparator = _csvSeparator == "[Tab]" ? "\t" : _csvSeparator;  // check "[Tab]" is set in Package
                    sourceFileCsvReader = new SourceFileCsvReader();
                    // Only the first character of the separator is used. A null or empty separator
                    // falls back to ';'.
                    sourceFileCsvReader.SetFileAccess(_filePath, _csvSeparator?.Length > 0 ? _csvSeparator[0] : ';');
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
        private string _name;
        private string _csvSeparator = ";";

        /// <summary>
        /// SourceFileCsvReader for data access
        /// </summary>
        private SourceFileCsvReader sourceFileCsvReader = null;
        #endregion

        #region SourceFile member
        /// <summary>
        /// Check if the File could be accessed
        /// </summary>
        /// <returns></returns>
        public override bool CanAccess()
        {
            return System.IO.File.Exists(this.FilePath);
        }

        /// <summary>
        /// Buffers of reader content are dirty: reload
        /// </summary>
        public void SetDirty()
        {
            sourceFileCsvReader = null;
        }

        public override void Reload()
        {
            // The reader is dropped before base.Reload and rebuilt afterwards, so the base class
            // never works with the old buffer.
            sourceFileCsvReader = null;
            base.Reload();
            InitCsvReader();
        }

        /// <summary>
        /// Gets the Metadata (the DataColumns) available in the CsvDefinition
        /// </summary>
        /// <value></value>
        public override ColumnList DataColumns
        {
            get
            {
                if (this._dataColumns == null)
                {
                    this._dataColumns = new ColumnList();

                    // If no reader could be created, the columns stay an empty list rather than
                    // null.
                    if (this.CsvReader != null)
                    {
                        this._dataColumns = this.CsvReader.ReadDataColumns();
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
            return this.CsvReader.GetData(colList);
        }

        /// <summary>
        /// Gets the Data
        /// </summary>
        /// <returns></returns>
        public override List<DataRow> GetData(ColumnList colList, FilterItemList filterItems)
        {
            return this.CsvReader.GetData(colList, filterItems);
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
            // '|' binds tighter than '&&', so this reads: reader exists AND (no cached rows OR
            // refresh). Without a reader the cached rows, possibly null, are returned.
            if (this.CsvReader != null && this._dataRows == null | bRefresh)
            {
                this._dataRows = new List<DataRow>();
                this._dataRows.AddRange(this.CsvReader.GetDataRows(nStartRowIndex, nCount, bRefresh, _dataColumns));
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
            List<DataRow> rows = null;
            // Without a reader the result is an empty list and the row is marked irrelevant, so no
            // connections are resolved.
            if (this.CsvReader != null)
            {
                rows = this.CsvReader?.GetRelevantData(filterItems, allUsedSourceFiles, progress, DataColumns);

                zeileIrrelevant = false;

                if (!zeileIrrelevant)
                {
                    // Processing of dependencies with another source files ...
                    ResolveSourceFileConnectionsRecursive(ref rows, allUsedSourceFiles, filterItems, progress, ref zeileIrrelevant);
                }
            }
            else
            {
                rows = new List<DataRow>();
                zeileIrrelevant = true;
            }


            return rows;
        }

        #region Configuration-Handling
        private const string XML_ELEMENT_FILENAME = "Filename";


        /// <summary>
        /// Loads the Configuration.
        /// </summary>
        /// <param name="configuration">The configuration.</param>
        /// <param name="fileNode">The file node.</param>
        /// <returns></returns>
        public override bool LoadConfiguration(ImportConfigurationBase configuration, XmlNode fileNode)
        {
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
            XmlElement filenameElement = document.CreateElement(SourceFileCSV.XML_ELEMENT_FILENAME);
            filenameElement.InnerText = this._name;
            rootElement.AppendChild(filenameElement);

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

        #endregion

    }
}
