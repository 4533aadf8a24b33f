/*
 * Shows and edits the settings of the data field assigned to one source column, on tab pages. Init
 * fills every page from a BindDataFieldItem and hides the pages that do not apply to that field.
 * The event handlers then write the user's edits back into the item and its field. The
 * _initializing flag keeps the handlers from writing back while Init sets the controls. Switching
 * the usage raises OnVerwendungChanged for the host.
 */
namespace Common.App.Anl.ImportTool
{
    using System;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;

    using Common.App.Anl.ImportTool.Model;
    using Common.Business.Anl.ImportTool.Configuration;

    using DevExpress.XtraEditors;
    using DevExpress.XtraEditors.Controls;
    using DevExpress.XtraEditors.Repository;
    using DevExpress.XtraGrid;
    using DevExpress.XtraGrid.Columns;
    using DevExpress.XtraGrid.Views.Base;
    using DevExpress.XtraGrid.Views.Grid;
    using DevExpress.XtraTab;

    /// <summary>
    /// Einstellungen des Datenfelds der fokussierten Spalte (Bereich unter der Vorschau im MainForm):
    /// Allgemein (Verwendung als Übernahme- oder Identifikationsfeld), Datenfeldeinstellungen (Optionen des Felds),
    /// Wertzuordnungen (externer Wert → Wert des Datenfelds), Bedingungen und Verknüpfung.
    /// Seiten, die für das Feld keine Bedeutung haben, werden ausgeblendet.
    /// </summary>
    public class DataFieldSettings : XtraUserControl
    {
        public delegate void VerwendungChangedDelegate();

        /// <summary>
        /// Wird ausgelöst, wenn das Feld zwischen Übernahme- und Identifikationsfeld wechselt.
        /// </summary>
        public event VerwendungChangedDelegate OnVerwendungChanged;

        /// <summary>
        /// These are the EditValue values of the two radio items; 1 matches the FieldUse value of
        /// an identification field.
        /// </summary>
        private const int VERWENDUNG_UEBERNAHMEFELD = 0;
        private const int VERWENDUNG_IDENTIFIKATIONSFELD = 1;

        private Worker _worker;
        private BindSourceFile _sourceFile;
        private BindDataFieldItem _dataField;
        /// <summary>
        /// Null when the field has no fixed values; GetFocusedMapping treats that as having no
        /// focused row.
        /// </summary>
        private BindDataFieldMappingList _mappings;
        /// <summary>
        /// Gesetzt, solange Init die Steuerelemente füllt; die Ereignisse schreiben dann nicht zurück.
        /// </summary>
        private bool _initializing;

        private XtraTabControl tabControl;
        private XtraTabPage pageAllgemein;
        private XtraTabPage pageDatenfeldeinstellungen;
        private XtraTabPage pageWertzuordnungen;
        private XtraTabPage pageBedingungen;
        private XtraTabPage pageVerknuepfung;
        private LabelControl lblDataField;
        private LabelControl lblVerwendung;
        private RadioGroup radioVerwendung;
        private Panel panelDatenfeldeinstellungen;
        private GridControl gridMappings;
        private GridView gridViewMappings;
        private GridColumn colExternalValue;
        private GridColumn colMapping;
        private RepositoryItemComboBox repositoryItemMapping;
        private Panel panelMappingParameter;
        private ViewDataFieldCondition viewDataFieldCondition;
        private ViewTableConnection viewTableConnection;

        public DataFieldSettings()
        {
            InitializeComponent();
            Static.AddHelpId(pageAllgemein, Static.HID_ANLAGENBUCHHALTUNG_ALLGEMEIN);
            Static.AddHelpId(pageDatenfeldeinstellungen, Static.HID_ANLAGENBUCHHALTUNG_DATENFELDEINSTELLUNGEN);
            Static.AddHelpId(pageWertzuordnungen, Static.HID_ANLAGENBUCHHALTUNG_WERTZUORDNUNGEN);
            Static.AddHelpId(pageBedingungen, Static.HID_ANLAGENBUCHHALTUNG_BEDINGUNGEN);
            Static.AddHelpId(pageVerknuepfung, Static.HID_ANLAGENBUCHHALTUNG_VERKFCPFUNG);
        }

