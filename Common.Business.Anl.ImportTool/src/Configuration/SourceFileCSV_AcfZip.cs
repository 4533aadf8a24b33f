/*
 * Reads one CSV entry of a zip archive as an import source file. The entry is found by its name,
 * extracted into memory and parsed by a SourceFileCsvReader with ';' as separator, and the columns
 * and rows are then served from that reader. The name comes either from the entry or from the
 * Filename element of the configuration. With the archive-only constructor, the entry is read only
 * after LoadConfiguration has set the name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using Ionic.Zip;

namespace Common.Business.Anl.ImportTool.Configuration
{
    class SourceFileCsv_AcfZip : SourceFile
    {
        /// <summary>
        /// The name must be set before SetFileAccess, because the lookup compares each entry's
        /// FileName with it. This constructor does not keep the archive in the field, so a later
        /// LoadConfiguration sets the name without reading an entry again.
        /// </summary>
        public SourceFileCsv_AcfZip(ZipFile zipFile, ZipEntry entry)
        {
            this.name = entry.FileName;
            this.SetFileAccess(zipFile);
        }

        public SourceFileCsv_AcfZip(ZipFile zipFile)
        {
            this.zipFile = zipFile;
        }

        private string name;

        private ZipFile zipFile;

        private ZipEntry zipEntry;

        #region member
        public override string Title
        {
            get { return name; }
        }

        public override string NameID
        {
            get { return name; }
        }

        public override ColumnList DataColumns
        {
            get
            {
                if (_dataColumns == null)
                {
                    _dataColumns = sourceFileCsvReader.ReadDataColumns();
                }

                return _dataColumns;
            }
        }

        /// <summary>
        /// Rows are rebuilt when none are cached or when bRefresh is true, since the single |
        /// evaluates both sides. Otherwise the cached list comes back whatever start and count are
        /// given. Passing DataColumns instead of the field makes sure the columns are read first.
        /// </summary>
        public override List<DataRow> GetDataRows(int nStartRowIndex, int nCount, bool bRefresh)
        {
            if (_dataRows == null | bRefresh)
            {
                this._dataRows = new List<DataRow>();
                this._dataRows.AddRange(sourceFileCsvReader.GetDataRows(nStartRowIndex, nCount, bRefresh, DataColumns));
            }
            return _dataRows;
        }

        protected override List<DataRow> GetRelevantDataRecursive(FilterItemList filterItems, SourceFiles allUsedSourceFiles, IProgress progress, out bool zeileIrrelevant)
        {
            List<DataRow> rows = sourceFileCsvReader.GetRelevantData(filterItems, allUsedSourceFiles, progress, DataColumns);

            // zeileIrrelevant starts false, so the connections with other source files are always
            // resolved; that call may still set it through ref.
            zeileIrrelevant = false;

            if (!zeileIrrelevant)
            {
                // Processing of dependencies with another source files ...
                ResolveSourceFileConnectionsRecursive(ref rows, allUsedSourceFiles, filterItems, progress, ref zeileIrrelevant);
            }

            return rows;
        }

        public override List<DataRow> GetData(ColumnList colList)
        {
            return sourceFileCsvReader.GetData(colList);
        }

        public override List<DataRow> GetData(ColumnList colList, FilterItemList filterItems)
        {
            return sourceFileCsvReader.GetData(colList, filterItems);
        }

        public override bool CanAccess()
        {
            return true;
        }
        #endregion

        SourceFileCsvReader sourceFileCsvReader = new SourceFileCsvReader();

        public void SetFileAccess(ZipFile zipFile)
        {
            // string.Equals compares ordinally and case-sensitively, so the stored name must match
            // the entry's path inside the archive exactly.
            ZipEntry entry = zipFile.Entries.FirstOrDefault(delegate (ZipEntry candidate)
            {
                return candidate.FileName.Equals(this.name);
            }
            );
            if (entry!=null)
            {
                // The stream is disposed as soon as SetFileAccess returns, so the reader has no
                // access to it afterwards.
                using (MemoryStream zipedEntry = new MemoryStream())
                {
                    entry.Extract(zipedEntry);
                    sourceFileCsvReader.SetFileAccess(zipedEntry, ';');
                }
            }
            else
            {
                // A missing entry only records this message; the reader is left without parsed
                // data.
                this.ReadingErrorMessage = "Die Datei " + this.name + " konnte im Zip-File " + zipFile.Name + " nicht gefunden werden";
            }

        }
        #region Configuration-Handling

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
                this.name = file.InnerText;
                // Only the archive-only constructor supplies the archive, so only then is the
                // entry read here.
                if (zipFile != null)
                {
                    this.SetFileAccess(zipFile);
                }
            }
            else
            {
                // "Error" becomes the name when the element is missing, and SaveConfiguration then
                // writes it back as the Filename.
                this.name = "Error";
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
            XmlElement filenameElement = document.CreateElement(XML_ELEMENT_FILENAME);
            filenameElement.InnerText = this.name;
            rootElement.AppendChild(filenameElement);

            return base.SaveConfiguration(document, rootElement);
        }
        private const string XML_ELEMENT_FILENAME = "Filename";
        #endregion
    }
}
