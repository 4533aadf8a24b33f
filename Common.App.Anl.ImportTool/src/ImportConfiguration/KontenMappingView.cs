/*
 * Edits a list of account-number pairs (source, target) in a grid, loads the list from a CSV file
 * and writes it back as semicolon-separated fields, with the file path kept in the import options.
 * SetImportConfiguration must run first: it stores the configuration and options, adds the data
 * bindings and loads the named file. Property setters raise PropertyChanged, and the bindings use
 * it to refresh the enabled states of the controls. Each load or save stores a copy in
 * mappingsOriginal, and the save button compares the list against that copy. After each load, a
 * background task reads the account column of the source data and, on the UI thread, adds rows
 * with target 0 for account numbers not yet listed; ShowMissingMappings reports those rows.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;
using Dorrinex.Resources.ImageCollections;
using JetBrains.Annotations;
using Common.App.Anl.ImportTool.Model;
using Common.Business.Anl.ImportTool;
using Common.Business.Anl.ImportTool.Configuration;
using Common.Business.Anl.ImportTool.Convert;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;

namespace Common.App.Anl.ImportTool.ImportConfiguration
{
    /// <summary>
    /// Settings panel for the ledger account mapping: binds the import options to the controls,
    /// loads and saves the mapping CSV file and adds account numbers found in the import data that
    /// have no entry yet.
    /// </summary>
    public class KontenMappingView : DevExpress.XtraEditors.XtraUserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// The list bound to the grid. It is created once in the constructor and afterwards only
        /// cleared, refilled or edited, never replaced, so the grid binding and the ListChanged
        /// handler stay attached.
        /// </summary>
        private KontoMappingList mappingsDataSource;
        /// <summary>
        /// Copy of the list taken after the last load or save. It is null after a path change until
        /// a file is loaded, and it stays null when no file name is set.
        /// </summary>
        private KontoMappingList mappingsOriginal;
        /// <summary>
        /// Holds the source file list that the background scan searches for the account column.
        /// </summary>
        private ImportConfigurationBase configuration;
        /// <summary>
        /// Holds the stored option values. It is null until SetImportConfiguration, so
        /// EnableKontoMapping, WgNummerVergabeIndex and IsMappingCsvSaveEnabled must not be read
        /// before that call.
        /// </summary>
        private BindImportOptions importOptions;

        /// <summary>
        /// Token source of the latest scan. Each new scan cancels it and then replaces it.
        /// </summary>
        private CancellationTokenSource currentKontenErmittlungCancellationTokenSource;

        /// <summary>
        /// Disposed in Dispose when it is not null.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Set to true by any file name change and by every ListChanged, including clearing,
        /// loading and rows added by the scan. Nothing in this class sets it back to false.
        /// </summary>
        public bool HasKontoMappingChanged { get; private set; }

        public string MappingCsvFileName
        {
            get => importOptions?.KontoMappingCsvFile;
            set
            {
                // Without a configuration that has import options, the new value is dropped.
                if (configuration?.ImportOptions != null)
                {
                    HasKontoMappingChanged = true;
                    importOptions.KontoMappingCsvFile = value;
                    OnPropertyChanged();
                    // The table's enabled state depends on the file name, so its binding must
                    // re-read it too.
                    OnPropertyChanged(nameof(EnableKontoMappingTable));
                }
            }
        }

        public int WgNummerVergabeIndex
        {
            // The item values are 0 and 2, not 0 and 1, so index and stored value differ: a stored
            // 2 is shown as index 1, and index 1 is stored as 2.
            get => radioGroupWgNummern.Properties.Items.GetItemIndexByValue(importOptions.WgNummerVergabeIndex);
            // Index 1 reads the item's Value, 2, and stores that number in the options.
            set { importOptions.WgNummerVergabeIndex = (int)radioGroupWgNummern.Properties.Items[value].Value; }
        }

        /// <summary>
        /// Both fields must be set before the bindings are added, because the bound getters read
        /// importOptions.
        /// </summary>
        public void SetImportConfiguration(ImportConfigurationBase configuration, BindImportOptions importOptions)
        {
            this.configuration = configuration;
            this.importOptions = importOptions;

            InitializeBindings();
            // Loads the file named in the options. The scan it starts is skipped if the control
            // has no window handle yet.
            OnMappingCsvPathChanged();
        }

        /// <summary>
        /// The save button is enabled only while the list differs from the snapshot taken after the
        /// last load or save.
        /// </summary>
        public bool IsMappingCsvSaveEnabled => mappingsDataSource != null && EnableKontoMapping && mappingsDataSource.HasChanged(mappingsOriginal);

        /// <summary>
        /// Bound two-way to the checkbox. The setter notifies both properties, so the file edit and
        /// radio group (bound to this property) and the grid (bound to EnableKontoMappingTable)
        /// update together.
        /// </summary>
        public bool EnableKontoMapping
        {
            get => importOptions.EnableKontoMapping;
            set
            {
                importOptions.EnableKontoMapping = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(EnableKontoMappingTable));
            }
        }

        /// <summary>
        /// For example, with mapping on and an empty or blank file name, the grid is disabled.
        /// </summary>
        public bool EnableKontoMappingTable => EnableKontoMapping && !string.IsNullOrWhiteSpace(MappingCsvFileName);

        public KontenMappingView()
        {
            InitializeComponent();

            mappingsDataSource = new KontoMappingList();
            gridControlKontenMapping.DataSource = mappingsDataSource;
            // Subscribing after the binding means every add, remove or clear, whether from the
            // grid or from code, marks the mapping as changed and refreshes the save button.
            mappingsDataSource.ListChanged += MappingsDataSource_ListChanged;
        }

        private void MappingsDataSource_ListChanged(object sender, ListChangedEventArgs e)
        {
            HasKontoMappingChanged = true;
            RefreshMappingCsvSaveButton();
        }


        /// <summary>
        /// Only raises the notification; the Enabled binding of the save button then re-reads
        /// IsMappingCsvSaveEnabled, which runs HasChanged against the copy.
        /// </summary>
        private void RefreshMappingCsvSaveButton()
        {
            OnPropertyChanged(nameof(IsMappingCsvSaveEnabled));
        }

        /// <summary>
        /// Adding a second binding to the same control property throws, so this must run only once
        /// per instance.
        /// </summary>
        private void InitializeBindings()
        {
            // OnPropertyChanged writes the checkbox state to the options as soon as it toggles,
            // not only when the control is validated.
            chkEnableKontoMapping.DataBindings.Add(nameof(CheckEdit.Checked), this, nameof(EnableKontoMapping), false, DataSourceUpdateMode.OnPropertyChanged);

            buttonEditMappingCsv.DataBindings.Add(nameof(ButtonEdit.Text), this, nameof(MappingCsvFileName), false, DataSourceUpdateMode.OnPropertyChanged);
            // Default update mode: the button's Enabled follows IsMappingCsvSaveEnabled each time
            // RefreshMappingCsvSaveButton raises its name.
            btnSaveMappingCsv.DataBindings.Add(nameof(Enabled), this, nameof(IsMappingCsvSaveEnabled));
            // SelectedIndex is translated to and from the stored item value by
            // WgNummerVergabeIndex.
            radioGroupWgNummern.DataBindings.Add(nameof(radioGroupWgNummern.SelectedIndex), this, nameof(WgNummerVergabeIndex), false, DataSourceUpdateMode.OnPropertyChanged);

            // Update mode Never: these enabled states flow only from the view to the controls.
            buttonEditMappingCsv.DataBindings.Add(nameof(ButtonEdit.Enabled), this, nameof(EnableKontoMapping), false, DataSourceUpdateMode.Never);
            gridControlKontenMapping.DataBindings.Add(nameof(Enabled), this, nameof(EnableKontoMappingTable), false, DataSourceUpdateMode.Never);
            radioGroupWgNummern.DataBindings.Add(nameof(radioGroupWgNummern.Enabled), this, nameof(EnableKontoMapping), false, DataSourceUpdateMode.Never);
        }

        /// <summary>
        /// The result of SaveCsvFile is not used here; on failure it has already shown a message.
        /// </summary>
        private void btnSaveMappingCsv_Click(object sender, EventArgs e)
        {
            SaveCsvFile();
        }

        /// <summary>
        /// True asks for a target to save to; false picks a file to load. If the dialog is
        /// cancelled, the file name stays unchanged.
        /// </summary>
        private void SelectCSVFile(bool saveFileDialog)
        {
            FileDialog dlg = null;
            if (saveFileDialog)
            {
                dlg = new SaveFileDialog();
            }
            else
            {
                // CheckFileExists is off so a new name can be typed. OnMappingCsvPathChanged then
                // offers to create the file.
                dlg = new OpenFileDialog();
                ((OpenFileDialog)dlg).CheckFileExists = false;
            }

            dlg.DefaultExt = "*.csv";
            // The filter shows only files ending in .csv.
            dlg.Filter = "*.csv|*.csv";

            if (dlg.ShowDialog() == DialogResult.OK)
            {
                // Goes through the property setter, which stores the name in the import options,
                // or drops it when there is no configuration with import options.
                MappingCsvFileName = dlg.FileName;
                // After a save dialog the list is not reloaded, because SaveCsvFile writes the
                // current list to the new name right after.
                if (!saveFileDialog)
                {
                    OnMappingCsvPathChanged();
                }
            }
        }

        /// <summary>
        /// Returns false when no file name is chosen or writing fails. With an empty name, a save
        /// dialog is shown first.
        /// </summary>
        public bool SaveCsvFile()
        {
            if (string.IsNullOrWhiteSpace(MappingCsvFileName))
            {
                SelectCSVFile(true);
                if (string.IsNullOrWhiteSpace(MappingCsvFileName))
                {
                    return false;
                }
            }
            var result = false;
            var csvReader = new CsvReader();
            // Each row becomes one line with two fields, source then target, in the list's own
            // order rather than the grid's sort order.
            foreach (var kontoMapping in mappingsDataSource)
            {
                var lineInfo = new CsvLineInfo();
                lineInfo.Add(new CsvFieldInfo(kontoMapping.Quelle.ToString(), false));
                lineInfo.Add(new CsvFieldInfo(kontoMapping.Ziel.ToString(), false));
                csvReader.LineInfoList.Add(lineInfo);
            }

            try
            {
                // Fields are quoted with '"' and separated by ';'.
                csvReader.WriteCsv(MappingCsvFileName, (char)34, ';');
                // Taking the snapshot only after a successful write keeps the save button enabled
                // when the write fails.
                mappingsOriginal = mappingsDataSource.CreateCopy();
                RefreshMappingCsvSaveButton();
                result = true;
            }
            catch (Exception decEx)
            {
                // On failure the copy is left as it was, so the list still counts as changed and
                // false is returned.
                MessageBox.Show("Die Datei konnte nicht gespeichert werden: " + decEx.Message, "DORRINEX", MessageBoxButtons.OK,
                    MessageBoxIcon.Exclamation);
            }

            return result;
        }

        private void buttonEditMappingCsv_Leave(object sender, EventArgs e)
        {
            // This reloads from disk on every leave, so unsaved grid edits are replaced by the
            // file contents.
            OnMappingCsvPathChanged();
        }

        /// <summary>
        /// Called by SetImportConfiguration, by leaving the file name edit, and after a file is
        /// chosen in the open dialog.
        /// </summary>
        private void OnMappingCsvPathChanged()
        {
            // Clearing raises ListChanged, which also sets HasKontoMappingChanged. If the user
            // declines or creation fails, the grid stays empty and no scan starts.
            mappingsDataSource.Clear();
            mappingsOriginal = null;

            if (!string.IsNullOrWhiteSpace(MappingCsvFileName))
            {
                if (!System.IO.File.Exists(MappingCsvFileName))
                {
                    var decAnswer = MessageBox.Show($"Die Datei {MappingCsvFileName} ist nicht vorhanden, soll sie angelegt werden?", "DORRINEX",
                        MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                    // Only Yes creates the file; No and Cancel both return with the list empty.
                    if (decAnswer == DialogResult.Yes)
                    {
                        try
                        {
                            // Creates an empty file and closes it at once, so LoadByCsvFile can
                            // open it.
                            using (System.IO.File.Create(MappingCsvFileName))
                            {
                            }
                        }
                        catch (Exception decEx)
                        {
                            MessageBox.Show("Die Datei konnte nicht angelegt werden: " + decEx.Message, "DORRINEX", MessageBoxButtons.OK,
                                MessageBoxIcon.Exclamation);
                            return;
                        }
                    }
                    else
                    {
                        return;
                    }
                }

                // Fills the same list instance, so the grid binding and the ListChanged handler
                // stay in place.
                mappingsDataSource.LoadByCsvFile(MappingCsvFileName);
                // The snapshot is taken right after loading, so the freshly loaded list counts as
                // unchanged.
                mappingsOriginal = mappingsDataSource.CreateCopy();

                RefreshMappingCsvSaveButton();
            }

            // Redraws the grid even when no file name is set, so the cleared list is shown.
            gridViewKontenMapping.RefreshData();

            // Rescan after each path change so accounts missing from the new file are added again
            // with target 0.
            StartKontenErmittlung();
        }

        /// <summary>
        /// The edit's button opens the open dialog, not the save dialog.
        /// </summary>
        private void buttonEditMappingCsv_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            SelectCSVFile(false);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// With no argument, CallerMemberName supplies the name of the calling property; for
        /// example, the EnableKontoMapping setter raises "EnableKontoMapping".
        /// </summary>
        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private void gridViewKontenMapping_FocusedRowChanged(object sender, DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs e)
        {
            // Checks the row being left. The range check skips negative handles and rows that are
            // already gone.
            var index = gridViewKontenMapping.GetDataSourceRowIndex(e.PrevFocusedRowHandle);
            if (mappingsDataSource != null && index >= 0 && index < mappingsDataSource.Count)
            {
                var mapping = mappingsDataSource[index];
                // A row left with source and target both 0 is dropped as empty.
                if (mapping.Quelle == 0 && mapping.Ziel == 0)
                {
                    // Remove raises ListChanged, which marks the mapping as changed and refreshes
                    // the save button.
                    mappingsDataSource.Remove(mapping);
                }
            }
        }

        /// <summary>
        /// Returns true when mapping is on and any row has target 0, for example "… erfasst:"
        /// followed by "1200, 1400".
        /// </summary>
        public bool ShowMissingMappings()
        {
            var hasErrors = false;

            // With mapping off, it returns false without checking the rows.
            if (importOptions.EnableKontoMapping)
            {
                // This query is lazy and runs twice, once for Any and once for the loop.
                var whereOutput = mappingsDataSource.Where(iter => iter.Ziel == 0);
                if (whereOutput.Any())
                {
                    var missingKontoMessage = $"Für folgende Konten wurde noch keine Zuordnung erfasst: {Environment.NewLine}";
                    var missingKonten = "";
                    foreach (var missingKonto in whereOutput)
                    {
                        // A separator goes before every entry except the first.
                        if (!string.IsNullOrEmpty(missingKonten))
                        {
                            missingKonten += ", ";
                        }

                        missingKonten += missingKonto.Quelle.ToString();
                    }

                    missingKontoMessage += missingKonten;

                    MessageBox.Show(missingKontoMessage, "DORRINEX", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    hasErrors = true;
                }
            }

            return hasErrors;
        }

        private void StartKontenErmittlung()
        {
            // Invoke needs a window handle. Until the handle exists the scan is skipped, and the
            // Load handler starts it again.
            if (!IsHandleCreated)
            {
                return;
            }

            // Cancel the previous pass before replacing the source, so an older scan stops adding
            // rows for a file that is no longer shown.
            currentKontenErmittlungCancellationTokenSource?.Cancel();
            // The same token is also passed to Task.Run, so a source cancelled before the task
            // starts keeps the task from running.
            currentKontenErmittlungCancellationTokenSource = new CancellationTokenSource();

            System.Threading.Tasks.Task.Run(() =>
            {
                // The token is read from the field when the task starts, and each row is added on
                // the UI thread through Invoke, so this background pass never touches the bound
                // list directly.
                var cancellationToken = currentKontenErmittlungCancellationTokenSource.Token;
                // Only the first column across all source files that is "WG_FIBUKONTO" and
                // assigned to a transfer field is scanned.
                var externalDataSourceAccountColumn = configuration.SourceFileList
                    .SelectMany(file =>
                            file.DataColumns.Where(col => col.DorrinexID.Equals("WG_FIBUKONTO") && ((DataColumn)col).AssignedDataField != null &&
                                                          ((DataColumn)col).AssignedDataField.IsTransferField),
                        (resultFile, resultCol) =>
                            new Tuple<SourceFile, IColumn>(resultFile, resultCol)).FirstOrDefault();

                // When no source file has such a column, nothing is added.
                if (externalDataSourceAccountColumn != null && !cancellationToken.IsCancellationRequested)
                {
                    var valueMappingList = new ValueMappingList();
                    // Reads the values of the chosen column from that source file; each entry's
                    // ExternalValue is then parsed as an account number.
                    valueMappingList.InitByExternalData(externalDataSourceAccountColumn.Item1, (DataColumn)externalDataSourceAccountColumn.Item2);

                    foreach (var valueMapping in valueMappingList)
                    {
                        if (cancellationToken.IsCancellationRequested)
                        {
                            break;
                        }

                        // Values that do not parse leave konto at 0 and are skipped, like a real
                        // 0, because 0 marks a missing account.
                        ulong.TryParse(valueMapping.ExternalValue, out var konto);
                        if (konto != 0)
                        {
                            // Invoke blocks this task until the UI thread has run the delegate.
                            // For example, the values "1200", "abc", "1200" add one row for 1200:
                            // "abc" parses to 0, and the second 1200 is found by the duplicate
                            // check.
                            Invoke((MethodInvoker)delegate
                            {
                                // The duplicate check runs on the UI thread, so it sees rows the
                                // user added or loaded in the meantime.
                                if (!mappingsDataSource.Any(ktoMapping => ktoMapping.Quelle == konto))
                                {
                                    // Target 0 marks the row as unmapped, so ShowMissingMappings
                                    // reports it.
                                    mappingsDataSource.Add(new KontoMapping(konto, 0));
                                }
                            });
                        }
                    }
                }
            }, currentKontenErmittlungCancellationTokenSource.Token);
        }

        /// <summary>
        /// By the time Load fires, the window handle exists, so this runs the scan that
        /// StartKontenErmittlung skipped during SetImportConfiguration.
        /// </summary>
        private void KontenMappingView_Load(object sender, EventArgs e)
        {
            StartKontenErmittlung();
        }

        /// <summary>
        /// Disposes the components container, if any, before the base control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls and their layout. Both grid columns use a digits-only editor of at
        /// most 15 characters, and the grid sorts by source ascending. The radio items carry the
        /// values 0 and 2 that WgNummerVergabeIndex translates.
        /// </summary>
        private void InitializeComponent()
        {
            this.gridControlKontenMapping = new DevExpress.XtraGrid.GridControl();
            this.gridViewKontenMapping = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridColumnQuelle = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemTextEditKonto = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.gridColumnZiel = new DevExpress.XtraGrid.Columns.GridColumn();
            this.buttonEditMappingCsv = new DevExpress.XtraEditors.ButtonEdit();
            this.lblMappingCsv = new DevExpress.XtraEditors.LabelControl();
            this.btnSaveMappingCsv = new DevExpress.XtraEditors.SimpleButton();
            this.dorrinexImageCollection16 = new Dorrinex.Resources.ImageCollections.ResourceImageCollection();
            this.radioGroupWgNummern = new DevExpress.XtraEditors.RadioGroup();
            this.labelControlWgNummern = new DevExpress.XtraEditors.LabelControl();
            this.chkEnableKontoMapping = new DevExpress.XtraEditors.CheckEdit();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlKontenMapping)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewKontenMapping)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditKonto)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonEditMappingCsv.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dorrinexImageCollection16)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioGroupWgNummern.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkEnableKontoMapping.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // gridControlKontenMapping
            // 
            this.gridControlKontenMapping.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gridControlKontenMapping.Location = new System.Drawing.Point(27, 51);
            this.gridControlKontenMapping.MainView = this.gridViewKontenMapping;
            this.gridControlKontenMapping.Name = "gridControlKontenMapping";
            this.gridControlKontenMapping.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemTextEditKonto});
            this.gridControlKontenMapping.Size = new System.Drawing.Size(651, 258);
            this.gridControlKontenMapping.TabIndex = 0;
            this.gridControlKontenMapping.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewKontenMapping});
            // 
            // gridViewKontenMapping
            // 
            this.gridViewKontenMapping.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gridColumnQuelle,
            this.gridColumnZiel});
            this.gridViewKontenMapping.GridControl = this.gridControlKontenMapping;
            this.gridViewKontenMapping.Name = "gridViewKontenMapping";
            this.gridViewKontenMapping.OptionsBehavior.AllowAddRows = DevExpress.Utils.DefaultBoolean.False;
            this.gridViewKontenMapping.OptionsView.NewItemRowPosition = DevExpress.XtraGrid.Views.Grid.NewItemRowPosition.Bottom;
            this.gridViewKontenMapping.OptionsView.ShowGroupPanel = false;
            this.gridViewKontenMapping.SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] {
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.gridColumnQuelle, DevExpress.Data.ColumnSortOrder.Ascending)});
            this.gridViewKontenMapping.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.gridViewKontenMapping_FocusedRowChanged);
            // 
            // gridColumnQuelle
            // 
            this.gridColumnQuelle.Caption = "Kontonummer von";
            this.gridColumnQuelle.ColumnEdit = this.repositoryItemTextEditKonto;
            this.gridColumnQuelle.FieldName = "Quelle";
            this.gridColumnQuelle.Name = "gridColumnQuelle";
            this.gridColumnQuelle.Visible = true;
            this.gridColumnQuelle.VisibleIndex = 0;
            // 
            // repositoryItemTextEditKonto
            // 
            this.repositoryItemTextEditKonto.AutoHeight = false;
            this.repositoryItemTextEditKonto.Mask.EditMask = "\\d+";
            this.repositoryItemTextEditKonto.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
            this.repositoryItemTextEditKonto.MaxLength = 15;
            this.repositoryItemTextEditKonto.Name = "repositoryItemTextEditKonto";
            // 
            // gridColumnZiel
            // 
            this.gridColumnZiel.Caption = "Kontonummer nach";
            this.gridColumnZiel.ColumnEdit = this.repositoryItemTextEditKonto;
            this.gridColumnZiel.FieldName = "Ziel";
            this.gridColumnZiel.Name = "gridColumnZiel";
            this.gridColumnZiel.Visible = true;
            this.gridColumnZiel.VisibleIndex = 1;
            // 
            // buttonEditMappingCsv
            // 
            this.buttonEditMappingCsv.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonEditMappingCsv.Location = new System.Drawing.Point(125, 25);
            this.buttonEditMappingCsv.Name = "buttonEditMappingCsv";
            this.buttonEditMappingCsv.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.buttonEditMappingCsv.Size = new System.Drawing.Size(521, 20);
            this.buttonEditMappingCsv.TabIndex = 1;
            this.buttonEditMappingCsv.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.buttonEditMappingCsv_ButtonClick);
            this.buttonEditMappingCsv.Leave += new System.EventHandler(this.buttonEditMappingCsv_Leave);
            // 
            // lblMappingCsv
            // 
            this.lblMappingCsv.Location = new System.Drawing.Point(27, 28);
            this.lblMappingCsv.Name = "lblMappingCsv";
            this.lblMappingCsv.Size = new System.Drawing.Size(92, 13);
            this.lblMappingCsv.TabIndex = 2;
            this.lblMappingCsv.Text = "Überleitungstabelle";
            // 
            // btnSaveMappingCsv
            // 
            this.btnSaveMappingCsv.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSaveMappingCsv.ImageIndex = 11;
            this.btnSaveMappingCsv.ImageList = this.dorrinexImageCollection16;
            this.btnSaveMappingCsv.Location = new System.Drawing.Point(653, 23);
            this.btnSaveMappingCsv.Name = "btnSaveMappingCsv";
            this.btnSaveMappingCsv.Size = new System.Drawing.Size(25, 23);
            this.btnSaveMappingCsv.TabIndex = 3;
            this.btnSaveMappingCsv.ToolTip = "Änderungen in Datei speichern";
            this.btnSaveMappingCsv.Click += new System.EventHandler(this.btnSaveMappingCsv_Click);
            // 
            // dorrinexImageCollection16
            // 
            this.dorrinexImageCollection16.ImageSize = new System.Drawing.Size(16, 16);
            this.dorrinexImageCollection16.ImageStream = null;
            this.dorrinexImageCollection16.IsDpiAware = DevExpress.Utils.DefaultBoolean.False;
            this.dorrinexImageCollection16.ListKey = "Images16";
            // 
            // radioGroupWgNummern
            // 
            this.radioGroupWgNummern.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.radioGroupWgNummern.Location = new System.Drawing.Point(125, 315);
            this.radioGroupWgNummern.Name = "radioGroupWgNummern";
            this.radioGroupWgNummern.Properties.Columns = 1;
            this.radioGroupWgNummern.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(0, "entsprechend ändern"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(2, "unverändert beibehalten")});
            this.radioGroupWgNummern.Size = new System.Drawing.Size(553, 45);
            this.radioGroupWgNummern.TabIndex = 4;
            // 
            // labelControlWgNummern
            // 
            this.labelControlWgNummern.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.labelControlWgNummern.Location = new System.Drawing.Point(27, 315);
            this.labelControlWgNummern.Name = "labelControlWgNummern";
            this.labelControlWgNummern.Size = new System.Drawing.Size(83, 13);
            this.labelControlWgNummern.TabIndex = 5;
            this.labelControlWgNummern.Text = "Anlagennummern";
            // 
            // chkEnableKontoMapping
            // 
            this.chkEnableKontoMapping.Location = new System.Drawing.Point(3, 3);
            this.chkEnableKontoMapping.Name = "chkEnableKontoMapping";
            this.chkEnableKontoMapping.Properties.Caption = "Konten konvertieren";
            this.chkEnableKontoMapping.Size = new System.Drawing.Size(128, 19);
            this.chkEnableKontoMapping.TabIndex = 6;
            // 
            // KontenMappingView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.chkEnableKontoMapping);
            this.Controls.Add(this.labelControlWgNummern);
            this.Controls.Add(this.radioGroupWgNummern);
            this.Controls.Add(this.btnSaveMappingCsv);
            this.Controls.Add(this.lblMappingCsv);
            this.Controls.Add(this.buttonEditMappingCsv);
            this.Controls.Add(this.gridControlKontenMapping);
            this.Name = "KontenMappingView";
            this.Size = new System.Drawing.Size(681, 363);
            this.Load += new System.EventHandler(this.KontenMappingView_Load);
            ((System.ComponentModel.ISupportInitialize)(this.gridControlKontenMapping)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewKontenMapping)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditKonto)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonEditMappingCsv.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dorrinexImageCollection16)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioGroupWgNummern.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkEnableKontoMapping.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// The grid and its view display mappingsDataSource; the grid's Enabled is bound to
        /// EnableKontoMappingTable.
        /// </summary>
        private DevExpress.XtraGrid.GridControl gridControlKontenMapping;
        private DevExpress.XtraGrid.Views.Grid.GridView gridViewKontenMapping;
        /// <summary>
        /// Its Text is bound to MappingCsvFileName; leaving it reloads the file, and its button
        /// opens the open dialog.
        /// </summary>
        private DevExpress.XtraEditors.ButtonEdit buttonEditMappingCsv;
        private DevExpress.XtraEditors.LabelControl lblMappingCsv;
        private DevExpress.XtraEditors.SimpleButton btnSaveMappingCsv;
        private ResourceImageCollection dorrinexImageCollection16;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnQuelle;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnZiel;
        /// <summary>
        /// Its selected index is bound to WgNummerVergabeIndex, which converts between index and
        /// item value.
        /// </summary>
        private DevExpress.XtraEditors.RadioGroup radioGroupWgNummern;
        private DevExpress.XtraEditors.LabelControl labelControlWgNummern;
        private DevExpress.XtraEditors.CheckEdit chkEnableKontoMapping;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEditKonto;
    }
}
