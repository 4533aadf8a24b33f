/*
 * Lets the user pick a data source for an import configuration (CSV files, column-separated files,
 * MSSQL or ODBC) and enter its settings, either as a step-by-step wizard for a new configuration
 * or as a tabbed editor for an existing one. All editors are two-way bound to one
 * BindGeneralConfiguration built from the worker, and its SourceTypeChanged event calls
 * EnableDisable, which shows only the tab page for the chosen source and updates the buttons. Back
 * and Next walk the visible pages in tab order. Finishing validates the visible source page and
 * then saves the configuration, plus the AfA-Varianten data if that page was ever opened.
 */
using System;
using System.Windows.Forms;

using Common.Business.Anl.ImportTool.Configuration;
using Common.App.Anl.ImportTool.ImportConfiguration;
using Common.App.Anl.ImportTool.Model;
using Common.App.Anl.ImportTool.Properties;

namespace Common.App.Anl.ImportTool
{
    public partial class DlgNewImportConfig : Form
    {
        #region private

        /// <summary>
        /// Passed to the binding object and to the AfA-Varianten view when that view is created.
        /// </summary>
        private readonly Worker _worker;
        /// <summary>
        /// Source object for every data binding on the form; SaveDialog persists it through
        /// SaveConfiguration.
        /// </summary>
        private readonly BindGeneralConfiguration _configurationBinding;
        /// <summary>
        /// Stays null until the AfA-Varianten page is first selected, and SaveDialog saves it only
        /// when it is not null.
        /// </summary>
        private ViewAfAVarianten _variantenView;
        /// <summary>
        /// True selects wizard mode (hidden tab headers, Back/Next, "Fertigstellen"); false selects
        /// edit mode, where the source-selection page is hidden.
        /// </summary>
        private readonly bool _bNewConfig;

        #endregion

        #region Controls

        private DevExpress.XtraTab.XtraTabControl tabControlMain;

        private DevExpress.XtraTab.XtraTabPage tabPageDataSource;

        private DevExpress.XtraTab.XtraTabPage tabPageDataPathFileSystem;
        private DevExpress.XtraEditors.RadioGroup radioDataSource;
        private DevExpress.XtraEditors.LabelControl lblDirectory;
        private DevExpress.XtraEditors.ButtonEdit btnEditDirectory;

        private DevExpress.XtraTab.XtraTabPage tabPageMSSQLConnection;
        private DevExpress.XtraEditors.ComboBoxEdit comboDBServer;
        private DevExpress.XtraEditors.LabelControl lblServer;
        private DevExpress.XtraEditors.SimpleButton btnRefreshServerList;
        private Dorrinex.Resources.ImageCollections.ResourceImageCollection resourceImageCollectionDorrinex24;
        private DevExpress.XtraEditors.TextEdit txtUsername;
        private DevExpress.XtraEditors.LabelControl lblUserName;
        private DevExpress.XtraEditors.TextEdit txtPassword;
        private DevExpress.XtraEditors.LabelControl lblPassword;
        private DevExpress.XtraEditors.CheckEdit chkWindowsAuthentification;
        private DevExpress.XtraEditors.SimpleButton btnConnect;
        private DevExpress.XtraEditors.LabelControl lblDatabase;
        private DevExpress.XtraEditors.ComboBoxEdit comboDatabase;
        private DevExpress.XtraEditors.SimpleButton btnDone;

        private DevExpress.XtraTab.XtraTabPage tabPageAfAVarianten;
        private DevExpress.XtraEditors.SimpleButton btnNext;
        private DevExpress.XtraEditors.SimpleButton btnBack;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
        private DevExpress.XtraEditors.GroupControl groupControlDataSource;
        private DevExpress.XtraTab.XtraTabPage tabPageODBCConnection;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private DevExpress.XtraEditors.TextEdit txtODBCConnectionString;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.TextEdit txtODBCDSN;
        private DevExpress.XtraTab.XtraTabPage tabPageFSColSeperated;
        private DevExpress.XtraEditors.LabelControl labelControl3;
        private DevExpress.XtraEditors.ButtonEdit btnEditDirectory2;
        private DevExpress.XtraEditors.TextEdit txtSeparator;
        private DevExpress.XtraEditors.LabelControl labelControl4;

