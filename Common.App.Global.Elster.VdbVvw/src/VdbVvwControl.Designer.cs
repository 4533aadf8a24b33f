using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;

namespace Common.App.Global.Elster.VdbVvw
{
    // Designer part of the authorisation manager: the list of authorisations above, the tax numbers of the focused
    // one below (split container), the tool bar with its menu and status sub menus, the context menu of the list and
    // the event wirings the handlers of the other parts name.
    public partial class VdbVvwControl
    {
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.barManager1 = new BarManager(this.components);
            this.bar1 = new Bar();
            this.bar3 = new Bar();
            this.barAndDockingController1 = new BarAndDockingController(this.components);
            this.barDockControlTop = new BarDockControl();
            this.barDockControlBottom = new BarDockControl();
            this.barDockControlLeft = new BarDockControl();
            this.barDockControlRight = new BarDockControl();
            this.DorrinexImageCollection = new Dorrinex.Resources.ImageCollections.ResourceImageCollection();
            this.bindingSource1 = new BindingSource(this.components);
            this.bindingSource2 = new BindingSource(this.components);
            this.steuernummerFinanzamtDatenBindingSource = new BindingSource(this.components);
            this.dxErrorProvider1 = new DevExpress.XtraEditors.DXErrorProvider.DXErrorProvider(this.components);
            this.gridProfileController1 = new Dorrinex.Windows.DX.GridProfileController(this.components);
            this.splitContainerControl1 = new DevExpress.XtraEditors.SplitContainerControl();
            this.gridControl1 = new DevExpress.XtraGrid.GridControl();
            this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridControl2 = new DevExpress.XtraGrid.GridControl();
            this.gridView2 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.repositoryItemTextEdit1 = new RepositoryItemTextEdit();
            this.repositoryItemTextEdit2 = new RepositoryItemTextEdit();
            this.repositoryItemLookUpEdit1 = new RepositoryItemLookUpEdit();
            this.repositoryItemLookUpEdit2 = new RepositoryItemLookUpEdit();
            this.repositoryItemLookUpEdit3 = new RepositoryItemLookUpEdit();
            this.repositoryItemLookUpEdit4 = new RepositoryItemLookUpEdit();
            this.repositoryItemLookUpEdit5 = new RepositoryItemLookUpEdit();
            this.repositoryItemCheckEdit1 = new RepositoryItemCheckEdit();
            this.repositoryItemSpinEdit1 = new RepositoryItemSpinEdit();
            this.contextMenuStrip1 = new ContextMenuStrip(this.components);
            this.vollmachtBearbeitenToolStripMenuItem = new ToolStripMenuItem();
            this.vollmachtPDFtoolStripMenuItem1 = new ToolStripMenuItem();
            this.reorgToolStripMenuItem = new ToolStripMenuItem();
            this.progressPanel1 = new DevExpress.XtraWaitForm.ProgressPanel();
            this.SuspendLayout();

