using Dorrinex.BusinessModel.Anl.AnlConnect;
using Dorrinex.Configuration;
using Common.App.Anl.ImportTool.Model.Protokoll;
using Common.Business.Anl.ImportTool;
using Common.Business.Anl.ImportTool.Configuration;
using Common.Business.Anl.ImportTool.Convert;
using Common.Business.Anl.ImportTool.ExternalDataToDorrinexID;
using Common.Business.Anl.ImportTool.IndividualSoftwareHacks;
using Common.Business.Anl.ImportTool.Validation;
using DevExpress.XtraBars;
using DevExpress.XtraEditors.Repository;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;

namespace Common.App.Anl.ImportTool.Model
{
    public class Worker
    {
        /// <summary>
        /// Datei-Erweiterung für VistaDB-Dateien, die über Datenferntransfer ausgetauscht werden.
        /// Wichtig: Der Point darf nicht mit in der Datei-Erweiterung enthalten sein, weil einige Programmteile
        /// z. B. "vdb" und "db" als gültige Erweiterung hinzufügen (mit je einem Point davor)
        /// </summary>
        public static string VistaDbFileExtension = "vdb5";

        private static Worker _staticWorker;

        private ImportConfigurationBase _config = null;
        private readonly XmlDocument _defaultDataFieldsDocument = null;
        private ulong? _currentConfigStandardVersion;

        // Cache für Bindinglisten
        private List<BindSourceFile> _sourceItems = null;
        private BindDataFieldItemList _availableDataMappingAll = null;
        private Dictionary<string, BindDataFieldItem> _dataMappingsCache = null;

        private Common.Business.Anl.ImportTool.Validation.ValidationReport _validationReport = null;

        // Instanzmethoden ------------------------------------------------------------------------
        public static Worker CreateNewWorkerInstance(string sDefaultDataFieldsXmlDocumentPath)
        {
            // Standard-Datenfeldliste einlesen
            XmlDocument standardDataFields = new XmlDocument();

            // A missing or broken data field file is only shown to the user; the worker is then
            // created with an empty document.
            try
            {
                standardDataFields.Load(sDefaultDataFieldsXmlDocumentPath);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }

            // Versuchen die DorrinexIdSuggestions.json zu lesen
            int lastBackslashIdx = sDefaultDataFieldsXmlDocumentPath.LastIndexOf("\\");
            if (lastBackslashIdx > 0)
            {
                string aisFilePath = Path.Combine(sDefaultDataFieldsXmlDocumentPath.Substring(0, lastBackslashIdx + 1), "DorrinexIdSuggestions.json");
                _suggestionHelper.LoadFromJson(aisFilePath);
            }
            return CreateNewWorkerInstance(standardDataFields);
        }

        public static Worker CreateNewWorkerInstance(XmlDocument dataMappingsDocument)
        {
            Worker objekt = new Worker(dataMappingsDocument);

            // Only the expert mode is copied from the current static worker; the new instance is
            // not registered as the static one here.
            if (_staticWorker != null)
            {
                objekt.ExpertMode = _staticWorker.ExpertMode;
            }

            return objekt;
        }

        ///<summary>
        ///Gibt Worker zurück.
        ///</summary>
        ///<returns></returns>
        public static Worker GetWorkerInstance()
        {
            return _staticWorker;
        }

        public static void SetCurrentWorkerInstance(Worker worker)
        {
            _staticWorker = worker;
        }

        public static void SetNewWorkerInstance(Worker worker)
        {
            _staticWorker = worker;
        }

        private Common.Business.Anl.ImportTool.ExternalDataToDorrinexID.DorrinexIDSuggestion suggestion = new Common.Business.Anl.ImportTool.ExternalDataToDorrinexID.DorrinexIDSuggestion();

        private Worker(XmlDocument defaultDataFieldsXmlDocument)
        {
            _defaultDataFieldsDocument = defaultDataFieldsXmlDocument;

            //Default:
            //...Anzahl der anzuzeigenden Datenzeilen
            DataRowAmount = 10;
        }

        // Eigenschaften --------------------------------------------------------------------------
        ///<summary>
        ///Hilfseigenschaft zum direkten Binden in der Oberfläche.
        ///Pfad nur bei Source-Type Filesystem bzw. FileSystem_ColumnDefined
        ///</summary>

        public string DirectBindSourceRootPath
        {
            get
            {
                string sourcePath = String.Empty;
                if (CurrentSourceType == ImportConfigurationBase.SourceType.FileSystem && Configuration is ImportConfigurationFileSystem)
                {
                    sourcePath = ((ImportConfigurationFileSystem)Configuration).SourcePath;

                }
                else if (CurrentSourceType == ImportConfigurationBase.SourceType.FileSystem_ColumnDefined && Configuration is ImportConfigurationFileSystem_ColumnDefined)
                {
                    sourcePath = ((ImportConfigurationFileSystem_ColumnDefined)Configuration).SourcePath;
                }

                return sourcePath;
            }
            set
            {
                RefreshSourcePath(value);
            }
        }

        public void RefreshSourcePath(string sourcePath)
        {
            if (sourcePath != null)
            {
                if (CurrentSourceType == ImportConfigurationBase.SourceType.FileSystem && Configuration is ImportConfigurationFileSystem)
                {
                    // The file list is re-read only when the path actually changes; the
                    // column-defined source is refreshed with an empty separator.
                    if (!((ImportConfigurationFileSystem)Configuration).SourcePath.Equals(sourcePath))
                    {
                        ((ImportConfigurationFileSystem)Configuration).SourcePath = sourcePath;
                        // Drops the cached binding list so SourceFiles rebuilds it from the
                        // refreshed file list.
                        _sourceItems = null;
                        Configuration.SourceFileList.RefreshSourceFiles(sourcePath, ((ImportConfigurationFileSystem)Configuration).CsvSeparator);
                    }
                }
                else if (CurrentSourceType == ImportConfigurationBase.SourceType.FileSystem_ColumnDefined && Configuration is ImportConfigurationFileSystem_ColumnDefined)
                {
                    if (!((ImportConfigurationFileSystem_ColumnDefined)Configuration).SourcePath.Equals(sourcePath))
                    {
                        ((ImportConfigurationFileSystem_ColumnDefined)Configuration).SourcePath = sourcePath;
                        _sourceItems = null;
                        Configuration.SourceFileList.RefreshSourceFiles(sourcePath, "");
                    }
                }
            }
        }

        /// <summary>
        /// Pfad der Konfigurationsdatei
        /// </summary>
        public String ConfigFilePath
        {
            get
            {
                String strConfigFilePath = "";
                if (Configuration != null)
                {
                    strConfigFilePath = Configuration.ConfigFilePath;
                }
                return strConfigFilePath;
            }
        }

        ///<summary>
        ///StandardDataFieldsDocument bereitstellen
        ///</summary>
        public XmlDocument DefaultDataFieldsDocument
        {
            get
            {
                return _defaultDataFieldsDocument;
            }
        }

