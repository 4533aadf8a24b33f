/*
 * Shows and edits mappings (AnlFibuZuordnung) of asset movements to accounts in one of two grids,
 * with a detail editor in the lower split panel. The constructor only builds the UI. HandleLink
 * creates the MainWorker, assigns rights, takes the lock and loads data. Later changes of level,
 * view or grouping lead to InitView, which refills the active grid, regroups it and resets the
 * detail editor. _comboBoxCurSel selects the grid that every helper works on. Pending edits in
 * _detailView are saved before focus, level, view or the control change, and _savingMode stops
 * row-leave saves while the code rebuilds a grid.
 */
using Dorrinex.Business.Anl.FibuAnbindung;
using Dorrinex.Diagnostics;
using Dorrinex.Framework.Base;
using Dorrinex.Framework.Windows.MFCUIBase;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraBars;
using Dorrinex.App.Anl.FibuAnbindung.Properties;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraGrid.Views.Printing;
using DevExpress.XtraReports.UI;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Dorrinex.Configuration;

namespace Dorrinex.App.Anl.FibuAnbindung
{
    /// <summary>
    /// Three grids share the upper split panel, and only the one for the current view index is
    /// shown. The lower panel holds at most one ZuordnungDetail, which UpdateDetailView creates and
    /// disposes.
    /// </summary>
    public class MainControl : XtraUserControl, ISupportControlNotification
    {
        /// <summary>
        /// Created in HandleLink and null before it, so UpdateBearbeitungsEbene, InitEbenen,
        /// EnableToolbarButtons and TearDown rely on HandleLink having run. It is disposed in
        /// _MainControl_Disposed.
        /// </summary>
        private MainWorker _worker;
        /// <summary>
        /// Hidden HiddenKey column of the active view, replaced by each InitView call. OnDelete and
        /// _detailView_OnZuordnungSaving pass its field name to GridRefreshHelper.
        /// </summary>
        private DevExpress.XtraGrid.Columns.GridColumn _colHiddenID;
        /// <summary>
        /// Editor for the focused or new mapping, or null when none is shown. The paths that leave
        /// the current mapping (row change, level or view change, New, closing) call its Save first
        /// and stay put when Save returns false.
        /// </summary>
        private ZuordnungDetail _detailView;
        /// <summary>
        /// Data source of the client-account grid. InitMandantenKonten clears and refills this same
        /// list instance, so the grid stays bound to it.
        /// </summary>
        private List<AnlFibuZuordnung> _mandantenKonten;
        private List<AnlFibuZuordnung> _kontenrahmenKonten;
        /// <summary>
        /// Map from Bewegung to its position in the movement list, used by CustomSort. It stays
        /// null until the first custom movement sort builds it.
        /// </summary>
        private Dictionary<AnlEnums.Bewegung, int> _bewegungsPositionHelper;
        /// <summary>
        /// 0 = Bewegungen, 1 = Mandantenkonten, 2 = Kontenrahmen; the combo offers only the first
        /// two.
        /// </summary>
        private int _comboBoxCurSel;
        /// <summary>
        /// Set in HandleLink when the chart-of-accounts number is positive. It lets
        /// EnableToolbarButtons start with New and editing possible, and it selects the
        /// Kontenrahmen level for the depreciation dialog.
        /// </summary>
        bool _kontenRahmenVersionVorhanden;
        /// <summary>
        /// Set in HandleLink when the mandantenspezifisch argument is positive. It makes the client
        /// right and the Mandantenspezifisch status the ones checked for editing, and it is passed
        /// to the worker and to each detail view.
        /// </summary>
        bool _mndSpezSteuerungAktiv;
        /// <summary>
        /// True while the grid is rebuilt programmatically; BeforeLeaveRow handlers then skip the
        /// save.
        /// </summary>
        bool _savingMode;

        private System.ComponentModel.IContainer components;
        private GridControl gridBewegungen;
        private GridView gridViewBewegungen;
        private BarManager barManager1;
        private Bar bar2;
        private BarDockControl barDockControlTop;
        private BarDockControl barDockControlBottom;
        private BarDockControl barDockControlLeft;
        private BarDockControl barDockControlRight;
        private BarButtonItem barButtonItemNew;
        private BarButtonItem barButtonItem3;
        private BarButtonItem barButtonItemDelete;
        private GridColumn colIsInUpdate;
        private GridColumn colIsLocked;
        private GridColumn colZuordnung;
        private GridColumn colBewegung;
        private GridColumn colBewegungsBezeichnung;
        private GridColumn colKonto;
        private GridColumn colGegenKonto;
        private GridColumn colBuchungsText;
        private GridColumn colZuordnungsStatus;
        private GridColumn colBewegungsTyp;
        private BarStaticItem barStaticItem1;
        /// <summary>
        /// View selector. Its EditValueChanging handler saves pending edits, and its
        /// EditValueChanged handler turns the chosen item's position into _comboBoxCurSel.
        /// </summary>
        private BarEditItem barComboAnsicht;
        private RepositoryItemComboBox cbAnsicht;
        private GridControl gridKontenrahmen;
        private GridView gridViewKontenrahmen;
        private GridControl gridMandantenKonten;
        private GridView gridViewMandantenKonten;
        private GridColumn colIsInUpdate1;
        private GridColumn colIsLocked1;
        private GridColumn colZuordnung1;
        private GridColumn colBewegung1;
        private GridColumn colBewegungsBezeichnung1;
        private GridColumn colKonto1;
        private GridColumn colGegenKonto1;
        private GridColumn colBuchungsText1;
        private GridColumn colZuordnungsStatus1;
        private GridColumn colBewegungsTyp1;
        private GridColumn colAnlagenKonto;
        private BarStaticItem barStaticItem2;
        /// <summary>
        /// Hidden from the toolbar (Visibility Never), yet InitBewegungen and InitMandantenKonten
        /// read its EditValue to pick the grouping.
        /// </summary>
        private BarEditItem barComboGroup;
        private RepositoryItemComboBox cbGroup;
        private BarSubItem barSubItem1;
        private BarButtonItem barButtonItem7;
        private BarButtonItem barButtonMenuItemDelete;
        private BarButtonItem barButtonItem1;
        private BarStaticItem lblEbene;
        /// <summary>
        /// Level selector filled by InitEbenen. Its text is passed to GetZuordnungen and compared
        /// with EBENE_STANDARD for the standard-admin checks.
        /// </summary>
        private BarEditItem comboEbene;
        private RepositoryItemComboBox repComboEbene;
        /// <summary>
        /// Vertical split: Panel1 holds the three grids and Panel2 holds the detail editor.
        /// </summary>
        private SplitContainerControl splitMain;
        private Dorrinex.Resources.ImageCollections.ResourceImageCollection resourceImageCollectionDorrinex24;
        private BarButtonItem barButtonKalkulatorisch;
        /// <summary>
        /// Mirrors _worker.EditMode. EnableToolbarButtons disables and unchecks it when editing is
        /// not allowed.
        /// </summary>
        private BarCheckItem barCheckEditMode;
        private RepositoryItemMemoEdit repositoryItemMemoEdit2;
        private RepositoryItemMemoEdit repositoryItemMemoEdit1;
        private BarCheckItem chkCollapseExpandAll;
        /// <summary>
        /// Disabled text field. UpdateBearbeitungsEbene sets its value to the editing level or to
        /// the no-editing notice.
        /// </summary>
        private BarEditItem textEditBearbeitungsEbene;
        private RepositoryItemTextEdit repositoryItemTextEditBearbeitungsEbene;

        /// <summary>
        /// Compared against the grouping combo's text, so these strings must match the items
        /// exactly.
        /// </summary>
        private const string CB_GROUP_BEWEGUNG = "Bewegungstyp, Bewegung";
        private const string CB_GROUP_STATUS = "Status";
        private const string CB_GROUP_KEINE = "Keine";

        /// <summary>
        /// Title sent through OnRaiseTextChanged in the constructor.
        /// </summary>
        private const string ViewTitle = "Programmverbindung Anlagenbuchhaltung";

        /// <summary>
        /// Navigation address of this control, used in both Navigation attributes, in the title
        /// notification and in CloseLink.
        /// </summary>
        private const string _rootUri = "dorrinex-net://Dorrinex/App/Anl/FibuAnbindung";
        /// <summary>
        /// Indexes into the 24-pixel image collection for the expand and collapse glyphs of
        /// chkCollapseExpandAll.
        /// </summary>
        private const int ImageIndexAllesAufklappen = 691;
        private const int ImageIndexAllesZuklappen = 692;



        /// <summary>
        /// Builds help, controls and event hooks but loads no data. _worker stays null until
        /// HandleLink is called, so the combo handlers that run before then find nothing to load.
        /// </summary>
        [Navigation(Uri = _rootUri, Text = "Anl", PreferredView = ViewNames.ControlView)]
        public MainControl()
        {
            // F1 help points at the topic HID_ANLAGENBUCHHALTUNG_BEARBEITUNG in the help file
            // named by HelpNamespaceXml.
            PDFHelpProvider helpProvider = new PDFHelpProvider
            {
                HelpNamespaceXml = "Anlagenbuchhaltung.xml"
            };
            helpProvider.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.Topic);
            helpProvider.SetHelpString(this, "HID_ANLAGENBUCHHALTUNG_BEARBEITUNG");

            // After these lines _detailView is null again, so the Save calls in the row and close
            // handlers do nothing until a row is focused.
            _detailView = new ZuordnungDetail(null, null, false, false, ActiveGrid);
            _detailView.Show();
            _detailView.Hide();
            _detailView = null;
            // Both lists exist from the start, so the null check in InitMandantenKonten passes
            // once data is requested.
            _mandantenKonten = new List<AnlFibuZuordnung>();
            _kontenrahmenKonten = new List<AnlFibuZuordnung>();

            // InitializeComponent runs after the detail view block; the grid fields are not yet
            // assigned before it.
            InitializeComponent();
            // The Disposed handler undoes the NumberChanged subscription made below and disposes
            // the worker.
            this.Disposed += _MainControl_Disposed;

            try
            {
                // A failing title notification is ignored so the control can still be built.
                ApplicationFactory.Application.OnRaiseTextChanged(this, new ChangeEventArgs<string>(_rootUri, "name://Dorrinex.Framework.Base/controltitle", ViewTitle));
            }
            catch (Exception)
            {
            }
            // A number change saves pending detail edits and then closes this view.
            ApplicationFactory.Application.NumberChanged += Application_NumberChanged;

            // The item order defines the view index, because barComboAnsicht_EditValueChanged uses
            // the item's position: Bewegungen is 0 and Mandantenkonten is 1.
            cbAnsicht.Items.Add("Bewegungen");
            cbAnsicht.Items.Add("Mandantenkonten");
            // Setting EditValue raises barComboAnsicht_EditValueChanged. Its InitView runs while
            // _worker is still null and so loads no data.
            barComboAnsicht.EditValue = cbAnsicht.Items[0] as string;
            _comboBoxCurSel = 0;
            // Caption and glyph describe what the next click does. Unchecked means the groups are
            // not all expanded, so the button offers to expand them.
            chkCollapseExpandAll.Caption = "Alles aufklappen";
            chkCollapseExpandAll.Glyph = resourceImageCollectionDorrinex24.Images[ImageIndexAllesAufklappen];

            // The button stays visible only when the local setting returns a value other than 0.
            if (IniAccess.GetLokalenWert("Early Access", "KalkulatorischeAfA", 0, "todebug.ini", false) == 0)
            {
                barButtonKalkulatorisch.Visibility = BarItemVisibility.Never;
            }

        }

        /// <summary>
        /// The result of Save is not checked; the link is closed whether or not the pending edit
        /// was stored.
        /// </summary>
        private void Application_NumberChanged(object sender, ChangeEventArgs<int> e)
        {
            if (_detailView != null)
            {
                _detailView.Save();
            }
            ApplicationFactory.Application.CloseLink(_rootUri);
        }

        /// <summary>
        /// Editing is reported only with the Bearbeiten right at the active level and while the
        /// worker holds the lock; otherwise the label says no editing is possible.
        /// </summary>
        private void UpdateBearbeitungsEbene()
        {
            bool updateAllowed = false;
            if (_mndSpezSteuerungAktiv)
            {
                if (_worker.BBSMandant == MainWorker.ProgrammVerbindungBBSRecht.Bearbeiten)
                {
                    updateAllowed = true;
                    textEditBearbeitungsEbene.EditValue = "Bearbeitung: mandantenspezifisch";
                }
            }
            else
            {
                // The individual level needs both the Bearbeiten right and an existing
                // chart-of-accounts control; either one alone leaves updateAllowed false.
                if (_worker.BBSKontenrahmen == MainWorker.ProgrammVerbindungBBSRecht.Bearbeiten && _worker.KontenrahmenSteuerungVorhanden)
                {
                    updateAllowed = true;
                    textEditBearbeitungsEbene.EditValue = "Bearbeitung: individuell";
                }
            }

            // Example: client control on, BBSMandant Bearbeiten and no lock first give
            // updateAllowed true, then false here, so the label ends as keine Bearbeitung möglich.
            if (_worker.IsLocked() == false)
            {
                updateAllowed = false;
            }


            if (updateAllowed == false)
            {
                textEditBearbeitungsEbene.EditValue = "keine Bearbeitung möglich";
            }
        }

