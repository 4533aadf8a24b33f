/*
 * Moves asset data between external sources, an intermediate VistaDB file and the target software.
 * Convert reads the configured sources once via ReadSourceData, which routes rows by type into the
 * master-data, fiscal-year and asset managers, and then writes those managers, the serialized
 * configuration and the source-file timestamps into a freshly created database.
 * ConvertToDorrinexDta writes the same read data to a semicolon CSV file instead. ReadVistaDB
 * loads such a database back into the managers, and ImportToSoftware pushes them into the target
 * through a SoftwareImportHelper. The steps share the connection, configuration and progress
 * fields, and the _dataLoaded flag.
 */
using VistaDB;
using VistaDB.Provider;
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Xml;
using Common.Business.Anl.ImportTool.Configuration;
using static Common.Business.Anl.ImportTool.Configuration.DataField;
using System.Threading;
using System.Linq;
using System.Data.Common;
using Common.Business.Anl.ImportTool.Convert.Protokoll;
using static Common.Business.Anl.ImportTool.Configuration.ImportOptions;
using Ionic.Zip;
using Common.Business.Anl.ImportTool.Helper;
using Common.Business.Anl.ImportTool.IndividualSoftwareHacks;
using Dorrinex.Sys.Win32;
using Dorrinex.Configuration;
using Dorrinex.Framework.Base;

namespace Common.Business.Anl.ImportTool.Convert {
    /// <summary>
    /// Keeps one connection, one configuration and one set of in-memory managers per instance, so
    /// its methods are meant to run one after another on the same instance rather than in parallel.
    /// </summary>
    public class VistaDBConverter
    {
        // constants
        private const string CONFIG_TABLE_NAME = "Configuration";
        /// <summary>
        /// Holds the whole import configuration as one XML text; WriteConfigurationToDb replaces it
        /// and ReadConfigurationFromDb reads only the first row back.
        /// </summary>
        private const string COL_XML_CONFIG = "XmlConfig";
        /// <summary>
        /// Holds the external mandant id as BigInt; ReadConverterSettings treats null or values of
        /// zero and below as "no id".
        /// </summary>
        private const string COL_EXTERNE_MANDANT_ID = "XmlExterneMandantId";

        /// <summary>
        /// Shared guard for ReadSourceData and ReadVistaDB: once either has run, both return
        /// without reading again, so a second conversion on the same instance reuses the data
        /// already in memory.
        /// </summary>
        bool _dataLoaded = false;
        /// <summary>
        /// Target database or CSV path; ConvertToDorrinexDta and the first ConvertToDorrinexDta
        /// overload overwrite the constructor value.
        /// </summary>
        string _dataBasePath;
        /// <summary>
        /// Base folder used to resolve source file titles when timestamps are stored in Convert and
        /// compared in IsAnyFileOrConfigUpdated; it stays null when the constructor gets an empty
        /// path.
        /// </summary>
        readonly string _directory;
        readonly string _vistaDBFileNameWithoutPath;

        /// <summary>
        /// A null field means no connection object; the connect-on-demand checks in several methods
        /// rely on DisconnectFromVistaDb setting it back to null.
        /// </summary>
        VistaDBConnection _dbConnection = null;

        WirtschaftsgutVerwaltung _wirtschaftsgutVerwaltung = new WirtschaftsgutVerwaltung();
        WirtschaftsjahrVerwaltung _wirtschaftsjahrVerwaltung = new WirtschaftsjahrVerwaltung();
        StammDaten _stammdaten = new StammDaten();
        /// <summary>
        /// Caches filled by an import and handed to the next import through InitByConverter;
        /// ImportToSoftware passes them to the helper and stores the helper's updated maps back
        /// here.
        /// </summary>
        Dictionary<KeyValuePair<ulong, ulong>, WirtschaftsgutStamm> _wgStammCache = null;
        Dictionary<KeyValuePair<string, DateTime>, string> _iabCache = null;

        /// <summary>
        /// Created afresh in every connect; it is used to create its own bookkeeping table, to hold
        /// per-table schema versions and to store source file change dates.
        /// </summary>
        DBInfo _dbInfo = null;

        /// <summary>
        /// Both debug paths stay null unless the ini file in the constructor enables them; a null
        /// path switches the matching debug output off.
        /// </summary>
        string _readSourcesDebugFilePath = null;
        string _writeImportConfigurationXMLDebugFilePath = null;

        internal WirtschaftsgutVerwaltung WirtschaftsgutVerwaltung
        {
            get
            {
                return _wirtschaftsgutVerwaltung;
            }
        }

        public WirtschaftsjahrVerwaltung WirtschaftsjahrVerwaltung
        {
            get
            {
                return _wirtschaftsjahrVerwaltung;
            }
        }

        internal StammDaten Stammdaten
        {
            get { return _stammdaten; }
        }

        ImportConfigurationBase _configuration = null;

        public ImportConfigurationBase Configuration
        {
            get
            {
                return this._configuration;
            }
        }

        /// <summary>
        /// Passed to the import helper; only the Individuell mode makes ImportToSoftware forward
        /// WgImportSelection to the asset manager.
        /// </summary>
        public WirtschaftsgutImportModus WgImportModus { get; set; }

        public bool BestehendeStammDatenBeibehalten { get; set; }

        public WgNummernListe<bool> WgImportSelection { get; set; }

        /// <summary>
        /// Set from the first mandant filter entry in Convert or from the stored configuration row
        /// in ReadConverterSettings; when set, WriteConfigurationToDb stores it next to the XML.
        /// </summary>
        public ulong? ExterneMandantId { get; private set; }

        /// <summary>
        /// When true, Convert writes no database at all for a source that yields no assets and
        /// removes the then-empty target folders.
        /// </summary>
        public bool LeereMandantenIgnorieren { get; set; }

        public bool WgFestschreiben { get; set; }

        /// <summary>
        /// Must be set before any conversion or import, because SetProgressCaption and the closing
        /// Hide calls use it without a null check.
        /// </summary>
        IProgress _progress = null;

        /// <summary>
        /// Set only by ConvertThreaded and never cleared, so a later synchronous Convert on the
        /// same instance invokes the same handler again.
        /// </summary>
        KonvertierungEndeEvent _endeHandler = null;

        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="vdbFilePath">Pfad der VistaDB-Datei</param>
        public VistaDBConverter(string vdbFilePath)
        {
            // An empty path leaves both the directory and the database path null; they must then
            // be set through a ConvertToDorrinexDta overload before any file access.
            if (vdbFilePath.Length > 0)
            {
                _directory = Path.GetDirectoryName(vdbFilePath);
                this._dataBasePath = vdbFilePath;
            }

            // Check for debug log file activation in system-wide Todebug.ini file
            string appDataPath = Path.Combine(
                Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                    "DORRINEX"), 
                "Todebug.ini");
            // Debug output is configured only when an ini file exists in the user's
            // application-data folder; otherwise both debug paths stay null.
            if (File.Exists(appDataPath))
            {
                IniFile todebugConfiguration = new IniFile(appDataPath);

                // A non-zero ImportToolDebugLog flag points both debug logs into the profile
                // folder; explicit paths read below override each of them separately.
                if (todebugConfiguration.ReadIniInt32("ANL", "ImportToolDebugLog", 0) != 0)
                {
                    string logFileLocation = ProfileHelper.GetProfileLocation(new ProfileContext(ProfileType.TYASOFT, ModuleNumber.ANL, 0, "ImportToolDebugLog"));
                    _readSourcesDebugFilePath = logFileLocation + "/importtooldebug.log";
                    _writeImportConfigurationXMLDebugFilePath = logFileLocation + "/importtooldebugconfiguration.log";
                }

                // An empty value leaves the path chosen above, or null, unchanged.
                string readSourcesDebugFilePath = todebugConfiguration.ReadIni("ANL", "ReadSourcesDebugFilePath", "");
                if (readSourcesDebugFilePath.Length > 0)
                {
                    _readSourcesDebugFilePath = readSourcesDebugFilePath;
                }

                string writeImportConfigurationXMLDebugFilePath = todebugConfiguration.ReadIni("ANL", "WriteImportConfigurationXMLDebugFilePath", "");
                if (writeImportConfigurationXMLDebugFilePath.Length > 0)
                {
                    _writeImportConfigurationXMLDebugFilePath= writeImportConfigurationXMLDebugFilePath;
                }
            }
        }

