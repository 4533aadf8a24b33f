/*
 * Hosts a DevExpress user control in a navigation frame and switches it between two layouts: a
 * tax-account query mode when the mode string is "Steuerkontoabfrage", and the Vollmachtsverwalter
 * layout for any other value. The constructor builds the designer components, creates the lookup
 * collections and, only if the session-less picker provider offers "MandantKanzlei", obtains a
 * multi-select picker. Initialize then sets toolbar, menu, filter and column visibility by mode
 * and by online or offline connection, fills a variables dictionary from its string arguments and
 * binds the rights list of a RechtViewModel. BuildUp publishes ViewTitle as the frame title,
 * subscribes to application events and fills the grid lookup editors with value/display tuples, so
 * the title reflects the chosen mode only when Initialize has run before it. CanClose never blocks
 * closing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using TraceSource = System.Diagnostics.TraceSource;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Dorrinex.Diagnostics;
using Dorrinex.Framework.Base;
using Dorrinex.ModelSystem;
using Dorrinex.ModelSystem.Contracts.Core;
using Dorrinex.ModelSystem.Runtime.Core;
using Dorrinex.Windows.DX;
using Common.Business.Global.Elster.VdbVvw;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraWaitForm;
using WeldeVia.Definitions;
using Common.UI.Global.Elster;

namespace Common.App.Global.Elster.VdbVvw
{
    /// <summary>
    /// Die Vollmachtsverwaltungsmaske besteht aus einem Split-Container. Oben wird eine Liste der Versender angezeigt,
    /// unten werten die zugehörigen Rechte angezeigt.
    /// </summary>
    public partial class VdbVvwControl : DevExpress.XtraEditors.XtraUserControl, ISupportControlNotification
    {
        /// <summary>
        /// Default caption; Initialize overwrites it per mode, and BuildUp sends whatever value it
        /// holds at that moment to the frame as the control title.
        /// </summary>
        private string ViewTitle = "Vollmachtsverwalter";

        /// <summary>
        /// Defines where the new control shall be placed in the Dorrinex frame.
        /// </summary>
        [Navigation(Uri = RootUri, PreferredView = ViewNames.Active)]
        public VdbVvwControl()
        {
            // Builds the designer-declared bars, grids, columns and editors; every later step in
            // Initialize and BuildUp configures these objects, so this call has to come first.
            this.InitializeComponent();

            // A readonly field can be assigned only in a constructor or initializer and has none,
            // so it is always null here and a fresh empty dictionary is always created.
            if (_certLookup == null)
            {
                _certLookup = new Dictionary<string, string>();
            }

            // Creates the list only if nothing assigned it earlier, so it is never null after
            // construction.
            if (_fehlerList == null)
            {
                _fehlerList = new List<string>();
            }

            // No provider name is chosen; the null is handed to the locator as it stands.
            string providerName = null;
            IObjectPickerProvider provider = ModelSystemServiceLocator.Instance.GetSessionlessProviderOrDefault<IObjectPickerProvider>(providerName);

            // The provider is cast directly, so it has to implement
            // IModelSystemObjectPickerProvider; the name test ignores case, so "mandantkanzlei" is
            // accepted as well.
            if (!((IModelSystemObjectPickerProvider)provider).PickerNames.Contains("MandantKanzlei", StringComparer.InvariantCultureIgnoreCase))
            {
                ((TraceSource)Static.Trace).TraceInformation(string.Format("Die Auswahl von {0} wird nicht unterstützt", (Object)"MandantKanzlei"));
                // Leaving here keeps the readonly _Picker null for the lifetime of the control, so
                // any use of the picker has to handle that case.
                return;
            }
            // Same name as the one checked above, so the picker asked for is the one the provider
            // listed.
            _Picker = ((IModelSystemObjectPickerProvider)provider).GetPicker("MandantKanzlei");
            // Allows several clients or offices to be chosen in one pick.
            _Picker.MultiSelectMode = true;
        }
        /// <summary>
        /// Assigned only in the constructor; null whenever the provider does not list
        /// "MandantKanzlei".
        /// </summary>
        readonly ObjectPicker _Picker;
        /// <summary>
        /// Readonly, so the reference created in the constructor stays for the control's lifetime
        /// while its entries can still change.
        /// </summary>
        readonly Dictionary<string, string> _certLookup;
        /// <summary>
        /// Rebuilt on every Initialize call; holds the mode flag under the title "StKto BRM", the
        /// raw client number under "mandant" and the file type text under "aktentype", and is
        /// handed to the view model when it is created.
        /// </summary>
        Dictionary<string, string> variablen;
        /// <summary>
        /// Created on the first Initialize call only; later calls rebind the same instance, so it
        /// keeps the variables dictionary from that first call.
        /// </summary>
        RechtViewModel _viewModel;
        IList<IVdbVvwRecht> _changedItems;
        /// <summary>
        /// Shared by the Navigation attribute on the constructor and by the title notification in
        /// BuildUp.
        /// </summary>
        const string RootUri = "dorrinex-net://Common/App/Global/Elster/VdbVvw";
        IList<String> _fehlerList;

        Bitmap _gridControlBuffer;

        /// <summary>
        /// Raw mode string from Initialize, stored unchanged.
        /// </summary>
        String _modus;

        /// <summary>
        /// Client number parsed in Initialize; stays 0 when an empty string is passed.
        /// </summary>
        UInt32 _mandantNr;

        /// <summary>
        /// Parsed from the file type text in Initialize; keeps the enum's default when an empty
        /// string is passed.
        /// </summary>
        AktenType _aktenType;

        private System.ComponentModel.IContainer components;
        private DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.XtraBars.Bar bar1;
        private DevExpress.XtraBars.BarButtonItem barButtonItemRechtBeantragen;
        private DevExpress.XtraBars.BarButtonItem barButtonItemRechtFreischalten;
        private DevExpress.XtraBars.Bar bar3;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraBars.BarSubItem barSubItem1;
        private DevExpress.XtraBars.BarButtonItem barButtonItemDelete;
        private Dorrinex.Resources.ImageCollections.ResourceImageCollection DorrinexImageCollection;
        /// <summary>
        /// Bound to the view model's rights list in Initialize and also used as the data source of
        /// dxErrorProvider1.
        /// </summary>
        private System.Windows.Forms.BindingSource bindingSource1;
        private DevExpress.XtraEditors.DXErrorProvider.DXErrorProvider dxErrorProvider1;
        /// <summary>
        /// Initialize gives this button a different caption, tooltip and click handler in
        /// Vollmachtsverwalter mode.
        /// </summary>
        private DevExpress.XtraBars.BarButtonItem barButtonItemBelegabruf;
        private Dorrinex.Windows.DX.GridProfileController gridProfileController1;
        private DevExpress.XtraBars.BarButtonItem barButtonItemVdbExport;
        private DevExpress.XtraBars.BarButtonItem barButtonItemAbrufRechteListe;
        private DevExpress.XtraBars.BarButtonItem barButtonItemAdd;
        /// <summary>
        /// Holds the rights year; Initialize either fixes it to the passed year or pre-fills the
        /// previous calendar year and leaves it editable.
        /// </summary>
        private DevExpress.XtraBars.BarEditItem barEditItem1;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEdit1;
        private DevExpress.XtraBars.BarSubItem barSubItem2;
        private DevExpress.XtraBars.BarSubItem barSubItemStatus;
        private DevExpress.XtraBars.BarButtonItem barButtonItemStatusOffen;
        private DevExpress.XtraBars.BarButtonItem barButtonItemNichtBeantragt;
        private DevExpress.XtraBars.BarButtonItem barButtonItemStatusGenehmigt;
        private DevExpress.XtraBars.BarButtonItem barButtonItemStatusAbgelehnt;
        private DevExpress.XtraBars.BarButtonItem barButtonItemStatusStorniert;
        private DevExpress.XtraBars.BarButtonItem barButtonItemStatusIgnoriert;
        private DevExpress.XtraBars.BarButtonItem barButtonItemStatusAbgelaufen;
        private DevExpress.XtraBars.BarButtonItem barButtonItemBeleganzeige;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem vollmachtBearbeitenToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem reorgToolStripMenuItem;
        /// <summary>
        /// Shown only in Vollmachtsverwalter mode; the tax-account query mode hides it.
        /// </summary>
        private DevExpress.XtraBars.BarCheckItem barCheckItemAbweichendesZertifikat;
        private DevExpress.XtraBars.BarButtonItem barButtonItemStorno;
        private DevExpress.XtraBars.BarAndDockingController barAndDockingController1;
        private DevExpress.XtraEditors.SplitContainerControl splitContainerControl1;
        /// <summary>
        /// The grid whose filter and column set Initialize switches by mode; gridView2 only gets
        /// multi-row selection in the tax-account query mode.
        /// </summary>
        private DevExpress.XtraGrid.GridControl gridControl1;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView1;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn7;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn14;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn1;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn2;
        /// <summary>
        /// Filled in BuildUp with the AntragsStatus display texts.
        /// </summary>
        private DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit repositoryItemLookUpEdit1;
        /// <summary>
        /// Filled in BuildUp with the kinds of right, keyed by string.
        /// </summary>
        private DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit repositoryItemLookUpEdit4;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn20;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn21;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn22;
        /// <summary>
        /// Filled in BuildUp with the TaxReturnStatus display texts.
        /// </summary>
        private DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit repositoryItemLookUpEdit3;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn23;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn15;
        /// <summary>
        /// Filled in BuildUp with the numeric change codes 0 to 3.
        /// </summary>
        private DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit repositoryItemLookUpEdit2;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn3;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn4;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn5;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn6;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn8;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn9;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn10;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn11;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn12;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn13;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn16;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn17;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn18;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit2;
        private DevExpress.XtraGrid.GridControl gridControl2;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView2;
        private System.Windows.Forms.BindingSource bindingSource2;
        private System.Windows.Forms.BindingSource steuernummerFinanzamtDatenBindingSource;
        private DevExpress.XtraGrid.Columns.GridColumn colSteuerart;
        private DevExpress.XtraGrid.Columns.GridColumn colFinanzamtsNr;
        private DevExpress.XtraGrid.Columns.GridColumn colFinanzamtsName;
        private DevExpress.XtraGrid.Columns.GridColumn colSteuernummer;
        private DevExpress.XtraGrid.Columns.GridColumn colQuelle;
        private DevExpress.XtraGrid.Columns.GridColumn colTaxNumberStatusMessage;
        private DevExpress.XtraBars.BarButtonItem barButtonItemAddStkto;
        private DevExpress.XtraBars.BarButtonItem barButtonItemUebertragungStammdatenVDB;
        private DevExpress.XtraBars.BarButtonItem barButtonItemVDBBerechtigungLoeschen;
        private DevExpress.XtraBars.BarButtonItem barButtonItemVDBAbrufBerechtigungen;
        private DevExpress.XtraBars.BarButtonItem barButtonItemAnzeigeAuthorisationPDF;
        private DevExpress.XtraBars.BarButtonItem barButtonItemAnzeigeAuthorisation;
        private System.Windows.Forms.ToolStripMenuItem vollmachtPDFtoolStripMenuItem1;
        /// <summary>
        /// Filled in BuildUp with the data-source keys import, financial_administration and
        /// manually.
        /// </summary>
        private DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit repositoryItemLookUpEdit5;
        private DevExpress.XtraBars.BarButtonItem barButtonItem2;
        private DevExpress.XtraBars.BarButtonItem barButtonItemDeleteStKto;
        private DevExpress.XtraBars.BarButtonItem barButtonItem1;
        private DevExpress.XtraBars.BarButtonItem barButtonItem4;
        private DevExpress.XtraBars.BarButtonItem barButtonItem3;
        private DevExpress.XtraBars.BarButtonItem barButtonItemDeleteStkto1;
        private DevExpress.XtraWaitForm.ProgressPanel progressPanel1;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn19;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit1;
        private DevExpress.XtraBars.BarButtonItem barButtonItemVDBAbrufBerechtigungenEinzeln;

        /// <summary>
        /// Control wird initialisiert.
        /// </summary>
        /// <param name="modus">Steuerkontoabfrage oder Vollmachtsverwalter</param>
        /// <param name="jahr">vorausgewählter Rechtejahr</param>
        /// <param name="mandantNr">MandantId</param>
        /// <param name="aktenType">Akte, kanzlei, Sonstige</param>
        /// <param name="readOnly">Schreibschutz</param>    
        /// <param name="adminMode">Admin Modus</param>
        [Navigation(Uri="dorrinex-net://Common/App/Global/Elster/VdbVvw#Initialize", PreferredView=ViewNames.Active)]
        public void Initialize(string modus, string jahr, string mandantNr, string aktenType, string readOnly, string adminMode)
        {
            // A new dictionary per call, so Add never meets a key from an earlier call; within one
            // call the three possible keys are distinct.
            variablen = new Dictionary<string, string>();
            // Only the exact string "1" disables the control and all its children; any other value
            // leaves Enabled as it is and does not switch it back on after an earlier read-only
            // call.
            if (readOnly == "1")
                this.Enabled = false;

            _modus = modus;
            // Exact, case-sensitive match; any other string, null included, takes the
            // Vollmachtsverwalter branch below.
            if (modus == "Steuerkontoabfrage")
            {
                ViewTitle = "StKto BRM";
                // The presence of this key with value "1" is what passes the tax-account mode on
                // to the view model through the variables dictionary.
                variablen.Add(ViewTitle, "1");

                // Offline, the tax-account entries for adding and deleting accounts and the
                // document buttons are shown; in every other connection state they are all hidden.
                if (ResourceConnection.DetectConnectionType() == ResourceConnection.ConnectionType.Offline)
                {
                    barButtonItemAddStkto.Visibility = BarItemVisibility.Always;
                    barButtonItemDeleteStKto.Visibility = BarItemVisibility.Always;
                    barButtonItemRechtBeantragen.Visibility = BarItemVisibility.Never;
                    barButtonItemStorno.Visibility = BarItemVisibility.Never;
                    barSubItem2.Visibility = BarItemVisibility.Always;
                    
                    barButtonItemBeleganzeige.Visibility = BarItemVisibility.Always;
                    barButtonItemBelegabruf.Visibility = BarItemVisibility.Always;
                    reorgToolStripMenuItem.Visible = false;
                    // Both branches set Never, so in this branch the button stays hidden whatever
                    // the file type is.
                    if (aktenType == "Mandant" || aktenType == "Kanzlei")
                        barButtonItemAbrufRechteListe.Visibility = BarItemVisibility.Never;
                    else
                        barButtonItemAbrufRechteListe.Visibility = BarItemVisibility.Never;

                }
                else
                {
                    barButtonItemAddStkto.Visibility = BarItemVisibility.Never;
                    barButtonItemDeleteStKto.Visibility = BarItemVisibility.Never;
                    barButtonItemRechtBeantragen.Visibility = BarItemVisibility.Never;
                    barButtonItemStorno.Visibility = BarItemVisibility.Never;
                    barSubItem2.Visibility = BarItemVisibility.Never;
                    barButtonItemBeleganzeige.Visibility = BarItemVisibility.Never;
                    barButtonItemBelegabruf.Visibility = BarItemVisibility.Never;
                    barButtonItemAbrufRechteListe.Visibility = BarItemVisibility.Never;
                    reorgToolStripMenuItem.Visible = false;
                }
                // These are hidden in the tax-account mode regardless of the connection type.
                barCheckItemAbweichendesZertifikat.Visibility = BarItemVisibility.Never;
                barButtonItemAdd.Visibility = BarItemVisibility.Never;
                barButtonItemDelete.Visibility = BarItemVisibility.Never;
                barButtonItemRechtFreischalten.Visibility = BarItemVisibility.Never;
                barButtonItemVdbExport.Visibility = BarItemVisibility.Never;
                barEditItem1.Visibility = BarItemVisibility.Never;
                barButtonItemUebertragungStammdatenVDB.Visibility = BarItemVisibility.Never;
                barButtonItemVDBBerechtigungLoeschen.Visibility = BarItemVisibility.Never;
                barButtonItemVDBAbrufBerechtigungen.Visibility = BarItemVisibility.Never;
                barButtonItemVDBAbrufBerechtigungenEinzeln.Visibility = BarItemVisibility.Never;
                barButtonItemAnzeigeAuthorisationPDF.Visibility = BarItemVisibility.Never;
                barButtonItemAnzeigeAuthorisation.Visibility = BarItemVisibility.Never;
                vollmachtBearbeitenToolStripMenuItem.Visible = false;
                vollmachtPDFtoolStripMenuItem1.Visible = false;

                //Filter lösen
                if (ResourceConnection.DetectConnectionType() == ResourceConnection.ConnectionType.Online)
                {
                    gridView1.ActiveFilterString = "[AuthorisationOverviewPrefilled_tax_return_status] = ##ToString#yes#";
                }
                else
                {
                    gridView1.ClearColumnsFilter();
                }
                // Column visibility is set explicitly in both branches, so a later Initialize call
                // in the other mode fully switches the visible column set.
                gridColumn4.Visible = false; //Versender
                gridColumn1.Visible = false; //id
                gridColumn2.Visible = false; //name
                gridColumn15.Visible = false; //Zertifikat
                gridColumn23.Visible = false; //Zertifikat
                gridColumn17.Visible = true; //Stkto
                gridColumn12.Visible = true; //Vast
                // Only this branch sets multi-selection, and the other branch does not reset it,
                // so it stays on after a later switch back to Vollmachtsverwalter mode.
                gridView2.OptionsSelection.MultiSelect = true;


            }
            else
            {
                ViewTitle = "Vollmachtsverwalter";

                barButtonItemAdd.Visibility = BarItemVisibility.Always;
                barButtonItemDelete.Visibility = BarItemVisibility.Always;
                barButtonItemRechtBeantragen.Visibility = BarItemVisibility.Never;
                barButtonItemRechtFreischalten.Visibility = BarItemVisibility.Never;
                barButtonItemStorno.Visibility = BarItemVisibility.Never;
                barButtonItemVdbExport.Visibility = BarItemVisibility.Always;
                barButtonItemBeleganzeige.Visibility = BarItemVisibility.Never;
                barButtonItemBelegabruf.Visibility = BarItemVisibility.Always;
                // Caption and tooltip replace the designer texts for the same button in this mode.
                barButtonItemBelegabruf.Caption = "DIVA Belegabruf";
                var superToolTip = new SuperToolTip();
                superToolTip.Items.Add(new ToolTipTitleItem { Text = "DIVA-Belegabruf" });
                superToolTip.Items.Add(new ToolTipItem { Text = "Für das verwendete Zertifikat werden alle von der Finanzverwaltung bereitgestellten DIVA-Belege abgeholt." });
                barButtonItemBelegabruf.SuperTip = superToolTip;
                // Removing first stops the button from running the tax-account handler; removing a
                // handler that is not attached does nothing, but the add is not guarded, so each
                // Initialize call in this mode attaches one more subscription.
                barButtonItemBelegabruf.ItemClick -= barButtonItemStKtoabruf_ItemClick;
                barButtonItemBelegabruf.ItemClick += BarButtonItemBelegabruf_ItemClick;
                barCheckItemAbweichendesZertifikat.Visibility = BarItemVisibility.Always;
                barButtonItemAbrufRechteListe.Visibility = BarItemVisibility.Never;
                barSubItem2.Visibility = BarItemVisibility.Never;
                barEditItem1.Visibility = BarItemVisibility.Never;
                barButtonItemAddStkto.Visibility = BarItemVisibility.Never;
                barButtonItemDeleteStKto.Visibility = BarItemVisibility.Never;
                barButtonItemUebertragungStammdatenVDB.Visibility = BarItemVisibility.Always;
                barButtonItemVDBBerechtigungLoeschen.Visibility = BarItemVisibility.Always;
                barButtonItemVDBAbrufBerechtigungenEinzeln.Visibility = BarItemVisibility.Always;
                // The bulk permission fetch is offered only for file types other than "Mandant"
                // and "Kanzlei".
                if (aktenType == "Mandant" || aktenType == "Kanzlei")
                    barButtonItemVDBAbrufBerechtigungen.Visibility = BarItemVisibility.Never;
                else
                    barButtonItemVDBAbrufBerechtigungen.Visibility = BarItemVisibility.Always;
                barButtonItemAnzeigeAuthorisationPDF.Visibility = BarItemVisibility.Always;
                barButtonItemAnzeigeAuthorisation.Visibility = BarItemVisibility.Always;
                vollmachtBearbeitenToolStripMenuItem.Visible = true;
                vollmachtPDFtoolStripMenuItem1.Visible = true;

                reorgToolStripMenuItem.Visible = false;

                // Drops any filter left by the tax-account mode, so every row of the rights list
                // is visible.
                gridView1.ClearColumnsFilter();
                gridColumn4.Visible = true; //Versender
                gridColumn1.Visible = true; //id
                gridColumn2.Visible = true; //name
                gridColumn15.Visible = true; //Zertifikat
                gridColumn23.Visible = true; //Zertifikat
                gridColumn17.Visible = false; //Stkto
                gridColumn12.Visible = false; //Vast

                
                
            }

            // A given year is parsed as uint and locks the editor, for example "2022" gives 2022u
            // and a disabled field; non-numeric or negative text makes uint.Parse throw. Without a
            // year the editor shows the current year minus one as an int and stays editable.
            if (!string.IsNullOrEmpty(jahr))
            {
                barEditItem1.EditValue = uint.Parse(jahr);
                barEditItem1.Enabled = false;
            }
            else
            {
                barEditItem1.EditValue = DateTime.Now.Year-1;
                barEditItem1.Enabled = true;
            }
            // Calling Length on a null argument throws, so callers pass an empty string for no
            // client; for example "42" becomes 42 and is also stored as "42" under "mandant".
            // Non-numeric or negative text makes Convert.ToUInt32 throw.
            if (mandantNr.Length > 0)
            {
                _mandantNr = Convert.ToUInt32(mandantNr);
                variablen.Add("mandant", mandantNr);
            }
            // Enum.Parse here is case-sensitive and needs the exact name of an AktenType member,
            // otherwise it throws; the original text is stored under "aktentype".
            if (aktenType.Length > 0)
            {
                _aktenType = (AktenType)Enum.Parse(typeof(AktenType), aktenType);
                variablen.Add("aktentype", aktenType);

            }
            // Guards against replacing the model on repeated Initialize calls, which also means
            // later variables dictionaries never reach it.
            if (_viewModel == null)
            {
                _viewModel = new RechtViewModel(variablen);
            }

            // The error provider reads from the same binding source, so errors reported by the
            // bound rights are shown against those bound rows.
            bindingSource1.DataSource = _viewModel.VdbVvwRechteListe;
            dxErrorProvider1.DataSource = bindingSource1;

            // This static DevExpress switch turns off the detection of data changes made from
            // non-UI threads, and it applies to every DevExpress data controller in the process,
            // not just this grid.
            CurrencyDataController.DisableThreadingProblemsDetection = true;
            
        }
        
        /// <summary>
        /// Setzt die Controlnotifications.
        /// </summary>
        public void BuildUp()
        {
            ((TraceSource)Static.Trace).TraceInformation("BuildUp");
            // The title is sent under the frame's controltitle name and tagged with RootUri, so
            // its value depends on whether Initialize has already changed ViewTitle.
            ApplicationFactory.Application.OnRaiseTextChanged(this, new ChangeEventArgs<string>(RootUri, "name://Dorrinex.Framework.Base/controltitle", ViewTitle));
            // BuildUp does not guard against subscribing twice; each call adds one more handler to
            // each of these application events.
            ApplicationFactory.Application.ExternalDataChanged += new EventHandler<ChangeEventArgs<string>>(Application_ExternalDataChanged);
            ApplicationFactory.Application.NumberChanged += new EventHandler<ChangeEventArgs<Int32>>(Application_NumberChanged);
            // Item1 holds the enum value stored in the bound row and Item2 the text shown, so a
            // row holding AntragsStatus.ok displays "Genehmigt"; DropDownRows uses the count to
            // show all seven entries without a scrollbar.
            List<Tuple<AntragsStatus, string>> statusList = new List<Tuple<AntragsStatus, string>>
                                    {
                                        new Tuple<AntragsStatus, string>(AntragsStatus.keine, "Nicht beantragt"),
                                        new Tuple<AntragsStatus, string>(AntragsStatus.lief, "Offen"),
                                        new Tuple<AntragsStatus, string>(AntragsStatus.ok, "Genehmigt"),
                                        new Tuple<AntragsStatus, string>(AntragsStatus.fehl, "Abgelehnt"),
                                        new Tuple<AntragsStatus, string>(AntragsStatus.limit, "Begrenzt"),
                                        new Tuple<AntragsStatus, string>(AntragsStatus.tung, "In Prüfung"),
                                        new Tuple<AntragsStatus, string>(AntragsStatus.nicht, "Nicht möglich")
                                    };

            // Set Datasource for lookup edit aka Grid combobox
            repositoryItemLookUpEdit1.DataSource = statusList;
            // Set the fixed number of rows to be visible without scrollbar 
            repositoryItemLookUpEdit1.DropDownRows = statusList.Count;
            // Define the property name for data retreival purposes
            repositoryItemLookUpEdit1.ValueMember = "Item1";
            // Define the property name to be displayed
            repositoryItemLookUpEdit1.DisplayMember = "Item2";
            // Columns.Add appends to the dropdown, and the columns are not cleared first, so a
            // second BuildUp call would list the text column twice.
            repositoryItemLookUpEdit1.Columns.Add(new LookUpColumnInfo("Item2", "VaSt-Abruf", 0));

            // Maps the numeric change code to a label; code 0 maps to an empty string, so
            // unchanged rows show a blank cell.
            List<Tuple<int, string>> aenderungsCodeList = new List<Tuple<int, string>>
                                    {
                                        new Tuple<int, string>(0, ""),
                                        new Tuple<int, string>(1, "Neuanlage"),
                                        new Tuple<int, string>(2, "Änderung"),
                                        new Tuple<int, string>(3, "Löschen")
                                    };

            repositoryItemLookUpEdit2.DataSource = aenderungsCodeList;
            repositoryItemLookUpEdit2.DropDownRows = aenderungsCodeList.Count;
            repositoryItemLookUpEdit2.ValueMember = "Item1";
            repositoryItemLookUpEdit2.DisplayMember = "Item2";
            repositoryItemLookUpEdit2.Columns.Add(new LookUpColumnInfo("Item2", "Typ", 0));

            // TaxReturnStatus.none maps to an empty string, so rows without a status show a blank;
            // the six entries set DropDownRows to 6.
            List<Tuple<TaxReturnStatus, string>> stKtostatusList = new List<Tuple<TaxReturnStatus, string>>
                                    {
                                        new Tuple<TaxReturnStatus, string>(TaxReturnStatus.none, ""),
                                        new Tuple<TaxReturnStatus, string>(TaxReturnStatus.limit, "Begrenzt"),
                                        new Tuple<TaxReturnStatus, string>(TaxReturnStatus.rejected, "Abgelehnt"),
                                        new Tuple<TaxReturnStatus, string>(TaxReturnStatus.open, "Offen"),
                                        new Tuple<TaxReturnStatus, string>(TaxReturnStatus.marked_as_unsuitable, "In Prüfung"),
                                        new Tuple<TaxReturnStatus, string>(TaxReturnStatus.approved, "Genehmigt")
                                    };

            // Set Datasource for lookup edit aka Grid combobox
            repositoryItemLookUpEdit3.DataSource = stKtostatusList;
            // Set the fixed number of rows to be visible without scrollbar 
            repositoryItemLookUpEdit3.DropDownRows = stKtostatusList.Count;
            // Define the property name for data retreival purposes
            repositoryItemLookUpEdit3.ValueMember = "Item1";
            // Define the property name to be displayed
            repositoryItemLookUpEdit3.DisplayMember = "Item2";
            repositoryItemLookUpEdit3.Columns.Add(new LookUpColumnInfo("Item2", "Stkto-Abruf", 0));

            // The stored values are strings, not enum values, so the bound field has to hold
            // exactly one of these keys, for example "AbrufEBelegeStKto" is displayed as "VaSt u.
            // StKto".
            List<Tuple<string, string>> AbrufArtList = new List<Tuple<string, string>>
                                    {
                                        new Tuple<string, string>("keinAbruf", ""),
                                        new Tuple<string, string>("AbrufEBelege", "VaSt"),
                                        new Tuple<string, string>("AbrufStKto", "StKto"),
                                        new Tuple<string, string>("AbrufEBelegeStKto", "VaSt u. StKto")
                                    };

            repositoryItemLookUpEdit4.DataSource = AbrufArtList;
            repositoryItemLookUpEdit4.DropDownRows = AbrufArtList.Count;
            repositoryItemLookUpEdit4.ValueMember = "Item1";
            repositoryItemLookUpEdit4.DisplayMember = "Item2";
            repositoryItemLookUpEdit4.Columns.Add(new LookUpColumnInfo("Item2", "Art des Rechts", 0));

            // The bound value is the source key and the cell shows its German label, for example
            // "financial_administration" is displayed as "Finanzverwaltung".
            List<Tuple<string, string>> QuelleList = new List<Tuple<string, string>>
                                    {
                                        new Tuple<string, string>("import", "Import"),
                                        new Tuple<string, string>("financial_administration", "Finanzverwaltung"),
                                        new Tuple<string, string>("manually", "Manuell"),
                                    };

            repositoryItemLookUpEdit5.DataSource = QuelleList;
            repositoryItemLookUpEdit5.DropDownRows = QuelleList.Count;
            repositoryItemLookUpEdit5.ValueMember = "Item1";
            repositoryItemLookUpEdit5.DisplayMember = "Item2";
            repositoryItemLookUpEdit5.Columns.Add(new LookUpColumnInfo("Item2", "Quelle", 0));

            //ElsterVDB 33152 barButtonItemStKtoabruf VDB Online Button ausblenden;
            if (ResourceConnection.DetectConnectionType() == ResourceConnection.ConnectionType.Offline)
            {
                gridColumn9.Visible = false;
                gridColumn16.Visible = false;
            }


            //2023-04-05 UIElster#33588 Prämergerückbau Rückbau Frontend Tasten und Buttons
            if (Dorrinex.Configuration.IniAccess.GetLokalenWert("Early Access", "VdbVvwEdit", 1, "todebug.ini", false) == 0)
            {
                gridColumn2.OptionsColumn.AllowEdit = false;
                gridColumn15.OptionsColumn.AllowEdit = false;
            }
        }
        /// <summary>
        /// Das Control versucht sich zu schließen, z.B. bei Programmende.
        /// Darf das Control wirklich geschlossen werden?
        /// </summary>
        /// <param name="parentSaveMode">Der Modus, in dem der Frame verlassen werden soll.</param>
        /// <returns>
        /// true: Das Control darf geschlossen werden.
        /// false: Das Control soll nicht geschlossen werden!
        /// </returns>
        public bool CanClose(SaveMode parentSaveMode)
        {
            // Always allows closing regardless of parentSaveMode, so _changedItems and any unsaved
            // grid edits are not checked before the frame closes.
            return true;
        }

    }

}
