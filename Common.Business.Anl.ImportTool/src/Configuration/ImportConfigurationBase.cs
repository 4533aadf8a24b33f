/*
 * Defines an abstract import configuration that records the kind of source it reads, the external
 * system type, the import options and the list of source files or tables whose columns are mapped
 * to data fields. The static LoadConfiguration first validates an XML file against a schema.
 * LoadConfigurationFromDocument then picks the concrete subclass from the SourceType node, and the
 * virtual LoadConfiguration fills it; SaveConfiguration writes the same nodes back.
 * GetExternalData and GetExternalDataVerknuepft search the used source files for one that supplies
 * the requested DorrinexIDs and group its rows by a column value. GetExternalAfAVarianten and
 * GetWirtschaftsjahre build on those queries, between subclass BeginReading and EndReading calls,
 * to rebuild the variant and fiscal-year lists held in ImportOptions. The remaining methods preset
 * the transfer flag and state of those fiscal years, either from the options or from the ledger
 * read through WeldeViaHelper.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;

using Dorrinex.Configuration;
using Dorrinex.Diagnostics;
using Dorrinex.Sys.Win32;
using Dorrinex.Framework.Base;

using Common.Business.Anl.ImportTool.IndividualSoftwareHacks;

using WeldeVia.Definitions;

namespace Common.Business.Anl.ImportTool.Configuration
{
    /// <summary>
    /// Subclasses supply SourceFileList and the BeginReading/EndReading pair. Each subclass passes
    /// the default data-field document to the protected constructor, and
    /// LoadConfigurationFromDocument creates one of five subclasses from the stored source type.
    /// </summary>
    public abstract class ImportConfigurationBase
    {
        #region outsourced variables
        /// <summary>
        /// Root element name. SaveConfigurationToXmlDocument creates it, and
        /// LoadConfigurationFromDocument looks it up with the document indexer, so both sides must
        /// use the same value.
        /// </summary>
        protected const string XML_ROOT = "DorrinexAnlImportConfiguration";
        /// <summary>
        /// SourceType and FremdsystemTyp are read as direct children of the root. LoadConfiguration
        /// finds ConfigType, Version, Standalone and Options by tag name anywhere in the document
        /// and takes the first match.
        /// </summary>
        private const string XML_NODE_SOURCE_TYPE = "SourceType";
        private const string XML_NODE_IMPORT_OPTIONS = "Options";
        private const string XML_NODE_FREMDSYSTEM_TYP = "FremdsystemTyp";
        private const string XML_NODE_CONFIG_TYPE = "ConfigType";
        private const string XML_NODE_STANDALONE = "Standalone";
        private const string XML_NODE_VERSION = "Version";
        #endregion outsourced variables

        #region enums
        /// <summary>
        /// Saved as its integer value in the SourceType node. The alias names share numbers with
        /// the first six members, so any alias saves and loads as the member it equals.
        /// </summary>
        public enum SourceType
        {
            /// <summary>
            /// LoadConfigurationFromDocument has no case for this value, so a stored 0 yields no
            /// configuration object and only an error trace.
            /// </summary>
            Undefined = 0,
            FileSystem,
            SQLDataBase,
            ODBCDataBase,
            FileSystemColDefined,
            ACFZipFile,
            // Namen der Oberfläche (Common.App.Anl.ImportTool) für dieselben Werte
            None = Undefined, FILESYSTEM = FileSystem, MSSQL = SQLDataBase, SQL = SQLDataBase, ODBC = ODBCDataBase,
            FileSystem_ColumnDefined = FileSystemColDefined, FileSystemColumnDefined = FileSystemColDefined, FILESYSTEM_COLUMN_DEFINED = FileSystemColDefined,
            /// <summary>
            /// SpreadsheetBound equals FileSystem, so a configuration given this name is written as
            /// 1 and comes back as a file-system configuration.
            /// </summary>
            FILESYSTEMCOLSEPERATED = FileSystemColDefined, AsciiFileFix = FileSystemColDefined, SpreadsheetBound = FileSystem,
            // Quellarten, die die Oberfläche nennt, dieser Stand aber nicht liest
            Tarifprogramm = 100, Dorrinex = 101, TaxFolder = 102, XML = 103
        };
        /// <summary>
        /// Saved as an integer in the ConfigType node. Base is the only type that also writes the
        /// source file list, and Mandant is the only type for which the Standalone node is read
        /// back.
        /// </summary>
        public enum ConfigurationType
        {
            Undefiniert = 0,
            Base = 1,
            Individuell = 2,
            Mandant = 3,
            // Namen der Oberfläche (Common.App.Anl.ImportTool) für dieselben Werte
            Unknown = Undefiniert, Standard = Base, Individual = Individuell, Saved = Individuell, MassConversion = Mandant,
            // Stufe, die die Oberfläche nennt, dieser Stand aber nicht schreibt
            SOLL = 100
        };

        /// <summary>
        /// Unlike the other two enums, this one is saved by name and loaded with Enum.Parse. Every
        /// declared name, including the aliases below, therefore loads to the value it equals.
        /// Custom makes LoadConfiguration skip the stored import options.
        /// </summary>
        public enum FremdsystemTyp
        {
            Undefiniert = 0,
            Kein = 1,
            DorrinexCSV = 2,
            HmdReweHoch3 = 3,
            TorderelGDPdU = 4,
            Custom = 5,
            TorderelDB = 6,
            Agenda = 7,
            // Namen der Oberfläche (Common.App.Anl.ImportTool) für dieselben Werte
            Free = Custom, KeinSonstige = Kein, KeinEInternational = Kein,
            /// <summary>
            /// Aliases that share a number with an earlier member. When saving, the earlier
            /// declared name is written, so an alias set here never appears in a saved file.
            /// </summary>
            DORRINEX_CSV = DorrinexCSV, Hmd3 = HmdReweHoch3, Torderel_GDPdU = TorderelGDPdU, Torderel = TorderelDB,
            // Fremdsysteme, die die Oberfläche nennt, dieser Stand aber nicht kennt
            CSV = 100, MANAGEMENT_TOOL = 101
        };
        #endregion enums

        #region variables
        protected SourceFiles _sourceItems;
        /// <summary>
        /// Built once in the constructor from the default data-field document and never replaced
        /// afterwards; DefaultDataFields exposes this same instance.
        /// </summary>
        readonly private DataFields _dataFields;
        /// <summary>
        /// Created on first access by MandantenFilter, so the property never returns null.
        /// </summary>
        private List<MandantenFilterItem> _mandantenFilter;

        /// <summary>
        /// Created on first access by the ImportOptions property. The variant and fiscal-year
        /// methods store their rebuilt lists inside this object.
        /// </summary>
        private ImportOptions _importOptions;
        /// <summary>
        /// Written by ConnectToLibrary. The context is reset alongside it, so a context from an
        /// earlier library is never passed to ReLock.
        /// </summary>
        private IBOLibrary _boLibrary;
        private IContext _boContext;
        /// <summary>
        /// Backing field for ConfigFremdsystemTyp. The constructor writes it directly, so
        /// construction does not call IndividualSoftwareHacksBase.CreateInstance; only the property
        /// setter does.
        /// </summary>
        private FremdsystemTyp _fremdSystemTyp;
        #endregion variables

        /// <summary>
        /// Cache for GetAllTransferFields, mapping a DorrinexID to the column that supplies it. It
        /// stays null until the first call and is rebuilt whenever that method is asked to refresh.
        /// </summary>
        private Dictionary<string, DataColumn> _dorrinexIDColumnDict;
        #region properties

        /// <summary>
        /// Contains one entry per file or table in the data source for the import
        /// </summary>
        public abstract SourceFiles SourceFileList { get; }

        /// <summary>
        /// Pfad der Konfigurationsdatei, der beim Laden gesetzt wird.
        /// </summary>
        public string ConfigFilePath { get; protected set; }

        /// <summary>
        /// Type of the source for the import
        /// </summary>
        public SourceType ConfigSourceType { get; set; }

        /// <summary>
        /// Type of the configuration (Base, Individuell, Mandant)
        /// </summary>
        public ConfigurationType ConfigType { get; set; }

        /// <summary>
        /// Type of the system from which data is imported.
        /// </summary>
        public FremdsystemTyp ConfigFremdsystemTyp
        {
            get
            {
                return _fremdSystemTyp;
            }
            set
            {
                // Stored before the call below, so the instance is created for the value that has
                // just been set.
                _fremdSystemTyp = value;

                // Each assignment, including one of an unchanged value, calls CreateInstance with
                // the new type. LoadConfigurationFromDocument assigns this property on every path
                // where it creates a configuration, and GetExternalAfAVarianten and
                // GetSourceMandantIdByNumber read IndividualSoftwareHacksBase.Instance afterwards.
                IndividualSoftwareHacksBase.CreateInstance(_fremdSystemTyp);
            }
        }

        /// <summary>
        /// Gets the DataFields of this configuration
        /// </summary>
        public DataFields DefaultDataFields
        {
            get
            {
                return _dataFields;
            }
        }
        /// <summary>
        /// Kept next to the parsed fields so that SaveConfiguration can hand the same document to
        /// LoadConfigurationFromDocument when it builds the second, zip-typed copy.
        /// </summary>
        public XmlDocument DefaultDataFieldsDocument { get; private set; }

        /// <summary>
        /// Gets the ImportOptions of this configuration
        /// </summary>
        public ImportOptions ImportOptions
        {
            get
            {
                // Lazy creation means this property never returns null, so callers can read or
                // assign Variations and Wirtschaftsjahre directly.
                if (_importOptions == null)
                {
                    _importOptions = new ImportOptions();
                }

                return _importOptions;
            }
        }

        public List<MandantenFilterItem> MandantenFilter
        {
            get
            {
                if (_mandantenFilter == null)
                {
                    // An empty list is created on first read, so callers may add filter items
                    // without checking for null.
                    _mandantenFilter = new List<MandantenFilterItem>();
                }
                return _mandantenFilter;
            }
        }

        /// <summary>
        /// Optional path of a VistaDB file
        /// </summary>
        public string VistaDBFilePath { get; set; }

        /// <summary>
        /// Indicate whether the configuration is standalone (not used from a mandantenkonfiguration)
        /// </summary>
        public bool IsStandalone { get; set; }

        /// <summary>
        /// Version number of the import configuration
        /// </summary>
        public ulong Version { get; set; }
        #endregion properties

        #region constructor
        protected ImportConfigurationBase(SourceType sourceType, XmlDocument defaultDataFields)
        {
            // Stays Undefiniert until LoadConfiguration finds a ConfigType node or a caller sets
            // it.
            ConfigType = ConfigurationType.Undefiniert;
            ConfigSourceType = sourceType;

            // The field is assigned directly rather than through the property, so no
            // system-specific instance is created until a type is actually set.
            _fremdSystemTyp = FremdsystemTyp.Undefiniert;

            // The parsed fields and the source document are both kept; DefaultDataFields returns
            // the former and DefaultDataFieldsDocument the latter.
            _dataFields = new DataFields(defaultDataFields);
            DefaultDataFieldsDocument = defaultDataFields;
        }
        #endregion constructor

        #region methods

        /// <summary>
        /// GetExternalAfAVarianten and GetWirtschaftsjahre read data only when this returns true.
        /// In that case they call EndReading at the end of the same block, so an implementation can
        /// open its source here and close it there.
        /// </summary>
        public abstract bool BeginReading();

        public abstract bool EndReading();

        /// <summary>
        /// Returns the cached dictionary instance itself, so every caller shares one object until a
        /// refresh replaces it. Passing true discards the cache and rebuilds it from the current
        /// source files.
        /// </summary>
        public Dictionary<string, DataColumn> GetAllTransferFields(bool bRefresh)
        {
            if (bRefresh)
            {
                _dorrinexIDColumnDict = null;
            }

            if (_dorrinexIDColumnDict == null)
            {
                // Only columns whose assigned data field is marked as a transfer field are taken.
                // Columns without an assigned field are ignored.
                _dorrinexIDColumnDict = new Dictionary<string, DataColumn>();

                // Sorts SourceFileList in place with its default comparison. This also changes the
                // order other code sees, and SaveConfiguration later re-sorts the list by title.
                SourceFileList.Sort();

                foreach(SourceFile sourceFile in SourceFileList)
                {
                    foreach(DataColumn dataColumn in sourceFile.DataColumns)
                    {
                        // The first column that supplies an DorrinexID wins, after the source files
                        // have been sorted. Later duplicates are ignored, and the order of the
                        // sort decides which one is kept.
                        if (dataColumn.AssignedDataField != null && dataColumn.AssignedDataField.IsTransferField && !_dorrinexIDColumnDict.ContainsKey(dataColumn.AssignedDataField.DorrinexID))
                        {
                            _dorrinexIDColumnDict.Add(dataColumn.AssignedDataField.DorrinexID, dataColumn);
                        }
                    }
                }
            }

            return _dorrinexIDColumnDict;
        }

        #region private member functions

        #region GetExternalData private member functions

        /// <summary>
        /// Connects with the default connection type and empty strings for the remaining two
        /// arguments. Clearing the stored context makes the next LockBoContext call use Lock rather
        /// than ReLock.
        /// </summary>
        private IBOLibrary ConnectToLibrary()
        {
            _boLibrary = ResourceConnection.ConnectToLibrary(default(ResourceConnection.ConnectionType), "", "");
            _boContext = null;
            return _boLibrary;
        }

        /// <summary>
        /// The first call locks the library and keeps the returned context. Later calls pass that
        /// stored context to ReLock and replace it with whatever ReLock returns.
        /// </summary>
        private IContext LockBoContext(IBOLibrary library)
        {
            if (_boContext == null)
            {
                _boContext = library.Lock();
            }
            else
            {
                _boContext = library.ReLock(_boContext);
            }
            
            return _boContext;
        }

        /// <summary>
        /// Returns the first used source file, in the order GetUsedSourceItems yields them, that
        /// resolves every requested DorrinexID and passes CanAccess; returns null when none does.
        /// With an empty ID array the inner loop never runs, so the first accessible used file is
        /// returned.
        /// </summary>
        private SourceFile FindSourceFileContainingDorrinexIDs(string[] dorrinexIDs, bool bTransferFieldsOnly)
        {
            SourceFile foundSourceFile = null;
            SourceFiles usedSourceFiles = SourceFileList.GetUsedSourceItems();

            foreach (SourceFile sourceFile in usedSourceFiles)
            {
                bool found = true;
                foreach (string dorrinexID in dorrinexIDs)
                {
                    {
                        // The lookup receives the whole set of used files. bTransferFieldsOnly
                        // restricts the match to transfer fields when true.
                        IColumn column = sourceFile.GetColByDorrinexID(dorrinexID, true, bTransferFieldsOnly, usedSourceFiles);
                        if (column == null)
                        {
                            found = false;
                            // One missing ID rules the file out, so the rest of the IDs are not
                            // checked for it.
                            break;
                        }
                    }
                }
                if (found)
                {
                    // A file that has all the columns but cannot be accessed is passed over, and
                    // the search continues with the next used file.
                    if (sourceFile.CanAccess())
                    {
                        foundSourceFile = sourceFile;
                        break;
                    }
                }
            }

            return foundSourceFile;
        }
        #endregion GetExternalData private member functions
        #endregion private member functions

        #region GetExternalData public member functions

        /// <summary>
        /// Returns all data rows from imported data nesting structure is:
        /// Dictionary, per filterColDorrinexId value you have a list of Datarows
        /// </summary>
        /// <param name="groupByDorrinexID">DorrinexID of the column to group by</param>
        /// <param name="filterColDorrinexID">DorrinexID of the column to filter by</param>
        /// <param name="filterValue">Required value in the column to filter by</param>
        /// <param name="dorrinexIDs">DorrinexIDs of the columns to retrieve</param>
        /// <returns>Retrieved data, group name => list of rows</returns>
        public Dictionary<string ,List<DataRow>> GetExternalData(string groupByDorrinexID, string filterColDorrinexID, object filterValue, string[] dorrinexIDs)
        {
            // Stays null unless a source file is found and queried. The final block turns a null
            // or empty result into a null return value.
            List<DataRow> result = null;
            IColumn groupByColumn = null;
            SourceFiles usedSourceFiles = SourceFileList.GetUsedSourceItems();
            // Files matching on transfer fields are preferred. The second search below accepts any
            // assigned field, and runs only when the first finds nothing.
            SourceFile sourceFile = FindSourceFileContainingDorrinexIDs(dorrinexIDs, true);
            if (sourceFile == null)
            {
                sourceFile = FindSourceFileContainingDorrinexIDs(dorrinexIDs, false);
            }
            if (sourceFile != null)
            {
                // With a group column the rows are grouped by its value. Without one, every row
                // ends up under the key "".
                if (!string.IsNullOrEmpty(groupByDorrinexID))
                {
                    groupByColumn = sourceFile.DataColumns.GetColByDorrinexID(groupByDorrinexID);
                    // If the chosen file lacks the group column, result stays null and the method
                    // returns null instead of ungrouped rows.
                    if (groupByColumn != null)
                    {
                        FilterItemList filterList = new FilterItemList();
                        // The filter is applied only when a value is given and the filter column
                        // exists in the file; otherwise the file's data is read unfiltered.
                        if (filterValue != null)
                        {
                            IColumn filterColumn = sourceFile.DataColumns.GetColByDorrinexID(filterColDorrinexID);
                            if (filterColumn != null)
                            {
                                filterList.Add(new FilterItem(filterColumn, filterValue));
                            }
                        }
                        result = sourceFile.GetRelevantData(filterList, usedSourceFiles, null);
                    }
                }
                else
                {
                    result = sourceFile.GetRelevantData(new FilterItemList(), usedSourceFiles, null);
                }
            }
            // Null is returned when no file qualifies, the group column is missing, or no rows
            // come back. A dictionary is returned only when it holds at least one row.
            Dictionary<string, List<DataRow>> dictGroupedBy = null;
            if (result != null && result.Count > 0)
            {
                dictGroupedBy = new Dictionary<string, List<DataRow>>();
                foreach (DataRow row in result)
                {
                    string filterValueString = "";
                    // Rows without a group value stay under "". For example, group values 1, 1, 2
                    // and one missing value give the keys "1" (two rows), "2" and "".
                    if (groupByColumn != null)
                    {
                        object resultValue = null;
                        if (row.TryGetValue(groupByColumn, out resultValue))
                        {
                            filterValueString = resultValue.ToString();
                        }
                    }
                    List<DataRow> groupByRows = null;
                    if (!dictGroupedBy.TryGetValue(filterValueString, out groupByRows))
                    {
                        groupByRows = new List<DataRow>();
                        dictGroupedBy.Add(filterValueString, groupByRows);
                    }
                    groupByRows.Add(row);
                }
            }
            return dictGroupedBy;
        }

        /// <summary>
        /// Return codes: 0 means grouped data was found, -1 means groupBy is not among dorrinexIDs,
        /// -2 means a file returned null, -3 means the group column is missing, and 1 means no file
        /// had all fields. Only the first qualifying file is used.
        /// </summary>
        public int GetExternalDataVerknuepft(string groupByDorrinexID, string[] dorrinexIDs, FilterItemList filterList, out Dictionary<string, List<DataRow>> ergebnis)
        {
            // The out dictionary is always non-null, even when an error code is returned; it is
            // filled only on the path that returns 0.
            ergebnis = new Dictionary<string, List<DataRow>>();
            {
                // groupBy muss in den DorrinexIDs enthalten sein
                string firstUsefulDorrinexID = dorrinexIDs.Where(id => id == groupByDorrinexID).FirstOrDefault();
                if (firstUsefulDorrinexID == null)
                    return -1;

                // The used files are read once and passed to every column lookup and data request
                // below, so all of them resolve against the same set.
                SourceFiles usedSourceFiles = SourceFileList.GetUsedSourceItems();
                // Parse through all used datasources
                foreach (SourceFile sourceFile in usedSourceFiles)
                {
                    // This sourcefile contains at least one of the requested columns
                    string firstUsefulDorrinexID2 = dorrinexIDs.Where(dorrinexID => sourceFile.GetColByDorrinexID(dorrinexID, true, true, usedSourceFiles) != null).FirstOrDefault();
                    if (firstUsefulDorrinexID2 != null)
                    {
                        // retrieve data
                        List<DataRow> result = sourceFile.GetRelevantData(filterList, usedSourceFiles, null);

                        // no rows = no columns = not very useful
                        if (result == null)
                            return -2;

                        // we have a data set from this datasource which we can add unto the datasets
                        if (result.Count > 0)
                        {
                            // does the result contain all requested fields?
                            bool allFieldsFound = true;
                            foreach (string dorrinexID in dorrinexIDs)
                            {
                                // Copied into a local variable so that the lambda below captures
                                // this iteration's ID.
                                string id = dorrinexID;
                                // Only the first row's columns are checked, on the basis that
                                // every row from one request carries the same column set.
                                IColumn column = result[0].Columns.Where(column_ => column_.DorrinexID == id).FirstOrDefault();
                                if (column == null)
                                {
                                    allFieldsFound = false;
                                    break;
                                }
                            }

                            if (allFieldsFound)
                            {
                                // find group by column 
                                IColumn groupByColumn = result[0].Columns.GetColByDorrinexID(groupByDorrinexID);
                                if (groupByColumn != null)
                                {
                                    foreach (DataRow row in result)
                                    {
                                        object resultValue = null;
                                        // Rows with no value in the group column are left out
                                        // entirely, whereas GetExternalData collects such rows
                                        // under "".
                                        if (row.TryGetValue(groupByColumn, out resultValue))
                                        {
                                            List<DataRow> groupByRows = null;
                                            if (!ergebnis.TryGetValue(resultValue.ToString(), out groupByRows))
                                            {
                                                groupByRows = new List<DataRow>();
                                                ergebnis.Add(resultValue.ToString(), groupByRows);
                                            }
                                            groupByRows.Add(row);
                                        }
                                    }
                                    // Returns 0 after the first complete file, even when no row
                                    // had a group value and the dictionary is still empty.
                                    return 0;
                                }
                                else
                                    return -3; // group by column not found
                            }
                        }
                    }
                }
            }

            // Reached when no used file returned rows carrying every requested field. Files that
            // returned rows missing a field are skipped rather than reported.
            return 1; // no joined results found
        }

        /// <summary>
        /// Rebuilds ImportOptions.Variations from the source data and merges it with the previously
        /// configured variants, matched by ExternalID. The returned list is the one held in
        /// ImportOptions, not a copy.
        /// </summary>
        public List<ConfigAfAVariante> GetExternalAfAVarianten(bool bRefresh, MandantenFilterItem mandantenFilter = null, bool konfigurierteVariantenBehalten = true)
        {
            // Data is read when a refresh is requested or when no list exists yet. Otherwise the
            // stored list is returned unchanged.
            bool bReadData = bRefresh;
            if (ImportOptions.Variations == null)
            {
                ImportOptions.Variations = new ConfigAfAVariantenList();
                bReadData = true;
            }

            if (bReadData
                && BeginReading())
            {
                // Snapshot of the configured variants keyed by ExternalID, so their settings can
                // be reused after the list is cleared. The ExternalIDs must be distinct, since
                // Dictionary.Add throws on a duplicate key.
                Dictionary<ulong, ConfigAfAVariante> dict = new Dictionary<ulong, ConfigAfAVariante>();
                foreach (ConfigAfAVariante afaVariant in ImportOptions.Variations)
                {
                    dict.Add(afaVariant.ExternalID, afaVariant);
                }

                // Cleared only after the snapshot, so the passes below start from an empty list
                // and add back only variants that are found or kept.
                ImportOptions.Variations.Clear();
                ulong? mandantenNr = null;
                if(mandantenFilter != null)
                {
                    mandantenNr = mandantenFilter.MandantId;
                }
                // The lifted comparison is false for null, so a missing filter or MandantId 0
                // passes null and reads every row. For example, MandantId 5 filters MDT_ID to 5.
                // The result is grouped by AFAVAR_NUMMER, one entry per variant number.
                Dictionary<string, List<DataRow>> dictAfAVar = GetExternalData("AFAVAR_NUMMER", "MDT_ID", mandantenNr > 0ul ? mandantenNr : null, new string[] { "AFAVAR_NUMMER", "AFAVAR_NAME" });
                if (dictAfAVar != null)
                {
                    foreach (KeyValuePair<string, List<DataRow>> afaVarIter in dictAfAVar)
                    {
                        ulong afaVarNummer = 0;
                        // ulong.TryParse leaves afaVarNummer at 0 when the key is not numeric. The
                        // value mapping below can then supply the number.
                        if (!ulong.TryParse(afaVarIter.Key, out afaVarNummer))
                        {
                            // this is only a workaround until DorrinexID function retrieves data from value mappings
                            // i.e. value 0 is no value mapping available ! (example torderel gdpdu 'ii data1' : AFAVarNummer==0 no mapping)
                            DataRow sampleDataRow = afaVarIter.Value.FirstOrDefault();
                            if (sampleDataRow != null)
                            {
                                DataColumn dataColumn = sampleDataRow.Columns.GetColByDorrinexID("AFAVAR_NUMMER") as DataColumn;
                                if (dataColumn != null &&
                                    dataColumn.AssignedDataField != null &&
                                    dataColumn.AssignedDataField.AvailableValueMappings != null)
                                {
                                    // The external key is looked up in the field's value mappings,
                                    // and the mapped DorrinexID is parsed as the variant number.
                                    // If no mapping is found or parsing fails, the number stays 0.
                                    ValueMapping foundArgValueMapping = dataColumn.AssignedDataField.ValueMappings.FindByExternalValue(afaVarIter.Key);
                                    if (foundArgValueMapping != null)
                                    {
                                        ulong.TryParse(foundArgValueMapping.DorrinexID, out afaVarNummer);
                                    }
                                }
                            }
                        }
                        // A variant numbered 0 is kept only when it is the sole group. For
                        // example, groups "0" and "3" keep only 3, while a lone "0" is kept as
                        // variant 0.
                        if (afaVarNummer > 0u || dictAfAVar.Count == 1) // gdpdu torderel by default has no reference to AfA-Variant ! (afaVarNummer==0)
                        {
                            string name = "";
                            DataRow sampleDataRow = afaVarIter.Value.FirstOrDefault();
                            if(sampleDataRow != null)
                            {
                                sampleDataRow.GetValue(out name, "AFAVAR_NAME");
                            }
                            ConfigAfAVariante foundArgAfaVariante = null;
                            // A configured variant with the same ExternalID is reused with its
                            // settings intact; only its external name is updated from the data.
                            dict.TryGetValue(afaVarNummer, out foundArgAfaVariante);
                            if (foundArgAfaVariante == null)
                            {
                                // A variant not yet configured is created by the system-specific
                                // instance, which was chosen when ConfigFremdsystemTyp was set.
                                foundArgAfaVariante = IndividualSoftwareHacksBase.Instance.NichtkonfigurierteAfAVarianteAnlegen(afaVarNummer);
                                foundArgAfaVariante.ExternalName = name;
                                ImportOptions.Variations.Add(foundArgAfaVariante);
                            }
                            else
                            {
                                foundArgAfaVariante.ExternalName = name;
                                ImportOptions.Variations.Add(foundArgAfaVariante);
                            }
                        }
                    }
                }


                // Alle Differenzpfade laufen über alle ConfigFiles und dort über alle DataColumns
                Dictionary<ulong, bool> afaVarDict = new Dictionary<ulong, bool>();
                // Second pass over the column assignments in files that have user data. Any
                // non-zero AfAVariante referenced there ends up in the list even when the data
                // query above did not return it.
                foreach (SourceFile file in SourceFileList.Where(file => file.HasUserData))
                {
                    foreach (DataColumn dataColumn in file.DataColumns)
                    {
                        if (dataColumn.AssignedDataField != null)
                        {
                            ulong ulAfAVar = dataColumn.AssignedDataField.AfAVariante;
                            if (ulAfAVar != 0)
                            {
                                // kommt man bei mehreren Mandanten zweimal vorbei, war im Ursprung Torderel. Dort war AfA pro Mandant nummeriert, darf also bei den verschiedenen Mandanten keinen Konflikt darstellen
                                if (!afaVarDict.ContainsKey(ulAfAVar))
                                {
                                    afaVarDict.Add(ulAfAVar, true);
                                    // If the first pass already added it, only ExternalID is set
                                    // below. If it is missing there, the configured snapshot is
                                    // tried next, and a new variant is created last.
                                    ConfigAfAVariante afaVariante = ImportOptions.Variations.Find(afaVarIter =>
                                    {
                                        if (afaVarIter.ExternalID == ulAfAVar)
                                        {
                                            return true;
                                        }
                                        return false;
                                    });
                                    if (afaVariante == null)
                                    {
                                        if (dict.TryGetValue(ulAfAVar, out afaVariante))
                                        {
                                            ImportOptions.Variations.Add(afaVariante);
                                        }
                                    }
                                    if (afaVariante == null)
                                    {
                                        // A newly created variant uses the referenced number both
                                        // as its own number and as its external ID.
                                        afaVariante = new ConfigAfAVariante();
                                        afaVariante.DorrinexNumber = ulAfAVar;
                                        afaVariante.ExternalID = ulAfAVar;
                                        ImportOptions.Variations.Add(afaVariante);
                                    }
                                    else
                                    {
                                        afaVariante.ExternalID = ulAfAVar;
                                    }
                                }
                            }
                        }
                    }
                }
                // Fallback when neither pass found anything. One configured variant is kept. With
                // none configured, a default with DorrinexNumber 1 and ExternalID 0 is added. With
                // two or more configured, the list stays empty here, although the block below may
                // restore them.
                if(ImportOptions.Variations.Count == 0)
                {
                    if(dict.Count == 1)
                    {
                        foreach(ConfigAfAVariante variante in dict.Values)
                        {
                            ImportOptions.Variations.Add(variante);
                        }
                    }
                    else if(dict.Count == 0)
                    {
                        ImportOptions.Variations.Add(new ConfigAfAVariante { DorrinexNumber = 1ul, ExternalID = 0, });
                    }
                }

                // Re-adds configured variants whose ExternalID is not in the rebuilt list, so
                // variants that are configured but absent from the data survive the refresh.
                if (konfigurierteVariantenBehalten)
                {
                    foreach (ConfigAfAVariante variante in dict.Values)
                    {
                        if (ImportOptions.Variations.Find(iter => iter.ExternalID == variante.ExternalID) == null)
                        {
                            ImportOptions.Variations.Add(variante);
                        }
                    }
                }

                // Called only inside the block that BeginReading opened, which keeps every
                // successful BeginReading paired with one EndReading.
                EndReading();
            }

            return ImportOptions.Variations;
        }

        /// <summary>
        /// Get all physical Wirtschaftsjahre configured for a specific mandant (no financial software) 
        /// </summary>
        /// <param name="bRefresh">retrieve fresh data from databases</param>
        /// <param name="zielMandantenNr">Zielmandant</param>
        /// <param name="weldeviaHelper">leer oder weldevia helper instance</param>
        /// <returns>List of WJs</returns>
        public List<ConfigWirtschaftsjahr> GetWirtschaftsjahre(bool bRefresh, ulong zielMandantenNr, WeldeViaHelper weldeviaHelper = null)
        {
            // Passes false for external data, so the fiscal years come from the ledger of the
            // target mandant rather than from the import source.
            return GetWirtschaftsjahre(bRefresh, false, null, zielMandantenNr, weldeviaHelper);
        }

        /// <summary>
        /// Get all physical Wirtschaftsjahre configured for the selected mandants (external financial software)
        /// </summary>
        /// <param name="bRefresh">refresh WJs?</param>
        /// <param name="bUseExternalData">read the WJs from the external data</param>
        /// <param name="mandantFilter">Ausgewählte Mandanten aus konfiguriertem Fremdsystem</param>
        /// <param name="zielMandantenNr">Zielmandant</param>
        /// <param name="weldeviaHelper">weldeviaHelper</param>
        /// <returns>List of WJs</returns>
        public List<ConfigWirtschaftsjahr> GetWirtschaftsjahre(bool bRefresh, bool bUseExternalData, MandantenFilterItem mandantFilter, ulong zielMandantenNr, IWeldeViaHelper weldeviaHelper)
        {
            // Same refresh rule as for the variants: a missing list forces a read, and otherwise
            // bRefresh decides.
            bool bReadData = bRefresh;
            if (ImportOptions.Wirtschaftsjahre == null)
            {
                ImportOptions.Wirtschaftsjahre = new ConfigWirtschaftsjahrList();
                bReadData = true;
            }

            if (bReadData
                && BeginReading())
            {
                // The cache is taken before clearing, so years configured earlier (keyed by start
                // date) can replace freshly read ones and keep their transfer setting.
                Dictionary<DateTime, ConfigWirtschaftsjahr> wjCache = ImportOptions.Wirtschaftsjahre.GetWjCache();
                ImportOptions.Wirtschaftsjahre.Clear();

                ulong fremdMandantenNr = 0;
                if (bUseExternalData && mandantFilter != null)
                {
                    fremdMandantenNr = mandantFilter.MandantId;
                }

                Dictionary<string, List<DataRow>> dictWJ = null;
                if(bUseExternalData)
                {
                    // With a mandant, rows are filtered and grouped by MDT_ID, so they sit under
                    // that number as a string. Without one, the rows are not grouped and sit under
                    // "". dictKey below follows the same two cases; for example, MandantId 12
                    // gives the key "12".
                    if (fremdMandantenNr > 0)
                    {
                        dictWJ = GetExternalData("MDT_ID", "MDT_ID", fremdMandantenNr, new string[] { "MDT_ID", "WJ_VON", "WJ_BIS" });
                    }
                    else
                    {
                        dictWJ = GetExternalData(null, null, null, new string[] { "WJ_VON", "WJ_BIS" });
                    }
                }

                // dictWJ stays null when external data is not used, or when GetExternalData finds
                // nothing; both cases fall through to the ledger branch below.
                if (dictWJ != null)
                {
                    List<DataRow> rows = null;
                    string dictKey = "";
                    if (fremdMandantenNr > 0)
                    {
                        dictKey = fremdMandantenNr.ToString();
                    }
                    if (dictWJ.TryGetValue(dictKey, out rows))
                    {
                        // WJ in Config nur hinzufügen, falls es diese im RW gibt
                        Dictionary<DateTime, DateTime> vonBis = new Dictionary<DateTime, DateTime>();
                        IWeldeViaHelper helper = weldeviaHelper;
                        // A helper is created here only when none was passed and a target mandant
                        // exists. The block below disposes only a helper created here.
                        if (helper == null && zielMandantenNr > 0)
                        {
                            helper = new WeldeViaHelper(System.Convert.ToUInt32(zielMandantenNr));
                        }
                        Dictionary<DateTime, ConfigWirtschaftsjahr> fibuWjDict = null;
                        // Without a target mandant fibuWjDict stays null. The check below
                        // short-circuits on zielMandantenNr == 0, so the null dictionary is never
                        // read.
                        if (zielMandantenNr > 0)
                        {
                            fibuWjDict = helper.GetSoftwareFibuWjDict(false);
                        }
                        List<string> warnings = new List<string>();
                        foreach (DataRow row in rows)
                        {
                            DateTime wjVon;
                            if (row.GetValue(out wjVon, "WJ_VON"))
                            {
                                if (wjVon != DateTime.MinValue)
                                {
                                    ConfigWirtschaftsjahr lookin = null;
                                    // With a target mandant, a year whose start date is missing
                                    // from the ledger is skipped after a warning. Without one,
                                    // every year is accepted and lookin stays null.
                                    if (!(zielMandantenNr == 0 || fibuWjDict.TryGetValue(wjVon, out lookin)))
                                    {
                                        if (row.GetValue(out DateTime fehlendesWjBis, "WJ_BIS"))
                                        {
                                            // Inserted at the front, so the warnings end up in
                                            // reverse row order. The dates are formatted as
                                            // day.month.year.
                                            warnings.Insert(0, $"Das WJ {wjVon.ToString("dd.MM.yyyy")} - {fehlendesWjBis.ToString("dd.MM.yyyy")} ist nicht in der Fibu vorhanden.{Environment.NewLine}");
                                        }
                                        continue;
                                    }
                                    if (row.GetValue(out DateTime wjBis, "WJ_BIS"))
                                    {
                                        if (lookin == null)
                                        {
                                            // Used when there is no target mandant. The year is
                                            // built from the row's own dates, so the end-date
                                            // check below always passes for it.
                                            lookin = new ConfigWirtschaftsjahr(wjVon, wjBis, 0);
                                        }
                                        // Only the calendar day of the end date is compared. A
                                        // source year whose end differs from the ledger year that
                                        // starts on the same day is dropped without a warning.
                                        if ( wjBis.Year == lookin.Bis.Year && wjBis.Month == lookin.Bis.Month && wjBis.Day == lookin.Bis.Day)
                                        {
                                            // True means the year is still added. It turns false
                                            // only when a row repeats a start date with the same
                                            // end date, so that year is added once.
                                            bool doubleBooking = true;
                                            if (vonBis.TryGetValue(wjVon, out DateTime foundArg1))
                                            {
                                                if (foundArg1.CompareTo(wjBis) == 0)
                                                {
                                                    doubleBooking = false;
                                                }
                                            }
                                            else
                                            {
                                                vonBis.Add(wjVon, wjBis);
                                            }
                                            if (doubleBooking)
                                            {
                                                ConfigWirtschaftsjahr fromCache;
                                                // A cached year that already has a transfer flag
                                                // replaces the one just read and keeps its settings;
                                                // the UebernahmeAbWj preset is then skipped.
                                                if (wjCache.TryGetValue(wjVon, out fromCache)
                                                    && fromCache.TransferWj.HasValue)
                                                {
                                                    ImportOptions.Wirtschaftsjahre.Add(fromCache);
                                                    continue;
                                                }
                                                // Otherwise the flag follows UebernahmeAbWj. For
                                                // example, with 2020, a year starting in 2019 gets
                                                // false and one starting in 2020 gets true. Without
                                                // a value the flag is left unchanged.
                                                if (ImportOptions.UebernahmeAbWj.HasValue)
                                                {
                                                    if (wjVon.Year < ImportOptions.UebernahmeAbWj.Value)
                                                    {
                                                        lookin.TransferWj = (false);
                                                        
                                                    }
                                                    else
                                                    {
                                                        lookin.TransferWj = (true);
                                                    }
                                                }
                                                ImportOptions.Wirtschaftsjahre.Add(lookin);
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // Only warnings not already present in the trace are added, so calling
                        // this method again does not repeat them.
                        List<string> originalWarnings = TraceHelper.GetWarnings(false);
                        foreach (string warning in warnings)
                        {
                            if (!originalWarnings.Contains(warning))
                            {
                                TraceHelper.AddWarning(warning);
                            }
                        }

                        if (weldeviaHelper == null && helper != null)
                        {
                            helper.Dispose();
                        }
                    }
                }
                // The ledger's years stand in where the configuration asks for them or the years are not read from
                // the source (bUseExternalData false, as for years from the Fibu); a source that holds none has none.
                else if (ImportOptions.WirtschaftsjahreAusDorrinexFibu || !bUseExternalData)
                {
                    InitWirtschaftsjahreAusDorrinexFibu(zielMandantenNr, weldeviaHelper, wjCache);
                }

                EndReading();
            }
            return ImportOptions.Wirtschaftsjahre;
        }

        /// <summary>
        /// initialize FY year from Dorrinex financial software
        /// </summary>
        /// <param name="zielMandantenNr">Zielmandant</param>
        /// <param name="weldeviaHelper">leer oder weldevia helper instance</param>
        /// <param name="wjCache">WJ Cache</param>
        public void InitWirtschaftsjahreAusDorrinexFibu(ulong zielMandantenNr, IWeldeViaHelper weldeviaHelper, Dictionary<DateTime, ConfigWirtschaftsjahr> wjCache)
        {
            // A helper is created from the target mandant when none is passed. Convert.ToUInt32
            // throws OverflowException for numbers above the uint range.
            IWeldeViaHelper helper = weldeviaHelper;
            if (helper == null)
            {
                helper = new WeldeViaHelper(System.Convert.ToUInt32(zielMandantenNr));
            }
            var softFibuWjDict = helper.GetSoftwareFibuWjDict(false);
            foreach (KeyValuePair<DateTime, ConfigWirtschaftsjahr> kvp in softFibuWjDict)
            {
                ConfigWirtschaftsjahr fromCache;
                // A cached year with the same start date replaces the ledger entry whether or not
                // its transfer flag is set, unlike the external-data path, which requires a set
                // flag.
                if (wjCache.TryGetValue(kvp.Value.Von, out fromCache))
                {
                    ImportOptions.Wirtschaftsjahre.Add(fromCache);
                }
                else
                {
                    // Sets the flag on the object taken from the ledger dictionary and adds that
                    // same object, not a copy, to the list.
                    if (ImportOptions.UebernahmeAbWj.HasValue)
                    {
                        if (kvp.Value.Von.Year < ImportOptions.UebernahmeAbWj.Value)
                        {
                            kvp.Value.TransferWj = (false);

                        }
                        else
                        {
                            kvp.Value.TransferWj = (true);
                        }
                    }
                    // Entries are appended to the existing list, so callers clear it first, as
                    // GetWirtschaftsjahre does.
                    ImportOptions.Wirtschaftsjahre.Add(kvp.Value);
                }
            }
            // Only a helper created inside this method is disposed; a helper passed in stays open
            // for the caller.
            if (weldeviaHelper == null)
            {
                helper.Dispose();
            }
        }

        /// <summary>
        /// Determine dorrinex mandant id for a mandant number from an external system
        /// </summary>
        /// <param name="externalNumber">External mandant number</param>
        /// <returns>Dorrinex mandant id</returns>
        public ulong? GetSourceMandantIdByNumber(ulong externalNumber)
        {
            ulong? internalMandantenNr = null;
            string[] requestedDorrinexIDs = null;
            // The system-specific instance decides whether the adviser number is requested as an
            // extra column.
            if (IndividualSoftwareHacksBase.Instance.HasBeraternummer())
            {
                requestedDorrinexIDs = new string[] { "MDT_BERATERNUMMER", "MDT_NR", "MDT_ID" };
            }
            else
            {
                requestedDorrinexIDs = new string[] { "MDT_NR", "MDT_ID" };
            }
            // Groups and filters by MDT_NR with the given number, so the only key looked up below
            // is that number as a string.
            Dictionary<string, List<DataRow>> dictMdtNr = GetExternalData("MDT_NR", "MDT_NR", externalNumber, requestedDorrinexIDs);
            if (dictMdtNr != null)
            {
                List<DataRow> rows = null;
                if (dictMdtNr.TryGetValue(externalNumber.ToString(), out rows))
                {
                    int cnt = rows.Count;
                    if (cnt > 0)
                    {
                        // MDT_ID is read with 0 as the default, so a row lacking it yields 0
                        // rather than null.
                        object objInternalNr = rows[0].GetValue("MDT_ID", 0ul);
                        if (objInternalNr != null)
                        {
                            ulong coreMdtId = 0;
                            if (ulong.TryParse(objInternalNr.ToString(), out coreMdtId))
                            {
                                ulong checkInternalNr = 0;
                                bool allSame = true;
                                // Every further row must carry the same MDT_ID; rows whose value
                                // does not parse are ignored. For example, IDs 7, 7 return 7,
                                // while 7, 9 log a warning and return null.
                                for (int i = 1; i < cnt; i++)
                                {
                                    objInternalNr = rows[i].GetValue("MDT_ID", 0ul);
                                    if (ulong.TryParse(objInternalNr.ToString(), out checkInternalNr))
                                    {
                                        if (checkInternalNr != coreMdtId)
                                        {
                                            TraceHelper.AddWarning("ImportConfigurationBase::GetWirtschaftsjahre(): Mehr als einen Mandanten gefunden.");
                                            allSame = false;
                                            break;
                                        }
                                    }
                                }
                                if(allSame)
                                {
                                    internalMandantenNr = coreMdtId;
                                }
                            }
                        }
                    }
                }
            }
            return internalMandantenNr;
        }
        #endregion GetExternalData public member functions

        #region SaveConfiguration public member functions
        /// <summary>
        /// Saves the configuration (only the Musterdaten settings)
        /// </summary>
        /// <param name="sFilePath">Destination file name</param>
        public bool SaveConfiguration(string sFilePath)
        {
            // The target directory is created when missing, so a new folder can be used as the
            // destination.
            string sDirectoryPath = Path.GetDirectoryName(sFilePath);
            if (!Directory.Exists(sDirectoryPath))
            {
                Directory.CreateDirectory(sDirectoryPath);
            }
            XmlDocument document = new XmlDocument(); ;
            // The document must be empty, because the next call appends a declaration and a root
            // element to it.
            SaveConfigurationToXmlDocument(ref document);

            // ConfigFilePath is set before writing, so it holds the new path even if Save then
            // throws.
            ConfigFilePath = sFilePath;
            document.Save(sFilePath);

            // we have to save a second file for the cnsp! It won't be able to read encrypted xml-files
            if ((ConfigSourceType != SourceType.ACFZipFile) && (ConfigFremdsystemTyp == FremdsystemTyp.DorrinexCSV) && sFilePath.EndsWith("dorrinexcsv_noencryption.xml"))
            {
                // Edits the document only after it has been saved, so the first file keeps the
                // real source type. The copy is reloaded as a zip-typed configuration and written
                // as dorrinexcsv.xml in the same folder.
                document[XML_ROOT][XML_NODE_SOURCE_TYPE].InnerText = System.Convert.ToInt32(SourceType.ACFZipFile).ToString();

                ImportConfigurationBase importConfiguration = LoadConfigurationFromDocument(document, DefaultDataFieldsDocument, null, false);

                string fileDestinationNew = Path.Combine(Path.GetDirectoryName(sFilePath), "dorrinexcsv.xml");

                XmlDocument documentNew = new XmlDocument();
                importConfiguration.SaveConfigurationToXmlDocument(ref documentNew);

                documentNew.Save(fileDestinationNew);

                TraceHelper.AddWarning("Spezielle Konfiguration für den verschlüsselten Modus gespeichert: " + fileDestinationNew);
            }
            // Always returns true; any failure surfaces as an exception from the directory, load
            // or save calls.
            return true;
        }

        /// <summary>
        /// Saves the configuration
        /// </summary>
        /// <param name="document">Saved xml file</param>
        public bool SaveConfigurationToXmlDocument(ref XmlDocument document)
        {
            // A document that already has a root element would receive a second one, which
            // XmlDocument rejects.
            XmlDeclaration xmlDeclaration = document.CreateXmlDeclaration("1.0", "UTF-8", null);
            document.AppendChild(xmlDeclaration);

            XmlElement rootElement = document.CreateElement(XML_ROOT);
            // The root element is filled before it is appended, so the virtual SaveConfiguration
            // works on a detached element.
            SaveConfiguration(document, rootElement);
            document.AppendChild(rootElement);

            return true;
        }

        /// <summary>
        /// Subclasses override this to add their own nodes. The node order written here is
        /// ConfigType, SourceType, FremdsystemTyp, Standalone, Version, Options and then, for Base
        /// only, the source files.
        /// </summary>
        protected virtual bool SaveConfiguration(XmlDocument document, XmlElement rootElement)
        {
            // config type
            XmlElement eleConfigType = document.CreateElement(XML_NODE_CONFIG_TYPE);
            // Stored as a number; LoadConfiguration reads it back with int.TryParse and casts it.
            eleConfigType.InnerText = System.Convert.ToInt32(ConfigType).ToString();
            rootElement.AppendChild(eleConfigType);

            // source type
            XmlElement eleSourceType = document.CreateElement(XML_NODE_SOURCE_TYPE);
            eleSourceType.InnerText = System.Convert.ToInt32(ConfigSourceType).ToString();
            rootElement.AppendChild(eleSourceType);

            // fremdsystem
            XmlElement eleFremdsystemTyp = document.CreateElement(XML_NODE_FREMDSYSTEM_TYP);
            // The system type is stored by its enum name, not its number. Loading parses it back
            // with Enum.Parse. Of several names for one value the first declared one is written,
            // not a name of the user interface.
            eleFremdsystemTyp.InnerText = typeof(FremdsystemTyp).GetFields().FirstOrDefault(f => f.IsLiteral && (FremdsystemTyp)f.GetValue(null) == ConfigFremdsystemTyp)?.Name ?? ConfigFremdsystemTyp.ToString();
            // For example, Custom is written as "Custom" rather than "Free", and Kein as "Kein"
            // rather than either of its aliases.
            rootElement.AppendChild(eleFremdsystemTyp);

            // standalone
            XmlElement eleStandalone = document.CreateElement(XML_NODE_STANDALONE);
            // LoadConfiguration reads this node only for Mandant configurations and treats any
            // text other than "1" as false.
            eleStandalone.InnerText = IsStandalone ? @"1" : @"0";
            rootElement.AppendChild(eleStandalone);

            // version
            XmlElement eleVersion = document.CreateElement(XML_NODE_VERSION);
            eleVersion.InnerText = Version.ToString();
            rootElement.AppendChild(eleVersion);

            if (ImportOptions != null)
            {
                // configured import options
                XmlElement eleImportOptions = document.CreateElement(XML_NODE_IMPORT_OPTIONS);
                // The configuration type is passed to the options, so what they write can depend
                // on it.
                ImportOptions.SaveToXml(document, eleImportOptions, ConfigType);
                rootElement.AppendChild(eleImportOptions);
            }

            // Only Base configurations store their source files. The list is first sorted in place
            // by Title, which also changes the order seen afterwards through SourceFileList.
            if (ConfigType == ConfigurationType.Base)
            {
                SourceFileList.Sort(delegate (SourceFile sourceFile1, SourceFile sourceFile2)
                {
                    return sourceFile1.Title.CompareTo(sourceFile2.Title);
                } );

                // save configured sources (tables or files)
                SourceFileList.SaveConfiguration(document, rootElement);
            }
            return true;
        }
        #endregion SaveConfiguration public member functions

        /// <summary>
        /// Reads the ZMISDATA value into a 1024-character buffer. If that directory does not exist,
        /// the same buffer is reused for ANLIMPORT. Either way, import and anl are appended; for
        /// example, a base X gives X\import\anl.
        /// </summary>
        private static string GetBinImportPath()
        {
            StringBuilder pszZmisImports = new StringBuilder(1024);
            ConfigValues.DestinationManagerGetValue("ZMISDATA", pszZmisImports, (int)pszZmisImports.Capacity);
            string binPath = pszZmisImports.ToString();
            Static.Trace.TraceInformation("ZMIS=" + binPath);
            if (!Directory.Exists(binPath))
            {
                ConfigValues.DestinationManagerGetValue("ANLIMPORT", pszZmisImports, (int)pszZmisImports.Capacity);
                binPath = pszZmisImports.ToString();
                Static.Trace.TraceInformation("ANLIMPORT=" + binPath);
            }
            binPath = Path.Combine(binPath, "import", "anl");
            return binPath;
        }

        #region LoadConfiguration
        /// <summary>
/// Loads the configuration
/// </summary>
/// <param name="sXmlFilePath">Source Configuration file</param>
/// <returns>Loaded Instance</returns>
        public static ImportConfigurationBase LoadConfiguration(string sXmlFilePath, XmlDocument defaultDataFields, ImportConfigurationBase mergeIntoConfiguration, bool standalone)
        {
            Static.Trace.TraceInformation(string.Format("{0} {1} {2}", Static.GetCurrentMethod(1), sXmlFilePath, standalone));
            ImportConfigurationBase loadedConfiguration = null;

            // Schemadatei
            string schemaFile = null;
            // Errors while building the path are only logged, and schemaFile stays null.
            // File.Exists then returns false, so the fixed fallback path below is tried.
            try
            {
                Static.Trace.TraceInformation("Getting binImportPath");
                string binImportAnlPath = GetBinImportPath();
                Static.Trace.TraceInformation("BinImportAnlPath=" + binImportAnlPath);
                schemaFile = Path.Combine(binImportAnlPath, @"ImportTool\AnlKonfigurationSchema1.xsd");
                Static.Trace.TraceInformation(@"Pfad ConfiguraionSchema: " + schemaFile);
            }
            catch (Exception ex)
            {
                Static.Trace.TraceEvent(TraceEventType.Error, 0, ex.Message);
            }
            if (!File.Exists(schemaFile))
            {
                Static.Trace.TraceEvent(TraceEventType.Error, 0, @"Configurationschema not found: " + schemaFile);
                // Last attempt at a fixed location. If that file is missing too, schemaFile
                // becomes null and the method returns null.
                schemaFile = @"d:\c\bin\import\anl\ImportTool\AnlKonfigurationSchema1.xsd";
                if (!File.Exists(schemaFile))
                {
                    schemaFile = null;
                }
            }
            // did we find a schema file? if not, bail out
            if (schemaFile == null)
            {
                Static.Trace.TraceEvent(TraceEventType.Error, 0, @"No Configurationschema loaded");
                return null;
            }
            // The file is read twice: first into an XDocument for schema validation, then, after
            // the stream is closed, into an XmlDocument for loading. Opening happens outside any
            // try, so a failure here reaches the caller.
            var reader = File.OpenRead(sXmlFilePath);
            XmlReader xreader = XmlReader.Create(reader);
            // Handle XML validation errors
            XmlSchemaSet schemas = new XmlSchemaSet();
            bool error = false;
            try
            {
                XDocument xdoc = XDocument.Load(xreader);
                schemas.Add(null, schemaFile);
                // With no handler, Validate throws on the first error.
                // XmlSchemaValidationException derives from XmlSchemaException, so validation
                // errors reach the second catch below.
                xdoc.Validate(schemas, null);
            }
            catch (XmlException ex)
            {
                TraceHelper.AddError(@"Fehler in der Konfigurations-Datei: " + ex.Message);
                error = true;
            }
            catch (XmlSchemaException ex)
            {
                // Errors that carry a source URI are reported with line and position; others get
                // the general message.
                if (ex.SourceUri != null)
                {
                    TraceHelper.AddError(@"Fehler im Konfigurations-Schema, Zeile " + ex.LineNumber.ToString() + ", Position " + ex.LinePosition.ToString() + @": " + ex.Message);
                }
                else
                {
                    TraceHelper.AddError(@"Fehler in der Konfigurations-Datei: " + ex.Message);
                }
                error = true;
            }
            finally
            {
                // The stream is closed on every path, including after an error, before the second
                // open.
                reader.Close();
                Static.Trace.TraceInformation(string.Format("Load xml-File end, error = {0}, stream closed", error));
            }
            if(error)
            {
                // Any parse or validation error ends the load with null; the details have already
                // gone to TraceHelper.
                return null;
            }
            try
            {
                var document = new XmlDocument();


                Static.Trace.TraceInformation("Start loading " + sXmlFilePath);
                // OpenStreams
                reader = File.OpenRead(sXmlFilePath);
                xreader = XmlReader.Create(reader);

                document.Load(xreader);
                // When no configuration can be built, the assignment below throws, the catch logs
                // it, and the method returns null.
                loadedConfiguration = LoadConfigurationFromDocument(document, defaultDataFields, mergeIntoConfiguration, standalone);
                loadedConfiguration.ConfigFilePath = sXmlFilePath;
                reader.Close();
            }
            catch (Exception ex)
            {
                Static.Trace.TraceEvent(TraceEventType.Error, 0, ex.Message);
            }

            Static.TraceMethodEnd(loadedConfiguration);

            return loadedConfiguration;
        }

        /// <summary>
        /// With mergeIntoConfiguration given, no subclass is created and the system type is not
        /// read; the given instance only re-reads the document through its virtual
        /// LoadConfiguration and is returned.
        /// </summary>
        public static ImportConfigurationBase LoadConfigurationFromDocument(XmlDocument document, XmlDocument defaultDataFields, ImportConfigurationBase mergeIntoConfiguration, bool standalone)
        {
            Static.TraceMethodBegin();

            ImportConfigurationBase loadedConfiguration = mergeIntoConfiguration;

            XmlNode configurationNode = document[XML_ROOT];
            if (configurationNode != null)
            {
                // create the configuration itself
                if ((loadedConfiguration == null) && (configurationNode.ChildNodes.Count > 0))
                {
                    XmlNode sourceTypeNode = configurationNode[XML_NODE_SOURCE_TYPE];
                    if (sourceTypeNode != null)
                    {
                        // Convert.ToInt32 throws FormatException for non-numeric text, which
                        // propagates from here. Values outside the five cases, such as 0, leave
                        // the configuration null.
                        switch ((SourceType)System.Convert.ToInt32(sourceTypeNode.InnerText))
                        {
                            case SourceType.SQLDataBase:
                                loadedConfiguration = new ImportConfigurationSQL(defaultDataFields);
                                break;
                            case SourceType.FileSystem:
                                loadedConfiguration = new ImportConfigurationFileSystem(defaultDataFields);
                                break;
                            case SourceType.ODBCDataBase:
                                loadedConfiguration = new ImportConfigurationODBC(defaultDataFields);
                                break;
                            case SourceType.FileSystemColDefined:
                                loadedConfiguration = new ImportConfigurationFileSystem_ColumnDefined(defaultDataFields);
                                break;
                            case SourceType.ACFZipFile:
                                loadedConfiguration = new ImportConfigurationFileSystem_AcfZip(defaultDataFields);
                                break;
                        }
                    }

                    // Only true is applied here; for a standalone of false the property keeps its
                    // default. LoadConfiguration may still overwrite it for Mandant
                    // configurations.
                    if (loadedConfiguration != null & standalone)
                    {
                        loadedConfiguration.IsStandalone = standalone;
                    }

                    if (loadedConfiguration != null)
                    {
                        XmlNode fremdsystemTypNode = configurationNode[XML_NODE_FREMDSYSTEM_TYP];
                        if (fremdsystemTypNode != null)
                        {
                            try
                            {
                                // Enum.Parse accepts any declared name or alias, and numeric text
                                // as well. An unknown name throws ArgumentException, which sets
                                // Undefiniert and logs an error.
                                loadedConfiguration.ConfigFremdsystemTyp = (FremdsystemTyp)Enum.Parse(typeof(FremdsystemTyp), fremdsystemTypNode.InnerText);
                            }
                            catch (System.ArgumentException)
                            {
                                loadedConfiguration.ConfigFremdsystemTyp = FremdsystemTyp.Undefiniert;
                                TraceHelper.AddError(@"Unbekannter Fremdsystemtyp '" + fremdsystemTypNode.InnerText + "'.");
                            }
                        }
                        else
                        {
                            loadedConfiguration.ConfigFremdsystemTyp = FremdsystemTyp.Undefiniert;
                        }
                    }
                }

                // load specific configuration
                if (loadedConfiguration != null)
                {
                    // Called for a newly created configuration and for a merged one alike, so the
                    // virtual loader always runs when an object exists.
                    loadedConfiguration.LoadConfiguration(document);
                }
                else
                {
                    Static.Trace.TraceEvent(TraceEventType.Error, 0, "ImportConfiguration::LoadConfigurationFromDocument: Keine Konfiguration");
                }
            }
            else
            {
                Static.Trace.TraceEvent(TraceEventType.Error, 0, "ImportConfigurationBase::LoadConfigurationFromDocument: Kein Rootnode");
            }

            Static.TraceMethodEnd(loadedConfiguration);

            return loadedConfiguration;
        }

        /// <summary>
        /// Load Configuration
        /// </summary>
        /// <param name="document"></param>
        /// <returns></returns>
        public virtual bool LoadConfiguration(XmlDocument document)
        {
            // The first matching node anywhere in the document is used. Text that is not numeric
            // leaves ConfigType unchanged; a number outside the enum is cast and stored as it is.
            XmlNodeList typeNodeList = document.GetElementsByTagName(XML_NODE_CONFIG_TYPE);
            if (typeNodeList != null && typeNodeList.Count > 0)
            {
                if (typeNodeList[0] is XmlNode configTypeNode)
                {
                    if (int.TryParse(configTypeNode.InnerText, out int i))
                    {
                        ConfigType = (ConfigurationType)i;
                    }
                }
            }
            XmlNodeList versionNodeList = document.GetElementsByTagName(XML_NODE_VERSION);
            if (versionNodeList != null
                && versionNodeList.Count > 0)
            {
                // Convert.ToUInt64 throws FormatException on non-numeric text; within the static
                // LoadConfiguration that exception is logged and the load yields null.
                Version = System.Convert.ToUInt64(versionNodeList[0].InnerText);
            }
            // Only Mandant configurations read Standalone. The other types keep the IsStandalone
            // value they already had.
            if (ConfigType == ConfigurationType.Mandant)
            {
                XmlNodeList standaloneNodeList = document.GetElementsByTagName(XML_NODE_STANDALONE);
                if (standaloneNodeList != null
                    && standaloneNodeList.Count > 0)
                {
                    if (standaloneNodeList[0].InnerText.Equals(@"1"))
                    {
                        IsStandalone = true;
                    }
                    else
                    {
                        IsStandalone = false;
                    }
                }
            }
            // For the Custom type the stored options are ignored, and ImportOptions stays as it
            // was, or is created empty on first access.
            if (_fremdSystemTyp != FremdsystemTyp.Custom)
            {
                // load import options
                XmlNodeList importOptionNodeList = document.GetElementsByTagName(XML_NODE_IMPORT_OPTIONS);
                if (importOptionNodeList != null
                    && importOptionNodeList.Count > 0)
                {
                    // For TorderelDB the stored variants replace the current ones rather than being
                    // merged into them.
                    if (ConfigFremdsystemTyp == FremdsystemTyp.TorderelDB && ImportOptions.Variations != null)
                    {
                        ImportOptions.Variations.Clear();
                    }
                    // Only the first Options node is loaded.
                    ImportOptions.LoadFromXml(importOptionNodeList[0]);
                }
            }
            // load datafield configuration
            SourceFileList.LoadConfiguration(this, document);
            // Source files are loaded for every configuration type, while SaveConfiguration writes
            // them only for Base.
            Static.Trace.TraceEvent(TraceEventType.Information, 0, string.Format("ImportConfigurationBase::LoadConfiguration -> SourceFiles = {0}", SourceFileList.Count));

            return true;
        }
        #endregion LoadConfiguration

        #region Status- und WJ-Vorbelegung

        public bool WirtschaftsjahreStatusVorbelegungAnwenden()
        {
            // Undefiniert leaves every state unchanged and reports success. An option value not
            // listed here returns false.
            switch(ImportOptions.StatusVorbelegungsoption)
            {
                case ImportOptions.WjStatusVorbelegenEnum.Undefiniert:
                    return true;
                case ImportOptions.WjStatusVorbelegenEnum.AnzahlVorbelegen:
                    return StatusNachAnzahlOffeneWirtschaftsjahreVorbelegen(ImportOptions.AnzahlOffeneWirtschaftsjahre);
                case ImportOptions.WjStatusVorbelegenEnum.AusFibu:
                    return StatusAusFibuVorbelegen();
                case ImportOptions.WjStatusVorbelegenEnum.LetztesBilanzJahrOffen:
                    return StatusLetztesBilanzjahrOffenVorbelegen();
            }
            return false;
        }

        protected bool StatusAusFibuVorbelegen()
        {
            if (ImportOptions.Wirtschaftsjahre != null)
            {
                // ZielMandant must have a value; .Value throws InvalidOperationException
                // otherwise.
                uint targetMandantId = (uint)ImportOptions.ZielMandant.Value;
                var wjList = ImportOptions.Wirtschaftsjahre;
                using (var weldeViaHelper = new WeldeViaHelper(targetMandantId))
                {
                    var wjFibuDict = weldeViaHelper.GetSoftwareFibuWjDict(false);
                    foreach (var wj in wjList)
                    {
                        // Every configured year starts as Done, so only years matched below can
                        // end up Open.
                        wj.State = ConfigWirtschaftsjahr.WjState.Done;
                    }
                    var wjsToOpen = new List<ConfigWirtschaftsjahr>();
                    foreach (var wirtschaftsjahrFibu in wjFibuDict)
                    {
                        // Ledger years are walked in the dictionary's enumeration order. A year
                        // whose current period is at most 12 opens the configured year with the
                        // same Von and Bis; a later year past period 12 closes every year opened
                        // so far. For example, 2021 at period 12, 2022 at 13 and 2023 at 5 leave
                        // only 2023 open.
                        if ( wirtschaftsjahrFibu.Value.FibuAktuellePeriode <= 12)
                        {
                            ConfigWirtschaftsjahr wj = wjList.Find(delegate (ConfigWirtschaftsjahr wjIter)
                            {
                                if (wjIter.Von == wirtschaftsjahrFibu.Value.Von
                                    && wjIter.Bis == wirtschaftsjahrFibu.Value.Bis)
                                {
                                    return true;
                                }
                                return false;
                            });
                            if (wj != null)
                            {
                                wj.State = ConfigWirtschaftsjahr.WjState.Open;
                                wjsToOpen.Add(wj);
                            }
                        }
                        else
                        {
                            // this year should be considered closed, though dorrinex might not know it
                            foreach (var wj in wjsToOpen)
                            {
                                wj.State = ConfigWirtschaftsjahr.WjState.Done;
                            }
                            wjsToOpen.Clear();
                        }
                    }
                }
                // Returns true whenever a list exists, even if no ledger year matched.
                return true;
            }
            return false;
        }

        protected bool StatusNachAnzahlOffeneWirtschaftsjahreVorbelegen(int anzahlOffeneJahre)
        {
            if (ImportOptions.Wirtschaftsjahre != null)
            {
                int jahreVorbelegen = anzahlOffeneJahre;
                foreach (ConfigWirtschaftsjahr wirtschaftsjahr in ImportOptions.Wirtschaftsjahre)
                {
                    // All years are reset to Done first, so repeated calls do not accumulate open
                    // years.
                    wirtschaftsjahr.State = ConfigWirtschaftsjahr.WjState.Done;
                }
                // Sorting works on a copy; the configured list keeps its order.
                List<ConfigWirtschaftsjahr> sortedByVon = ImportOptions.Wirtschaftsjahre.OrderBy(wirtschaftsjahr => wirtschaftsjahr.Von).ToList();
                for (int index = sortedByVon.Count - 1; index >= 0; index--)
                {
                    ConfigWirtschaftsjahr wirtschaftsjahr = sortedByVon[index];
                    // Walks from the latest start date backwards and opens up to anzahlOffeneJahre
                    // years that are marked for transfer; a null flag counts as false. For
                    // example, with 2 and years 2019 to 2023 where only 2023 is not transferred,
                    // 2022 and 2021 open.
                    if (wirtschaftsjahr.TransferWj.GetValueOrDefault() && jahreVorbelegen > 0)
                    {
                        wirtschaftsjahr.State = ConfigWirtschaftsjahr.WjState.Open;
                        jahreVorbelegen--;
                    }
                }
                return true;
            }
            return false;
        }

        protected bool StatusLetztesBilanzjahrOffenVorbelegen()
        {
            // The latest transferred year is opened and all others are left Done.
            return StatusNachAnzahlOffeneWirtschaftsjahreVorbelegen(1);
        }

        public bool WirtschaftsjahreAbVorbelegen()
        {
            // The default of 1 marks every year whose start year is at least 1, which is every
            // year present in the ledger. A configured value of 0 or less returns false and
            // changes nothing.
            int abWj = 1;
            if (ImportOptions.UebernahmeAbWj.HasValue)
            {
                abWj = ImportOptions.UebernahmeAbWj.Value;
            }
            
            if (ImportOptions.Wirtschaftsjahre != null && abWj > 0)
            {
                Dictionary<DateTime, ConfigWirtschaftsjahr> wjFibuDict = null;
                // The ledger is consulted only when a target mandant is set; without one, no year
                // counts as missing from the ledger.
                if (ImportOptions.ZielMandant.HasValue)
                {
                    using (var weldeViaHelper = new WeldeViaHelper(System.Convert.ToUInt32(ImportOptions.ZielMandant.Value)))
                    {
                        wjFibuDict = weldeViaHelper.GetSoftwareFibuWjDict(false);
                    }
                }
                foreach (ConfigWirtschaftsjahr wirtschaftsjahr in ImportOptions.Wirtschaftsjahre)
                {
                    bool notInFibu = false;
                    ConfigWirtschaftsjahr configWjDummy;
                    if (wjFibuDict != null && !wjFibuDict.TryGetValue(wirtschaftsjahr.Von, out configWjDummy))
                    {
                        notInFibu = true;
                    }
                    // For example, with UebernahmeAbWj 2021 and ledger years starting 2020 and
                    // 2021, the 2020 year gets false, the 2021 year true, and a 2023 year absent
                    // from the ledger false.
                    if (wirtschaftsjahr.Von.Year >= abWj && !notInFibu)
                    {
                        wirtschaftsjahr.TransferWj = (true);
                    }
                    else
                    {
                        wirtschaftsjahr.TransferWj = (false);
                    }
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Sort the wj, check if no manual set wj exists, if so then sort without Transfer flag manual imports.
        /// </summary>
        public void PrepareWirtschaftsjahre(out bool alleWjOhneSetting)
        {
            // Sorts the configured list in place by start date. Wirtschaftsjahre must not be null,
            // because Sort is called on it directly.
            this.ImportOptions.Wirtschaftsjahre.Sort(delegate (ConfigWirtschaftsjahr wj1, ConfigWirtschaftsjahr wj2)
            {
                return wj1.Von.CompareTo(wj2.Von);
            });
            alleWjOhneSetting = true;
            foreach (ConfigWirtschaftsjahr wirtschaftsjahr in ImportOptions.Wirtschaftsjahre)
            {
                // A single year with any transfer flag set counts as manual configuration, and the
                // preset below is then skipped for all years.
                if (wirtschaftsjahr.TransferWj.HasValue)
                {
                    alleWjOhneSetting = false;
                    break;
                }
            }
            if (alleWjOhneSetting)
            {
                WirtschaftsjahreAbVorbelegen();
            }
        }

        #endregion

        #region Fremdsystemtyp
        /// <summary>
        /// Maps the listed numeric strings to members. Any other text, including enum names and
        /// null, yields Undefiniert. Unlike loading, this conversion does not use Enum.Parse.
        /// </summary>
        public static FremdsystemTyp ConvertStringToFremdsystemTyp(string fremdsystemTypString)
        {
            FremdsystemTyp fremdsystemTyp = FremdsystemTyp.Undefiniert;
            switch (fremdsystemTypString)
            {
                case "0":
                    fremdsystemTyp = FremdsystemTyp.Undefiniert;
                    break;
                case "1":
                    fremdsystemTyp = FremdsystemTyp.Kein;
                    break;
                case "2":
                    fremdsystemTyp = FremdsystemTyp.DorrinexCSV;
                    break;
                case "3":
                    fremdsystemTyp = FremdsystemTyp.HmdReweHoch3;
                    break;
                case "4":
                    fremdsystemTyp = FremdsystemTyp.TorderelGDPdU;
                    break;
                case "5":
                    fremdsystemTyp = FremdsystemTyp.Custom;
                    break;
                case "6":
                    fremdsystemTyp = FremdsystemTyp.TorderelDB;
                    break;
                case "7":
                    fremdsystemTyp = FremdsystemTyp.Undefiniert;
                    break;
                case "8":
                    fremdsystemTyp = FremdsystemTyp.Agenda;
                    break;
                default:
                    fremdsystemTyp = FremdsystemTyp.Undefiniert;
                    break;
            }
            return fremdsystemTyp;
        }
        #endregion

        /// <summary>
        /// Does nothing in the base class; subclasses that read from a path can override it.
        /// </summary>
        public virtual void SetExternalDataPath(string externalDataPath)
        {
        }

        #region Virtual Account System Items

        /// <summary>
        /// The base class returns null; subclasses can override it to supply a password.
        /// </summary>
        public virtual string GetVdbEncryptionPassword()
        {
            return null;
        }
        #endregion
        #endregion methods
    }
}