        /// <summary>
        /// Zeigt die Einstellungen des Datenfelds einer Spalte der Quelldatei.
        /// </summary>
        public void Init(Worker worker, BindSourceFile sourceFile, BindDataFieldItem dataField)
        {
            // Set first, because assigning radioVerwendung.EditValue below raises
            // EditValueChanged, which would otherwise write the old value back into the field.
            _initializing = true;
            _worker = worker;
            _sourceFile = sourceFile;
            _dataField = dataField;
            // field is dereferenced below without a null check, so Init needs an item that has an
            // assigned data field.
            DataField field = dataField.DataField;

            // Allgemein
            lblDataField.Text = string.Format("Datenfeld: {0} ({1})     Spalte: {2}", dataField.Caption, dataField.GroupName, dataField.ColumName);
            radioVerwendung.EditValue = dataField.FieldUse == 1 ? VERWENDUNG_IDENTIFIKATIONSFELD : VERWENDUNG_UEBERNAHMEFELD;
            // A disabled radio group still shows the current usage; only changes are blocked.
            radioVerwendung.Enabled = dataField.IsOptionAvailable(BindDataFieldItem.OPTION_ASSIGN_AS_ID_FIELD);

            // Datenfeldeinstellungen: die Optionen des Felds (z.B. AfA-Variante, Kategorie eines freien Felds)
            panelDatenfeldeinstellungen.Controls.Clear();
            // counted as CustomParameterControl shows them: some only in expert mode
            var options = field.CustomDataFieldOptions == null ? null : new BindCustomParameterList(field.CustomDataFieldOptions);
            // Counts only options that are visible in the ExpertMode of
            // Worker.GetWorkerInstance(), not of the worker passed in. The page is shown only when
            // at least one option is visible.
            bool hasOptions = options != null && options.Any(option => option.IsVisible(Worker.GetWorkerInstance().ExpertMode));
            if (hasOptions)
            {
                panelDatenfeldeinstellungen.Controls.Add(new CustomParameterControl(options));
            }
            pageDatenfeldeinstellungen.PageVisible = hasOptions;

            // Wertzuordnungen: nur für Felder mit festen Werten
            bool hasMappings = field.AvailableValueMappings != null;
            // Combo entries, parameter controls and _mappings are reset before the check, so
            // nothing from the previously shown field remains when the new one has no fixed
            // values.
            repositoryItemMapping.Items.Clear();
            panelMappingParameter.Controls.Clear();
            _mappings = null;
            if (hasMappings)
            {
                foreach (ValueMapping available in field.AvailableValueMappings)
                {
                    // The combo offers only captions; CellValueChanging maps the chosen text back
                    // to a ValueMapping by comparing captions.
                    repositoryItemMapping.Items.Add(available.Caption);
                }
                // For a column field this may first add empty mappings for source values that have
                // none yet.
                _mappings = dataField.GetDataFieldMappings(sourceFile);
            }
            gridMappings.DataSource = _mappings;
            // Refreshes explicitly so the grid shows the new list, or empties itself when
            // _mappings is null.
            gridMappings.RefreshDataSource();
            pageWertzuordnungen.PageVisible = hasMappings;

            // Bedingungen
            pageBedingungen.PageVisible = dataField.AllowConditions;
            if (dataField.AllowConditions)
            {
                // The conditions view is initialised only when its page is visible; a hidden page
                // keeps whatever it showed before.
                viewDataFieldCondition.Init(dataField, sourceFile, worker);
            }

            // Verknüpfung mit einer anderen Quelldatei
            bool isConnection = field.GroupType == DataField.AnlType.Connection;
            pageVerknuepfung.PageVisible = isConnection;
            if (isConnection)
            {
                viewTableConnection.Init(worker, dataField);
            }

            _initializing = false;
            // The flag must be cleared first, because RefreshMappingParameter returns without
            // doing anything while it is set.
            RefreshMappingParameter();
        }