        /// <summary>
        /// Entry point with all parameters as strings. Every numeric one goes through Int32.Parse,
        /// so a null or non-numeric value throws and the exception reaches the caller.
        /// </summary>
        [Navigation(Uri = _rootUri + "#AnlParams")]
        public void HandleLink(string kontenrahmen, string version,
            string mandant, string mandantenspezifisch,
            string bbsStandard, string bbsMandant, string bbsKR, string krVersionVorhanden)
        {
            try
            {
                // The -1 starting values are always replaced by Int32.Parse, or an exception
                // leaves the method before they are used.
                int kontenrahmenNr = -1;
                int wj = -1;
                int kkMandant = -1;

                // Example: kontenrahmen "0" leaves _kontenRahmenVersionVorhanden false, while "12"
                // sets it.
                kontenrahmenNr = Int32.Parse(kontenrahmen);
                // Both flags are only ever set to true, never reset.
                if (kontenrahmenNr > 0)
                {
                    _kontenRahmenVersionVorhanden = true;
                }
                wj = Int32.Parse(version);
                kkMandant = Int32.Parse(mandant);
                // Example: mandantenspezifisch "1" turns client control on; "0" or a negative
                // value leaves the flag as it was.
                if (Int32.Parse(mandantenspezifisch) > 0)
                {
                    _mndSpezSteuerungAktiv = true;
                }

                // The worker has to exist before the rights are assigned, and they must be set
                // before Lock and the Init calls that read them.
                _worker = new MainWorker(kkMandant, kontenrahmenNr, wj, _mndSpezSteuerungAktiv);
                // bbsStandard only distinguishes positive from not. Positive gives Anzeigen and
                // anything else gives keinRecht, so this level never gets Bearbeiten from here.
                if (Int32.Parse(bbsStandard) > 0)
                {
                    _worker.BBSStandard = MainWorker.ProgrammVerbindungBBSRecht.Anzeigen;
                }
                else
                {
                    _worker.BBSStandard = MainWorker.ProgrammVerbindungBBSRecht.keinRecht;
                }

                // A value outside the three enum values leaves BBSMandant at whatever the worker
                // holds by default.
                switch (Int32.Parse(bbsMandant))
                {
                    case (int)MainWorker.ProgrammVerbindungBBSRecht.keinRecht:
                        _worker.BBSMandant = MainWorker.ProgrammVerbindungBBSRecht.keinRecht;
                        break;
                    case (int)MainWorker.ProgrammVerbindungBBSRecht.Anzeigen:
                        _worker.BBSMandant = MainWorker.ProgrammVerbindungBBSRecht.Anzeigen;
                        break;
                    case (int)MainWorker.ProgrammVerbindungBBSRecht.Bearbeiten:
                        _worker.BBSMandant = MainWorker.ProgrammVerbindungBBSRecht.Bearbeiten;
                        break;
                }

                // Same mapping for the chart-of-accounts right; values outside the enum keep the
                // worker's default.
                switch (Int32.Parse(bbsKR))
                {
                    case (int)MainWorker.ProgrammVerbindungBBSRecht.keinRecht:
                        _worker.BBSKontenrahmen = MainWorker.ProgrammVerbindungBBSRecht.keinRecht;
                        break;
                    case (int)MainWorker.ProgrammVerbindungBBSRecht.Anzeigen:
                        _worker.BBSKontenrahmen = MainWorker.ProgrammVerbindungBBSRecht.Anzeigen;
                        break;
                    case (int)MainWorker.ProgrammVerbindungBBSRecht.Bearbeiten:
                        _worker.BBSKontenrahmen = MainWorker.ProgrammVerbindungBBSRecht.Bearbeiten;
                        break;
                }

                // Only the exact string "1" enables the chart-of-accounts control; a null argument
                // throws.
                if (krVersionVorhanden.Equals("1"))
                {
                    _worker.KontenrahmenSteuerungVorhanden = true;
                }
                else
                {
                    _worker.KontenrahmenSteuerungVorhanden = false;
                }

                // Locking comes before UpdateBearbeitungsEbene, which reports no editing while the
                // lock is not held.
                _worker.Lock();

                UpdateBearbeitungsEbene();
                // Setting the level combo's value fires comboEbene_EditValueChanged, which already
                // runs InitView and EnableToolbarButtons.
                InitEbenen();
                // Shows and loads the movement grid directly, whatever view index is set, and
                // applies the current grouping.
                InitBewegungen();
                // Recomputed once the grid holds data, because the result depends on the selected
                // row.
                EnableToolbarButtons();
            }
            catch (Exception ex0)
            {
                throw ex0;
            }
        }


        /// <summary>
        /// Sort columns that follow the group columns; any view other than 0 and 1 gets none.
        /// </summary>
        protected List<GridColumn> GetSortList()
        {
            // Example: view 1 sorts by movement text and then Zuordnung; view 0 sorts by
            // Zuordnung, account and contra account.
            List<GridColumn> sortList = new List<GridColumn>();

            if (_comboBoxCurSel == 0)
            {
                sortList.Add(colZuordnung);
                sortList.Add(colKonto);
                sortList.Add(colGegenKonto);
            }
            else
            {
                if (_comboBoxCurSel == 1)
                {
                    sortList.Add(colBewegungsBezeichnung1);
                    sortList.Add(colZuordnung1);
                }
            }
            return sortList;
        }

        /// <summary>
        /// Column lists are built per view; an unknown grouping text, and "Keine" in the Bewegungen
        /// view, yield an empty list and thus no grouping. In the client-account view "Keine" still
        /// groups by type and movement.
        /// </summary>
        protected List<GridColumn> GetGroupList(string grouping)
        {
            List<GridColumn> groupList = new List<GridColumn>();

            // The group panel is hidden whenever a grouping applies. When no grouping applies,
            // ShowGroupPanel keeps its previous setting.
            if (_comboBoxCurSel == 0)
            {
                switch (grouping)
                {
                    case CB_GROUP_BEWEGUNG:
                        groupList.Add(colBewegungsTyp);
                        groupList.Add(colBewegungsBezeichnung);
                        gridViewBewegungen.OptionsView.ShowGroupPanel = false;
                        break;
                    case CB_GROUP_STATUS:
                        groupList.Add(colZuordnungsStatus);
                        gridViewBewegungen.OptionsView.ShowGroupPanel = false;
                        break;
                }
            }
            else
            {
                if (_comboBoxCurSel == 1)
                {
                    switch (grouping)
                    {
                        case CB_GROUP_BEWEGUNG:
                            groupList.Add(colAnlagenKonto);
                            groupList.Add(colBewegungsTyp1);
                            gridViewMandantenKonten.OptionsView.ShowGroupPanel = false;
                            break;
                        case CB_GROUP_STATUS:
                            groupList.Add(colZuordnungsStatus1);
                            gridViewMandantenKonten.OptionsView.ShowGroupPanel = false;
                            break;
                        case CB_GROUP_KEINE:
                            {
                                groupList.Add(colBewegungsTyp1);
                                groupList.Add(colBewegung1);
                                gridViewMandantenKonten.OptionsView.ShowGroupPanel = false;
                            }
                            break;
                    }
                }
            }

            return groupList;
        }

        /// <summary>
        /// The first groupColumns.Count entries of sortInfo become group levels and the rest are
        /// plain sorts. Example: Bewegungen view grouped by "Bewegungstyp, Bewegung" gives 2 group
        /// columns plus 3 sort columns, 5 entries, group count 2, and colZuordnung gets width 100 +
        /// 2 * 20 = 140. A null list leaves grouping unchanged.
        /// </summary>
        protected void GroupBy(List<GridColumn> groupColumns)
        {
            if (groupColumns != null)
            {
                List<GridColumn> sortList = GetSortList();

                // Sized to hold group and sort columns together; both loops share the index i, so
                // group columns must be added first.
                GridColumnSortInfo[] sortInfo = new GridColumnSortInfo[groupColumns.Count + sortList.Count];
                int i = 0;
                foreach (GridColumn gCol in groupColumns)
                {
                    sortInfo[i] = new GridColumnSortInfo(gCol, DevExpress.Data.ColumnSortOrder.Ascending);
                    ++i;
                }
                colZuordnung.Width = 100 + (groupColumns.Count * 20);
                foreach (GridColumn gCol in sortList)
                {
                    sortInfo[i] = new GridColumnSortInfo(gCol, DevExpress.Data.ColumnSortOrder.Ascending);
                    ++i;
                }

                ActiveGridView.SortInfo.ClearAndAddRange(sortInfo, groupColumns.Count);
                // Regrouping rebuilds the group rows, so the first level is expanded again
                // afterwards.
                ExpandFirstLevelGroups();
            }
        }

        /// <summary>
        /// Group rows have negative handles starting at -1. The loop walks -1, -2, … and expands
        /// every row of level 0, ending after the first handle whose group value is null.
        /// </summary>
        protected void ExpandFirstLevelGroups()
        {
            // Everything is collapsed first so deeper levels start closed.
            ActiveGridView.CollapseAllGroups();

            // Example: with three top-level groups and no subgroups, handles -1, -2 and -3 are
            // expanded, and the null value at -4 ends the loop after its level check.
            int groupRowHandle = -1;
            object groupRowValue = null;
            do
            {
                groupRowValue = ActiveGridView.GetGroupRowValue(groupRowHandle);
                if (ActiveGridView.GetRowLevel(groupRowHandle) == 0)
                {
                    ActiveGridView.SetRowExpanded(groupRowHandle, true);
                }
                groupRowHandle--;
            }
            while (groupRowValue != null) ;
        }

        /// <summary>
        /// Maps the view index to its GridView; any other index, including -1, gives null.
        /// </summary>
        protected GridView ActiveGridView
        {
            get
            {
                if (_comboBoxCurSel == 0)
                {
                    return gridViewBewegungen;
                }
                else if (_comboBoxCurSel == 1)
                {
                    return gridViewMandantenKonten;
                }
                else if (_comboBoxCurSel == 2)
                {
                    return gridViewKontenrahmen;
                }
                return null;
            }
        }

        /// <summary>
        /// Index 0 gives gridBewegungen, indexes 1 and 2 give gridMandantenKonten, and any other
        /// index gives null.
        /// </summary>
        protected GridControl ActiveGrid
        {
            get
            {
                if (_comboBoxCurSel == 0)
                {
                    return gridBewegungen;
                }
                else if (_comboBoxCurSel == 1)
                {
                    return gridMandantenKonten;
                }
                else if (_comboBoxCurSel == 2)
                {
                    return gridMandantenKonten;
                }
                return null;
            }
        }


        /// <summary>
        /// Unsubscribing keeps later number changes from reaching this disposed control. The worker
        /// is disposed only if HandleLink created one.
        /// </summary>
        private void _MainControl_Disposed(object sender, EventArgs e)
        {
            ApplicationFactory.Application.NumberChanged -= Application_NumberChanged;
            if (_worker != null)
            {
                _worker.Dispose();
            }
        }

        /// <summary>
        /// Click handler of barButtonItemNew.
        /// </summary>
        private void barButtonItem2_ItemClick(object sender, ItemClickEventArgs e)
        {
            OnNew();
        }

        /// <summary>
        /// A forced detail view with no mapping is the empty editor for a new mapping. bSave true
        /// saves the current edit first and keeps it open if that save fails.
        /// </summary>
        private void OnNew()
        {
            UpdateDetailView(null, true, true);
        }

        /// <summary>
        /// Returns null unless exactly one row is selected and it is a data row, not a group row.
        /// </summary>
        protected AnlFibuZuordnung GetSelectedZuordnung()
        {
            AnlFibuZuordnung zuordnung = null;

            if (ActiveGridView != null)
            {
                int[] selRows = ActiveGridView.GetSelectedRows();

                if (selRows.Length == 1)
                {
                    int rowHandle = selRows[0];

                    if (ActiveGridView.IsDataRow(rowHandle))
                    {
                        zuordnung = ActiveGridView.GetRow(rowHandle) as AnlFibuZuordnung;
                    }
                }
            }
            return zuordnung;
        }

        /// <summary>
        /// Handle-based variant; a group row handle gives null.
        /// </summary>
        protected AnlFibuZuordnung GetSelectedZuordnung(int rowHandle)
        {
            AnlFibuZuordnung zuordnung = null;

            if (ActiveGridView != null && ActiveGridView.IsDataRow(rowHandle))
            {
                zuordnung = ActiveGridView.GetRow(rowHandle) as AnlFibuZuordnung;
            }
            return zuordnung;
        }


        /// <summary>
        /// Click handler of barButtonItemDelete.
        /// </summary>
        private void barButtonDelete_ItemClick(object sender, ItemClickEventArgs e)
        {
            OnDelete();
        }