        /// <summary>
        /// Quellen-Typ
        /// </summary>
        public ImportConfigurationBase.SourceType CurrentSourceType
        {
            get
            {
                ImportConfigurationBase.SourceType type = ImportConfigurationBase.SourceType.None;
                if (_config != null)
                {
                    type = _config.ConfigSourceType;
                }
                return type;
            }
            // Assigning the same type again keeps the existing configuration; a different type
            // replaces it with a new, empty Standard/Free configuration, and _config stays
            // unchanged for a type with no case.
            set
            {
                //Setzen nur, wenn noch nicht gesetzt oder sich der Typ geändert hat
                bool doSet = true;
                if (_config != null)
                {
                    doSet = false;
                    if (_config.ConfigSourceType != value)
                    {
                        doSet = true;
                    }
                }


                if (doSet)
                {
                    //Typ-Änderung vornehmen
                    switch (value)
                    {
                        case ImportConfigurationBase.SourceType.FileSystem:
                            _config = new ImportConfigurationFileSystem(_defaultDataFieldsDocument);
                            break;
                        case ImportConfigurationBase.SourceType.MSSQL:
                            _config = new ImportConfigurationSQL(_defaultDataFieldsDocument);
                            break;
                        case ImportConfigurationBase.SourceType.ODBC:
                            _config = new ImportConfigurationODBC(_defaultDataFieldsDocument);
                            break;
                        case ImportConfigurationBase.SourceType.FileSystem_ColumnDefined:
                            _config = new ImportConfigurationFileSystem_ColumnDefined(_defaultDataFieldsDocument);
                            break;
                    }

                    if (_config != null)
                    {
                        _config.ConfigType = ImportConfigurationBase.ConfigurationType.Standard;
                        _config.ConfigFremdsystemTyp = ImportConfigurationBase.FremdsystemTyp.Free;
                    }
                }
            }
        }

        ///<summary>
        ///Aktuelle Konfiguration
        ///</summary>
        public ImportConfigurationBase Configuration
        {
            get
            {
                return _config;
            }
        }

        public string CurrentVistaDBFile { get; set; }

        ///<summary>
        ///Konfigurierte Quellendateien neu einlesen
        ///</summary>
        public void RefreshConfiguredFiles()
        {
            _sourceItems = null;
            if (Configuration is ImportConfigurationFileSystem)
            {
                Configuration.SourceFileList.RefreshConfiguredSourceFiles();
            }
        }

        public void RefreshSourceFiles()
        {
            _sourceItems = null;
            if (Configuration is ImportConfigurationFileSystem fileSystem)
            {
                Configuration.SourceFileList.RefreshSourceFiles(fileSystem.SourcePath, fileSystem.CsvSeparator);
            }
        }

        public List<BindSourceFile> SourceFiles
        {
            get
            {
                //Ggf. aktualisieren
                if (_sourceItems == null)
                {
                    // Without a configuration the getter returns null and tries again on the next
                    // access.
                    if (Configuration != null)
                    {
                        _sourceItems = new List<BindSourceFile>();
                        foreach (SourceFile sourceFile in Configuration.SourceFileList)
                        {
                            _sourceItems.Add(new BindSourceFile(sourceFile));
                        }
                    }
                }
                return _sourceItems;
            }
            // Any assigned value is ignored; assigning only forces a rebuild on the next read.
            set
            {
                _sourceItems = null;
            }
        }

        /// <summary>
        /// Anzahl der anzuzeigenden Datenzeilen in der Oberfläche
        /// </summary>
        public int DataRowAmount
        { get; set; }

        public bool ExpertMode { get; set; }

        ///<summary>
        ///Eintrag der ausgewählten Quelldatei direkt aus der GUI löschen
        ///</summary>
        public void DeleteSourceFileFromList(BindSourceFile sourceFile)
        {
            Configuration.SourceFileList.Remove(sourceFile.SourceFile);
        }

        /// <summary>
        /// Holt die aktuelle Fehlerliste aus der Statischen Trace-Klasse ab.
        /// </summary>
        /// <param name="clear">Ob die Fehlerliste geleert wird wenn der Wert ausgelesen wird.</param>
        /// <returns>Fehlerliste</returns>
        public List<String> GetFehlerProtokoll(bool clear = true)
        {
            return TraceHelper.GetErrors(clear);
        }

        /// <summary>
        /// Holt die aktuelle Warnungsliste aus der Statischen Trace-Klasse ab.
        /// </summary>
        /// <param name="clear">Ob die Warnungsliste geleert wird wenn der Wert ausgelesen wird.</param>
        /// <returns>Warnungsliste</returns>
        public List<String> GetWarnungsProtokoll(bool clear = true)
        {
            return TraceHelper.GetWarnings(clear);
        }

        /// <summary>
        /// Leeren der Fehlerliste des Workers.
        /// </summary>
        public void ClearFehlerProtokoll()
        {
            TraceHelper.ClearErrors();
        }

        /// <summary>
        /// Leeren der Warnungsliste des Workers.
        /// </summary>
        public void ClearWarnungsProtokoll()
        {
            TraceHelper.ClearWarnings();
        }

        /// <summary>
        /// Ordnet jeder Spalte der Quelldateien das erste vorgeschlagene Datenfeld zu,
        /// sofern für die Spalte ein Vorschlag ermittelt werden konnte.
        /// </summary>
        public void AutoFillEmptyColumns()
        {
            foreach (BindSourceFile bindSourceFile in SourceFiles)
            {
                foreach (IColumn iColumn in bindSourceFile.SourceFile.DataColumns)
                {
                    DataColumn column = (DataColumn)iColumn;
                    // Only the first suggestion is used; columns with no suggestion keep their
                    // current assignment.
                    string suggestedDorrinexId = GetDataFieldSuggestionStringList(bindSourceFile.SourceFile, column).FirstOrDefault();

                    if (!String.IsNullOrEmpty(suggestedDorrinexId))
                    {
                        DataField field = Configuration.DefaultDataFields.FindDataFieldByDorrinexID(suggestedDorrinexId);
                        // The field lookup may return null, which then clears the column's
                        // assignment.
                        column.AssignedDataField = field;
                    }
                }
            }
        }

        /// <summary>
        /// Liefert den DorrinexID-String (statt des DataFieldItems)
        /// </summary>
        /// <param name="sourceFile"></param>
        /// <param name="column"></param>
        /// <returns></returns>
        public IEnumerable<String> GetDataFieldSuggestionStringList(SourceFile sourceFile, DataColumn column)
        {
            return _suggestionHelper.GetSortedDataFieldListForColumn(this.Configuration, sourceFile, column);
        }

