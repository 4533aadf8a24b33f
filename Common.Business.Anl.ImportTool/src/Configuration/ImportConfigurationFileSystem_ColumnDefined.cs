/*
 * Holds the settings for importing files from a directory whose columns are defined by type and
 * length, so only a source path is kept, in a CSVConfiguration element next to the base settings.
 * The file list is built lazily from that path, and changing the path passes it to each
 * column-defined entry in the list. BeginReading and EndReading have nothing to open or close and
 * just return true.
 */
using Dorrinex.BusinessModel.Anl.AnlConnect;
using System.Xml;
using System;

namespace Common.Business.Anl.ImportTool.Configuration
{
    /// <summary>
    /// defines import files for filesystem csv files with fixed number of columns, defined by type and length
    /// </summary>
    public class ImportConfigurationFileSystem_ColumnDefined : ImportConfigurationBase
    {
        /// <summary>
        /// Starts empty, so a first assignment of "" counts as no change and builds no list.
        /// </summary>
        private string _sourcePath = "";

        /// <summary>
        /// "CSVConfiguration" :
        /// - "SourcePath"
        /// </summary>
        private const string XML_ELEMENT_CSVCONFIGURATION = "CSVConfiguration";
        /// <summary>
        /// "SourcePath" :
        /// - "SourcePath"
        /// </summary>
        private const string XML_ELEMENT_SOURCEPATH = "SourcePath";

        /// <summary>
        /// Quelle der CSV-Dateien
        /// </summary>
        public string SourcePath 
        { 
            get => _sourcePath;
            set 
            {
                // Null and unchanged paths are ignored, so setting the same path twice leaves the
                // entries as they are.
                if (value != null && !value.Equals(_sourcePath))
                {
                    _sourcePath = value;
                    // The first read of SourceFileList builds the list with the path just stored;
                    // entries of other types are skipped.
                    foreach (SourceFile sf in SourceFileList)
                    {
                        SourceFileColumnDefined? sfc = sf as SourceFileColumnDefined;
                        if (sfc != null)
                        {
                            sfc.SetNewSourcePath(_sourcePath);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Ctor
        /// </summary>
        public ImportConfigurationFileSystem_ColumnDefined(XmlDocument defaultDataFields) : base(SourceType.FileSystemColDefined, defaultDataFields)
        {
        }

        public override bool BeginReading()
        {
            return true;
        }

        public override bool EndReading()
        {
            return true;
        }

        public override SourceFiles SourceFileList
        {
            get
            {
                if (_sourceItems == null)
                {
                    // Built once from the path as it is at that moment, and an empty separator is
                    // passed.
                    _sourceItems = new SourceFiles(SourcePath, SourceType.FileSystemColDefined, "");
                }
                return _sourceItems;
            }
        }

        /// <summary>
        /// Only SourcePath is read. A missing CSVConfiguration or SourcePath element keeps the
        /// current path, and the base part is loaded in every case.
        /// </summary>
        public override bool LoadConfiguration(XmlDocument document)
        {
            XmlNode? root = document[XML_ROOT];
            if (root != null)
            {
                XmlNode? configuration = root[XML_ELEMENT_CSVCONFIGURATION];
                if (configuration != null)
                {
                    XmlNode? pathNode = configuration[XML_ELEMENT_SOURCEPATH];
                    if (pathNode != null)
                    {
                        SourcePath = pathNode.InnerText;
                    }
                }
            }
            return base.LoadConfiguration(document);
        }

        /// <summary>
        /// Writes the element name and path that LoadConfiguration reads, then lets the base append
        /// its own settings.
        /// </summary>
        protected override bool SaveConfiguration(XmlDocument document, XmlElement rootElement)
        {
            //CSV Configuration
            XmlElement configurationElement = document.CreateElement(XML_ELEMENT_CSVCONFIGURATION);
            rootElement.AppendChild(configurationElement);

            XmlElement valueNode = document.CreateElement(XML_ELEMENT_SOURCEPATH);
            valueNode.InnerText = SourcePath;
            configurationElement.AppendChild(valueNode);

            return base.SaveConfiguration(document, rootElement);
        }

        /// <summary>
        /// Goes through the property, so the entries of an existing list follow the new path.
        /// </summary>
        public override void SetExternalDataPath(string externalDataPath)
        {
            SourcePath = externalDataPath;
        }
    }
}