        private void radioVerwendung_EditValueChanged(object sender, EventArgs e)
        {
            if (_initializing || _dataField == null)
                return;
            // Any value other than 1 counts as transfer field; the IdentificationField setter also
            // sets IsTransferField to the opposite.
            _dataField.IdentificationField = Convert.ToInt32(radioVerwendung.EditValue) == VERWENDUNG_IDENTIFIKATIONSFELD;
            OnVerwendungChanged?.Invoke();
        }

        private BindDataFieldMapping GetFocusedMapping()
        {
            int index = gridViewMappings.GetFocusedDataSourceRowIndex();
            // Gives null for any index outside _mappings, such as a negative one when no data row
            // is focused.
            return (_mappings != null && index >= 0 && index < _mappings.Count) ? _mappings[index] : null;
        }

        /// <summary>
        /// Die Auswahl eines Werts übernimmt die Standardzuordnung aus dem Datenfeldkatalog; ein frei
        /// eingegebener Wert wird unverändert als Wert des Datenfelds übernommen.
        /// </summary>
        private void gridViewMappings_CellValueChanging(object sender, CellValueChangedEventArgs e)
        {
            // Fires while the cell is still being edited, so the mapping changes as the user picks
            // a value, not only when the edit is committed.
            if (_initializing || e.Column != colMapping)
                return;
            BindDataFieldMapping mapping = GetFocusedMapping();
            string text = e.Value as string;
            if (mapping == null || text == null)
                return;
            // Example: choosing a caption from the combo finds the catalog mapping and copies it
            // in as the standard; free text like "X" matches nothing and becomes the value "X" as
            // typed.
            ValueMapping standard = _dataField.DataField.AvailableValueMappings?.Find(item => item.Caption == text);
            if (standard != null)
            {
                mapping.AssignStandardMapping(new BindDataFieldMapping(standard));
            }
            else
            {
                mapping.AssignValueMapping(text);
            }
            // The new value may have different parameters, so the side panel is rebuilt.
            RefreshMappingParameter();
        }

        private void gridViewMappings_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            RefreshMappingParameter();
        }

        /// <summary>
        /// Zeigt die Parameter der fokussierten Wertzuordnung, falls der zugeordnete Wert welche hat.
        /// </summary>
        private void RefreshMappingParameter()
        {
            if (_initializing)
                return;
            panelMappingParameter.Controls.Clear();
            BindDataFieldMapping mapping = GetFocusedMapping();
            // The panel stays empty when no row is focused or the mapping has no parameters.
            if (mapping?.CustomParameterList != null && mapping.CustomParameterList.Count > 0)
            {
                panelMappingParameter.Controls.Add(new CustomParameterControl(mapping.CustomParameterList));
            }
        }