        /// <summary>
        /// Übergibt eine VistaDBConverter-Instanz, die die gleichen WG-Stammdaten und IABs benutzt wie vorhin
        /// die this-Instanz.
        /// </summary>
        /// <param name="converter">Instanz, die die alten Daten hält</param>
        public void InitByConverter(VistaDBConverter converter)
        {
            // Assignment shares the same dictionary objects, so the next import adds to the caches
            // of the earlier instance instead of starting empty; a null converter leaves the
            // caches as they are.
            if (converter != null)
            {
                this._wgStammCache = converter._wgStammCache;
                this._iabCache = converter._iabCache;
            }
        }

        /// <summary>
        /// Konvertiert asynchron Daten in eine Datanorm-Datei
        /// </summary>
        /// <param name="filePath">Pfad der Quelldatei</param>
        /// <param name="configuration">Konfiguration</param>
        /// <param name="progress">Interface-Referenz für Fortschrittsanzeige (Ladebalken)</param>
        /// <returns>Konversionserfolgsstatus</returns>
        public bool ConvertToDorrinexDtaThreaded(string filePath, ImportConfigurationBase configuration, IProgress progress)
        {
            // Fields are set before the thread starts because the parameterless
            // ConvertToDorrinexDta reads them.
            _dataBasePath = filePath;
            _configuration = configuration;
            _progress = progress;
            
            // Returns true as soon as the thread starts; the caller learns of the end only through
            // the progress Hide call, since this path sets no end handler.
            Thread convThread = new Thread(ConvertToDorrinexDta);
            convThread.Start();

            return true;
        }

        /// <summary>
        /// Konvertiert Daten in eine Datanorm-Datei
        /// </summary>
        /// <param name="filePath">Pfad der Quelldatei</param>
        /// <param name="configuration">Konfiguration</param>
        /// <param name="progress">Interface-Referenz für Fortschrittsanzeige (Ladebalken)</param>
        /// <returns>Konversionserfolgsstatus</returns>
        public bool ConvertToDorrinexDta(string filePath, ImportConfigurationBase configuration, IProgress progress)
        {
            _dataBasePath = filePath;
            _configuration = configuration;
            _progress = progress;

            ConvertToDorrinexDta();

            return true;
        }

        /// <summary>
        /// Konvertiert Daten in eine Datanorm-Datei
        /// </summary>
        public void ConvertToDorrinexDta()
        {
            // Existierende DB löschen
            if (File.Exists(_dataBasePath))
            {
                // The target path is cleared first so the CSV written below replaces any earlier
                // output.
                File.Delete(_dataBasePath);
            }

            // Die Daten aus der Quelle lesen
            this.ReadSourceData();

            // Auf jeden Fall den CSV-Reader füllen
            CsvReader daFrontCsv = new CsvReader();

            // Wirtschaftsjahre holen und ignorieren, falls Rumpfwirtschaftsjahr
            if (this._configuration.ImportOptions.Wirtschaftsjahre != null)
            {
                // Only a single configured fiscal year is added, appended to the list returned for
                // mandant 0; with several configured years the fiscal-year list is left as read.
                if (this._configuration.ImportOptions.Wirtschaftsjahre.Count == 1)
                {
                    ImportTool.Configuration.ConfigWirtschaftsjahr configWj = _configuration.ImportOptions.Wirtschaftsjahre[0];

                    List<Wirtschaftsjahr> wjJahre = this._wirtschaftsjahrVerwaltung.GetWirtschaftsjahre(0);
                    if (wjJahre != null)
                    {
                        Wirtschaftsjahr wj = new Wirtschaftsjahr();
                        wj.Von = configWj.Von;
                        wj.Bis = configWj.Bis;

                        // The year carries only Von and Bis, so any other fields keep their
                        // defaults in the CSV output.
                        wjJahre.Add(wj);
                    }
                }
            }

            // Wirtschaftsgüter in den csv-Reader speichern
            this._wirtschaftsgutVerwaltung.SaveToDta(daFrontCsv, _wirtschaftsjahrVerwaltung);
            
            // Schreiben in die .dta-Datei
            daFrontCsv.WriteCsv(_dataBasePath, '"', ';');

            // Hiding the progress display is the end signal for the threaded variant.
            _progress.Hide();
        }

        /// <summary>
        /// Verbindung mit der VistaDB aufbauen
        /// </summary>
        /// <returns>Erfolgsstatus (immer true)</returns>
        public bool ConnectToVistaDb()
        {
            // A null configuration yields a null password, which the overload treats as an
            // unencrypted database.
            string password = _configuration?.GetVdbEncryptionPassword();
            return ConnectToVistaDb(password);
        }

        /// <summary>
        /// Verbindung mit der VistaDB aufbauen
        /// </summary>
        /// <param name="vistaDbPassword">Optionales Datenbankpasswort</param>
        /// <returns>Erfolgsstatus (immer true)</returns>
        public bool ConnectToVistaDb(string vistaDbPassword)
        {
            // An already open connection is reused, so the password argument is ignored in that
            // case and schema checks and settings are not read again.
            if (this.IsConnectedToVistaDb())
            {
                return true;
            }
            
            // Verbindung mit der VistaDB-Datenbank aufbauen
            string connectionString = "Data Source='" + this._dataBasePath + "';Open Mode=ExclusiveReadWrite;Pooling=false;";

            // The password is appended as a plain key/value pair; exclusive open mode and disabled
            // pooling make Close release the file for the next connect.
            if (!string.IsNullOrEmpty(vistaDbPassword))
            {
                connectionString += "Password=" + vistaDbPassword + ";";
            }

            // DBInfo is bound to the new connection before the database exists; it is used only
            // after Open below.
            this._dbConnection = new VistaDBConnection(connectionString);
            _dbInfo = new DBInfo(_dbConnection);

            // A missing file must first be created with a CREATE DATABASE command; single quotes
            // in the path and password are doubled so they stay inside the SQL string literals.
            if (!File.Exists(this._dataBasePath))
            {
                // Wenn die DB noch nicht existiert, muss sie zuerst mit einem VistaDBCommand angelegt werden
                string createString = "CREATE DATABASE '" + this._dataBasePath.Replace("'", "''") + "'";

                if (!string.IsNullOrEmpty(vistaDbPassword))
                {
                    createString += ", PASSWORD '" + vistaDbPassword.Replace("'", "''") + "'";
                }

                VistaDBCommand vistaDbCommand = new VistaDBCommand(createString, this._dbConnection);
                // Running the create command on a closed connection is how the file gets created;
                // Open below then opens the new file.
                vistaDbCommand.ExecuteScalar();
            }

            // Order matters: the bookkeeping table must exist before CreateOrUpdateAllTables asks
            // it for table versions, and the Configuration table must exist before
            // ReadConverterSettings selects from it.
            this._dbConnection.Open();
            _dbInfo.CreateTable();
            this.CreateOrUpdateAllTables();
            ReadConverterSettings();

            return true;
        }

        /// <summary>
        /// Eine neue Datenbank-Transaktion starten
        /// </summary>
        /// <returns></returns>
        public VistaDBTransaction BeginTransaction()
        {
            // Returns null instead of throwing when no connection object exists; the transaction
            // is not tied to an open-state check.
            if (this._dbConnection != null)
            {
                return this._dbConnection.BeginTransaction();
            }
            return null;
        }

