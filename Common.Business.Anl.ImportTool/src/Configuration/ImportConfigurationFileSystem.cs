/*
 * Holds the settings for importing CSV files from a directory: a source path and a column
 * separator, read from and written to a CSVConfiguration element next to the base settings. The
 * list of source files is built lazily from the path and the separator, and setting a new path
 * passes it to every CSV entry in that list. LoadConfiguration reads the separator before the
 * path, so the list that the path assignment first builds gets the loaded separator rather than
 * the default.
 */
using System;
using System.Xml;

namespace Common.Business.Anl.ImportTool.Configuration
{
    /// <summary>
    /// category CSVFileSystem, defines import files in csv-format
    /// </summary>
    public class ImportConfigurationFileSystem : ImportConfigurationBase
    {
        /// <summary>
        /// Starts empty, so assigning "" before any other path counts as no change and does not
        /// build the file list.
        /// </summary>
        private string _sourcePath = "";

        /// <summary>
        /// "CSVConfiguration" :
        /// - "CsvSeparator"
        /// - "SourcePath"
        /// </summary>
        private const string XML_ELEMENT_CSVCONFIGURATION = "CSVConfiguration";
        /// <summary>
        /// "SourcePath" :
        /// - "SourcePath"
        /// </summary>
        private const string XML_ELEMENT_SOURCEPATH = "SourcePath";
        /// <summary>
        /// "CSVConfiguration" :
        /// - "CsvSeparator"
        /// </summary>
        private const string XML_ELEMENT_CSV_SEPARATOR = "CsvSeparator";

        /// <summary>
        /// Quelle der CSV-Dateien
        /// </summary>
        public string SourcePath 
        { 
            get
            {
                return _sourcePath;
            }
            set
            {
                if (value != null)
                {
                    // An equal path is skipped (an ordinal, case-sensitive compare), so reloading
                    // the same path leaves the existing entries alone.
                    if (!value.Equals(_sourcePath))
                    {
                        _sourcePath = value;
                        // Reading SourceFileList may build the list here for the first time, and
                        // it already uses the new path; entries that are not SourceFileCSV are
                        // left unchanged.
                        foreach(SourceFile sf in SourceFileList)
                        {
                            SourceFileCSV sfc = sf as SourceFileCSV;
                            if (sfc != null)
                            {
                                sfc.SetNewSourcePath(value);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// CSV Trennzeichen
        /// </summary>
        public string CsvSeparator { get; set; } = ";";


        /// <summary>
        /// Ctor
        /// </summary>
        public ImportConfigurationFileSystem(XmlDocument defaultDataFields) : base(SourceType.FileSystem, defaultDataFields)
        {
        }

        /// <summary>
        /// A folder of files needs no connection, so reading begins and ends with no work.
        /// </summary>
        public override bool BeginReading()
        {
            return true;
        }

        public override bool EndReading()
        {
            return true;
        }

        /// <summary>
        /// Liste der verfügbaren Quelldateien
        /// </summary>
        public override SourceFiles SourceFileList
        {
            get
            {
                // Built once, from the path and separator as they are at that moment; a later
                // change to CsvSeparator does not reach a list that is already built.
                if (_sourceItems == null)
                {
                    _sourceItems = new SourceFiles(SourcePath, SourceType.FileSystem, CsvSeparator);
                }
                return _sourceItems;
            }
        }

        /// <summary>
        /// Lädt die alle relevanten Daten der Konfiguartion für die CSV-Datei
        /// </summary>
        public override bool LoadConfiguration(XmlDocument document)
        {
            XmlNode? root = document[XML_ROOT];
            if (root != null)
            {
                XmlNode? configuration = root[XML_ELEMENT_CSVCONFIGURATION];
                if (configuration != null)
                {
                    XmlNode? separatorNode = configuration[XML_ELEMENT_CSV_SEPARATOR];
                    // A missing separator element keeps the current value, which is ";" for a
                    // fresh object.
                    if (separatorNode != null)
                    {
                        CsvSeparator = separatorNode.InnerText;
                    }
                    // An empty element such as <CsvSeparator/> would leave an empty separator, so
                    // it falls back to ";".
                    if (string.IsNullOrEmpty(CsvSeparator))
                    {
                        CsvSeparator = ";";
                    }

                    // Must come after the separator, because setting the path can build the file
                    // list, and the list takes CsvSeparator as it is at that moment.
                    XmlNode? pathNode = configuration[XML_ELEMENT_SOURCEPATH];
                    if (pathNode != null)
                    {
                        SourcePath = pathNode.InnerText;
                    }
                }
            }
            // The base part is loaded even when the CSV element is missing, and its result is
            // returned.
            return base.LoadConfiguration(document);
        }

        /// <summary>
        /// Speichert die Konfiguration für eine CSV-Datei
        /// </summary>
        protected override bool SaveConfiguration(XmlDocument document, XmlElement rootElement)
        {
            //CSV Configuration
            XmlElement csvConfiguration = document.CreateElement(XML_ELEMENT_CSVCONFIGURATION);
            // Writes CSVConfiguration with SourcePath and then CsvSeparator, the same elements
            // that LoadConfiguration reads.
            rootElement.AppendChild(csvConfiguration);

            XmlElement valueNode = document.CreateElement(XML_ELEMENT_SOURCEPATH);
            valueNode.InnerText = SourcePath;
            csvConfiguration.AppendChild(valueNode);

            //CSV Separator
            valueNode = document.CreateElement(XML_ELEMENT_CSV_SEPARATOR);
            valueNode.InnerText = CsvSeparator;
            csvConfiguration.AppendChild(valueNode);

            return base.SaveConfiguration(document, rootElement);
        }

        /// <summary>
        /// Stellt den Pfad der Quelldaten ein
        /// </summary>
        /// <param name="externalDataPath"></param>
        public override void SetExternalDataPath(string externalDataPath)
        {
            // Goes through the property, so the same null and no-change checks apply and the
            // entries of an existing list are updated.
            SourcePath = externalDataPath;
        }
    }
}