        private void InitializeComponent()
        {
            this.tabControl = new XtraTabControl();
            this.pageAllgemein = new XtraTabPage("Allgemein");
            this.pageDatenfeldeinstellungen = new XtraTabPage("Datenfeldeinstellungen");
            this.pageWertzuordnungen = new XtraTabPage("Wertzuordnungen");
            this.pageBedingungen = new XtraTabPage("Bedingungen");
            this.pageVerknuepfung = new XtraTabPage("Verknüpfung");
            this.lblDataField = new LabelControl();
            this.lblVerwendung = new LabelControl();
            this.radioVerwendung = new RadioGroup();
            this.panelDatenfeldeinstellungen = new Panel();
            this.gridMappings = new GridControl();
            this.gridViewMappings = new GridView();
            this.colExternalValue = new GridColumn();
            this.colMapping = new GridColumn();
            this.repositoryItemMapping = new RepositoryItemComboBox();
            this.panelMappingParameter = new Panel();
            this.viewDataFieldCondition = new ViewDataFieldCondition();
            this.viewTableConnection = new ViewTableConnection();
            ((System.ComponentModel.ISupportInitialize)(this.tabControl)).BeginInit();
            this.SuspendLayout();
            //
            // tabControl
            //
            this.tabControl.Dock = DockStyle.Fill;
            this.tabControl.Name = "tabControl";
            this.tabControl.TabPages.AddRange(new XtraTabPage[] { this.pageAllgemein, this.pageDatenfeldeinstellungen, this.pageWertzuordnungen, this.pageBedingungen, this.pageVerknuepfung });
            //
            // pageAllgemein
            //
            this.lblDataField.Location = new Point(10, 12);
            this.lblDataField.Name = "lblDataField";
            this.lblVerwendung.Location = new Point(10, 42);
            this.lblVerwendung.Name = "lblVerwendung";
            this.lblVerwendung.Text = "Verwendung";
            this.radioVerwendung.Location = new Point(10, 60);
            this.radioVerwendung.Name = "radioVerwendung";
            this.radioVerwendung.Size = new Size(260, 50);
            this.radioVerwendung.Properties.Items.AddRange(new RadioGroupItem[] {
                new RadioGroupItem(VERWENDUNG_UEBERNAHMEFELD, "Übernahmefeld"),
                new RadioGroupItem(VERWENDUNG_IDENTIFIKATIONSFELD, "Identifikationsfeld (verbindet Dateien)")});
            this.radioVerwendung.EditValueChanged += new EventHandler(this.radioVerwendung_EditValueChanged);
            this.pageAllgemein.Controls.Add(this.lblDataField);
            this.pageAllgemein.Controls.Add(this.lblVerwendung);
            this.pageAllgemein.Controls.Add(this.radioVerwendung);
            //
            // pageDatenfeldeinstellungen
            //
            this.panelDatenfeldeinstellungen.Dock = DockStyle.Fill;
            this.pageDatenfeldeinstellungen.Controls.Add(this.panelDatenfeldeinstellungen);
            //
            // pageWertzuordnungen
            //
            this.colExternalValue.Caption = "Externer Wert";
            this.colExternalValue.FieldName = "ExternalValue";
            this.colExternalValue.Name = "colExternalValue";
            this.colExternalValue.Visible = true;
            this.colExternalValue.VisibleIndex = 0;
            this.colMapping.Caption = "Wert des Datenfelds";
            this.colMapping.FieldName = "Caption";
            this.colMapping.Name = "colMapping";
            this.colMapping.ColumnEdit = this.repositoryItemMapping;
            this.colMapping.Visible = true;
            this.colMapping.VisibleIndex = 1;
            this.gridMappings.Dock = DockStyle.Fill;
            this.gridMappings.MainView = this.gridViewMappings;
            this.gridMappings.Name = "gridMappings";
            this.gridMappings.RepositoryItems.Add(this.repositoryItemMapping);
            this.gridMappings.ViewCollection.Add(this.gridViewMappings);
            this.gridViewMappings.Columns.AddRange(new GridColumn[] { this.colExternalValue, this.colMapping });
            this.gridViewMappings.GridControl = this.gridMappings;
            this.gridViewMappings.Name = "gridViewMappings";
            this.gridViewMappings.OptionsView.ShowGroupPanel = false;
            this.gridViewMappings.OptionsView.NewItemRowPosition = NewItemRowPosition.Bottom;
            this.gridViewMappings.CellValueChanging += new CellValueChangedEventHandler(this.gridViewMappings_CellValueChanging);
            this.gridViewMappings.FocusedRowChanged += new FocusedRowChangedEventHandler(this.gridViewMappings_FocusedRowChanged);
            this.panelMappingParameter.Dock = DockStyle.Right;
            this.panelMappingParameter.Width = 320;
            this.pageWertzuordnungen.Controls.Add(this.gridMappings);
            this.pageWertzuordnungen.Controls.Add(this.panelMappingParameter);
            //
            // pageBedingungen
            //
            this.viewDataFieldCondition.Dock = DockStyle.Fill;
            this.pageBedingungen.Controls.Add(this.viewDataFieldCondition);
            //
            // pageVerknuepfung
            //
            this.viewTableConnection.Dock = DockStyle.Fill;
            this.pageVerknuepfung.Controls.Add(this.viewTableConnection);
            //
            // DataFieldSettings
            //
            this.Controls.Add(this.tabControl);
            this.Name = "DataFieldSettings";
            ((System.ComponentModel.ISupportInitialize)(this.tabControl)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