        #endregion Controls 


        #region Construction / Destruction

        public DlgNewImportConfig(Worker worker, Boolean bNewConfig)
        {
            Static.AddHelpId(this, "HID_ANLAGENBUCHHALTUNG_IMPORTKONFIGURATION_ERSTELLEN");  // Hilfe ID!

            _bNewConfig = bNewConfig;
            _worker = worker;
            _configurationBinding = new BindGeneralConfiguration(_worker);
            // A new configuration starts at source type 0, so the bound radio group selects its
            // first item once the bindings are added.
            if (bNewConfig)
            {
                _configurationBinding.SourceType = 0;
            }


            //
            // Erforderlich für die Windows Form-Designerunterstützung
            //
            InitializeComponent();

            // Subscribed only after InitializeComponent because the handler touches controls; the
            // SourceType assignment above therefore reaches no handler.
            _configurationBinding.SourceTypeChanged += _configurationBinding_SourceTypeChanged;

            // With OnPropertyChanged, each binding writes to the bound object as soon as the
            // control's value changes, not only when the control is validated.
            radioDataSource.DataBindings.Add("SelectedIndex", _configurationBinding, "SourceType", true, DataSourceUpdateMode.OnPropertyChanged);
            txtUsername.DataBindings.Add("Text", _configurationBinding.SQLConfiguration, "UserName", true, DataSourceUpdateMode.OnPropertyChanged);
            txtPassword.DataBindings.Add("Text", _configurationBinding.SQLConfiguration, "Password", true, DataSourceUpdateMode.OnPropertyChanged);
            comboDBServer.DataBindings.Add("EditValue", _configurationBinding.SQLConfiguration, "ServerName", true, DataSourceUpdateMode.OnPropertyChanged);
            comboDatabase.DataBindings.Add("EditValue", _configurationBinding.SQLConfiguration, "DataBase", true, DataSourceUpdateMode.OnPropertyChanged);
            chkWindowsAuthentification.DataBindings.Add("Checked", _configurationBinding.SQLConfiguration, "WindowsAuthentification", true, DataSourceUpdateMode.OnPropertyChanged);
            // Both directory editors are bound to the same SourceDirectory, so the CSV page and
            // the column page share one path.
            btnEditDirectory.DataBindings.Add("Text", _configurationBinding, "SourceDirectory", true, DataSourceUpdateMode.OnPropertyChanged);
            btnEditDirectory2.DataBindings.Add("Text", _configurationBinding, "SourceDirectory", true, DataSourceUpdateMode.OnPropertyChanged);
            txtODBCDSN.DataBindings.Add("Text", _configurationBinding.ODBCConfiguration, "ODBCDSN", true, DataSourceUpdateMode.OnPropertyChanged);
            txtODBCConnectionString.DataBindings.Add("Text", _configurationBinding.ODBCConfiguration, "ODBCConnectionString", true, DataSourceUpdateMode.OnPropertyChanged);
            // Unlike the other bindings, this one is added with formatting disabled.
            txtSeparator.DataBindings.Add("Text", _configurationBinding, "CsvSeparator", false, DataSourceUpdateMode.OnPropertyChanged);

            // Sets page visibility and button state for the initial source type before the form is
            // shown.
            EnableDisable();
        }

        private void _configurationBinding_SourceTypeChanged()
        {
            EnableDisable();
        }

        #endregion

