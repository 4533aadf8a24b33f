/*
 * Shows a list of AfAVerbuchBuchung postings in a grouped master-detail grid, where a posting can
 * be expanded into either its Herkunft split or its Kost split, each of which can be expanded once
 * more into the other kind. InitView stores the list and flags, lets InitGrid build the columns of
 * every view from what the data contains, and then binds the list to the grid. After that the grid
 * drives everything through events. The main view's MasterRow handlers pick a relation and a child
 * list according to _aufgliederungNach, and the Herkunft and Kost detail views go one level deeper
 * by reading the DataSource they were given. SetAufgliederung switches the mode and collapses open
 * details, while SetMessage and SetBottomMessage fill the two labels above and below the grid.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using Dorrinex.Business.Anl.Auswertungen;

namespace Dorrinex.App.Anl.FibuAnbindung
{
    public partial class AfAVerbuchView : XtraUserControl
    {
        /// <summary>
        /// Herkunft is 0, so it is the mode in effect until SetAufgliederung is first called,
        /// because _aufgliederungNach starts at its default value.
        /// </summary>
        public enum eAufgliederungNach
        {
            Herkunft = 0,
            Kost = 1
        }

        private bool m_bAfAZuruecksetzen = false;
        /// <summary>
        /// When true, InitGrid leaves out the Kost 1 and Kost 2 columns and adds the Fehler column
        /// instead.
        /// </summary>
        private bool m_bVerbuchungFailed = false;
        /// <summary>
        /// Read by the main view's MasterRow handlers. It decides both the relation name and the
        /// child list, and these two must agree so that each list lands in the level whose columns
        /// fit its item type.
        /// </summary>
        private eAufgliederungNach _aufgliederungNach;

        /// <summary>
        /// This is the same list object that InitView binds as the grid's DataSource, so a data
        /// source row index from the main view indexes straight into it. It stays null until
        /// InitView runs.
        /// </summary>
        List<AfAVerbuchBuchung> _buchungen;

        public AfAVerbuchView()
        {
            InitializeComponent();

            // The bottom label and its layout item stay hidden until SetBottomMessage shows them.
            lblBottomMessage.Visible = false;
            layoutControlItemBottom.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;

            // Fill docking overrides the Anchor None, the fixed location and the size set in
            // InitializeComponent, so the grid follows panelControl1's size.
            gridControlBuchungen.Dock = System.Windows.Forms.DockStyle.Fill;
        }

        public void SetAufgliederung(eAufgliederungNach nAufgliederung)
        {
            _aufgliederungNach = nAufgliederung;
            // Open details were filled under the previous mode. Collapsing them makes the grid ask
            // the MasterRow handlers again, under the new mode, when a row is next expanded.
            gridViewBuchungenMain.CollapseAllDetails();				
        }

        /// <summary>
        /// Must run before the grid can show rows, because AnalyzeBuchungen and GetBuchung read
        /// _buchungen. Returns true when the main view has rows after binding and false when it has
        /// none, as with an empty list.
        /// </summary>
        public bool InitView(List<AfAVerbuchBuchung> listBuchungen, bool bAfAZuruecksetzen, bool verbuchungFailed)
        {
            _buchungen = listBuchungen;
            m_bAfAZuruecksetzen = bAfAZuruecksetzen;
            m_bVerbuchungFailed = verbuchungFailed;

            // Columns are built before the DataSource is set, using the flags just stored and the
            // list's contents. InitGrid only adds columns and never removes existing ones, so each
            // call adds a further set to every view.
            InitGrid();
            gridControlBuchungen.DataSource = listBuchungen;
            // This best-fit runs after binding, so the widths reflect the actual cell texts rather
            // than empty columns.
            gridViewBuchungenMain.BestFitColumns();

            if (gridViewBuchungenMain.RowCount != 0)
                return true;         
            else
                return false;
        }

        public void SetMessage(string message)
        {
            lblMessage.Text = message;
        }

        public void SetBottomMessage(string message)
        {
            lblBottomMessage.Text = message;
            lblBottomMessage.Visible = true;
            layoutControlItemBottom.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;

            // Each call subtracts the label's height from the panel again, so with the label's
            // initial height of 13 the panel loses 13 pixels per call.
            panelControl1.Height -= lblBottomMessage.Height;
        }
    

        /// <summary>
        /// Builds the columns of all six views. On-screen order follows the order of the
        /// Columns.Add calls. The optional columns are decided once, from AnalyzeBuchungen's scan,
        /// and not per row.
        /// </summary>
        void InitGrid()
        {
            // With column moving and the header menu switched off, users cannot change the fixed
            // column order or the grouping set up below.
            gridViewBuchungenMain.OptionsCustomization.AllowColumnMoving = false;         
            gridViewBuchungenMain.OptionsMenu.EnableColumnMenu = false;				          

            bool hatBuchungskreise;
            bool hatKost1;
            bool hatKost2;
            // An empty _buchungen leaves all three flags false, so the BK column and both Kost
            // columns are left out.
            AnalyzeBuchungen(out hatBuchungskreise, out hatKost1, out hatKost2);
       
            GridColumn column = null;
            //Datum       
            column = gridViewBuchungenMain.Columns.Add();
            // GroupIndex 0 makes Buchungsdatum the outer grouping, so it shows as group rows and
            // not as a normal column. Its Custom sort mode sends group ordering through
            // gridViewBuchungenMain_CustomColumnSort, which compares the values as month.year
            // dates.
            if (column != null)
            {
                column.Visible = true;
                column.FieldName = "BuchungsDatum";
                column.MinWidth = 100;
                column.Width = 100;
                column.AppearanceCell.TextOptions.HAlignment = HorzAlignment.Center;

                column.Caption = "Buchungsdatum";
				column.SortMode = ColumnSortMode.Custom;
				column.SortIndex = 1;
				column.GroupIndex = 0;
				column.SortOrder = ColumnSortOrder.Ascending;
            }
            //BK
            if (hatBuchungskreise)
            {
                // Added only when some posting has a BuchungsKreis other than 0. Its cells also
                // get the coloured strip drawn by CustomDrawBuchungsKreis.
                column = gridViewBuchungenMain.Columns.Add();
                if (column != null)
                {
                    column.Visible = true;
                    column.FieldName = "BuchungsKreis";
                    column.MinWidth = 80;
                    column.Width = 80;
                    column.OptionsColumn.FixedWidth = true;
                    column.AppearanceCell.TextOptions.HAlignment = HorzAlignment.Far;
                    column.Caption = "BK";
                }
            }
            //Buchschl       
            column = gridViewBuchungenMain.Columns.Add();
            if (column != null)
            {
                column.Visible = true;
                column.FieldName = "BuchSchl";
                column.MinWidth = 40;
                column.Width = 40;
                column.Caption = "B-SL";
                column.AppearanceCell.TextOptions.HAlignment = HorzAlignment.Far;
                column.OptionsColumn.FixedWidth = true;
            }
            //BelegDatum      
            column = gridViewBuchungenMain.Columns.Add();
            if (column != null)
            {
                column.Visible = true;
                column.FieldName = "BelegDatum";
                column.MinWidth = 80;
                column.Width = 80;

                column.Caption = "Datum";
                column.DisplayFormat.FormatType = FormatType.DateTime;
                // The MM.yyyy pattern shows only the month and year of BelegDatum.
                column.DisplayFormat.FormatString = "MM.yyyy";
            }
            //Konto
            column = gridViewBuchungenMain.Columns.Add();
            if (column != null)
            {
                column.Visible = true;
                column.FieldName = "Konto";
                column.MinWidth = 100;
                column.Width = 100;
                column.AppearanceCell.TextOptions.HAlignment = HorzAlignment.Far;
                column.Caption = "Konto";
            }
            //Gegenkonto
            column = gridViewBuchungenMain.Columns.Add();
            if (column != null)
            {
                column.Visible = true;
                column.FieldName = "GegenKonto";
                column.MinWidth = 100;
                column.Width = 100;
                column.AppearanceCell.TextOptions.HAlignment = HorzAlignment.Far;
                column.Caption = "Gegenkonto";
            }	
            //Betrag
            column = gridViewBuchungenMain.Columns.Add();
            if (column != null)
            {
                column.Visible = true;
                column.FieldName = "Betrag";
                column.MinWidth = 100;
                column.Width = 100;
                column.AppearanceCell.TextOptions.HAlignment = HorzAlignment.Far;

                column.Caption = "Betrag";
                column.DisplayFormat.FormatType = FormatType.Numeric;
                // The c format string renders Betrag as currency in the current culture; the
                // detail views use the same format.
                column.DisplayFormat.FormatString = "c";
            }
            //Kost1
            if (!m_bVerbuchungFailed)
            {
                // Kost 1 appears only for a run that did not fail and in which at least one
                // posting has a nonempty Kost1. The same rule holds for Kost 2 below.
                if (hatKost1)
                {
                    column = gridViewBuchungenMain.Columns.Add();
                    if (column != null)
                    {
                        column.Visible = true;
                        column.FieldName = "Kost1";
                        column.MinWidth = 100;
                        column.Width = 100;

                        column.Caption = "Kost 1";
                        column.AppearanceCell.TextOptions.HAlignment = HorzAlignment.Far;
                    }
                }
            }
            //Kost2
            if (!m_bVerbuchungFailed)
            {
                if (hatKost2)
                {
                    column = gridViewBuchungenMain.Columns.Add();
                    if (column != null)
                    {
                        column.Visible = true;
                        column.FieldName = "Kost2";
                        column.MinWidth = 100;
                        column.Width = 100;
                        column.Caption = "Kost 2";
                        column.AppearanceCell.TextOptions.HAlignment = HorzAlignment.Far;
                    }
                }
            }
            //Buchtext
            column = gridViewBuchungenMain.Columns.Add();
            if (column != null)
            {
                column.Visible = true;
                column.FieldName = "Buchtext";
                column.MinWidth = 100;
                column.Width = 100;
                column.Caption = "Buchungstext";
            }
            //Bewegungstyp
            column = gridViewBuchungenMain.Columns.Add();
            if (column != null)
            {
                column.Visible = true;
                column.FieldName = "BewegungsTyp";
                // GroupIndex 1 nests Bewegungstyp groups inside each Buchungsdatum group, and
                // AutoExpandAllGroups opens both levels.
                column.GroupIndex = 1;
                column.Caption = "Bewegungstyp";
            }

            // The Fehler column is added only for a failed run, which is also the case in which
            // the Kost columns were skipped.
            if (m_bVerbuchungFailed)
            {
                column = gridViewBuchungenMain.Columns.Add();
                if (column != null)
                {
                    column.Visible = true;
                    column.FieldName = "Error";
                    column.Caption = "Fehler";
                    column.Width = 200;
                    column.MinWidth = 200;
                    gridViewBuchungenMain.OptionsView.RowAutoHeight = true;
                    // A memo editor together with RowAutoHeight lets multi-line error texts wrap
                    // and make the row taller instead of being cut off at one line.
                    column.ColumnEdit = new RepositoryItemMemoEdit();
                }
            }
            //gridViewHerkunft, gridViewKostHerkunft
            GridView[] gridViews = new GridView[] { gridViewHerkunft, gridViewKostHerkunft };
            // gridViewHerkunft and gridViewKostHerkunft get the same columns because both show
            // List<AfAVerbuchHerkunftWG>. The first receives a posting's BelegAufteilungen, and
            // the second receives a Kost row's BelegAufteilungen.
            foreach (GridView gridView in gridViews)
            {
                gridView.OptionsView.ShowColumnHeaders = false;
                GridColumn column1 = gridView.Columns.Add();
                column1.Caption = "Wirtschaftsgut";
                column1.FieldName = "WGNummer";
                column1.Width = 150;
                column1.OptionsColumn.FixedWidth = true;
                column1.Visible = true;

                GridColumn column2 = gridView.Columns.Add();
                column2.Caption = "Wirtschaftsgut";
                column2.FieldName = "WGBezeichnung";
                column2.Visible = true;

                GridColumn column3 = gridView.Columns.Add();                
                column3.FieldName = "AfAVariante";
                column3.Caption = "AfA-Variante";
                column3.Visible = true;
                
                GridColumn column4 = gridView.Columns.Add();
                column4.FieldName = "Datum";
                column4.Caption = "Datum";
                column4.DisplayFormat.FormatType = FormatType.DateTime;
                column4.DisplayFormat.FormatString = "dd.MM.yyyy";
                column4.Visible = true;
                column4.Width = 80;
                column4.OptionsColumn.FixedWidth = true;

                GridColumn column5 = gridView.Columns.Add();
                column5.FieldName = "Betrag";
                column5.Caption = "Betrag";
                column5.DisplayFormat.FormatType = FormatType.Numeric;
                column5.DisplayFormat.FormatString = "c";
                column5.Visible = true;
            }


            // gridViewHerkunftIAB
            GridView[] gridViewsIAB = new GridView[] { gridViewHerkunftIAB };
            // gridViewHerkunftIAB shows a posting's BelegAufteilungenIAB entries, which is why it
            // has the IAB-specific columns.
            foreach (GridView gridView in gridViewsIAB)
            {
                gridView.OptionsView.ShowColumnHeaders = false;

                GridColumn column1 = gridView.Columns.Add();
                column1.Caption = "Investitionsabzugsbetrag";
                column1.FieldName = "IABBezeichnung";
                column1.Visible = true;

                GridColumn column2 = gridView.Columns.Add();
                column2.FieldName = "Datum";
                column2.Caption = "Datum";
                column2.DisplayFormat.FormatType = FormatType.DateTime;
                column2.DisplayFormat.FormatString = "dd.MM.yyyy";
                column2.Visible = true;
                column2.Width = 80;
                column2.OptionsColumn.FixedWidth = true;

                GridColumn column3 = gridView.Columns.Add();
                column3.FieldName = "Betrag";
                column3.Caption = "Betrag";
                column3.DisplayFormat.FormatType = FormatType.Numeric;
                column3.DisplayFormat.FormatString = "c";
                column3.Visible = true;
            }

            //gridViewKost, gridViewHerkunftKost
            GridView[] gridViews1 = new GridView[] { gridViewKost, gridViewHerkunftKost };
            // gridViewKost and gridViewHerkunftKost both show AfAVerbuchAufteilungKost lists,
            // taken either from a posting's KostAufteilungen or from a WG entry's
            // KostAufteilungen, so they share columns.
            foreach (GridView gridView1 in gridViews1)
            {
                gridView1.OptionsView.ShowColumnHeaders = false;
                GridColumn column1 = gridView1.Columns.Add();
                column1.FieldName = "KostKreisBez";
                column1.Caption = "Kostkreis";
                column1.Visible = true;
                // Group() groups each Kost list by KostKreisBez. In gridViewKost these groups open
                // by themselves through AutoExpandAllGroups.
                column1.Group();
                
                GridColumn column2 = gridView1.Columns.Add();
                column2.FieldName = "Nummer";
                column2.Caption = "Nummer";
                column2.Visible = true;
                column2.MinWidth = 70;
                column2.Width = 70;
                column2.OptionsColumn.FixedWidth = true;

                GridColumn column3 = gridView1.Columns.Add();
                column3.FieldName = "Bezeichnung";
                column3.Caption = "Bezeichnung";
                column3.Visible = true;

                GridColumn column4 = gridView1.Columns.Add();
                column4.FieldName = "Betrag";
                column4.Caption = "Betrag";
                column4.DisplayFormat.FormatType = FormatType.Numeric;
                column4.DisplayFormat.FormatString = "c";
                column4.Visible = true;
            }

            // These settings are applied last so that they cover every column added above. Nothing
            // is editable, and because each row has a single relation the detail tabs are hidden.
            GridView[] gridViewsAll = new GridView[] { gridViewBuchungenMain, gridViewHerkunft, gridViewHerkunftKost, gridViewHerkunftIAB, gridViewKost, gridViewKostHerkunft };
            foreach (GridView gridView in gridViewsAll)
            {
                foreach (GridColumn dcolumn in gridView.Columns)
                {
                    dcolumn.OptionsColumn.AllowEdit = false;
                }
                gridView.OptionsView.ShowIndicator = false;
                gridView.OptionsView.ShowGroupPanel = false;                
                gridView.OptionsDetail.ShowDetailTabs = false;
                
                // At this point no data is bound yet, so for the main view InitView runs the
                // best-fit again after setting the DataSource.
                gridView.BestFitColumns();
            }
        }


        private DataRow GetMainDataRowByRowHandle(int rowHandle)
        {
            DataRow row = null;
            int rowIndex = gridViewBuchungenMain.GetDataSourceRowIndex(rowHandle);
            DataTable sourceTable = gridControlBuchungen.DataSource as DataTable;
            if (sourceTable != null)
            {
                if (rowIndex >= 0 && rowIndex < sourceTable.Rows.Count)
                {
                    row = sourceTable.Rows[rowIndex];
                }
            }
            return row;
        }


        /// <summary>
        /// Sets a flag as soon as any posting has the value. The scan stops early once all three
        /// flags are true, since later postings cannot change them.
        /// </summary>
        void AnalyzeBuchungen(out bool hatBuchungskreise, out bool hatKost1, out bool hatKost2)
        {
            hatBuchungskreise = false;
            hatKost1 = false;
            hatKost2 = false;

            foreach (AfAVerbuchBuchung buchung in _buchungen)
            {
                // A BuchungsKreis of 0 counts as none, and Kost1 or Kost2 counts as none when it
                // is null or empty.
                if (!hatBuchungskreise && buchung.BuchungsKreis != 0)
                {
                    hatBuchungskreise = true;
                }
                if (!hatKost1 && !string.IsNullOrEmpty(buchung.Kost1))
                {
                    hatKost1 = true;
                }
                if (!hatKost2 && !string.IsNullOrEmpty(buchung.Kost2))
                {
                    hatKost2 = true;
                }  
                if (hatBuchungskreise && hatKost1 && hatKost2)
                {
                     break;
                }
            }
        }


        /// <summary>
        /// Maps a main-view row handle to its posting through the data source row index. Any handle
        /// whose index does not fall inside _buchungen gives null.
        /// </summary>
        AfAVerbuchBuchung GetBuchung(int rowHandle)
        {
            AfAVerbuchBuchung buchung = null;
            int nRowIndex = gridViewBuchungenMain.GetDataSourceRowIndex(rowHandle);
            if (nRowIndex >= 0 && nRowIndex < _buchungen.Count)
            {
                buchung = _buchungen[nRowIndex];
            }
            return buchung;
        }


        /// <summary>
        /// Returns 0 together with the posting's KostAufteilungen. Returns -1 with null when the
        /// handle has no posting or the list is null. An empty list still returns 0, so callers
        /// check Count separately.
        /// </summary>
        int GetKostAufteilungenRoot(out List<AfAVerbuchAufteilungKost> aufteilungen, int rowHandle)
        {
            aufteilungen = null;
            AfAVerbuchBuchung buchung = GetBuchung(rowHandle);
            if (buchung != null)
            {
                aufteilungen = buchung.KostAufteilungen;
            }
            if (aufteilungen == null)
            {
                return -1;
            }
            return 0;
        }

        /// <summary>
        /// Same contract as GetKostAufteilungenRoot, but for BelegAufteilungen.
        /// </summary>
        int GetWGAufteilungenRoot(out List<AfAVerbuchHerkunftWG> aufteilungen, int rowHandle)
        {
            aufteilungen = null;
            AfAVerbuchBuchung buchung = GetBuchung(rowHandle);
            if (buchung != null)
            {
                aufteilungen = buchung.BelegAufteilungen;
            }
            if (aufteilungen == null)
            {
                return -1;
            }
            return 0;
        }
      
        /// <summary>
        /// Same contract again, for BelegAufteilungenIAB.
        /// </summary>
        int GetIABAufteilungenRoot(out List<AfAVerbuchHerkunftIAB> aufteilungen, int rowHandle)
        {
            aufteilungen = null;
            AfAVerbuchBuchung buchung = GetBuchung(rowHandle);
            if (buchung != null)
            {
                aufteilungen = buchung.BelegAufteilungenIAB;
            }
            if (aufteilungen == null)
            {
                return -1;
            }
            return 0;
        }


        #region Grid Event Handlers


        #region gridViewBuchungenMain Events


        /// <summary>
        /// Hands the grid the list to show under a main row. In Herkunft mode BelegAufteilungen is
        /// used whenever it is not null, even if it is empty, and BelegAufteilungenIAB is used only
        /// when BelegAufteilungen is null. This mirrors
        /// gridViewBuchungenMain_MasterRowGetRelationName, so the list goes to the level whose
        /// columns fit its item type.
        /// </summary>
        void gridViewBuchungenMain_MasterRowGetChildList(object sender, MasterRowGetChildListEventArgs e)
        {
            switch (_aufgliederungNach)
            {
                case eAufgliederungNach.Herkunft:
                    {
                        List<AfAVerbuchHerkunftWG> arBelegAufteilungen;
                        if (0 == GetWGAufteilungenRoot(out arBelegAufteilungen, e.RowHandle))
                        {
                            e.ChildList = arBelegAufteilungen;
                        }
                        else
                        {
                            List<AfAVerbuchHerkunftIAB> IABAufteilungen;
                            if (0 == GetIABAufteilungenRoot(out IABAufteilungen, e.RowHandle))
                            {
                                e.ChildList = IABAufteilungen;
                            }
                        }                        
                    }
                    break;
                case eAufgliederungNach.Kost:
                    {
                        List<AfAVerbuchAufteilungKost> arKostAufteilungen;
                        // If KostAufteilungen is null, ChildList stays unset.
                        if (0 == GetKostAufteilungenRoot(out arKostAufteilungen, e.RowHandle))
                        {
                            e.ChildList = arKostAufteilungen;
                        }                        
                    }
                    break;
            }
        }

        void gridViewBuchungenMain_MasterRowGetRelationCount(object sender, MasterRowGetRelationCountEventArgs e)
        {
            // Each main row has exactly one detail, namely the one chosen by the current mode.
            e.RelationCount = 1;
        }

        /// <summary>
        /// A row counts as empty when the chosen list is null or has no entries, and
        /// gridViewAll_CustomDrawCell then clears that row's expand button. For example, in
        /// Herkunft mode a posting with an empty but non-null BelegAufteilungen is empty even if
        /// BelegAufteilungenIAB has entries, which matches the child list choice.
        /// </summary>
        void gridViewBuchungenMain_MasterRowEmpty(object sender, MasterRowEmptyEventArgs e)
        {
            bool isEmpty = true;

            switch (_aufgliederungNach)
            {
                case eAufgliederungNach.Herkunft:
                    List<AfAVerbuchHerkunftWG> arBelegAufteilungen;
                    if (0 == GetWGAufteilungenRoot(out arBelegAufteilungen, e.RowHandle))
                    {
                        if (arBelegAufteilungen.Count > 0)
                        {
                            isEmpty = false;
                        }
                    }
                    else
                    {
                        List<AfAVerbuchHerkunftIAB> arBelegAufteilungenIAB;
                        if (0 == GetIABAufteilungenRoot(out arBelegAufteilungenIAB, e.RowHandle))
                        {
                            if (arBelegAufteilungenIAB.Count > 0)
                            {
                                isEmpty = false;
                            }
                        }
                    }                    
                    break;
                case eAufgliederungNach.Kost:
                    List<AfAVerbuchAufteilungKost> arKostAufteilungen;
                    if (0 == GetKostAufteilungenRoot(out arKostAufteilungen, e.RowHandle))
                    {
                        if (arKostAufteilungen.Count > 0)
                            isEmpty = false;
                    }
                    break;
            }

            e.IsEmpty = isEmpty;
        }


        /// <summary>
        /// Draws a strip along the cell's left edge, 8 pixels wide and starting one pixel below the
        /// top, in the posting's BuchKreisFarbe. A negative value means no colour, and nothing is
        /// drawn.
        /// </summary>
        void CustomDrawBuchungsKreis(RowCellCustomDrawEventArgs e)
        {
            // Nachsehen, ob eine Buchungskreisfarbe vorhanden ist.
            AfAVerbuchBuchung buchung = GetBuchung(e.RowHandle);
            if (buchung != null)
            {
                long nFarbe = buchung.BuchKreisFarbe;
                if (nFarbe >= 0)
                {
                    // The value is read as 0xRRGGBB, with bits 16–23 for red, 8–15 for green and
                    // 0–7 for blue. For example, 0xFF8000 gives red 255, green 128 and blue 0.
                    // Alpha is fixed at 255.
                    int red = Convert.ToInt32((nFarbe >> 16) & 255);
                    int green = Convert.ToInt32((nFarbe >> 08) & 255);
                    int blue = Convert.ToInt32((nFarbe) & 255);

                    Brush oBrush = new SolidBrush(Color.FromArgb(255, red, green, blue));
                    Rectangle rect = new Rectangle(e.Bounds.X, e.Bounds.Y + 1, 8, e.Bounds.Height - 1);

                    e.Graphics.FillRectangle(oBrush, rect);
                }
            }
        }


        /// <summary>
        /// This CustomDrawCell handler is shared by every view except gridViewHerkunftIAB. In the
        /// first visible column of a row without details, it clears the expand button rectangle and
        /// returns before the BuchungsKreis check.
        /// </summary>
        void gridViewAll_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
        {
            GridView view = sender as GridView;
            // IsMasterRowEmpty goes through the view's MasterRowEmpty handler, so the decision
            // comes from the handlers in this class. In the main view, Buchungsdatum is grouped
            // and hidden, so BK is the first visible column whenever it is present.
            if ((e.Column.VisibleIndex == 0) && view.IsMasterRowEmpty(e.RowHandle))
            {
                (e.Cell as GridCellInfo).CellButtonRect = Rectangle.Empty;
                return;
            }

            if (e.Column.FieldName.Equals("BuchungsKreis"))
            {
                CustomDrawBuchungsKreis(e);
            }
        }


        /// <summary>
        /// Picks a level from the tree built in InitializeComponent. Herkunft and HerkunftIAB lead
        /// to gridViewHerkunft and gridViewHerkunftIAB, and KostVerteilung leads to gridViewKost. A
        /// Herkunft-mode posting with neither list gets no relation name.
        /// </summary>
        void gridViewBuchungenMain_MasterRowGetRelationName(object sender, MasterRowGetRelationNameEventArgs e)
        {
            switch (_aufgliederungNach)
            {
                case eAufgliederungNach.Herkunft:
                    AfAVerbuchBuchung buchung = GetBuchung(e.RowHandle);
                    if (buchung != null)
                    {
                        if (buchung.BelegAufteilungen != null)
                        {
                            e.RelationName = "Herkunft";
                        }
                        else if (buchung.BelegAufteilungenIAB != null)
                        {
                            e.RelationName = "HerkunftIAB";
                        }
                    }
                    break;
                case eAufgliederungNach.Kost:
                    e.RelationName = "KostVerteilung";
                   break;
            }
        }


        #endregion


        #region gridViewHerkunft Events

        /// <summary>
        /// Goes one level down. The sender is the detail view showing a posting's
        /// BelegAufteilungen, so its DataSource is that List&lt;AfAVerbuchHerkunftWG&gt;, and the
        /// row's entry supplies its KostAufteilungen. Returns 0 with the list, or -1 with null,
        /// like the root helpers.
        /// </summary>
        int GetGridViewHerkunftKostAufteilungen(out List<AfAVerbuchAufteilungKost> aufteilungen, GridView gridView, int nRowHandle)
        {
            aufteilungen = null;
            List<AfAVerbuchHerkunftWG> arAufteilungen = gridView.DataSource as List<AfAVerbuchHerkunftWG>;
            if (arAufteilungen != null)
            {
                int nRowIndex = gridView.GetDataSourceRowIndex(nRowHandle);
                AfAVerbuchHerkunftWG aufteilung = arAufteilungen[nRowIndex];
                if (aufteilung != null)
                {
                    aufteilungen = aufteilung.KostAufteilungen;
                }
            }
            if (aufteilungen == null)
            {
                return -1;
            }
            return 0;
        }

        private void gridViewHerkunft_MasterRowGetRelationName(object sender, MasterRowGetRelationNameEventArgs e)
        {
            // Every WG row opens into the HerkunftKost level, which is shown with
            // gridViewHerkunftKost.
            e.RelationName = "HerkunftKost";
        }

        private void gridViewHerkunft_MasterRowGetRelationCount(object sender, MasterRowGetRelationCountEventArgs e)
        {
            e.RelationCount = 1;
        }

        private void gridViewHerkunft_MasterRowGetChildList(object sender, MasterRowGetChildListEventArgs e)
        {
            List<AfAVerbuchAufteilungKost> arKostAufteilungen = null;
            if (0 == GetGridViewHerkunftKostAufteilungen(out arKostAufteilungen, sender as GridView, e.RowHandle))
            {
                e.ChildList = arKostAufteilungen;
            }
        }

        /// <summary>
        /// When the lookup returns -1, IsEmpty keeps whatever value the grid passed in.
        /// </summary>
        private void gridViewHerkunft_MasterRowEmpty(object sender, MasterRowEmptyEventArgs e)
        {
            List<AfAVerbuchAufteilungKost> arKostAufteilungen = null;
            if (0 == GetGridViewHerkunftKostAufteilungen(out arKostAufteilungen, sender as GridView, e.RowHandle))
            {
                if (arKostAufteilungen.Count > 0)
                {
                    e.IsEmpty = false;
                }
                else
                {
                    e.IsEmpty = true;
                }
            }
        }
        #endregion

        private void gridViewHerkunftIAB_MasterRowEmpty(object sender, MasterRowEmptyEventArgs e)
        {
            e.IsEmpty = true;
        }


        #region gridViewKost Events

        /// <summary>
        /// The Kost-side counterpart of GetGridViewHerkunftKostAufteilungen. Here the sender's
        /// DataSource is a posting's KostAufteilungen, and the row's entry supplies its
        /// BelegAufteilungen for the KostHerkunft level.
        /// </summary>
        int GetGridViewKostBelegAufteilungen(out List<AfAVerbuchHerkunftWG> aufteilungen, GridView gridView, int nRowHandle)
        {
            aufteilungen = null;
            List<AfAVerbuchAufteilungKost> arAufteilungen = gridView.DataSource as List<AfAVerbuchAufteilungKost>;
            if (arAufteilungen != null)
            {
                int nRowIndex = gridView.GetDataSourceRowIndex(nRowHandle);
                AfAVerbuchAufteilungKost aufteilung = arAufteilungen[nRowIndex];
                if (aufteilung != null)
                {
                    aufteilungen = aufteilung.BelegAufteilungen;
                }
            }
            if (aufteilungen == null)
            {
                return -1;
            }
            return 0;
        }
      
        private void gridViewKost_MasterRowGetRelationName(object sender, MasterRowGetRelationNameEventArgs e)
        {
            // Every Kost row opens into the KostHerkunft level, which is shown with
            // gridViewKostHerkunft.
            e.RelationName = "KostHerkunft";
        }

        private void gridViewKost_MasterRowGetRelationCount(object sender, MasterRowGetRelationCountEventArgs e)
        {
            e.RelationCount = 1;
        }

        private void gridViewKost_MasterRowGetChildList(object sender, MasterRowGetChildListEventArgs e)
        {
            List<AfAVerbuchHerkunftWG> arKostAufteilungen = null;
            if (0 == GetGridViewKostBelegAufteilungen(out arKostAufteilungen, sender as GridView, e.RowHandle))
            {
                e.ChildList = arKostAufteilungen;
            }
        }

        /// <summary>
        /// Same rule as gridViewHerkunft_MasterRowEmpty: an empty list marks the row empty, and a
        /// failed lookup leaves IsEmpty unchanged.
        /// </summary>
        private void gridViewKost_MasterRowEmpty(object sender, MasterRowEmptyEventArgs e)
        {
            List<AfAVerbuchHerkunftWG> arKostAufteilungen = null;
            if (0 == GetGridViewKostBelegAufteilungen(out arKostAufteilungen, sender as GridView, e.RowHandle))
            {
                if (arKostAufteilungen.Count > 0)
                {
                    e.IsEmpty = false;
                }
                else
                {
                    e.IsEmpty = true;
                }
            }
        }


        /// <summary>
        /// Used for the Buchungsdatum column, whose SortMode is Custom. Values are compared as
        /// dates parsed from their text, so month 03 of a later year sorts after month 11 of an
        /// earlier year, an order that plain text comparison would reverse. If either value is null
        /// or fails to parse, Handled stays false and the grid's default comparison applies.
        /// </summary>
        private void gridViewBuchungenMain_CustomColumnSort(object sender, CustomColumnSortEventArgs e)
        {
			if (e.Column.FieldName.Equals("BuchungsDatum") && e.Value1 != null && e.Value2 != null)
			{
				DateTime buchungsDatum1, buchungsDatum2;
                string format = "MM.yyyy";
				// A null provider means the current culture is used. The ToString text must match
				// the MM.yyyy pattern exactly, or parsing fails.
				if( DateTime.TryParseExact(e.Value1.ToString(), format, null, System.Globalization.DateTimeStyles.None, out buchungsDatum1) &&
					DateTime.TryParseExact(e.Value2.ToString(), format, null, System.Globalization.DateTimeStyles.None, out buchungsDatum2))
				{
					e.Handled = true;
					if(buchungsDatum1 > buchungsDatum2)
					{
						e.Result = 1;
					}
					else if(buchungsDatum1 < buchungsDatum2 )
					{
						e.Result = -1;
					}
					else
					{ 
						e.Result = 0;
					}
				}
			}
        }

        #endregion


        #endregion
    }
}