        /// <summary>
        /// Deletes only when exactly one data row is selected and the user confirms. A return value
        /// of 0 from Delete is taken as success; any other value leaves the grid as it was.
        /// </summary>
        private void OnDelete()
        {
            AnlFibuZuordnung zuordnung = GetSelectedZuordnung();
            if (zuordnung != null)
            {
                if (System.Windows.Forms.MessageBox.Show("Wollen Sie die Zuordnung wirklich löschen?", "Zuordnung löschen", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                {
                    // Without a Manager the confirmed delete does nothing.
                    if (_worker.Manager != null)
                    {
                        // The view state is captured before deleting, since it has to be restored
                        // after the data source is rebuilt.
                        GridRefreshHelper gridHelper = new GridRefreshHelper(ActiveGridView, _colHiddenID.FieldName);
                        gridHelper.SaveViewInfo();
                        if (_worker.Manager.Delete(zuordnung) == 0)
                        {
                            // Moves the stored selection one row up so focus lands next to the
                            // removed row; row 0 stays at 0.
                            if (gridHelper.SelectedRowHandle > 0)
                            {
                                gridHelper.SelectedRowHandle--;
                            }

                            // Marked dirty before InitView so the reload fetches data again.
                            _worker.Manager.SetDirty();
                            // Suppresses the BeforeLeaveRow saves while the grid is rebuilt, and
                            // is reset before the view state is restored.
                            _savingMode = true;
                            InitView();
                            _savingMode = false;
                            gridHelper.LoadViewInfo();
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Only one of the three grids is visible at a time. comboEbene.EditValue must not be null
        /// here.
        /// </summary>
        protected void InitBewegungen()
        {
            // Without a worker only the grouping step at the end runs, and it does nothing while
            // barComboGroup has no value.
            if (_worker != null)
            {
                gridMandantenKonten.Hide();
                gridKontenrahmen.Hide();
                gridBewegungen.Show();
                gridBewegungen.Dock = DockStyle.Fill;

                // The level's display text is the key that GetZuordnungen receives.
                string selectedEbene = comboEbene.EditValue.ToString();
                gridBewegungen.DataSource = _worker.GetZuordnungen(selectedEbene);
                gridBewegungen.RefreshDataSource();
                if (colIsLocked != null)
                {
                    colIsLocked.OptionsColumn.ShowInCustomizationForm = false;
                }
                if (colIsInUpdate != null)
                {
                    colIsInUpdate.OptionsColumn.ShowInCustomizationForm = false;
                }

                // Expands using the grouping the view still has. GroupBy at the end expands again
                // after regrouping.
                ExpandFirstLevelGroups();

                // The grouping combo is reset only when the level changed. _sOldSelectedEbene is
                // shared with the client-account view, so switching views on the same level keeps
                // the chosen grouping.
                if(!selectedEbene.Equals(_sOldSelectedEbene))
                {
                    //wenn edition gewechselt wird
                    cbGroup.Items.Clear();
                    cbGroup.Items.Add(CB_GROUP_BEWEGUNG);
                    cbGroup.Items.Add(CB_GROUP_STATUS);
                    cbGroup.Items.Add(CB_GROUP_KEINE);

                    // The first item, Bewegungstyp, Bewegung, becomes the default grouping for a
                    // new level.
                    barComboGroup.EditValue = cbGroup.Items[0] as string;
                    _sOldSelectedEbene = selectedEbene;
                }
            }
            if (barComboGroup.EditValue != null)
            {
                GroupBy(GetGroupList(barComboGroup.EditValue.ToString()));
            }
        }

        /// <summary>
        /// Level for which the grouping combo was last filled. It starts empty, so the first load
        /// of either view fills the combo.
        /// </summary>
        string _sOldSelectedEbene = string.Empty;

        /// <summary>
        /// Builds the per-account view. A row with Zuordnung 0 applies to every client account; any
        /// other row applies only to the account whose number equals its Zuordnung. Example: with
        /// accounts 100 and 200, a Zuordnung-0 row for Bewegung A and a row for A with Zuordnung
        /// 200, account 100 lists the Zuordnung-0 row and account 200 lists only its own row.
        /// </summary>
        protected void InitMandantenKonten()
        {
            // Needs _worker and a level in comboEbene; both are read without checks.
            if (_mandantenKonten != null)
            {
                _mandantenKonten.Clear();

                string selectedEbene = comboEbene.EditValue.ToString();

                IAnlFibuZuordnungsManager m = _worker.Manager;

                ICollection<AnlFibuZuordnung> zuordnungen = _worker.GetZuordnungen(selectedEbene);

                // #12211
                Dictionary<AnlEnums.Bewegung, Dictionary<double, AnlFibuZuordnung>> zuordnungenPerErstesKonto = new Dictionary<AnlEnums.Bewegung, Dictionary<double, AnlFibuZuordnung>>();
                foreach(AnlFibuZuordnung item in zuordnungen)
                {
                    if (item.Zuordnung != 0)
                    {
                        // noch nicht enthalten der zugehörige Dictionary:
                        Dictionary<double, AnlFibuZuordnung> zuordnungenPerKonto = null;
                        if (zuordnungenPerErstesKonto.TryGetValue(item.Bewegung, out zuordnungenPerKonto) == false)
                        {
                            zuordnungenPerKonto = new Dictionary<double, AnlFibuZuordnung>();
                            zuordnungenPerErstesKonto.Add(item.Bewegung, zuordnungenPerKonto);
                        }

                        // muss der Inhalt hinzugefügt werden?
                        AnlFibuZuordnung zugehoerigeZuordnungExistiert = null;
                        if(zuordnungenPerKonto.TryGetValue(item.Zuordnung, out zugehoerigeZuordnungExistiert) == false)
                        {
                            zuordnungenPerKonto.Add(item.Zuordnung, item);
                        }
                    }
                }


                // Every client account is checked against every row, so 3 accounts and 10 rows
                // mean 30 checks, and a Zuordnung-0 row can appear once per account.
                foreach (KontoItem konto in m.MandantenKonten)
                {
                    foreach (AnlFibuZuordnung zuordnung in zuordnungen)
                    {
                        bool add = false;
                        // A Zuordnung-0 row is added unless the index holds a specific row for the
                        // same Bewegung and this account's number.
                        if (zuordnung.Zuordnung == 0)
                        {
                            add = true;

                            // #12211
                            Dictionary<double, AnlFibuZuordnung> zugehoerigeZuordnungenProKonto = null;
                            if (zuordnungenPerErstesKonto.TryGetValue(zuordnung.Bewegung, out zugehoerigeZuordnungenProKonto))
                            {
                                AnlFibuZuordnung zugehoerigeZuordnung = null;
                                if(zugehoerigeZuordnungenProKonto.TryGetValue(konto.Nummer, out zugehoerigeZuordnung))
                                {
                                    add = false;
                                }
                            }
                        }
                        else if (konto.Nummer == zuordnung.Zuordnung)
                        {
                            // A nonzero Zuordnung matches only the account with that exact number;
                            // rows that match no account are left out.
                            add = true;
                        }

                        if (add == true)
                        {
                            // The account label is written on the result of Clone, not on the item
                            // from zuordnungen.
                            AnlFibuZuordnung testZuordnung = zuordnung.Clone() as AnlFibuZuordnung;
                            testZuordnung.AnlagenKonto = $"Konto {konto.Nummer} [{konto.Bezeichnung}]";
                            _mandantenKonten.Add(testZuordnung);
                        }
                    }
                }
                gridBewegungen.Hide();
                gridKontenrahmen.Hide();
                gridMandantenKonten.Show();
                gridMandantenKonten.Dock = DockStyle.Fill;

                // Rebinding the same list and calling RefreshDataSource makes the grid show the
                // refilled contents.
                gridMandantenKonten.DataSource = _mandantenKonten;
                gridMandantenKonten.RefreshDataSource();
                if (colIsLocked1 != null)
                {
                    colIsLocked1.OptionsColumn.ShowInCustomizationForm = false;
                }
                if (colIsInUpdate1 != null)
                {
                    colIsInUpdate1.OptionsColumn.ShowInCustomizationForm = false;
                }

                ExpandFirstLevelGroups();

                if (!(selectedEbene.Equals(_sOldSelectedEbene)))
                {
                    cbGroup.Items.Clear();
                    cbGroup.Items.Add(CB_GROUP_BEWEGUNG);
                    cbGroup.Items.Add(CB_GROUP_STATUS);
                    cbGroup.Items.Add(CB_GROUP_KEINE);
                    barComboGroup.EditValue = cbGroup.Items[0] as string;
                    _sOldSelectedEbene = selectedEbene;
                }
                // Grouping uses this view's columns, because GetGroupList branches on
                // _comboBoxCurSel being 1.
                GroupBy(GetGroupList(barComboGroup.EditValue.ToString()));
            }
        }

        /// <summary>
        /// Rebuilds the active view; index 2 loads no data. The hidden HiddenKey column is what
        /// GridRefreshHelper uses to find the selection again.
        /// </summary>
        private void InitView()
        {
            // Index 2, and any index outside 0 to 2, loads nothing and leaves the grids as they
            // were.
            switch (_comboBoxCurSel)
            {
                case 0:
                    InitBewegungen();
                    break;
                case 1:
                    InitMandantenKonten();
                    break;
                case 2:
                    break;
            }

            // Created after the data load so that it is added to the view that is now active;
            // later GridRefreshHelper calls read its field name.
            _colHiddenID = new DevExpress.XtraGrid.Columns.GridColumn();
            _colHiddenID.FieldName = "HiddenKey";
            _colHiddenID.Visible = false;
            ActiveGridView.Columns.Add(_colHiddenID);
            // Saves pending detail edits and closes the detail panel.
            UpdateDetailView(null, false, true);
        }


        /// <summary>
        /// Fills the level combo from the rights. The &gt;= comparisons assume the enum rises from
        /// keinRecht through Anzeigen to Bearbeiten.
        /// </summary>
        private void InitEbenen()
        {
            // comboBold ends true only when all three rights are at least Anzeigen. Example:
            // Standard Anzeigen, Kontenrahmen Anzeigen without control and Mandant Bearbeiten add
            // Standard and Mandant and keep comboBold true, so Kombiniert is put first and
            // selected.
            bool comboBold = true;
            object comboEditValue = null;

            if (_worker.BBSStandard >= MainWorker.ProgrammVerbindungBBSRecht.Anzeigen)
            {
                repComboEbene.Items.Add(Properties.Resources.EBENE_STANDARD);
                comboEditValue = Properties.Resources.EBENE_STANDARD;
            }
            else
            {
                comboBold = false;
            }

            // Chart-of-accounts mappings are listed only with view rights and an existing
            // chart-of-accounts control; missing control alone does not rule out the combined
            // entry.
            if (_worker.BBSKontenrahmen >= MainWorker.ProgrammVerbindungBBSRecht.Anzeigen && _worker.KontenrahmenSteuerungVorhanden == true)
            {
                repComboEbene.Items.Add(Properties.Resources.EBENE_INDIVIDUELL);
                if (comboEditValue == null)
                {
                    comboEditValue = Properties.Resources.EBENE_INDIVIDUELL;
                }
            }
            else
            {
                // The only remaining reason to clear comboBold here is a missing right; a missing
                // control with the right present keeps it.
                if (_worker.BBSKontenrahmen < MainWorker.ProgrammVerbindungBBSRecht.Anzeigen)
                {
                    comboBold = false;
                }
            }

            if (_worker.BBSMandant >= MainWorker.ProgrammVerbindungBBSRecht.Anzeigen)
            {
                repComboEbene.Items.Add(Properties.Resources.EBENE_MANDANT);
                if (comboEditValue == null)
                {
                    comboEditValue = Properties.Resources.EBENE_MANDANT;
                }
            }
            else
            {
                comboBold = false;
            }

            // The combined entry is inserted at the top and selected only if none of the three
            // levels lacks view rights. Otherwise the first level added is selected, or null if
            // none was.
            if (comboBold == true)
            {
                repComboEbene.Items.Insert(0, Properties.Resources.EBENE_KOMBINIERT);
                comboEditValue = Properties.Resources.EBENE_KOMBINIERT;
            }

            comboEbene.EditValue = comboEditValue;
        }


        /// <summary>
        /// The new value is read from the bar manager's active in-place editor, not from
        /// barComboGroup.EditValue; an editor must be active.
        /// </summary>
        private void cbGroup_SelectedIndexChanged(object sender, EventArgs e)
        {
            string changing = ((BaseEdit)barManager1.ActiveEditor).EditValue.ToString();
            GroupBy(GetGroupList(changing));
        }

        /// <summary>
        /// Handler of the item captioned Neu; it does the same as the New button.
        /// </summary>
        private void barButtonItem7_ItemClick(object sender, ItemClickEventArgs e)
        {
            OnNew();
        }

        /// <summary>
        /// Handler of the item captioned Löschen; it does the same as the Delete button.
        /// </summary>
        private void barButtonItem9_ItemClick(object sender, ItemClickEventArgs e)
        {
            OnDelete();
        }

        /// <summary>
        /// Recomputes the toolbar state from the selected row, rights, level, edit mode and lock.
        /// Later steps override earlier ones, so their order matters.
        /// </summary>
        private void EnableToolbarButtons()
        {
            // Example: client control on, BBSMandant Bearbeiten, Mandant level, a
            // Mandantenspezifisch row, edit mode on and the lock held leave delete, New and Save
            // all true. With edit mode off, delete becomes false and New and Save follow it.
            AnlFibuZuordnung zuordnung = GetSelectedZuordnung();
            bool deleteEnabled = false;
            // New and editing can start only with a chart-of-accounts version or with client
            // control; otherwise all three flags begin false.
            bool newEnabled = (_kontenRahmenVersionVorhanden == true || _mndSpezSteuerungAktiv == true);
            bool bewegungsEnabled = (_kontenRahmenVersionVorhanden == true || _mndSpezSteuerungAktiv == true);
            bool saveEnabled = bewegungsEnabled;

            if (zuordnung != null)
            {
                // A row counts as editable only when its status matches the active level:
                // client-specific with client control on, chart-of-accounts status otherwise.
                if ((_mndSpezSteuerungAktiv == true && zuordnung.ZuordnungsStatus == AnlEnums.ZuordnungsStatus.Mandantenspezifisch) ||
                    (_mndSpezSteuerungAktiv == false && zuordnung.ZuordnungsStatus == AnlEnums.ZuordnungsStatus.Kontenrahmen))
                {
                    deleteEnabled = true;
                }
                else
                {
                    saveEnabled = false;
                }

                // Standard rows are deletable only by a standard admin, whatever the level match
                // above decided.
                if (zuordnung.ZuordnungsStatus == AnlEnums.ZuordnungsStatus.Standard)
                {
                    if (_worker.IsStandardAdmin() == true)
                    {
                        deleteEnabled = true;
                    }
                    else
                    {
                        deleteEnabled = false;
                        saveEnabled = false;
                    }
                }
            }

            // Without the Bearbeiten right at the active level all editing actions are turned off.
            if(bewegungsEnabled == true)
            {
                if(_mndSpezSteuerungAktiv == true)
                {
                    if(_worker.BBSMandant != MainWorker.ProgrammVerbindungBBSRecht.Bearbeiten)
                    {
                        bewegungsEnabled = false;
                        newEnabled = false;
                        deleteEnabled = false;
                        saveEnabled = false;
                    }
                }
                else
                {
                    if(_worker.BBSKontenrahmen != MainWorker.ProgrammVerbindungBBSRecht.Bearbeiten)
                    {
                        bewegungsEnabled = false;
                        newEnabled = false;
                        deleteEnabled = false;
                        saveEnabled = false;
                    }
                }
            }


            
            bool standard = false;
            // On the Standard level only the standard-admin flag decides, overriding the right
            // checks above in both directions.
            if (comboEbene.EditValue.ToString().Equals(Properties.Resources.EBENE_STANDARD) == true)
            {
                if(_worker.IsStandardAdmin() == true)
                {
                    bewegungsEnabled = true;
                    newEnabled = true;
                    saveEnabled = true;
                    standard = true;
                }
                else
                {
                    bewegungsEnabled = false;
                    newEnabled = false;
                    saveEnabled = false;
                }
            }

            // The edit-mode toggle is offered exactly when movement editing survived the checks
            // above.
            barCheckEditMode.Enabled = bewegungsEnabled;
            // Turning edit mode off here also clears the worker's flag, so detail views cannot
            // stay in edit mode.
            if (bewegungsEnabled == false)
            {
                barCheckEditMode.Checked = false;
                _worker.EditMode = false;
            }

            // From here on the delete flag is the worker's edit mode, replacing every value
            // computed above.
            deleteEnabled = _worker.EditMode;

            // Without the lock, editing is blocked on every level except Standard for a standard
            // admin.
            if(standard == false && _worker.IsLocked() == false)
            {
                deleteEnabled = false;
                barCheckEditMode.Enabled = false;
            }

            // New and Save are never available when delete is not.
            if (deleteEnabled == false)
            {
                    newEnabled = false;
                    saveEnabled = false;
            }
            barButtonItemDelete.Enabled = deleteEnabled;
            barButtonItemDelete.Enabled = saveEnabled;
            barButtonItemNew.Enabled = newEnabled;
        }

        /// <summary>
        /// Sets the view-wide row appearance color each time a row is printed; that color applies
        /// to all rows.
        /// </summary>
        private void gridViewBewegungen_BeforePrintRow(object sender, CancelPrintRowEventArgs e)
        {
            if (ActiveGridView != null)
            {
                AnlFibuZuordnung zuordnung = ActiveGridView.GetRow(e.RowHandle) as AnlFibuZuordnung;
                ActiveGridView.Appearance.Row.BackColor = System.Drawing.Color.AliceBlue;
            }
        }

        private void gridViewBewegungen_RowStyle(object sender, RowStyleEventArgs e)
        {
            if (ActiveGridView != null)
            {
                if (ActiveGridView.IsDataRow(e.RowHandle))
                {
                    AnlFibuZuordnung zuordnung = ActiveGridView.GetRow(e.RowHandle) as AnlFibuZuordnung;
                    if(zuordnung != null)
                    {
                    }
                }
            }
        }

        /// <summary>
        /// With bSave, a failed Save leaves the current detail view in place and returns. Otherwise
        /// every control in the lower panel is disposed and a new detail view is created only for a
        /// row or when forced.
        /// </summary>
        private void UpdateDetailView(AnlFibuZuordnung zuordnung, bool bForce, bool bSave)
        {
            if (bSave && _detailView != null && !_detailView.Save())
            {
                return;
            }

            // Panel2 is emptied completely before a new editor is added, so it holds at most one
            // detail view.
            foreach (var item in splitMain.Panel2.Controls)
            {
                (item as Control).Dispose();
            }
            splitMain.Panel2.Controls.Clear();
            
            if(_detailView != null)
            {
                _detailView.Dispose();
            }
            _detailView = null;

            if (zuordnung != null || bForce == true)
            {
                bool isStandardAdmin = false;

                // Standard-admin rights count only while the Standard level is shown.
                if(comboEbene.EditValue.ToString().Equals(Properties.Resources.EBENE_STANDARD) == true && _worker.IsStandardAdmin() == true)
                {
                    isStandardAdmin = true;
                }

                // The detail view gets the active GridControl and the standard-admin flag computed
                // above, which is false on every level other than Standard.
                _detailView = new ZuordnungDetail(_worker, zuordnung, _mndSpezSteuerungAktiv, isStandardAdmin, ActiveGrid);
                // The saving event drives the grid reload in _detailView_OnZuordnungSaving; the
                // abort handler does nothing.
                _detailView.OnZuordnungSaving += _detailView_OnZuordnungSaving;
                _detailView.OnZuordnungAborted += _detailView_OnZuordnungAborted;

                splitMain.Panel2.Controls.Add(_detailView);
                // Moves the splitter so the lower panel is exactly as high as the detail view.
                splitMain.SplitterPosition = base.Size.Height - _detailView.Height;
                // A null mapping means a new one, so the first input gets focus.
                if (zuordnung == null)
                {
                    _detailView.FocusFirstControl();
                }
            }
        }

        private void _detailView_OnZuordnungAborted()
        {
        }

        /// <summary>
        /// Called after the detail view saved a mapping. The key fields are read before InitView,
        /// because the grid is rebuilt from new data and the saved row has to be found again
        /// afterwards.
        /// </summary>
        private void _detailView_OnZuordnungSaving(AnlFibuZuordnung zuordnung)
        {
            // Stays set for the whole reload, so the BeforeLeaveRow handlers do not call Save
            // while the grid changes under them.
            _savingMode = true;

            double newZuordnung = zuordnung.Zuordnung;
            AnlEnums.Bewegung newBewegung = zuordnung.Bewegung;
            AnlEnums.ZuordnungsStatus newStatus = zuordnung.ZuordnungsStatus;
            AnlEnums.BewegungsTyp newBewegungsTyp = zuordnung.BewegungsTyp;

            // _colHiddenID must already exist here; it is created by every InitView call.
            GridRefreshHelper gridHelper = new GridRefreshHelper(ActiveGridView, _colHiddenID.FieldName);
            gridHelper.SaveViewInfo();
            // Marked dirty so that InitView reads the stored data, including the mapping just
            // saved.
            _worker.Manager.SetDirty();
            InitView();
            gridHelper.LoadViewInfo();
            _savingMode = false;

            // Rebuilds the detail view for whatever is selected after the restore, saving first.
            UpdateDetailView(GetSelectedZuordnung(), false, true);
            // The cast requires the active grid's DataSource to be a List<AnlFibuZuordnung>. The
            // first row matching Zuordnung, Bewegung, status and type is focused; with no match
            // the focus stays where LoadViewInfo put it.
            int listindex = ((List<AnlFibuZuordnung>)ActiveGrid.DataSource).FindIndex(zuordnungIter => zuordnungIter.Zuordnung == newZuordnung && zuordnungIter.Bewegung == newBewegung && zuordnungIter.ZuordnungsStatus == newStatus && zuordnungIter.BewegungsTyp == newBewegungsTyp);
            if (listindex >= 0)
            {
                // List index and row handle differ once the view is sorted or grouped, so the
                // handle is looked up.
                int rowhandle = ActiveGridView.GetRowHandle(listindex);
                ActiveGridView.FocusedRowHandle = rowhandle;
            }
        }

        /// <summary>
        /// Toolbar state is updated first, then the detail view is rebuilt for the new row without
        /// saving. When the user moved the focus, BeforeLeaveRow has already saved or refused the
        /// move.
        /// </summary>
        private void gridViewMandantenKonten_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            EnableToolbarButtons();
            UpdateDetailView(GetSelectedZuordnung(), false, false);
        }

        /// <summary>
        /// Same steps for the movement grid.
        /// </summary>
        private void gridViewBewegungen_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            EnableToolbarButtons();
            UpdateDetailView(GetSelectedZuordnung(), false, false);
        }

        /// <summary>
        /// The toolbar is recomputed after the reload because it reads the new level and the new
        /// selection.
        /// </summary>
        private void comboEbene_EditValueChanged(object sender, EventArgs e)
        {
            InitView();
            EnableToolbarButtons();
        }

        /// <summary>
        /// Leaving the row is refused when the pending detail edit cannot be saved. During
        /// programmatic rebuilds (_savingMode) no save is attempted.
        /// </summary>
        private void gridViewMandantenKonten_BeforeLeaveRow(object sender, RowAllowEventArgs e)
        {
            if (_savingMode == false)
            {
                if (_detailView != null)
                {
                    e.Allow = _detailView.Save();
                }
            }
        }

        private void gridViewBewegungen_BeforeLeaveRow(object sender, RowAllowEventArgs e)
        {
            if (_savingMode == false)
            {
                if (_detailView != null)
                {
                    e.Allow = _detailView.Save();
                }
            }
        }

        /// <summary>
        /// The report is built from the active grid and the worker's client number and shown as a
        /// modal preview.
        /// </summary>
        private void barButtonItem1_ItemClick(object sender, ItemClickEventArgs e)
        {
            Report rep = new Report(ActiveGrid, _worker.MandantNr);
            rep.ShowPreviewDialog();
        }

        /// <summary>
        /// The level passed to the dialog is client-specific when client control is on, else chart
        /// of accounts when a version exists, else Standard; a standard admin on the Standard level
        /// always gets Standard.
        /// </summary>
        private void barButtonKalkulatorisch_ItemClick(object sender, ItemClickEventArgs e)
        {
            AnlEnums.ZuordnungsStatus level;
            if (_mndSpezSteuerungAktiv)
            {
                level = AnlEnums.ZuordnungsStatus.Mandantenspezifisch;
            }
            else
            {
                if (_kontenRahmenVersionVorhanden)
                {
                    level = AnlEnums.ZuordnungsStatus.Kontenrahmen;
                }
                else
                {
                    level = AnlEnums.ZuordnungsStatus.Standard;
                }
            }

            // Example: client control off and a chart-of-accounts version present give
            // Kontenrahmen, but a standard admin viewing the Standard level gets Standard.
            if (Properties.Resources.EBENE_STANDARD.Equals(comboEbene.EditValue.ToString()) == true && this._worker.IsStandardAdmin() == true)
            {
                level = AnlEnums.ZuordnungsStatus.Standard;
            }

            KalkZuordnung kv = new KalkZuordnung(_worker, level);
            kv.ShowDialog();
        }

        public void BuildUp()
        {
        }

        /// <summary>
        /// After a successful save IgnoreSave is set so closing does not save a second time. A
        /// failed save keeps the view open.
        /// </summary>
        public bool CanClose(SaveMode parentSaveMode)
        {
            bool canClose = true;
            if (_detailView != null)
            {
                if (_detailView.Save() == true)
                {
                    _detailView.IgnoreSave = true;
                    canClose = true;
                }
                else
                {
                    canClose = false;
                }
            }
            return canClose;
        }

        /// <summary>
        /// Releases the lock only if held; RemoveEmptyMandantenSteuerung runs either way.
        /// </summary>
        public void TearDown()
        {
            // Needs the worker from HandleLink. RemoveEmptyMandantenSteuerung runs after the
            // unlock.
            if(_worker.IsLocked())
            {  
                _worker.UnLock();
            }
            _worker.RemoveEmptyMandantenSteuerung();
            
        }

        /// <summary>
        /// The position table is built once, on first use, from AnlEnums.GetBewegungen for the
        /// first fiscal year. An unknown Bewegung gets position 0 and sorts with the first entry.
        /// </summary>
        private int GetBewegungsPosition(AnlEnums.Bewegung bewegung)
        {
            if (_bewegungsPositionHelper == null)
            {
                _bewegungsPositionHelper = new Dictionary<AnlEnums.Bewegung, int>();
                // Positions come from the movement list for the worker's first fiscal year
                // (GetWJVon); the table is not rebuilt afterwards.
                IEnumerable<AnlEnums.Bewegung> bewegungen = AnlEnums.GetBewegungen(_worker.Manager.GetWJVon());
                int i = 0;
                foreach (AnlEnums.Bewegung b in bewegungen)
                {
                    // Example: a list A, B, C gives A 0, B 1, C 2. Dictionary.Add throws if the
                    // list yields the same Bewegung twice.
                    _bewegungsPositionHelper.Add(b, i);
                    ++i;
                }
            }
            int position = 0;
            _bewegungsPositionHelper.TryGetValue(bewegung, out position);
            return position;
        }

        /// <summary>
        /// Movements sort by their position in the movement list, not alphabetically; Zuordnung and
        /// account columns sort numerically. Other columns, or rows that are not AnlFibuZuordnung,
        /// fall back to the grid's default sort.
        /// </summary>
        private void CustomSort(object sender, CustomColumnSortEventArgs e)
        {
            // Only GridView senders are handled. Otherwise e.Handled stays false and the grid
            // sorts by value.
            if (sender is GridView)
            {
                AnlFibuZuordnung zuo1 = e.RowObject1 as AnlFibuZuordnung;
                AnlFibuZuordnung zuo2 = e.RowObject2 as AnlFibuZuordnung;
            
                if (zuo1 != null && zuo2 != null)
                {
                    // Columns are matched by Name, so only colBewegungsBezeichnung takes this
                    // branch.
                    if (e.Column.Name.Equals(colBewegungsBezeichnung.Name))
                    {
                        int pos1 = GetBewegungsPosition(zuo1.Bewegung);
                        int pos2 = GetBewegungsPosition(zuo2.Bewegung);

                        if (pos1 > pos2)
                        {
                            e.Result = 1;
                        }
                        else if (pos1 < pos2)
                        {
                            e.Result = -1;
                        }
                        else
                        {
                            e.Result = 0;
                        }
                        // Handled tells the grid to use e.Result instead of its own comparison.
                        e.Handled = true;
                    }
                    else if (e.Column.Name.Equals(colZuordnung.Name) || e.Column.Name.Equals(colAnlagenKonto.Name))
                    {
                        // Example: numeric order puts Zuordnung 90 before 100.
                        if (zuo1.Zuordnung > zuo2.Zuordnung)
                        {
                            e.Result = 1;
                        }
                        else if (zuo1.Zuordnung < zuo2.Zuordnung)
                        {
                            e.Result = -1;
                        }
                        else
                        {
                            e.Result = 0;
                        }
                        e.Handled = true;
                    }
                    else if (e.Column.Name.Equals(colKonto.Name) || e.Column.Name.Equals(colKonto1.Name))
                    {
                        // Konto and GegenKonto compare numerically in the same way; ties return 0,
                        // so the next sort column decides.
                        if (zuo1.Konto > zuo2.Konto)
                        {
                            e.Result = 1;
                        }
                        else if (zuo1.Konto < zuo2.Konto)
                        {
                            e.Result = -1;
                        }
                        else
                        {
                            e.Result = 0;
                        }
                        e.Handled = true;
                    }
                    else if (e.Column.Name.Equals(colGegenKonto.Name) || e.Column.Name.Equals(colGegenKonto1.Name))
                    {
                        if (zuo1.GegenKonto > zuo2.GegenKonto)
                        {
                            e.Result = 1;
                        }
                        else if (zuo1.GegenKonto < zuo2.GegenKonto)
                        {
                            e.Result = -1;
                        }
                        else
                        {
                            e.Result = 0;
                        }
                        e.Handled = true;
                    }
                }
            }
        }

        /// <summary>
        /// Both grids route their custom sorts through CustomSort, which tells the grids apart by
        /// column.
        /// </summary>
        private void gridViewBewegungen_CustomColumnSort(object sender, CustomColumnSortEventArgs e)
        {
            CustomSort(sender, e);
        }

        private void gridViewMandantenKonten_CustomColumnSort(object sender, CustomColumnSortEventArgs e)
        {
            CustomSort(sender, e);
        }

        /// <summary>
        /// The worker's flag is set first, so the following Save and EnableDisable see the new
        /// mode.
        /// </summary>
        private void barCheckItem1_CheckedChanged(object sender, ItemClickEventArgs e)
        {
            _worker.EditMode = barCheckEditMode.Checked;
            EnableToolbarButtons();
            if(_detailView != null)
            {
                _detailView.Save();
                _detailView.EnableDisable();
            }
        }

        /// <summary>
        /// Bold marks rows with Zuordnung 0 and no ZuordnungTax.
        /// </summary>
        private void CustomDrawUebergreifendeZuordnung(object sender, RowCellStyleEventArgs e)
        {
            // Example: Zuordnung 0 with an empty ZuordnungTax is bold. Zuordnung 0 with a tax
            // value, or any nonzero Zuordnung, keeps the normal font.
            GridView gview = sender as GridView;
            if (gview != null)
            {
                AnlFibuZuordnung zuordnung = gview.GetRow(e.RowHandle) as AnlFibuZuordnung;
                if (zuordnung != null)
                {
                    if (zuordnung.Zuordnung == 0 && string.IsNullOrEmpty(zuordnung.ZuordnungTax))
                    {
                        // A new bold Font is built from the cell's current font for every styled
                        // cell.
                        e.Appearance.Font = new System.Drawing.Font(e.Appearance.Font, System.Drawing.FontStyle.Bold);
                    }
                }
            }
        }

        private void gridViewMandantenKonten_RowCellStyle(object sender, RowCellStyleEventArgs e)
        {
            CustomDrawUebergreifendeZuordnung(sender, e);
        }

        private void gridViewBewegungen_RowCellStyle(object sender, RowCellStyleEventArgs e)
        {
            CustomDrawUebergreifendeZuordnung(sender, e);
        }

        /// <summary>
        /// Changing the level is refused while the pending detail edit cannot be saved. On success
        /// only the reference is dropped: the InitView that follows disposes the panel's controls,
        /// and with _detailView null it does not save a second time.
        /// </summary>
        private void repComboEbene_EditValueChanging(object sender, ChangingEventArgs e)
        {
            // With no open detail view nothing is saved and the change goes ahead unchanged.
            if (_detailView != null)
            {
                if (!_detailView.Save())
                {
                    e.Cancel = true;
                }
                else
                {
                    e.Cancel = false;
                    _detailView = null;
                    comboEbene.EditValue = e.NewValue;
                }
            }
        }

        /// <summary>
        /// Same rule for switching the view.
        /// </summary>
        private void cbAnsicht_EditValueChanging(object sender, ChangingEventArgs e)
        {
            if (_detailView != null)
            {
                if (!_detailView.Save())
                {
                    e.Cancel = true;
                }
                else
                {
                    e.Cancel = false;
                    _detailView = null;
                    barComboAnsicht.EditValue = e.NewValue;
                }
            }
        }

        /// <summary>
        /// A value not in the list gives index -1, and ActiveGridView then returns null.
        /// </summary>
        private void barComboAnsicht_EditValueChanged(object sender, EventArgs e)
        {
            // Example: choosing Mandantenkonten gives index 1, so ActiveGridView and ActiveGrid
            // switch to the client-account grid before InitView reloads it.
            _comboBoxCurSel = cbAnsicht.Items.IndexOf(barComboAnsicht.EditValue);
            InitView();
        }

        private void chkCollapseExpandAll_CheckedChanged(object sender, ItemClickEventArgs e)
        {
            // Checked means all groups are expanded; caption and glyph then offer the opposite
            // action.
            if (chkCollapseExpandAll.Checked == true)
            {
                chkCollapseExpandAll.Caption = "Alles zuklappen";
                chkCollapseExpandAll.Glyph = resourceImageCollectionDorrinex24.Images[ImageIndexAllesZuklappen];
                ActiveGridView.ExpandAllGroups();
            }
            else
            {
                chkCollapseExpandAll.Caption = "Alles aufklappen";
                chkCollapseExpandAll.Glyph = resourceImageCollectionDorrinex24.Images[ImageIndexAllesAufklappen];
                ActiveGridView.CollapseAllGroups();
                ActiveGridView.ExpandGroupLevel(1);
            }
        }

        /// <summary>
        /// The worker is disposed in the Disposed handler, not here.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer-created components, such as the bar manager, that were
            // registered in components.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The designer's sort lists put the group columns first: with GroupCount 2 they form the
        /// initial group levels until GroupBy replaces them.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            SuperToolTip superToolTip1 = new SuperToolTip();
            ToolTipTitleItem toolTipTitleItem1 = new ToolTipTitleItem();
            ToolTipItem toolTipItem1 = new ToolTipItem();
            SuperToolTip superToolTip2 = new SuperToolTip();
            ToolTipTitleItem toolTipTitleItem2 = new ToolTipTitleItem();
            ToolTipItem toolTipItem2 = new ToolTipItem();
            SuperToolTip superToolTip3 = new SuperToolTip();
            ToolTipTitleItem toolTipTitleItem3 = new ToolTipTitleItem();
            ToolTipItem toolTipItem3 = new ToolTipItem();
            SuperToolTip superToolTip4 = new SuperToolTip();
            ToolTipTitleItem toolTipTitleItem4 = new ToolTipTitleItem();
            ToolTipItem toolTipItem4 = new ToolTipItem();
            SuperToolTip superToolTip5 = new SuperToolTip();
            ToolTipTitleItem toolTipTitleItem5 = new ToolTipTitleItem();
            ToolTipItem toolTipItem5 = new ToolTipItem();
            SuperToolTip superToolTip6 = new SuperToolTip();
            ToolTipTitleItem toolTipTitleItem6 = new ToolTipTitleItem();
            ToolTipItem toolTipItem6 = new ToolTipItem();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainControl));
            gridBewegungen = new GridControl();
            gridViewBewegungen = new GridView();
            colZuordnung = new GridColumn();
            colKonto = new GridColumn();
            colGegenKonto = new GridColumn();
            colBuchungsText = new GridColumn();
            repositoryItemMemoEdit2 = new RepositoryItemMemoEdit();
            colZuordnungsStatus = new GridColumn();
            colBewegungsBezeichnung = new GridColumn();
            colBewegungsTyp = new GridColumn();
            colIsInUpdate = new GridColumn();
            colIsLocked = new GridColumn();
            colBewegung = new GridColumn();
            barManager1 = new BarManager(components);
            bar2 = new Bar();
            barSubItem1 = new BarSubItem();
            barButtonItemNew = new BarButtonItem();
            barButtonItemDelete = new BarButtonItem();
            barButtonItem1 = new BarButtonItem();
            barButtonKalkulatorisch = new BarButtonItem();
            barCheckEditMode = new BarCheckItem();
            textEditBearbeitungsEbene = new BarEditItem();
            repositoryItemTextEditBearbeitungsEbene = new RepositoryItemTextEdit();
            chkCollapseExpandAll = new BarCheckItem();
            barStaticItem1 = new BarStaticItem();
            barComboAnsicht = new BarEditItem();
            cbAnsicht = new RepositoryItemComboBox();
            lblEbene = new BarStaticItem();
            comboEbene = new BarEditItem();
            repComboEbene = new RepositoryItemComboBox();
            barComboGroup = new BarEditItem();
            cbGroup = new RepositoryItemComboBox();
            barDockControlTop = new BarDockControl();
            barDockControlBottom = new BarDockControl();
            barDockControlLeft = new BarDockControl();
            barDockControlRight = new BarDockControl();
            resourceImageCollectionDorrinex24 = new Dorrinex.Resources.ImageCollections.ResourceImageCollection();
            barButtonItem3 = new BarButtonItem();
            barStaticItem2 = new BarStaticItem();
            barButtonItem7 = new BarButtonItem();
            barButtonMenuItemDelete = new BarButtonItem();
            gridKontenrahmen = new GridControl();
            gridViewKontenrahmen = new GridView();
            gridMandantenKonten = new GridControl();
            gridViewMandantenKonten = new GridView();
            colIsInUpdate1 = new GridColumn();
            colIsLocked1 = new GridColumn();
            colZuordnung1 = new GridColumn();
            colBewegung1 = new GridColumn();
            colBewegungsBezeichnung1 = new GridColumn();
            repositoryItemMemoEdit1 = new RepositoryItemMemoEdit();
            colKonto1 = new GridColumn();
            colGegenKonto1 = new GridColumn();
            colBuchungsText1 = new GridColumn();
            colZuordnungsStatus1 = new GridColumn();
            colBewegungsTyp1 = new GridColumn();
            colAnlagenKonto = new GridColumn();
            splitMain = new SplitContainerControl();
            ((System.ComponentModel.ISupportInitialize)gridBewegungen).BeginInit();
            ((System.ComponentModel.ISupportInitialize)gridViewBewegungen).BeginInit();
            ((System.ComponentModel.ISupportInitialize)repositoryItemMemoEdit2).BeginInit();
            ((System.ComponentModel.ISupportInitialize)barManager1).BeginInit();
            ((System.ComponentModel.ISupportInitialize)repositoryItemTextEditBearbeitungsEbene).BeginInit();
            ((System.ComponentModel.ISupportInitialize)cbAnsicht).BeginInit();
            ((System.ComponentModel.ISupportInitialize)repComboEbene).BeginInit();
            ((System.ComponentModel.ISupportInitialize)cbGroup).BeginInit();
            ((System.ComponentModel.ISupportInitialize)resourceImageCollectionDorrinex24).BeginInit();
            ((System.ComponentModel.ISupportInitialize)gridKontenrahmen).BeginInit();
            ((System.ComponentModel.ISupportInitialize)gridViewKontenrahmen).BeginInit();
            ((System.ComponentModel.ISupportInitialize)gridMandantenKonten).BeginInit();
            ((System.ComponentModel.ISupportInitialize)gridViewMandantenKonten).BeginInit();
            ((System.ComponentModel.ISupportInitialize)repositoryItemMemoEdit1).BeginInit();
            ((System.ComponentModel.ISupportInitialize)splitMain).BeginInit();
            splitMain.SuspendLayout();
            SuspendLayout();
            // 
            // gridBewegungen
            // 
            gridBewegungen.Location = new System.Drawing.Point(3, 158);
            gridBewegungen.MainView = gridViewBewegungen;
            gridBewegungen.Name = "gridBewegungen";
            gridBewegungen.RepositoryItems.AddRange(new RepositoryItem[] { repositoryItemMemoEdit2 });
            gridBewegungen.Size = new System.Drawing.Size(773, 134);
            gridBewegungen.TabIndex = 0;
            gridBewegungen.ViewCollection.AddRange(new BaseView[] { gridViewBewegungen });
            // 
            // gridViewBewegungen
            // 
            gridViewBewegungen.Appearance.GroupRow.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            gridViewBewegungen.Appearance.GroupRow.Options.UseFont = true;
            gridViewBewegungen.Columns.AddRange(new GridColumn[] {
                colZuordnung,
                colKonto,
                colGegenKonto,
                colBuchungsText,
                colZuordnungsStatus,
                colBewegungsBezeichnung,
                colBewegungsTyp,
                colIsInUpdate,
                colIsLocked,
                colBewegung});
            gridViewBewegungen.GridControl = gridBewegungen;
            gridViewBewegungen.GroupCount = 2;
            gridViewBewegungen.HorzScrollVisibility = ScrollVisibility.Never;
            gridViewBewegungen.Name = "gridViewBewegungen";
            gridViewBewegungen.OptionsCustomization.AllowColumnMoving = false;
            gridViewBewegungen.OptionsCustomization.AllowColumnResizing = false;
            gridViewBewegungen.OptionsCustomization.AllowFilter = false;
            gridViewBewegungen.OptionsCustomization.AllowGroup = false;
            gridViewBewegungen.OptionsCustomization.AllowQuickHideColumns = false;
            gridViewBewegungen.OptionsSelection.EnableAppearanceFocusedCell = false;
            gridViewBewegungen.OptionsView.RowAutoHeight = true;
            gridViewBewegungen.ScrollStyle = ScrollStyleFlags.LiveVertScroll;
            gridViewBewegungen.SortInfo.AddRange(new GridColumnSortInfo[] {
                new GridColumnSortInfo(colBewegungsTyp, DevExpress.Data.ColumnSortOrder.Ascending),
                new GridColumnSortInfo(colBewegungsBezeichnung, DevExpress.Data.ColumnSortOrder.Ascending),
                new GridColumnSortInfo(colZuordnung, DevExpress.Data.ColumnSortOrder.Ascending)});
            gridViewBewegungen.BeforePrintRow += gridViewBewegungen_BeforePrintRow;
            gridViewBewegungen.RowCellStyle += gridViewBewegungen_RowCellStyle;
            gridViewBewegungen.RowStyle += gridViewBewegungen_RowStyle;
            gridViewBewegungen.FocusedRowChanged += gridViewBewegungen_FocusedRowChanged;
            gridViewBewegungen.BeforeLeaveRow += gridViewBewegungen_BeforeLeaveRow;
            gridViewBewegungen.CustomColumnSort += gridViewBewegungen_CustomColumnSort;
            // 
            // colZuordnung
            // 
            colZuordnung.AppearanceCell.BackColor = System.Drawing.Color.White;
            colZuordnung.AppearanceCell.Options.UseBackColor = true;
            colZuordnung.AppearanceCell.Options.UseTextOptions = true;
            colZuordnung.AppearanceCell.TextOptions.HAlignment = HorzAlignment.Far;
            colZuordnung.Caption = "Zuordnung";
            colZuordnung.FieldName = "BindZuordnung";
            colZuordnung.MaxWidth = 150;
            colZuordnung.Name = "colZuordnung";
            colZuordnung.OptionsColumn.AllowEdit = false;
            colZuordnung.OptionsColumn.AllowShowHide = false;
            colZuordnung.OptionsColumn.FixedWidth = true;
            colZuordnung.SortMode = ColumnSortMode.Custom;
            colZuordnung.Visible = true;
            colZuordnung.VisibleIndex = 0;
            colZuordnung.Width = 100;
            // 
            // colKonto
            // 
            colKonto.AppearanceCell.BackColor = System.Drawing.Color.White;
            colKonto.AppearanceCell.BackColor2 = System.Drawing.Color.White;
            colKonto.AppearanceCell.GradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
            colKonto.AppearanceCell.Options.UseBackColor = true;
            colKonto.AppearanceCell.Options.UseTextOptions = true;
            colKonto.AppearanceCell.TextOptions.HAlignment = HorzAlignment.Far;
            colKonto.Caption = "Konto";
            colKonto.FieldName = "BindKonto";
            colKonto.Name = "colKonto";
            colKonto.OptionsColumn.AllowEdit = false;
            colKonto.OptionsColumn.AllowGroup = DefaultBoolean.False;
            colKonto.OptionsColumn.AllowShowHide = false;
            colKonto.OptionsColumn.FixedWidth = true;
            colKonto.SortMode = ColumnSortMode.Custom;
            colKonto.Visible = true;
            colKonto.VisibleIndex = 1;
            colKonto.Width = 100;
            // 
            // colGegenKonto
            // 
            colGegenKonto.AppearanceCell.BackColor = System.Drawing.Color.White;
            colGegenKonto.AppearanceCell.Options.UseBackColor = true;
            colGegenKonto.AppearanceCell.Options.UseTextOptions = true;
            colGegenKonto.AppearanceCell.TextOptions.HAlignment = HorzAlignment.Far;
            colGegenKonto.Caption = "Gegenkonto";
            colGegenKonto.FieldName = "BindGegenKonto";
            colGegenKonto.Name = "colGegenKonto";
            colGegenKonto.OptionsColumn.AllowEdit = false;
            colGegenKonto.OptionsColumn.AllowShowHide = false;
            colGegenKonto.OptionsColumn.FixedWidth = true;
            colGegenKonto.SortMode = ColumnSortMode.Custom;
            colGegenKonto.Visible = true;
            colGegenKonto.VisibleIndex = 2;
            colGegenKonto.Width = 100;
            // 
            // colBuchungsText
            // 
            colBuchungsText.AppearanceCell.BackColor = System.Drawing.Color.White;
            colBuchungsText.AppearanceCell.Options.UseBackColor = true;
            colBuchungsText.Caption = "Buchungstext";
            colBuchungsText.ColumnEdit = repositoryItemMemoEdit2;
            colBuchungsText.FieldName = "BuchungsText";
            colBuchungsText.Name = "colBuchungsText";
            colBuchungsText.OptionsColumn.AllowEdit = false;
            colBuchungsText.OptionsColumn.AllowShowHide = false;
            colBuchungsText.Visible = true;
            colBuchungsText.VisibleIndex = 3;
            colBuchungsText.Width = 400;
            // 
            // repositoryItemMemoEdit2
            // 
            repositoryItemMemoEdit2.Name = "repositoryItemMemoEdit2";
            // 
            // colZuordnungsStatus
            // 
            colZuordnungsStatus.AppearanceCell.BackColor = System.Drawing.Color.White;
            colZuordnungsStatus.AppearanceCell.Options.UseBackColor = true;
            colZuordnungsStatus.Caption = "Status";
            colZuordnungsStatus.FieldName = "BindZuordnungsStatus";
            colZuordnungsStatus.MaxWidth = 120;
            colZuordnungsStatus.Name = "colZuordnungsStatus";
            colZuordnungsStatus.OptionsColumn.AllowEdit = false;
            colZuordnungsStatus.OptionsColumn.AllowShowHide = false;
            colZuordnungsStatus.Visible = true;
            colZuordnungsStatus.VisibleIndex = 4;
            colZuordnungsStatus.Width = 120;
            // 
            // colBewegungsBezeichnung
            // 
            colBewegungsBezeichnung.AppearanceCell.BackColor = System.Drawing.Color.White;
            colBewegungsBezeichnung.AppearanceCell.Options.UseBackColor = true;
            colBewegungsBezeichnung.Caption = "Bewegung";
            colBewegungsBezeichnung.ColumnEdit = repositoryItemMemoEdit2;
            colBewegungsBezeichnung.FieldName = "BewegungsBezeichnung";
            colBewegungsBezeichnung.Name = "colBewegungsBezeichnung";
            colBewegungsBezeichnung.OptionsColumn.AllowEdit = false;
            colBewegungsBezeichnung.OptionsColumn.AllowShowHide = false;
            colBewegungsBezeichnung.OptionsColumn.ReadOnly = true;
            colBewegungsBezeichnung.SortMode = ColumnSortMode.Custom;
            colBewegungsBezeichnung.Visible = true;
            colBewegungsBezeichnung.VisibleIndex = 1;
            colBewegungsBezeichnung.Width = 120;
            // 
            // colBewegungsTyp
            // 
            colBewegungsTyp.AppearanceCell.BackColor = System.Drawing.Color.White;
            colBewegungsTyp.AppearanceCell.Options.UseBackColor = true;
            colBewegungsTyp.Caption = "Bewegungstyp";
            colBewegungsTyp.FieldName = "BewegungsTyp";
            colBewegungsTyp.Name = "colBewegungsTyp";
            colBewegungsTyp.OptionsColumn.AllowEdit = false;
            colBewegungsTyp.OptionsColumn.AllowShowHide = false;
            colBewegungsTyp.OptionsColumn.FixedWidth = true;
            colBewegungsTyp.OptionsColumn.ReadOnly = true;
            // 
            // colIsInUpdate
            // 
            colIsInUpdate.AppearanceCell.BackColor = System.Drawing.Color.White;
            colIsInUpdate.AppearanceCell.Options.UseBackColor = true;
            colIsInUpdate.FieldName = "IsInUpdate";
            colIsInUpdate.Name = "colIsInUpdate";
            colIsInUpdate.OptionsColumn.AllowEdit = false;
            colIsInUpdate.OptionsColumn.AllowShowHide = false;
            colIsInUpdate.OptionsColumn.ReadOnly = true;
            colIsInUpdate.OptionsColumn.ShowInCustomizationForm = false;
            colIsInUpdate.OptionsFilter.AllowAutoFilter = false;
            colIsInUpdate.OptionsFilter.AllowFilter = false;
            // 
            // colIsLocked
            // 
            colIsLocked.AppearanceCell.BackColor = System.Drawing.Color.White;
            colIsLocked.AppearanceCell.Options.UseBackColor = true;
            colIsLocked.Caption = "IsLocked";
            colIsLocked.FieldName = "IsLocked";
            colIsLocked.Name = "colIsLocked";
            colIsLocked.OptionsColumn.AllowEdit = false;
            colIsLocked.OptionsColumn.AllowFocus = false;
            colIsLocked.OptionsColumn.AllowGroup = DefaultBoolean.False;
            colIsLocked.OptionsColumn.AllowIncrementalSearch = false;
            colIsLocked.OptionsColumn.AllowMerge = DefaultBoolean.False;
            colIsLocked.OptionsColumn.AllowMove = false;
            colIsLocked.OptionsColumn.AllowShowHide = false;
            colIsLocked.OptionsColumn.AllowSize = false;
            colIsLocked.OptionsColumn.AllowSort = DefaultBoolean.False;
            colIsLocked.OptionsColumn.ShowCaption = false;
            colIsLocked.OptionsColumn.ShowInCustomizationForm = false;
            colIsLocked.OptionsColumn.TabStop = false;
            colIsLocked.OptionsFilter.AllowAutoFilter = false;
            colIsLocked.OptionsFilter.AllowFilter = false;
            // 
            // colBewegung
            // 
            colBewegung.AppearanceCell.BackColor = System.Drawing.Color.White;
            colBewegung.AppearanceCell.Options.UseBackColor = true;
            colBewegung.Caption = "Bewegung";
            colBewegung.FieldName = "BewegungsBezeichnung";
            colBewegung.Name = "colBewegung";
            colBewegung.OptionsColumn.AllowEdit = false;
            colBewegung.OptionsColumn.AllowShowHide = false;
            colBewegung.Width = 76;
            // 
            // barManager1
            // 
            barManager1.AllowMoveBarOnToolbar = false;
            barManager1.AllowQuickCustomization = false;
            barManager1.AllowShowToolbarsPopup = false;
            barManager1.Bars.AddRange(new Bar[] { bar2 });
            barManager1.DockControls.Add(barDockControlTop);
            barManager1.DockControls.Add(barDockControlBottom);
            barManager1.DockControls.Add(barDockControlLeft);
            barManager1.DockControls.Add(barDockControlRight);
            barManager1.Form = this;
            barManager1.Images = resourceImageCollectionDorrinex24;
            barManager1.Items.AddRange(new BarItem[] {
                barButtonItemNew,
                barButtonItem3,
                barButtonItemDelete,
                barStaticItem1,
                barComboAnsicht,
                barStaticItem2,
                barComboGroup,
                barSubItem1,
                barButtonItem7,
                barButtonMenuItemDelete,
                barButtonItem1,
                lblEbene,
                comboEbene,
                barButtonKalkulatorisch,
                barCheckEditMode,
                chkCollapseExpandAll,
                textEditBearbeitungsEbene});
            barManager1.MainMenu = bar2;
            barManager1.MaxItemId = 30;
            barManager1.RepositoryItems.AddRange(new RepositoryItem[] {
                cbAnsicht,
                cbGroup,
                repComboEbene,
                repositoryItemTextEditBearbeitungsEbene});
            // 
            // bar2
            // 
            bar2.BarName = "Main menu";
            bar2.DockCol = 0;
            bar2.DockRow = 0;
            bar2.DockStyle = BarDockStyle.Top;
            bar2.LinksPersistInfo.AddRange(new LinkPersistInfo[] {
                new LinkPersistInfo(barSubItem1),
                new LinkPersistInfo(barButtonItemNew, true),
                new LinkPersistInfo(barButtonItemDelete),
                new LinkPersistInfo(barButtonItem1),
                new LinkPersistInfo(barButtonKalkulatorisch, true),
                new LinkPersistInfo(barCheckEditMode, true),
                new LinkPersistInfo(textEditBearbeitungsEbene),
                new LinkPersistInfo(chkCollapseExpandAll, true),
                new LinkPersistInfo(barStaticItem1, true),
                new LinkPersistInfo(BarLinkUserDefines.Width, barComboAnsicht, Properties.Resources.ABSTIMMAKTION_ANLBELEGZURUECKSETZEN, false, true, true, 157),
                new LinkPersistInfo(lblEbene, true),
                new LinkPersistInfo(comboEbene),
                new LinkPersistInfo(BarLinkUserDefines.Width, barComboGroup, Properties.Resources.ABSTIMMAKTION_ANLBELEGZURUECKSETZEN, true, true, true, 184)});
            bar2.OptionsBar.AllowQuickCustomization = false;
            bar2.OptionsBar.DisableClose = true;
            bar2.OptionsBar.DisableCustomization = true;
            bar2.OptionsBar.DrawDragBorder = false;
            bar2.OptionsBar.MultiLine = true;
            bar2.OptionsBar.UseWholeRow = true;
            bar2.Text = "Main menu";
            // 
            // barSubItem1
            // 
            barSubItem1.Id = 12;
            barSubItem1.ImageIndex = 54;
            barSubItem1.ItemAppearance.Normal.Options.UseImage = true;
            barSubItem1.LinksPersistInfo.AddRange(new LinkPersistInfo[] {
                new LinkPersistInfo(barButtonItemNew),
                new LinkPersistInfo(barButtonItemDelete),
                new LinkPersistInfo(barButtonItem1),
                new LinkPersistInfo(barButtonKalkulatorisch)});
            barSubItem1.Name = "barSubItem1";
            barSubItem1.PaintStyle = BarItemPaintStyle.CaptionGlyph;
            barSubItem1.ShowMenuCaption = true;
            toolTipTitleItem1.Text = "Menü";
            toolTipItem1.LeftIndent = 6;
            toolTipItem1.Text = "Zugriff auf weitere Programmfunktionen";
            superToolTip1.Items.Add(toolTipTitleItem1);
            superToolTip1.Items.Add(toolTipItem1);
            barSubItem1.SuperTip = superToolTip1;
            // 
            // barButtonItemNew
            // 
            barButtonItemNew.Caption = "Neue Zuordnung anlegen";
            barButtonItemNew.Id = 1;
            barButtonItemNew.ImageIndex = 53;
            barButtonItemNew.Name = "barButtonItemNew";
            toolTipTitleItem2.Text = "Neu";
            toolTipItem2.LeftIndent = 6;
            toolTipItem2.Text = "Neue Zuordnung anlegen";
            superToolTip2.Items.Add(toolTipTitleItem2);
            superToolTip2.Items.Add(toolTipItem2);
            barButtonItemNew.SuperTip = superToolTip2;
            barButtonItemNew.ItemClick += barButtonItem2_ItemClick;
            // 
            // barButtonItemDelete
            // 
            barButtonItemDelete.Caption = "Ausgewählte Zuordnung löschen";
            barButtonItemDelete.Id = 5;
            barButtonItemDelete.ImageIndex = 59;
            barButtonItemDelete.Name = "barButtonItemDelete";
            toolTipTitleItem3.Text = "Löschen";
            toolTipItem3.LeftIndent = 6;
            toolTipItem3.Text = "Ausgewählte Zuordnung löschen";
            superToolTip3.Items.Add(toolTipTitleItem3);
            superToolTip3.Items.Add(toolTipItem3);
            barButtonItemDelete.SuperTip = superToolTip3;
            barButtonItemDelete.ItemClick += barButtonDelete_ItemClick;
            // 
            // barButtonItem1
            // 
            barButtonItem1.Caption = "Drucken";
            barButtonItem1.Id = 17;
            barButtonItem1.ImageIndex = 89;
            barButtonItem1.Name = "barButtonItem1";
            toolTipTitleItem4.Text = "Drucken";
            toolTipItem4.LeftIndent = 6;
            toolTipItem4.Text = "Druck der Programmverbindung";
            superToolTip4.Items.Add(toolTipTitleItem4);
            superToolTip4.Items.Add(toolTipItem4);
            barButtonItem1.SuperTip = superToolTip4;
            barButtonItem1.ItemClick += barButtonItem1_ItemClick;
            // 
            // barButtonKalkulatorisch
            // 
            barButtonKalkulatorisch.Caption = "Kalkulatorische Abschreibung";
            barButtonKalkulatorisch.Id = 23;
            barButtonKalkulatorisch.ImageIndex = 275;
            barButtonKalkulatorisch.Name = "barButtonKalkulatorisch";
            toolTipTitleItem5.Text = "Kalkulatorische Abschreibung";
            toolTipItem5.LeftIndent = 6;
            toolTipItem5.Text = "Zuordnung der Konten für die kalkulatorische Abschreibung / Verrechnungskonto";
            superToolTip5.Items.Add(toolTipTitleItem5);
            superToolTip5.Items.Add(toolTipItem5);
            barButtonKalkulatorisch.SuperTip = superToolTip5;
            barButtonKalkulatorisch.ItemClick += barButtonKalkulatorisch_ItemClick;
            // 
            // barCheckEditMode
            // 
            barCheckEditMode.Caption = "Bearbeitungsmodus Ein/Aus";
            barCheckEditMode.Id = 25;
            barCheckEditMode.ImageIndex = 86;
            barCheckEditMode.Name = "barCheckEditMode";
            toolTipTitleItem6.Text = "Bearbeitungsmodus";
            toolTipItem6.LeftIndent = 6;
            toolTipItem6.Text = "Bearbeitungsmodus ein- / ausschalten";
            superToolTip6.Items.Add(toolTipTitleItem6);
            superToolTip6.Items.Add(toolTipItem6);
            barCheckEditMode.SuperTip = superToolTip6;
            barCheckEditMode.CheckedChanged += barCheckItem1_CheckedChanged;
            // 
            // textEditBearbeitungsEbene
            // 
            textEditBearbeitungsEbene.Caption = "Hinweis zur aktuellen Bearbeitung";
            textEditBearbeitungsEbene.Edit = repositoryItemTextEditBearbeitungsEbene;
            textEditBearbeitungsEbene.EditValue = "Bearbeitung: mandantenspezifisch";
            textEditBearbeitungsEbene.Enabled = false;
            textEditBearbeitungsEbene.Id = 29;
            textEditBearbeitungsEbene.Name = "textEditBearbeitungsEbene";
            textEditBearbeitungsEbene.Width = 177;
            // 
            // repositoryItemTextEditBearbeitungsEbene
            // 
            repositoryItemTextEditBearbeitungsEbene.AutoHeight = false;
            repositoryItemTextEditBearbeitungsEbene.Name = "repositoryItemTextEditBearbeitungsEbene";
            // 
            // chkCollapseExpandAll
            // 
            chkCollapseExpandAll.Caption = "Alles aufklappen";
            chkCollapseExpandAll.Glyph = (System.Drawing.Image)resources.GetObject("chkCollapseExpandAll.Glyph");
            chkCollapseExpandAll.Id = 27;
            chkCollapseExpandAll.Name = "chkCollapseExpandAll";
            chkCollapseExpandAll.CheckedChanged += chkCollapseExpandAll_CheckedChanged;
            // 
            // barStaticItem1
            // 
            barStaticItem1.Border = BorderStyles.NoBorder;
            barStaticItem1.Caption = "Ansicht";
            barStaticItem1.Id = 7;
            barStaticItem1.Name = "barStaticItem1";
            barStaticItem1.TextAlignment = System.Drawing.StringAlignment.Near;
            // 
            // barComboAnsicht
            // 
            barComboAnsicht.Edit = cbAnsicht;
            barComboAnsicht.Id = 8;
            barComboAnsicht.Name = "barComboAnsicht";
            barComboAnsicht.EditValueChanged += barComboAnsicht_EditValueChanged;
            // 
            // cbAnsicht
            // 
            cbAnsicht.AutoHeight = false;
            cbAnsicht.Buttons.AddRange(new EditorButton[] { new EditorButton(ButtonPredefines.Combo) });
            cbAnsicht.Name = "cbAnsicht";
            cbAnsicht.TextEditStyle = TextEditStyles.HideTextEditor;
            cbAnsicht.EditValueChanging += cbAnsicht_EditValueChanging;
            // 
            // lblEbene
            // 
            lblEbene.Caption = "Ebene";
            lblEbene.Id = 18;
            lblEbene.Name = "lblEbene";
            lblEbene.TextAlignment = System.Drawing.StringAlignment.Near;
            // 
            // comboEbene
            // 
            comboEbene.Edit = repComboEbene;
            comboEbene.Id = 19;
            comboEbene.Name = "comboEbene";
            comboEbene.Width = 167;
            comboEbene.EditValueChanged += comboEbene_EditValueChanged;
            // 
            // repComboEbene
            // 
            repComboEbene.AutoHeight = false;
            repComboEbene.Buttons.AddRange(new EditorButton[] { new EditorButton(ButtonPredefines.Combo) });
            repComboEbene.Name = "repComboEbene";
            repComboEbene.TextEditStyle = TextEditStyles.HideTextEditor;
            repComboEbene.EditValueChanging += repComboEbene_EditValueChanging;
            // 
            // barComboGroup
            // 
            barComboGroup.Edit = cbGroup;
            barComboGroup.Id = 11;
            barComboGroup.Name = "barComboGroup";
            barComboGroup.Visibility = BarItemVisibility.Never;
            // 
            // cbGroup
            // 
            cbGroup.AutoHeight = false;
            cbGroup.Buttons.AddRange(new EditorButton[] { new EditorButton(ButtonPredefines.Combo) });
            cbGroup.Name = "cbGroup";
            cbGroup.TextEditStyle = TextEditStyles.HideTextEditor;
            cbGroup.SelectedIndexChanged += cbGroup_SelectedIndexChanged;
            // 
            // barDockControlTop
            // 
            barDockControlTop.CausesValidation = false;
            barDockControlTop.Dock = DockStyle.Top;
            barDockControlTop.Location = new System.Drawing.Point(0, 0);
            barDockControlTop.Size = new System.Drawing.Size(1089, 32);
            // 
            // barDockControlBottom
            // 
            barDockControlBottom.CausesValidation = false;
            barDockControlBottom.Dock = DockStyle.Bottom;
            barDockControlBottom.Location = new System.Drawing.Point(0, 686);
            barDockControlBottom.Size = new System.Drawing.Size(1089, 0);
            // 
            // barDockControlLeft
            // 
            barDockControlLeft.CausesValidation = false;
            barDockControlLeft.Dock = DockStyle.Left;
            barDockControlLeft.Location = new System.Drawing.Point(0, 32);
            barDockControlLeft.Size = new System.Drawing.Size(0, 654);
            // 
            // barDockControlRight
            // 
            barDockControlRight.CausesValidation = false;
            barDockControlRight.Dock = DockStyle.Right;
            barDockControlRight.Location = new System.Drawing.Point(1089, 32);
            barDockControlRight.Size = new System.Drawing.Size(0, 654);
            // 
            // resourceImageCollectionDorrinex24
            // 
            resourceImageCollectionDorrinex24.ImageSize = new System.Drawing.Size(24, 24);
            resourceImageCollectionDorrinex24.ImageStream = null;
            resourceImageCollectionDorrinex24.ListKey = "Images24";
            // 
            // barButtonItem3
            // 
            barButtonItem3.Caption = "barButtonItem3";
            barButtonItem3.Id = 2;
            barButtonItem3.Name = "barButtonItem3";
            // 
            // barStaticItem2
            // 
            barStaticItem2.Border = BorderStyles.NoBorder;
            barStaticItem2.Caption = "Gruppierung";
            barStaticItem2.Id = 9;
            barStaticItem2.Name = "barStaticItem2";
            barStaticItem2.TextAlignment = System.Drawing.StringAlignment.Near;
            barStaticItem2.Visibility = BarItemVisibility.Never;
            // 
            // barButtonItem7
            // 
            barButtonItem7.Caption = "Neu";
            barButtonItem7.Id = 13;
            barButtonItem7.Name = "barButtonItem7";
            barButtonItem7.ItemClick += barButtonItem7_ItemClick;
            // 
            // barButtonMenuItemDelete
            // 
            barButtonMenuItemDelete.Caption = "Löschen";
            barButtonMenuItemDelete.Id = 15;
            barButtonMenuItemDelete.Name = "barButtonMenuItemDelete";
            barButtonMenuItemDelete.ItemClick += barButtonItem9_ItemClick;
            // 
            // gridKontenrahmen
            // 
            gridKontenrahmen.Location = new System.Drawing.Point(3, 299);
            gridKontenrahmen.MainView = gridViewKontenrahmen;
            gridKontenrahmen.Name = "gridKontenrahmen";
            gridKontenrahmen.Size = new System.Drawing.Size(773, 157);
            gridKontenrahmen.TabIndex = 5;
            gridKontenrahmen.ViewCollection.AddRange(new BaseView[] { gridViewKontenrahmen });
            // 
            // gridViewKontenrahmen
            // 
            gridViewKontenrahmen.GridControl = gridKontenrahmen;
            gridViewKontenrahmen.Name = "gridViewKontenrahmen";
            // 
            // gridMandantenKonten
            // 
            gridMandantenKonten.Location = new System.Drawing.Point(3, 6);
            gridMandantenKonten.MainView = gridViewMandantenKonten;
            gridMandantenKonten.Name = "gridMandantenKonten";
            gridMandantenKonten.RepositoryItems.AddRange(new RepositoryItem[] { repositoryItemMemoEdit1 });
            gridMandantenKonten.Size = new System.Drawing.Size(773, 146);
            gridMandantenKonten.TabIndex = 6;
            gridMandantenKonten.ViewCollection.AddRange(new BaseView[] { gridViewMandantenKonten });
            // 
            // gridViewMandantenKonten
            // 
            gridViewMandantenKonten.Appearance.GroupRow.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            gridViewMandantenKonten.Appearance.GroupRow.Options.UseFont = true;
            gridViewMandantenKonten.Columns.AddRange(new GridColumn[] {
                colIsInUpdate1,
                colIsLocked1,
                colZuordnung1,
                colBewegung1,
                colBewegungsBezeichnung1,
                colKonto1,
                colGegenKonto1,
                colBuchungsText1,
                colZuordnungsStatus1,
                colBewegungsTyp1,
                colAnlagenKonto});
            gridViewMandantenKonten.GridControl = gridMandantenKonten;
            gridViewMandantenKonten.GroupCount = 2;
            gridViewMandantenKonten.Name = "gridViewMandantenKonten";
            gridViewMandantenKonten.OptionsCustomization.AllowColumnMoving = false;
            gridViewMandantenKonten.OptionsCustomization.AllowColumnResizing = false;
            gridViewMandantenKonten.OptionsCustomization.AllowFilter = false;
            gridViewMandantenKonten.OptionsCustomization.AllowGroup = false;
            gridViewMandantenKonten.OptionsCustomization.AllowQuickHideColumns = false;
            gridViewMandantenKonten.OptionsSelection.EnableAppearanceFocusedCell = false;
            gridViewMandantenKonten.OptionsView.RowAutoHeight = true;
            gridViewMandantenKonten.SortInfo.AddRange(new GridColumnSortInfo[] {
                new GridColumnSortInfo(colAnlagenKonto, DevExpress.Data.ColumnSortOrder.Ascending),
                new GridColumnSortInfo(colBewegungsTyp1, DevExpress.Data.ColumnSortOrder.Ascending)});
            gridViewMandantenKonten.RowCellStyle += gridViewMandantenKonten_RowCellStyle;
            gridViewMandantenKonten.FocusedRowChanged += gridViewMandantenKonten_FocusedRowChanged;
            gridViewMandantenKonten.BeforeLeaveRow += gridViewMandantenKonten_BeforeLeaveRow;
            gridViewMandantenKonten.CustomColumnSort += gridViewMandantenKonten_CustomColumnSort;
            // 
            // colIsInUpdate1
            // 
            colIsInUpdate1.AppearanceCell.BackColor = System.Drawing.Color.White;
            colIsInUpdate1.AppearanceCell.Options.UseBackColor = true;
            colIsInUpdate1.Caption = "IsInUpdate";
            colIsInUpdate1.FieldName = "IsInUpdate";
            colIsInUpdate1.Name = "colIsInUpdate1";
            colIsInUpdate1.OptionsColumn.AllowEdit = false;
            colIsInUpdate1.OptionsColumn.AllowShowHide = false;
            colIsInUpdate1.OptionsColumn.ReadOnly = true;
            colIsInUpdate1.OptionsColumn.ShowInCustomizationForm = false;
            colIsInUpdate1.OptionsFilter.AllowAutoFilter = false;
            colIsInUpdate1.OptionsFilter.AllowFilter = false;
            // 
            // colIsLocked1
            // 
            colIsLocked1.AppearanceCell.BackColor = System.Drawing.Color.White;
            colIsLocked1.AppearanceCell.Options.UseBackColor = true;
            colIsLocked1.Caption = "IsLocked";
            colIsLocked1.FieldName = "IsLocked";
            colIsLocked1.Name = "colIsLocked1";
            colIsLocked1.OptionsColumn.AllowEdit = false;
            colIsLocked1.OptionsColumn.AllowShowHide = false;
            colIsLocked1.OptionsColumn.ReadOnly = true;
            colIsLocked1.OptionsColumn.ShowInCustomizationForm = false;
            colIsLocked1.OptionsFilter.AllowAutoFilter = false;
            colIsLocked1.OptionsFilter.AllowFilter = false;
            // 
            // colZuordnung1
            // 
            colZuordnung1.AppearanceCell.BackColor2 = System.Drawing.Color.White;
            colZuordnung1.Caption = "Zuordnung";
            colZuordnung1.FieldName = "Zuordnung";
            colZuordnung1.Name = "colZuordnung1";
            colZuordnung1.OptionsColumn.AllowEdit = false;
            colZuordnung1.OptionsColumn.AllowShowHide = false;
            colZuordnung1.OptionsFilter.AllowAutoFilter = false;
            colZuordnung1.OptionsFilter.AllowFilter = false;
            // 
            // colBewegung1
            // 
            colBewegung1.AppearanceCell.BackColor = System.Drawing.Color.White;
            colBewegung1.AppearanceCell.Options.UseBackColor = true;
            colBewegung1.Caption = "Bewegung";
            colBewegung1.FieldName = "BewegungsBezeichnung";
            colBewegung1.Name = "colBewegung1";
            colBewegung1.OptionsColumn.AllowEdit = false;
            colBewegung1.OptionsColumn.AllowShowHide = false;
            colBewegung1.OptionsFilter.AllowAutoFilter = false;
            colBewegung1.OptionsFilter.AllowFilter = false;
            // 
            // colBewegungsBezeichnung1
            // 
            colBewegungsBezeichnung1.AppearanceCell.BackColor = System.Drawing.Color.White;
            colBewegungsBezeichnung1.AppearanceCell.Options.UseBackColor = true;
            colBewegungsBezeichnung1.Caption = "Bewegung";
            colBewegungsBezeichnung1.ColumnEdit = repositoryItemMemoEdit1;
            colBewegungsBezeichnung1.FieldName = "BewegungsBezeichnung";
            colBewegungsBezeichnung1.MinWidth = 100;
            colBewegungsBezeichnung1.Name = "colBewegungsBezeichnung1";
            colBewegungsBezeichnung1.OptionsColumn.AllowEdit = false;
            colBewegungsBezeichnung1.OptionsColumn.AllowShowHide = false;
            colBewegungsBezeichnung1.OptionsColumn.ReadOnly = true;
            colBewegungsBezeichnung1.SortMode = ColumnSortMode.Custom;
            colBewegungsBezeichnung1.Visible = true;
            colBewegungsBezeichnung1.VisibleIndex = 0;
            colBewegungsBezeichnung1.Width = 350;
            // 
            // repositoryItemMemoEdit1
            // 
            repositoryItemMemoEdit1.Name = "repositoryItemMemoEdit1";
            // 
            // colKonto1
            // 
            colKonto1.AppearanceCell.BackColor = System.Drawing.Color.White;
            colKonto1.AppearanceCell.Options.UseBackColor = true;
            colKonto1.AppearanceCell.Options.UseTextOptions = true;
            colKonto1.AppearanceCell.TextOptions.HAlignment = HorzAlignment.Far;
            colKonto1.Caption = "Konto";
            colKonto1.FieldName = "BindKonto";
            colKonto1.Name = "colKonto1";
            colKonto1.OptionsColumn.AllowEdit = false;
            colKonto1.OptionsColumn.AllowShowHide = false;
            colKonto1.OptionsColumn.FixedWidth = true;
            colKonto1.Visible = true;
            colKonto1.VisibleIndex = 1;
            colKonto1.Width = 100;
            // 
            // colGegenKonto1
            // 
            colGegenKonto1.AppearanceCell.BackColor = System.Drawing.Color.White;
            colGegenKonto1.AppearanceCell.Options.UseBackColor = true;
            colGegenKonto1.AppearanceCell.Options.UseTextOptions = true;
            colGegenKonto1.AppearanceCell.TextOptions.HAlignment = HorzAlignment.Far;
            colGegenKonto1.Caption = "Gegenkonto";
            colGegenKonto1.FieldName = "BindGegenKonto";
            colGegenKonto1.Name = "colGegenKonto1";
            colGegenKonto1.OptionsColumn.AllowEdit = false;
            colGegenKonto1.OptionsColumn.AllowShowHide = false;
            colGegenKonto1.OptionsColumn.FixedWidth = true;
            colGegenKonto1.Visible = true;
            colGegenKonto1.VisibleIndex = 2;
            colGegenKonto1.Width = 100;
            // 
            // colBuchungsText1
            // 
            colBuchungsText1.AppearanceCell.BackColor = System.Drawing.Color.White;
            colBuchungsText1.AppearanceCell.Options.UseBackColor = true;
            colBuchungsText1.Caption = "Buchungstext";
            colBuchungsText1.ColumnEdit = repositoryItemMemoEdit1;
            colBuchungsText1.FieldName = "BuchungsText";
            colBuchungsText1.MinWidth = 200;
            colBuchungsText1.Name = "colBuchungsText1";
            colBuchungsText1.OptionsColumn.AllowEdit = false;
            colBuchungsText1.OptionsColumn.AllowShowHide = false;
            colBuchungsText1.Visible = true;
            colBuchungsText1.VisibleIndex = 3;
            colBuchungsText1.Width = 200;
            // 
            // colZuordnungsStatus1
            // 
            colZuordnungsStatus1.AppearanceCell.BackColor = System.Drawing.Color.White;
            colZuordnungsStatus1.AppearanceCell.Options.UseBackColor = true;
            colZuordnungsStatus1.Caption = "Status";
            colZuordnungsStatus1.FieldName = "BindZuordnungsStatus";
            colZuordnungsStatus1.MaxWidth = 120;
            colZuordnungsStatus1.MinWidth = 80;
            colZuordnungsStatus1.Name = "colZuordnungsStatus1";
            colZuordnungsStatus1.OptionsColumn.AllowEdit = false;
            colZuordnungsStatus1.OptionsColumn.AllowShowHide = false;
            colZuordnungsStatus1.Visible = true;
            colZuordnungsStatus1.VisibleIndex = 4;
            colZuordnungsStatus1.Width = 110;
            // 
            // colBewegungsTyp1
            // 
            colBewegungsTyp1.AppearanceCell.BackColor = System.Drawing.Color.White;
            colBewegungsTyp1.AppearanceCell.Options.UseBackColor = true;
            colBewegungsTyp1.Caption = "Bewegungstyp";
            colBewegungsTyp1.FieldName = "BewegungsTyp";
            colBewegungsTyp1.Name = "colBewegungsTyp1";
            colBewegungsTyp1.OptionsColumn.AllowEdit = false;
            colBewegungsTyp1.OptionsColumn.AllowShowHide = false;
            colBewegungsTyp1.OptionsColumn.ReadOnly = true;
            // 
            // colAnlagenKonto
            // 
            colAnlagenKonto.AppearanceCell.BackColor = System.Drawing.Color.White;
            colAnlagenKonto.AppearanceCell.Options.UseBackColor = true;
            colAnlagenKonto.Caption = "Zuordnung";
            colAnlagenKonto.FieldName = "AnlagenKonto";
            colAnlagenKonto.Name = "colAnlagenKonto";
            colAnlagenKonto.OptionsColumn.AllowEdit = false;
            colAnlagenKonto.OptionsColumn.AllowShowHide = false;
            colAnlagenKonto.SortMode = ColumnSortMode.Value;
            colAnlagenKonto.Visible = true;
            colAnlagenKonto.VisibleIndex = 5;
            // 
            // splitMain
            // 
            splitMain.Dock = DockStyle.Fill;
            splitMain.Horizontal = false;
            splitMain.Location = new System.Drawing.Point(0, 32);
            splitMain.Name = "splitMain";
            splitMain.Panel1.Controls.Add(gridKontenrahmen);
            splitMain.Panel1.Controls.Add(gridBewegungen);
            splitMain.Panel1.Controls.Add(gridMandantenKonten);
            splitMain.Panel1.Text = "Panel1";
            splitMain.Panel2.Text = "Panel2";
            splitMain.Size = new System.Drawing.Size(1089, 654);
            splitMain.SplitterPosition = 461;
            splitMain.TabIndex = 11;
            splitMain.Text = "splitContainerControl1";
            // 
            // MainControl
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(splitMain);
            Controls.Add(barDockControlLeft);
            Controls.Add(barDockControlRight);
            Controls.Add(barDockControlBottom);
            Controls.Add(barDockControlTop);
            Name = "MainControl";
            Size = new System.Drawing.Size(1089, 686);
            ((System.ComponentModel.ISupportInitialize)gridBewegungen).EndInit();
            ((System.ComponentModel.ISupportInitialize)gridViewBewegungen).EndInit();
            ((System.ComponentModel.ISupportInitialize)repositoryItemMemoEdit2).EndInit();
            ((System.ComponentModel.ISupportInitialize)barManager1).EndInit();
            ((System.ComponentModel.ISupportInitialize)repositoryItemTextEditBearbeitungsEbene).EndInit();
            ((System.ComponentModel.ISupportInitialize)cbAnsicht).EndInit();
            ((System.ComponentModel.ISupportInitialize)repComboEbene).EndInit();
            ((System.ComponentModel.ISupportInitialize)cbGroup).EndInit();
            ((System.ComponentModel.ISupportInitialize)resourceImageCollectionDorrinex24).EndInit();
            ((System.ComponentModel.ISupportInitialize)gridKontenrahmen).EndInit();
            ((System.ComponentModel.ISupportInitialize)gridViewKontenrahmen).EndInit();
            ((System.ComponentModel.ISupportInitialize)gridMandantenKonten).EndInit();
            ((System.ComponentModel.ISupportInitialize)gridViewMandantenKonten).EndInit();
            ((System.ComponentModel.ISupportInitialize)repositoryItemMemoEdit1).EndInit();
            ((System.ComponentModel.ISupportInitialize)splitMain).EndInit();
            splitMain.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