        private void ReadConverterSettings()
        {
            // Only the first row of the Configuration table is read, matching
            // WriteConfigurationToDb, which empties the table before inserting its single row.
            VistaDBCommand converterCommand = new VistaDBCommand(
                String.Format(
                    "SELECT {0} FROM {1}",
                    COL_EXTERNE_MANDANT_ID,
                    CONFIG_TABLE_NAME),
                _dbConnection);
            VistaDBDataReader converterReader = converterCommand.ExecuteReader();
            // An empty table or a null column leaves ExterneMandantId unchanged, which keeps a
            // value set earlier by Convert.
            if (converterReader.Read() && !converterReader.IsDBNull(0))
            {
                long mandantId = converterReader.GetInt64(0);
                // Zero and negative ids are not treated as ids, so ExterneMandantId stays null for
                // them.
                if (mandantId > 0)
                {
                    ExterneMandantId = System.Convert.ToUInt64(mandantId);
                }
            }
        }

        /// <summary>
        /// Verbindung mit der VistaDB-Datei trennen
        /// </summary>
        public void DisconnectFromVistaDb()
        {
            // Requires a connection object; afterwards the null field makes IsConnectedToVistaDb
            // return false and lets the next ConnectToVistaDb build a fresh connection.
            this._dbConnection.Close();
            this._dbConnection.Dispose();
            this._dbConnection = null;
        }

