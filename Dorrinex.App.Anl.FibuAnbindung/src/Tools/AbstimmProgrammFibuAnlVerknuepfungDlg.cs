/*
 * Shows a modal dialog with one grid that holds either ledger bookings or asset movements for a
 * single reconciliation line. The constructor loads the list for the given Modus from
 * AbstimmProgrammFibu. Focus changes in either view rerun EnableDisable. Double-click and OK both
 * go through FinishDialog: ValidateDialog compares the focused item's absolute amount and date
 * with the detail line and asks the user to confirm an existing link or any difference, and only
 * then are the selections stored for the public properties. Custom drawing and the tooltip handler
 * use the same row-handle lookups to mark linked bookings and flagged movement groups.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Drawing;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using Dorrinex.App.Anl.FibuAnbindung.Properties;
using Dorrinex.Business.Anl.Auswertungen;
using Dorrinex.Resources.ImageCollections;

namespace Dorrinex.App.Anl.FibuAnbindung.Tools
{
    /// <summary>
    /// Modal picker that links one reconciliation line to either a ledger booking or an asset
    /// movement, depending on the mode. On OK it exposes the chosen item through SelectedBuchung or
    /// SelectedBewegung. Only one of them is ever set, because only the active mode's list is
    /// non-null.
    /// </summary>
    public class AbstimmProgrammFibuAnlVerknuepfungDlg : XtraForm
    {
        /// <summary>
        /// Written only in FinishDialog after ValidateDialog succeeds, and read by the caller
        /// through SelectedBuchung.
        /// </summary>
        private FibuBuchung _selectedBuchung;
        private AnlBewegung _selectedBewegung;
        /// <summary>
        /// Null in asset mode. GetSelectedBuchung relies on that to return null, because GetBuchung
        /// indexes this list without a null check.
        /// </summary>
        private List<FibuBuchung> _fibuBuchungen;
        /// <summary>
        /// Assigned the reference returned by GetAnlBewegungen, without the new List wrapping used
        /// for bookings. It stays null in booking mode, which makes GetBewegung return null.
        /// </summary>
        private List<AnlBewegung> _anlBewegungen;
        /// <summary>
        /// Chooses the comparison branch in ValidateDialog and whether the tooltip handler does
        /// anything.
        /// </summary>
        private Modus _modus;
        /// <summary>
        /// The reconciliation line whose amount, date and service date the picked item is compared
        /// against.
        /// </summary>
        private AbstimmProgrammFibuDetailLine _detailLine;
        /// <summary>
        /// Holds toolTipController and is disposed in Dispose.
        /// </summary>
        private IContainer components = null;
        private GridControl gridBuchungenBewegungen;
        private GridView gridViewBuchungen;

        private SimpleButton btnOK;
        private SimpleButton btnCancel;
        private GridColumn colDatum;
        private GridColumn colBetrag;
        private GridColumn colFibuKonto;
        private GridColumn colBuchungstext;
        private GridColumn colBuchungskreis;
        private GridView gridViewAnlBewegungen;
        private GridColumn colWG;
        private GridColumn colAfAVariante;
        private GridColumn colAnlDatum;
        private GridColumn colBuchSchl;
        private GridColumn colAnlBetrag;
        private RepositoryItemPictureEdit repositoryItemPictureEditBuchung;
        private RepositoryItemImageEdit repositoryItemImageEditBuchung;
        private ToolTipController toolTipController;
        private GridColumn colFibuPeriode;
        private RepositoryItemTextEdit repositoryItemBuchungsPeriode;
        private GridColumn colAnlBuchText;
        /// <summary>
        /// Icons are taken from this collection by fixed index in both custom-draw handlers.
        /// </summary>
        private ResourceImageCollection dorrinexImageCollection;
        /// <summary>
        /// Dialog zum verknüpfen einer Fibubuchung mit einer Anlagenbuchung
        /// </summary>
        /// <param name="abstimmProgramm">Liste der Zeilen aus dem Abstimmprogramm</param>
        /// <param name="modus">Modus in dem der Dialog geöffnet werden soll</param>
        /// <param name="detailLine">Zeile des Abstimmprogramms</param>
        public AbstimmProgrammFibuAnlVerknuepfungDlg(AbstimmProgrammFibu abstimmProgramm, double fibuKonto,Modus modus, AbstimmProgrammFibuDetailLine detailLine)
        {
            // Must run first, because the switch below sets DataSource, MainView and
            // ExpandAllGroups on controls created here.
            InitializeComponent();
            _modus = modus;
            _detailLine = detailLine;
            switch (modus)
            {
                case Modus.SelectFibu:
                    // The account number and detail line are passed through, so the data source
                    // decides which bookings are offered.
                    _fibuBuchungen = new List<FibuBuchung>(abstimmProgramm.GetFibuBuchungen(fibuKonto,_detailLine));
                    gridBuchungenBewegungen.DataSource = _fibuBuchungen;
                    this.Text = "Auswahl der Buchung";
                    // Groups are expanded only when fibuKonto is greater than zero. Otherwise the
                    // grouped rows stay collapsed and the user opens them by hand.
                    if (fibuKonto > 0)
                    {
                        gridViewBuchungen.ExpandAllGroups();
                    }
                    break;
                case Modus.SelectAnl:
                    // The same account and detail line are used for the movement query.
                    _anlBewegungen = abstimmProgramm.GetAnlBewegungen(fibuKonto,_detailLine);
                    gridBuchungenBewegungen.DataSource = _anlBewegungen;
                    this.Text = "Auswahl der Bewegung";
                    // The grid starts with gridViewBuchungen as its main view, so the asset mode
                    // must switch views. Without this, the movements would be shown in the booking
                    // columns.
                    gridBuchungenBewegungen.MainView = gridViewAnlBewegungen;
                    if (fibuKonto > 0)
                    {
                        gridViewAnlBewegungen.ExpandAllGroups();
                    }
                    break;
            }

            // Sets the OK state once after loading, because no FocusedRowChanged has fired yet for
            // the initial focus.
            EnableDisable();
        }

        /// <summary>
        /// Called from the constructor and from the FocusedRowChanged handler shared by both views.
        /// </summary>
        private void EnableDisable()
        {
            // OK is enabled when either view has a focused data row.
            if ((GetSelectedBewegung() != null || GetSelectedBuchung() != null))
            {
                btnOK.Enabled = true;
            }
            else
            {
                btnOK.Enabled = false;
            }
        }

        /// <summary>
        /// The null check keeps GetBuchung from indexing the bookings list in asset mode.
        /// </summary>
        private FibuBuchung GetSelectedBuchung()
        {
            if (_fibuBuchungen != null)
            {
                return GetBuchung(gridViewBuchungen.FocusedRowHandle);
            }
            return null;
        }

        /// <summary>
        /// Unlike GetBuchung, this checks the list but not the sign of the handle.
        /// GetSelectedBewegung filters negative handles first, and CustomDrawGroupRow passes an
        /// already converted data row handle.
        /// </summary>
        private AnlBewegung GetBewegung(int rowHandle)
        {
            if (_anlBewegungen != null)
            {
                // GetDataSourceRowIndex maps a handle from the sorted, grouped or filtered view
                // back to the list position. The bounds check returns null for anything that is
                // not a data row.
                int index = gridViewAnlBewegungen.GetDataSourceRowIndex(rowHandle);
                if (index >= 0 && index < _anlBewegungen.Count)
                {
                    return _anlBewegungen[index];
                }
            }
            return null;
        }

        private FibuBuchung GetBuchung(int rowHandle)
        {
            // Group rows and the auto-filter row have negative handles. They resolve to no
            // booking, so focusing them disables OK.
            if (rowHandle >= 0)
            {
                int index = gridViewBuchungen.GetDataSourceRowIndex(rowHandle);
                if (index >= 0 && index < _fibuBuchungen.Count)
                {
                    return _fibuBuchungen[index];
                }
            }
            return null;
        }

        /// <summary>
        /// Group and auto-filter rows have negative handles and give null here, so OK stays
        /// disabled on them.
        /// </summary>
        private AnlBewegung GetSelectedBewegung()
        {
            if (gridViewAnlBewegungen.FocusedRowHandle >= 0)
            {
                return GetBewegung(gridViewAnlBewegungen.FocusedRowHandle);
            }
            return null;
        }

        /// <summary>
        /// In asset mode this stores null, so the property for the inactive mode is cleared on
        /// every successful finish.
        /// </summary>
        private void SaveSelectedBuchung()
        {
            _selectedBuchung = GetSelectedBuchung();
        }

        private void SaveSelectedBewegung()
        {
            _selectedBewegung = GetSelectedBewegung();
        }

        /// <summary>
        /// Wired to DoubleClick of both views. Double-clicking a group row finds no selection, so
        /// ValidateDialog returns false and the dialog stays open.
        /// </summary>
        private void gridViewBuchungen_DoubleClick(object sender, EventArgs e)
        {
            FinishDialog();
        }

        /// <summary>
        /// btnOK is also the form's AcceptButton, so Enter reaches this handler too.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            FinishDialog();
        }

        /// <summary>
        /// Returns true only when a data row is focused and the user has answered Yes to each
        /// warning that applies. It returns false when nothing is focused.
        /// </summary>
        private bool ValidateDialog()
        {
            bool ok = false;
            AnlBewegung bewegung = GetSelectedBewegung();
            FibuBuchung buchung = GetSelectedBuchung();
            if (bewegung != null || buchung != null)
            {
                ok = true;
                // schauen ob Abweichungen vorhanden sind
                bool isBuchungVerwendet = false;
                string diffBetragText = "";
                string diffDatumText = "";
                double buchungsBetrag = 0;
                double bewegungsBetrag = 0;
                DateTime buchungsDatum = DateTime.MinValue;
                DateTime bewegungsDatum = DateTime.MinValue;
                string diffLeistungsDatumText = null;
                // In both modes the buchungs- variables hold the detail line's side and the
                // bewegungs- variables hold the picked item, whatever their names suggest.
                switch (_modus)
                {
                    case Modus.SelectFibu:
                        // Any one of these three flags counts as already linked. The same
                        // condition is used in CustomDrawCell and in the tooltip handler, so keep
                        // all three in sync.
                        if (buchung.IsAnlUebergeben || buchung.IsGuidInAnlVerwendet || buchung.IsHerkunftAnl)
                        {
                            isBuchungVerwendet = true;
                        }
                        // Amounts are compared by magnitude. For example, -1200.00 on one side and
                        // 1200.00 on the other count as equal.
                        buchungsBetrag = Math.Abs(_detailLine.AnlBetrag);
                        buchungsDatum = _detailLine.AnlDatum;
                        if(buchung != null)
                        {
                            bewegungsBetrag = Math.Abs(buchung.Betrag);
                            bewegungsDatum = buchung.Datum;
                            // The format arguments name the picked side first and the detail line
                            // second. "c" formats with the current culture's currency format.
                            diffBetragText = string.Format(Properties.Resources.MSG_QST_VERKNUEPFEN_DIFF_BETRAEGE,"Buchung",bewegungsBetrag.ToString("c"),"Bewegung",buchungsBetrag.ToString("c"));
                            diffDatumText = string.Format(Properties.Resources.MSG_QST_VERKNUEPFEN_DIFF_DATUM,"Buchung",bewegungsDatum.ToString("dd.MM.yyyy"),"Bewegung",buchungsDatum.ToString("dd.MM.yyyy"));

                            // A booking's service date is compared with the asset date. If it is
                            // set and differs, its message replaces the plain date message.
                            if (buchung.LeistungsDatum != null && buchung.LeistungsDatum != buchungsDatum)
                            {
                                diffLeistungsDatumText = string.Format(Properties.Resources.MSG_QST_VERKNUEPFEN_DIFF_LEISTUNGS_DATUM,"Datum","Bewegung",buchungsDatum.ToString("dd.MM.yyyy"),"Leistungsdatum","Buchung",((DateTime)buchung.LeistungsDatum).ToString("dd.MM.yyyy"));
                            }
                        }

                        break;
                    case Modus.SelectAnl:
                        // In asset mode the reference is the detail line's ledger side, FibuBetrag
                        // and FibuDatum.
                        buchungsBetrag = Math.Abs(_detailLine.FibuBetrag);
                        buchungsDatum = _detailLine.FibuDatum;
                        if (bewegung != null)
                        {
                            bewegungsBetrag = Math.Abs(bewegung.Betrag);
                            bewegungsDatum = bewegung.Datum;
                            // The labels are reversed compared with booking mode, so the picked
                            // movement is still named first.
                            diffBetragText = string.Format(Properties.Resources.MSG_QST_VERKNUEPFEN_DIFF_BETRAEGE,"Bewegung",bewegungsBetrag.ToString("c"),"Buchung",buchungsBetrag.ToString("c"));
                            diffDatumText = string.Format(Properties.Resources.MSG_QST_VERKNUEPFEN_DIFF_DATUM,"Bewegung", bewegungsDatum.ToString("dd.MM.yyy"), "Buchung", buchungsDatum.ToString("dd.MM.yyyy"));
                        }
                        // In asset mode the service date of the reconciliation line is checked
                        // against the movement date instead.
                        if (_detailLine.LeistungsDatum != null && _detailLine.LeistungsDatum != bewegungsDatum)
                        {
                            // Here the detail line's service date comes first in the format
                            // arguments and the movement date second, the reverse of booking mode.
                            diffLeistungsDatumText = string.Format(Properties.Resources.MSG_QST_VERKNUEPFEN_DIFF_LEISTUNGS_DATUM,"Leistungsdatum","Buchung",((DateTime)_detailLine.LeistungsDatum).ToString("dd.MM.yyyy"),"Datum","Bewegung",bewegungsDatum.ToString("dd.MM.yyyy"));
                        }
                        break;
                }
                // Only Yes continues after the already-linked warning. No and Cancel both reject
                // the link and keep the dialog open.
                if (isBuchungVerwendet)
                {
                    ok = false;
                    if (MessageBox.Show(Properties.Resources.MSG_QST_VERKNUEPFEN_BUCHUNG_BEREITS_VERKNUEPFT,"DORRINEX", MessageBoxButtons.YesNoCancel,MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        ok = true;
                    }
                }
                // Buchungen abgleichen, ob eine Abweichung vorhanden ist
                bool isDiffVorhanden = false;
                // Amounts are compared as exact doubles, and dates as full DateTime values
                // including the time of day.
                if (buchungsBetrag != bewegungsBetrag || buchungsDatum != bewegungsDatum)
                {
                    isDiffVorhanden = true;
                }

                // A null message and an empty message both count as no service-date difference.
                if (diffLeistungsDatumText != null && diffLeistungsDatumText != "")
                {
                    isDiffVorhanden = true;
                }
                // wenn abweichungen vorhanden sind nachfragen
                if (ok && isDiffVorhanden)
                {
                    // This is reached only while ok is still true, so declining the already-linked
                    // warning skips the difference prompt.
                    ok = false;
                    // The prompt is built in a fixed order: optional heading, amount line, one
                    // date line, then the closing question. For example, with a line amount of
                    // 1200.00 and a picked item of 1150.00 on the same date, only the amount
                    // message and the question appear.
                    string text = "";
                    // wenn der Betrag und die ddatum unterschiedlich sind, soll die Ueberschrift eine andere sein
                    if (buchungsBetrag != bewegungsBetrag && buchungsDatum != bewegungsDatum)
                    {
                        // The heading appears only when both amount and date differ. A single
                        // difference or a service-date difference alone gets no heading.
                        text = "Es wurden Abweichungen zwischen der Bewegung der Anlagenbuchhaltung und der Buchung der Finanzbuchhaltung festgestellt:\n\n";
                    }
                    if (buchungsBetrag != bewegungsBetrag)
                    {
                        text += diffBetragText;
                    }

                    // The service-date message takes precedence, so the plain date message and the
                    // service-date message are never shown together.
                    if (diffLeistungsDatumText != null && diffLeistungsDatumText != "")
                    {
                        text += diffLeistungsDatumText;
                    } 
                    else if (buchungsDatum != bewegungsDatum)
                    {
                        text += diffDatumText;
                    }
                    // The closing question is appended whatever differences were listed above it.
                    text += "\n\nSollen Buchung und Bewegung dennoch miteinander verknüpft werden?";
                    // Only Yes links. No and Cancel return false, leaving the selection unsaved
                    // and the dialog open.
                    if (MessageBox.Show(text,"DORRINEX", MessageBoxButtons.YesNoCancel,MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        ok = true;
                    }
                }
            }
            return ok;
        }

        private void FinishDialog()
        {
            // The selection is validated before it is stored. After a rejection, SelectedBuchung
            // and SelectedBewegung keep their previous values.
            if (ValidateDialog())
            {
                // Both fields are overwritten together. The one for the inactive mode becomes
                // null, because its getter finds no list or no focused row.
                SaveSelectedBuchung();
                SaveSelectedBewegung();
                // DialogResult is set to OK only when something was actually selected.
                if (_selectedBuchung != null || _selectedBewegung != null)
                {
                    // Setting DialogResult on a form shown modally ends the modal loop. The caller
                    // then reads SelectedBuchung or SelectedBewegung.
                    this.DialogResult = DialogResult.OK;
                    this.Close();
                }
            }
        }

        /// <summary>
        /// Shared by both views, so focus moves in either grid update the OK button.
        /// </summary>
        private void gridViewBuchungen_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            EnableDisable();
        }

        /// <summary>
        /// Null until a link is confirmed in asset mode, and also after a confirmed booking link,
        /// because FinishDialog clears it then.
        /// </summary>
        public AnlBewegung SelectedBewegung
        {
            get
            {
                return _selectedBewegung;
            }
        }
        /// <summary>
        /// Null until a link is confirmed in booking mode.
        /// </summary>
        public FibuBuchung SelectedBuchung
        {
            get
            {
                return _selectedBuchung;
            }
        }

        /// <summary>
        /// Runs for every cell of the booking view but acts only on the date cell of already linked
        /// bookings. e.Handled stays false, so the grid still paints the cell's own content.
        /// </summary>
        private void gridViewBuchungen_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
        {
            FibuBuchung buchung = GetBuchung(e.RowHandle);
            if (buchung != null)
            {
                if (buchung.IsAnlUebergeben || buchung.IsGuidInAnlVerwendet || buchung.IsHerkunftAnl)
                {
                    if (e.Column.Name.Equals(this.colDatum.Name))
                    {
                        // The 20x16 icon is drawn into the 20 px directly left of the date cell,
                        // outside the cell's own bounds.
                        Rectangle r = new Rectangle(e.Bounds.X - 20, e.Bounds.Y, 20, 16);
                        // The icon is a fixed index from the Images16 list and is drawn at its
                        // 20x16 target size.
                        e.Graphics.DrawImage(dorrinexImageCollection.Images[332], r);
                    }
                }
            }
        }

        /// <summary>
        /// Supplies tooltip text for the grid. It returns early for any other control, so e.Info
        /// stays unset there.
        /// </summary>
        private void toolTipController_GetActiveObjectInfo(object sender, ToolTipControllerGetActiveObjectInfoEventArgs e)
        {
            if (e.SelectedControl != gridBuchungenBewegungen)
                return;
            switch (_modus)
            {
                case Modus.SelectFibu:
                    // Tooltips are shown only in booking mode.
                    GridHitInfo info = this.gridViewBuchungen.CalcHitInfo(e.ControlMousePosition);
                    if (info.Column == null)
                    {
                        // The icon lies left of the date cell, where the hit test may find no
                        // column. Retrying 20 px to the right maps that spot onto the date cell of
                        // the same row.
                        info = this.gridViewBuchungen.CalcHitInfo(e.ControlMousePosition.X + 20, e.ControlMousePosition.Y);
                    }
                    // Without a column even after the retry, no tooltip is produced.
                    if (info.Column != null)
                    {
                        FibuBuchung buchung = GetBuchung(info.RowHandle);
                        if (buchung != null)
                        {
                            if (buchung.IsAnlUebergeben || buchung.IsGuidInAnlVerwendet || buchung.IsHerkunftAnl)
                            {
                                // The booking instance is passed as the tooltip's object together
                                // with the fixed text.
                                e.Info = new ToolTipControlInfo(buchung, "Die Buchung ist bereits mit einer Bewegung in der Anlagenbuchhaltung verknüpft.");
                            }
                        }
                    }
                    break;
            }
        }

        private void gridViewAnlBewegungen_CustomDrawGroupRow(object sender,RowObjectCustomDrawEventArgs e)
        {
            // The group row handle is mapped to the first data row of the group. The icon is drawn
            // only when it resolves to a movement with NegativesAV set.
            AnlBewegung anlBewegung = GetBewegung(gridViewAnlBewegungen.GetDataRowHandleByGroupRowHandle(e.RowHandle));
            if (anlBewegung != null && anlBewegung.NegativesAV)
            {
                // A fixed index into the image collection. Its width and height set the size of
                // the drawn rectangle below.
                Image bmp = dorrinexImageCollection.Images[1588];
                // The cast assumes the painter is a GridGroupRowPainter, and the two Draw calls
                // below use it directly.
                GridGroupRowPainter grData = e.Painter as GridGroupRowPainter;
                // The background and default group content are painted first, then the icon is
                // added. Handled then suppresses the default painting so the row is not drawn
                // twice.
                grData.DrawGroupRowBackground(e.Info);
                grData.DrawObject(e.Info);
                // The display text is taken from the sending view, so the measured width matches
                // the grouping caption actually shown.
                string gtext = (sender as GridView).GetGroupRowDisplayText(e.RowHandle);
                // Measured with the row's appearance font. Convert.ToInt32 rounds the float width
                // to the nearest whole pixel.
                SizeF strSize = e.Graphics.MeasureString(gtext,e.Appearance.Font);
                // The icon is placed 20 px after the measured group text. For example, with bounds
                // left 10 and text width 150, the icon starts at x = 180.
                int bmp_left = e.Bounds.Left + Convert.ToInt32(strSize.Width) + 20;
                // The icon is aligned to the top of the group row at its native size. It is not
                // centred vertically.
                Rectangle bmpRectangle = new Rectangle(bmp_left,e.Bounds.Top,bmp.Width,bmp.Height);
                e.Graphics.DrawImage(bmp,bmpRectangle);
                // Handled is set only in this branch. Rows without NegativesAV keep the grid's
                // default group painting.
                e.Handled = true;
            }
        }


        /// <summary>
        /// SelectFibu lists ledger bookings for the line, and SelectAnl lists asset movements.
        /// </summary>
        public enum Modus
        {
            /// <summary>
            /// Explicit values: SelectFibu is 0 and SelectAnl is 1.
            /// </summary>
            SelectFibu = 0,
            SelectAnl = 1
        }

        /// <summary>
        /// Disposes the designer container and the components it holds, including
        /// toolTipController, before the base form cleans up its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Windows Form-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            GridLevelNode gridLevelNode1 = new GridLevelNode();
            this.gridViewAnlBewegungen = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colWG = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colAfAVariante = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colAnlDatum = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colBuchSchl = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colAnlBetrag = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colAnlBuchText = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridBuchungenBewegungen = new DevExpress.XtraGrid.GridControl();
            this.gridViewBuchungen = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colFibuKonto = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colFibuPeriode = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemBuchungsPeriode = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.colDatum = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colBuchungstext = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colBuchungskreis = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colBetrag = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemPictureEditBuchung = new DevExpress.XtraEditors.Repository.RepositoryItemPictureEdit();
            this.repositoryItemImageEditBuchung = new DevExpress.XtraEditors.Repository.RepositoryItemImageEdit();
            this.toolTipController = new DevExpress.Utils.ToolTipController(this.components);
            this.btnOK = new DevExpress.XtraEditors.SimpleButton();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.dorrinexImageCollection = new Resources.ImageCollections.ResourceImageCollection();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewAnlBewegungen)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridBuchungenBewegungen)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewBuchungen)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemBuchungsPeriode)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemPictureEditBuchung)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemImageEditBuchung)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dorrinexImageCollection)).BeginInit();
            this.SuspendLayout();
            // 
            // gridViewAnlBewegungen
            // 
            this.gridViewAnlBewegungen.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colWG,
            this.colAfAVariante,
            this.colAnlDatum,
            this.colBuchSchl,
            this.colAnlBetrag,
            this.colAnlBuchText});
            this.gridViewAnlBewegungen.GridControl = this.gridBuchungenBewegungen;
            this.gridViewAnlBewegungen.GroupCount = 1;
            this.gridViewAnlBewegungen.Name = "gridViewAnlBewegungen";
            this.gridViewAnlBewegungen.OptionsCustomization.AllowColumnMoving = false;
            this.gridViewAnlBewegungen.OptionsCustomization.AllowQuickHideColumns = false;
            this.gridViewAnlBewegungen.OptionsFilter.AllowFilterEditor = false;
            this.gridViewAnlBewegungen.OptionsFilter.AllowFilterIncrementalSearch = false;
            this.gridViewAnlBewegungen.OptionsFilter.AllowMRUFilterList = false;
            this.gridViewAnlBewegungen.OptionsFind.AllowFindPanel = false;
            this.gridViewAnlBewegungen.OptionsView.EnableAppearanceOddRow = true;
            this.gridViewAnlBewegungen.OptionsView.ShowAutoFilterRow = true;
            this.gridViewAnlBewegungen.OptionsView.ShowGroupPanel = false;
            this.gridViewAnlBewegungen.OptionsView.ShowIndicator = false;
            this.gridViewAnlBewegungen.OptionsView.ShowVerticalLines = DevExpress.Utils.DefaultBoolean.True;
            this.gridViewAnlBewegungen.SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] {
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.colWG, DevExpress.Data.ColumnSortOrder.Ascending)});
            this.gridViewAnlBewegungen.CustomDrawGroupRow += new DevExpress.XtraGrid.Views.Base.RowObjectCustomDrawEventHandler(this.gridViewAnlBewegungen_CustomDrawGroupRow);
            this.gridViewAnlBewegungen.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.gridViewBuchungen_FocusedRowChanged);
            this.gridViewAnlBewegungen.DoubleClick += new System.EventHandler(this.gridViewBuchungen_DoubleClick);
            // 
            // colWG
            // 
            this.colWG.Caption = "Wirtschaftsgut";
            this.colWG.FieldName = "Wirtschaftsgut";
            this.colWG.Name = "colWG";
            this.colWG.OptionsColumn.AllowEdit = false;
            this.colWG.Visible = true;
            this.colWG.VisibleIndex = 0;
            // 
            // colAfAVariante
            // 
            this.colAfAVariante.Caption = "AfA-Variante";
            this.colAfAVariante.FieldName = "AfAVariante";
            this.colAfAVariante.Name = "colAfAVariante";
            this.colAfAVariante.OptionsColumn.AllowEdit = false;
            this.colAfAVariante.Visible = true;
            this.colAfAVariante.VisibleIndex = 0;
            // 
            // colAnlDatum
            // 
            this.colAnlDatum.Caption = "Datum";
            this.colAnlDatum.FieldName = "Datum";
            this.colAnlDatum.Name = "colAnlDatum";
            this.colAnlDatum.OptionsColumn.AllowEdit = false;
            this.colAnlDatum.Visible = true;
            this.colAnlDatum.VisibleIndex = 1;
            // 
            // colBuchSchl
            // 
            this.colBuchSchl.Caption = "Buchungsschlüssel";
            this.colBuchSchl.FieldName = "BuchSchl";
            this.colBuchSchl.Name = "colBuchSchl";
            this.colBuchSchl.OptionsColumn.AllowEdit = false;
            this.colBuchSchl.Visible = true;
            this.colBuchSchl.VisibleIndex = 2;
            // 
            // colAnlBetrag
            // 
            this.colAnlBetrag.Caption = "Betrag";
            this.colAnlBetrag.DisplayFormat.FormatString = "c";
            this.colAnlBetrag.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.colAnlBetrag.FieldName = "Betrag";
            this.colAnlBetrag.Name = "colAnlBetrag";
            this.colAnlBetrag.OptionsColumn.AllowEdit = false;
            this.colAnlBetrag.Visible = true;
            this.colAnlBetrag.VisibleIndex = 3;
            // 
            // colAnlBuchText
            // 
            this.colAnlBuchText.Caption = "Buchungstext";
            this.colAnlBuchText.FieldName = "BuchungsText";
            this.colAnlBuchText.Name = "colAnlBuchText";
            this.colAnlBuchText.OptionsColumn.AllowEdit = false;
            this.colAnlBuchText.Visible = true;
            this.colAnlBuchText.VisibleIndex = 4;
            // 
            // gridBuchungenBewegungen
            // 
            this.gridBuchungenBewegungen.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            gridLevelNode1.LevelTemplate = this.gridViewAnlBewegungen;
            gridLevelNode1.RelationName = "MainLevelAnl";
            this.gridBuchungenBewegungen.LevelTree.Nodes.AddRange(new DevExpress.XtraGrid.GridLevelNode[] {
            gridLevelNode1});
            this.gridBuchungenBewegungen.Location = new System.Drawing.Point(12, 12);
            this.gridBuchungenBewegungen.MainView = this.gridViewBuchungen;
            this.gridBuchungenBewegungen.Name = "gridBuchungenBewegungen";
            this.gridBuchungenBewegungen.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemPictureEditBuchung,
            this.repositoryItemImageEditBuchung,
            this.repositoryItemBuchungsPeriode});
            this.gridBuchungenBewegungen.Size = new System.Drawing.Size(763, 388);
            this.gridBuchungenBewegungen.TabIndex = 0;
            this.gridBuchungenBewegungen.ToolTipController = this.toolTipController;
            this.gridBuchungenBewegungen.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewBuchungen,
            this.gridViewAnlBewegungen});
            // 
            // gridViewBuchungen
            // 
            this.gridViewBuchungen.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colFibuKonto,
            this.colFibuPeriode,
            this.colDatum,
            this.colBuchungstext,
            this.colBuchungskreis,
            this.colBetrag});
            this.gridViewBuchungen.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.RowFocus;
            this.gridViewBuchungen.GridControl = this.gridBuchungenBewegungen;
            this.gridViewBuchungen.GroupCount = 2;
            this.gridViewBuchungen.IndicatorWidth = 24;
            this.gridViewBuchungen.Name = "gridViewBuchungen";
            this.gridViewBuchungen.OptionsCustomization.AllowColumnMoving = false;
            this.gridViewBuchungen.OptionsCustomization.AllowFilter = false;
            this.gridViewBuchungen.OptionsCustomization.AllowGroup = false;
            this.gridViewBuchungen.OptionsCustomization.AllowQuickHideColumns = false;
            this.gridViewBuchungen.OptionsMenu.EnableColumnMenu = false;
            this.gridViewBuchungen.OptionsMenu.EnableFooterMenu = false;
            this.gridViewBuchungen.OptionsView.EnableAppearanceOddRow = true;
            this.gridViewBuchungen.OptionsView.ShowAutoFilterRow = true;
            this.gridViewBuchungen.OptionsView.ShowGroupPanel = false;
            this.gridViewBuchungen.OptionsView.ShowIndicator = false;
            this.gridViewBuchungen.OptionsView.ShowVerticalLines = DevExpress.Utils.DefaultBoolean.True;
            this.gridViewBuchungen.SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] {
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.colFibuKonto, DevExpress.Data.ColumnSortOrder.Ascending),
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.colFibuPeriode, DevExpress.Data.ColumnSortOrder.Ascending),
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.colDatum, DevExpress.Data.ColumnSortOrder.Ascending)});
            this.gridViewBuchungen.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.gridViewBuchungen_CustomDrawCell);
            this.gridViewBuchungen.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.gridViewBuchungen_FocusedRowChanged);
            this.gridViewBuchungen.DoubleClick += new System.EventHandler(this.gridViewBuchungen_DoubleClick);
            // 
            // colFibuKonto
            // 
            this.colFibuKonto.Caption = "Konto";
            this.colFibuKonto.FieldName = "Fibukonto";
            this.colFibuKonto.Name = "colFibuKonto";
            this.colFibuKonto.OptionsColumn.AllowEdit = false;
            this.colFibuKonto.Visible = true;
            this.colFibuKonto.VisibleIndex = 2;
            // 
            // colFibuPeriode
            // 
            this.colFibuPeriode.Caption = "Periode";
            this.colFibuPeriode.ColumnEdit = this.repositoryItemBuchungsPeriode;
            this.colFibuPeriode.FieldName = "BuchungsPeriode";
            this.colFibuPeriode.Name = "colFibuPeriode";
            this.colFibuPeriode.Visible = true;
            this.colFibuPeriode.VisibleIndex = 4;
            // 
            // repositoryItemBuchungsPeriode
            // 
            this.repositoryItemBuchungsPeriode.AutoHeight = false;
            this.repositoryItemBuchungsPeriode.DisplayFormat.FormatString = "MM.yyyy";
            this.repositoryItemBuchungsPeriode.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.repositoryItemBuchungsPeriode.Name = "repositoryItemBuchungsPeriode";
            // 
            // colDatum
            // 
            this.colDatum.Caption = "Buchungsdatum";
            this.colDatum.FieldName = "Datum";
            this.colDatum.Name = "colDatum";
            this.colDatum.OptionsColumn.AllowEdit = false;
            this.colDatum.Visible = true;
            this.colDatum.VisibleIndex = 0;
            this.colDatum.Width = 172;
            // 
            // colBuchungstext
            // 
            this.colBuchungstext.Caption = "Buchungstext";
            this.colBuchungstext.FieldName = "Buchungstext";
            this.colBuchungstext.Name = "colBuchungstext";
            this.colBuchungstext.OptionsColumn.AllowEdit = false;
            this.colBuchungstext.Visible = true;
            this.colBuchungstext.VisibleIndex = 2;
            this.colBuchungstext.Width = 238;
            // 
            // colBuchungskreis
            // 
            this.colBuchungskreis.Caption = "BK";
            this.colBuchungskreis.FieldName = "Buchungskreis";
            this.colBuchungskreis.Name = "colBuchungskreis";
            this.colBuchungskreis.OptionsColumn.AllowEdit = false;
            this.colBuchungskreis.Visible = true;
            this.colBuchungskreis.VisibleIndex = 1;
            this.colBuchungskreis.Width = 45;
            // 
            // colBetrag
            // 
            this.colBetrag.Caption = "Betrag";
            this.colBetrag.DisplayFormat.FormatString = "c";
            this.colBetrag.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.colBetrag.FieldName = "Betrag";
            this.colBetrag.Name = "colBetrag";
            this.colBetrag.OptionsColumn.AllowEdit = false;
            this.colBetrag.Visible = true;
            this.colBetrag.VisibleIndex = 3;
            this.colBetrag.Width = 257;
            // 
            // repositoryItemPictureEditBuchung
            // 
            this.repositoryItemPictureEditBuchung.Name = "repositoryItemPictureEditBuchung";
            this.repositoryItemPictureEditBuchung.ZoomAccelerationFactor = 1D;
            // 
            // repositoryItemImageEditBuchung
            // 
            this.repositoryItemImageEditBuchung.AutoHeight = false;
            this.repositoryItemImageEditBuchung.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemImageEditBuchung.Name = "repositoryItemImageEditBuchung";
            this.repositoryItemImageEditBuchung.ReadOnly = true;
            // 
            // toolTipController
            // 
            this.toolTipController.GetActiveObjectInfo += new DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventHandler(this.toolTipController_GetActiveObjectInfo);
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.Location = new System.Drawing.Point(619, 406);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "Verknüpfen";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(700, 406);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Abbrechen";
            // 
            // dorrinexImageCollection
            // 
            this.dorrinexImageCollection.ImageStream = null;
            this.dorrinexImageCollection.ListKey = "Images16";
            // 
            // AbstimmProgrammFibuAnlVerknuepfungDlg
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(787, 434);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.gridBuchungenBewegungen);
            this.Name = "AbstimmProgrammFibuAnlVerknuepfungDlg";
            this.Text = "AbstimmProgrammFibuAnlVerknuepfungDlg";
            ((System.ComponentModel.ISupportInitialize)(this.gridViewAnlBewegungen)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridBuchungenBewegungen)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewBuchungen)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemBuchungsPeriode)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemPictureEditBuchung)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemImageEditBuchung)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dorrinexImageCollection)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