        ///<summary>
        ///Spaltenfeld mit Spaltennamen ermitteln
        ///</summary>
        public BindDataFieldItemList GetDataFieldSuggestionList(SourceFile sourceFile, DataColumn column)
        {
            BindDataFieldItemList retvalBindList = new BindDataFieldItemList(Configuration);

            // Datenfeldliste entsprechend dem Expertenmodus laden
            BindDataFieldItemList dataFieldsAdvancedList = GetAvailableDataFields(ExpertMode);
            // DorrinexID-Liste für die Spalte
            IEnumerable<string> dorrinexIdCandidates = GetDataFieldSuggestionStringList(sourceFile, column);

            if (dorrinexIdCandidates != null)
            {
                foreach (string addId in dorrinexIdCandidates)
                {
                    BindDataFieldItem item = dataFieldsAdvancedList.Find(iter => iter.DorrinexID.Equals(addId));
                    if (item != null)
                    {
                        retvalBindList.Add(item);
                    }
                }
            }
            return retvalBindList;
        }

        ///<summary>
        /// Sucht ein BindDataFieldItem anhand seiner DorrinexID aus einem lazy-initialisierten Chache heraus.
        /// Case-Sensitiv auf die DorrinexID
        ///</summary>
        public BindDataFieldItem GetDataFieldByDorrinexID(string dorrinexID)
        {
            // The cache is built once from all fields including expert fields and is never cleared
            // within this worker; Dictionary.Add throws if two fields share an DorrinexID.
            if (_dataMappingsCache == null)
            {
                _dataMappingsCache = new Dictionary<string, BindDataFieldItem>();

                foreach (BindDataFieldItem dataField in GetAvailableDataFields(true))
                {
                    _dataMappingsCache.Add(dataField.DorrinexID, dataField);
                }
            }

            BindDataFieldItem ret = null;

            if (_dataMappingsCache != null)
            {
                _dataMappingsCache.TryGetValue(dorrinexID, out ret);
            }

            return ret;
        }

        ///<summary>
        ///Datenfelder, die im Zeilenfeld verwendet werden dürfen
        ///</summary>
        ///<param name="mitExpertenFeldern">wahr, also auch Experten-Felder einbeziehen</param>
        public BindDataFieldItemList GetAvailableDataFields(bool mitExpertenFeldern)
        {
            // The same list object is returned on every call and refreshed in place, so a list
            // obtained earlier changes when this is called again with a different expert flag.
            if (_availableDataMappingAll == null)
            {
                _availableDataMappingAll = new BindDataFieldItemList(Configuration);
            }
            _availableDataMappingAll.Refresh(mitExpertenFeldern);

            return _availableDataMappingAll;
        }

