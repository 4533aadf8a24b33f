/*
 * Imports fixed-asset data from an external system into a target client through one Worker that
 * the class creates lazily and reuses for every later call. InitWorker builds that Worker from a
 * configuration file and copies in the options set earlier through SetImportParams,
 * SetImportVariante and SetParam, so those setters must run before the first entry point.
 * IterateAllDirectories then drives per-directory callbacks (ConvertAndImport, Validate,
 * GetWirtschaftsjahreForDirectory, GetAfAVarItemsForDirectory), each given a data directory and a
 * VistaDB path. CreateStammDataSet and StarteVorschau fill the cross-directory year list and a
 * preview converter that ImportToSoftware and ErzeugePruefungsprotokoll rely on afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Dorrinex.Framework.Base;
using Dorrinex.Framework.Windows.MFCUIBase;
using Dorrinex.Print.PrintContainer;
using Dorrinex.Sys.Win32;
using Common.App.Anl.ImportTool.Model;
using Common.Business.Anl.ImportTool;
using Common.Business.Anl.ImportTool.Configuration;
using static Common.Business.Anl.ImportTool.Configuration.ImportOptions;
using Common.Business.Anl.ImportTool.Convert;
using Common.Business.Anl.ImportTool.IndividualSoftwareHacks;
using DevExpress.XtraPrinting;
using Dorrinex.Configuration;
using System.Linq;

namespace Common.App.Anl.ImportTool.ProjektdatenImport
{
    /// <summary>
    /// Holds import state across calls: _worker, the parsed client numbers, the last converter and
    /// the preview converter stay alive between entry points, so each call builds on what earlier
    /// calls left behind.
    /// </summary>
    public class ProjektdatenImport
    {
        /// <summary>
        /// Prefix of the Navigation URIs for the three attributed entry points; each appends its
        /// own fragment, such as "#ImportToSoftware".
        /// </summary>
        private const string RootUri = "dorrinex-net://Common/ApplicationComponents/Anl/ImportTool/ProjektdatenImport/ProjektdatenImport";

        /// <summary>
        /// Created anew in each CreateStammDataSet call, filled by RetrieveStammDataSetFromVistaDB
        /// and registered with ApplicationFactory under a new Guid; RetrieveStammDataSetFromVistaDB
        /// needs it to be non-null.
        /// </summary>
        private ProjektdatenImportDataSet _stammDataSet;

        /// <summary>
        /// Created only when null, by InitWorker; later calls reuse it, so a later call's paths and
        /// client numbers do not rebuild it.
        /// </summary>
        private Worker _worker;
        /// <summary>
        /// Both client numbers are set by TryParse in InitWorker and stay 0 until a parse succeeds;
        /// they name the report files and feed InitAvailableWirtschaftsjahre.
        /// </summary>
        private ulong _quellMandant;
        private ulong _zielMandant;
        /// <summary>
        /// Converter of the last directory imported by ConvertAndImport; the next directory's
        /// converter is seeded from it through InitByConverter, and GetAfAVarianteAbschlussBis
        /// reads its configuration.
        /// </summary>
        private VistaDBConverter _converter;
        /// <summary>
        /// Set by StarteVorschau; ConvertVistaDB returns this converter without converting again
        /// whenever its path matches _vorschauVistaDBPath, ignoring case.
        /// </summary>
        private VistaDBConverter _vorschauConverter;
        private string _vorschauVistaDBPath;
        private string _configurationFile;
        /// <summary>
        /// Null means SetImportParams was never called, and the worker or converter defaults then
        /// stay; SetImportParams always makes all three non-null.
        /// </summary>
        private bool? _nurNeueWgImportieren;
        private bool? _nurNeueStammdatenImportieren;
        private bool? _wjDatenVortragen;
        /// <summary>
        /// Maps a Dorrinex variant number (key) to an import-data variant number (value); filled by
        /// SetImportVariante, where the first value for a key wins, and applied only in InitWorker.
        /// </summary>
        private Dictionary<ulong, ulong> _afaVarianten;

        /// <summary>
        /// These public properties can also be set by name through SetParam; the ones copied into
        /// ImportOptions in InitWorker take effect only if set before the worker is created.
        /// </summary>
        public bool PruefungNurAbweichungen { set; get; }
        public bool VorschauImportJaNeinAbfrage { set; get; }

        public bool KontenrahmenWechsel { set; get; }
        public string KontenrahmenWechselCsvFile { set; get; }
        public bool KonvertWgNummernOnKontenrahmenWechsel { set; get; }
        public bool EnableZusatzNummerVergeben { set; get; }
        /// <summary>
        /// InitWorker casts this to uint before storing it in ImportOptions.ZusatzNummerVergabe.
        /// </summary>
        public ulong ZusatzNummerVergeben { set; get; }
        public bool Festschreiben { set; get; }

        /// <summary>
        /// Reloads the available years of the worker, then copies TransferWj and State onto each
        /// configured year from the _uebergreifendeWjList entry with the same Von date; configured
        /// years without a match keep their values, and an empty list changes nothing.
        /// </summary>
        private void InitWirtschaftsjahreForDirectory()
        {
            // Only the side effect on the worker is used here; the returned list is discarded.
            _worker.InitAvailableWirtschaftsjahre(_quellMandant, IndividualSoftwareHacksBase.Instance.UseExternalWjData(), _zielMandant, false, false);
            foreach (ConfigWirtschaftsjahr configWirtschaftsjahr in _worker.Configuration.ImportOptions.Wirtschaftsjahre)
            {
                // Matching is by start date alone; with duplicate Von dates, Find takes the first
                // entry.
                var bindWirtschaftsjahr = _uebergreifendeWjList.Find(wirtschaftsjahr => (wirtschaftsjahr.Von == configWirtschaftsjahr.Von));
                if (bindWirtschaftsjahr != null)
                {
                    configWirtschaftsjahr.TransferWj = bindWirtschaftsjahr.TransferWj;
                    configWirtschaftsjahr.State = bindWirtschaftsjahr.WjStatus;
                }
            }
        }

        /// <summary>
        /// Cross-directory year list, sorted by Von in InitUebergreifendeWjList; it starts empty so
        /// the Find in InitWirtschaftsjahreForDirectory works even before that method has run.
        /// </summary>
        List<BindWirtschaftsjahr> _uebergreifendeWjList = new List<BindWirtschaftsjahr>();

        /// <summary>
        /// Returns false when the path does not exist or a client number cannot be parsed. The
        /// later steps assume _worker.Configuration is not null.
        /// </summary>
        private bool InitWorker(
            string binImportAnlPath,
            string externalDataPath,
            string configurationFile,
            string zielMandantNummer,
            string quellMandantNummer,
            string fremdsystemTyp)
        {
            if (!Directory.Exists(externalDataPath))
            {
                TraceHelper.AddError(String.Format("Der Importpfad {0} existiert nicht", externalDataPath));
                return false;
            }
            // The singleton must be created here, before any use of
            // IndividualSoftwareHacksBase.Instance below, such as GetCorrectExternalDataPath.
            ImportConfigurationBase.FremdsystemTyp importTyp = ImportConfigurationBase.ConvertStringToFremdsystemTyp(fremdsystemTyp);
            IndividualSoftwareHacksBase.CreateInstance(importTyp);
            _quellMandant = 0;
            _zielMandant = 0;

            // TryParse sets the field to 0 on failure, and the method returns before any Worker is
            // created, so _worker stays null.
            if (!ulong.TryParse(quellMandantNummer, out _quellMandant))
            {
                TraceHelper.AddError("Nummer des Mandanten des Fremdsystem konnte nicht konvertiert werden.");
                return false;
            }
            if (!ulong.TryParse(zielMandantNummer, out _zielMandant))
            {
                TraceHelper.AddError("Nummer des Mandanten des Zielsystems konnte nicht konvertiert werden.");
                return false;
            }
            string correctExternalDataPath = IndividualSoftwareHacksBase.Instance.GetCorrectExternalDataPath(externalDataPath, Worker.VistaDbFileExtension);

            // The data-field definitions are expected at
            // binImportAnlPath\ImportTool\AnlDataFields.xml.
            _worker = Worker.CreateNewWorkerInstance(binImportAnlPath + @"\ImportTool\AnlDataFields.xml");

            _worker.LoadCorrectConfiguration(binImportAnlPath, configurationFile, correctExternalDataPath, _zielMandant, _quellMandant, importTyp, IndividualSoftwareHacksBase.Instance.VerwendeWirtschaftsjahreAusFibu());

            // When loading produced no configuration, none of the options below are applied, yet
            // the method still returns true.
            if (_worker.Configuration != null)
            {
                // zielMandantNummer has already parsed above, so this conversion gives the same
                // value as _zielMandant.
                _worker.Configuration.ImportOptions.ZielMandant = Convert.ToUInt64(zielMandantNummer);
                // Only for non-standalone configurations: the source client id is looked up by
                // number, and the filter is added only when the lookup finds one.
                if (!_worker.Configuration.IsStandalone)
                {
                    ulong? quellMandant = _worker.Configuration.GetSourceMandantIdByNumber(_quellMandant);
                    if(quellMandant.HasValue)
                    {
                        _worker.Configuration.MandantenFilter.Add(new MandantenFilterItem(_quellMandant, quellMandant.Value));
                    }
                }
                if (_wjDatenVortragen.HasValue)
                {
                    _worker.Configuration.ImportOptions.WjAbhDatenVortragen = _wjDatenVortragen.Value;
                }
                _worker.Configuration.ImportOptions.EnableKontoMapping = KontenrahmenWechsel;
                _worker.Configuration.ImportOptions.KontoMappingCsvFile = KontenrahmenWechselCsvFile;
                // Only true changes the numbering mode; false leaves whatever the loaded
                // configuration holds.
                if (KonvertWgNummernOnKontenrahmenWechsel)
                {
                    _worker.Configuration.ImportOptions.WgNummerVergabe = WgNummerVergabeEnum.NummernumsetzungWennMoeglichSonstNeuNummern;
                }
                _worker.Configuration.ImportOptions.EnableZusatzNummerVergabe = EnableZusatzNummerVergeben;
                _worker.Configuration.ImportOptions.ZusatzNummerVergabe = (uint)ZusatzNummerVergeben;
            }
            // Applies the selected variants: every configured variant is first unselected, then
            // each pair selects the variant whose ExternalID equals the import number, and creates
            // one if none exists. Example: {1 → 5} gives the variant with ExternalID 5
            // DorrinexNumber 1 and Uebernehmen true, and leaves all others false.
            if (_afaVarianten != null && _worker.Configuration != null)
            {
                if (_worker.Configuration.ImportOptions.Variations == null)
                    _worker.Configuration.ImportOptions.Variations = new ConfigAfAVariantenList();
                foreach (ConfigAfAVariante afAVariante in _worker.Configuration.ImportOptions.Variations)
                    afAVariante.Uebernehmen = false;
                foreach (var afaPair in _afaVarianten)
                {
                    ConfigAfAVariante found = _worker.Configuration.ImportOptions.Variations.Find(varIter => varIter.ExternalID.Equals(afaPair.Value));
                    if (found == null)
                    {
                        found = new ConfigAfAVariante();
                        found.ExternalID = afaPair.Value;
                        _worker.Configuration.ImportOptions.Variations.Add(found);
                    }
                    if (found != null)
                    {
                        found.DorrinexNumber = afaPair.Key;
                        found.Uebernehmen = true;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Points the worker at a directory and returns whether anything changed. With a different
        /// VistaDB file that exists, the configuration is reloaded from it; otherwise only the root
        /// path is updated when it differs. The same path and directory give false. The else branch
        /// dereferences _worker, so a worker must already exist.
        /// </summary>
        private bool ChangeWorker(string dataDir, string vistaDBPath)
        {

            bool updateDatafile = false;
            // Kann zu Problemen führen, wenn aus unterschiedlichen 
            // Zielsystemen Daten importiert werden
            if (_worker != null && _worker.CurrentVistaDBFile != null && File.Exists(vistaDBPath) == true && !_worker.CurrentVistaDBFile.Equals(vistaDBPath))
            {
                _worker.LoadConfigurationFromVistaDb(vistaDBPath, true, false);
                _worker.RefreshConfiguredFiles();
                updateDatafile = true;
            }
            else
                if (dataDir.Equals(_worker.DirectBindSourceRootPath) == false)
                {
                    _worker.DirectBindSourceRootPath = dataDir;
                    updateDatafile = true;
                }
            return updateDatafile;
        }

        /// <summary>
        /// Returns a converter for vistaDBPath: the preview converter when the path matches, or the
        /// configuration read from the existing VistaDB when no conversion is needed; otherwise the
        /// worker configuration is reloaded and the data is converted again through
        /// ConvertDataToVistaDB.
        /// </summary>
        private VistaDBConverter ConvertVistaDB(string vistaDBPath, string importPath)
        {
            // Used only when ConvertDataToVistaDB runs at the end.
            AddProgressbar progress = new AddProgressbar();
            // In the preview the converter is created here. During the import _vorschauConverter
            // still holds the preview converter, and that converter is reused for the preview's
            // VistaDB file, so that data is not converted a second time.
            VistaDBConverter vistaConverter = string.Equals(vistaDBPath, _vorschauVistaDBPath, StringComparison.OrdinalIgnoreCase) ? _vorschauConverter : null;
            bool useExistingVistaDB = false;
            // Damit Kunden (falls nötig) Skript austauschen können und dann die VistaDBdatei weiterverwendet
            // wird zugeschaltet mit Todebug.ini
            string todebugfile = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "DORRINEX", "Todebug.ini");
            if (File.Exists(todebugfile))
            {
                IniFile todebugIni = new IniFile(todebugfile);
                if (todebugIni.ReadIniInt32("ANL", "BenutzeExistierendeVistaDB", 0) != 0 && (File.Exists(vistaDBPath)))
                    useExistingVistaDB = true;
            }

            // Only when the preview converter was not reused.
            if (vistaConverter == null)
            {
                // Neuen Converter erzeugen, falls kein neuer Import, sondern nur Vorschau
                vistaConverter = new VistaDBConverter(vistaDBPath);

                // Konvertiere und erzwinge immer Erstellung der vista, wird später bei gleicher Konfiguration umgangen
                vistaConverter.ReadConfigurationFromDb(_worker.DefaultDataFieldsDocument, null, true);
                // Es ist keine ConfigDatei verfügbar (Sonderfall im Standalone Modus 
                // bei Update von ausschließlich Wirtschaftsjahren)
                // dann ist auch keine Konfiguration im VistaDb (im Namagement-Tool gespeichert), direkt Ausstieg
                if (vistaConverter.Configuration == null)
                {
                    // Setting null sends the flow to ConvertDataToVistaDB at the end of the
                    // method.
                    vistaConverter = null;
                }
                else
                {
                    // Standalone configurations, and the debug switch, return the converter read
                    // from the existing VistaDB without any new conversion.
                    if (useExistingVistaDB == false && !vistaConverter.Configuration.IsStandalone)
                    {
                        // For source types other than XML and FILESYSTEM_COLUMN_DEFINED, convert
                        // stays true, so they are always converted again.
                        bool convert = true;
                        // bei xml-Files hat sich was geändert, somit Abgleich machen
                        if (vistaConverter.Configuration.ConfigSourceType == ImportConfigurationBase.SourceType.XML ||
                            vistaConverter.Configuration.ConfigSourceType == ImportConfigurationBase.SourceType.FILESYSTEM_COLUMN_DEFINED)
                        {
                            // ändern sich die Files, sind andere Werte potentiell im System
                            convert = vistaConverter.IsAnyFileOrConfigUpdated(_configurationFile);
                        }

                        // Stimmen Konfiguration und xml-Files überein, brauchen wir nicht abgleichen
                        if (convert == true)
                        {
                            // LoadConfiguration replaces the worker configuration, so the variant
                            // and year selections kept in the VistaDB must be copied in after it;
                            // Variations only when present there, Wirtschaftsjahre always.
                            _worker.LoadConfiguration(_configurationFile, false);
                            if (vistaConverter.Configuration.ImportOptions.Variations != null)
                                _worker.Configuration.ImportOptions.Variations.CopyFrom(vistaConverter.Configuration.ImportOptions.Variations);
                            _worker.Configuration.ImportOptions.Wirtschaftsjahre.CopyFrom(vistaConverter.Configuration.ImportOptions.Wirtschaftsjahre);
                            // File-system configurations read their data from the directory being
                            // processed, so SourcePath is set to importPath.
                            if (vistaConverter.Configuration is ImportConfigurationFileSystem)
                                ((ImportConfigurationFileSystem)_worker.Configuration).SourcePath = importPath;
                            if (_worker.Configuration is ImportConfigurationFileSystem_ColumnDefined)
                                ((ImportConfigurationFileSystem_ColumnDefined)_worker.Configuration).SourcePath = importPath;
                            // Nulling the converter forces conversion from the configuration just
                            // reloaded.
                            vistaConverter = null;
                        }
                    }
                }
            }

            // bei Konvertierung wird immer der anhand der Konfigdaten bestimmte Converter zurückgegeben
            if (vistaConverter == null)
            {
                // The out parameter replaces the converter with the one that ConvertDataToVistaDB
                // determines from the configuration.
                _worker.ConvertDataToVistaDB(vistaDBPath, progress, out vistaConverter);
            }
            return vistaConverter;
        }

        /// <summary>
        /// Per-directory import callback. It works only when ChangeWorker reported a change, the
        /// VistaDB file is missing, or no converter exists yet, and only if at least one year has
        /// TransferWj true. Example: a second call with the same directory and path, an existing
        /// file and a set _converter does nothing.
        /// </summary>
        private void ConvertAndImport(string dataDir, string vistaDBPath)
        {
            bool updateDatafile = ChangeWorker(dataDir, vistaDBPath);
            if (updateDatafile == true || File.Exists(vistaDBPath) == false || _converter == null)
            {
                InitWirtschaftsjahreForDirectory();

                // GetValueOrDefault counts a null TransferWj as false.
                if (_worker.Configuration.ImportOptions.Wirtschaftsjahre.Exists(wirtschaftsjahr => (wirtschaftsjahr.TransferWj.GetValueOrDefault())))
                {
                    VistaDBConverter converter = ConvertVistaDB(vistaDBPath, dataDir);

                    // Receives the previous directory's converter, which is null on the first
                    // import of this instance.
                    converter.InitByConverter(_converter);
                    if (_nurNeueStammdatenImportieren.HasValue)
                    {
                        converter.BestehendeStammDatenBeibehalten = _nurNeueStammdatenImportieren.Value;
                    }
                    if (_nurNeueWgImportieren.HasValue)
                    {
                        // True keeps existing assets; false updates them.
                        converter.WgImportModus = _nurNeueWgImportieren.GetValueOrDefault() ? WirtschaftsgutImportModus.BestehendeWirtschaftsgueterBeibehalten : WirtschaftsgutImportModus.BestehendeWirtschaftsgueterAktualisieren;
                    }
                    converter.WgFestschreiben = Festschreiben;
                    _converter = converter;

                    // The transaction is committed only for the MANAGEMENT_TOOL source type.
                    bool commitTransaction = false;
                    if (_worker.Configuration.ConfigFremdsystemTyp == Common.Business.Anl.ImportTool.Configuration.ImportConfigurationBase.FremdsystemTyp.MANAGEMENT_TOOL)
                    {
                        commitTransaction = true;
                    }
                    _worker.ImportData(commitTransaction, false, vistaDBPath, new AddProgressbar(), _converter);
                }
            }
        }


        /// <summary>
        /// Reads the ZMISDATA destination value into a 1024-character buffer and appends
        /// import\anl; a value of D:\Data gives D:\Data\import\anl.
        /// </summary>
        private string GetBinImportPath()
        {
            StringBuilder importPath = new StringBuilder(1024);
            ConfigValues.DestinationManagerGetValue("ZMISDATA", importPath, 1024);

            return Path.Combine(importPath.ToString(), "import", "anl");
        }

        /// <summary>
        /// Both numbers go through Convert.ToUInt64, so non-numeric text throws FormatException and
        /// a null string gives 0. A repeated Dorrinex number is ignored, so the first mapping wins.
        /// The map is applied only when InitWorker runs, so this must be called before the worker
        /// exists.
        /// </summary>
        public void SetImportVariante(
            string nummerDorrinex,
            string nummerImportDaten)
        {
            ulong dorrinexNummer = Convert.ToUInt64(nummerDorrinex);
            ulong importNummer = Convert.ToUInt64(nummerImportDaten);
            if (_afaVarianten == null)
                _afaVarianten = new Dictionary<ulong, ulong>();
            if (!_afaVarianten.ContainsKey(dorrinexNummer))
                _afaVarianten.Add(dorrinexNummer, importNummer);
        }

        /// <summary>
        /// Only the exact text "1" gives true; "true", " 1" and "0" give false, and a null string
        /// throws a NullReferenceException.
        /// </summary>
        private bool ConvertStringToBool(string sVal)
        {
            if (sVal.Equals("1"))
                return true;
            return false;
        }

        /// <summary>
        /// After this call all three flags have values, so every later HasValue check passes.
        /// _wjDatenVortragen reaches the worker only in InitWorker, while the other two are read
        /// during import and preview.
        /// </summary>
        public void SetImportParams(string nurNeueWgImportieren, string nurNeueStammdatenImportieren, string wjDatenVortragen)
        {
            _nurNeueWgImportieren = ConvertStringToBool(nurNeueWgImportieren);
            _nurNeueStammdatenImportieren = ConvertStringToBool(nurNeueStammdatenImportieren);
            _wjDatenVortragen = ConvertStringToBool(wjDatenVortragen);
        }

        /// <summary>
        /// Convenience overload that resolves the bin path through GetBinImportPath and discards
        /// the protocol text.
        /// </summary>
        public void ImportToSoftware(
            string externalDataPath,
            string configurationFile,
            string zielMandantNummer,
            string quellMandantNummer,
            string fremdsystemTyp
            )
        {
            string protokoll;
            ImportToSoftware(out protokoll, GetBinImportPath(), externalDataPath, configurationFile, zielMandantNummer, quellMandantNummer, fremdsystemTyp);
        }

        /// <summary>
        /// Runs the import over every directory under externalDataPath and returns the collected
        /// protocol text. Exceptions are shown in a message box and not rethrown; the finally block
        /// always restores the cursor.
        /// </summary>
        [Navigation(Uri = RootUri + "#ImportToSoftware", PreferredView = ViewNames.Dialog)]
        public void ImportToSoftware(
            out string protokoll,
            string binImportAnlPath,
            string externalDataPath,
            string configurationFile,
            string zielMandantNummer,
            string quellMandantNummer,
            string fremdsystemTyp
            )
        {
            Cursor.Current = Cursors.WaitCursor;
            _configurationFile = configurationFile;
            if (String.IsNullOrEmpty(binImportAnlPath))
            {
                binImportAnlPath = GetBinImportPath();
            }
            // A bare file name, with no backslash, is resolved under binImportAnlPath\ImportTool.
            if (!_configurationFile.Contains(@"\"))
            {
                _configurationFile = Path.Combine(binImportAnlPath, "ImportTool", _configurationFile);
            }
            protokoll = "";
            try
            {
                bool created = _worker == null;
                if (created)
                {
                    // InitWorker receives configurationFile as passed, while _configurationFile
                    // holds the resolved path that ConvertVistaDB later loads.
                    InitWorker(binImportAnlPath, externalDataPath, configurationFile, zielMandantNummer, quellMandantNummer, fremdsystemTyp);
                }
                else
                { 
                    // With an existing worker only the source-system type is refreshed; paths,
                    // client numbers and options from the first creation remain.
                    _worker.Configuration.ConfigFremdsystemTyp = Common.Business.Anl.ImportTool.Configuration.ImportConfigurationBase.ConvertStringToFremdsystemTyp(fremdsystemTyp);
                }

                ImportConfigurationBase.FremdsystemTyp importTyp = ImportConfigurationBase.ConvertStringToFremdsystemTyp(fremdsystemTyp);

                // The VistaDB name drops the last three characters of the configuration path and
                // appends the extension: "Projekt.xml" becomes "Projekt." followed by
                // Worker.VistaDbFileExtension. A name shorter than three characters throws
                // ArgumentOutOfRangeException.
                string vistaDBFile = configurationFile.Remove(configurationFile.Length - 3, 3);
                vistaDBFile += Worker.VistaDbFileExtension;

                // IterateAllDirectories calls ConvertAndImport with a data directory and a VistaDB
                // path for each directory it visits.
                IndividualSoftwareHacksBase.Instance.IterateAllDirectories(externalDataPath, vistaDBFile, ConvertAndImport);

                protokoll = TraceHelper.GetProtokoll();

                // Clearing the protocol after reading it makes each import call report only its
                // own messages.
                TraceHelper.ClearProtokoll();

            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }        
        }


        /// <summary>
        /// Formats AbschlBis of the variant with this Dorrinex number as dd.MM.yyyy, for example
        /// 31.12.2023; without a stored date it is derived from the variant master data.
        /// abschlussBis stays empty when the number is not numeric, no import has set _converter
        /// yet, or no variant matches.
        /// </summary>
        public bool GetAfAVarianteAbschlussBis(string afaVarNummer, out string abschlussBis)
        {
            ulong afaNummer;
            bool returnCode = false;
            abschlussBis = "";

            if (ulong.TryParse(afaVarNummer, out afaNummer))
            {
                if (_converter != null)
                {
                    ConfigAfAVariante afaVariante = _converter.Configuration.ImportOptions.Variations.Find(iter=>iter.DorrinexNumber.Equals(afaNummer));
                    if (afaVariante != null)
                    {
                        if(afaVariante.AbschlBis.HasValue)
                            abschlussBis = afaVariante.AbschlBis.Value.ToString("dd.MM.yyyy");
                        else
                            abschlussBis = GetAbschlBisFromAfAVarStamm(afaVariante);
                    }
                }
            }
            return returnCode;
        }
        
        /// <summary>
        /// Finds the latest Von among years marked for transfer, or DateTime.MinValue when none is
        /// marked. If a year of the current client contains that date, it returns the largest
        /// VormonateAbschluss over all variants whose ID equals afaVar.ExternalID. Example:
        /// transfer years starting 2022-01-01 and 2023-01-01 use 2023-01-01.
        /// </summary>
        private string GetAbschlBisFromAfAVarStamm(ConfigAfAVariante afaVar)
        {
            string abschlussMonat = "";

            DateTime lastTransferWjBeginn = DateTime.MinValue;
            foreach (var wirtschaftsjahr in _converter.Configuration.ImportOptions.Wirtschaftsjahre)
            {
                if (wirtschaftsjahr.TransferWj.HasValue == true)
                {
                    if (wirtschaftsjahr.TransferWj.Value == true)
                    {
                        if (wirtschaftsjahr.Von > lastTransferWjBeginn)
                            lastTransferWjBeginn = wirtschaftsjahr.Von;
                    }
                }
            }

            if(_converter.WirtschaftsjahrVerwaltung.GetWirtschaftsjahreCurrentMandant() != null)
            {
                //suche nach dem ersten WJ das zu dem letzten zu übernehmenden Jahr passt
                if (_converter.WirtschaftsjahrVerwaltung.GetWirtschaftsjahreCurrentMandant().Find(
                    iter => (iter.Von <= lastTransferWjBeginn && iter.Bis >= lastTransferWjBeginn)) != null)
                {
                    // wenn dazu eine Afa-Variante gehört (Externe ID) dann gebe den maximalen Abschluss bis aller in 
                    // der Variante zusammengefassten Original-Dorrinex-Varianten zurück.
                    // damit wird die maximale Abschreibung bestimmt. 
                    DateTime? abschlussBis = _converter.WirtschaftsjahrVerwaltung.GetAllAfAVarianten().Where(iter=>iter.ID.Equals(afaVar.ExternalID)).Max(stamm => stamm.VormonateAbschluss);
                    if (abschlussBis.HasValue == true)
                        abschlussMonat = abschlussBis.Value.ToString("dd.MM.yyyy");
                }
            }
            return abschlussMonat;

        }

        /// <summary>
        /// Directory callback used by InitUebergreifendeWjList: it switches the worker to the
        /// directory, then returns that directory's available years.
        /// </summary>
        public List<BindWirtschaftsjahr> GetWirtschaftsjahreForDirectory(string dataDir, string vistaDBPath)
        {
            ChangeWorker(dataDir, vistaDBPath);

            return _worker.InitAvailableWirtschaftsjahre(_quellMandant, IndividualSoftwareHacksBase.Instance.UseExternalWjData(), _zielMandant, false, false);
        }

        /// <summary>
        /// Returns the worker's available variations through InitAvailableAfAVariations;
        /// CreateStammDataSet then keeps one item per ExternalID.
        /// </summary>
        public List<BindAfAVarItem> GetAfAVarItemsForDirectory(string dataDir, string vistaDBPath)
        {
            return _worker.InitAvailableAfAVariations(true, 0, false);
        }


        /// <summary>
        /// Fills _stammDataSet with one row per year marked for transfer and, while the variant
        /// table is empty, one row per selected variant. Year rows are added on every call, but
        /// variant rows only into an empty table.
        /// </summary>
        public void RetrieveStammDataSetFromVistaDB(
                    List<BindWirtschaftsjahr> jahre,
                    List<BindAfAVarItem> afaVarianten)
        {
            AKHKAbzugDarstellung abzugDarstellung = _worker.Configuration.ImportOptions.DarstellungZuschuss;
            // NNICHT_GESETZT and NICHT_GESETZT below are replaced by the source-system default
            // before being stored as the enum's integer value.
            if (abzugDarstellung == AKHKAbzugDarstellung.NNICHT_GESETZT)
            {
                // der Standard kann je nach Fremdsystem abweichen
                abzugDarstellung = IndividualSoftwareHacksBase.Instance.GetDefaultDarstellungZuschuss();
            }
            int abzugDarstellungAsInt = Convert.ToInt32(abzugDarstellung);

            GWGAbgangsfiktionEnum gwgAbgangsFiktion = _worker.Configuration.ImportOptions.GWGAbgangsfiktion;
            if (gwgAbgangsFiktion == GWGAbgangsfiktionEnum.NICHT_GESETZT)
            {
                // der Standard kann je nach Fremdsystem abweichen
                gwgAbgangsFiktion = IndividualSoftwareHacksBase.Instance.GetDefaultGWGAbgangsfiktion();
            }
            int gwgAbgangsFiktionAsInt = Convert.ToInt32(gwgAbgangsFiktion);

            foreach (BindWirtschaftsjahr jahr in jahre)
            {
                if (jahr.TransferWj.HasValue == true)
                {
                    if (jahr.TransferWj.Value == true)
                        _stammDataSet.Wirtschaftsjahre.AddWirtschaftsjahreRow(jahr.Von, jahr.Bis, abzugDarstellungAsInt, gwgAbgangsFiktionAsInt);
                }
            }
            if (_stammDataSet.AfAVarianten.Count == 0)
            {
                Dictionary<ulong, bool> addedVariations = new Dictionary<ulong, bool>();
                foreach (BindAfAVarItem afaVariante in afaVarianten)
                {
                    // For MANAGEMENT_TOOL every variant is taken over, selected or not.
                    if (afaVariante.Uebernehmen || (_worker.Configuration.ConfigFremdsystemTyp == Common.Business.Anl.ImportTool.Configuration.ImportConfigurationBase.FremdsystemTyp.MANAGEMENT_TOOL))
                    {
                        // Duplicate Dorrinex numbers keep only the first variant and log a
                        // protocol message for the rest.
                        if (addedVariations.ContainsKey(afaVariante.DorrinexNumber))
                        {
                            //Set only first selected number
                            TraceHelper.AddProtokollMessage(string.Format("Die AfA-Variante {0} ist mehrfach zur Übernahme ausgewählt, es wird nur die erste Zuordnung übernommen.", afaVariante.DorrinexNumber), afaVariante.DorrinexNumber);
                        }
                        else
                        {
                            addedVariations.Add(afaVariante.DorrinexNumber, true);
                            // A null Erinnerungswert or ErinnerungswertGWG is stored as 0.
                            decimal erinnerungswert = 0;
                            if (afaVariante.Erinnerungswert != null)
                                erinnerungswert = afaVariante.Erinnerungswert.Value;
                            decimal erinnerungswertGwg = 0;
                            if (afaVariante.ErinnerungswertGWG != null)
                                erinnerungswertGwg = afaVariante.ErinnerungswertGWG.Value;
                            // Stored as JAHRESRATE → 1 and ERINNERUNGSWERT → 2; null or any other
                            // method stays 0.
                            int afaAusweis = 0;
                            if (afaVariante.AfAAusweis != null)
                            {
                                switch (afaVariante.AfAAusweis)
                                {
                                    case ConfigAfAVariante.AfAAusweisMethode.JAHRESRATE:
                                        afaAusweis = 1;
                                        break;
                                    case ConfigAfAVariante.AfAAusweisMethode.ERINNERUNGSWERT:
                                        afaAusweis = 2;
                                        break;
                                }
                            }
                            // Convert.ToInt32 throws OverflowException for a DorrinexNumber above
                            // int.MaxValue.
                            _stammDataSet.AfAVarianten.AddAfAVariantenRow(Convert.ToInt32(afaVariante.DorrinexNumber), afaVariante.DorrinexName, erinnerungswert, afaAusweis, Convert.ToInt32(afaVariante.ExternalID), erinnerungswertGwg);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Convenience overload that resolves the bin path through GetBinImportPath.
        /// </summary>
        public void CreateStammDataSet(out string dataSetGuid, string externalDataPath, string configurationFile, string zielMandantNummer,
            string quellMandantNummer,
            string fremdsystemTyp
        )
        {
            
            CreateStammDataSet(out dataSetGuid, GetBinImportPath(), externalDataPath, configurationFile, zielMandantNummer, quellMandantNummer, fremdsystemTyp);
        }

        /// <summary>
        /// Builds a new master data set, registers it under a new Guid and returns the Guid text.
        /// When worker creation fails, dataSetGuid stays empty; when the configuration is null, an
        /// empty data set is still registered. Exceptions are shown and leave dataSetGuid empty.
        /// </summary>
        [Navigation(Uri = RootUri + "#CreateStammDataSet", PreferredView = ViewNames.Dialog)]
        public void CreateStammDataSet(out string dataSetGuid, string binImportAnlPath, string externalDataPath, string configurationFile, string zielMandantNummer,
            string quellMandantNummer,
            string fremdsystemTyp)
        {

            dataSetGuid = "";
            try
            {
                _stammDataSet = new ProjektdatenImportDataSet();
                if (_worker == null)
                {
                    if (!InitWorker(binImportAnlPath, externalDataPath, configurationFile, zielMandantNummer, quellMandantNummer, fremdsystemTyp))
                    {
                        return;
                    }
                }

                string vistaDBFile = configurationFile.Remove(configurationFile.Length - 3, 3);
                vistaDBFile += Worker.VistaDbFileExtension;
                if (_worker.Configuration != null)
                {
                    var afaVarList = IndividualSoftwareHacksBase.Instance.IterateAllDirectories<BindAfAVarItem>(externalDataPath, vistaDBFile, GetAfAVarItemsForDirectory);
                    // Keeps the first item per ExternalID: items with ExternalID 3, 3 and 4 leave
                    // one 3 and one 4.
                    afaVarList = afaVarList.GroupBy(item => item.ExternalID).Select(items => items.First()).ToList();

                    // Must run before RetrieveStammDataSetFromVistaDB, which reads the
                    // _uebergreifendeWjList it fills.
                    InitUebergreifendeWjList(externalDataPath, zielMandantNummer, quellMandantNummer, configurationFile);
                    RetrieveStammDataSetFromVistaDB(_uebergreifendeWjList, afaVarList);
                    _stammDataSet.Settings.AddSettingsRow((int)_worker.Configuration.ConfigFremdsystemTyp);
                }

                Guid newGuid = Guid.NewGuid();
                ApplicationFactory.Application.AddNamedObject(newGuid, _stammDataSet);
                dataSetGuid = newGuid.ToString();

            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
        }

        /// <summary>
        /// Collects the years of every directory sorted by Von and makes them the worker's
        /// configured years. Then, when no directory's VistaDB reports manual settings, the
        /// worker's import settings are prefilled. ulong.Parse throws on non-numeric client
        /// numbers.
        /// </summary>
        private void InitUebergreifendeWjList(string externalDataPath, string zielMandantNummer, string quellMandantNummer, string configFile)
        {
            string vistaDBFile = configFile.Remove(configFile.Length - 3, 3);
            vistaDBFile += Worker.VistaDbFileExtension;

            // OrderBy is stable, so years with equal Von keep the directory iteration order.
            _uebergreifendeWjList = IndividualSoftwareHacksBase.Instance.IterateAllDirectories<BindWirtschaftsjahr>(externalDataPath, vistaDBFile, GetWirtschaftsjahreForDirectory).OrderBy(wirtschaftsjahr => wirtschaftsjahr.Von).ToList();
            _worker.Configuration.ImportOptions.Wirtschaftsjahre.Clear();
            _worker.Configuration.ImportOptions.Wirtschaftsjahre.AddRange(_uebergreifendeWjList.Select(wirtschaftsjahr => wirtschaftsjahr.ConfigWJ));

            // Each directory contributes one bool; directories without a VistaDB file count as
            // false, and Contains(true) means that any directory has manual settings.
            bool alreadyImported = IndividualSoftwareHacksBase.Instance.IterateAllDirectories<bool>(externalDataPath, vistaDBFile, (directory, path) =>
            {
                bool importDone = false;
                if (File.Exists(path))
                {
                    VistaDBConverter currentConverter = new VistaDBConverter(path);
                    importDone = currentConverter.ReadConfigurationFromDb(_worker.DefaultDataFieldsDocument, null, true).ImportOptions.HasManualSettings;
                }
                return new List<bool> { importDone };
            }).Contains(true);

            if (!alreadyImported)
            {
                _worker.ImportEinstellungenVorbelegen(ulong.Parse(zielMandantNummer), ulong.Parse(quellMandantNummer), IndividualSoftwareHacksBase.Instance.VerwendeWirtschaftsjahreAusFibu());
            }
        }

        /// <summary>
        /// Per-directory validation callback; directories without a VistaDB file are skipped, and
        /// results build up in the worker's reports that ErzeugePruefungsprotokoll reads
        /// afterwards.
        /// </summary>
        public void Validate(string dataDir, string vistaDBPath)
        {
            if (File.Exists(vistaDBPath))
            {
                ChangeWorker(dataDir, vistaDBPath);
                InitWirtschaftsjahreForDirectory();
                _worker.ValidateImport(vistaDBPath);
            }
        }


        /// <summary>
        /// Validates all directories, then writes PDF reports into the parent of externalDataPath.
        /// Returns -1 when a selected variant has differing lines or a count difference, or when an
        /// exception occurs; warnings alone produce a PDF but keep 0.
        /// </summary>
        [Navigation(Uri = RootUri + "#ErzeugePruefungsprotokoll", PreferredView = ViewNames.Dialog)]
        public int ErzeugePruefungsprotokoll(string binImportAnlPath, string externalDataPath, string configurationFile, string zielmandant, string quellMandant, string fremdSystemTyp)
        {
            int retCode = 0;
            try
            {
                if (_worker == null)
                {
                    InitWorker(binImportAnlPath, externalDataPath, configurationFile, zielmandant, quellMandant, fremdSystemTyp);
                    InitUebergreifendeWjList(externalDataPath, zielmandant, quellMandant, configurationFile);
                }
                string vistaDBFile = configurationFile.Remove(configurationFile.Length - 3, 3);
                vistaDBFile += Worker.VistaDbFileExtension;

                IndividualSoftwareHacksBase.Instance.IterateAllDirectories(externalDataPath, vistaDBFile, Validate);

                // Update Überprüfungsreport
                string partialName = string.Format("Übernahmeüberprüfung Mnd. {0} Stammdaten Anl.pdf", _quellMandant);
                string fullName = Path.Combine(externalDataPath, @"..", partialName);
                // The old report is deleted first, so no stale PDF remains when no new one is
                // written; File.Delete does not throw for a missing file.
                File.Delete(fullName);

                // Report key 0 holds the master data results; per-variant reports are fetched
                // below by DorrinexNumber.
                BindValidationReport stammReport = _worker.GetBindValidationReport(0);
                if (stammReport != null)
                {
                    List<BindValidationLine> fehlendeStamm = stammReport.GetStammDatenFehlendLines();
                    List<BindValidationLine> abweichendeStamm = stammReport.GetStammDiffLines();
                    if ((fehlendeStamm.Count > 0) || (abweichendeStamm.Count > 0))
                    {
                        PruefProtokollStammDaten stammDaten = new PruefProtokollStammDaten();
                        stammDaten.Initialize(stammReport, abweichendeStamm, fehlendeStamm, _quellMandant, _zielMandant, _worker.Configuration.ConfigFremdsystemTyp);
                        stammDaten.ExportToPdf(fullName, null);
                    }
                }
                // Every variant's old PDF is deleted, but only variants marked Uebernehmen get a
                // new one.
                foreach (Common.Business.Anl.ImportTool.Configuration.ConfigAfAVariante varante in _worker.Configuration.ImportOptions.Variations)
                {
                    partialName = string.Format("Übernahmeüberprüfung Mnd. {0} AfA {1} Anl.pdf", _quellMandant, varante.DorrinexNumber);
                    fullName = Path.Combine(externalDataPath, @"..", partialName);
                    File.Delete(fullName);

                    if (varante.Uebernehmen == true)
                    {
                        bool hasDifferences = false;

                        BindValidationReport report = _worker.GetBindValidationReport(varante.DorrinexNumber);
                        if (report.GetDiffLines().Count > 0)
                        {
                            retCode = -1;
                            hasDifferences = true;
                        }
                        if (report.HasWgAnzahlDiff())
                        {
                            retCode = -1;
                            hasDifferences = true;
                        }

                        if ((hasDifferences == true) || (report.GetWarningLines().Count > 0))
                        {
                            PruefProtokoll xtraReport = new PruefProtokoll(report, _quellMandant, _zielMandant, varante, _worker.Configuration.ConfigFremdsystemTyp);
                            xtraReport.ExportToPdf(fullName, null);
                        }
                    }
                }

                // Letzte Aktionen...
                List<BindLetzteAktion> letzteAktionen = new List<BindLetzteAktion>();
                // Reads AnlProt.csv with ';' separators and single-quote quoting; lines with fewer
                // than four fields are skipped, and an unparseable date becomes DateTime.MinValue.
                string fileName = Path.Combine(externalDataPath, @"..", "AnlProt.csv");
                CsvReader reader = new CsvReader();
                reader.ReadCsv(fileName, ';', '\'');
                foreach (CsvLineInfo info in reader.LineInfoList)
                {
                    if (info.Count >= 4)
                    {
                        DateTime startTime;
                        DateTime.TryParse(info[0].FieldValue, out startTime);

                        DateTime endTime;
                        DateTime.TryParse(info[1].FieldValue, out endTime);

                        // Field 3 is passed before field 2.
                        BindLetzteAktion aktion = new BindLetzteAktion(startTime, endTime, info[3].FieldValue, info[2].FieldValue);
                        letzteAktionen.Add(aktion);
                    }
                }

                // Update Checkliste
                CheckListeReport checkListe = new CheckListeReport(_worker, _quellMandant, _zielMandant, _worker.Configuration.ConfigFremdsystemTyp, letzteAktionen);
                partialName = string.Format("Checkliste Mnd. {0} Anl.pdf", _quellMandant);
                string import = Path.Combine(externalDataPath, @"..", partialName);
                checkListe.ExportToPdf(import, null);

            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
                retCode = -1;
            }
            return retCode;
        }

        /// <summary>
        /// Converts the import data and shows errors, warnings and differences. The verdict is in
        /// error: "0" import, "1" do not import, "2" warnings only, "-1" worker creation failed.
        /// Only that failure returns -1; every other path returns 0.
        /// </summary>
        public int StarteVorschau(out string error, string configFilePath, string importPath, string zielMandant, string quellMandant, string fremdSystemTyp)
        {
            Cursor.Current = Cursors.WaitCursor;
            _configurationFile = configFilePath;

            // Reset so that ConvertVistaDB cannot return a converter from an earlier preview.
            _vorschauConverter = null;

            error = "0";
            if (_worker == null)
            {
                if (!InitWorker(GetBinImportPath(), importPath, configFilePath, zielMandant, quellMandant, fremdSystemTyp))
                {
                    ProtokollDlg protocol = new ProtokollDlg("Import", TraceHelper.GetErrors(true), TraceHelper.GetWarnings(true));
                    Cursor.Current = Cursors.Default;
                    protocol.SetMessage("Die Importdaten konnten nicht geladen werden.");
                    protocol.ShowDialog();
                    error = "-1";
                    return -1;
                }
                InitUebergreifendeWjList(importPath, zielMandant, quellMandant, configFilePath);
            }

            // Clearing here makes the dialogs below show only messages from this preview.
            TraceHelper.ClearErrors();
            TraceHelper.ClearWarnings();
            TraceHelper.ClearProtokoll();

            ConfigValidator validator = new ConfigValidator(_worker.Configuration);
            bool modalJANeinRetCode = false;
            if (validator.ValidateAll() != 0)
            {
                ProtokollDlg protocol = new ProtokollDlg("Import Vorschau", TraceHelper.GetErrors(true), TraceHelper.GetWarnings(true));
                Cursor.Current = Cursors.Default;
                protocol.SetMessage("Der Import kann nicht durchgeführt werden, da noch folgende Fehler vorhanden sind:");
                protocol.ShowDialog();
                error = "1";
            }
            else
            {
                // The regex pattern's "." matches any character and every match is replaced:
                // "C:\cfg\Projekt.XML" gives "Projekt.XML", then "Projekt." plus the extension.
                string configShortName = configFilePath.Substring(configFilePath.LastIndexOf(@"\") + 1);
                System.Text.RegularExpressions.Regex xmlRegEx = new System.Text.RegularExpressions.Regex(".xml", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                string vistaDBFile = xmlRegEx.Replace(configShortName, "." + Worker.VistaDbFileExtension);
                string vistaDBPath = Path.Combine(importPath, vistaDBFile);
                // Remembered so that a later ImportToSoftware reuses this converter for the same
                // file.
                _vorschauVistaDBPath = vistaDBPath;

                if (_worker.Configuration.ConfigFremdsystemTyp == ImportConfigurationBase.FremdsystemTyp.MANAGEMENT_TOOL)
                {
                    // This changes the worker's configured years before conversion, and the worker
                    // is kept for later calls.
                    _worker.Configuration.ImportOptions.RemoveAllWjExceptCurrentFibuWj();
                }
                _vorschauConverter = ConvertVistaDB(vistaDBPath, importPath);

                ProtokollDlg errorView = null;
                List<string> warnings = TraceHelper.GetWarnings(false);
                List<string> errors = TraceHelper.GetErrors(false);
                if (warnings.Count > 0 || errors.Count > 0)
                {
                    errorView = new ProtokollDlg("Import Vorschau", TraceHelper.GetErrors(true), TraceHelper.GetWarnings(true));
                    if (errors.Count > 0)
                    {
                        errorView.SetMessage("Der Import kann nicht durchgeführt werden, da noch Fehler vorhanden sind:");
                        error = "1";
                        try
                        {
                            // The VistaDB file of a failed preview is deleted so that none stays
                            // in importPath.
                            System.IO.File.Delete(vistaDBPath);
                        }
                        catch (Exception)
                        {
                            TraceHelper.AddError(string.Format("Die Vista-DB-Datei '{0}' konnte nicht gelöscht werden, bitte manuell löschen", vistaDBPath));
                        }
                    }
                    else
                    {
                        errorView.SetMessage("Der Import kann durchgeführt werden, allerdings liegen folgende Warnungen vor:");
                        error = "2";
                        // With warnings only, the closing yes/no question follows if
                        // VorschauImportJaNeinAbfrage is set.
                        modalJANeinRetCode = VorschauImportJaNeinAbfrage;
                    }
                }

                // The comparison against the target runs only with a converter and no errors.
                if (_vorschauConverter != null && errors.Count == 0)
                {
                    _worker.ValidateImport(_vorschauConverter);
                    BindValidationReport report = _worker.GetBindValidationReport(0);
                    bool bestehendeStammdatenDiffs = false;
                    if (PruefungNurAbweichungen is true)
                    {
                        // ersten beiden Prüfungen je nach aktueller Auswahl überspringen, da der Nutzer 
                        // diese bei einem erneuten Import nicht aktualisierne wird.
                        // In den nachfolgenden Prüfungen wird geschaut, ob es universell neue Abweichungen gibt
                        if (_nurNeueStammdatenImportieren.HasValue && !_nurNeueStammdatenImportieren.Value)
                        {
                            bestehendeStammdatenDiffs = report.HatBestehendeStammdatenDifferenzen();
                        }
                        if (!bestehendeStammdatenDiffs && _nurNeueWgImportieren.HasValue && !_nurNeueWgImportieren.Value)
                        {
                            bestehendeStammdatenDiffs = report.HatBestehendeWgDifferenzen();
                        }
                    }
                    else
                    {
                        // Without the differences-only mode, every difference counts except assets
                        // present only in DORRINEX.
                        bestehendeStammdatenDiffs = report.HatDifferenzen(ignoreWgTooMuchInDorrinex: true);
                    }

                    // Movement warnings join the trace, and a dialog is created if none exists, so
                    // they are shown.
                    List<string> movementWarnings = _vorschauConverter.AnalyzeBewegungen();
                    if (movementWarnings.Any())
                    {
                        foreach (string warning in movementWarnings)
                        {
                            TraceHelper.AddWarning(warning);
                        }
                        if (errorView == null)
                            errorView = new ProtokollDlg("Import Vorschau", TraceHelper.GetErrors(true), TraceHelper.GetWarnings(true));
                    }

                    // Shown and nulled here so the dialog after this block does not appear twice.
                    if (errorView != null)
                    {
                        Cursor.Current = Cursors.Default;
                        errorView.ShowDialog();
                        errorView = null;
                    }

                    // If zielMandant parses into targetJahr, the comparison form opens: modally
                    // when asking, and then Yes gives "0" and anything else "1"; modelessly
                    // otherwise, with "1". If it does not parse, the flow falls through to the
                    // closing question.
                    if (bestehendeStammdatenDiffs == true)
                    {
                        modalJANeinRetCode = VorschauImportJaNeinAbfrage;
                        ulong targetJahr = 0;
                        if (ulong.TryParse(zielMandant, out targetJahr))
                        {
                            modalJANeinRetCode = false;
                            PruefProgrammForm pruefForm = new PruefProgrammForm();
                            pruefForm.Init(_worker, _vorschauConverter, importPath, configShortName, targetJahr);
                            pruefForm.HideRefreshButton();
                            pruefForm.HideWgTooMuchInDorrinex();
                            if (VorschauImportJaNeinAbfrage == true)
                                pruefForm.ShowImportQuestion();
                            if (PruefungNurAbweichungen == true)
                            {
                                pruefForm.ShowDifferencesOnly();
                                if (_nurNeueStammdatenImportieren.HasValue && _nurNeueStammdatenImportieren.Value == true)
                                {
                                    pruefForm.HideStammDatenDiffLines();
                                }
                                if (_nurNeueWgImportieren.HasValue && _nurNeueWgImportieren.Value == true)
                                {
                                    pruefForm.HideWgDiffPage();
                                }
                            }
                            Cursor.Current = Cursors.Default;
                            DialogResult modalJaNeinRetCodeNeu = DialogResult.Cancel;
                            // modalJANeinRetCode was set false just above, so only
                            // VorschauImportJaNeinAbfrage decides modal or modeless display.
                            if (VorschauImportJaNeinAbfrage || modalJANeinRetCode)
                                modalJaNeinRetCodeNeu = pruefForm.ShowDialog();
                            else
                                pruefForm.Show();

                            if (VorschauImportJaNeinAbfrage == true)
                            {
                                if (modalJaNeinRetCodeNeu == DialogResult.Yes)
                                {
                                    error = "0";
                                }
                                else
                                {
                                    error = "1";
                                }
                            }
                            else
                            {
                                error = "1";
                            }
                        }
                    }
                    else
                    {
                        // The information box appears only when neither question is pending; with
                        // VorschauImportJaNeinAbfrage set and no warnings, error simply stays "0".
                        if (modalJANeinRetCode == false)
                        {
                            if (VorschauImportJaNeinAbfrage == false)
                            {
                                Cursor.Current = Cursors.Default;
                                MessageBox.Show("Keine Unterschiede zwischen DORRINEX und Importdaten gefunden.", "Import", MessageBoxButtons.OK, MessageBoxIcon.Information);
                            }
                        }
                    }
                }

                // Reached with a dialog still open when the comparison block did not run, such as
                // after errors.
                if (errorView != null)
                {
                    Cursor.Current = Cursors.Default;
                    errorView.ShowDialog();
                    errorView = null;
                }
                // Yes gives "0"; No and Cancel both give "1".
                if (modalJANeinRetCode == true)
                {
                    Cursor.Current = Cursors.Default;
                    DialogResult retCode = MessageBox.Show("Soll der Import durchgeführt werden?", "Import",
                                         MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                    if (retCode == DialogResult.Yes)
                    {
                        error = "0";
                    }
                    else
                    {
                        error = "1";
                    }
                }
            }

            return 0;
        }

        /// <summary>
        /// Sets a public property by its case-sensitive name through reflection and
        /// Convert.ChangeType. SetParam("ZusatzNummerVergeben", "42") stores 42 and returns 0. Bool
        /// properties need "True" or "false", since "1" fails. An unknown name or a failed
        /// conversion logs an error and returns -1. Options copied in InitWorker need this call
        /// before the worker exists.
        /// </summary>
        public int SetParam(string paramName, string value)
        {
            int returnCode = -1;
            var prop = GetType().GetProperty(paramName);
            if (prop != null)
            {
                try
                {
                    var typeConvertedVal = Convert.ChangeType(value, prop.PropertyType);
                    prop.SetValue(this, typeConvertedVal);
                    returnCode = 0;
                }
                catch (Exception e)
                {
                    TraceHelper.AddError(e.Message);
                }
            }
            else
            {
                TraceHelper.AddError(string.Format("ProjektdatenImpoert.SetParam: {0} ist kein gültiger Parameter", paramName));
            }
            return returnCode;
        }
    }
}