        /// <summary>
        /// Aktiviert bzw. deaktiviert Controls
        /// </summary>
        private void EnableDisable()
        {
            // In wizard mode the tab headers are hidden, so the user can move between pages only
            // with Back and Next.
            if (_bNewConfig)
            {
                btnDone.Text = "Fertigstellen";
                tabControlMain.ShowTabHeader = DevExpress.Utils.DefaultBoolean.False;
                tabPageAfAVarianten.PageVisible = false;
            }
            else
            {
                // Edit mode hides the source-selection page, so the source type cannot be changed,
                // and the headers stay visible, so the AfA-Varianten page can be reached by
                // clicking its tab.
                btnDone.Text = "OK";
                btnBack.Visible = false;
                btnNext.Visible = false;
                tabPageDataSource.PageVisible = false;
            }

            //==> Einige Controls sind nur für die MS-SQL-Anbindung einzustellen, daher werden die
            // hier bei Windows-Datenbankauthentifizierung deaktiviert.
            if (chkWindowsAuthentification.Checked)
            {
                txtUsername.Enabled = false;
                txtPassword.Enabled = false;
            }
            else
            {
                txtUsername.Enabled = true;
                txtPassword.Enabled = true;
            }

            // The database combo stays disabled until btnConnect_Click has loaded at least one
            // database name into it.
            if (comboDatabase.Properties.Items.Count > 0)
            {
                comboDatabase.Enabled = true;
            }
            else
            {
                comboDatabase.Enabled = false;
            }

            //==> Datenquelle-Tabpages enablen/disablen, Datenbankauswahl etc.
            switch (_configurationBinding.eSourceType)
            {
                // Exactly one of the four source pages is left visible; an eSourceType outside
                // these cases leaves the pages as they were.
                case ImportConfigurationBase.SourceType.FILESYSTEM:
                    tabPageDataPathFileSystem.PageVisible = true;
                    tabPageMSSQLConnection.PageVisible = false;
                    tabPageODBCConnection.PageVisible = false;
                    tabPageFSColSeperated.PageVisible = false;

                    break;

                case ImportConfigurationBase.SourceType.MSSQL:
                    tabPageDataPathFileSystem.PageVisible = false;
                    tabPageMSSQLConnection.PageVisible = true;
                    tabPageODBCConnection.PageVisible = false;
                    tabPageFSColSeperated.PageVisible = false;

                    break;

                case ImportConfigurationBase.SourceType.ODBC:
                    tabPageDataPathFileSystem.PageVisible = false;
                    tabPageMSSQLConnection.PageVisible = false;
                    tabPageODBCConnection.PageVisible = true;
                    tabPageFSColSeperated.PageVisible = false;
                    break;
                case ImportConfigurationBase.SourceType.FILESYSTEMCOLSEPERATED:
                    tabPageDataPathFileSystem.PageVisible = false;
                    tabPageMSSQLConnection.PageVisible = false;
                    tabPageODBCConnection.PageVisible = false;
                    tabPageFSColSeperated.PageVisible = true;
                    break;
            }
            // Example: in wizard mode with tabPageDataSource (index 0) selected and MSSQL chosen,
            // no visible page comes before it, so Back is disabled; pages 1 is hidden and page 2
            // is visible, so Next is enabled.
            if (GetPrevVisibleTabPage() >= 0)
            {
                btnBack.Enabled = true;
            }
            else
            {
                btnBack.Enabled = false;
            }
            if (GetNextVisibleTabPage() >= 0)
            {
                btnNext.Enabled = true;
            }
            else
            {
                btnNext.Enabled = false;
            }
        }
        /// <summary>
        /// The configuration is saved first; the AfA-Varianten data is saved only if its view was
        /// created by selecting that page.
        /// </summary>
        private void SaveDialog()
        {
            _configurationBinding.SaveConfiguration();

                if (_variantenView != null)
            {
                _variantenView.SaveData();
            }
        }

        #region Eventhandler


