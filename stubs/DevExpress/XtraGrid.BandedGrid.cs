// Stand-in for DevExpress.XtraGrid.Views.BandedGrid: a grid view whose columns stand in bands. As
// plain WinForms the bands only order the columns (band by band) and a column shows only while it
// belongs to a visible band; without column headers a band's caption heads its first column.
using System.Collections.Generic;
using System.Linq;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid.Views.BandedGrid
{
    public partial class BandedGridView : GridView
    {
        public BandedGridView()
        {
            Bands = new GridBandCollection(this);
            Columns = new BandedGridColumnCollection(this);
        }

        public GridBandCollection Bands { get; }
        public new BandedGridColumnCollection Columns { get; }
        public List<GridColumn> GroupedColumns => base.Columns.Where(c => c.GroupIndex >= 0).OrderBy(c => c.GroupIndex).ToList();

        internal override GridColumn CreateColumn() => new BandedGridColumn();

        /// <summary>Shows the columns of the visible bands, band by band, and hides all others.</summary>
        internal void ArrangeBands()
        {
            int index = 0;
            foreach (GridColumn column in base.Columns)
            {
                var band = (column as BandedGridColumn)?.OwnerBand;
                if (band == null || !band.Visible)
                    column.Visible = false;
            }
            foreach (var band in Bands.Where(b => b.Visible).OrderBy(b => b.VisibleIndex))
                foreach (var column in band.Columns)
                {
                    // Each column of a visible band is shown again here, so a column hidden on its
                    // own reappears at the next arrangement; in DevExpress a column of a visible
                    // band stays hidden while its own Visible is false.
                    column.Visible = true;
                    column.VisibleIndexCore = index++;
                }
            OnColumnsChanged();
        }
    }

    public class BandedGridColumn : GridColumn
    {
        GridBand _ownerBand;

        public GridBand OwnerBand
        {
            get => _ownerBand;
            set
            {
                if (_ownerBand == value) return;
                _ownerBand?.Columns.Remove(this);
                value?.Columns.Add(this);
            }
        }

        internal void SetOwnerBand(GridBand band) => _ownerBand = band;

        /// <summary>Without column headers the bands head the columns: the band's caption over its first column.</summary>
        internal override string GetCaption() =>
            View is BandedGridView view && !view.OptionsView.ShowColumnHeaders ? (_ownerBand?.Columns.IndexOf(this) == 0 ? _ownerBand.Caption : "") : base.GetCaption();
    }

    /// <summary>
    /// Only these members pass through to the view's column list; DevExpress's banded column
    /// collection is a full column collection with Remove, Clear and IndexOf.
    /// </summary>
    public class BandedGridColumnCollection
    {
        readonly BandedGridView _view;
        internal BandedGridColumnCollection(BandedGridView view) { _view = view; }

        public BandedGridColumn this[string fieldName] => ((GridView)_view).Columns[fieldName] as BandedGridColumn;
        public int Count => ((GridView)_view).Columns.Count;
        public void Add(BandedGridColumn column) => ((GridView)_view).Columns.Add(column);
        public void AddRange(BandedGridColumn[] columns) { foreach (var c in columns) Add(c); }
        public IEnumerator<GridColumn> GetEnumerator() => ((GridView)_view).Columns.GetEnumerator();
    }

    public class GridBand
    {
        bool _visible = true;

        public GridBand() { Columns = new GridBandColumnCollection(this); }

        public string Caption { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// Setting it reorders nothing until ArrangeBands runs again, while DevExpress moves the
        /// band at once.
        /// </summary>
        public int VisibleIndex { get; set; }
        public int Width { get; set; }
        public int MinWidth { get; set; }
        public GridBandColumnCollection Columns { get; }
        internal BandedGridView View { get; set; }

        public bool Visible
        {
            get => _visible;
            set { _visible = value; View?.ArrangeBands(); }
        }
    }

    public class GridBandColumnCollection : System.Collections.ObjectModel.Collection<BandedGridColumn>
    {
        readonly GridBand _band;
        internal GridBandColumnCollection(GridBand band) { _band = band; }

        protected override void InsertItem(int index, BandedGridColumn item)
        {
            // a column added again to its own band moves to the new place
            if (item.OwnerBand == _band && IndexOf(item) < index) index--;
            item.OwnerBand?.Columns.Remove(item);
            base.InsertItem(index, item);
            item.SetOwnerBand(_band);
            _band.View?.ArrangeBands();
        }

        protected override void RemoveItem(int index)
        {
            this[index].SetOwnerBand(null);
            base.RemoveItem(index);
            _band.View?.ArrangeBands();
        }
    }

    public class GridBandCollection : System.Collections.ObjectModel.Collection<GridBand>
    {
        readonly BandedGridView _view;
        internal GridBandCollection(BandedGridView view) { _view = view; }

        public void AddRange(GridBand[] bands) { foreach (var b in bands) Add(b); }

        protected override void InsertItem(int index, GridBand item)
        {
            base.InsertItem(index, item);
            item.View = _view;
            _view.ArrangeBands();
        }
    }
}