            // upper grid: the authorisations
            this.gridColumn7 = Spalte("MandantNr", "Mandant", 0, 63);
            this.gridColumn14 = Spalte("DisplayName", "Name", 1, 220);
            this.gridColumn14.UnboundType = DevExpress.Data.UnboundColumnType.String;
            this.gridColumn1 = Spalte("AuthorisationId", "Vollmacht-Id", 2, 80);
            this.gridColumn11 = Spalte("SteuerId", "SteuerId", 3, 105, this.repositoryItemTextEdit1);
            this.gridColumn8 = Spalte("Geburtstag", "Geburtsdatum", 4, 90);
            this.gridColumn8.DisplayFormat.FormatString = "d";
            this.gridColumn2 = Spalte("Status", "Status", 5, 90, this.repositoryItemLookUpEdit1, true);
            this.gridColumn15 = Spalte("Aenderungstyp", "VDB-Typ", 6, 80, this.repositoryItemLookUpEdit2, true);
            this.gridColumn17 = Spalte("AuthorisationOverviewPrefilled_tax_return_status", "Steuerkonto", 7, 90, this.repositoryItemLookUpEdit3, true);
            this.gridColumn12 = Spalte("ArtdesRechts", "Art des Rechts", 8, 90, this.repositoryItemLookUpEdit4);
            this.gridColumn4 = Spalte("OrganisationId", "Versender", 9, 70);
            this.gridColumn23 = Spalte("CertGuid", "Zertifikat", 10, 90);
            this.gridColumn9 = Spalte("TransferStatus", "Übertragung an FinVerw", 11, 110);
            this.gridColumn16 = Spalte("AuthorisationOverviewTransfer_status_message", "Meldung der VDB", 12, 160);
            this.gridColumn3 = Spalte("Antragsdatum", "Antragsdatum", 13, 90);
            this.gridColumn20 = Spalte("AuthorisationGültigVon", "Gültig von", 14, 90);
            this.gridColumn5 = Spalte("Gueltigkeitsdauer", "Gültig bis", 15, 90);
            this.gridColumn21 = Spalte("LastSynchronisationAt", "Letzte Synchronisation", 16, 120);
            this.gridColumn22 = Spalte("LetzterBelegabruf", "letzter Belegabruf", 17, 120);
            this.gridColumn19 = Spalte("AuthorisationIsDeletePreviousAuthorisation", "Vorherige Vollmacht löschen", 18, 80, this.repositoryItemCheckEdit1);
            this.gridColumn6 = Spalte("Ordnungsbegriff", "Ordnungsbegriff", 19, 180);
            this.gridColumn13 = Spalte("BearbeitetAm", "bearbeitet am", 20, 120);
            this.gridColumn13.DisplayFormat.FormatString = "G";
            this.gridColumn18 = Spalte("BearbeitetVon", "bearbeitet von", 21, 100);
            this.gridColumn10 = Spalte("Fehler", "Fehlertext", 22, 120);
            this.repositoryItemTextEdit1.Mask.EditMask = "99 999 999 999";
            this.repositoryItemTextEdit1.Mask.UseMaskAsDisplayFormat = true;
            this.gridView1.Columns.AddRange(new GridColumn[] {
            this.gridColumn7, this.gridColumn14, this.gridColumn1, this.gridColumn11, this.gridColumn8, this.gridColumn2, this.gridColumn15,
            this.gridColumn17, this.gridColumn12, this.gridColumn4, this.gridColumn23, this.gridColumn9, this.gridColumn16, this.gridColumn3,
            this.gridColumn20, this.gridColumn5, this.gridColumn21, this.gridColumn22, this.gridColumn19, this.gridColumn6, this.gridColumn13,
            this.gridColumn18, this.gridColumn10});
            this.gridView1.GridControl = this.gridControl1;
            this.gridView1.Name = "gridView1";
            this.gridView1.OptionsSelection.MultiSelect = true;
            this.gridView1.OptionsView.ShowAutoFilterRow = true;
            this.gridView1.OptionsView.ShowGroupPanel = false;
            this.gridView1.RowCellStyle += new DevExpress.XtraGrid.Views.Grid.RowCellStyleEventHandler(this.gridView1_RowCellStyle);
            this.gridView1.RowStyle += new DevExpress.XtraGrid.Views.Grid.RowStyleEventHandler(this.gridView1_RowStyle);
            this.gridView1.PopupMenuShowing += new DevExpress.XtraGrid.Views.Grid.PopupMenuShowingEventHandler(this.gridView1_PopupMenuShowing);
            this.gridView1.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.gridView1_FocusedRowChanged);
            this.gridView1.CellValueChanged += new DevExpress.XtraGrid.Views.Base.CellValueChangedEventHandler(this.gridView1_CellValueChanged);
            this.gridView1.CustomUnboundColumnData += new DevExpress.XtraGrid.Views.Base.CustomColumnDataEventHandler(this.gridView1_CustomUnboundColumnData);
            this.gridView1.CustomColumnDisplayText += new DevExpress.XtraGrid.Views.Base.CustomColumnDisplayTextEventHandler(this.gridView1_CustomColumnDisplayText);
            this.gridControl1.DataSource = this.bindingSource1;
            this.gridControl1.Dock = DockStyle.Fill;
            this.gridControl1.MainView = this.gridView1;
            this.gridControl1.Name = "gridControl1";
            this.gridControl1.RepositoryItems.AddRange(new RepositoryItem[] {
            this.repositoryItemTextEdit1, this.repositoryItemLookUpEdit1, this.repositoryItemLookUpEdit2, this.repositoryItemLookUpEdit3,
            this.repositoryItemLookUpEdit4, this.repositoryItemCheckEdit1});
            this.gridControl1.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { this.gridView1 });
            this.gridProfileController1.SetEnableProfiles(this.gridControl1, true);
            this.gridProfileController1.SetShowExtendedFiltering(this.gridControl1, true);
            this.gridProfileController1.GridProfileLoaded += new System.EventHandler<Dorrinex.Windows.DX.GridProfileController.GridProfileLoadedEventArgs>(this.gridProfileController1_GridProfileLoaded);

            // lower grid: the tax numbers of the focused authorisation
            this.colSteuerart = Spalte("Steuerart", "Steuerart", 0, 150);
            this.colFinanzamtsNr = Spalte("FinanzamtsNr", "Finanzamt", 1, 70);
            this.colFinanzamtsName = Spalte("FinanzamtsName", "Finanzamtsname", 2, 200);
            this.colSteuernummer = Spalte("Steuernummer", "Steuernummer", 3, 130, this.repositoryItemTextEdit2);
            this.colQuelle = Spalte("Quelle", "Quelle", 4, 90, this.repositoryItemLookUpEdit5);
            this.colTaxNumberStatusMessage = Spalte("TaxNumberStatusMessage", "Meldung der VDB", 5, 300);
            this.gridView2.Columns.AddRange(new GridColumn[] {
            this.colSteuerart, this.colFinanzamtsNr, this.colFinanzamtsName, this.colSteuernummer, this.colQuelle, this.colTaxNumberStatusMessage});
            this.gridView2.GridControl = this.gridControl2;
            this.gridView2.Name = "gridView2";
            this.gridView2.OptionsView.ShowGroupPanel = false;
            this.gridControl2.DataSource = this.steuernummerFinanzamtDatenBindingSource;
            this.gridControl2.Dock = DockStyle.Fill;
            this.gridControl2.MainView = this.gridView2;
            this.gridControl2.Name = "gridControl2";
            this.gridControl2.RepositoryItems.AddRange(new RepositoryItem[] { this.repositoryItemTextEdit2, this.repositoryItemLookUpEdit5 });
            this.gridControl2.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { this.gridView2 });
            this.steuernummerFinanzamtDatenBindingSource.DataSource = typeof(WeldeVia.Definitions.SteuernummerFinanzamtDaten);

            this.splitContainerControl1.Dock = DockStyle.Fill;
            this.splitContainerControl1.Horizontal = false;
            this.splitContainerControl1.Location = new System.Drawing.Point(0, 40);
            this.splitContainerControl1.Size = new System.Drawing.Size(1288, 740);
            this.splitContainerControl1.Name = "splitContainerControl1";
            this.splitContainerControl1.Panel1.Controls.Add(this.gridControl1);
            this.splitContainerControl1.Panel2.Controls.Add(this.gridControl2);
            this.splitContainerControl1.SplitterPosition = 450;

            // tool bar, menu and status bar
            this.barSubItem1 = Knopf<BarSubItem>("Menu", 1, null);
            this.barEditItem1 = Knopf<BarEditItem>("Jahr", 2, null);
            this.barEditItem1.Edit = this.repositoryItemSpinEdit1;
            this.barEditItem1.ShowingEditor += new ItemCancelEventHandler(this.barEditItem1_ShowingEditor);
            this.barButtonItemBelegabruf = Knopf<BarButtonItem>("Steuerkontoabruf", 3, this.barButtonItemStKtoabruf_ItemClick);
            this.barButtonItemAdd = Knopf<BarButtonItem>("Hinzufügen", 4, this.barButtonItemAdd_ItemClick);
            this.barButtonItemAddStkto = Knopf<BarButtonItem>("Hinzufügen", 5, this.barButtonItemAddStKto_ItemClick);
            this.barButtonItemDelete = Knopf<BarButtonItem>("Löschen", 6, this.barButtonItemDelete_ItemClick);
            this.barButtonItemDeleteStKto = Knopf<BarButtonItem>("Löschen", 7, this.barButtonItemDeleteStkto_ItemClick);
            this.barButtonItemRechtBeantragen = Knopf<BarButtonItem>("Steuerkontoabfrage beantragen", 8, this.barButtonItemRechtBeantragen_ItemClick);
            this.barButtonItemRechtFreischalten = Knopf<BarButtonItem>("Recht freischalten", 9, this.barButtonItemRechtFreischalten_ItemClick);
            this.barButtonItemStorno = Knopf<BarButtonItem>("Steuerkontoabfrage stornieren", 10, this.barButtonItemStorno_ItemClick);
            this.barButtonItemAbrufRechteListe = Knopf<BarButtonItem>("Status abrufen", 11, this.barButtonItemAbrufRechteListe_ItemClick);
            this.barButtonItemVdbExport = Knopf<BarButtonItem>("CSV-Export", 12, this.barButtonItemVdbExport_ItemClick);
            this.barButtonItemBeleganzeige = Knopf<BarButtonItem>("Steuerkonto anzeigen", 13, this.barButtonItemBeleganzeige_ItemClick);
            this.barButtonItemUebertragungStammdatenVDB = Knopf<BarButtonItem>("An VDB übertragen", 14, this.barButtonItemUebertragungStammdatenVDB_ItemClick);
            this.barButtonItemVDBAbrufBerechtigungen = Knopf<BarButtonItem>("Alle synchronisieren", 15, this.barButtonItemVDBAbrufBerechtigungen_ItemClickAsync);
            this.barButtonItemVDBAbrufBerechtigungenEinzeln = Knopf<BarButtonItem>("Auswahl synchronisieren", 16, this.barButtonItemVDBAbrufBerechtigungenEinzeln_ItemClick);
            this.barButtonItemVDBBerechtigungLoeschen = Knopf<BarButtonItem>("In VDB löschen", 17, this.barButtonItemVDBBerechtigungLoeschen_ItemClick);
            this.barButtonItemAnzeigeAuthorisationPDF = Knopf<BarButtonItem>("Vollmacht als PDF", 18, this.barButtonItemAnzeigeAuthorisationPDF_ItemClick);
            this.barButtonItemAnzeigeAuthorisation = Knopf<BarButtonItem>("Vollmacht anzeigen", 19, this.barButtonItemAnzeigeAuthorisation_ItemClick);
            this.barCheckItemAbweichendesZertifikat = Knopf<BarCheckItem>("Smartcard für die VDB", 20, this.barCheckItemAbweichendesZertifikat_ItemClick);
            this.barSubItem2 = Knopf<BarSubItem>("Steuerkonto-Status", 21, null);
            this.barSubItemStatus = Knopf<BarSubItem>("Status setzen", 22, null);
            this.barButtonItemNichtBeantragt = Knopf<BarButtonItem>("Nicht beantragt", 23, this.barButtonItemNichtBeantragt_ItemClick);
            this.barButtonItemStatusOffen = Knopf<BarButtonItem>("Offen", 24, this.barButtonItemStatusOffen_ItemClick);
            this.barButtonItemStatusGenehmigt = Knopf<BarButtonItem>("Genehmigt", 25, this.barButtonItemStatusGenehmigt_ItemClick);
            this.barButtonItemStatusAbgelehnt = Knopf<BarButtonItem>("Abgelehnt", 26, this.barButtonItemStatusAbgelehnt_ItemClick);
            this.barButtonItemStatusStorniert = Knopf<BarButtonItem>("Begrenzt", 27, this.barButtonItemStatusBegrenzt_ItemClick);
            this.barButtonItemStatusIgnoriert = Knopf<BarButtonItem>("In Prüfung", 28, this.barButtonItemStatusInPruefung_ItemClick);
            this.barSubItemStatus.LinksPersistInfo.AddRange(new LinkPersistInfo[] {
            new LinkPersistInfo(this.barButtonItemNichtBeantragt), new LinkPersistInfo(this.barButtonItemStatusOffen),
            new LinkPersistInfo(this.barButtonItemStatusGenehmigt), new LinkPersistInfo(this.barButtonItemStatusAbgelehnt),
            new LinkPersistInfo(this.barButtonItemStatusStorniert), new LinkPersistInfo(this.barButtonItemStatusIgnoriert)});
            this.barSubItem2.LinksPersistInfo.AddRange(new LinkPersistInfo[] {
            new LinkPersistInfo(this.barButtonItemAbrufRechteListe), new LinkPersistInfo(this.barSubItemStatus)});
            this.barSubItem1.LinksPersistInfo.AddRange(new LinkPersistInfo[] {
            new LinkPersistInfo(this.barButtonItemAdd), new LinkPersistInfo(this.barButtonItemAddStkto), new LinkPersistInfo(this.barButtonItemDelete),
            new LinkPersistInfo(this.barButtonItemDeleteStKto), new LinkPersistInfo(this.barButtonItemUebertragungStammdatenVDB, true),
            new LinkPersistInfo(this.barButtonItemVDBAbrufBerechtigungen), new LinkPersistInfo(this.barButtonItemVDBAbrufBerechtigungenEinzeln),
            new LinkPersistInfo(this.barButtonItemVDBBerechtigungLoeschen), new LinkPersistInfo(this.barButtonItemAnzeigeAuthorisation, true),
            new LinkPersistInfo(this.barButtonItemAnzeigeAuthorisationPDF), new LinkPersistInfo(this.barButtonItemVdbExport, true),
            new LinkPersistInfo(this.barButtonItemRechtBeantragen, true), new LinkPersistInfo(this.barButtonItemRechtFreischalten),
            new LinkPersistInfo(this.barButtonItemStorno), new LinkPersistInfo(this.barButtonItemBelegabruf), new LinkPersistInfo(this.barButtonItemBeleganzeige),
            new LinkPersistInfo(this.barCheckItemAbweichendesZertifikat, true)});
            this.bar1.BarName = "Tools";
            this.bar1.DockStyle = BarDockStyle.Top;
            this.bar1.Text = "Tools";
            this.bar1.LinksPersistInfo.AddRange(new LinkPersistInfo[] {
            new LinkPersistInfo(this.barSubItem1), new LinkPersistInfo(this.barEditItem1), new LinkPersistInfo(this.barButtonItemAdd, true),
            new LinkPersistInfo(this.barButtonItemAddStkto), new LinkPersistInfo(this.barButtonItemDelete), new LinkPersistInfo(this.barButtonItemDeleteStKto),
            new LinkPersistInfo(this.barButtonItemUebertragungStammdatenVDB, true), new LinkPersistInfo(this.barButtonItemVDBAbrufBerechtigungen),
            new LinkPersistInfo(this.barButtonItemVDBAbrufBerechtigungenEinzeln), new LinkPersistInfo(this.barButtonItemVDBBerechtigungLoeschen),
            new LinkPersistInfo(this.barButtonItemAnzeigeAuthorisation, true), new LinkPersistInfo(this.barButtonItemAnzeigeAuthorisationPDF),
            new LinkPersistInfo(this.barButtonItemVdbExport, true), new LinkPersistInfo(this.barButtonItemRechtBeantragen, true),
            new LinkPersistInfo(this.barButtonItemRechtFreischalten), new LinkPersistInfo(this.barButtonItemStorno), new LinkPersistInfo(this.barSubItem2),
            new LinkPersistInfo(this.barButtonItemBelegabruf, true), new LinkPersistInfo(this.barButtonItemBeleganzeige)});
            this.bar3.BarName = "Status bar";
            this.bar3.DockStyle = BarDockStyle.Bottom;
            this.bar3.Text = "Status bar";
            this.barManager1.Bars.AddRange(new Bar[] { this.bar1, this.bar3 });
            this.barManager1.Controller = this.barAndDockingController1;
            this.barManager1.DockControls.Add(this.barDockControlTop);
            this.barManager1.DockControls.Add(this.barDockControlBottom);
            this.barManager1.DockControls.Add(this.barDockControlLeft);
            this.barManager1.DockControls.Add(this.barDockControlRight);
            this.barManager1.Form = this;
            this.barManager1.Images = this.DorrinexImageCollection;
            this.barManager1.Items.AddRange(new BarItem[] {
            this.barSubItem1, this.barEditItem1, this.barButtonItemBelegabruf, this.barButtonItemAdd, this.barButtonItemAddStkto, this.barButtonItemDelete,
            this.barButtonItemDeleteStKto, this.barButtonItemRechtBeantragen, this.barButtonItemRechtFreischalten, this.barButtonItemStorno,
            this.barButtonItemAbrufRechteListe, this.barButtonItemVdbExport, this.barButtonItemBeleganzeige, this.barButtonItemUebertragungStammdatenVDB,
            this.barButtonItemVDBAbrufBerechtigungen, this.barButtonItemVDBAbrufBerechtigungenEinzeln, this.barButtonItemVDBBerechtigungLoeschen,
            this.barButtonItemAnzeigeAuthorisationPDF, this.barButtonItemAnzeigeAuthorisation, this.barCheckItemAbweichendesZertifikat, this.barSubItem2,
            this.barSubItemStatus, this.barButtonItemNichtBeantragt, this.barButtonItemStatusOffen, this.barButtonItemStatusGenehmigt,
            this.barButtonItemStatusAbgelehnt, this.barButtonItemStatusStorniert, this.barButtonItemStatusIgnoriert});
            this.barManager1.RepositoryItems.AddRange(new RepositoryItem[] { this.repositoryItemSpinEdit1 });
            this.barManager1.StatusBar = this.bar3;
            this.barDockControlTop.CausesValidation = false;
            this.barDockControlTop.Dock = DockStyle.Top;
            this.barDockControlTop.Location = new System.Drawing.Point(0, 0);
            this.barDockControlTop.Manager = this.barManager1;
            this.barDockControlTop.Size = new System.Drawing.Size(1288, 40);
            this.barDockControlBottom.CausesValidation = false;
            this.barDockControlBottom.Dock = DockStyle.Bottom;
            this.barDockControlBottom.Location = new System.Drawing.Point(0, 780);
            this.barDockControlBottom.Manager = this.barManager1;
            this.barDockControlBottom.Size = new System.Drawing.Size(1288, 20);
            this.barDockControlLeft.CausesValidation = false;
            this.barDockControlLeft.Dock = DockStyle.Left;
            this.barDockControlLeft.Location = new System.Drawing.Point(0, 40);
            this.barDockControlLeft.Manager = this.barManager1;
            this.barDockControlLeft.Size = new System.Drawing.Size(0, 740);
            this.barDockControlRight.CausesValidation = false;
            this.barDockControlRight.Dock = DockStyle.Right;
            this.barDockControlRight.Location = new System.Drawing.Point(1288, 40);
            this.barDockControlRight.Manager = this.barManager1;
            this.barDockControlRight.Size = new System.Drawing.Size(0, 740);

            // context menu of the list
            this.vollmachtBearbeitenToolStripMenuItem.Text = "Vollmacht bearbeiten";
            this.vollmachtBearbeitenToolStripMenuItem.Click += new System.EventHandler(this.vollmachtBearbeitenToolStripMenuItem_Click);
            this.vollmachtPDFtoolStripMenuItem1.Text = "Vollmacht als PDF";
            this.vollmachtPDFtoolStripMenuItem1.Click += new System.EventHandler(this.vollmachtPDFToolStripMenuItem1_Click);
            this.reorgToolStripMenuItem.Text = "Reorganisieren";
            this.reorgToolStripMenuItem.Click += new System.EventHandler(this.reorgToolStripMenuItem_Click);
            this.contextMenuStrip1.Items.AddRange(new ToolStripItem[] {
            this.vollmachtBearbeitenToolStripMenuItem, this.vollmachtPDFtoolStripMenuItem1, this.reorgToolStripMenuItem});

            this.progressPanel1.Anchor = AnchorStyles.None;
            this.progressPanel1.Caption = "Bitte warten";
            this.progressPanel1.Location = new System.Drawing.Point(400, 250);
            this.progressPanel1.Visible = false;

            this.Controls.Add(this.progressPanel1);
            this.Controls.Add(this.splitContainerControl1);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Name = "VdbVvwControl";
            this.Size = new System.Drawing.Size(1288, 800);
            this.ResumeLayout(false);
        }

        private static GridColumn Spalte(string feld, string titel, int index, int breite, RepositoryItem editor = null, bool editierbar = false)
        {
            var spalte = new GridColumn { FieldName = feld, Caption = titel, Name = "col" + feld, Width = breite, ColumnEdit = editor, Visible = true, VisibleIndex = index };
            spalte.OptionsColumn.AllowEdit = editierbar;
            return spalte;
        }

        private static T Knopf<T>(string titel, int id, ItemClickEventHandler handler) where T : BarItem, new()
        {
            var knopf = new T { Caption = titel, Id = id, Name = titel };
            if (handler != null)
                knopf.ItemClick += handler;
            return knopf;
        }
    }
}
