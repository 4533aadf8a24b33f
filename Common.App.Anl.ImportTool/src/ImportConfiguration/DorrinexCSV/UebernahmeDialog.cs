/*
 * Runs a modal dialog that imports Wirtschaftsgüter in two steps, reading either one ACF file or,
 * in unencrypted mode, a folder. ShowDlg sets the mode and the current Wirtschaftsjahr and then
 * calls RefreshSettings. RefreshSettings checks the source and the configuration, and enables the
 * buttons only when the import data holds exactly that Wirtschaftsjahr. While _validationReport is
 * null, the main button runs DoVorschau, which builds a converter through PrepareVistaDB and fills
 * the comparison grid. After that the same button runs DoImport, which reuses the converter
 * together with the combo and checkbox choices. RefreshVisibility runs after each state change and
 * sets the button text and which layout items show.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Common.App.Anl.ImportTool.Model;
using Common.App.Anl.ImportTool.ProjektdatenImport;
using Common.App.Anl.ImportTool.Properties;
using Common.App.Anl.ImportTool.Report;
using Common.Business.Anl.ImportTool;
using Common.Business.Anl.ImportTool.Configuration;
using Common.Business.Anl.ImportTool.Convert;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraLayout.Utils;
using Dorrinex.Configuration;
using Dorrinex.Diagnostics;
using Dorrinex.Framework.Windows.MFCUIBase;
using Convert = System.Convert;

namespace Common.App.Anl.ImportTool.ImportConfiguration.DorrinexCSV
{
    public partial class UebernahmeDialog : XtraForm
    {
        /// <summary>
        /// Client number as passed to ShowDlg. RefreshSettings parses it with TryParse, where a bad
        /// value becomes 0. PrepareVistaDB uses Convert.ToUInt64, which throws on a non-numeric
        /// value.
        /// </summary>
        public string _currentMandant;
        /// <summary>
        /// True only when ShowDlg got "1". It switches the source from a single ACF file to a
        /// folder and selects the unencrypted config file.
        /// </summary>
        public bool _unencryptedMode;

        /// <summary>
        /// Bounds of the current Wirtschaftsjahr parsed in ShowDlg. RefreshSettings requires the
        /// single year in the import data to match both bounds exactly.
        /// </summary>
        private DateTime _aktWjBeginn;
        private DateTime _aktWjEnde;

        /// <summary>
        /// Path of the VistaDB database derived in PrepareVistaDB. DoImport and btnSettings_Click
        /// rely on it having been set by an earlier preview or import.
        /// </summary>
        private string _vdbFilePath;

        /// <summary>
        /// Name of the import configuration file. It is also the base of the VistaDB file name in
        /// folder mode, so changing it moves that database.
        /// </summary>
        private string ConfigFile = "dorrinexcsv.xml";

        /// <summary>
        /// Null means no preview has run since the last reset. RefreshVisibility and
        /// btnImport_Click use this to choose between "Vorschau" and the import step.
        /// </summary>
        private BindValidationReport _validationReport;
        private bool importPerformed;
        private string _currentImportFile;
        /// <summary>
        /// Converter kept from the last DoVorschau. DoImport reuses it, and RefreshSettings clears
        /// it to force a fresh conversion.
        /// </summary>
        private VistaDBConverter vorschauConverter;
        /// <summary>
        /// Hints text saved by the last RefreshSettings that found the source. It is shown again
        /// when RefreshSettings runs without reinitialising the configuration.
        /// </summary>
        private string previousConfigurationErrorText;
        
        public UebernahmeDialog()
        {
            InitializeComponent();
            AddHelpId(this, "HID_ANLAGENBUCHHALTUNG_WIRTSCHAFTSJAHRBEZOGENER_EX2D_2F_IMPORT_VON_WIRTSCHAFTSGFCTERN");
            // No report exists yet at this point, so the main button starts as "Vorschau" and the
            // preview-related items are hidden.
            RefreshVisibility();
        }

        /// <summary>
        /// Derives all visibility from current state, so it must be called again after any change
        /// to _validationReport, txtHinweise or vorschauConverter.
        /// </summary>
        public void RefreshVisibility()
        {
            if (this._validationReport == null)
            {
                this.btnImport.Text = "Vorschau";
            }
            else
            {
                this.btnImport.Text = importPerformed ? "Erneut importieren" : "Importieren";
            }

            if (string.IsNullOrWhiteSpace(this.txtHinweise.Text))
            {
                this.txtHinweise.Visible = false;
            }
            else
            {
                this.txtHinweise.Visible = true;
            }

            // The comparison grid shows only when a report exists and that report reports
            // differences.
            if ((this._validationReport != null) && (this._validationReport.HatDifferenzen()))
            {
                this.pruefProgrammPages.Visible = true;
            }
            else
            {
                this.pruefProgrammPages.Visible = false;
            }

            if (this._validationReport != null)
            {
                this.lblWgOverride.Visibility = this.layoutControlItemWgOverride.Visibility = LayoutVisibility.Always;
            }
            else
            {
                this.lblWgOverride.Visibility = this.layoutControlItemWgOverride.Visibility = LayoutVisibility.Never;
            }

            // The master data override combo and its label appear only when existing master data
            // would differ from the import data.
            if ((this._validationReport != null) && (this._validationReport.HatBestehendeStammdatenDifferenzen()))
            {
                this.lblStammDatenOverride.Visibility = this.layoutControlItemStammdatenOverride.Visibility = LayoutVisibility.Always;
            }
            else
            {
                this.lblStammDatenOverride.Visibility = this.layoutControlItemStammdatenOverride.Visibility = LayoutVisibility.Never;
            }

            if (this._validationReport != null)
            {
                this.layoutControlItemVorschau.Visibility = LayoutVisibility.Always;
                this.layoutControlItemRefresh.Visibility = LayoutVisibility.Always;
                this.layoutControlItemWjAbhVortragen.Visibility = LayoutVisibility.Always;
                this.layoutControlItemBuchungsStatus.Visibility = LayoutVisibility.Always;
            }
            else
            {
                this.layoutControlItemVorschau.Visibility = LayoutVisibility.Never;
                this.layoutControlItemRefresh.Visibility = LayoutVisibility.Never;
                this.layoutControlItemWjAbhVortragen.Visibility = LayoutVisibility.Never;
                this.emptySpaceItemBottom.Visibility = LayoutVisibility.Never;
                this.layoutControlItemBuchungsStatus.Visibility = LayoutVisibility.Never;
            }

            // The settings button is laid out only once the definition page has a loaded
            // configuration. It is enabled only after a preview has created a converter, because
            // btnSettings_Click dereferences that converter.
            if (uebernahmeDefinitionPage?.CurrentWorker?.Configuration != null)
            {
                this.layoutControlItemSettings.Visibility = LayoutVisibility.Always;
            }
            else
            {
                this.layoutControlItemSettings.Visibility = LayoutVisibility.Never;
            }
            
            this.btnSettings.Enabled = vorschauConverter != null;
        }

        /// <summary>
        /// Entry point. All arguments arrive as strings, and ShowDialog blocks until the dialog
        /// closes.
        /// </summary>
        public void ShowDlg(string currentMandant, string aktWjBeginn, string aktWjEnde, string unencryptedMode)
        {
            _currentMandant = currentMandant;

            // Any value other than exactly "1", including null, selects the encrypted single-file
            // mode with the default config file.
            if (string.Compare(unencryptedMode, "1") == 0)
            {
                _unencryptedMode = true;
                ConfigFile = "dorrinexcsv_noencryption.xml";
                this.layoutControlItemVerzeichnis.Text = "Verzeichnis";
            }
            else
            {
                this.layoutControlItemVerzeichnis.Text = "Importdatei";
            }

            // Both dates must parse. Otherwise the dialog never opens and the exception propagates
            // to the caller.
            if (!DateTime.TryParse(aktWjBeginn, out _aktWjBeginn) || !DateTime.TryParse(aktWjEnde, out _aktWjEnde))
            {
                throw new Exception("Das aktuelle Wirtschaftsjahr kann nicht ermittelt werden");
            }

            // The remembered path is reused only if it exists in the form the current mode
            // expects, a folder in unencrypted mode and a file otherwise.
            if ((_unencryptedMode && Directory.Exists(Common.App.Anl.ImportTool.Properties.Settings.Default.ACFPath))
                || (!_unencryptedMode && File.Exists(Common.App.Anl.ImportTool.Properties.Settings.Default.ACFPath)))
            {
                this.buttonEditImportFile.Text = Common.App.Anl.ImportTool.Properties.Settings.Default.ACFPath;
            }
            // Recording the path here lets buttonEditDirectory_Validated skip the reload when the
            // text has not changed.
            _currentImportFile = this.buttonEditImportFile.Text;

            RefreshSettings(true);

            ShowDialog();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void buttonEditImportFile_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            if (_unencryptedMode)
            {
                FolderBrowserDialog dlg = new FolderBrowserDialog();
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    this.buttonEditImportFile.Text = dlg.SelectedPath;
                    // Running validation right away lets the Validated handler pick up the new
                    // path and reload the settings.
                    this.buttonEditImportFile.DoValidate();
                }
            }
            else
            {
                OpenFileDialog dlg = new OpenFileDialog();
                dlg.Filter = "ACF-Dateien (*.acf)|*.acf|Alle Dateien (*.*)|*";
                dlg.DefaultExt = "acf";
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    this.buttonEditImportFile.Text = dlg.FileName;
                    this.buttonEditImportFile.DoValidate();
                }
            }
        }

        /// <summary>
        /// Resets all preview and import state and rebuilds the hints text. When
        /// refreshConfiguration is true it also reinitialises the definition page from disk. It
        /// finally decides whether import and refresh may be used.
        /// </summary>
        private void RefreshSettings(bool refreshConfiguration)
        {
            importPerformed = false;

            vorschauConverter = null;
            _validationReport = null;

            bool okFlag = false;

            txtHinweise.Text = "";

            // A missing source skips the whole block below. The hints stay empty, apart from any
            // previous configuration errors, and both buttons end up disabled.
            bool filesExist = true;
            if (_unencryptedMode)
            {
                if (!Directory.Exists(_currentImportFile))
                {
                    filesExist = false;
                }
            }
            else if (!File.Exists(_currentImportFile))
            {
                filesExist = false;
            }

            StringBuilder zmisDataValue = new StringBuilder(1024);
            // The definition page is initialised only if the ZMISDATA destination value can be
            // read into the 1024-character buffer. The configuration folder is that value plus
            // "import" and "anl".
            if (ConfigValues.DestinationManagerGetValue("ZMISDATA", zmisDataValue, 1024))
            {
                if (refreshConfiguration)
                {
                    string binImportAnlPath = Path.Combine(zmisDataValue.ToString(), "import", "anl");
                    uebernahmeDefinitionPage.Initialize(binImportAnlPath, _currentImportFile, ConfigFile, _currentMandant);
                }
                else
                {
                    // Without reinitialising, the configuration errors collected on the last full
                    // load would otherwise be lost from the hints.
                    txtHinweise.Text += previousConfigurationErrorText;
                }
            }

            if (filesExist)
            {
                // ACF-Path abspeichern
                Settings.Default.ACFPath = buttonEditImportFile.Text;
                Common.App.Anl.ImportTool.Properties.Settings.Default.Save();

                // Trace errors come first, then warnings, each on its own line. The combined text
                // is then saved for later calls with refreshConfiguration false.
                foreach (string error in TraceHelper.GetErrors(true))
                {
                    txtHinweise.Text += error;
                    txtHinweise.Text += Environment.NewLine;
                }
                foreach (string warning in TraceHelper.GetWarnings(true))
                {
                    txtHinweise.Text += warning;
                    txtHinweise.Text += Environment.NewLine;
                }
                
                this.previousConfigurationErrorText = txtHinweise.Text;

                // Variants with a nonzero DorrinexNumber are always marked for import. Variants
                // with 0 keep their current flag.
                foreach (ConfigAfAVariante var in this.uebernahmeDefinitionPage.CurrentWorker.Configuration.ImportOptions.Variations)
                {
                    if (var.DorrinexNumber != 0)
                    {
                        var.Uebernehmen = true;
                    }
                }

                // Runs after the loop above so that the definition page shows the forced
                // Uebernehmen flags.
                uebernahmeDefinitionPage.RefreshSettings();

                // If the client string is not a number, TryParse leaves 0 here.
                ulong currentMandant = 0;
                ulong.TryParse(this._currentMandant, out currentMandant);
                List<BindWirtschaftsjahr> wjs = this.uebernahmeDefinitionPage.CurrentWorker.InitAvailableWirtschaftsjahre(0, true, currentMandant, true, true);
                // Only the case of exactly one year whose Von and Bis both equal the current
                // bounds sets okFlag. Zero years, several years, or a year that differs by even
                // one day leaves the buttons disabled.
                if (wjs.Count == 0)
                {
                    txtHinweise.Text += "In den Importdaten ist kein Wirtschaftsjahr hinterlegt.\n";
                }
                else if (wjs.Count > 1)
                {
                    txtHinweise.Text += "In den Importdaten sind mehrere Wirtschaftsjahre hinterlegt. Es ist nur ein Wirtschaftsjahr erlaubt.\n";
                }
                else
                {
                    BindWirtschaftsjahr wj = wjs[0];
                    if (wj.Von != _aktWjBeginn || wj.Bis != _aktWjEnde)
                    {
                        txtHinweise.Text += string.Format("Das aktuelle Wirtschaftsjahr ({0} - {1}) weicht von dem in den Importdaten hinterlegten Wirtschaftsjahr ({2} - {3}) ab.",
                            _aktWjBeginn.ToString("dd.MM.yyyy"), _aktWjEnde.ToString("dd.MM.yyyy"), wj.Von.ToString("dd.MM.yyyy"), wj.Bis.ToString("dd.MM.yyyy"));
                        txtHinweise.Text += Environment.NewLine;
                    }
                    else
                    {
                        okFlag = true;
                    }
                }
                
                // Adds a note about the account mapping. The numbering mode decides the extra
                // sentence, BUCH_NR adds none, and any other enum value throws.
                if (uebernahmeDefinitionPage.CurrentWorker.Configuration.ImportOptions.EnableKontoMapping)
                {
                    txtHinweise.Text += "Beim Import werden die Konten entsprechend der angegebenen Überleitungstabelle konvertiert.";
                    switch (uebernahmeDefinitionPage.CurrentWorker.Configuration.ImportOptions.WgNummerVergabe)
                    {
                        case ImportOptions.WgNummerVergabeEnum.ANLAGEN_NUMMER:
                            txtHinweise.Text += " Die Anlagennummern werden entsprechend angepasst.";
                            break;
                        case ImportOptions.WgNummerVergabeEnum.ANLAGEN_NUMMER_NEU:
                            txtHinweise.Text += " Die Anlagennummern werden automatisch vergeben.";
                            break;
                        case ImportOptions.WgNummerVergabeEnum.BUCH_NR:
                            break;
                        default:
                            throw new NotImplementedException(uebernahmeDefinitionPage.CurrentWorker.Configuration.ImportOptions.WgNummerVergabe.ToString());
                    }
                    txtHinweise.Text += Environment.NewLine;
                }

                if (uebernahmeDefinitionPage.CurrentWorker.Configuration.ImportOptions.EnableZusatzNummerVergabe)
                {
                    txtHinweise.Text += String.Format("Alle neuen Wirtschaftsgüter werden mit der Zusatznummer {0} angelegt", uebernahmeDefinitionPage.CurrentWorker.Configuration.ImportOptions.ZusatzNummerVergabe);
                    txtHinweise.Text += Environment.NewLine;
                }
            }

            // Import and refresh share the same gate, so neither works until the Wirtschaftsjahr
            // check has passed.
            btnImport.Enabled = okFlag;
            btnRefresh.Enabled = okFlag;

            RefreshVisibility();
        }

        /// <summary>
        /// Builds or reuses the VistaDB database for the current source, validates the import
        /// against it and returns a converter. Callers hold on to that converter.
        /// </summary>
        private VistaDBConverter PrepareVistaDB()
        {
            VistaDBConverter converter = null;

            // Every configured Wirtschaftsjahr is marked as new before conversion, and the AfA
            // variants grid is saved so the worker sees the edits made on screen.
            foreach (ConfigWirtschaftsjahr item in uebernahmeDefinitionPage.CurrentWorker.Configuration.ImportOptions.Wirtschaftsjahre)
            {
                item.State = ConfigWirtschaftsjahr.WjState.Neu;
            }
            uebernahmeDefinitionPage.AfAVariantenView.SaveData();
            
            string currentImport = buttonEditImportFile.Text;
            // Folder mode puts the database in the folder, named after ConfigFile with ".xml"
            // removed. For example "dorrinexcsv_noencryption.xml" gives "dorrinexcsv_noencryption."
            // plus the VistaDB extension. File mode swaps the extension of the chosen path for
            // that extension.
            if (_unencryptedMode)
            {
                _vdbFilePath = Path.Combine(currentImport, ConfigFile.Replace(".xml", "") + "." + Worker.VistaDbFileExtension);
            }
            else
            {
                _vdbFilePath = currentImport;
                _vdbFilePath = Path.ChangeExtension(_vdbFilePath, "." + Worker.VistaDbFileExtension);
            }

            // Path of the config file inside the ImportTool subfolder of the definition page's
            // folder. IsAnyFileOrConfigUpdated compares the stored database against this path.
            string binImportAnlPath = Path.Combine(uebernahmeDefinitionPage.BinImportAnlPath, @"ImportTool", ConfigFile);

            bool configExists = false;

            // Folder mode uses an empty password. File mode reads the password for the chosen ACF
            // file.
            string vdbEncryptionPassword = "";
            if (!_unencryptedMode)
            {
                vdbEncryptionPassword = ImportConfigurationFileSystem_AcfZip.GetVdbEncryptionPassword(currentImport);
            }

            // An existing database is reused only if none of its source files or its configuration
            // has changed. Otherwise configExists turns false and the data is converted again.
            if (File.Exists(_vdbFilePath))
            {
                configExists = true;
                converter = new VistaDBConverter(_vdbFilePath);
                converter.ConnectToVistaDb(vdbEncryptionPassword);
                converter.ReadConfigurationFromDb(uebernahmeDefinitionPage.CurrentWorker.DefaultDataFieldsDocument, null, true);

                if (converter.IsAnyFileOrConfigUpdated(binImportAnlPath))
                {
                    configExists = false;
                }

                converter.DisconnectFromVistaDb();
            }
            // When the database is reused, the current configuration is written back into it so
            // the validation below uses the settings from the dialog.
            if (configExists)
            {
                uebernahmeDefinitionPage.CurrentWorker.SaveConfigurationToVistaDb(_vdbFilePath, vdbEncryptionPassword);
            }

            uebernahmeDefinitionPage.CurrentWorker.Configuration.ImportOptions.ZielMandant = Convert.ToUInt64(_currentMandant);

            // A fresh conversion also returns the converter through the out parameter. On the
            // reuse path a new converter is opened on the existing file.
            if (!configExists)
            {
                uebernahmeDefinitionPage.CurrentWorker.ConvertDataToVistaDB(_vdbFilePath, new AddProgressbar(), out converter);
            }
            else
            {
                converter = new VistaDBConverter(_vdbFilePath);
            }
            // Validation needs an open connection, which is closed again before returning. Later
            // users of the converter must connect to it themselves.
            converter.ConnectToVistaDb(vdbEncryptionPassword);
            uebernahmeDefinitionPage.CurrentWorker.ValidateImport(converter);
            converter.DisconnectFromVistaDb();

            uebernahmeDefinitionPage.RefreshSettings();

            // The first check uses GetErrors(false) and GetWarnings(false), and the dialog then
            // receives GetErrors(true) and GetWarnings(true). The dialog appears only when
            // something was traced.
            if (TraceHelper.GetErrors(false).Count > 0 || TraceHelper.GetWarnings(false).Count > 0)
            {
                ProtokollDlg dlg = new ProtokollDlg("Fehler", TraceHelper.GetErrors(true), TraceHelper.GetWarnings(true));
                dlg.ShowDialog();
            }
            return converter;
        }

        /// <summary>
        /// Maps the combo position to the import mode in the item order set in the designer: Neue,
        /// Neue und Abweichende, Alle, Individuell. No selection (-1) counts as Neue, and an index
        /// above 3 throws.
        /// </summary>
        private ImportOptions.WirtschaftsgutImportModus GetWgImportModus()
        {
            ImportOptions.WirtschaftsgutImportModus wgImportMode = ImportOptions.WirtschaftsgutImportModus.OVERRIDE_NEW_OBJECTS;
            switch (comboWgOverrideMode.SelectedIndex)
            {
                case -1:
                case 0:
                    wgImportMode = ImportOptions.WirtschaftsgutImportModus.OVERRIDE_NEW_OBJECTS;
                    break;
                case 1:
                    wgImportMode = ImportOptions.WirtschaftsgutImportModus.OVERRIDE_NEW_AND_CHANGED_OBJECTS;
                    break;
                case 2:
                    wgImportMode = ImportOptions.WirtschaftsgutImportModus.OVERRIDE_ALL_OBJECTS;
                    break;
                case 3:
                    wgImportMode = ImportOptions.WirtschaftsgutImportModus.USER_DEFINED;
                    break;
                default:
                    throw new NotImplementedException();
            }
            return wgImportMode;
        }

        /// <summary>
        /// Inverse of GetWgImportModus. The grid is told about the mode only when the combo
        /// position actually changed or forceUpdateGrid is set.
        /// </summary>
        private void SetWgImportModus(ImportOptions.WirtschaftsgutImportModus modus, bool forceUpdateGrid)
        {
            int oldSelectedIndex = comboWgOverrideMode.SelectedIndex;
            switch (modus)
            {
                case ImportOptions.WirtschaftsgutImportModus.OVERRIDE_NEW_OBJECTS:
                    comboWgOverrideMode.SelectedIndex = 0;
                    break;
                case ImportOptions.WirtschaftsgutImportModus.OVERRIDE_NEW_AND_CHANGED_OBJECTS:
                    comboWgOverrideMode.SelectedIndex = 1;
                    break;
                case ImportOptions.WirtschaftsgutImportModus.OVERRIDE_ALL_OBJECTS:
                    comboWgOverrideMode.SelectedIndex = 2;
                    break;
                case ImportOptions.WirtschaftsgutImportModus.USER_DEFINED:
                    comboWgOverrideMode.SelectedIndex = 3;
                    break;
                default:
                    throw new NotImplementedException();
            }
            if (oldSelectedIndex != comboWgOverrideMode.SelectedIndex || forceUpdateGrid)
            {
                pruefProgrammPages.SetWgImportModus(modus);
            }
        }

        /// <summary>
        /// Index 0, "nicht überschreiben", means existing master data is kept, and index 1 means it
        /// is overwritten. No selection (-1) falls into the default branch and throws.
        /// </summary>
        private bool GetBestehendeStammdatenBeibehaltenSetting()
        {
            bool bestehendeStammdatenBeibehalten = false;
            switch (comboStammDatenOverrideMode.SelectedIndex)
            {
                case 0:
                    bestehendeStammdatenBeibehalten = true;
                    break;
                case 1:
                    bestehendeStammdatenBeibehalten = false;
                    break;
                default:
                    throw new NotImplementedException();
            }
            return bestehendeStammdatenBeibehalten;
        }

        private void DoImport()
        {
            this.Cursor = Cursors.WaitCursor;
            // The converter from the last preview is reused. Only without a preview does the
            // database get prepared here, which also sets _vdbFilePath.
            VistaDBConverter converter = this.vorschauConverter;
            if (converter == null)
            {
                converter = PrepareVistaDB();
            }

            // The combo choices, the grid's per-item selection and both checkboxes are copied onto
            // the converter and the options right before ImportData, so the import uses the values
            // on screen at this moment.
            converter.WgImportModus = GetWgImportModus();
            converter.BestehendeStammDatenBeibehalten = GetBestehendeStammdatenBeibehaltenSetting();
            converter.WgImportSelection = this.pruefProgrammPages.GetImportWgSelection();
            this.uebernahmeDefinitionPage.CurrentWorker.Configuration.ImportOptions.WjAbhDatenVortragen = checkEditVortragen.Checked;
            this.uebernahmeDefinitionPage.CurrentWorker.Configuration.ImportOptions.BuchungsStatusUebernehmen = checkEditBuchungsStatusUebernehmen.Checked;

            Model.Protokoll.BindImportProtokoll protokollListe = uebernahmeDefinitionPage.CurrentWorker.ImportData(false, false, _vdbFilePath, new AddProgressbar(), converter);
            ImportProtokollWriter.WriteImportProtokoll(protokollListe);
            this.Cursor = Cursors.Default;

            List<string> errors = TraceHelper.GetErrors(true);
            List<string> warnings = TraceHelper.GetWarnings(true);

            string message = "Übernahme der Wirtschaftsgüter abgeschlossen. Das Protokoll wurde im Listenmanager abgestellt.";
            string goodProtokoll = Common.Business.Anl.ImportTool.TraceHelper.GetProtokoll();
            // The protocol dialog opens when errors, warnings or protocol text exist. The
            // "WARNUNG: " prefixes are stripped from the protocol text and it is split into
            // non-empty lines. The stored protocol is cleared afterwards.
            if (errors.Count > 0 || warnings.Count > 0 || !string.IsNullOrEmpty(goodProtokoll))
            {
                goodProtokoll = goodProtokoll.Replace("WARNUNG: ", "");
                var split = goodProtokoll.Split(new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
                ProtokollDlg dlg = new ProtokollDlg("Datenübernahme", errors, warnings, split);
                dlg.SetMessage(message);
                dlg.ShowDialog();
                Common.Business.Anl.ImportTool.TraceHelper.ClearProtokoll();
            }
            else
            {
                MessageBox.Show(message, "DORRINEX", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }

            // From now on RefreshVisibility labels the main button "Erneut importieren".
            importPerformed = true;

            // Answering yes runs a fresh preview against the imported data. As shown, DoVorschau
            // always returns true, so the dialog stays open after yes and closes after no.
            if (MessageBox.Show("Sollen die Daten nun überprüft werden?", "DORRINEX", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                bool success = DoVorschau();
                if (!success)
                {
                    Close();
                }
            }
            else
            {
                Close();
            }
        }

        /// <summary>
        /// Two-step button: without a report it only previews, and once a report exists it imports.
        /// </summary>
        private void btnImport_Click(object sender, EventArgs e)
        {
            if (_validationReport == null)
            {
                DoVorschau();
                return;
            }

            DoImport();
        }

        private void buttonEditDirectory_Validated(object sender, EventArgs e)
        {
            // An unchanged path returns early, so validating the editor again does not throw away
            // an existing preview.
            if (string.Equals(_currentImportFile, this.buttonEditImportFile.Text))
            {
                return;
            }

            _currentImportFile = this.buttonEditImportFile.Text;
            RefreshSettings(true);
        }

        /// <summary>
        /// Clears the worker's validation report, converts again, builds a new report and loads it
        /// into the comparison grid.
        /// </summary>
        private bool DoVorschau()
        {
            this.Cursor = Cursors.WaitCursor;

            this.uebernahmeDefinitionPage.CurrentWorker.ResetValidationReport();

            // A new converter is always prepared here, which replaces any earlier preview
            // converter.
            vorschauConverter = PrepareVistaDB();

            this.pruefProgrammPages.ShowEqualWgs = true;

            this._validationReport = this.uebernahmeDefinitionPage.CurrentWorker.GetBindValidationReport(0);

            // Differences are checked with HatDifferenzen(false). When there are none, the user is
            // told that both sides match, but the grid is still initialised.
            if (!_validationReport.HatDifferenzen(false))
            {
                this.Cursor = Cursors.Default;
                MessageBox.Show("Die Wirtschaftsgüter aus DORRINEX stimmen mit den Wirtschaftsgütern der Importdaten überein.", "DORRINEX", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }

            this.pruefProgrammPages.Init(uebernahmeDefinitionPage.CurrentWorker, vorschauConverter);

            bool success = true;

            RefreshVisibility();

            this.Cursor = Cursors.Default;

            // A new grid gets the combo's mode, except Individuell, which falls back to Neue.
            // Passing true forces the grid update even if the combo position stays the same.
            ImportOptions.WirtschaftsgutImportModus wgImportModus = GetWgImportModus();
            if (wgImportModus == ImportOptions.WirtschaftsgutImportModus.USER_DEFINED)
            {
                wgImportModus = ImportOptions.WirtschaftsgutImportModus.OVERRIDE_NEW_OBJECTS;
            }

            SetWgImportModus(wgImportModus, true);

            return success;
        }

        private void btnVorschau_Click(object sender, EventArgs e)
        {
            DoVorschau();
        }

        /// <summary>
        /// Keeps the form sized to the layout root. It takes the larger of the root's minimum and
        /// maximum size and adds 30 to the width and 60 to the height. For example, a root minimum
        /// width of 1000 with maximum 0 gives 1030. The same size becomes the minimum, so the user
        /// cannot shrink the form below it.
        /// </summary>
        private void layoutControl1_LayoutUpdate(object sender, EventArgs e)
        {
            // Layout updates can still fire while the form is disposing, and resizing then is
            // skipped.
            if (Disposing)
            {
                return;
            }

            int width = Math.Max(this.layoutControl1.Root.MinSize.Width, this.layoutControl1.Root.MaxSize.Width) + 30;
            int height = Math.Max(this.layoutControl1.Root.MinSize.Height, this.layoutControl1.Root.MaxSize.Height) + 60;
            this.MinimumSize = new Size(width, height);
            this.Size = new Size(width, height);
        }

        private void btnSettings_Click(object sender, EventArgs e)
        {
            // vorschauConverter must be set here. RefreshVisibility enables this button only in
            // that case.
            OptionsDlg dlg = new OptionsDlg();
            dlg.SetImportConfiguration(uebernahmeDefinitionPage.CurrentWorker.Configuration, new BindImportOptions(uebernahmeDefinitionPage.CurrentWorker.Configuration, ""));
            dlg.HasZusatzNummern = vorschauConverter.HasZusatzNummern();
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                // When the options dialog is confirmed, RefreshSettings runs without reloading the
                // configuration. This rebuilds the hints from the changed options and resets the
                // preview state.
                RefreshSettings(false);
                if (dlg.NeedsRefresh && _validationReport != null)
                {
                    uebernahmeDefinitionPage.CurrentWorker.SaveConfigurationToVistaDb(_vdbFilePath, ImportConfigurationFileSystem_AcfZip.GetVdbEncryptionPassword(_vdbFilePath));
                    _validationReport = null;
                    RefreshVisibility();
                }
            }
        }

        /// <summary>
        /// Passes the combo's new mode on to the comparison grid.
        /// </summary>
        private void comboWgOverrideMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            pruefProgrammPages.SetWgImportModus(GetWgImportModus());
        }

        private void pruefProgrammPages_OnImportSelectionChanged()
        {
            // Beim Anpassen der importierten Wirtschaftsgüter auch die globale Einstellung "individuell" setzen
            SetWgImportModus(ImportOptions.WirtschaftsgutImportModus.USER_DEFINED, false);
        }

        #region Help Provider
        /// <summary>
        /// Help ids go through one static provider shared by every dialog. It is created and given
        /// its namespace file on the first call only, and later calls only register the id for the
        /// control.
        /// </summary>
        public static void AddHelpId(Control control, string id)
        {
            if (helpProvider == null)
            {
                helpProvider = new PDFHelpProvider();
                helpProvider.HelpNamespaceXml = "anlagenbuchhaltung.xml";
            }

            helpProvider.SetHelpString(control, id);
        }

        private static PDFHelpProvider helpProvider = null;

        #endregion
    }
}