        /// <summary>
        /// Bindet FolderBrowserDialog an den Click-Event des WindowsButtons im ButtonEdit-Control
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnEditDirectory_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            // Both directory editors share this handler and the SourceDirectory binding, so the
            // first editor's value serves as the start path either way, and the chosen path is
            // written into both.
            FolderBrowserDialog dlgFolderBrowse = new FolderBrowserDialog();
            if (btnEditDirectory.EditValue != null) dlgFolderBrowse.SelectedPath = btnEditDirectory.EditValue.ToString();
            if (dlgFolderBrowse.ShowDialog() == DialogResult.OK)
            {
                btnEditDirectory.EditValue = dlgFolderBrowse.SelectedPath;
                btnEditDirectory2.EditValue = dlgFolderBrowse.SelectedPath;
            }
        }

        /// <summary>
        /// Erneute Suche nach Datenbankservern im Netzwerk, ComboBox wird aufgefrischt
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnRefreshServerList_Click(object sender, EventArgs e)
        {
            // The list is cleared and refilled, not appended, and the wait cursor is shown while
            // GetAvailableServerList runs.
            Cursor.Current = Cursors.WaitCursor;
            comboDBServer.Properties.Items.Clear();
            comboDBServer.Properties.Items.AddRange(_configurationBinding.SQLConfiguration.GetAvailableServerList());
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Re-evaluates whether the user name and password fields are enabled, since they are
        /// disabled while Windows authentication is checked.
        /// </summary>
        private void chkWindowsAuthentification_CheckedChanged(object sender, EventArgs e)
        {
            EnableDisable();
        }

        /// <summary>
        /// Einloggen in den gewählten Server, verfügbare Datenbanken auf diesem Server laden
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnConnect_Click(object sender, EventArgs e)
        {
            // The returned database names are appended to the combo's existing items;
            // EnableDisable then enables the combo once it holds any items.
            Cursor.Current = Cursors.WaitCursor;
            comboDatabase.Properties.Items.AddRange(_configurationBinding.SQLConfiguration.GetDataBaseList());
            EnableDisable();
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Validates only the source page that is currently visible, whichever page is selected,
        /// and on failure shows a message and leaves the dialog open without saving.
        /// </summary>
        private void btnDatenbankServerOk_Click(object sender, EventArgs e)
        {
            if (tabPageDataPathFileSystem.PageVisible)
            {
                // Requires both a non-null editor value and a non-empty bound SourceDirectory.
                if (btnEditDirectory.EditValue == null || String.IsNullOrEmpty(_configurationBinding.SourceDirectory))
                {
                    MessageBox.Show(Resources.MSG_CSV_CONFIGURATION_TABPAGE_INCOMPLETE, Resources.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
            }
            else if (tabPageMSSQLConnection.PageVisible)
            {
                if (String.IsNullOrEmpty(_configurationBinding.SQLConfiguration.ServerName))
                {
                    MessageBox.Show(Resources.MSG_MSSQL_CONFIGURATION_TABPAGE_INCOMPLETE_SERVERNAME, Resources.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                else if (!_configurationBinding.SQLConfiguration.WindowsAuthentification && String.IsNullOrEmpty(_configurationBinding.SQLConfiguration.UserName)
                    && String.IsNullOrEmpty(_configurationBinding.SQLConfiguration.Password)
                    && String.IsNullOrEmpty(_configurationBinding.SQLConfiguration.DataBase))
                {
                    MessageBox.Show(Resources.MSG_MSSQL_CONFIGURATION_TABPAGE_INCOMPLETE_SERVERNAME, Resources.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
            }
            else if (tabPageODBCConnection.PageVisible)
            {
                // The ODBC page passes if either the DSN or the connection string is filled in.
                if (String.IsNullOrEmpty(_configurationBinding.ODBCConfiguration.ODBCDSN)
                    && String.IsNullOrEmpty(_configurationBinding.ODBCConfiguration.ODBCConnectionString))
                {
                    MessageBox.Show(Resources.MSG_ODBC_CONFIGURATION_TABPAGE_INCOMPLETE, Resources.MSG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
            }

            // The result is set to OK only after saving, so a caller that sees OK can rely on
            // SaveDialog having run.
            SaveDialog();
            DialogResult = DialogResult.OK;
            Close();
        }

        #endregion


        private void tabControlMain_SelectedPageChanged(object sender, DevExpress.XtraTab.TabPageChangedEventArgs e)
        {
            // The view is built once with the ZuordnungEditieren mode and the Init arguments
            // shown, and it is re-added to the page on each selection after the page's controls
            // are cleared.
            if (e.Page == tabPageAfAVarianten)
            {
                if (_variantenView == null)
                {
                    _variantenView = new Common.App.Anl.ImportTool.ImportConfiguration.ViewAfAVarianten();
                    _variantenView.VerwendungsModus = ImportConfiguration.ViewAfAVarianten.Modus.ZuordnungEditieren;
                    _variantenView.Init(_worker, 0, true, null);
                    _variantenView.Dock = DockStyle.Fill;
                }

                tabPageAfAVarianten.Controls.Clear();
                tabPageAfAVarianten.Controls.Add(_variantenView);
            }
        }
        /// <summary>
        /// Scans pages in tab order and returns the index of the first visible page after the
        /// selected one, or -1 if none exists. The flag is set after the visibility test, so the
        /// selected page itself is never returned.
        /// </summary>
        private int GetNextVisibleTabPage()
        {
            int index = -1;
            int tabIndex = -1;
            bool bSelected = false;
            // Example: selected page index 2 (MSSQL) with the AfA-Varianten page (3) hidden and
            // ODBC (4) hidden leaves no match, so -1 disables Next.
            foreach (DevExpress.XtraTab.XtraTabPage page in tabControlMain.TabPages)
            {
                tabIndex++;
                if (bSelected && page.PageVisible)
                {
                    index = tabIndex;
                    break;
                }

                if (page == tabControlMain.SelectedTabPage)
                {
                    bSelected = true;
                }
            }

            return index;
        }
        private void btnNext_Click(object sender, EventArgs e)
        {
            // EnableDisable is called after the move because the SelectedPageChanged handler only
            // deals with the AfA-Varianten page, not the Back/Next state.
            int nextVisibleTabPageIndex = GetNextVisibleTabPage();
            if (nextVisibleTabPageIndex >= 0)
            {
                tabControlMain.SelectedTabPageIndex = nextVisibleTabPageIndex;
                EnableDisable();
            }
        }
        /// <summary>
        /// Returns the index of the last visible page before the selected one, or -1 if the
        /// selected page is first among the visible pages. Example: with ODBC (4) selected and
        /// pages 1 to 3 hidden, it returns 0.
        /// </summary>
        private int GetPrevVisibleTabPage()
        {
            int index = -1;
            int tabIndex = -1;
            foreach (DevExpress.XtraTab.XtraTabPage page in tabControlMain.TabPages)
            {
                tabIndex++;
                if (page == tabControlMain.SelectedTabPage)
                {
                    break;
                }

                if (page.PageVisible)
                {
                    index = tabIndex;
                }
            }

            return index;
        }
        private void btnBack_Click(object sender, EventArgs e)
        {
            // As with Next, EnableDisable refreshes the Back and Next buttons for the new
            // position.
            int prevVisibleTabPageIndex = GetPrevVisibleTabPage();
            if (prevVisibleTabPageIndex >= 0)
            {
                tabControlMain.SelectedTabPageIndex = prevVisibleTabPageIndex;
                EnableDisable();
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Closes without calling SaveDialog; the bound objects may still hold edits, but
            // SaveConfiguration is not run.
            DialogResult = DialogResult.Cancel;
            Close();
        }

    }//ENDE der Klasse
}//ENDE des Namensraumes