        ///<summary>
        ///Gibt für die übergebene DorrinexID die entsprechende SourceFile und das BindDataFieldItem zurück
        ///Wird verwendet bei der Suche nach der PartnerDatenquelle
        ///</summary>
        public bool FindAssignedDataField(string dorrinexId, bool bNoIdField, ulong ulAfAVariante, out BindSourceFile sourceFile, out BindDataFieldItem dataFieldItem)
        {
            sourceFile = null;
            dataFieldItem = null;

            foreach (BindSourceFile aSourceFile in SourceFiles)
            {
                if (aSourceFile.HasUserData)
                {
                    // Only the first row of the bound data table is scanned; it holds the data
                    // field item assigned to each column.
                    foreach (BindDataFieldItem currentDataFieldItem in aSourceFile.GetDataTable(this, false).Rows[0].ItemArray)
                    {
                        //...es gibt Datenfelder, welche auch ungemappt sind,
                        //...Daher prüfen, ob überhaupt ein Objekt für das DataFieldItem vorhanden ist
                        if (currentDataFieldItem.DataField != null)
                        {
                            // nicht das Identifizierungsfeld im Importfile suchen
                            if (!bNoIdField || currentDataFieldItem.FieldUse != 1)
                            {
                                if (currentDataFieldItem.DorrinexID.Equals(dorrinexId))
                                {
                                    // geänderte Afa-Var wird bei der Suche berücksichtigt.
                                    if (ulAfAVariante > 0)
                                    {
                                        ulong ilAfaVar = currentDataFieldItem.DataField.AfAVariante;
                                        if (ilAfaVar != 0 && ilAfaVar != ulAfAVariante)
                                        {
                                            continue;
                                        }
                                    }
                                    sourceFile = aSourceFile;
                                    dataFieldItem = currentDataFieldItem;
                                    return true;
                                }
                            }
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Wirtschaftsjahre löschen
        /// </summary>
        public void ClearWirtschaftsjahre()
        {
            Configuration.ImportOptions.Wirtschaftsjahre?.Clear();
        }

        /// <summary>
        /// Gibt Liste der bear. Wirtschaftsjahre zurück
        /// </summary>
        public List<BindWirtschaftsjahr> GetWirtschaftsjahre()
        {
            List<BindWirtschaftsjahr> retValue = new List<BindWirtschaftsjahr>();

            if (Configuration == null)
            {
                return retValue;
            }

            foreach (ConfigWirtschaftsjahr configWj in Configuration.GetWirtschaftsjahre(false, 0))
            {
                retValue.Add(new BindWirtschaftsjahr(configWj));
            }
            return retValue;
        }

        /// <summary>
        /// Liefert die validen Wirtschaftsjahre aus DorrinexAnlage für die spätere GUI-Dastellung.
        /// </summary>
        /// <param name="externeMandantNr">Der betreffende externe Mandant</param>
        /// <param name="bUseExternalData">Sollen die Wirtschaftsjahre aus dem externen System dazugelesen werden</param>
        /// <param name="zielMandantenNr">Der Zielmandant</param>
        /// <param name="sortNeueZuerst">Bestimmt die Sortierung (von): neuere zuerst</param>
        /// <param name="statusVorbelegen">Status der Wirtschaftsjahre vorbelegen</param>
        /// <returns></returns>
        public List<BindWirtschaftsjahr> InitAvailableWirtschaftsjahre(ulong externeMandantNr, bool bUseExternalData, ulong zielMandantenNr, bool sortNeueZuerst, bool statusVorbelegen)
        {
            List<BindWirtschaftsjahr> retValue = new List<BindWirtschaftsjahr>();

            if (Configuration == null)
            {
                return retValue;
            }

            IndividualSoftwareHacksBase hack = IndividualSoftwareHacksBase.Instance;
            foreach (ConfigWirtschaftsjahr configWj in hack.InitAvailableWirtschaftsjahre(Configuration, externeMandantNr, bUseExternalData, zielMandantenNr, statusVorbelegen, CurrentVistaDBFile))
            {
                retValue.Add(new BindWirtschaftsjahr(configWj));
            }

            // Sorts by start date, newest first when sortNeueZuerst is set; for example starts of
            // 2021 and 2022 give 2022 before 2021. Equal start dates compare as 0.
            retValue.Sort(delegate (BindWirtschaftsjahr wj1, BindWirtschaftsjahr wj2)
                {
                    int sign = 0;
                    if (wj1.Von < wj2.Von)
                    {
                        sign = 1;
                    }
                    else if (wj1.Von > wj2.Von)
                    {
                        sign = -1;
                    }
                    if (!sortNeueZuerst)
                    {
                        sign = sign * -1;
                    }
                    return sign;
                }
            );

            return retValue;
        }

        /// <summary>
        /// Statische Wirtschaftsjahre müssen von außen über die Bibliothek manuell hinzugefügt werden können.
        /// </summary>
        /// <param name="wj">Wirtschaftsjahr (in der Bindung), das hinzugefügt werden soll</param>
        public void AddWirtschaftsjahrManual(BindWirtschaftsjahr wj)
        {
            // Fiscal years are matched only by their start date Von; an existing entry keeps its
            // object and just takes over the transfer year and status.
            ConfigWirtschaftsjahr matchingConfigWirtschaftsjahr = Configuration.ImportOptions.Wirtschaftsjahre.Find(delegate (ConfigWirtschaftsjahr wjIter) { return wjIter.Von == wj.Von; });

            if (matchingConfigWirtschaftsjahr == null)
            {
                //Konfiguration mit statischem Wirtschaftsjahr vervollständigen
                Configuration.ImportOptions.Wirtschaftsjahre.Add(wj.ConfigWJ);
            }
            else
            {
                matchingConfigWirtschaftsjahr.TransferWj = wj.TransferWj;
                matchingConfigWirtschaftsjahr.State = wj.WjStatus;
            }
        }

        /// <summary>
        /// Ermittelt die bisher bekannten Mandanten aus sämtlichen Feldern des Quelldatensystems.
        /// Prüft, ob die Berater-Nummer im externen System gefüllt ist.
        /// </summary>
        public List<BindMandant> GetAvailableMandanten(out bool hasBeraterNummer)
        {
            hasBeraterNummer = false;
            List<BindMandant> retVal = new List<BindMandant>();

            // EndReading is called only when BeginReading succeeded; an exception between the two
            // skips it.
            if (Configuration.BeginReading())
            {
                Dictionary<string, List<Common.Business.Anl.ImportTool.Configuration.DataRow>> result
                    = Configuration.GetExternalData(null, null, null, new string[] { "MDT_NR", "MDT_NAME", "MDT_ID", "MDT_BERATERNUMMER" });
                if (result == null)
                {
                    result = Configuration.GetExternalData(null, null, null, new string[] { "MDT_NR", "MDT_NAME", "MDT_ID" });
                }
                else
                {
                    hasBeraterNummer = true;
                }
                if (result != null)
                {
                    foreach (List<DataRow> dataRows in result.Values)
                    {
                        if (dataRows.Count > 0)
                        {
                            // für jede Datenzeile einen Mandanten anlegen (Da eine DataRow mehrere Werte enthalten kann, müssen wir alle abarbeiten)
                            foreach (DataRow dataRow in dataRows)
                            {
                                BindMandant mandant = new BindMandant();
                                string s = string.Empty;

                                // Mandanten-Nummer
                                ulong mandantenNr = 0;
                                if (dataRow.GetValue(out mandantenNr, "MDT_NR"))
                                {
                                    mandant.Number = mandantenNr;
                                }

                                ulong mandantenId = 0;
                                if (dataRow.GetValue(out mandantenId, "MDT_ID"))
                                {
                                    mandant.ID = mandantenId;
                                }
                                // Mandanten-Name
                                if (dataRow.GetValue(out s, "MDT_NAME"))
                                {
                                    mandant.Name = s;
                                }

                                // Berater-Nummer

                                ulong beraterNummer = 0;
                                if (dataRow.GetValue(out beraterNummer, "MDT_BERATERNUMMER"))
                                {
                                    mandant.BeraterNummer = beraterNummer;
                                }
                                // A client number counts as a duplicate only when the advisor
                                // number also matches or the already listed entry has none, so the
                                // same number under different advisors yields separate entries.
                                if (retVal.Find(delegate (BindMandant mandantIter) { return mandantIter.Number == mandant.Number && (!mandantIter.BeraterNummer.HasValue || mandantIter.BeraterNummer.Value == beraterNummer); }) == null)
                                {
                                    retVal.Add(mandant);
                                }
                            }
                        }
                    }
                }
                Configuration.EndReading();
            }
            return retVal;
        }

        /// <summary>
        /// Gibt Liste der verfügbaren AfA-Varianten zurück
        /// Bei einer Standalone-Konfiguration wird die Liste im Konfigurationsobjekt verwendet,
        /// ansonsten wird sie aus dem Datensystem ermittelt.
        /// Parameter refresh wird berücksichtigt.
        /// </summary>
        public List<BindAfAVarItem> InitAvailableAfAVariations(bool refresh, ulong externeMandantenNr, bool konfigurierteVariantenBehalten)
        {
            List<BindAfAVarItem> retVal = new List<BindAfAVarItem>();

            if (Configuration == null)
            {
                return retVal;
            }

            // A standalone configuration takes its variants only from the configuration file and
            // never reads the source data.
            if (_config.IsStandalone && _config.ImportOptions.Variations != null)
            {
                // Variationen aus der Konfigurationsdatei verwenden.
                foreach (ConfigAfAVariante variation in _config.ImportOptions.Variations)
                {
                    retVal.Add(new BindAfAVarItem(variation));
                }
            }
            else
            {
                // Variationen aus den Import-Quelldaten ermitteln.
                if (Configuration.BeginReading())
                {
                    ulong? addMandantenNr = Configuration.GetSourceMandantIdByNumber(externeMandantenNr);
                    MandantenFilterItem filterItem = new MandantenFilterItem(externeMandantenNr, addMandantenNr ?? 0, null);
                    List<ConfigAfAVariante> variations;
                    // In a mass conversion the configured variants are kept and, on refresh, only
                    // variants with a new ExternalID are appended; the configured list is changed
                    // in place.
                    if (Configuration.ConfigType == ImportConfigurationBase.ConfigurationType.MassConversion && Configuration.ImportOptions.Variations != null)
                    {
                        // Die Variation aus der Konfiguration in den Massenimport überführen.
                        variations = Configuration.ImportOptions.Variations;
                        if (refresh)
                        {
                            //Variation holen
                            List<ConfigAfAVariante> externAfAVarianten = Configuration.GetExternalAfAVarianten(refresh, filterItem, konfigurierteVariantenBehalten);
                            foreach (ConfigAfAVariante externalVar in externAfAVarianten)
                            {
                                ConfigAfAVariante alreadyAssignedVar = variations.Find(iter => iter.ExternalID == externalVar.ExternalID);
                                if (alreadyAssignedVar == null)
                                {
                                    variations.Add(externalVar);
                                }
                            }
                        }
                    }
                    else
                    {
                        variations = Configuration.GetExternalAfAVarianten(refresh, filterItem, konfigurierteVariantenBehalten);
                    }
                    foreach (ConfigAfAVariante variation in variations)
                    {
                        BindAfAVarItem afAVar = new BindAfAVarItem(variation);
                        retVal.Add(afAVar);
                    }
                    Configuration.EndReading();
                }
            }

            // Reminder values and depreciation display are filled from the import options only
            // where the variant leaves them null, so values set on a variant win.
            foreach (BindAfAVarItem afaVariante in retVal)
            {
                if (afaVariante.Erinnerungswert == null)
                {
                    afaVariante.Erinnerungswert = _config.ImportOptions.Erinnerungswert;
                }
                if (afaVariante.ErinnerungswertGWG == null)
                {
                    afaVariante.ErinnerungswertGWG = _config.ImportOptions.ErinnerungswertGWG;
                }
                if (afaVariante.AfAAusweis == null)
                {
                    afaVariante.AfAAusweis = _config.ImportOptions.AfAAusweis;
                }
            }
            return retVal;
        }

        /// <summary>
        /// Prüft die konfigurierten AfA-Variationen gegen die im aktuellen Wirtschaftsjahr vorhandenen:
        /// vorhandene Variationen erhalten ihre Bezeichnung, weggefallene werden zurückgesetzt.
        /// </summary>
        public void CheckAfAVariationsInDorrinex()
        {
            using (IAnlConnection connection = AnlConnectionManager.CreateConnection())
            {
                IAnlProject project = connection.GetAnlProject();
                if (project != null)
                {
                    IAnlWirtschaftsjahr wj = project.GetAktWj();
                    if (wj != null)
                    {
                        List<IAnlAfAVariante> currentVarieties = wj.AfAVarianten.ToList<IAnlAfAVariante>();
                        foreach (ConfigAfAVariante item in Configuration.ImportOptions.Variations)
                        {
                            IAnlAfAVariante variety = currentVarieties.Find(iter => iter.Nummer == item.DorrinexNumber);
                            if (variety != null)
                            {
                                //Die Variation ist noch vorhanden
                                item.DorrinexName = variety.Bezeichnung;
                            }
                            else
                            {
                                //Die Variation ist weggefallen
                                item.DorrinexName = "";
                                item.DorrinexNumber = 0;
                                item.Uebernehmen = false;
                            }
                        }
                    }
                }
            }
        }

        ///<summary>
        ///Prüfung, ob die Konfiguration geändert wurde und damit gespeichert werden muß.
        ///</summary>
        public bool ConfigurationChanged()
        {
            // Diese Prüfung ist stets true wenn man NICHT mit der GUI arbeitet, da man NIE
            // einen XML File Pfad hat, auch wenn man eine valide ImportConfigurationBase hat.
            bool configurationHasBeenChanged = false;
            // With a configuration but no file path the result stays true, so a configuration that
            // was never saved always counts as changed.
            if (Configuration != null)
            {
                configurationHasBeenChanged = true;
                try
                {
                    //Existierende Konfigurationsdatei lesen
                    if (!String.IsNullOrEmpty(Configuration.ConfigFilePath))
                    {
                        XmlDocument fileConfig = new XmlDocument();
                        fileConfig.Load(Configuration.ConfigFilePath);
                        //Aktuelle Konfiguration in XML konvertieren
                        XmlDocument memoryConfig = new XmlDocument();
                        Configuration.SaveConfigurationToXmlDocument(ref memoryConfig);
                        //XML-Strings vergleichen
                        if (memoryConfig.InnerXml.Equals(fileConfig.InnerXml))
                        {
                            configurationHasBeenChanged = false;
                        }
                    }
                }
                catch (Exception e)
                {
                    MessageBox.Show(e.Message);
                }
            }
            return configurationHasBeenChanged;
        }

        ///<summary>
        ///Konfigurationsdatei speichern
        ///</summary>
        public bool SaveConfiguration(string sFilePath)
        {
            // Saving always turns the configuration into a Standard one and raises its version by
            // one on every save.
            Configuration.ConfigType = ImportConfigurationBase.ConfigurationType.Standard;

            //Versionsinkrement
            Configuration.Version++;
            //Speichern
            Configuration.SaveConfiguration(sFilePath);

            // Suggestions are written back only when ANLSupport is set to 1 in the local ini file.
            var anlSupport = Dorrinex.Configuration.IniAccess.GetLokalenWert("Early Access", "ANLSupport", 0, "todebug.ini") == 1;
            if (anlSupport && _suggestionHelper != null)
            {
                _suggestionHelper.UpdateByConfiguration(this.Configuration);
                if (_suggestionHelper.SaveUpdates())
                {
                    MessageBox.Show("Vorschlagsliste DorrinexIdSuggestions.json aktualisiert!");
                }
            }
            return true;
        }

        /// <summary>
        /// Konvertierung einer Konfigurationsdatei in VistaDb
        /// </summary>
        public bool SaveConfigurationToVistaDb(string sFilePath)
        {
            return SaveConfigurationToVistaDb(sFilePath, null);
        }

        /// <summary>
        /// Speichert die Konfiguration in eine VistaDB Datei.
        /// Das Ausführbare der VistaDB-Bibliothek wird aktuell nur im Einzelplatz verteilt, daher macht diese Methode auch nur im Einzelplatz Sinn!
        /// </summary>
        /// <param name="sFilePath">Dateipfad der VistaDB-Datei zu der die Konfiguration gespeichert werden soll</param>
        /// <returns></returns>
        public bool SaveConfigurationToVistaDb(string sFilePath, string vdbPassword)
        {
            // The password is passed on to the connection; the overload without one passes null.
            VistaDBConverter converter = new VistaDBConverter(sFilePath);
            converter.ConnectToVistaDb(vdbPassword);
            converter.WriteConfigurationToDb(Configuration);
            converter.DisconnectFromVistaDb();
            return true;
        }

        /// <summary>
        /// Ermittelt die anzulegende Standardpfad+Dateiname für eine VistaDB. Das externe Datenverzeichnis wird blind übernommen, selbst wenn es nicht existiert.
        /// Achtung, kann null liefern.
        /// </summary>
        /// <returns>
        /// Dateipfad, z. B. S:\Daten\Mandant\Konten\externekonten.vdb5
        /// Kann null liefern.
        /// </returns>
        public string CalcVistaDBFilePath(string externalDataPath, string configurationFileName)
        {
            string retVal = null;
            // With a null or empty data path the result stays null; callers check for that with
            // String.IsNullOrEmpty before using the path.
            if (!String.IsNullOrEmpty(externalDataPath))
            {
                retVal = Path.Combine(externalDataPath, configurationFileName);
                // Only the extension of the file name is replaced, whatever its case:
                // "AnlDataFields.xml" becomes "AnlDataFields.vdb5".
                retVal = Path.ChangeExtension(retVal, "." + VistaDbFileExtension);
            }
            return retVal;
        }

        ///<summary>
        ///Lädt die passende Konfiguration: Standardkonfiguration aus dem BIN-Verzeichnis,
        ///danach ggf. die Konfiguration aus den Anwendungsdaten des Benutzers.
        ///Ist im externen Datenverzeichnis eine VistaDB vorhanden, wird diese verwendet.
        ///Mandantennummern können sowohl MandantenNr als auch SteuerNr sein.
        /// Beispiel: dateiName->AnlDataFields.xml, vdbName->TempAnlExterneDaten.vdb5
        /// </summary>
        public bool LoadCorrectConfiguration(string binImportAnlPath, string configurationFileName,
            string externalDataPath, ulong zielMandantNummer, ulong quellMandantNummer, ImportConfigurationBase.FremdsystemTyp fremdsystemTyp, bool wirtschaftsjahreAusFibu)
        {
            return this.LoadCorrectConfiguration(binImportAnlPath, configurationFileName, externalDataPath, zielMandantNummer, quellMandantNummer, fremdsystemTyp, wirtschaftsjahreAusFibu, true);
        }
        public bool LoadCorrectConfiguration(string binImportAnlPath, string configurationFileName, string externalDataPath, ulong zielMandantNummer, ulong quellMandantNummer, ImportConfigurationBase.FremdsystemTyp fremdsystemTyp, bool wirtschaftsjahreAusFibu, bool loadFromVdb)
        {
            string standardPath = binImportAnlPath + "\\ImportTool\\" + configurationFileName;
            string path = "";
            ulong standardFileVersion = 0;
            bool isStandalone = false;


            // Erst Konfigurationsdatei laden um raus zu finden ob es nun eine Standard oder Standalone Konfiguration ist
            string vdbPath = this.CalcVistaDBFilePath(externalDataPath, configurationFileName);
            if (!String.IsNullOrEmpty(vdbPath) && File.Exists(vdbPath))
            {
                // The VistaDB is read once here only to learn whether it holds a standalone
                // configuration; _config is then discarded so that the standard and user files
                // below are loaded from scratch with the right standalone flag.
                this.LoadConfigurationFromVistaDb(vdbPath, false, true);
                if (_config != null)
                {
                    isStandalone = _config.IsStandalone;
                    // Clearing _config is required, otherwise LoadConfiguration would merge the
                    // standard file into the configuration just read from the VistaDB.
                    _config = null;
                }
            }

            if (!String.IsNullOrEmpty(configurationFileName))
            {
                if (fremdsystemTyp != ImportConfigurationBase.FremdsystemTyp.Free)
                {
                    //Standardkonfigurationsdatei laden
                    this.LoadConfiguration(standardPath, isStandalone);
                    if (_config != null)
                    {
                        //Auf die Versionsnummer der Standardkonfiguration merken
                        standardFileVersion = _config.Version;
                        _currentConfigStandardVersion = standardFileVersion;
                    }
                }

                //Ziel-Pfad ermitteln
                path = CalcGlobalUserPath(configurationFileName);
                if (File.Exists(path))
                {
                    //Firmenkonfigurationsdatei laden
                    this.LoadConfiguration(path, isStandalone);
                    if (fremdsystemTyp == ImportConfigurationBase.FremdsystemTyp.Free && _config != null)
                    {
                        _config.ConfigType = ImportConfigurationBase.ConfigurationType.Individual;
                    }
                }

                //Ggf. Fremdsystemtyp setzen
                if (_config != null)
                {
                    // Only the two "Kein" placeholder types are replaced by the caller's source
                    // system type; any concrete type already stored in the configuration is kept.
                    if (_config.ConfigFremdsystemTyp == ImportConfigurationBase.FremdsystemTyp.KeinSonstige ||
                        _config.ConfigFremdsystemTyp == ImportConfigurationBase.FremdsystemTyp.KeinEInternational
                    )
                    {
                        _config.ConfigFremdsystemTyp = fremdsystemTyp;
                    }
                }
            }

            if (_config != null)
            {
                // Externen Datenpfad in der Konfiguration setzen, damit dieser später zum Kopieren der Datei ab DORRINEX verwendet wird.
                _config.SetExternalDataPath(externalDataPath);
            }

            //Wenn eine DB angegeben wurde, versuche sie zu laden
            //LoadConfigurationFromVistaDb() liest nur die Datenfelder bzw. StandaloneDaten
            if (!String.IsNullOrEmpty(externalDataPath) & loadFromVdb && !String.IsNullOrEmpty(vdbPath) && File.Exists(vdbPath))
            {
                // This second read merges the VistaDB data fields or standalone data into the
                // configuration built from the XML files.
                LoadConfigurationFromVistaDb(vdbPath, true, isStandalone);
                if (_config != null)
                {
                    //Ziel-Mandant setzen
                    _config.ImportOptions.ZielMandant = zielMandantNummer;

                    if (_config.IsStandalone)
                    {
                        // Versionsnummer der VistaDB-Konfiguration mit der der Standard- oder Einzelplatzdatenfelder vergleichen
                        String message = "";
                        // standardFileVersion stays 0 when no standard file was loaded, so any
                        // standalone VistaDB with a version above 0 is then reported as newer.
                        if (_config.Version < standardFileVersion)
                        {
                            message = String.Format("Die vdb-Datei {0} wurde mit einer älteren Version der {1} erstellt.\r\n", vdbPath, configurationFileName);
                        }
                        else if (_config.Version > standardFileVersion)
                        {
                            message = String.Format("Die vdb-Datei {0} wurde mit einer neueren Version der {1} erstellt.\r\n", vdbPath, configurationFileName);
                        }
                        if (!String.IsNullOrEmpty(message))
                        {
                            TraceHelper.AddWarning(message);
                            TraceHelper.AddProtokollMessageBold(message, TraceHelper.BuchungsKreisOderVarianteKeine);
                        }
                    }

                }
            }

            // Pfad ins Bindeobjekt übernehmen
            DirectBindSourceRootPath = externalDataPath;

            return true;
        }

        ///<summary>
        /// Anwendungsdaten des derzeitig angemeldeten Windows-Benutzers holen - GLOBALE PROFILE!!!
        /// Damit sollten wir dann immer den richtigen Dateipfad +Dateinamen ermitteln können
        ///</summary>
        public static string CalcGlobalUserPath(string configurationFileName)
        {
            return Path.Combine(ConfigValues.GetConfigValue(KnownConfigElement.FolderApplicationData), "anl", configurationFileName);
        }

        ///<summary>
        ///Importeinstellung vorbelegen
        ///Achtung! Diese Methode kann nicht im Konstruktor aufgerufen werden, da dann
        ///z.B. noch nicht die Quelldateien bekannt sind
        ///Mandantennummern können sowohl MandantenNr als auch SteuerNr sein
        ///</summary>
        public void ImportEinstellungenVorbelegen(ulong zielMandantNummer, ulong quellMandantNummer, bool wirtschaftsjahreAusFibu)
        {
            //Importoptionen vorbelegen
            if (_config != null)
            {
                // In a mass conversion with manual settings the import options are left as they
                // are; every other configuration is reset here.
                if (_config.ConfigType != ImportConfigurationBase.ConfigurationType.MassConversion
                    || !_config.ImportOptions.HasManualSettings
                )
                {
                    // Wie wird das Ausgabejahr ermittelt: aus Dorrinex FiBu, Arbeitsjahr oder Datum
                    _config.ImportOptions.WirtschaftsjahreAusDorrinexFibu = wirtschaftsjahreAusFibu;

                    // Wirtschaftsjahre: Liste aufbauen
                    if (_config.ImportOptions.Wirtschaftsjahre == null || _config.ImportOptions.Wirtschaftsjahre.Count == 0)
                    {
                        InitAvailableWirtschaftsjahre(quellMandantNummer, true, zielMandantNummer, true, false);
                    }

                    // Importparameter aus Wjs neu setzen (wichtig für die SimulationsMethode)
                    _config.WirtschaftsjahreAbVorbelegen();

                    // Importparameter alle importierten Wjs auf aktueller Vorgabe setzen
                    // (bei Massenkonvertierungen von externen Systemen wurden Standard-Wjs vorgegeben - mit
                    // der die Konfiguration korrigiert wird)
                    _config.WirtschaftsjahreStatusVorbelegungAnwenden();

                    //Afa-Varianten
                    if (_config.ImportOptions.Variations != null)
                    {
                        foreach (ConfigAfAVariante variety in _config.ImportOptions.Variations)
                        {
                            variety.AfAAusweis = _config.ImportOptions.AfAAusweis;
                        }
                    }
                }
            }

            //Übergang von einem Mandanten B1 nach B2
            //hier setzen/überschreiben, da sie ja beim Öffnen der Konfigurationsdatei in LoadConfiguration()
            // auf die alten Werte gesetzt wurde
            if (_config != null)
            {
                IndividualSoftwareHacksBase hack = IndividualSoftwareHacksBase.Instance;
                hack.InitWjTransferSettings(_config, quellMandantNummer, zielMandantNummer);
            }
        }

        ///<summary>
        /// Konfiguration validieren
        ///</summary>
        public int ValidateConfiguration()
        {
            ConfigValidator validator = new ConfigValidator(_config);
            return validator.ValidateAll();
        }


        /// <summary>
        /// Konfigurationsdatei laden
        /// </summary>
        public bool LoadConfiguration(string sFilePath, bool standalone)
        {
            if (File.Exists(sFilePath))
            {
                // The existing _config is passed in and may be merged into; a missing file leaves
                // the previous configuration in place, so the result can be true even though
                // nothing was loaded.
                _config = ImportConfigurationBase.LoadConfiguration(sFilePath, _defaultDataFieldsDocument, _config, standalone);
            }
            else
            {
                TraceHelper.AddWarning("Die Konfigurationsdatei existiert nicht: " + sFilePath);
            }

            //Erfolg wenn _config einen Wert enthält

            if (_config != null)
            {
                return true;
            }

            return false;

        }

        public ImportConfigurationBase CreateConfiguration(string sFilePath, bool standalone)
        {
            return ImportConfigurationBase.LoadConfiguration(sFilePath, _defaultDataFieldsDocument, null, standalone);
        }

        /// <summary>
        /// VistaDb Konfigurationsimport
        /// Die Konfiguration wird aus einer VistaDB gelesen.
        /// </summary>
        public bool LoadConfigurationFromVistaDb(string sFilePath, bool mergeIntoExistingConfiguration, bool standalone)
        {
            // Remembered for InitAvailableWirtschaftsjahre, which passes this file on.
            CurrentVistaDBFile = sFilePath;

            VistaDBConverter converter = new VistaDBConverter(sFilePath);
            converter.ConnectToVistaDb();

            //Wichtig: Ziel-Mandant merken und nach dem Lesen wieder setzen,
            //da ReadConfigurationFromDb ihn sonst überschreiben würde
            ulong? configZielMandant = null;
            if (_config != null)
            {
                configZielMandant = this._config.ImportOptions.ZielMandant;
            }

            // Without merging, a completely new configuration is built from the VistaDB and any
            // previous one is dropped.
            _config = converter.ReadConfigurationFromDb(_defaultDataFieldsDocument, mergeIntoExistingConfiguration ? _config : null, standalone);

            if (_config != null)
            {
                _config.ImportOptions.ZielMandant = configZielMandant;
            }

            converter.DisconnectFromVistaDb();

            return true;
        }

        /// <summary>
        /// Neuer Import-Prozess für Standalone-Version
        /// </summary>
        public bool ConvertDataToVistaDB(string sExportVistaDBFile, IProgress progressBar, out VistaDBConverter converter)
        {
            converter = new VistaDBConverter(sExportVistaDBFile);
            // Raises the configuration version to the standard file's version before converting,
            // so a VistaDB written here is not reported as older than the standard fields on the
            // next load.
            if (_currentConfigStandardVersion != null && _currentConfigStandardVersion.Value > this.Configuration.Version)
            {
                this.Configuration.Version = _currentConfigStandardVersion.Value;
            }
            converter.Convert(Configuration, progressBar);

            return true;
        }




        ///<summary>
        /// Neuer Import-Prozess für Standalone-Version
        ///</summary>
        public bool ConvertDataToVistaDBStandalone(string sExportVistaDBFile, BarEditItem progressBarItem, Control parentControl, RepositoryItemProgressBar repositoryItemProgressBar, ProtokollDialogEvent handlerProtokoll)
        {
            VistaDBConverter converter = new VistaDBConverter(sExportVistaDBFile);

            //Bei der StandaloneVersion möchten wir keine leere Mandant in der vdb haben,
            // da sonst ggf. die Ziehlmandanten vorbelegt werden
            converter.LeereMandantenIgnorieren = true;

            DxProgressBar progressBar = new DxProgressBar(parentControl, progressBarItem, repositoryItemProgressBar);

            // Fiscal years are read through a standalone mock connection for the first client
            // filter; this throws if MandantenFilter is empty.
            this.Configuration.GetWirtschaftsjahre(true, true, this.Configuration.MandantenFilter[0], 0, new WeldeViaMockStandalone());
            foreach (ConfigWirtschaftsjahr configWj in Configuration.ImportOptions.Wirtschaftsjahre)
            {
                // TransferWj is cleared for every fiscal year, so the VistaDB written for the
                // standalone version carries no year transfer mapping.
                configWj.TransferWj = null;
            }

            // Conversion runs on a separate thread; the method returns true immediately, and the
            // log handler is called only from the completion delegate.
            converter.ConvertThreaded(Configuration, progressBar, delegate { handlerProtokoll(); });

            return true;
        }

        /// <summary>
        /// Die notwendige Mandanten-Nummer kann sonst ggf. nicht aus den Daten bzw. der Konfiguration gelesen werden.
        /// </summary>
        public bool CreateMandantenInfoForVistaDB(string mandantDirectory, BindMandant mandant)
        {
            bool retVal = false;
            if (Directory.Exists(mandantDirectory))
            {
                string mandantenFileName = Path.Combine(mandantDirectory, "mandant.csv");
                try
                {
                    // The client name is written in Windows-1252 and overwrites an existing file;
                    // if WriteLine throws, the writer is not closed.
                    StreamWriter writer = new StreamWriter(mandantenFileName, false, Encoding.GetEncoding(1252));
                    writer.WriteLine(mandant.Name);
                    writer.Close();
                    retVal = true;
                }
                catch (Exception e)
                {
                    TraceHelper.AddError(e.Message);
                }
            }
            return retVal;
        }

        /// <summary>
        /// Importlogik nach der Simulation der Prüfsummen
        /// </summary>
        public BindImportProtokoll ImportData(bool bNurAktuellesJahr, bool bAktuellesJahrFestschreiben, string sImportVistaDBFile, IProgress progress, VistaDBConverter converter)
        {
            converter.ReadVistaDB(_defaultDataFieldsDocument, progress, _config);
            return new BindImportProtokoll(converter.ImportToSoftware(bNurAktuellesJahr, bAktuellesJahrFestschreiben, progress));
        }

        /// <summary>
        /// Führt den Import in Dorrinex ohne zeitintensive Prüfung der Prüfsummen
        /// </summary>
        public bool ImportData(string sImportVistaDbFile, BarEditItem progressBarItem, Control parentControl, RepositoryItemProgressBar repositoryItemProgressBar)
        {
            DxProgressBar progressBar = new DxProgressBar(parentControl, progressBarItem, repositoryItemProgressBar);
            VistaDBConverter converter = new VistaDBConverter(sImportVistaDbFile);
            converter.ReadVistaDB(_defaultDataFieldsDocument, progressBar, _config);
            converter.ImportToSoftwareThreaded(true, progressBar);

            return true;
        }

        /// <summary>
        /// Import für Übergabe-Dateien im DTA-Format (Import-Agent soll nach DORRINEX importieren)
        /// </summary>
        public bool ConvertDataToDorrinexDta(string filePath, BarEditItem progressBarItem, Control parentControl, RepositoryItemProgressBar repositoryItemProgressBar)
        {
            VistaDBConverter converter = new VistaDBConverter("");
            DxProgressBar progressBar = new DxProgressBar(parentControl, progressBarItem, repositoryItemProgressBar);
            converter.ConvertToDorrinexDtaThreaded(filePath, Configuration, progressBar);

            return true;
        }

        /// <summary>
        /// Mehrfachimport für die Übergabe-Dateien im DTA-Format
        /// </summary>
        public bool MassConvertDataToDorrinexDta(string rootDirectory, BarEditItem progressBarItem, Control parentControl, RepositoryItemProgressBar repositoryItemProgressBar)
        {
            // Recursive: every subdirectory at every depth is bound as the source path in turn and
            // gets its own Export.dta, provided none of the used source files has a read error or
            // is missing.
            foreach (string singleDirectory in Directory.EnumerateDirectories(rootDirectory))
            {
                // Changing the bound path reloads the source file list for this directory before
                // the checks below.
                DirectBindSourceRootPath = singleDirectory;
                string filePath = DirectBindSourceRootPath + "\\Export.dta";

                // CSV and column-defined sources whose file does not exist in the current
                // directory block the conversion, as do files that reported a reading error.
                List<SourceFile> fileList = Configuration.SourceFileList.GetUsedSourceItems().FindAll(fileIter => !string.IsNullOrEmpty(fileIter.ReadingErrorMessage)
                    || ((fileIter is SourceFileCSV || fileIter is SourceFileColumnDefined) && !fileIter.CanAccess()));
                if (fileList.Count == 0)
                {
                    // A second check covers every listed file, including unused ones, for reading
                    // errors.
                    fileList = Configuration.SourceFileList.FindAll(fileIter => !string.IsNullOrEmpty(fileIter.ReadingErrorMessage));
                    if (fileList == null || fileList.Count == 0)
                    {
                        VistaDBConverter converter = new VistaDBConverter("");
                        IProgress progress = new DxProgressBar(parentControl, progressBarItem, repositoryItemProgressBar);
                        converter.ConvertToDorrinexDta(filePath, Configuration, progress);
                    }
                }

                // Und in die Unterverzeichnisse
                MassConvertDataToDorrinexDta(singleDirectory, progressBarItem, parentControl, repositoryItemProgressBar);
            }

            return true;
        }

        private static DorrinexIDSuggestion _suggestionHelper = new DorrinexIDSuggestion();

        /// <summary>
        /// Konfigurationsprüfung VOR dem Importieren, wird vom Import-Agenten und von der Anlagenverwaltung aus aufgerufen
        /// </summary>
        /// <returns>false: Es sind Fehler aufgetreten; true: Es sind keine Fehler aufgetreten</returns>
        public bool ConfigurationCheck()
        {
            // Unassigned variants only produce warnings; the result is false only when a required
            // field is not assigned.
            List<ConfigAfAVariante> externAfAVarianten = this.Configuration.GetExternalAfAVarianten(true, null, true);
            bool retVal = true;

            foreach (ConfigAfAVariante afaVariante in externAfAVarianten)
            {
                if (afaVariante.DorrinexName == null || afaVariante.DorrinexNumber == 0)
                {
                    TraceHelper.AddWarning(String.Format("AfA-Variante des Fremdsystems '{0}' nicht zugeordnet.", afaVariante.ExternalID));
                }
            }

            foreach (BindDataFieldItem field in this.GetAvailableDataFields(true))
            {
                if (field.DataField.IsRequiredField && !field.IsAlreadyAssignedAsTransferField)
                {
                    TraceHelper.AddError(string.Format("Das Pflichtfeld '{0}' aus der Gruppe '{1}' wurde nicht zugeordnet.", field.Caption, field.GroupName));
                    retVal = false;
                }
            }
            return retVal;
        }

        public int ValidateImport(string pathToVistaDb)
        {
            VistaDBConverter converter = new VistaDBConverter(pathToVistaDb);
            return this.ValidateImport(converter);
        }

        /// <summary>
        /// Liest die VistaDB ein und analysiert sie im Validierungsbericht.
        /// </summary>
        public int ValidateImport(VistaDBConverter converter)
        {
            // The return value is always 0; errors go to TraceHelper.
            int retVal = 0;

            AddProgressbar pb = new AddProgressbar();
            if (converter.ReadVistaDB(_defaultDataFieldsDocument, pb, _config))
            {
                if (converter.Configuration != null)
                {
                    // The report is created on first use and keeps accumulating results until
                    // ResetValidationReport is called.
                    this.GetValidationReport().Analyze(converter, new AddProgressbar());
                }
                else
                {
                    TraceHelper.AddError("ValidateImport: Vista-DB enthält keine Konfiguration");
                }
            }
            else
            {
                TraceHelper.AddError("ValidateImport: Vista-DB konnte nicht gelesen werden");
            }
            pb.Hide();
            return retVal;
        }

        public void ResetValidationReport()
        {
            _validationReport = null;
        }

        ///<summary>
        ///Validierungsbericht für eine AfA-Variante
        ///</summary>
        public BindValidationReport GetBindValidationReport(ulong afaVariante)
        {
            // Uses the current report as it stands; before any validation the report passed on is
            // null.
            return new BindValidationReport(_validationReport, afaVariante);
        }

        /// <summary>
        /// Validierungsbericht, u. a. für die Prüfung, ob die Mandantennummern und AfA-Varianten in der Vdb
        /// gleich den internen in der Dorrinexsoftware sind.
        /// </summary>
        private ValidationReport GetValidationReport()
        {
            if (_validationReport == null)
            {
                // Requires ZielMandant to be set; a null value throws, and values above
                // UInt32.MaxValue overflow.
                _validationReport = new ValidationReport(Convert.ToUInt32(_config.ImportOptions.ZielMandant.Value));
            }
            return _validationReport;
        }
    }
}
