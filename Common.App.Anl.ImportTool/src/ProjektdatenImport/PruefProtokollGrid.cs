/*
 * Shows the lines of an import check in a DevExpress grid, either the sub lines of each asset line
 * or the master-data lines themselves, as chosen once in Init. Init fills the private list that
 * the grid binds to, and the handlers map grid row handles back into that list through
 * GetValidationLine. In asset mode, rows whose check field equals the external value are drawn
 * across the whole row, and a double click can open the asset view through a link. Only the import
 * column is editable, and only in a group's first row; edits there raise OnImportSelectionChanged.
 * SetWgImportModus walks the list that Init creates, so Init must run first.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using Common.App.Anl.ImportTool.Model;
using Common.Business.Anl.ImportTool.Configuration;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Base.ViewInfo;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace Common.App.Anl.ImportTool.ProjektdatenImport
{
    public partial class PruefProtokollGrid : XtraUserControl
    {
        /// <summary>
        /// Carries no arguments, so listeners must read the Import flags of the lines themselves.
        /// </summary>
        public delegate void ImportSelectionChangedDelegate();

        /// <summary>
        /// Decides what Init puts into the data source and which grouping columns stay visible.
        /// </summary>
        public enum Modus
        {
            Wirtschaftsgut,
            Stammdaten
        }


        /// <summary>
        /// Null until Init runs; its indices are the data source row indices that the grid returns.
        /// </summary>
        private List<BindValidationLine> _dataSource;

        public event ImportSelectionChangedDelegate OnImportSelectionChanged;


        /// <summary>
        /// Falls false kann der Doppelklick auf WG Zeile im Prüfprotokoll keine WG-Ansicht aufrufen.
        /// </summary>
        public bool AllowJumpToWg { get; set; }

        /// <summary>
        /// Der Import-Modus der das Verhalten des Grids bewirkt und bestimmt welche Art von Daten es anzeigt.
        /// </summary>
        public Modus DisplayModus { get; protected set; }

        public bool IsImportSelectionColumnVisible
        {
            get { return colUebernehmen.Visible; }
            set { colUebernehmen.Visible = value; }
        }

        public PruefProtokollGrid()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Muss zwingend einmal aufgerufen werden.
        /// </summary>
        public void Init(List<BindValidationLine> diffLines, Modus modus)
        {
            // In asset mode only the sub lines are listed, so two lines with 3 and 2 sub lines
            // give 5 rows, and the parent lines themselves never appear.
            DisplayModus = modus;
            _dataSource = new List<BindValidationLine>();
            foreach (BindValidationLine line in diffLines)
            {
                switch (DisplayModus)
                {
                    case Modus.Wirtschaftsgut:
                        // Haupt-Grid soll nur Unterzeilen anzeigen
                        foreach (BindValidationLine sub in line.SubLines)
                        {
                            _dataSource.Add(sub);
                        }
                        break;
                    case Modus.Stammdaten:
                        _dataSource.Add(line);
                        break;
                }
            }

            // The designer groups by the first four sorted columns (year, account, asset, AfA
            // variant); removing three of them here leaves grouping by year only.
            if (DisplayModus == Modus.Stammdaten)
            {
                colAfAVariante.GroupIndex = -1;
                colAfAVariante.Visible = false;
                colFibuKonto.Visible = false;
                colFibuKonto.GroupIndex = -1;
                colWg.Visible = false;
                colWg.GroupIndex = -1;
            }

            gridControlWgs.DataSource = _dataSource;
            // Runs after binding so that every row under every group is visible at once.
            gridViewWgs.ExpandAllGroups();
        }


        // gibt ValidationLine der angezeigten Zeile zurück
        // null falls der Index außerhalb des Bereichs liegt.
        private BindValidationLine GetValidationLine(int rowHandle)
        {
            BindValidationLine result = null;
            // A group row handle does not map to a bound line, so the index falls outside the list
            // and null is returned.
            int rowIndex = gridViewWgs.GetDataSourceRowIndex(rowHandle);
            if (rowIndex >= 0 && rowIndex < _dataSource.Count)
            {
                result = _dataSource[rowIndex];
            }
            return result;
        }

        private void gridViewWgs_DoubleClick(object sender, EventArgs e)
        {
            if (AllowJumpToWg)
            {
                // Repeats the range check of GetValidationLine so that ZeigeWg is never given
                // null.
                int rowIndex = gridViewWgs.GetDataSourceRowIndex(gridViewWgs.FocusedRowHandle);
                if (rowIndex >= 0 && rowIndex < _dataSource.Count)
                {

                    BindValidationLine line = GetValidationLine(gridViewWgs.FocusedRowHandle);
                    ZeigeWg(line);
                }
            }
        }


        private void ZeigeWg(BindValidationLine line)
        {
            // Builds the link from the line's account, asset number, additional number, AfA
            // variant and fiscal-year bounds, and then passes it to the application's link
            // handler.
            string link = "anl://wgut";
            link += "?konto=";
            link += line.FibuKontoNummer;
            link += "&anlkonto=";
            link += line.WirtschaftsgutNummer;
            link += "&zusatznr=";
            link += line.WirtschaftsgutZusatzNummer;
            link += "&afavar=";
            link += line.AfAVariante;
            link += "&von=";
            link += line.WirtschaftsjahrBeginn.ToString("dd.MM.yyyy");
            link += "&bis=";
            link += line.WirtschaftsjahrEnde.ToString("dd.MM.yyyy");
            Dorrinex.Framework.Base.ApplicationFactory.Application.HandleLink(link);
        }

        /// <summary>
        /// Zeilen, deren Prüffeld dem Wert des Fremdsystems entspricht, werden über die ganze Zeilenbreite gezeichnet.
        /// </summary>
        private void gridViewWgs_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
        {
            // Merged drawing applies only in asset mode.
            if (DisplayModus != Modus.Wirtschaftsgut) return;

            BindValidationLine line = GetValidationLine(e.RowHandle);
            // PruefFeld must not be null here, because Equals is called on it.
            if (line != null && line.PruefFeld.Equals(line.ValueExtern))
            {
                MergeCells(e);
                return;
            }

        }

        /// <summary>
        /// The two import modes set every line in the list to true and the two non-import modes set
        /// every line to false, whether the line is new or changed. Other mode values leave the
        /// lines unchanged. OnImportSelectionChanged is not raised here.
        /// </summary>
        public void SetWgImportModus(ImportOptions.WirtschaftsgutImportModus modus)
        {
            foreach (BindValidationLine line in _dataSource)
            {
                switch (modus)
                {
                    case ImportOptions.WirtschaftsgutImportModus.AlleNeuenWgsImportieren:
                        line.Import = true;
                        break;
                    case ImportOptions.WirtschaftsgutImportModus.AlleNeuenWgsNichtImportieren:
                        line.Import = false;
                        break;
                    case ImportOptions.WirtschaftsgutImportModus.AlleGeaendertenWgsImportieren:
                        line.Import = true;
                        break;
                    case ImportOptions.WirtschaftsgutImportModus.AlleGeaendertenWgsNichtImportieren:
                        line.Import = false;
                        break;
                }
            }
            // Makes the grid show the changed check boxes.
            gridControlWgs.RefreshDataSource();
        }
       
        // Zeichnet den Zellinhalt über die Breite aller Spalten der Zeile.
        private void MergeCells(RowCellCustomDrawEventArgs e)
        {
            Rectangle r = e.Bounds;
            int levelIndent = 0;
            int cx = 0;

            RectangleF rClip = e.Graphics.ClipBounds;

            // Berechne wie groß die betroffenen Zellen werden müssen
            levelIndent = (gridViewWgs.GetViewInfo() as GridViewInfo).CalcLevelIndent();
            // Uses the position of each column in the Columns collection, not its visible order.
            // Later columns widen the rectangle to the right; for the Prüffeld cell this adds the
            // Fremdsystem, DORRINEX and Übernehmen widths (394+531+104 = 1029 at designer widths).
            // Earlier grouped columns add the level indent, and earlier ungrouped columns extend
            // it to the left.
            foreach (GridColumn col in gridViewWgs.Columns)
            {
                if (col == e.Column)
                {
                    continue;
                }
                if (gridViewWgs.Columns.IndexOf(col) > gridViewWgs.Columns.IndexOf(e.Column))
                {
                    r.Width += col.VisibleWidth;
                    continue;
                }
                if (col.GroupIndex >= 0)
                {
                    r.X += levelIndent;
                    r.Width += levelIndent;
                    continue;
                }
                r.X -= col.VisibleWidth;
                r.Width += col.VisibleWidth;
                continue;
            }
            // The clip starts 4 pixels left of the cell when the current clip begins further left;
            // otherwise it keeps the clip's left edge.
            if ((int)rClip.X < e.Bounds.X)
            {
                cx = e.Bounds.X - 4;
            }
            else
            {
                cx = (int)rClip.X;
            }
            // The clip is replaced only when the grid is scrolled horizontally.
            if (gridViewWgs.LeftCoord > 0)
            {
                e.Cache.ClipInfo.SetClip(new Rectangle(cx, (int)rClip.Y, r.Width, (int)rClip.Height));
            }

            // Einrückungslinien innerhalb des neuen Zellbereichs verschieben
            foreach (IndentInfo li in ((GridRowInfo)(e.Cell as GridCellInfo).RowInfo).Lines)
            {
                // Indent lines are compared after subtracting LeftCoord, the horizontal scroll
                // offset. Lines that fall inside the merged rectangle and overlap the row
                // vertically are offset by minus their own position.
                if (r.X <= li.Bounds.X - gridViewWgs.LeftCoord)
                {
                    if (r.Width + r.X >= li.Bounds.X - gridViewWgs.LeftCoord)
                    {
                        if (li.Bounds.Y > r.Y) continue;
                        if (li.Bounds.Y + li.Bounds.Height < r.Y) continue;
                        li.OffsetContent(-li.Bounds.X, -li.Bounds.Y);
                    }
                }
            }

            e.Appearance.DrawBackground(e.Cache, r);
            e.Appearance.DrawString(e.Cache, e.DisplayText, r);
            // Handled stops the grid from drawing the cell itself; the saved clip is then restored
            // whether or not it was changed.
            e.Handled = true;
            e.Cache.ClipInfo.SetClip(new Rectangle((int)rClip.X, (int)rClip.Y, (int)rClip.Width, (int)rClip.Height));
        }


        private void gridViewWgs_CellValueChanging(object sender, CellValueChangedEventArgs e)
        {
            // Fires while the editor value changes, which in practice is only the import column,
            // because all other columns disallow editing.
            if (OnImportSelectionChanged != null)
            {
                OnImportSelectionChanged();
            }
        }

        /// <summary>
        /// An editor-less item shared by all non-first rows, so that those rows show no check box
        /// to edit.
        /// </summary>
        private readonly RepositoryItem emptyRepositoryItem = new RepositoryItem();
        private void gridViewWgs_CustomRowCellEdit(object sender, CustomRowCellEditEventArgs e)
        {
            // Übernahmespalte nur in der ersten Zeile einer Gruppe editieren
            if (e.Column == colUebernehmen)
            {
                // The parent is the group row and child 0 is its first data row; in a group with
                // row handles 3, 4 and 5, only 3 keeps its editor.
                int parentRowHandle = gridViewWgs.GetParentRowHandle(e.RowHandle);
                int firstChildRowHandle = gridViewWgs.GetChildRowHandle(parentRowHandle, 0);
                if (e.RowHandle != firstChildRowHandle)
                {
                    e.RepositoryItem = emptyRepositoryItem;
                }
            }
        }
    }
}
