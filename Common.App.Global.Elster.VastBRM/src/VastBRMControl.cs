/*
 * Hosts the grid-based screen for managing VaSt permission requests and fetching tax documents for
 * the clients they cover. Initialize must run before any other member: it builds the variable
 * dictionary, creates the single RechtViewModel and binds its VastRechteListe through
 * bindingSource1, and it switches toolbar items and the grid filter between the "Belegabruf" mode
 * and the overview mode. Each toolbar or context-menu handler snapshots the selected grid rows,
 * calls VastHelper or the view model, and then rebinds so the grid shows the saved state. Two
 * fields carry results into later repaints: _changedItems drives the row and cell colours in the
 * style handlers, and _fehlerList holds result lines from the last VastHelper call. BuildUp
 * subscribes to application events and TearDown removes those subscriptions.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Dorrinex.Configuration;
using Dorrinex.Diagnostics;
using Dorrinex.Framework.Base;
using Dorrinex.ModelSystem.Contracts.Core;
using Dorrinex.ModelSystem.Runtime.Core;
using Dorrinex.Resources.ImageCollections;
using Dorrinex.Windows.DX;
using Common.Business.Global.Elster.VastBRM;
using Common.UI.Global.Elster;
using DevExpress.Data;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Mask;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Menu;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

using WeldeVia.Definitions;

namespace Common.App.Global.Elster.VastBRM
{
    /// <summary>
    /// Control zur Verwaltung der VaSt Anträge.
    /// </summary>
    public partial class VastBRMControl : XtraUserControl, ISupportControlNotification
    {
        /// <summary>
        /// Object picker for clients and firms, in multi-select mode. It stays null when the
        /// session provider offers no "MandantKanzlei" picker, and barButtonItemAdd_ItemClick
        /// checks for that before opening it.
        /// </summary>
        private readonly ObjectPicker _Picker;
        /// <summary>
        /// Cache from a certificate GUID to the owner name shown in the Zertifikat column, so each
        /// GUID goes through VastHelper.SelectCert only once. When no certificate is found, an
        /// empty owner is stored for that GUID.
        /// </summary>
        private readonly Dictionary<string, string> _certLookup;
        /// <summary>
        /// Keys "mandant" and "aktentype", added only when Initialize receives non-empty values for
        /// them. The same dictionary goes to the view model constructor and to
        /// VastHelper.Beleganzeige.
        /// </summary>
        private Dictionary<string, string> _variablen;
        /// <summary>
        /// Created once by the first Initialize call and never replaced after that. Refresh, save,
        /// delete and message calls all go through this one instance.
        /// </summary>
        private RechtViewModel _viewModel;
        /// <summary>
        /// Records handled by the last freischalten, export, retrieval or rights-list action.
        /// RowStyle paints a row green when it is in this list and has no Transferticket;
        /// RowCellStyle paints its Status cell salmon when it has one. Setting the field to null
        /// clears both highlights.
        /// </summary>
        private IList<IVastRecht> _changedItems;
        /// <summary>
        /// Result lines written by VastHelper, each starting with a numeric code followed by ";". A
        /// line that contains "0;OK" counts as a success. RowStyle marks a row red when its
        /// matching line starts with any code other than "0".
        /// </summary>
        private IList<string> _fehlerList;
        /// <summary>
        /// Snapshot of gridControl1 that is shown while the grid is frozen; null when the grid is
        /// not frozen.
        /// </summary>
        private Bitmap _gridControlBuffer;
        /// <summary>
        /// Mode string passed to Initialize. Only the value "Belegabruf" changes behaviour, and
        /// GridProfileLoaded reads it again when it reapplies the filter.
        /// </summary>
        private string _modus;
        /// <summary>
        /// Set only from a non-empty mandantNr argument, otherwise 0. A value above 0 together with
        /// AktenType.None lets Add skip the picker.
        /// </summary>
        private uint _mandantNr;
        /// <summary>
        /// Left at the enum default unless Initialize receives a name that Enum.Parse can match.
        /// </summary>
        private AktenType _aktenType;

        // URL, die den Endpunkt des Moduls beschreibt und innerhalb des Moduls eindeutig ist
        private const string RootUri = "dorrinex-net://Common/App/Global/Elster/VastBRM";

        /// <summary>
        /// Title sent to the application in BuildUp through the controltitle topic.
        /// </summary>
        private const string ViewTitle = "VaSt BRM";

        /// <summary>
        /// Holds the designer components that need disposal; Dispose(bool) releases it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Designer-created controls. In the grid, gridColumn2 is Status, gridColumn15 is
        /// Aenderungstyp (VDB-Typ), gridColumn9 is Transferticket, gridColumn16 is CertGuid and
        /// gridColumn17 is LetzterBelegabruf. barEditItem1 is the Veranlagungsjahr spin field, and
        /// barSubItem2 holds the Status and VDB-Typ menus used for bulk changes.
        /// </summary>
        private DevExpress.XtraGrid.GridControl gridControl1;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView1;
        private DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.XtraBars.Bar bar1;
        private DevExpress.XtraBars.BarButtonItem barButtonItemRechtBeantragen;
        private DevExpress.XtraBars.BarButtonItem barButtonItemRechtFreischalten;
        private DevExpress.XtraBars.Bar bar3;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn1;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn2;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn3;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn4;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn5;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn6;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn7;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn8;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn9;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn10;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn11;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn12;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn13;
        private DevExpress.XtraBars.BarSubItem barSubItem1;
        private DevExpress.XtraBars.BarButtonItem barButtonItemDelete;
        private Dorrinex.Resources.ImageCollections.ResourceImageCollection DorrinexImageCollection;
        private System.Windows.Forms.BindingSource bindingSource1;
        private DevExpress.XtraEditors.DXErrorProvider.DXErrorProvider dxErrorProvider1;
        private DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit repositoryItemLookUpEdit1;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn14;
        private DevExpress.XtraBars.BarButtonItem barButtonItemBelegabruf;
        private Dorrinex.Windows.DX.GridProfileController gridProfileController1;
        private DevExpress.XtraBars.BarButtonItem barButtonItemVdbExport;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn15;
        private DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit repositoryItemLookUpEdit2;
        private DevExpress.XtraBars.BarButtonItem barButtonItemAbrufRechteListe;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn16;
        private DevExpress.XtraBars.BarButtonItem barButtonItemAdd;
        private DevExpress.XtraBars.BarEditItem barEditItem1;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEdit1;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;
        private DevExpress.XtraBars.BarSubItem barSubItem2;
        private DevExpress.XtraBars.BarSubItem barSubItemStatus;
        private DevExpress.XtraBars.BarButtonItem barButtonItemStatusOffen;
        private DevExpress.XtraBars.BarButtonItem barButtonItemNichtBeantragt;
        private DevExpress.XtraBars.BarButtonItem barButtonItemStatusGenehmigt;
        private DevExpress.XtraBars.BarButtonItem barButtonItemStatusAbgelehnt;
        private DevExpress.XtraBars.BarButtonItem barButtonItemStatusStorniert;
        private DevExpress.XtraBars.BarButtonItem barButtonItemStatusIgnoriert;
        private DevExpress.XtraBars.BarButtonItem barButtonItemStatusAbgelaufen;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn17;
        private DevExpress.XtraBars.BarButtonItem barButtonItemBeleganzeige;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem reorganisierenToolStripMenuItem;
        private DevExpress.XtraBars.BarCheckItem barCheckItemAbweichendesZertifikat;
        private DevExpress.XtraBars.BarButtonItem barButtonItemStorno;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn18;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit2;
        private DevExpress.XtraBars.BarAndDockingController barAndDockingController1;
        private System.Windows.Forms.ToolStripMenuItem switchToVdbToolStripMenuItem;
        private DevExpress.XtraBars.BarSubItem barSubItem3;
        private DevExpress.XtraBars.BarButtonItem barButtonItemNeuanlage;
        private DevExpress.XtraBars.BarButtonItem barButtonItem2;
        private DevExpress.XtraBars.BarButtonItem barButtonItem3;
        private DevExpress.XtraBars.BarButtonItem barButtonItemLeer;
        private DevExpress.XtraBars.BarButtonItem barButtonItemAenderung;
        private DevExpress.XtraBars.BarButtonItem barButtonItemLoeschen;

        /// <summary>
        /// Erstellt eine neue Instanz der VastBRM Klasse.
        /// </summary>
        [Navigation(Uri = RootUri, PreferredView = ViewNames.FirstView)]
        public VastBRMControl()
        {
            // Designer setup has to run first, because the code below, and every later method,
            // uses the controls it creates.
            InitializeComponent();

            // The cache and the error list are created here, before the picker lookup, because
            // that lookup can return early. Both must exist even when no picker is available.
            if (_certLookup == null)
            {
                _certLookup = new Dictionary<string, string>();
            }
            if (_fehlerList == null)
            {
                _fehlerList = new List<string>();
            }

            string pickerName = null;
            // Looks up the picker provider for the current session; the name passed in is null.
            IObjectPickerProvider opProvider = ModelSystemServiceLocator.Instance.GetSessionlessProviderOrDefault<IObjectPickerProvider>(pickerName);
            string pickerTypeName = "MandantKanzlei";

            // The name check ignores case. When the picker type is not offered, the constructor
            // only traces and returns, so _Picker stays null and Add works only with a client
            // passed in through Initialize.
            if (!opProvider.PickerNames.Contains(pickerTypeName, StringComparer.InvariantCultureIgnoreCase))
            {
                Static.Trace.TraceInformation(string.Format("Die Auswahl von {0} wird nicht unterstützt", pickerTypeName));
                return;
            }

            this._Picker = opProvider.GetPicker(pickerTypeName);
            // Multi-select lets the user add requests for several clients or firms in one Add
            // action.
            this._Picker.MultiSelectMode = true;
        }

        /// <summary>
        /// Initialisiert das Control mit dem übergebenen Modus (Antrag oder Belegabruf).
        /// </summary>
        /// <param name="modus">Modus für die Ansicht.</param>
        /// <param name="jahr">Steuerjahr.</param>
        /// <param name="mandantNr">MandantNr.</param>
        /// <param name="aktenType">AktenType.</param>
        /// <param name="readOnly">1 wenn nur Leserechte gesetzt sind.</param>
        /// <param name="adminMode">1 = Admin Modus, der Abruf der Rechteliste wird angeboten.</param>
        [Navigation(Uri = RootUri + "#Initialize", PreferredView = ViewNames.FirstView)]
        public void Initialize(string modus, string jahr, string mandantNr, string aktenType, string readOnly, string adminMode)
        {
            // Lese / Schreib Rechte setzen.
            if (readOnly == "1")
            {
                // A read-only caller gets the whole control disabled, which blocks every toolbar
                // and grid interaction rather than single buttons.
                this.Enabled = false;
            }

            // A new dictionary on every call. The view model keeps the instance it received on the
            // first call, because it is created only once.
            this._variablen = new Dictionary<string, string>();
            if (mandantNr.Length > 0)
            {
                // Convert.ToUInt32 throws on text that is not a valid unsigned number, so the
                // caller must pass digits or an empty string.
                this._mandantNr = Convert.ToUInt32(mandantNr);
                this._variablen.Add("mandant", mandantNr);
            }

            if (aktenType.Length > 0)
            {
                // Enum.Parse needs an exact AktenType member name or a numeric value; any other
                // text throws.
                this._aktenType = (AktenType)Enum.Parse(typeof(AktenType), aktenType);
                this._variablen.Add("aktentype", aktenType);
            }

            // Later Initialize calls reuse the same view model, so a change of mandant or
            // aktenType after the first call does not reach it.
            if (this._viewModel == null)
            {
                this._viewModel = new RechtViewModel(this._variablen);
            }

            // Binding the view model's list here is what fills the grid; BuildUp runs no query of
            // its own.
            this.bindingSource1.DataSource = this._viewModel.VastRechteListe;

            this._modus = modus;
            // Belegabruf mode hides every item that creates, changes or deletes requests and
            // leaves only retrieval-related items visible.
            if (modus == "Belegabruf")
            {
                /* nur für Belegabruf */
                barButtonItemAdd.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
                barButtonItemDelete.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
                barButtonItemRechtBeantragen.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
                barButtonItemRechtFreischalten.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
                barButtonItemStorno.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
                barButtonItemVdbExport.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
                barButtonItemAbrufRechteListe.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
                barSubItem2.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;

                // Restricts the grid to rows with status Genehmigt, the only status BelegAbruf
                // sends to the retrieval service. gridColumn17 shows the time of the last
                // retrieval.
                gridView1.ActiveFilterString = "[Status] = ##ToString#Genehmigt#";
                gridColumn17.Visible = true;
            }
            else
            {
                // nur für Berechtigungsübersicht
                barButtonItemAdd.Visibility = DevExpress.XtraBars.BarItemVisibility.Always;
                // Overview mode shows the editing items again. This matters when Initialize runs
                // again on an instance that was last set to Belegabruf.
                barButtonItemDelete.Visibility = DevExpress.XtraBars.BarItemVisibility.Always;
                barButtonItemRechtBeantragen.Visibility = DevExpress.XtraBars.BarItemVisibility.Always;
                barButtonItemRechtFreischalten.Visibility = DevExpress.XtraBars.BarItemVisibility.Always;
                barButtonItemStorno.Visibility = DevExpress.XtraBars.BarItemVisibility.Always;
                barButtonItemVdbExport.Visibility = DevExpress.XtraBars.BarItemVisibility.Always;
                // The rights-list retrieval appears only in admin mode. It starts hidden in the
                // designer, and this branch never hides it again.
                if (adminMode == "1")
                    barButtonItemAbrufRechteListe.Visibility = DevExpress.XtraBars.BarItemVisibility.Always;
                barSubItem2.Visibility = DevExpress.XtraBars.BarItemVisibility.Always;

                // Clears the Genehmigt filter that a previous Belegabruf initialisation may have
                // set.
                gridView1.ActiveFilterString = "";
                gridColumn17.Visible = false;
            }

            // A year supplied by the caller fixes the retrieval year and locks the field. It is
            // stored as uint, while the default below is an int; Convert.ToInt32 and ToString
            // later read both forms.
            if (!string.IsNullOrEmpty(jahr))
            {
                // uint.Parse throws on text that is not an unsigned number.
                this.barEditItem1.EditValue = uint.Parse(jahr);
                this.barEditItem1.Enabled = false;
            }
            else
            {
                // Without a year the field defaults to the previous calendar year and stays
                // editable. This matches the upper limit set in barEditItem1_ShowingEditor.
                this.barEditItem1.EditValue = DateTime.Now.Year - 1;
                this.barEditItem1.Enabled = true;
            }

            // The alternative-certificate toggle matters only on a web connection, so it is hidden
            // for local connections.
            if (ResourceConnection.DetectConnectionType() == ResourceConnection.ConnectionType.LocalConnection)
            {
                barCheckItemAbweichendesZertifikat.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            }
            // Connects the error provider to the same binding source as the grid, so errors are
            // reported for the bound records.
            dxErrorProvider1.DataSource = bindingSource1;
        }

        #region ISupportControlNotification members

        /// <summary>
        /// Erstellt und installiert die Benutzeroberfläche einer Instanz des Moduls.
        /// </summary>
        public void BuildUp() 
        {
            // BuildUp publishes the title, subscribes to application events and fills the two
            // lookup editors. TearDown removes the same two subscriptions.
            Static.Trace.TraceInformation("BuildUp");

            ApplicationFactory.Application.OnRaiseTextChanged(
                this,new ChangeEventArgs<string>(RootUri, @"name://Dorrinex.Framework.Base/controltitle", ViewTitle));
            // These subscriptions keep the control reachable from the application object, so
            // TearDown has to remove them.
            ApplicationFactory.Application.ExternalDataChanged += Application_ExternalDataChanged;
            ApplicationFactory.Application.NumberChanged += Application_NumberChanged;
            // Pairs each AntragsStatus with its German label. The lookup editor stores Item1 (the
            // enum) in the record and shows Item2 (the label).
            var statusListe = new List<Tuple<AntragsStatus, string>>
                                  {
                                      new Tuple<AntragsStatus, string>(AntragsStatus.Nichtbeantragt, "Nicht beantragt"),
                                      new Tuple<AntragsStatus, string>(AntragsStatus.Offen, "Offen"),
                                      new Tuple<AntragsStatus, string>(AntragsStatus.Genehmigt, "Genehmigt"),
                                      new Tuple<AntragsStatus, string>(AntragsStatus.Abgelehnt, "Abgelehnt"),
                                      new Tuple<AntragsStatus, string>(AntragsStatus.Abgelaufen, "Abgelaufen"),
                                      new Tuple<AntragsStatus, string>(AntragsStatus.Widerrufen, "Widerrufen"),
                                      new Tuple<AntragsStatus, string>(AntragsStatus.Ignoriert, "Ignoriert"),
                                      new Tuple<AntragsStatus, string>(AntragsStatus.Veraltet, "Veraltet")
                                  };
            this.repositoryItemLookUpEdit1.DataSource = statusListe;
            // Setting the visible row count to the list length shows every status without a
            // scrollbar.
            this.repositoryItemLookUpEdit1.DropDownRows = statusListe.Count;
            // "Item1" and "Item2" are the property names of Tuple<T1,T2>. Renaming the list's
            // element type would break this binding.
            this.repositoryItemLookUpEdit1.ValueMember = "Item1";
            this.repositoryItemLookUpEdit1.DisplayMember = "Item2";
            this.repositoryItemLookUpEdit1.Columns.Add(new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Item2", "Status", 0));

            // The integers 0 to 3 are the same Aenderungstyp values that ChangeVDBTyp writes and
            // that the VDB export raises step by step. 0 is shown as an empty label.
            var typListe = new List<Tuple<int, string>>
                                  {
                                      new Tuple<int, string>(0, ""),
                                      new Tuple<int, string>(1, "Neuanlage"),
                                      new Tuple<int, string>(2, "Änderung"),
                                      new Tuple<int, string>(3, "Löschen"),
                                  };
            // Feeds the VDB-Typ column editor in the same way as the status lookup above.
            this.repositoryItemLookUpEdit2.DataSource = typListe;
            this.repositoryItemLookUpEdit2.DropDownRows = typListe.Count;
            this.repositoryItemLookUpEdit2.ValueMember = "Item1";
            this.repositoryItemLookUpEdit2.DisplayMember = "Item2";
            this.repositoryItemLookUpEdit2.Columns.Add(new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Item2", "Typ", 0));

            // On a web connection the Transferticket and Zertifikat columns are hidden.
            if (ResourceConnection.DetectConnectionType() == ResourceConnection.ConnectionType.WebConnection)
            {
                gridColumn9.Visible = false; // Transferticket spielt bei WebConnection keine Rolle
                gridColumn16.Visible = false; // Zertifikat spielt bei WebConnection keine Rolle
            }

            // The early-access switch in the local debug ini defaults to 1. Only an explicit 0
            // makes the Status and VDB-Typ columns read-only, and that also stops
            // gridView1_CellValueChanged from saving edits.
            if (IniAccess.GetLokalenWert("Early Access", "VastBRMEdit", 1, "todebug.ini", false) == 0)
            {
                gridColumn2.OptionsColumn.AllowEdit = false;
                gridColumn15.OptionsColumn.AllowEdit = false;
            }
        }

        /// <summary>
        /// Überprüft, ob das Modul beendet werden kann.
        /// </summary>
        /// <param name="parentSaveMode">Enthält den ModulSaveMode</param>
        /// <returns>Ein boolescher Wert, der wahr ist, wenn das Modul beendet werden kann, andernfalls falsch.</returns>
        public bool CanClose(SaveMode parentSaveMode) 
        {
            // The control never blocks closing, whatever the parent's save mode.
            return true;
        }

        /// <summary>
        /// Räumt internen Status und beanspruchte Ressourcen einer Modulinstanz auf.
        /// </summary>
        public void TearDown() 
        {
            Static.Trace.TraceInformation("TearDown");
            // Unsubscribing first keeps application events from reaching a view model that is
            // about to be disposed.
            ApplicationFactory.Application.ExternalDataChanged -= Application_ExternalDataChanged;
            ApplicationFactory.Application.NumberChanged -= Application_NumberChanged;
            // PostEditor commits a cell edit that is still open, so its CellValueChanged save runs
            // before the view model goes away.
            this.gridView1.PostEditor();
            // Serialization runs only when the view model reports design time.
            if (this._viewModel.IsDesignTime)
            {
                this._viewModel.Serialize();
            }

            // TearDown assumes Initialize has created the view model.
            this._viewModel.Dispose();
        }

        /// <summary>
        /// Reagiert auf die Veränderung der Anwendungsumgebung für diese Instanz.
        /// </summary>
        /// <param name="sender">Das Objekt, das den Vorgang ausgelöst hat</param>
        /// <param name="e">Anwendungsereignisdaten.</param>
        private void Application_ExternalDataChanged(object sender, ChangeEventArgs<string> e)
        {
            Static.Trace.TraceInformation("Application_ExternalDataChanged()");

            const string MandantTopic = @"name://Dorrinex.Framework.Base/mandant";
            const string RechtTopic = "name://WeldeVia.Definitions.IVastRecht";

            // The handler reacts only to the mandant topic and the IVastRecht topic, and only when
            // the changed value is "All". Other values and other topics are ignored.
            if (e.Topic == MandantTopic || e.Topic == RechtTopic)
            {
                if (e.ChangedValue == "All")
                {
                    // Refresh reloads the data. The binding source is then pointed again at
                    // whatever list VastRechteListe returns now, in case Refresh has replaced the
                    // instance.
                    this._viewModel.Refresh();
                    this.bindingSource1.DataSource = this._viewModel.VastRechteListe;
                }
            }
        }

        /// <summary>
        /// Reagiert auf die Änderung des Applikationskontexts.
        /// </summary>
        /// <param name="sender">Das Objekt, das den Vorgang ausgelöst hat.</param>
        /// <param name="e">Anwendungsereignisdaten.</param>
        private void Application_NumberChanged(object sender, ChangeEventArgs<int> e)
        {
            // A change of the client context closes this module instance through its root URI
            // instead of reloading it.
            if (e.Topic == @"name://Dorrinex.Framework.Base/client")
            {
                // Instanz schließen
                ApplicationFactory.Application.CloseLink(VastBRMControl.RootUri);
            }
        }
        #endregion

        #region xaf events
        /// <summary>
        /// Liefert eine Liste der selektierten Anträge
        /// </summary>
        private IEnumerable<IVastRecht> GetSelectedAntraege()
        {
            // The sequence is lazy: it reads the current selection each time it is enumerated, and
            // rows that are not IVastRecht come out as null. Callers that change the grid call
            // ToList first to fix the snapshot.
            return gridView1.GetSelectedRows().Select(i => gridView1.GetRow(i) as IVastRecht);
        }

        /// <summary>
        /// Beantragen die markierten Vastberechtigungen.
        /// </summary>
        private void barButtonItemRechtBeantragen_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // The try/finally makes sure the control is enabled again even when the method returns
            // early or throws.
            try
            {
                this.Enabled = false;
                // The selection is copied before the grid is frozen, because freezing and data
                // updates must not change which records are sent.
                var antragsListe = GetSelectedAntraege().ToList();
                // An empty selection shows a message and returns; the finally block re-enables the
                // control.
                if (antragsListe.Count == 0)
                {
                    MessageBox.Show(Properties.Resources.VastBRMControl_barButtonItemRechtBeantragen_ItemClick_Es_sind_keine_Berechtigungen_zu_beantragen_);
                    return;
                }

                // GridView einfrieren
                FreezeGrid();
                // The grid is frozen and its updates suspended while RechtBeantragen runs, because
                // that method can show certificate and result dialogs over the grid.
                gridView1.BeginDataUpdate();

                // The return code is not used here; RechtBeantragen reports success or failure to
                // the user itself.
                RechtBeantragen(96, antragsListe);

                // GridView auftauen
                this.bindingSource1.ResetBindings(false);
                // The bindings are reset before unfreezing, so the first real repaint already
                // shows the changed statuses and not the snapshot.
                UnfreezeGrid();
                gridView1.EndDataUpdate();
            }
            finally
            {
                this.Enabled = true;
            }
        }

        /// <summary>
        /// Schaltet unter Verwendung des gelieferten Freischaltcodes die vom Antragsteller gestellten Berechtigungen
        /// frei. Es sind alle Berechtigungen mit gelieferten Freischaltcode freizuschalten.
        /// </summary>
        private void barButtonItemRechtFreischalten_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // Clearing _changedItems first removes highlights from an earlier action, even if this
            // dialog is cancelled.
            this._changedItems = null;
            // The dialog receives a snapshot of the selected records. The records it returns in
            // AntragsListe are the ones saved afterwards.
            using (FreischaltDialog f = new FreischaltDialog(GetSelectedAntraege().ToList()))
            {
                DialogResult result = DialogResult.None;
                try
                {
                    this.Enabled = false;
                    FreezeGrid();
                    gridView1.BeginDataUpdate();

                    // The control is disabled and the grid frozen only while the modal dialog is
                    // open. Everything after it runs in the finally block.
                    result = f.ShowDialog(this);
                }
                finally
                {
                    // Cleanup runs inside finally, so the control is re-enabled and the grid
                    // unfrozen even when the dialog throws.
                    this.Enabled = true;
                    gridView1.EndDataUpdate();
                    UnfreezeGrid();

                    // Only an OK result saves anything. Saved records become _changedItems, which
                    // the style handlers then highlight.
                    if (result == DialogResult.OK)
                    {
                        this._changedItems = f.AntragsListe.ToList();
                        foreach (IVastRecht recht in this._changedItems)
                        {
                            this._viewModel.SaveRecht(recht);
                        }
                        this.bindingSource1.ResetBindings(false);
                    }

                    // View-model messages are shown after any dialog result, including cancel, and
                    // they can include messages from earlier calls.
                    var messages = this._viewModel.GetMessages();
                    if (messages != null && messages.Count > 0)
                    {
                        using (var fehlerDlg = new FehlerDialog("VaSt Anträge freischalten", messages))
                        {
                            fehlerDlg.ShowDialog(this);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Storniert die markierten Vastberechtigungen.
        /// </summary>
        private void barButtonItemStorno_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                this.Enabled = false;
                // YesNoCancel is used, but only Yes continues; No and Cancel both end the handler
                // without changes.
                DialogResult result = MessageBox.Show(
                    "Möchten Sie die selektierten Anträge stornieren?",
                    "Stornieren bestätigen",
                    MessageBoxButtons.YesNoCancel);

                if (result == DialogResult.Yes)
                {
                    // Only requests with status Genehmigt or Offen can be cancelled; other
                    // selected rows are left out without a message.
                    var selList = GetSelectedAntraege().Where(a => a.Status == AntragsStatus.Genehmigt || a.Status == AntragsStatus.Offen).ToList();
                    // If nothing remains after filtering, a message is shown and the grid is never
                    // frozen.
                    if (selList.Count == 0)
                    {
                        MessageBox.Show(Properties.Resources.VastBRMControl_barButtonItemRechtStornieren_ItemClick_Es_sind_keine_Berechtigungen_zu_stornieren_);
                        return;
                    }

                    // GridView einfrieren
                    FreezeGrid();
                    gridView1.BeginDataUpdate();

                    // RechtStornieren may refuse when the requests were made with different
                    // certificates. The bindings are still reset afterwards.
                    RechtStornieren(96, selList);

                    // GridView auftauen
                    this.bindingSource1.ResetBindings(false);
                    UnfreezeGrid();
                    gridView1.EndDataUpdate();
                }
            }
            finally
            {
                // Re-enabling in finally covers the early return for an empty selection as well.
                this.Enabled = true;
            }
        }

        /// <summary>
        /// Ruft die Belege zu den selektierten Einträgen gemäß der Auswahl im Belegabrufjahr ab.
        /// </summary>
        private void barButtonItemBelegabruf_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                this.Enabled = false;
                // The error list is cleared first, so RowStyle does not colour rows from an
                // earlier retrieval and the finally block does not report stale lines.
                this._fehlerList.Clear();
                var auftraege = GetSelectedAntraege().ToList();
                // At least one selected row must be Genehmigt. Other rows may be part of the
                // selection, but BelegAbruf sends only Genehmigt ones.
                if (!auftraege.Any(x => x.Status == AntragsStatus.Genehmigt))
                {
                    MessageBox.Show(Properties.Resources.VastBRMControl_barButtonItemBelegabruf_ItemClick_Es_sind_keine_Belege_abzurufen_, "VaSt Belege abrufen");
                    return;
                }

                // Every selected row, Genehmigt or not, must have the same CertGuid as the first
                // one, because BelegAbruf selects one certificate for the whole batch. A null
                // CertGuid counts as a distinct value.
                if (auftraege.Any(x => x.CertGuid != auftraege.First().CertGuid))
                {
                    MessageBox.Show(Properties.Resources.VastBRMControl_barButtonItemBelegabruf_ItemClick_Es_können_nur_Belege_gleichzeitig_abgerufen_werden__deren_Berechtigungen_mit_demselben_Zertifikat_beantragt_wurden_,
                        Properties.Resources.VastBRMControl_barButtonItemBelegabruf_ItemClick_Kein_Belegabruf_möglich, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                // BelegAbruf returns 0 only when the certificate selection and every batch
                // succeeded. The debug dump dialog opens only then, and only when DumpVastBRM is
                // 1.
                if (this.BelegAbruf(auftraege) == 0)
                {
                    if (IniAccess.GetLokalenWert("debug", "DumpVastBRM", 0, "todebug.ini", false) == 1)
                    {
                        using (XtraForm1 xfrm = new XtraForm1())
                        {
                            xfrm.ShowDialog(this);
                        }
                    }
                }

                // On a web connection the permissions are synchronised again after retrieval. A
                // non-empty result replaces the binding source list with the returned records.
                if (ResourceConnection.DetectConnectionType() == ResourceConnection.ConnectionType.WebConnection)
                {
                    this._changedItems = this._viewModel.UpdateBerechtigungen(null, null);
                    if (this._changedItems != null && this._changedItems.Count > 0)
                    {
                        // neu laden ?, da Liste im ViewModel bereits neu bestückt ist.
                        this.bindingSource1.DataSource = this._changedItems;
                    }
                }

                // LayoutChanged forces a repaint, so RowStyle applies the result colours from
                // _fehlerList that were just filled.
                this.gridView1.LayoutChanged();
            }
            finally
            {
                this.Enabled = true;
                // The summary is inside finally, so it also follows a retrieval that threw. After
                // the early returns the list is empty, because it was cleared at the start.
                if (this._fehlerList.Count > 0)
                {
                    var stornierenErfolgreich = "0;OK";
                    // Success is reported only when every line contains "0;OK"; a single other
                    // line opens the error dialog with the full list.
                    if (this._fehlerList.All(s => s.Contains(stornierenErfolgreich)))
                    {
                        MessageBox.Show("Die Belege wurden erfolgreich abgerufen.", "E-Steuerbelege abrufen");
                    }
                    else
                    {
                        // This dialog is made topmost and owned by the parent control.
                        using (FehlerDialog fDlg = new FehlerDialog("VaSt Belege abrufen", this._fehlerList))
                        {
                            fDlg.TopMost = true;
                            fDlg.ShowDialog(Parent);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Löscht die selektierten Zeilen.
        /// </summary>
        private void barButtonItemDelete_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                this.Enabled = false;
                var msg = "Möchten Sie die selektierten Anträge löschen?";
                // On a web connection the confirmation adds a note that requests created through
                // the Vollmachtsverwalter are not deleted here.
                if (ResourceConnection.DetectConnectionType() == ResourceConnection.ConnectionType.WebConnection)
                {
                    msg = "Möchten Sie die selektierten Anträge löschen?" +
                                  "\n\nBitte beachten Sie, dass Anträge, die über den Vollmachtsverwalter angelegt wurden, nicht gelöscht werden." +
                                  "\nDiese sind über den Vollmachtsverwalter zu entfernen.";
                }

                DialogResult result = MessageBox.Show(
                    msg, "Löschen bestätigen",
                    MessageBoxButtons.YesNoCancel);

                // Only Yes deletes anything; No and Cancel leave the data unchanged.
                if (result == DialogResult.Yes)
                {
                    // Data updates stay suspended until after the message dialog, so the grid
                    // redraws once when EndDataUpdate runs.
                    this.gridView1.BeginDataUpdate();
                    var removedRows = new List<IVastRecht>();

                    foreach (var rowHandle in this.gridView1.GetSelectedRows())
                    {
                        IVastRecht recht = this.gridView1.GetRow(rowHandle) as IVastRecht;
                        // DeleteRecht returns 1 for a record the view model deleted. Those rows
                        // are unselected and collected in removedRows.
                        if (this._viewModel.DeleteRecht(recht) == 1)
                        {
                            gridView1.UnselectRow(rowHandle);
                            removedRows.Add(recht);
                        }
                    }

                    gridView1.DeleteSelectedRows();
                    foreach (var recht in removedRows)
                    {
                        int bindingIndex = bindingSource1.IndexOf(recht);
                        int rowIndex = gridView1.GetRowHandle(bindingIndex);

                        gridView1.SelectRow(rowIndex);
                    }

                    // Messages collected by DeleteRecht calls are shown once after the loop, not
                    // once per row.
                    var messages = this._viewModel.GetMessages();
                    if (messages != null && messages.Count > 0)
                    {
                        using (var fehlerDlg = new FehlerDialog("VaSt Anträge löschen", messages))
                        {
                            fehlerDlg.ShowDialog(this);
                        }
                    }
                    this.gridView1.EndDataUpdate();
                }
            }
            finally
            {
                this.Enabled = true;
            }
        }

        /// <summary>
        /// Erstellt eine Exportdatei mit allen angelegten und geänderten Anträgen sowie Serviceaufträgen. 
        /// Die Datei kann über die Admin-App in die Vollmachtsdatenbank importiert werden.
        /// </summary>
        private void barButtonItemVdbExport_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                // A cell edit still in progress is committed, so its value is part of the export.
                this.gridView1.PostEditor();
                this.Enabled = false;

                // The selection is stored in _changedItems, so the exported rows are highlighted
                // afterwards.
                this._changedItems = this.GetSelectedAntraege().ToList();

                // With no selection, the user can confirm that every request with status
                // Nichtbeantragt is exported instead. Answering No leaves the list empty and shows
                // the "nothing to export" message.
                if (this._changedItems.Count == 0)
                {
                    if (MessageBox.Show(Properties.Resources.VastBRMControl_barButtonItemVdbExport_ItemClick_Es_wurde_keine_Auswahl_getroffen__Sollen_alle_Anträge_mit_dem_Status__Nicht_beantragt__exportiert_werden_, Properties.Resources.VastBRMControl_barButtonItemVdbExport_ItemClick_VDB_Export, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        this._changedItems = this._viewModel.VastRechteListe.Where(recht => recht.Status == AntragsStatus.Nichtbeantragt).ToList();
                    }
                }

                if (this._changedItems.Count > 0)
                {
                    // The last export directory is read from the local settings. It is used only
                    // if it still exists; otherwise the framework's data-file profile location is
                    // used.
                    string initialDir = IniAccess.GetLokaleEinstellung("Elster", "VDBExportverzeichnis", "", "trojamdi.ini", false);
                    if (string.IsNullOrEmpty(initialDir) || !Directory.Exists(initialDir))
                    {
                        initialDir = ProfileHelper.GetProfileLocation(new ProfileContext(ProfileType.DataFile,
                            ModuleNumber.Framework, 0, Properties.Resources.VastBRMControl_barButtonItemVdbExport_ItemClick_VDB_Export));
                    }
                    // Let the user select a file.
                    SaveFileDialog saveFile = new SaveFileDialog
                    {
                        FileName = Properties.Resources.VastBRMControl_barButtonItemVdbExport_ItemClick_VDB_Export + " " + DateTime.Now.ToShortDateString(),
                        DefaultExt = "csv",
                        Filter = Properties.Resources.VastBRMControl_barButtonItemVdbExport_ItemClick_csv_files_csv_csv_All_files,
                        FilterIndex = 1,
                        InitialDirectory = initialDir,
                        RestoreDirectory = true
                    };

                    // If the save dialog is cancelled, nothing is exported and the stored
                    // directory is not updated.
                    if (saveFile.ShowDialog(this) == DialogResult.OK)
                    {
                        using (VastHelper vastHelper = new VastHelper())
                        {
                            // ExportVdb takes the list by ref and can replace it. The count check
                            // and the loop below use whatever list it returns, which can include
                            // records without a certificate.
                            var msg = vastHelper.ExportVdb(ref this._changedItems, saveFile.FileName);
                            if (this._changedItems.Count > 0) // liefert auch Datensätze ohne Zertifikat (Webservice)
                            {
                                MessageBox.Show(Properties.Resources.VastBRMControl_barButtonItemVdbExport_ItemClick_Die_Exportdatei_wurde_erstellt_, Properties.Resources.VastBRMControl_barButtonItemVdbExport_ItemClick_VDB_Export);

                                // After an export each record's VDB type moves one step: -1 or 0
                                // becomes 1 and the status becomes Offen; 1 becomes 2; 2 stays 2;
                                // 3 stays 3 and the status becomes Storniert. Only records whose
                                // type was below 2 are saved here.
                                foreach (IVastRecht recht in this._changedItems)
                                {
                                    // A negative type is first raised to 0, so a record at -1 also
                                    // goes through the Offen step below.
                                    if (recht.Aenderungstyp < 0)
                                        recht.Aenderungstyp = 0;
                                    if (recht.Aenderungstyp == 0)
                                        recht.Status = AntragsStatus.Offen;
                                    // sonst wird nach Stornierung ein neuer Antrag bei der vdb angelegt und der Antrag wird auf Offen gesetzt, da die DBUpdate Zusammenstellung sonst nichts einträgt
                                    if (recht.Aenderungstyp < 2)
                                    {
                                        // Example: a record at 0 gets status Offen, becomes 1 and
                                        // is saved. A record at 1 becomes 2 and is saved.
                                        recht.Aenderungstyp++;
                                        this._viewModel.SaveRecht(recht);
                                    }
                                    // Type 3 is not saved in the branch above, so the Storniert
                                    // status is set only on the object in memory.
                                    if (recht.Aenderungstyp == 3)
                                        recht.Status = AntragsStatus.Storniert;
                                }
                                // The bindings are reset after the loop, so the grid shows the new
                                // statuses and any rows that were added or removed.
                                this.bindingSource1.ResetBindings(false); // neu laden, da vermutlich zusätzliche/verschwundene Zeilen in der Datenbank beim Move eingetragen wurden.

                                var messages = this._viewModel.GetMessages();
                                if (messages != null && messages.Count > 0)
                                {
                                    using (var fehlerDlg = new FehlerDialog("VaSt VDBExport", messages))
                                    {
                                        fehlerDlg.ShowDialog(this);
                                    }
                                }
                            }
                            // A warning from ExportVdb is shown even when no records came back.
                            if (!string.IsNullOrEmpty(msg))
                            {
                                MessageBox.Show(msg, Properties.Resources.VastBRMControl_barButtonItemVdbExport_ItemClick_VDB_Export, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            }
                        }
                        // The chosen directory is stored only after a confirmed save dialog, and
                        // it becomes the start folder next time.
                        IniAccess.SetLokaleEinstellung("Elster", "VDBExportverzeichnis", Path.GetDirectoryName(saveFile.FileName), "trojamdi.ini", false);
                    }
                }
                else
                {
                    MessageBox.Show(Properties.Resources.VastBRMControl_barButtonItemVdbExport_ItemClick_Es_sind_keine_Anträge_zu_exportieren_, Properties.Resources.VastBRMControl_barButtonItemVdbExport_ItemClick_VDB_Export, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            finally
            {
                this.Enabled = true;
            }
        }

        /// <summary>
        /// Admin action: fetches the full permission list, matches it with the local records, and
        /// shows every result line in one message box.
        /// </summary>
        private void barButtonItemAbrufRechteListe_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                this.Enabled = false;
                Static.Trace.TraceInformation("barButtonItemAbrufRechteListe_ItemClick() Start");
                // The wait cursor and the disabled state are both reset in finally, including
                // after the early return when no certificate was chosen.
                this.UseWaitCursor = true;
                using (VastHelper vastHelper = new VastHelper())
                {
                    if (ResourceConnection.DetectConnectionType() == ResourceConnection.ConnectionType.LocalConnection)
                    {
                        // For a local connection the user must pick a certificate; any non-zero
                        // result ends the action without a service call.
                        if (Static.SelectCert(this, vastHelper) != 0)
                        {
                            return; // kein Zertifikat verwendet
                        }
                    }
                    else if (ResourceConnection.DetectConnectionType() == ResourceConnection.ConnectionType.WebConnection)
                    {
                        // On a web connection with the alternative-certificate toggle checked, a
                        // CertInfo with Id "1" is attached; the trailing comment says the
                        // LocalConnection service ignores it.
                        if (barCheckItemAbweichendesZertifikat.Checked)
                        {
                            // für abweichendes Zertifikat im Onlinezugriff
                            vastHelper.Certificate = new CertInfo { Id = "1" }; // wird vom LocalConnection Dienst ignoriert
                        }
                    }

                    this._fehlerList.Clear();
                    string xmlRes = string.Empty;
                    // The XML answer comes back through the ref string, and result lines are added
                    // to _fehlerList. Only a return value of 0 leads to matching.
                    var erg = vastHelper.AbrufRechteListe(ref xmlRes, this._fehlerList);
                    if (erg == 0)
                    {
                        // A single line "0;OK (0)" is replaced by a readable success sentence, so
                        // the message box below reads as a confirmation.
                        if (this._fehlerList.Count == 1 &&
                            this._fehlerList.FirstOrDefault() == "0;OK (0)")
                        {
                            this._fehlerList.Clear();
                            this._fehlerList.Add("Die Liste mit den Vast-Berechtigungen wurde erfolgreich bei der Finanzverwaltung abgeholt und mit den vorhandenen Rechten abgeglichen.");
                        }

                        // With DumpVastBRM set to 1, the raw XML is shown in a dialog and written
                        // to a new temp file whose path is traced.
                        if (IniAccess.GetLokalenWert("debug", "DumpVastBRM", 0, "todebug.ini", false) == 1)
                        {
                            using (SpezRechtListe dlg = new SpezRechtListe(xmlRes))
                            {
                                dlg.ShowDialog(this);
                            }

                            // Datei ablegen
                            var tmp = Path.GetTempFileName();
                            using (StreamWriter file = new StreamWriter(tmp))
                            {
                                Static.Trace.TraceInformation($"Writing returnXml to {tmp}.");
                                file.Write(xmlRes);
                            }
                        }

                        // UpdateBerechtigungen receives the XML and the same helper, so matching
                        // uses the certificate selected above. The records it returns become
                        // _changedItems for highlighting.
                        this._changedItems = this._viewModel.UpdateBerechtigungen(xmlRes, vastHelper);
                        // On a web connection the grid is rebound even when the call returned no
                        // changed records.
                        if ((this._changedItems != null && this._changedItems.Count > 0) || ResourceConnection.DetectConnectionType() == ResourceConnection.ConnectionType.WebConnection)
                        {
                            this.bindingSource1.ResetBindings(false);
                        }
                    }

                    // All result lines, including the replaced success sentence, are shown in one
                    // plain message box, one per line.
                    if (this._fehlerList.Any())
                    {
                        StringBuilder bldr = new StringBuilder();
                        foreach (var item in this._fehlerList)
                        {
                            bldr.Append(item);
                            bldr.AppendLine();
                        }

                        MessageBox.Show(bldr.ToString());
                    }
                }
            }
            finally
            {
                this.UseWaitCursor = false;
                this.Enabled = true;
            }
        }

        /// <summary>
        /// Setzt den VDB-Typ der selektierten Anträge auf 'Neuanlage'
        /// </summary>
        private void barButtonItemNeuanlage_ItemClick(object sender, ItemClickEventArgs e)
        {
            // The values 1, 0, 2 and 3 passed by these four handlers match the entries of the
            // VDB-Typ lookup built in BuildUp.
            this.ChangeVDBTyp(this.GetSelectedAntraege(), 1);
        }

        /// <summary>
        /// Setzt den VDB-Typ der selektierten Anträge auf leer
        /// </summary>
        private void barButtonItemLeer_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.ChangeVDBTyp(this.GetSelectedAntraege(), 0);
        }

        /// <summary>
        /// Setzt den VDB-Typ der selektierten Anträge auf 'Änderung'
        /// </summary>
        private void barButtonItemAenderung_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.ChangeVDBTyp(this.GetSelectedAntraege(), 2);
        }

        /// <summary>
        /// Setzt den VDB-Typ der selektierten Anträge auf 'Löschung'
        /// </summary>
        private void barButtonItemLoeschen_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.ChangeVDBTyp(this.GetSelectedAntraege(), 3);
        }

        /// <summary>
        /// Setzt den Status auf 'Nicht beantragt'
        /// </summary>
        private void barButtonItemNichtBeantragt_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Each status handler passes the current selection straight to ChangeStatus, which
            // saves every record and rebinds once.
            this.ChangeStatus(this.GetSelectedAntraege(), AntragsStatus.Nichtbeantragt);
        }

        /// <summary>
        /// Setzt den Status auf 'Offen'
        /// </summary>
        private void barButtonItemStatusOffen_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.ChangeStatus(this.GetSelectedAntraege(), AntragsStatus.Offen);
        }

        /// <summary>
        /// Setzt den Status auf 'Genehmigt'
        /// </summary>
        private void barButtonItemStatusGenehmigt_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.ChangeStatus(this.GetSelectedAntraege(), AntragsStatus.Genehmigt);
        }

        /// <summary>
        /// Setzt den Status auf 'Abgelehnt'
        /// </summary>
        private void barButtonItemStatusAbgelehnt_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.ChangeStatus(this.GetSelectedAntraege(), AntragsStatus.Abgelehnt);
        }

        /// <summary>
        /// Setzt den Status auf 'Storniert'
        /// </summary>
        private void barButtonItemStatusStorniert_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.ChangeStatus(this.GetSelectedAntraege(), AntragsStatus.Storniert);
        }

        /// <summary>
        /// Setzt den Status auf 'Ignoriert'
        /// </summary>
        private void barButtonItemStatusIgnoriert_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.ChangeStatus(this.GetSelectedAntraege(), AntragsStatus.Ignoriert);
        }

        /// <summary>
        /// Setzt den Status auf 'Abgelaufen'
        /// </summary>
        private void barButtonItemStatusAbgelaufen_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.ChangeStatus(this.GetSelectedAntraege(), AntragsStatus.Abgelaufen);
        }

        /// <summary>
        /// Erstellt einen oder mehrere neue Anträge. Öffnet den Mandantenauswahldialog wenn die Neuanlage im Projekt außerhalb des Mandanten erstellt wurde.
        /// </summary>
        private void barButtonItemAdd_ItemClick(object sender, ItemClickEventArgs e)
        {
            // The list starts empty, so a cancelled picker or an empty selection leads to no view
            // model call.
            IList<MandantOrKanzlei> mandantNrList = new List<MandantOrKanzlei>();
            try
            {
                this.Enabled = false;

                // When Initialize supplied a client and no AktenType, that client is used without
                // a picker. The Kanzlei flag is false here, because AktenType.None is not
                // AktenType.Kanzlei.
                if (this._mandantNr > 0 && this._aktenType == AktenType.None)
                {
                    mandantNrList.Add(new MandantOrKanzlei(this._mandantNr, this._aktenType == AktenType.Kanzlei));
                }
                else if (this._Picker != null && this._Picker.ShowDialog(Handle) && this._Picker.GetSelectionCount() > 0)
                {
                    // The picker returns client numbers and Kanzlei flags as two separate
                    // sequences, which are read in parallel.
                    var mNrNodes = _Picker.GetMultiSelectionMember("mandantNr");
                    var mNyKz = _Picker.GetMultiSelectionMember("IsKanzlei");

                    var enumMNr = mNrNodes.GetEnumerator();
                    var enumKz = mNyKz.GetEnumerator();
                    // The loop stops when either sequence ends, so each entry pairs the client
                    // number and flag from the same position.
                    while (enumMNr.MoveNext() && enumKz.MoveNext())
                    {
                        mandantNrList.Add(new MandantOrKanzlei(Convert.ToUInt32(enumMNr.Current), Convert.ToBoolean(enumKz.Current)));
                    }
                }
            }
            finally
            {
                // Only the picker part disables the control. Adding the records runs after
                // finally, with the control enabled again.
                this.Enabled = true;
            }
            
            if (mandantNrList != null && mandantNrList.Any())
            {
                // The old count marks where the new records start, assuming AddNewVastRechte
                // appends to the end of the list.
                int ix = this._viewModel.VastRechteListe.Count;
                this._viewModel.AddNewVastRechte(mandantNrList);
                this.bindingSource1.ResetBindings(false);
                this.gridView1.ClearSelection();
                // GetRowHandle turns a list index into the row's position in the sorted view.
                // Example: with 10 existing records and 3 added, indices 10 to 12 are converted
                // and selected, wherever the name sort puts them.
                for (int i = ix; i < this._viewModel.VastRechteListe.Count; i++)
                {
                    var row = this.gridView1.GetRowHandle(i);
                    this.gridView1.SelectRow(row);
                }
            }
        }

        /// <summary>
        /// Edits to Status or VDB-Typ in the grid are saved at once for the focused record.
        /// </summary>
        private void gridView1_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            if (e.Column.FieldName == "Status" || e.Column.FieldName == "Aenderungstyp")
            {
                IVastRecht focusedRecht = gridView1.GetFocusedRow() as IVastRecht;
                if(focusedRecht != null)
                {
                    // Setting a row to Offen by hand stamps the current time as the request date,
                    // the same as ChangeStatus does for bulk changes.
                    if (e.Column.FieldName == "Status" && focusedRecht.Status == AntragsStatus.Offen)
                    {
                        focusedRecht.Antragsdatum = DateTime.Now;
                    }

                    this._viewModel.SaveRecht(focusedRecht);

                    // Save messages are shown after every single edit, not collected.
                    var messages = this._viewModel.GetMessages();
                    if (messages != null && messages.Count > 0)
                    {
                        using (var fehlerDlg = new FehlerDialog("VaSt Antragsdatum speichern", messages))
                        {
                            fehlerDlg.ShowDialog(this);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Changes only the displayed text: a certificate GUID is shown as its owner name, and an
        /// empty date is shown as a blank cell. The bound values stay as they are.
        /// </summary>
        private void gridView1_CustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
        {
            // Rows with a negative list index, and null or empty values, keep their default text.
            if(e.ListSourceRowIndex >= 0 && e.Value != null && !String.IsNullOrEmpty(e.Value.ToString()))
            {
                if(e.Column.FieldName == "CertGuid")
                {
                    // A GUID seen for the first time is resolved with a new VastHelper; the
                    // result, or an empty owner, is cached for the next repaint.
                    if(!_certLookup.ContainsKey(e.Value.ToString()))
                    {
                        using (VastHelper vastHelper = new VastHelper())
                        {
                            vastHelper.SelectCert(e.Value.ToString());
                            string owner = String.Empty;
                            // vom Nutzer abgebrochen.
                            if (vastHelper.Certificate != null)
                            {
                                owner = vastHelper.Certificate.Owner;
                            }

                            // The owner stays empty when SelectCert leaves Certificate null. The
                            // inline comment treats that as the user having cancelled.
                            _certLookup.Add(e.Value.ToString(), owner);
                        }
                    }

                    if (this._certLookup.Count > 0)
                    {
                        e.DisplayText = this._certLookup[e.Value.ToString()];
                    }
                }
                else if(e.Column.FieldName == "LetzterBelegabruf" || e.Column.FieldName == "Antragsdatum")
                {
                    // DateTime.MinValue is treated as "no date", so unset request or retrieval
                    // dates show as blank cells and not as the year 1.
                    if(e.Value == null || (DateTime)e.Value == DateTime.MinValue)
                    {
                        e.DisplayText = string.Empty;
                    }
                }
            }
        }

        /// <summary>
        /// Fills the unbound DisplayName column, which is also the column the grid sorts by when
        /// the designer loads.
        /// </summary>
        private void gridView1_CustomUnboundColumnData(object sender, CustomColumnDataEventArgs e)
        {
            if(e.ListSourceRowIndex >= 0)
            {
                if(e.Column.FieldName == "DisplayName")
                {
                    var recht = e.Row as IVastRecht;
                    if (recht != null)
                    {
                        // The value is the surname, followed by ", " and the first name when one
                        // is set. Example: Name "A" and Vorname "B" give "A, B"; without a first
                        // name the value is "A".
                        e.Value = recht.Name;
                        if (!string.IsNullOrEmpty(recht.Vorname))
                        {
                            e.Value += ", ";
                            e.Value += recht.Vorname;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Popup zum einstellen des Jahres im gridView
        /// </summary>
        private void barEditItem1_ShowingEditor(object sender, ItemCancelEventArgs e)
        {
            // The editor accepts four digits. The range is set each time the editor opens, so the
            // upper limit follows the current date.
            this.repositoryItemSpinEdit1.Mask.EditMask = "\\d\\d\\d\\d";
            this.repositoryItemSpinEdit1.Mask.MaskType = MaskType.RegEx;
            // The lower limit 2012 is the first year named in the tooltip for this field.
            this.repositoryItemSpinEdit1.MinValue = 2012;
            // The upper limit is the previous calendar year, the same value Initialize uses as
            // default.
            this.repositoryItemSpinEdit1.MaxValue = DateTime.Now.Year - 1;
        }

        /// <summary>
        /// Gibt der Anwendung mit, was initial angezeigt werden soll.
        /// </summary>
        private void gridProfileController1_GridProfileLoaded(object sender, GridProfileController.GridProfileLoadedEventArgs e)
        {
            // A loaded grid profile can bring its own filter, so the filter for the current mode
            // is applied again afterwards.
            if (this._modus == "Belegabruf")
            {
                this.gridView1.ActiveFilterString = "[Status] = ##ToString#Genehmigt#";
            }
            else
            {
                this.gridView1.ActiveFilterString = "";
            }
        }
        #endregion

        /// <summary>
        /// Colours the Status cell salmon for records in _changedItems that have a Transferticket.
        /// This is the counterpart of the green row in gridView1_RowStyle.
        /// </summary>
        private void gridView1_RowCellStyle(object sender, RowCellStyleEventArgs e)
        {
            // Without a current _changedItems list, no cell is coloured.
            if (this._changedItems != null)
            {
                if (e.RowHandle >= 0)
                {
                    if (e.Column.FieldName == "Status")
                    {
                        var curRow = this.gridView1.GetRow(e.RowHandle) as IVastRecht;
                        // The match uses reference equality, so only the same object instances as
                        // in _changedItems are coloured. The same data reloaded as new objects
                        // would not match.
                        if (this._changedItems.Any(recht => recht == curRow && !string.IsNullOrEmpty(recht.Transferticket)))
                        {
                            e.Appearance.BackColor = Color.Salmon;
                            e.Appearance.BackColor2 = Color.SeaShell;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Row colours: green for changed records without a Transferticket, red for records whose
        /// result line in _fehlerList has a non-zero code. The red colour is set later and wins
        /// when both apply.
        /// </summary>
        private void gridView1_RowStyle(object sender, RowStyleEventArgs e)
        {
            if (e.RowHandle >= 0)
            {
                var curRow = this.gridView1.GetRow(e.RowHandle) as IVastRecht;

                // HighPriority lets this colour override the even-row appearance that is switched
                // on in the designer.
                if (this._changedItems != null && this._changedItems.Any(recht => recht == curRow && string.IsNullOrEmpty(recht.Transferticket)))
                {
                    e.Appearance.BackColor = Color.MediumAquamarine;
                    e.Appearance.BackColor2 = Color.Aquamarine;
                    e.HighPriority = true;
                }

                // A result line is matched to a row by its ending
                // "_<MandantNr>_<SteuerId>_<year>)", where the year is the current value of the
                // year field. Example: MandantNr 42, SteuerId 123 and year Y give the suffix
                // "_42_123_Y)".
                if (this._fehlerList.Count > 0)
                {
                    // MandantNr_SteuerID_Jahr_Ticket
                    string nutzdatenTicketPart = "_" + curRow.MandantNr.ToString() + "_" + curRow.SteuerId + "_" + this.barEditItem1.EditValue.ToString() + ")";
                    // Only the first line with that ending is checked.
                    string ret = 
                        this._fehlerList
                        .Where(s => s.EndsWith(nutzdatenTicketPart))
                        .FirstOrDefault();

                    if (!string.IsNullOrEmpty(ret))
                    {
                        // The leading digits of the line are its result code. Any code other than
                        // "0", including an empty one, colours the row red.
                        if (new string(ret.TakeWhile(char.IsDigit).ToArray()) != "0")
                        {
                            e.Appearance.BackColor = Color.Salmon;
                            e.Appearance.BackColor2 = Color.SeaShell;
                            e.HighPriority = true;
                        }
                    }
                }

            }
        }

        // eingefrorener GridControl aktualisieren
        private void gridControl1_Paint(object sender, PaintEventArgs e)
        {
            // The frozen snapshot is drawn over the grid at its top-left corner. The handler is
            // also attached in InitializeComponent, so it stays connected and draws only while the
            // buffer exists.
            if (this._gridControlBuffer != null)
            {
                e.Graphics.DrawImage(this._gridControlBuffer, Point.Empty);
            }
        }

        /// <summary>
        /// Beleganzeige für den markierten Datensatz
        /// </summary>
        private void barButtonItemBeleganzeige_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // Datensätze ermitteln
            var antraege = GetSelectedAntraege().ToList();

            // Shows the retrieved documents for the selected records for the year in the year
            // field. The return value is only traced.
            using (VastHelper vastHelper = new VastHelper())
            {
                // Convert.ToInt32 handles both the uint set by Initialize and the int default.
                int jahr = Convert.ToInt32(this.barEditItem1.EditValue);
                int suchProfile = vastHelper.Beleganzeige(antraege, jahr, this._variablen);
                Static.Trace.TraceInformation("vastHelper.Beleganzeige() returned: {0}", suchProfile);
            }
        }

        /// <summary>
        /// Zeigt das Kontextmenü für die angeklickte Zeile an
        /// </summary>
        private void gridView1_PopupMenuShowing(object sender, PopupMenuShowingEventArgs e)
        {
            // The context menu opens only on a data row. Focus moves to that row first, because
            // Reorganisieren works on the focused row.
            var grid = sender as GridView;
            GridHitInfo hit = grid.CalcHitInfo(e.Point);

            if (hit.InRow && hit.RowHandle >= 0)
            {
                // The focus changes but the selection does not, while SwitchToVdb works on the
                // selection.
                grid.FocusedRowHandle = hit.RowHandle;
                this.contextMenuStrip1.Show(grid.GridControl, e.Point);
            }
        }

        /// <summary>
        /// Reorganisieren der Mandanten (ggf. Abweichung der Akte und Mandantenliste)
        /// Aufruf erfolgt über Kontextmenü auf die einzelne Vollmacht im grid
        /// </summary>
        private void ReorganisierenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            IVastRecht curRow = this.gridView1.GetFocusedRow() as IVastRecht;

            // Only on a non-web connection can the user pick a new client in a dialog; on a web
            // connection the row is reorganised as it is.
            if (ResourceConnection.DetectConnectionType() != ResourceConnection.ConnectionType.WebConnection)
            {
                using (ReorganisiereDialog dlg = new ReorganisiereDialog(curRow))
                {
                    dlg.StartPosition = FormStartPosition.Manual;
                    // The dialog is placed with its bottom edge at the mouse pointer, so it opens
                    // above the clicked row.
                    var loc = MousePosition;
                    loc.Y -= dlg.Height;
                    dlg.Location = loc;
                    try
                    {
                        this.Enabled = false;
                        this.FreezeGrid();
                        this.gridView1.BeginDataUpdate();

                        // Only OK copies the new client number and Kanzlei flag into the record.
                        // On cancel the record stays as it was.
                        if (dlg.ShowDialog(this) == DialogResult.OK)
                        {
                            curRow.MandantNr = dlg.NewMandant.MandantNr;
                            curRow.IsKanzlei = dlg.NewMandant.IsKanzlei;
                        }
                    }
                    finally
                    {
                        this.Enabled = true;
                        this.gridView1.EndDataUpdate();
                        this.UnfreezeGrid();
                    }
                }
            }

            // ReorganisiereRecht runs after both OK and cancel, and on every connection type.
            this._viewModel.ReorganisiereRecht(curRow);
            this.bindingSource1.ResetBindings(false);
        }

        /// <summary>
        /// Setzt den Wert von IsVdbPerson auf 1 = VDB-Übermittlung, so dass die Meldung über die VDB-Schnittstelle
        /// (im local connection endpoint) erfolgt
        /// </summary>
        private void SwitchToVdbToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The view model switches each selected record to VDB transmission one by one; the
            // grid is rebound once at the end.
            IEnumerable<IVastRecht> antraege = GetSelectedAntraege();
            foreach (IVastRecht antrag in antraege)
            {
                this._viewModel.SwitchToVdb(antrag);
            }

            this.bindingSource1.ResetBindings(false);
        }

        /// <summary>
        /// Ruft die E-Steuerbelege ab
        /// </summary>
        /// <param name="antragsListe"></param>
        /// <returns><c> 0 </c> wenn alle Schritte erfolgreich durchgeführt wurden, <c>
        /// non-zero, but positive </c> wenn Transaktion nicht erfolgreich war, <c> negativ </c> wenn Fehler im Programmablauf
        /// auftraten.</returns>
        private int BelegAbruf(IEnumerable<IVastRecht> antragsListe)
        {
            // Picks a certificate, builds one retrieval entry per Genehmigt record, and sends them
            // in batches. A failed batch stops all later ones, and that batch's return code is
            // passed back.
            int ret = 0;

            using (VastHelper vastHelper = new VastHelper())
            {
                // gleicher Zertifikatsguid in allen Datensätzen, check already done

                // Zertifikatsauswahl
                String certGuid = antragsListe.First().CertGuid;
                // When the first record has a certificate GUID, that certificate is used for the
                // whole call; the caller has already checked that all GUIDs are equal.
                if (certGuid?.Length > 0)
                {
                    vastHelper.SelectCert(certGuid);
                }
                else if (ResourceConnection.DetectConnectionType() == ResourceConnection.ConnectionType.LocalConnection)
                {
                    // On a local connection, records without a certificate whose VDB types are all
                    // above 0 get a CertInfo that is not a real certificate. Because of that, the
                    // certificate picker below is skipped.
                    if (antragsListe.All(vastRecht => vastRecht.Aenderungstyp > 0))
                    {
                        // VDB-Leeranträge (HH) haben kein Zertifikat und werden hier mit der entsprechenden Meldung abgefangen
                        // Belegabruf für Versanddatum nach dem 30.09.2021
                        vastHelper.Certificate = new CertInfo()
                        {
                            DeviceType = 2,
                            Owner = "dummy",
                            Scope = CertScope.DoNotDisplayInScheduler,
                            SmartCardID = SmartCardId.Unknown
                        };
                    }

                    // nur im local Connection
                    if (vastHelper.Certificate == null)
                    {
                        // Any other case without a certificate asks the user to pick one; a
                        // non-zero result ends the call with that code.
                        ret = Static.SelectCert(this, vastHelper);
                        Static.Trace.TraceInformation("SelectCert() returned: {0}", ret);
                        if (ret != 0)
                        {
                            return ret; // kein Zertifikat verwendet
                        }
                    }
                }
                else if (ResourceConnection.DetectConnectionType() == ResourceConnection.ConnectionType.WebConnection)
                {
                    // On a web connection with the alternative-certificate toggle checked, a
                    // CertInfo with Id "1" is attached, the same as in RechtBeantragen.
                    if (barCheckItemAbweichendesZertifikat.Checked)
                    {
                        // für abweichendes Zertifikat im Offlinezugriff
                        vastHelper.Certificate = new CertInfo { Id = "1" }; // wird vom LocalConnection Dienst ignoriert
                    }
                }

                IList<AbholungAttribute> abholList = new List<AbholungAttribute>();

                // Only Genehmigt records are turned into retrieval entries. Each one carries the
                // client number, tax ID, item ID and the year from the year field.
                foreach (var recht in antragsListe.Where(v => v.Status == AntragsStatus.Genehmigt))
                {
                        AbholungAttribute abh = new AbholungAttribute
                        {
                            MandantNr = recht.MandantNr,
                            Idnr = recht.SteuerId,
                            PeriodOfAssessment = this.barEditItem1.EditValue.ToString(),
                            ItemId = recht.ItemId
                        };
                        abholList.Add(abh);
                }

                Static.Trace.TraceInformation($"Anzahl Abholungen: {antragsListe.Count()}");
                // The error list is cleared again here, so it holds only the lines from these
                // batches.
                this._fehlerList.Clear();

                // On a local connection at most 100 entries go into one request.
                int requestSize = 100; // Anzahl Abfragen, die in eine POZ Anfrage gepackt werden darf, Finanzverwaltung kann mehr als 200
                // On a web connection the batch size has no limit, so all entries are sent in one
                // request.
                if (ResourceConnection.DetectConnectionType() == ResourceConnection.ConnectionType.WebConnection)
                {
                    // keine Einschränkung in Anzahl Abfragen, aber keine Unterstützung von ABHOLUNG_EBELEG von Online über ELSTER
                    requestSize = int.MaxValue;
                }

                // When there are more records than the batch size, a notice is shown before the
                // batches are sent.
                if (antragsListe.Count() <= requestSize ||
                    MessageBox.Show(Properties.Resources.VastBRMControl_barButtonItemBelegabruf_ItemClick_Die_Anzahl_der_Personen_beträgt_mehr_als_100_) == DialogResult.OK)
                { // Jede SmartCard hat eigenen Steuerberaterschlüssel, so dass die jeweilige Abholung entsprechend dekodiert werden muss.

                    this.UseWaitCursor = true;

                    // Example with 250 Genehmigt records on a local connection: i runs 0, 1 and 2,
                    // sending entries 0–99, 100–199 and 200–249. The loop ends early as soon as a
                    // batch returns non-zero.
                    for (int i = 0; ret == 0 && i * requestSize < antragsListe.Count(); i++)
                    {
                        string xmlRes = string.Empty;
                        // _fehlerList is passed by ref, so every batch adds its result lines to
                        // the same list that RowStyle and the caller read.
                        ret = vastHelper.AbholungPOZ(
                            abholList
                            .Skip(i * requestSize)
                            .Take(requestSize)
                            .ToList(), ref xmlRes, ref this._fehlerList);
                        Static.Trace.TraceInformation("vastHelper.AbholungPOZ() returned: {0}", ret);

                        if (ret == 0)
                        {
                            if (IniAccess.GetLokalenWert("debug", "DumpVastBRM", 0, "todebug.ini", false) == 1)
                            {
                                // With the debug switch on, the XML of each successful batch is
                                // written to the same temp file, so only the last batch remains.
                                using (StreamWriter file = new StreamWriter(Path.GetTempPath() + "\\returnxml.xml"))
                                {
                                    file.Write(xmlRes);
                                }
                            }
                        }
                    }

                    // The wait cursor is reset only on the normal path; an exception in a batch
                    // leaves it switched on.
                    this.UseWaitCursor = false;
                }
            }

            return ret;
        }

        /// <summary>
        /// Anträge stellen
        /// </summary>
        /// <param name="antragsListe"></param>
        /// <returns><c> 0 </c> wenn alle Schritte erfolgreich durchgeführt wurden, <c>
        /// non-zero, but positive </c> wenn Transaktion nicht erfolgreich war, <c> negativ </c> wenn Fehler im Programmablauf
        /// auftraten.</returns>
        private int RechtBeantragen(int options, IEnumerable<IVastRecht> antragsListe)
        {
            // SpezRechtAntrag	sRECHT_ANTRAG_V1_0
            Static.Trace.TraceInformation("RechtBeantragen() Start");
            // -99 is returned only if no later step assigns a value.
            int erg = -99;

            using (VastHelper vastHelper = new VastHelper())
            {
                // A local connection requires a certificate chosen by the user; any non-zero
                // result is returned without sending a request.
                if (ResourceConnection.DetectConnectionType() == ResourceConnection.ConnectionType.LocalConnection)
                {
                    erg = Static.SelectCert(this, vastHelper);
                    if (erg != 0)
                    {
                        return erg; // kein Zertifikat verwendet
                    }
                }
                else if (ResourceConnection.DetectConnectionType() == ResourceConnection.ConnectionType.WebConnection)
                {
                    if (barCheckItemAbweichendesZertifikat.Checked)
                    {
                        // für abweichendes Zertifikat im Onlinezugriff
                        vastHelper.Certificate = new CertInfo { Id = "1" }; // wird vom LocalConnection Dienst ignoriert
                    }
                }

                this._fehlerList.Clear(); 
                // The last argument names the request type to send. The options value comes from
                // the caller and is passed on unchanged.
                erg = vastHelper.ElsterVastBRM(options, antragsListe, this._fehlerList, "SpezRechtAntrag");
                Static.Trace.TraceInformation("vastHelper.ElsterVastBRM() returned: {0}", erg);

                // Result lines are shown here, inside the helper's using block. A success box
                // appears only when every line contains "0;OK".
                if (this._fehlerList.Count > 0)
                {
                    const string Caption = "VaSt Berechtigungen beantragen";
                    string success = "0;OK";
                    if (this._fehlerList.All(s => s.Contains(success)))
                    {
                        MessageBox.Show("Die Berechtigungen wurden erfolgreich beantragt.", Caption);
                    }
                    else
                    {
                        using (var fehlerDlg = new FehlerDialog(Caption, this._fehlerList))
                        {
                            fehlerDlg.ShowDialog(this);
                        }
                    }
                }
            }

            // The ElsterVastBRM return code goes back to the caller, which ignores it.
            return erg;
        }

        /// <summary>
        /// Anträge stornieren
        /// </summary>
        /// <param name="antragsListe"></param>
        /// <returns><c> 0 </c> wenn alle Schritte erfolgreich durchgeführt wurden, <c>
        /// non-zero, but positive </c> wenn Transaktion nicht erfolgreich war, <c> negativ </c> wenn Fehler im Programmablauf
        /// auftraten.</returns>
        private int RechtStornieren(int options, IEnumerable<IVastRecht> antragsListe)
        {
            // SpezRechtStorno	sRECHT_STORNO_V1_0
            Static.Trace.TraceInformation("RechtStornieren() Start");
            int erg = -99;

            using (VastHelper vastHelper = new VastHelper())
            {

                // On a local connection the certificate is taken from the records, not from a
                // picker. Records without a CertGuid are ignored for this check.
                if (ResourceConnection.DetectConnectionType() == ResourceConnection.ConnectionType.LocalConnection)
                {
                    // Zertifikat muss bekannt sein
                    var certGuidList = antragsListe.Where(antrag => !string.IsNullOrEmpty(antrag.CertGuid)).Select(antrag => antrag.CertGuid);
                    // A second distinct GUID means the requests were made with different
                    // certificates. The user is warned and nothing is sent.
                    if (certGuidList.Distinct().ElementAtOrDefault(1) != null)
                    {
                        MessageBox.Show(Properties.Resources.FreischaltDialog_simpleButton1_Click_Die_Anträge_wurden_mit_verschiedenen_Zertifikaten_gestellt,
                            "Hinweis", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        // The value returned here is still -99.
                        return erg;
                    }
                    // Zertifikatsauswahl
                    if (certGuidList.Any())
                    {
                        // With exactly one GUID that certificate is selected. With none, no
                        // certificate is selected here before the call.
                        vastHelper.SelectCert(certGuidList.Distinct().First());
                    }
                }
                else if (ResourceConnection.DetectConnectionType() == ResourceConnection.ConnectionType.WebConnection)
                {
                    // On a web connection the alternative-certificate toggle works the same way as
                    // for new requests.
                    if (barCheckItemAbweichendesZertifikat.Checked)
                    {
                        // für abweichendes Zertifikat im Onlinezugriff
                        vastHelper.Certificate = new CertInfo { Id = "1" }; // wird vom LocalConnection Dienst ignoriert
                    }
                }

                this._fehlerList.Clear();
                // Same call as in RechtBeantragen, but with the cancellation request type.
                erg = vastHelper.ElsterVastBRM(options, antragsListe, this._fehlerList, "SpezRechtStorno");
                Static.Trace.TraceInformation("vastHelper.ElsterVastBRM() returned: {0}", erg);

                // The result summary follows the same rule as for new requests: success only when
                // every line contains "0;OK".
                if (this._fehlerList.Count > 0)
                {
                    const string Caption = "VaSt Berechtigungen stornieren";
                    string success = "0;OK";
                    if (this._fehlerList.All(s => s.Contains(success)))
                    {
                        MessageBox.Show("Die Berechtigungen wurden erfolgreich storniert.", Caption);
                    }
                    else
                    {
                        using (var fehlerDlg = new FehlerDialog(Caption, this._fehlerList))
                        {
                            fehlerDlg.ShowDialog(this);
                        }
                    }
                }
            }

            return erg;
        }

        ///<summary>
        /// GridView einfrieren
        ///</summary>
        protected internal void FreezeGrid()
        {
            // Repeated calls while the grid is frozen keep the first snapshot. Each freeze must be
            // paired with UnfreezeGrid.
            if (this._gridControlBuffer == null)
            {
                // The bitmap matches the grid's current size, and the grid is rendered into it
                // once. Resizing while frozen is not reflected in the snapshot.
                this._gridControlBuffer = new Bitmap(this.gridControl1.Width, this.gridControl1.Height);
                this.gridControl1.DrawToBitmap(this._gridControlBuffer, new Rectangle(Point.Empty, this.gridControl1.Size));
                // This adds a second subscription on top of the one from InitializeComponent.
                this.gridControl1.Paint += gridControl1_Paint;
            }
        }

        ///<summary>
        /// GridView auftauen
        ///</summary>
        protected internal void UnfreezeGrid()
        {
            if (this._gridControlBuffer != null)
            {
                // Removes one subscription and drops the buffer. The remaining handler then draws
                // nothing, so the live grid shows again.
                this.gridControl1.Paint -= gridControl1_Paint;
                this._gridControlBuffer = null;
            }
        }

        /// <summary>
        /// Sets the same status on every given record, saves each one right away, then rebinds once
        /// and shows the collected save messages.
        /// </summary>
        protected internal void ChangeStatus(IEnumerable<IVastRecht> antraege, AntragsStatus status)
        {
            foreach (IVastRecht recht in antraege)
            {
                recht.Status = status;
                // Setting Offen also stamps the current time as the request date, as the grid edit
                // does.
                if (status == AntragsStatus.Offen)
                {
                    recht.Antragsdatum = DateTime.Now;
                }

                this._viewModel.SaveRecht(recht);
            }
            // One rebind after the loop avoids a refresh per record.
            this.bindingSource1.ResetBindings(false);

            // Messages are read once after all saves, so one dialog lists the problems for the
            // whole batch.
            var messages = this._viewModel.GetMessages();
            if (messages != null && messages.Count > 0)
            {
                using (var fehlerDlg = new FehlerDialog("VaSt Status speichern", messages))
                {
                    fehlerDlg.ShowDialog(this);
                }
            }
        }

        /// <summary>
        /// Setzt den VDB Typ in einem oder mehreren VaSt Anträgen
        /// </summary>
        /// <param name="antraege">VaSt Anträge</param>
        /// <param name="typ">vdb Typ: 0 = leer, 1 = Neuanlage, 2 = Änderung, 3 = Löschung (siehe auch SchnittstellenInfo Anlage 1) </param>
        protected internal void ChangeVDBTyp(IEnumerable<IVastRecht> antraege, int typ)
        {
            foreach (IVastRecht recht in antraege)
            {
                // The types are 0 to 3, the same values the VDB-Typ lookup in BuildUp shows. Every
                // record is saved as soon as its type is set.
                recht.Aenderungstyp = typ;
                this._viewModel.SaveRecht(recht);
            }
            // The grid is rebound once, and save messages are shown in one dialog after the loop.
            this.bindingSource1.ResetBindings(false);

            var messages = this._viewModel.GetMessages();
            if (messages != null && messages.Count > 0)
            {
                using (var fehlerDlg = new FehlerDialog("VaSt VDBTyp speichern", messages))
                {
                    fehlerDlg.ShowDialog(this);
                }
            }
        }

        /// <summary>
        /// Gibt die verwendeten Ressourcen frei.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only the designer container is disposed here; the view model is disposed in
            // TearDown.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The base class releases the window handle and the child controls.
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer setup: creates the grid with its columns and editors, the toolbar with the main
        /// menu and bulk-change submenus, and the row context menu. It also wires every event
        /// handler used above, including the permanent gridControl1 Paint handler used for
        /// freezing.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            DevExpress.Utils.SuperToolTip superToolTip1 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem1 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem1 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip2 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem2 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem2 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem3 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.SuperToolTip superToolTip3 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem4 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem3 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip4 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem5 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem4 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.ToolTipSeparatorItem toolTipSeparatorItem1 = new DevExpress.Utils.ToolTipSeparatorItem();
            DevExpress.Utils.ToolTipItem toolTipItem5 = new DevExpress.Utils.ToolTipItem();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VastBRMControl));
            DevExpress.Utils.SuperToolTip superToolTip5 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem6 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem6 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem7 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.SuperToolTip superToolTip6 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem8 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem7 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip7 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem9 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem8 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem10 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.SuperToolTip superToolTip8 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem11 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem9 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip9 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem12 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem10 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip10 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem13 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem11 = new DevExpress.Utils.ToolTipItem();
            this.gridControl1 = new DevExpress.XtraGrid.GridControl();
            this.bindingSource1 = new System.Windows.Forms.BindingSource(this.components);
            this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridColumn1 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.gridColumn14 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn2 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemLookUpEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit();
            this.gridColumn3 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn4 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn5 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn6 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn7 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn8 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn9 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn10 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn11 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn12 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn13 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn15 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemLookUpEdit2 = new DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit();
            this.gridColumn16 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn17 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn18 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemTextEdit2 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
            this.bar1 = new DevExpress.XtraBars.Bar();
            this.barSubItem1 = new DevExpress.XtraBars.BarSubItem();
            this.barButtonItemBelegabruf = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemAdd = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemDelete = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemRechtBeantragen = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemRechtFreischalten = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemStorno = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemAbrufRechteListe = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemVdbExport = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemBeleganzeige = new DevExpress.XtraBars.BarButtonItem();
            this.barCheckItemAbweichendesZertifikat = new DevExpress.XtraBars.BarCheckItem();
            this.barEditItem1 = new DevExpress.XtraBars.BarEditItem();
            this.repositoryItemSpinEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.barSubItem2 = new DevExpress.XtraBars.BarSubItem();
            this.barSubItemStatus = new DevExpress.XtraBars.BarSubItem();
            this.barButtonItemNichtBeantragt = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemStatusOffen = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemStatusGenehmigt = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemStatusAbgelehnt = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemStatusStorniert = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemStatusIgnoriert = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemStatusAbgelaufen = new DevExpress.XtraBars.BarButtonItem();
            this.barSubItem3 = new DevExpress.XtraBars.BarSubItem();
            this.barButtonItemLeer = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemNeuanlage = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemAenderung = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemLoeschen = new DevExpress.XtraBars.BarButtonItem();
            this.bar3 = new DevExpress.XtraBars.Bar();
            this.barAndDockingController1 = new DevExpress.XtraBars.BarAndDockingController(this.components);
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.DorrinexImageCollection = new Dorrinex.Resources.ImageCollections.ResourceImageCollection();
            this.barButtonItem2 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem3 = new DevExpress.XtraBars.BarButtonItem();
            this.dxErrorProvider1 = new DevExpress.XtraEditors.DXErrorProvider.DXErrorProvider(this.components);
            this.gridProfileController1 = new Dorrinex.Windows.DX.GridProfileController(this.components);
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.reorganisierenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.switchToVdbToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemLookUpEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemLookUpEdit2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barAndDockingController1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DorrinexImageCollection)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dxErrorProvider1)).BeginInit();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // gridControl1
            // 
            this.gridControl1.DataSource = this.bindingSource1;
            this.gridControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridControl1.EmbeddedNavigator.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.gridProfileController1.SetEnableProfiles(this.gridControl1, true);
            this.gridProfileController1.SetGlobaleAnsichten_Recht_Projekt(this.gridControl1, "");
            this.gridProfileController1.SetGlobaleAnsichten_Recht_Rechtname(this.gridControl1, "");
            this.gridControl1.Location = new System.Drawing.Point(0, 40);
            this.gridControl1.MainView = this.gridView1;
            this.gridControl1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.gridControl1.Name = "gridControl1";
            this.gridControl1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemLookUpEdit1,
            this.repositoryItemLookUpEdit2,
            this.repositoryItemTextEdit1,
            this.repositoryItemTextEdit2});
            this.gridProfileController1.SetShowExtendedFiltering(this.gridControl1, true);
            this.gridControl1.Size = new System.Drawing.Size(1288, 597);
            this.gridControl1.TabIndex = 0;
            this.gridControl1.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView1});
            this.gridControl1.Paint += new System.Windows.Forms.PaintEventHandler(this.gridControl1_Paint);
            // 
            // gridView1
            // 
            this.gridView1.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gridColumn1,
            this.gridColumn14,
            this.gridColumn2,
            this.gridColumn3,
            this.gridColumn4,
            this.gridColumn5,
            this.gridColumn6,
            this.gridColumn7,
            this.gridColumn8,
            this.gridColumn9,
            this.gridColumn10,
            this.gridColumn11,
            this.gridColumn12,
            this.gridColumn13,
            this.gridColumn15,
            this.gridColumn16,
            this.gridColumn17,
            this.gridColumn18});
            this.gridView1.DetailHeight = 431;
            this.gridView1.GridControl = this.gridControl1;
            this.gridView1.Name = "gridView1";
            this.gridView1.OptionsCustomization.AllowGroup = false;
            this.gridView1.OptionsSelection.MultiSelect = true;
            this.gridView1.OptionsView.ColumnAutoWidth = false;
            this.gridView1.OptionsView.EnableAppearanceEvenRow = true;
            this.gridView1.OptionsView.ShowAutoFilterRow = true;
            this.gridView1.OptionsView.ShowGroupPanel = false;
            this.gridView1.SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] {
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.gridColumn14, DevExpress.Data.ColumnSortOrder.Ascending)});
            this.gridView1.RowCellStyle += new DevExpress.XtraGrid.Views.Grid.RowCellStyleEventHandler(this.gridView1_RowCellStyle);
            this.gridView1.RowStyle += new DevExpress.XtraGrid.Views.Grid.RowStyleEventHandler(this.gridView1_RowStyle);
            this.gridView1.PopupMenuShowing += new DevExpress.XtraGrid.Views.Grid.PopupMenuShowingEventHandler(this.gridView1_PopupMenuShowing);
            this.gridView1.CellValueChanged += new DevExpress.XtraGrid.Views.Base.CellValueChangedEventHandler(this.gridView1_CellValueChanged);
            this.gridView1.CustomUnboundColumnData += new DevExpress.XtraGrid.Views.Base.CustomColumnDataEventHandler(this.gridView1_CustomUnboundColumnData);
            this.gridView1.CustomColumnDisplayText += new DevExpress.XtraGrid.Views.Base.CustomColumnDisplayTextEventHandler(this.gridView1_CustomColumnDisplayText);
            // 
            // gridColumn1
            // 
            this.gridColumn1.Caption = "SteuerId";
            this.gridColumn1.ColumnEdit = this.repositoryItemTextEdit1;
            this.gridColumn1.FieldName = "SteuerId";
            this.gridColumn1.MinWidth = 23;
            this.gridColumn1.Name = "gridColumn1";
            this.gridColumn1.OptionsColumn.AllowEdit = false;
            this.gridColumn1.Visible = true;
            this.gridColumn1.VisibleIndex = 2;
            this.gridColumn1.Width = 105;
            // 
            // repositoryItemTextEdit1
            // 
            this.repositoryItemTextEdit1.AutoHeight = false;
            this.repositoryItemTextEdit1.Mask.EditMask = "99 999 999 999";
            this.repositoryItemTextEdit1.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Simple;
            this.repositoryItemTextEdit1.Mask.UseMaskAsDisplayFormat = true;
            this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
            // 
            // gridColumn14
            // 
            this.gridColumn14.Caption = "Name";
            this.gridColumn14.FieldName = "DisplayName";
            this.gridColumn14.MinWidth = 23;
            this.gridColumn14.Name = "gridColumn14";
            this.gridColumn14.OptionsColumn.AllowEdit = false;
            this.gridColumn14.UnboundType = DevExpress.Data.UnboundColumnType.String;
            this.gridColumn14.Visible = true;
            this.gridColumn14.VisibleIndex = 1;
            this.gridColumn14.Width = 286;
            // 
            // gridColumn2
            // 
            this.gridColumn2.Caption = "Status";
            this.gridColumn2.ColumnEdit = this.repositoryItemLookUpEdit1;
            this.gridColumn2.FieldName = "Status";
            this.gridColumn2.MinWidth = 23;
            this.gridColumn2.Name = "gridColumn2";
            this.gridColumn2.Visible = true;
            this.gridColumn2.VisibleIndex = 4;
            this.gridColumn2.Width = 77;
            // 
            // repositoryItemLookUpEdit1
            // 
            this.repositoryItemLookUpEdit1.AutoHeight = false;
            this.repositoryItemLookUpEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemLookUpEdit1.Name = "repositoryItemLookUpEdit1";
            // 
            // gridColumn3
            // 
            this.gridColumn3.Caption = "Antragsdatum";
            this.gridColumn3.DisplayFormat.FormatString = "d";
            this.gridColumn3.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.gridColumn3.FieldName = "Antragsdatum";
            this.gridColumn3.MinWidth = 23;
            this.gridColumn3.Name = "gridColumn3";
            this.gridColumn3.OptionsColumn.AllowEdit = false;
            this.gridColumn3.Visible = true;
            this.gridColumn3.VisibleIndex = 7;
            this.gridColumn3.Width = 105;
            // 
            // gridColumn4
            // 
            this.gridColumn4.Caption = "Art des Rechts";
            this.gridColumn4.FieldName = "ArtdesRechts";
            this.gridColumn4.MinWidth = 23;
            this.gridColumn4.Name = "gridColumn4";
            this.gridColumn4.OptionsColumn.AllowEdit = false;
            this.gridColumn4.Width = 108;
            // 
            // gridColumn5
            // 
            this.gridColumn5.Caption = "Gültigkeitsdauer";
            this.gridColumn5.FieldName = "Gueltigkeitsdauer";
            this.gridColumn5.MinWidth = 23;
            this.gridColumn5.Name = "gridColumn5";
            this.gridColumn5.OptionsColumn.AllowEdit = false;
            this.gridColumn5.Width = 77;
            // 
            // gridColumn6
            // 
            this.gridColumn6.Caption = "Ordnungsbegriff";
            this.gridColumn6.FieldName = "Ordnungsbegriff";
            this.gridColumn6.MinWidth = 23;
            this.gridColumn6.Name = "gridColumn6";
            this.gridColumn6.OptionsColumn.AllowEdit = false;
            this.gridColumn6.Visible = true;
            this.gridColumn6.VisibleIndex = 11;
            this.gridColumn6.Width = 187;
            // 
            // gridColumn7
            // 
            this.gridColumn7.Caption = "Mandant";
            this.gridColumn7.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.gridColumn7.FieldName = "MandantNr";
            this.gridColumn7.MinWidth = 23;
            this.gridColumn7.Name = "gridColumn7";
            this.gridColumn7.OptionsColumn.AllowEdit = false;
            this.gridColumn7.Visible = true;
            this.gridColumn7.VisibleIndex = 0;
            this.gridColumn7.Width = 63;
            // 
            // gridColumn8
            // 
            this.gridColumn8.Caption = "Geburtsdatum";
            this.gridColumn8.DisplayFormat.FormatString = "d";
            this.gridColumn8.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.gridColumn8.FieldName = "Geburtstag";
            this.gridColumn8.MinWidth = 23;
            this.gridColumn8.Name = "gridColumn8";
            this.gridColumn8.OptionsColumn.AllowEdit = false;
            this.gridColumn8.Visible = true;
            this.gridColumn8.VisibleIndex = 3;
            this.gridColumn8.Width = 105;
            // 
            // gridColumn9
            // 
            this.gridColumn9.Caption = "Transferticket";
            this.gridColumn9.FieldName = "Transferticket";
            this.gridColumn9.MinWidth = 23;
            this.gridColumn9.Name = "gridColumn9";
            this.gridColumn9.OptionsColumn.AllowEdit = false;
            this.gridColumn9.Visible = true;
            this.gridColumn9.VisibleIndex = 12;
            this.gridColumn9.Width = 157;
            // 
            // gridColumn10
            // 
            this.gridColumn10.Caption = "Fehlertext";
            this.gridColumn10.FieldName = "Fehler";
            this.gridColumn10.MinWidth = 23;
            this.gridColumn10.Name = "gridColumn10";
            this.gridColumn10.OptionsColumn.AllowEdit = false;
            this.gridColumn10.Width = 68;
            // 
            // gridColumn11
            // 
            this.gridColumn11.Caption = "AntragsId";
            this.gridColumn11.FieldName = "AntragsId";
            this.gridColumn11.MinWidth = 23;
            this.gridColumn11.Name = "gridColumn11";
            this.gridColumn11.OptionsColumn.AllowEdit = false;
            this.gridColumn11.Visible = true;
            this.gridColumn11.VisibleIndex = 13;
            this.gridColumn11.Width = 222;
            // 
            // gridColumn12
            // 
            this.gridColumn12.Caption = "bearbeitet von";
            this.gridColumn12.FieldName = "BearbeitetVon";
            this.gridColumn12.MinWidth = 23;
            this.gridColumn12.Name = "gridColumn12";
            this.gridColumn12.OptionsColumn.AllowEdit = false;
            this.gridColumn12.Visible = true;
            this.gridColumn12.VisibleIndex = 8;
            this.gridColumn12.Width = 111;
            // 
            // gridColumn13
            // 
            this.gridColumn13.Caption = "bearbeitet am";
            this.gridColumn13.DisplayFormat.FormatString = "G";
            this.gridColumn13.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.gridColumn13.FieldName = "BearbeitetAm";
            this.gridColumn13.MinWidth = 23;
            this.gridColumn13.Name = "gridColumn13";
            this.gridColumn13.OptionsColumn.AllowEdit = false;
            this.gridColumn13.Visible = true;
            this.gridColumn13.VisibleIndex = 9;
            this.gridColumn13.Width = 128;
            // 
            // gridColumn15
            // 
            this.gridColumn15.Caption = "VDB-Typ";
            this.gridColumn15.ColumnEdit = this.repositoryItemLookUpEdit2;
            this.gridColumn15.FieldName = "Aenderungstyp";
            this.gridColumn15.MinWidth = 23;
            this.gridColumn15.Name = "gridColumn15";
            this.gridColumn15.Visible = true;
            this.gridColumn15.VisibleIndex = 5;
            this.gridColumn15.Width = 87;
            // 
            // repositoryItemLookUpEdit2
            // 
            this.repositoryItemLookUpEdit2.AutoHeight = false;
            this.repositoryItemLookUpEdit2.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemLookUpEdit2.Name = "repositoryItemLookUpEdit2";
            // 
            // gridColumn16
            // 
            this.gridColumn16.Caption = "Zertifikat";
            this.gridColumn16.FieldName = "CertGuid";
            this.gridColumn16.FilterMode = DevExpress.XtraGrid.ColumnFilterMode.DisplayText;
            this.gridColumn16.MinWidth = 23;
            this.gridColumn16.Name = "gridColumn16";
            this.gridColumn16.OptionsColumn.AllowEdit = false;
            this.gridColumn16.Visible = true;
            this.gridColumn16.VisibleIndex = 6;
            this.gridColumn16.Width = 87;
            // 
            // gridColumn17
            // 
            this.gridColumn17.Caption = "letzter Belegabruf";
            this.gridColumn17.DisplayFormat.FormatString = "G";
            this.gridColumn17.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.gridColumn17.FieldName = "LetzterBelegabruf";
            this.gridColumn17.MinWidth = 23;
            this.gridColumn17.Name = "gridColumn17";
            this.gridColumn17.OptionsColumn.AllowEdit = false;
            this.gridColumn17.Visible = true;
            this.gridColumn17.VisibleIndex = 10;
            this.gridColumn17.Width = 124;
            // 
            // gridColumn18
            // 
            this.gridColumn18.Caption = "Freischaltcode";
            this.gridColumn18.ColumnEdit = this.repositoryItemTextEdit2;
            this.gridColumn18.FieldName = "Freischaltcode";
            this.gridColumn18.MinWidth = 23;
            this.gridColumn18.Name = "gridColumn18";
            this.gridColumn18.OptionsColumn.AllowEdit = false;
            this.gridColumn18.Width = 87;
            // 
            // repositoryItemTextEdit2
            // 
            this.repositoryItemTextEdit2.AutoHeight = false;
            this.repositoryItemTextEdit2.Mask.EditMask = ">AAAA-AAAA-AAAA";
            this.repositoryItemTextEdit2.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Simple;
            this.repositoryItemTextEdit2.Name = "repositoryItemTextEdit2";
            // 
            // barManager1
            // 
            this.barManager1.AllowCustomization = false;
            this.barManager1.AllowMoveBarOnToolbar = false;
            this.barManager1.AllowQuickCustomization = false;
            this.barManager1.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.bar1,
            this.bar3});
            this.barManager1.Controller = this.barAndDockingController1;
            this.barManager1.DockControls.Add(this.barDockControlTop);
            this.barManager1.DockControls.Add(this.barDockControlBottom);
            this.barManager1.DockControls.Add(this.barDockControlLeft);
            this.barManager1.DockControls.Add(this.barDockControlRight);
            this.barManager1.Form = this;
            this.barManager1.Images = this.DorrinexImageCollection;
            this.barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.barButtonItemRechtBeantragen,
            this.barButtonItemRechtFreischalten,
            this.barButtonItemDelete,
            this.barSubItem1,
            this.barButtonItemBelegabruf,
            this.barButtonItemVdbExport,
            this.barButtonItemAbrufRechteListe,
            this.barButtonItemAdd,
            this.barEditItem1,
            this.barSubItem2,
            this.barSubItemStatus,
            this.barButtonItemStatusOffen,
            this.barButtonItemNichtBeantragt,
            this.barButtonItemStatusGenehmigt,
            this.barButtonItemStatusAbgelehnt,
            this.barButtonItemStatusStorniert,
            this.barButtonItemStatusIgnoriert,
            this.barButtonItemStatusAbgelaufen,
            this.barButtonItemBeleganzeige,
            this.barCheckItemAbweichendesZertifikat,
            this.barButtonItemStorno,
            this.barSubItem3,
            this.barButtonItemNeuanlage,
            this.barButtonItem2,
            this.barButtonItem3,
            this.barButtonItemLoeschen,
            this.barButtonItemAenderung,
            this.barButtonItemLeer});
            this.barManager1.LargeImages = this.DorrinexImageCollection;
            this.barManager1.MaxItemId = 35;
            this.barManager1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemSpinEdit1});
            this.barManager1.StatusBar = this.bar3;
            // 
            // bar1
            // 
            this.bar1.BarName = "Tools";
            this.bar1.DockCol = 0;
            this.bar1.DockRow = 0;
            this.bar1.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.bar1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barSubItem1),
            new DevExpress.XtraBars.LinkPersistInfo(this.barEditItem1),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemBelegabruf),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemAdd, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemDelete),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemRechtBeantragen, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemRechtFreischalten),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemStorno),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemVdbExport, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.barSubItem2),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemBeleganzeige, true)});
            this.bar1.OptionsBar.AllowQuickCustomization = false;
            this.bar1.OptionsBar.DisableClose = true;
            this.bar1.OptionsBar.DisableCustomization = true;
            this.bar1.OptionsBar.DrawDragBorder = false;
            this.bar1.OptionsBar.UseWholeRow = true;
            this.bar1.Text = "Tools";
            // 
            // barSubItem1
            // 
            this.barSubItem1.Caption = "Menu";
            this.barSubItem1.Id = 3;
            this.barSubItem1.ImageOptions.ImageIndex = 54;
            this.barSubItem1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemBelegabruf),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemAdd, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemDelete),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemRechtBeantragen, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemRechtFreischalten),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemStorno),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemAbrufRechteListe),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemVdbExport, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemBeleganzeige, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.barCheckItemAbweichendesZertifikat)});
            this.barSubItem1.Name = "barSubItem1";
            this.barSubItem1.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            // 
            // barButtonItemBelegabruf
            // 
            this.barButtonItemBelegabruf.Caption = "Belegabruf";
            this.barButtonItemBelegabruf.Id = 4;
            this.barButtonItemBelegabruf.ImageOptions.ImageIndex = 630;
            this.barButtonItemBelegabruf.Name = "barButtonItemBelegabruf";
            toolTipTitleItem1.Text = "Belegabruf";
            toolTipItem1.LeftIndent = 6;
            toolTipItem1.Text = "Für die selektierten Einträge werden die Belege abgerufen.";
            superToolTip1.Items.Add(toolTipTitleItem1);
            superToolTip1.Items.Add(toolTipItem1);
            this.barButtonItemBelegabruf.SuperTip = superToolTip1;
            this.barButtonItemBelegabruf.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemBelegabruf_ItemClick);
            // 
            // barButtonItemAdd
            // 
            this.barButtonItemAdd.Caption = "Hinzufügen";
            this.barButtonItemAdd.Id = 7;
            this.barButtonItemAdd.ImageOptions.ImageIndex = 53;
            this.barButtonItemAdd.Name = "barButtonItemAdd";
            toolTipTitleItem2.Text = "Hinzufügen";
            toolTipItem2.LeftIndent = 6;
            toolTipItem2.Text = "Einen neuen Eintrag hinzufügen, für welchen man ein neues Recht beantragen möchte.";
            toolTipTitleItem3.LeftIndent = 6;
            toolTipTitleItem3.Text = "Öffnet den Mandantenauswahldialog.";
            superToolTip2.Items.Add(toolTipTitleItem2);
            superToolTip2.Items.Add(toolTipItem2);
            superToolTip2.Items.Add(toolTipTitleItem3);
            this.barButtonItemAdd.SuperTip = superToolTip2;
            this.barButtonItemAdd.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemAdd_ItemClick);
            // 
            // barButtonItemDelete
            // 
            this.barButtonItemDelete.Caption = "Löschen";
            this.barButtonItemDelete.Id = 2;
            this.barButtonItemDelete.ImageOptions.ImageIndex = 59;
            this.barButtonItemDelete.Name = "barButtonItemDelete";
            toolTipTitleItem4.Text = "Löschen";
            toolTipItem3.LeftIndent = 6;
            toolTipItem3.Text = "Löscht die aktuell selektierten Rechte.";
            superToolTip3.Items.Add(toolTipTitleItem4);
            superToolTip3.Items.Add(toolTipItem3);
            this.barButtonItemDelete.SuperTip = superToolTip3;
            this.barButtonItemDelete.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemDelete_ItemClick);
            // 
            // barButtonItemRechtBeantragen
            // 
            this.barButtonItemRechtBeantragen.Caption = "Recht beantragen";
            this.barButtonItemRechtBeantragen.Id = 0;
            this.barButtonItemRechtBeantragen.ImageOptions.ImageIndex = 629;
            this.barButtonItemRechtBeantragen.Name = "barButtonItemRechtBeantragen";
            toolTipTitleItem5.Text = "Recht beantragen";
            toolTipItem4.AllowHtmlText = DevExpress.Utils.DefaultBoolean.True;
            toolTipItem4.LeftIndent = 6;
            toolTipItem4.Text = "Antrag für eine Berechtigung zum Abruf der elektronischen Belege eines Dateninhabers stellen.";
            toolTipItem5.AllowHtmlText = DevExpress.Utils.DefaultBoolean.True;
            toolTipItem5.Text = resources.GetString("toolTipItem5.Text");
            superToolTip4.Items.Add(toolTipTitleItem5);
            superToolTip4.Items.Add(toolTipItem4);
            superToolTip4.Items.Add(toolTipSeparatorItem1);
            superToolTip4.Items.Add(toolTipItem5);
            this.barButtonItemRechtBeantragen.SuperTip = superToolTip4;
            this.barButtonItemRechtBeantragen.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemRechtBeantragen_ItemClick);
            // 
            // barButtonItemRechtFreischalten
            // 
            this.barButtonItemRechtFreischalten.Caption = "Recht freischalten";
            this.barButtonItemRechtFreischalten.Id = 1;
            this.barButtonItemRechtFreischalten.ImageOptions.ImageIndex = 628;
            this.barButtonItemRechtFreischalten.Name = "barButtonItemRechtFreischalten";
            toolTipTitleItem6.Text = "Recht freischalten";
            toolTipItem6.LeftIndent = 6;
            toolTipItem6.Text = "Freischaltung eines offenen Antrags im Rahmen des Ersatzverfahrens durch Eingabe des Freischaltcodes.";
            toolTipTitleItem7.LeftIndent = 6;
            toolTipTitleItem7.Text = "Öffnet einen Dialog, in welchem der Freischaltcode erfasst wird.";
            superToolTip5.Items.Add(toolTipTitleItem6);
            superToolTip5.Items.Add(toolTipItem6);
            superToolTip5.Items.Add(toolTipTitleItem7);
            this.barButtonItemRechtFreischalten.SuperTip = superToolTip5;
            this.barButtonItemRechtFreischalten.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemRechtFreischalten_ItemClick);
            // 
            // barButtonItemStorno
            // 
            this.barButtonItemStorno.Caption = "Recht stornieren";
            this.barButtonItemStorno.Id = 27;
            this.barButtonItemStorno.ImageOptions.ImageIndex = 649;
            this.barButtonItemStorno.Name = "barButtonItemStorno";
            toolTipTitleItem8.Text = "Recht stornieren";
            toolTipItem7.LeftIndent = 6;
            toolTipItem7.Text = "Eine erteilte Berechtigung zum Abruf der elektronischen Belege eines Dateninhabers stornieren.";
            superToolTip6.Items.Add(toolTipTitleItem8);
            superToolTip6.Items.Add(toolTipItem7);
            this.barButtonItemStorno.SuperTip = superToolTip6;
            this.barButtonItemStorno.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemStorno_ItemClick);
            // 
            // barButtonItemAbrufRechteListe
            // 
            this.barButtonItemAbrufRechteListe.Caption = "Abruf Rechteliste";
            this.barButtonItemAbrufRechteListe.Id = 6;
            this.barButtonItemAbrufRechteListe.Name = "barButtonItemAbrufRechteListe";
            this.barButtonItemAbrufRechteListe.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            this.barButtonItemAbrufRechteListe.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemAbrufRechteListe_ItemClick);
            // 
            // barButtonItemVdbExport
            // 
            this.barButtonItemVdbExport.Caption = "VDB Export";
            this.barButtonItemVdbExport.Id = 5;
            this.barButtonItemVdbExport.ImageOptions.ImageIndex = 627;
            this.barButtonItemVdbExport.Name = "barButtonItemVdbExport";
            toolTipTitleItem9.Text = "VDB Export";
            toolTipItem8.LeftIndent = 6;
            toolTipItem8.Text = "Die selektierten Einträge werden zum Import in die Vollmachtsdatenbank bereitgestellt.";
            toolTipTitleItem10.LeftIndent = 6;
            toolTipTitleItem10.Text = "Öffnet den 'Datei speichern' Dialog.";
            superToolTip7.Items.Add(toolTipTitleItem9);
            superToolTip7.Items.Add(toolTipItem8);
            superToolTip7.Items.Add(toolTipTitleItem10);
            this.barButtonItemVdbExport.SuperTip = superToolTip7;
            this.barButtonItemVdbExport.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemVdbExport_ItemClick);
            // 
            // barButtonItemBeleganzeige
            // 
            this.barButtonItemBeleganzeige.Caption = "Beleganzeige";
            this.barButtonItemBeleganzeige.Id = 25;
            this.barButtonItemBeleganzeige.ImageOptions.ImageIndex = 640;
            this.barButtonItemBeleganzeige.Name = "barButtonItemBeleganzeige";
            toolTipTitleItem11.Text = "Beleganzeige";
            toolTipItem9.LeftIndent = 6;
            toolTipItem9.Text = "Für die selektierten Einträge werden die abgerufenen Belege angezeigt.";
            superToolTip8.Items.Add(toolTipTitleItem11);
            superToolTip8.Items.Add(toolTipItem9);
            this.barButtonItemBeleganzeige.SuperTip = superToolTip8;
            this.barButtonItemBeleganzeige.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemBeleganzeige_ItemClick);
            // 
            // barCheckItemAbweichendesZertifikat
            // 
            this.barCheckItemAbweichendesZertifikat.Caption = "Abweichendes Zertifikat";
            this.barCheckItemAbweichendesZertifikat.Id = 26;
            this.barCheckItemAbweichendesZertifikat.Name = "barCheckItemAbweichendesZertifikat";
            // 
            // barEditItem1
            // 
            this.barEditItem1.Caption = "Veranlagungsjahr";
            this.barEditItem1.Edit = this.repositoryItemSpinEdit1;
            this.barEditItem1.EditWidth = 65;
            this.barEditItem1.Id = 8;
            this.barEditItem1.Name = "barEditItem1";
            toolTipTitleItem12.Text = "Belegabrufjahr";
            toolTipItem10.LeftIndent = 6;
            toolTipItem10.Text = "Für die letzten vier Veranlagungsjahre beginnend ab 2012 können Belege abgerufen werden.";
            superToolTip9.Items.Add(toolTipTitleItem12);
            superToolTip9.Items.Add(toolTipItem10);
            this.barEditItem1.SuperTip = superToolTip9;
            this.barEditItem1.ShowingEditor += new DevExpress.XtraBars.ItemCancelEventHandler(this.barEditItem1_ShowingEditor);
            // 
            // repositoryItemSpinEdit1
            // 
            this.repositoryItemSpinEdit1.AutoHeight = false;
            this.repositoryItemSpinEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.repositoryItemSpinEdit1.Name = "repositoryItemSpinEdit1";
            this.repositoryItemSpinEdit1.ValueChanged += new System.EventHandler(this.repositoryItemSpinEdit1_ValueChanged);
            // 
            // barSubItem2
            // 
            this.barSubItem2.Caption = "barSubItem2";
            this.barSubItem2.Id = 10;
            this.barSubItem2.ImageOptions.ImageIndex = 631;
            this.barSubItem2.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.barSubItemStatus, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph),
            new DevExpress.XtraBars.LinkPersistInfo(this.barSubItem3)});
            this.barSubItem2.Name = "barSubItem2";
            this.barSubItem2.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            toolTipTitleItem13.Text = "Mehrfachänderung";
            toolTipItem11.LeftIndent = 6;
            toolTipItem11.Text = "Setzt alle selektierten Anträge auf den ausgewählten Wert";
            superToolTip10.Items.Add(toolTipTitleItem13);
            superToolTip10.Items.Add(toolTipItem11);
            this.barSubItem2.SuperTip = superToolTip10;
            // 
            // barSubItemStatus
            // 
            this.barSubItemStatus.Caption = "Status";
            this.barSubItemStatus.Id = 11;
            this.barSubItemStatus.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemNichtBeantragt),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.barButtonItemStatusOffen, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemStatusGenehmigt),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemStatusAbgelehnt),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemStatusStorniert),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemStatusIgnoriert),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemStatusAbgelaufen)});
            this.barSubItemStatus.Name = "barSubItemStatus";
            this.barSubItemStatus.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.Caption;
            // 
            // barButtonItemNichtBeantragt
            // 
            this.barButtonItemNichtBeantragt.Caption = "Nicht beantragt";
            this.barButtonItemNichtBeantragt.Id = 19;
            this.barButtonItemNichtBeantragt.Name = "barButtonItemNichtBeantragt";
            this.barButtonItemNichtBeantragt.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.Caption;
            this.barButtonItemNichtBeantragt.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemNichtBeantragt_ItemClick);
            // 
            // barButtonItemStatusOffen
            // 
            this.barButtonItemStatusOffen.Caption = "Offen";
            this.barButtonItemStatusOffen.Id = 17;
            this.barButtonItemStatusOffen.Name = "barButtonItemStatusOffen";
            this.barButtonItemStatusOffen.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemStatusOffen_ItemClick);
            // 
            // barButtonItemStatusGenehmigt
            // 
            this.barButtonItemStatusGenehmigt.Caption = "Genehmigt";
            this.barButtonItemStatusGenehmigt.Id = 20;
            this.barButtonItemStatusGenehmigt.Name = "barButtonItemStatusGenehmigt";
            this.barButtonItemStatusGenehmigt.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemStatusGenehmigt_ItemClick);
            // 
            // barButtonItemStatusAbgelehnt
            // 
            this.barButtonItemStatusAbgelehnt.Caption = "Abgelehnt";
            this.barButtonItemStatusAbgelehnt.Id = 21;
            this.barButtonItemStatusAbgelehnt.Name = "barButtonItemStatusAbgelehnt";
            this.barButtonItemStatusAbgelehnt.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemStatusAbgelehnt_ItemClick);
            // 
            // barButtonItemStatusStorniert
            // 
            this.barButtonItemStatusStorniert.Caption = "Storniert";
            this.barButtonItemStatusStorniert.Id = 22;
            this.barButtonItemStatusStorniert.Name = "barButtonItemStatusStorniert";
            this.barButtonItemStatusStorniert.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemStatusStorniert_ItemClick);
            // 
            // barButtonItemStatusIgnoriert
            // 
            this.barButtonItemStatusIgnoriert.Caption = "Ignoriert";
            this.barButtonItemStatusIgnoriert.Id = 23;
            this.barButtonItemStatusIgnoriert.Name = "barButtonItemStatusIgnoriert";
            this.barButtonItemStatusIgnoriert.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemStatusIgnoriert_ItemClick);
            // 
            // barButtonItemStatusAbgelaufen
            // 
            this.barButtonItemStatusAbgelaufen.Caption = "Abgelaufen";
            this.barButtonItemStatusAbgelaufen.Id = 24;
            this.barButtonItemStatusAbgelaufen.Name = "barButtonItemStatusAbgelaufen";
            this.barButtonItemStatusAbgelaufen.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemStatusAbgelaufen_ItemClick);
            // 
            // barSubItem3
            // 
            this.barSubItem3.Caption = "VDB-Typ";
            this.barSubItem3.Id = 28;
            this.barSubItem3.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemLeer),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemNeuanlage),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemAenderung),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemLoeschen)});
            this.barSubItem3.Name = "barSubItem3";
            // 
            // barButtonItemLeer
            // 
            this.barButtonItemLeer.Id = 34;
            this.barButtonItemLeer.Name = "barButtonItemLeer";
            this.barButtonItemLeer.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemLeer_ItemClick);
            // 
            // barButtonItemNeuanlage
            // 
            this.barButtonItemNeuanlage.Caption = "Neuanlage";
            this.barButtonItemNeuanlage.Id = 29;
            this.barButtonItemNeuanlage.Name = "barButtonItemNeuanlage";
            this.barButtonItemNeuanlage.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemNeuanlage_ItemClick);
            // 
            // barButtonItemAenderung
            // 
            this.barButtonItemAenderung.Caption = "Änderung";
            this.barButtonItemAenderung.Id = 33;
            this.barButtonItemAenderung.Name = "barButtonItemAenderung";
            this.barButtonItemAenderung.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemAenderung_ItemClick);
            // 
            // barButtonItemLoeschen
            // 
            this.barButtonItemLoeschen.Caption = "Löschen";
            this.barButtonItemLoeschen.Id = 32;
            this.barButtonItemLoeschen.Name = "barButtonItemLoeschen";
            this.barButtonItemLoeschen.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemLoeschen_ItemClick);
            // 
            // bar3
            // 
            this.bar3.BarName = "Status bar";
            this.bar3.CanDockStyle = DevExpress.XtraBars.BarCanDockStyle.Bottom;
            this.bar3.DockCol = 0;
            this.bar3.DockRow = 0;
            this.bar3.DockStyle = DevExpress.XtraBars.BarDockStyle.Bottom;
            this.bar3.OptionsBar.AllowQuickCustomization = false;
            this.bar3.OptionsBar.DrawDragBorder = false;
            this.bar3.OptionsBar.UseWholeRow = true;
            this.bar3.Text = "Status bar";
            // 
            // barAndDockingController1
            // 
            this.barAndDockingController1.PropertiesDocking.ViewStyle = DevExpress.XtraBars.Docking2010.Views.DockingViewStyle.Light;
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            this.barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.barDockControlTop.Location = new System.Drawing.Point(0, 0);
            this.barDockControlTop.Manager = this.barManager1;
            this.barDockControlTop.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.barDockControlTop.Size = new System.Drawing.Size(1288, 40);
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            this.barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.barDockControlBottom.Location = new System.Drawing.Point(0, 637);
            this.barDockControlBottom.Manager = this.barManager1;
            this.barDockControlBottom.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.barDockControlBottom.Size = new System.Drawing.Size(1288, 20);
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            this.barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.barDockControlLeft.Location = new System.Drawing.Point(0, 40);
            this.barDockControlLeft.Manager = this.barManager1;
            this.barDockControlLeft.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.barDockControlLeft.Size = new System.Drawing.Size(0, 597);
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            this.barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.barDockControlRight.Location = new System.Drawing.Point(1288, 40);
            this.barDockControlRight.Manager = this.barManager1;
            this.barDockControlRight.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.barDockControlRight.Size = new System.Drawing.Size(0, 597);
            // 
            // DorrinexImageCollection
            // 
            this.DorrinexImageCollection.ImageSize = new System.Drawing.Size(30, 30);
            this.DorrinexImageCollection.ImageStream = null;
            this.DorrinexImageCollection.IsDpiAware = DevExpress.Utils.DefaultBoolean.True;
            this.DorrinexImageCollection.ListKey = "Images24";
            // 
            // barButtonItem2
            // 
            this.barButtonItem2.Caption = "Änderung";
            this.barButtonItem2.Id = 30;
            this.barButtonItem2.Name = "barButtonItem2";
            // 
            // barButtonItem3
            // 
            this.barButtonItem3.Caption = "Löschen";
            this.barButtonItem3.Id = 31;
            this.barButtonItem3.Name = "barButtonItem3";
            // 
            // dxErrorProvider1
            // 
            this.dxErrorProvider1.ContainerControl = this;
            // 
            // gridProfileController1
            // 
            this.gridProfileController1.CustomExportDataLocation = "";
            this.gridProfileController1.GridProfileLoaded += new System.EventHandler<Dorrinex.Windows.DX.GridProfileController.GridProfileLoadedEventArgs>(this.gridProfileController1_GridProfileLoaded);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.reorganisierenToolStripMenuItem,
            this.switchToVdbToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(260, 52);
            // 
            // reorganisierenToolStripMenuItem
            // 
            this.reorganisierenToolStripMenuItem.Name = "reorganisierenToolStripMenuItem";
            this.reorganisierenToolStripMenuItem.Size = new System.Drawing.Size(259, 24);
            this.reorganisierenToolStripMenuItem.Text = "Reorganisieren";
            this.reorganisierenToolStripMenuItem.Click += new System.EventHandler(this.ReorganisierenToolStripMenuItem_Click);
            // 
            // switchToVdbToolStripMenuItem
            // 
            this.switchToVdbToolStripMenuItem.Name = "switchToVdbToolStripMenuItem";
            this.switchToVdbToolStripMenuItem.Size = new System.Drawing.Size(259, 24);
            this.switchToVdbToolStripMenuItem.Text = "Wechsel auf VDB-Verfahren";
            this.switchToVdbToolStripMenuItem.Click += new System.EventHandler(this.SwitchToVdbToolStripMenuItem_Click);
            // 
            // VastBRMControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gridControl1);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Name = "VastBRMControl";
            this.Size = new System.Drawing.Size(1288, 657);
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemLookUpEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemLookUpEdit2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barAndDockingController1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DorrinexImageCollection)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dxErrorProvider1)).EndInit();
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