        /// <summary>
        /// Fragt den Verbindungsstatus zur Datenbank ab
        /// </summary>
        /// <returns>True wenn verbunden, sonst false</returns>
        public bool IsConnectedToVistaDb()
        {
            // A connection object in any state other than Open counts as disconnected, so
            // ConnectToVistaDb replaces it with a new one.
            if (this._dbConnection != null && this._dbConnection.State == System.Data.ConnectionState.Open)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Konvertiert Daten in eine DB asynchron in einem eigenen Thread
        /// </summary>
        /// <param name="configuration">Konfiguration</param>
        /// <param name="progress">Interface-Referenz für Fortschrittsanzeige (Ladebalken)</param>
        /// <param name="endeHandler">Handler-Funktion für das Ende der Konvertierung</param>
        /// <returns>Konversionserfolgsstatus</returns>
        public bool ConvertThreaded(ImportConfigurationBase configuration, IProgress progress, KonvertierungEndeEvent endeHandler)
        {
            // The end handler is stored on the instance and called by Convert after the progress
            // display is hidden.
            _configuration = configuration;
            _progress = progress;
            _endeHandler = endeHandler;

            // Returns true immediately; success or failure of the conversion is not reported
            // through this return value.
            Thread convThread = new Thread(Convert);
            convThread.Start();

            return true;
        }

        /// <summary>
        /// Konvertiert Daten in eine DB
        /// </summary>
        /// <param name="configuration">Konfiguration</param>
        /// <param name="progress">Interface-Referenz für Fortschrittsanzeige (Ladebalken)</param>
        /// <returns>Konversionserfolgsstatus</returns>
		public bool Convert(ImportConfigurationBase configuration, IProgress progress)
		{
			// The database path is not changed here; it comes from the constructor.
			this._configuration = configuration;
			this._progress = progress;

		    this.Convert();

			return true;
		}

        /// <summary>
        /// Konvertiert Daten in eine DB
        /// </summary>
        public void Convert()
        {
            // The database is always rebuilt from scratch; together with the drop of an empty
            // mandant below, no old file survives a conversion.
            if (File.Exists(_dataBasePath))
            {
                File.Delete(_dataBasePath);
            }

            // Mandantenfilter übernehmen
            if (_configuration.MandantenFilter.Count > 0)
            {
                // Only the first filter entry becomes the stored external mandant id, even when
                // the filter lists several mandants; ReadSourceData still filters on all of them.
                ExterneMandantId = _configuration.MandantenFilter[0].MandantId;
            }

            // Does nothing if data was already loaded on this instance, so a second Convert writes
            // the same in-memory data again.
            this.ReadSourceData();

            bool bResult = true;
            // Example: with the option set and a source that produced no assets at all, nothing is
            // written and the cleanup branch below runs.
            if (LeereMandantenIgnorieren && _wirtschaftsgutVerwaltung.WgDictByUniqueID.Count == 0)
            {
                bResult = false;
            }

            // The connection is opened, closed and reopened: master data and fiscal years are
            // written through the open connection, while the asset manager is handed the converter
            // itself and gets no open connection from here.
            if (bResult)
            {
                // Verbindung zur Datenbank aufbauen.
                this.ConnectToVistaDb();

                // Daten in die VistaDB-Datenbank schreiben
                _stammdaten.WriteDataToVistaDB(_dbConnection, _progress);
                // Fiscal years are written after master data and before assets, in the same order
                // ImportToSoftware later imports them.
                _wirtschaftsjahrVerwaltung.WriteDataToVistaDB(_dbConnection, _progress);

                // Verbindung mit der VistaDB-Datenbank trennen
                this.DisconnectFromVistaDb();

                // Stammdaten in die VistaDB-Datenbank schreiben
                _wirtschaftsgutVerwaltung.WriteDataToVistaDB(this, _progress);

                // Verbindung zur Datenbank aufbauen.
                this.ConnectToVistaDb();

                // Daten in die VistaDB-Datenbank schreiben
                WriteConfigurationToDb(_configuration);

                // The change date of each source file is recorded relative to the source directory
                // inside one transaction, so IsAnyFileOrConfigUpdated can later compare it with
                // the file's last write time.
                var transaction = _dbConnection.BeginTransaction();

                // Internen Zeitstempel für Quelldateien aktualisieren
                foreach (SourceFile sourcefile in _configuration.SourceFileList)
                {
                    _dbInfo.SetFileChangedDate(sourcefile.Title, _directory, transaction);
                }

                // Committing before the disconnect is required; closing an uncommitted transaction
                // would leave the timestamps unsaved.
                transaction.Commit();

                // Verbindung mit der VistaDB-Datenbank trennen
                this.DisconnectFromVistaDb();
            }
            
            // Reached only when empty mandants are ignored and no assets were read; the deletes
            // run from the file up through its two parent folders.
            if (!bResult)
            {
                if (File.Exists(_dataBasePath))
                {
                    File.Delete(_dataBasePath);
                }

                // Assumes the database lies two levels below the data folder: its own folder and
                // that folder's parent.
                string anlagenverzeichnisFolder = Path.GetDirectoryName(_dataBasePath);
                string datenverzeichnisFolder = Path.GetDirectoryName(anlagenverzeichnisFolder);
                if (Directory.Exists(anlagenverzeichnisFolder))
                {
                    // The database folder is removed only when it holds no files; the parent is
                    // removed only when it then holds neither files nor folders.
                    if (Directory.GetFiles(anlagenverzeichnisFolder).Length == 0 )
                    {
                        Directory.Delete(anlagenverzeichnisFolder);
                        if (Directory.GetFiles(datenverzeichnisFolder).Length == 0 && Directory.GetDirectories(datenverzeichnisFolder).Length == 0)
                        {
                            Directory.Delete(datenverzeichnisFolder);
                        }
                    }
                }
            }

            // The progress display is hidden and the end handler called on both the written and
            // the skipped path.
            this._progress.Hide();

            if (_endeHandler != null)
            {
                _endeHandler();
            }
        }

        /// <summary>
        /// Extrahiert aus dem Stammdatenverzeichnis die Variantendaten als Konfigurationsvarianten für einen Import
        /// </summary>
        /// <param name="configuration">Konfigurationsinstanz</param>
        /// <returns>Gefundene Varianten</returns>
        public List<ConfigAfAVariante> ReadVariantenDatenFromVistaDB(ImportConfigurationBase configuration)
        {
            List<ConfigAfAVariante> varianten = new List<ConfigAfAVariante>();

            // Connects only when no connection object exists and, in that case, disconnects again
            // at the end; an existing connection is left open for the caller.
            bool mustDisconnect = false;
            if (this._dbConnection == null)
            {
                mustDisconnect = true;
                ConnectToVistaDb();
            }

            // The variants are read into a throwaway asset manager so the converter's own asset
            // data stays untouched.
            if (this._dbConnection != null)
            {
                WirtschaftsgutVerwaltung wgVerwaltung = new WirtschaftsgutVerwaltung();
                wgVerwaltung.ReadVariantenDatenFromVistaDB(_dbConnection, configuration, null, null);

                foreach (var dictEntry in wgVerwaltung.VariantenDatenDict)
                {
                    foreach (VariantenDaten varDat in dictEntry.Value)
                    {
                        // Entries without an id are skipped; the first entry per id wins, so
                        // duplicate ids across assets yield one configuration variant.
                        if (varDat.Id != null)
                        {
                            // The search is linear over the variants collected so far, so the cost
                            // grows with the square of the number of distinct ids.
                            ConfigAfAVariante iter = varianten.Where(existingVar => existingVar.ExternalID == varDat.Id).FirstOrDefault();
                            if (iter == null)
                            {
                                // Nicht gefundene Variante als neue Variante hinzufügen.
                                iter = new ConfigAfAVariante();
                                iter.ExternalID = (ulong)varDat.Id;
                                if (varDat.Nummer != null)
                                {
                                    // A variant number that is null keeps the default
                                    // DorrinexNumber.
                                    iter.DorrinexNumber = (ushort)varDat.Nummer;
                                }
                                varianten.Add(iter);
                            }
                        }
                    }
                }

                if (mustDisconnect)
                {
                    DisconnectFromVistaDb();
                }
            }

            return varianten;
        }

        public void ReadWirtschaftsjahrVerwaltungFromVistaDB(ImportConfigurationBase configuration)
        {
            // The manager is replaced, not refilled, and reads through the current connection as
            // is; it does not connect itself, so it must be called while connected, as ReadVistaDB
            // does.
            _wirtschaftsjahrVerwaltung = new WirtschaftsjahrVerwaltung();
            _wirtschaftsjahrVerwaltung.ReadFromVistaDB(_dbConnection, configuration);
        }

        /// <summary>
        /// Liest Stammdaten und Wirtschaftsgüter aus der Datenbank
        /// </summary>
        /// <param name="defaultDataFields">Pflichtspezifikationen</param>
        /// <param name="progress">Fortschrittsanzeige</param>
        /// <param name="mergeIntoConfiguration">Konfigurationsinstanz für Wiederverwendung.</param>
        /// <returns>Lese-Erfolgsstatus (immer true)</returns>
        public bool ReadVistaDB(XmlDocument defaultDataFields, IProgress progress, ImportConfigurationBase mergeIntoConfiguration)
        {
            // Once data is loaded, later calls return true without reading, even when a different
            // configuration or progress object is passed.
            if (!this._dataLoaded)
            {
                // A connection opened here is closed again at the end; one the caller already had
                // stays open.
                bool wasConnected = this.IsConnectedToVistaDb();

                if (!wasConnected)
                {
                    this.ConnectToVistaDb();
                }

                // Replaces the configuration field; when the database holds no configuration row
                // it becomes null and nothing else is read, yet the data still counts as loaded.
                _configuration = ReadConfigurationFromDb(defaultDataFields, mergeIntoConfiguration, true);

                if (_configuration != null)
                {
                    // A new DBInfo and a schema update run even when ConnectToVistaDb already did
                    // both, because the connection may have been opened by the caller before.
                    _dbInfo = new DBInfo(_dbConnection);
                    this.CreateOrUpdateAllTables();
                    _stammdaten = new StammDaten();
                    _stammdaten.ReadFromVistaDB(_dbConnection, _configuration, progress);
                    
                    ReadWirtschaftsjahrVerwaltungFromVistaDB(_configuration);

                    _wirtschaftsgutVerwaltung = new WirtschaftsgutVerwaltung();
                    _wirtschaftsgutVerwaltung.ReadFromVistaDB(_dbConnection, _configuration, null, progress);

                    // The same number and account conversions run here as after reading raw
                    // sources, so both load paths produce the same numbering.
                    PerformNumberConversions();
                }

                if (!wasConnected)
                {
                    this.DisconnectFromVistaDb();
                }

                // The flag is set even when no configuration was found, which blocks a later
                // ReadSourceData on this instance.
                this._dataLoaded = true;
            }
            return true;
        }

        private void PerformNumberConversions()
        {
            // Each option both applies and undoes its conversion, so switching an option off and
            // reloading restores the original numbers or accounts.
            if (this._configuration?.ImportOptions != null)
            {
                // Additional numbers are assigned when enabled and otherwise removed again.
                if (this._configuration.ImportOptions.EnableZusatzNummerVergabe)
                {
                    _wirtschaftsgutVerwaltung.DoAdditionalNumberAssignment(this._configuration.ImportOptions.ZusatzNummerVergabe);
                }
                else
                {
                    _wirtschaftsgutVerwaltung.UnDoAdditionalNumberAssignment();
                }
                
                // Account mapping needs a CSV file name; DoAccountConversion silently does nothing
                // when the file is missing from the options or yields no entries.
                if (this._configuration.ImportOptions.EnableKontoMapping)
                {
                    DoAccountConversion();
                }
                else
                {
                    _wirtschaftsgutVerwaltung.UnDoAccountConversion();
                }
            }

            // Neue WgNummern vergeben für Dupletten.
            IEnumerable<ConfigWirtschaftsjahr> finalWirtschaftsjahre = this._configuration.ImportOptions.Wirtschaftsjahre.Where((wirtschaftsjahr) => wirtschaftsjahr.TransferWj.GetValueOrDefault());
            // Duplicate asset numbers are renumbered against the latest start date among the years
            // marked for transfer; example: with two marked years, the later of their two Von
            // dates is passed, and with none marked no renumbering happens.
            if (finalWirtschaftsjahre.Any())
            {
                DateTime maxWirtschaftsjahr = finalWirtschaftsjahre.Max((wirtschaftsjahr) => wirtschaftsjahr.Von);
                _wirtschaftsgutVerwaltung.GenerateNewNumbersForDuplicateAssets(maxWirtschaftsjahr);
            }
        }

        private void DoAccountConversion()
        {
            // A blank or whitespace file name disables the mapping even when the option is
            // enabled.
            if (!string.IsNullOrWhiteSpace(this._configuration?.ImportOptions?.KontoMappingCsvFile))
            {
                KontoMappingList kontoMappingList = new KontoMappingList();
                kontoMappingList.LoadByCsvFile(this._configuration.ImportOptions.KontoMappingCsvFile);
                // An empty mapping list is not applied, so accounts stay as they were read.
                if (kontoMappingList.Count > 0)
                {
                    _wirtschaftsgutVerwaltung.DoAccountConversion(kontoMappingList, this._configuration.ImportOptions.WgNummerVergabe);
                }
            }
        }

		/// <summary>
		/// Importiert Daten in Anl.dll
		/// </summary>
		/// <param name="bNurInAktuellesJahr">Importoption: Zeiträume auf vorhandene Wirtschaftsjahre beschränken</param>
		/// <param name="progressBar">Anzeigebalken</param>
		/// <returns>Immer true</returns>
		public bool ImportToSoftwareThreaded(bool bNurInAktuellesJahr, IProgress progressBar)
        {
            // The lock-current-year flag is not set here, so this variant keeps whatever value an
            // earlier call left in the field.
            _bImportNurInAktuellesJahr = bNurInAktuellesJahr;
			_progress = progressBar;

			// The import protocol returned by ImportToSoftware is discarded on this path; only the
			// progress display shows the outcome.
			Thread convThread = new Thread(
                () =>
                {
                    this.ImportToSoftware();
                });
			convThread.Start();

			return true;
		}

        /// <summary>
        /// Set by the two parameterized import entry points and read by the parameterless
        /// ImportToSoftware when it builds the helper.
        /// </summary>
        bool _bImportNurInAktuellesJahr = false;
        bool _bAktuellesJahrFestschreiben = false;

		/// <summary>
		/// Importiert Daten in Anl.dll
		/// </summary>
		/// <param name="bNurInAktuellesJahr">Importoption: Zeiträume auf vorhandene Wirtschaftsjahre beschränken</param>
		/// <param name="progressBar">Anzeigebalken</param>
		/// <returns>Importprotokoll</returns>
		public ImportProtokoll ImportToSoftware(bool bNurInAktuellesJahr, bool bAktuellesJahrFestschreiben, IProgress progressBar)
		{
			_bImportNurInAktuellesJahr = bNurInAktuellesJahr;
            _bAktuellesJahrFestschreiben = bAktuellesJahrFestschreiben;
            _progress = progressBar;

            return this.ImportToSoftware();
        }

        /// <summary>
        /// Importiert Daten in Anl.dll
        /// </summary>
        /// <returns>Importprotokoll</returns>
        public ImportProtokoll ImportToSoftware()
        {
            // The target mandant is mandatory; without it the import stops before any connection
            // is opened.
            uint targetMandant = 0;
            if (_configuration.ImportOptions.ZielMandant.HasValue)
            {
                targetMandant = System.Convert.ToUInt32(_configuration.ImportOptions.ZielMandant.Value);
            }
            else
            {
                throw new Exception("Kein Zielmandant übergeben");
            }

			// The external AfA variants are fetched before the fiscal years are prepared and
			// passed unchanged to the asset import.
			List<ConfigAfAVariante> afaVarList = this._configuration.GetExternalAfAVarianten(false);

            bool wirtschaftsjahreChanged;
            // Status presets are re-applied only when preparing the fiscal years actually changed
            // them.
            _configuration.PrepareWirtschaftsjahre(out wirtschaftsjahreChanged);
            if (wirtschaftsjahreChanged)
            {
                _configuration.WirtschaftsjahreStatusVorbelegungAnwenden();
            }

            ImportProtokoll protokoll = new ImportProtokoll();

            try
            {
                // The finally block disconnects even when connecting or any import step throws, so
                // the exclusive file is released.
                this.ConnectToVistaDb();
                // One helper carries the target mandant, all options, the open connection, the
                // managers and the protocol through every import step below.
                using (SoftwareImportHelper helper = new SoftwareImportHelper(targetMandant, _bImportNurInAktuellesJahr, _bAktuellesJahrFestschreiben, WgImportModus, BestehendeStammDatenBeibehalten, _dbConnection, _configuration.DefaultDataFields, _configuration, _wirtschaftsjahrVerwaltung, _wirtschaftsgutVerwaltung, protokoll))
                {
                    helper.WgFestschreiben = WgFestschreiben;
                    // The caches from a previous import are handed in so records already imported
                    // can be found again instead of being duplicated.
                    helper.PreviousStammCache = _wgStammCache;
                    helper.IABExternalIdToInternalIDMap = _iabCache;
                    _stammdaten.ImportToSoftware(helper);
                    _wirtschaftsjahrVerwaltung.ImportToSoftware(helper, _configuration);

                    // The selection is passed only in individual mode; in other modes the asset
                    // manager keeps whatever selection it had.
                    if (WgImportModus == WirtschaftsgutImportModus.Individuell)
                    {
                        _wirtschaftsgutVerwaltung.WgImportSelection = WgImportSelection;
                    }

                    // Order matters: master data and fiscal years are imported before assets, and
                    // IABs come last, after the assets they may refer to.
                    _wirtschaftsgutVerwaltung.ImportToSoftware(helper, afaVarList, _configuration, _progress);
                    _wirtschaftsjahrVerwaltung.ImportIABs(helper);

                    // The helper's maps are kept for the next import on this instance or on one
                    // set up through InitByConverter.
                    _wgStammCache = helper.CurrentStammCache;
                    _iabCache = helper.IABExternalIdToInternalIDMap;
                }
            }
            finally
            {
                // Verbindung mit der VistaDB-Datenbank trennen
                this.DisconnectFromVistaDb();
            }

            return protokoll;
		}

        private void SetProgressCaption(string actionString, string sourceFileType, int nFileIter, int nTotalFiles, string sourceFileTitle)
        {
			// Example: "Lese Bewegungen", "Datei", 2, 5 and title T give the caption "Lese
			// Bewegungen Datei 2 von 5 - T"; the bar is reset to a maximum of 100 and advanced
			// once.
			_progress.SetCaption(string.Format("{0} {1} {2} von {3} - {4}", actionString, sourceFileType, nFileIter, nTotalFiles, sourceFileTitle));
			_progress.SetMax(100);
			_progress.Counter();
        }

		/// <summary>
		/// Liest Quelldateien in Strukturen ein unter Beachtung des Mandantenfilters.
		/// </summary>
		private void ReadSourceData()
        {
            // Guarded by the flag shared with ReadVistaDB, so data is never read twice on one
            // instance.
            if (_dataLoaded)
            {
                return;
            }

            // Die zu verarbeitenden Quelldateien holen. 
            SourceFiles sourceFiles = this._configuration.SourceFileList.GetUsedSourceItems();

			int nCurrentFileCount = 0;
			int nTotalFileCount = sourceFiles.Count;
			// When BeginReading returns false, no file is read and no conversion runs, yet the
			// data still counts as loaded.
			if (_configuration.BeginReading())
			{
				for (int nFileIter = 0; nFileIter < sourceFiles.Count; ++nFileIter)
				{
					++nCurrentFileCount;
					SourceFile sourceFile = sourceFiles[nFileIter];

					// Every source file is filtered on its MDT_ID column against all mandants of
					// the configured filter.
					FilterItemList filterList = new FilterItemList();
					List<ulong> targetMandanten = new List<ulong>();
					foreach (MandantenFilterItem mandant in _configuration.MandantenFilter)
					{
						targetMandanten.Add(mandant.MandantId);
					}
					filterList.AddFilterList(sourceFile.DataColumns, "MDT_ID", targetMandanten.ToArray());

					// A file with no assigned types is skipped without fetching its rows.
					AnlType[] anlTypes = sourceFile.GetAnlTypes();

					// Loop durch die zu ladenden Typen Ausstattungen, Bewegungen, Aufwendungen etc.
					if (anlTypes.Length > 0)
					{
                        // Zu verarbeitende Datenzeilen extrahieren
                        List<DataRow> rows = sourceFile.GetRelevantData(filterList, sourceFiles, _progress);

                        // Records which types of this file have already been passed on, so each
                        // type is read at most once per file even when a connection table pulls it
                        // in early.
                        Dictionary<AnlType, bool> readRows = new Dictionary<AnlType, bool>();

                        // Types are visited in enum order; the connection case below may read
                        // other types before their own turn comes.
                        foreach (AnlType anlType in anlTypes.OrderBy(type => type))
						{
                            // Bei Verbindungstabellen wird die Datenzeile vorausgelesen.
                            if (anlType == AnlType.Connection && rows.Count > 0)
                            {
                                // Example: if the first row of a connection table has columns
                                // assigned to the asset group and to the movement group, both
                                // types are read from these same rows here and skipped when the
                                // loop reaches them.
                                DataRow firstRow = rows[0];
                                foreach (DataColumn dataColumn in firstRow.Columns)
                                {
                                    if (dataColumn.AssignedDataField != null)
                                    {
                                        AnlType dataColumnAnlType = dataColumn.AssignedDataField.GroupType;
                                        bool groupTypeProcessed = false;
                                        // A missing key counts as not yet read; TryGetValue leaves
                                        // false in that case as well, and the extra assignment
                                        // only makes this explicit.
                                        if (!readRows.TryGetValue(dataColumnAnlType, out groupTypeProcessed))
                                        {
                                            groupTypeProcessed = false;
                                        }
                                        if (!groupTypeProcessed)
                                        { 
                                            this.ReadSourceDataByType(dataColumn.AssignedDataField.GroupType, nCurrentFileCount, nTotalFileCount, sourceFile, rows);
                                            readRows.Add(dataColumnAnlType, true);
                                        }
                                    }
                                }
                            }

                            // Die vorausgelesenen Datenzeilen sonst nicht extra holen lassen.
                            bool alreadyProcessed = false;
                            // The Add below would throw on a duplicate key, so this check must
                            // stay in front of it.
                            if (!readRows.TryGetValue(anlType, out alreadyProcessed))
                            {
                                alreadyProcessed = false;
                            }
                            if (!alreadyProcessed)
                            {
                                this.ReadSourceDataByType(anlType, nCurrentFileCount, nTotalFileCount, sourceFile, rows);
                                readRows.Add(anlType, true);
                            }
                        }
					}
				}
                // EndReading is called only when BeginReading succeeded, keeping the two calls
                // paired.
                _configuration.EndReading();

                // Empty asset entries are removed before numbering, so they take no numbers in the
                // conversions that follow.
                _wirtschaftsgutVerwaltung.RemoveEmptyWgStammItems();
                PerformNumberConversions();
            }

            this._dataLoaded = true;
        }

        /// <summary>
        /// Gibt Zeilen einer Quelldateien typspezifisch in die Datenstrukturen weiter.
        /// </summary>
        /// <param name="type"></param>
		public void ReadSourceDataByType(AnlType type, int nFileIndex, int nTotalFiles, SourceFile sourceFile, 
            List<DataRow> rows)
        {
            // Source types other than the three listed leave the caption word empty.
            string currSourceType = "";
            switch (_configuration.ConfigSourceType)
            {
                case ImportConfigurationBase.SourceType.FileSystem:
                    currSourceType = "Datei";
                    break;
                case ImportConfigurationBase.SourceType.SQLDataBase:
                case ImportConfigurationBase.SourceType.ODBCDataBase:
                    currSourceType = "Tabelle";
                    break;
            }

            // DEBUG Logbuch schreiben
            if (_readSourcesDebugFilePath != null)
            {
                // The debug log is appended to, one line per type and source, so runs accumulate
                // in the same file.
                using (StreamWriter sw = new StreamWriter(_readSourcesDebugFilePath, true))
                {
                    sw.WriteLine("Lese Typ " + type.ToString() + ", Quelle " + nFileIndex.ToString() + " von " + nTotalFiles.ToString() + ", " + sourceFile.Title + ": " + rows.Count.ToString() + " Zeile(n).");
                }
            }

            // Zusätzliche Aktionen, die das IndividualSoftwareHack-Plugin vorher möchte...
            IndividualSoftwareHacksBase.Instance.OnBeforeAnalyzeRows(type, rows);

            switch(type)
            {
                case AnlType.Foerdergeber:
                    SetProgressCaption("Lese Fördergeber", currSourceType, nFileIndex, nTotalFiles, sourceFile.Title);
                    // Master data, fiscal years and assets are read only for non-empty row lists;
                    // the other types are handed their rows even when the list is empty.
                    if (rows.Count > 0)
                    {
                        _stammdaten.ReadFoerdergeber(rows, _progress);
                    }
                    break;

                case AnlType.Wirtschaftsjahr:
                    SetProgressCaption("Lese Wirtschaftsjahrdaten", currSourceType, nFileIndex, nTotalFiles, sourceFile.Title);
                    if (rows.Count > 0)
                    {
                        _wirtschaftsjahrVerwaltung.ReadExternalData(rows, _dbConnection);
                    }
                    break;

                case AnlType.Wirtschaftsgut:
                    SetProgressCaption("Lese Wirtschaftsgutdaten", currSourceType, nFileIndex, nTotalFiles, sourceFile.Title);
                    if (rows.Count > 0)
                    {
                        _wirtschaftsgutVerwaltung.ReadAssetFile(rows, _dbConnection, _wirtschaftsjahrVerwaltung, _progress, this._configuration);
                    }
                    break;

                case AnlType.VariantenDaten:
					SetProgressCaption("Lese Variantendaten", currSourceType, nFileIndex, nTotalFiles, sourceFile.Title);
                    // Variant data, movements, period data and grants are filed under existing
                    // assets, so their rows depend on the asset type having been read before.
                    _wirtschaftsgutVerwaltung.ReadVariantenDaten(rows, _dbConnection, _progress);
                    break;

                case AnlType.Bewegung:
					SetProgressCaption("Lese Bewegungen", currSourceType, nFileIndex, nTotalFiles, sourceFile.Title);
                    _wirtschaftsgutVerwaltung.ReadBewegungen(rows, _progress);
                    break;

                case AnlType.PeriodenDaten:
					SetProgressCaption("Lese Periodendaten", currSourceType, nFileIndex, nTotalFiles, sourceFile.Title);
                    _wirtschaftsgutVerwaltung.ReadValues(rows, _dbConnection, _wirtschaftsjahrVerwaltung, _progress);
                    break;

                case AnlType.Foerderung:
					SetProgressCaption("Lese Förderungen", currSourceType, nFileIndex, nTotalFiles, sourceFile.Title);
                    _wirtschaftsgutVerwaltung.ReadFoerderungen(rows, _progress);
                    break;

                case AnlType.Kostenrechnung:
                    // Cost centre, location, IAB and variant master rows set no progress caption,
                    // so the previous caption stays visible.
                    _wirtschaftsjahrVerwaltung.ReadExtenalKostData(rows);
                    break;

                case AnlType.Standorte:
                    _wirtschaftsjahrVerwaltung.ReadExtenalStandortData(rows);
                    break;

                case AnlType.IAB:
                    _wirtschaftsjahrVerwaltung.ReadExternalIABData(rows);
                    break;

                case AnlType.IABAnschaffung:
                    _wirtschaftsjahrVerwaltung.ReadExternalIABAnschaffungData(rows);
                    break;

				case AnlType.VariantenStamm:
					_wirtschaftsjahrVerwaltung.ReadExternalAfAVarStammData(rows);
					break;

                default:
                    break;
            }
        }

        private void UpdateAfaVarErinnerungswert(ImportConfigurationBase configuration)
        {
            // Without configured variants there is nothing to fill in, and the fiscal-year lookup
            // is skipped.
            if (configuration.ImportOptions.Variations == null)
            {
                return;
            }

            // Uses the latest fiscal year of the current mandant as the source of reminder values.
            List<Wirtschaftsjahr> wirtschaftsjahre = _wirtschaftsjahrVerwaltung.GetWirtschaftsjahreCurrentMandant();
            if (wirtschaftsjahre != null)
            {

                // Neuestes Wirtschaftsjahr suchen
                ulong highestWjId = 0;
                ulong wjMandantId = 0;
                DateTime highestDate = DateTime.MinValue;

                // Example: years starting in two different months pick the one with the later
                // start; equal start dates keep the first one listed; an empty list leaves year
                // and mandant ids at 0.
                foreach (Wirtschaftsjahr iter in wirtschaftsjahre)
                {
                    if (iter.Von > highestDate)
                    {
                        highestDate = iter.Von;
                        highestWjId = iter.WjId;
                        wjMandantId = iter.MandantenId;
                    }
                }

                // Each configured variant is matched to a variant master by its external id.
                List<VariantenStamm> afaVariantenStamm = _wirtschaftsjahrVerwaltung.GetAfAVarianten(wjMandantId, highestWjId);

                foreach (ConfigAfAVariante afaVarConfig in configuration.ImportOptions.Variations)
                {
                    VariantenStamm varStamm = afaVariantenStamm.Find(delegate (VariantenStamm iter) { return iter.ID == afaVarConfig.ExternalID; });
                    if (varStamm != null)
                    {
                        // Only missing reminder values are filled; a value already in the
                        // configuration is kept.
                        if (!afaVarConfig.Erinnerungswert.HasValue)
                        {
                            afaVarConfig.Erinnerungswert = varStamm.Erinnerungswert;
                        }
                    }
                }
            }
        }

        public void WriteConfigurationToDb(ImportConfigurationBase configuration)
        {
            // Ursprünglichen XmlDocument sichern
            XmlDocument xml = new XmlDocument();
            // The unchanged configuration is saved first so it can be restored at the end; the
            // variant pruning, the path clearing and the mandant type set below affect only the
            // stored copy.
            configuration.SaveConfigurationToXmlDocument(ref xml);

            // For standalone configurations, only variants whose external id also appears in the
            // variant data of the database are kept.
            if (configuration.IsStandalone)
            {
                // Varianten aussortieren, die schon einmal übernommen wurden
                List<ConfigAfAVariante> extractedVarianten = this.ReadVariantenDatenFromVistaDB(configuration);

                List<ConfigAfAVariante> existingVarianten = new List<ConfigAfAVariante>();
                // Removal is done in a second loop because the list cannot be changed while it is
                // being enumerated.
                foreach (ConfigAfAVariante configVariante in configuration.ImportOptions.Variations)
                {
                    if (extractedVarianten.Where((iter) => iter.ExternalID == configVariante.ExternalID).FirstOrDefault() == null)
                    {
                        existingVarianten.Add(configVariante);
                    }
                }
                foreach (ConfigAfAVariante existingVariante in existingVarianten)
                {
                    configuration.ImportOptions.Variations.Remove(existingVariante);
                }
            }
            else
            {
                // For file-system configurations the source path is cleared before storing, so the
                // stored XML holds no folder path.
                ImportConfigurationFileSystem fileConfig = configuration as ImportConfigurationFileSystem;
                if (fileConfig != null)
                {
                    // Evtl. sensible Verzeichnispfadanteile ausblenden
                    fileConfig.SourcePath = null;
                }
            }

            // Erinnerungswert der Variationen zurückschreiben
            UpdateAfaVarErinnerungswert(configuration);

            // Tabelle leeren
            VistaDBCommand emptyTableCommand = new VistaDBCommand(String.Format("DELETE FROM {0}", CONFIG_TABLE_NAME), _dbConnection);
            // Emptying the table keeps exactly one configuration row, which is the only row
            // ReadConfigurationFromDb and ReadConverterSettings read.
            emptyTableCommand.ExecuteNonQuery();

            // Nichtstandalone-Konfiguration speichern
            configuration.ConfigType = ImportConfigurationBase.ConfigurationType.Mandant;
            // The stored copy is always marked as a mandant configuration, whatever type it had
            // before.
            XmlDocument xmlMandant = new XmlDocument();
            configuration.SaveConfigurationToXmlDocument(ref xmlMandant);

            // store configuration xml string
            StringBuilder sb = new StringBuilder();
            // Closing the writer is required before reading the builder, since it flushes the
            // written XML into it.
            XmlWriter writer = XmlWriter.Create(sb);
            xmlMandant.WriteTo(writer);
            writer.Close();

            if (_writeImportConfigurationXMLDebugFilePath != null)
            {
                DateTime now;
                now = DateTime.Now;
                // Each debug write goes to its own file, named by appending the current time to
                // the configured path.
                using (StreamWriter sw = new StreamWriter(_writeImportConfigurationXMLDebugFilePath + "." + now.ToString("yyyy_MM_dd_hh_mm_ss_FFFFFFF")))
                {
                    sw.Write(sb.ToString());
                }
            }

            // Insert-Befehl vorbereiten
            string sqlInsert = "";
            // Without a known external mandant id the id column is left null, which
            // ReadConverterSettings reads back as no id.
            if (ExterneMandantId != null)
            {
                sqlInsert = String.Format("INSERT INTO {0} ({1}, {2}) VALUES (@xmlString, @externeMandantId)", CONFIG_TABLE_NAME, COL_XML_CONFIG, COL_EXTERNE_MANDANT_ID);
            }
            else
            {
                sqlInsert = String.Format("INSERT INTO {0} ({1}) VALUES (@xmlString)", CONFIG_TABLE_NAME, COL_XML_CONFIG);
            }
            // Configuration muss noch gefüllt werden
            VistaDBCommand columnInsertCommand = new VistaDBCommand(sqlInsert, _dbConnection);
            columnInsertCommand.Parameters.Add(new VistaDBParameter("@xmlString", sb.ToString()));
            if (ExterneMandantId != null)
            {
                // The XML text and the id are passed as parameters rather than being built into
                // the SQL text.
                columnInsertCommand.Parameters.Add(new VistaDBParameter("@externeMandantId", (ulong)(ExterneMandantId != null ? (long)ExterneMandantId : 0)));
            }
            columnInsertCommand.ExecuteNonQuery();

            // Originale Konfiguration wiederherstellen.
            configuration.LoadConfiguration(xml);
        }

        public ImportConfigurationBase ReadConfigurationFromDb(XmlDocument defaultDataFields, ImportConfigurationBase mergeIntoConfiguration, bool standalone)
        {
            // Connects only when no connection object exists and closes that connection again
            // afterwards.
            bool mustDisconnect = false;
            if (this._dbConnection == null)
            {
                this.ConnectToVistaDb();
                mustDisconnect = true;
            }

            ImportConfigurationBase configuration = null;

            string sqlSelect = String.Format("SELECT {0} FROM {1}", COL_XML_CONFIG, CONFIG_TABLE_NAME);

            VistaDBCommand sqlConfigSelect = new VistaDBCommand(sqlSelect, this._dbConnection);
            VistaDBDataReader reader = sqlConfigSelect.ExecuteReader();
            
            // Only the first row is used; an empty table leaves the result null.
            if (reader.Read())
            {
                string configString = reader.GetString(0);

                XmlDocument config = new XmlDocument();
                config.LoadXml(configString);

                configuration = ImportConfigurationBase.LoadConfigurationFromDocument(config, defaultDataFields, mergeIntoConfiguration, standalone);
                // The loaded configuration remembers which database file it came from.
                configuration.VistaDBFilePath = _dataBasePath;
            }

            // Verbindung mit der VistaDB-Datenbank trennen
            if (mustDisconnect)
            {
                this.DisconnectFromVistaDb();
            }

            // The field is overwritten even with null, so later calls see that no configuration
            // was found.
            _configuration = configuration;
            return configuration;
        }

        private void CreateOrUpdateAllTables()
        {
            // Every table is created or extended in turn; each keeps its own schema version in
            // DBInfo.
            this.CreateOrUpdateTable(Wirtschaftsjahr.TABLE_NAME, Wirtschaftsjahr.Columns, null);
            this.CreateOrUpdateTable(WirtschaftsgutStamm.TABLE_NAME, WirtschaftsgutStamm.Columns, null);
            this.CreateOrUpdateTable(VariantenDaten.TABLE_NAME, VariantenDaten.Columns, null);
            this.CreateOrUpdateTable(PeriodenDaten.TABLE_NAME, PeriodenDaten.Columns, PeriodenDaten.PRIMARY_KEY);
            this.CreateOrUpdateTable(Bewegung.TABLE_NAME, Bewegung.Columns, null);
            this.CreateOrUpdateTable(Foerdergeber.TABLE_NAME, Foerdergeber.Columns, null);
            this.CreateOrUpdateTable(Foerderung.TABLE_NAME, Foerderung.Columns, null);
            this.CreateOrUpdateTable(KostenStelle.TABLE_NAME, KostenStelle.COLUMNS, null);
            this.CreateOrUpdateTable(Standort.TABLE_NAME, Standort.COLUMNS, null);
            this.CreateOrUpdateTable(IAB.TABLE_NAME, IAB.Columns, null);
            this.CreateOrUpdateTable(IABAnschaffung.TABLE_NAME, IABAnschaffung.Columns, null);
			this.CreateOrUpdateTable("VariantenStamm", VariantenStamm.COLUMNS, null);
            // The configuration table is declared here instead of in a data class, with a text
            // column for the XML and a BigInt column for the mandant id.
            VistaDBCol[] configColumns = new VistaDBCol[2];
            configColumns[0] = new VistaDBCol(COL_XML_CONFIG, "", "Text", 1);
            configColumns[1] = new VistaDBCol(COL_EXTERNE_MANDANT_ID, "", "BigInt", 1);
            this.CreateOrUpdateTable(CONFIG_TABLE_NAME, configColumns, null);
        }

		/// <summary>
		/// Erstellt eine DB-Tabelle oder ergänzt sie um eine oder mehrere noch nicht vorhandene Spalten
		/// </summary>
		/// <param name="tableName">Name der DB-Tabelle</param>
		/// <param name="columns">Spezifikation der beinhalteten Spalten</param>
		/// <param name="primaryKey">Primärschlüssel der Spalten bzw. null falls keiner vorhanden</param>
        private void CreateOrUpdateTable(string tableName, IEnumerable<VistaDBCol> columns, string primaryKey)
        {
			// A stored version of zero or less is treated as a missing table, so the statement
			// becomes a CREATE.
			int nTableVersion = this._dbInfo.GetTableVersion(tableName);

			bool bExists = false;

            string tableCommand;
			// bExists is set only in the CREATE branch and selects the column syntax and closing
			// bracket below.
			if (nTableVersion > 0)
			{
                // Altering
				tableCommand = "ALTER TABLE ";
			}
			else
			{
                // New
				bExists = true;
				tableCommand = "CREATE TABLE ";
			}
            tableCommand += tableName;
			if (bExists)
			{
                // New
				tableCommand += " (";
			}

			bool bNewTable = false;

			int nHighestVersion = 0;
			// Only columns whose version is above the stored table version are added; the highest
			// version of all columns becomes the new table version.
			foreach (VistaDBCol column in columns)
			{
				if (column.Version > nHighestVersion)
				{
					nHighestVersion = column.Version;
				}

                // Bestand abgleichen
				if (column.Version > nTableVersion)
				{
					// Any column newer than the table triggers a statement; if none is newer,
					// nothing runs and the version stays.
					bNewTable = true;
					// Example for CREATE: columns a (Int) and b (Text) give "CREATE TABLE T ('a'
					// Int,'b' Text," before the ending is fixed below.
					if (bExists)
					{
                        // New
						tableCommand = tableCommand + "'" + column.DorrinexID + "' " + column.Type + ",";
					}
					else
					{
                        // Altering
						tableCommand = tableCommand + (tableCommand.Length == ("ALTER TABLE " + tableName).Length ? " ADD '" : ", '") + column.DorrinexID + "' " + column.Type;
					}
				}
			}

			if (bNewTable)
			{
				if (bExists)
				{
                    // New
                    if (!String.IsNullOrEmpty(primaryKey))
                    {
                        // With a primary key the trailing comma is kept and separates the key
                        // clause, giving "... 'b' Text, PRIMARY KEY(x))".
                        tableCommand += String.Format(" PRIMARY KEY({0})", primaryKey);
                    }
                    else
                    {
                        // Without a primary key the trailing comma of the last column is cut off
                        // before the closing bracket.
                        tableCommand = tableCommand.Remove(tableCommand.Length - 1);
                    }
					tableCommand += ")";
				}

				// The schema change and the new version are committed together, so a failed change
				// does not leave a raised version behind.
				VistaDBTransaction transaction = _dbConnection.BeginTransaction ();
				if (transaction != null)
				{
					VistaDBCommand addColumnCommand = new VistaDBCommand(tableCommand, _dbConnection) { Transaction = transaction };
					addColumnCommand.ExecuteScalar();
					// The stored version is the highest column version, so the next call adds only
					// columns declared with a higher version.
					_dbInfo.SetTableVersion(tableName, nHighestVersion, transaction);
					transaction.Commit();
				}
			}
		}

        public bool IsAnyFileOrConfigUpdated(string xmlConfigFilePath)
        {
            bool bIsAnyUpdated = false;
            
            // A configuration must already be loaded from the database, because its version and
            // source type are compared below.
            if (this.Configuration == null)
            {
                throw new Exception("Keine Konfiguration in der vdb-Datei gefunden");
            }

            // Only file-based sources have files whose timestamps can be checked; other source
            // types raise an exception.
            if (this.Configuration.ConfigSourceType != ImportConfigurationBase.SourceType.FileSystem && this.Configuration.ConfigSourceType != ImportConfigurationBase.SourceType.FileSystemColDefined &&
                this.Configuration.ConfigSourceType != ImportConfigurationBase.SourceType.ACFZipFile)
            {
                throw new Exception(String.Format("IsAnyFileOrConfigUpdated nicht möglich für SourceType {0}", this.Configuration.ConfigSourceType));
            }

            // Externe Konfiguration laden.
            ImportConfigurationBase configuration = Common.Business.Anl.ImportTool.Configuration.ImportConfigurationBase.LoadConfiguration(xmlConfigFilePath, this.Configuration.DefaultDataFieldsDocument, null, true);

            // bMustDisconnect is false only when this method opened the connection itself, and
            // only then is it closed again below.
            bool bMustDisconnect = true;
            if (this._dbConnection == null)
            {
                bMustDisconnect = false;
                this.ConnectToVistaDb();
            }

            if (this._dbConnection != null)
            {
                foreach(SourceFile file in configuration.SourceFileList)
                {
                    // Only files with user data are checked; a missing file does not count as
                    // updated.
                    if (file.HasUserData)
                    {
                        string filePath = Path.Combine(_directory, file.Title);
                        // Dateizeitstempel überprüfen
                        if (File.Exists(filePath))
                        {
                            DateTime fileTimeStamp = File.GetLastWriteTime(filePath);
                            DateTime? intFileTimeStamp = _dbInfo.GetFileChangedDate(file.Title);

                            // A file counts as updated when no date is stored for it or the stored
                            // date differs from its last write time; the first such file ends the
                            // loop.
                            if (!intFileTimeStamp.HasValue || intFileTimeStamp.Value != fileTimeStamp)
                            {
                                bIsAnyUpdated = true;
                                break;
                            }
                        }
                    }
                }

                if (!bMustDisconnect)
                {
                    this.DisconnectFromVistaDb();
                }
            }

            // A version change of the external configuration counts as an update even when no file
            // changed.
            if (configuration.Version != this._configuration.Version)
            {
                bIsAnyUpdated = true;
            }

            return bIsAnyUpdated;
        }

        /// <summary>
		/// Analysiert die Bewegungen und gibt Warnungen für Zugangs- oder Abgangsdubletten zurück.
		/// </summary>
		/// <returns>Warnungstexte</returns>
        public List<string> AnalyzeBewegungen()
		{
			List<string> warnungen = new List<string>();

            // The list is built from all configured years and passed along as the full set of
            // fiscal years.
            List<Wirtschaftsjahr> wirtschaftsjahre = new List<Wirtschaftsjahr>();

            foreach (ConfigWirtschaftsjahr configWirtsj in this.Configuration.ImportOptions.Wirtschaftsjahre)
            {
                Wirtschaftsjahr wirtsj = new Wirtschaftsjahr();
                wirtsj.Von = configWirtsj.Von;
                wirtsj.Bis = configWirtsj.Bis;
                wirtschaftsjahre.Add(wirtsj);
            }
            
            // The analysis runs only with exactly one configured year; with none or several, the
            // warning list stays empty.
            if (this.Configuration.ImportOptions.Wirtschaftsjahre.Count == 1)
            {
				warnungen = this._wirtschaftsgutVerwaltung.AnalyzeBewegungen(this.Configuration.ImportOptions.Wirtschaftsjahre[0].Von, this.Configuration.ImportOptions.Wirtschaftsjahre[0].Bis, wirtschaftsjahre);
			}

			return warnungen;
		}

        /// <summary>
		/// Gibt an ob Zusatznummern gesetzt oder konvertiert wurden.
		/// </summary>
		/// <returns>Bool</returns>
        public bool HasZusatzNummern()
        {
            // Only original additional numbers that are set and non-zero count; assets with null
            // or 0 do not.
            return this._wirtschaftsgutVerwaltung.WgDictByUniqueID.Any(wg => wg.Value.OriginalZusatzNummer != null && wg.Value.OriginalZusatzNummer != 0);
        }
    }
}
