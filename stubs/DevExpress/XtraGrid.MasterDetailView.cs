// Stand-in for the detail views of DevExpress.XtraGrid's master-detail grids: a grid shows the detail
// of its focused master row below itself, in a grid of its own whose view is the level tree's template
// for the row's relation (a detail row of that grid shows its own detail below in the same way).
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid
{
    public partial class GridControl
    {
        BaseView _defaultView;
        GridControl _detailGrid;
        Splitter _detailSplitter;

        /// <summary>True once a view other than the grid's own first view was made its main view.</summary>
        internal bool HasOwnMainView => _mainView != null && _mainView != _defaultView;

        /// <summary>Level nodes whose templates show the details of this grid's rows.</summary>
        internal GridLevelNodeCollection DetailLevels { get; set; }

        internal void ShowDetail(GridView master, int rowHandle)
        {
            var levels = DetailLevels ?? LevelTree.Nodes;
            string relation = levels.Count == 0 || !master.IsDataRow(rowHandle) || master.IsMasterRowEmpty(rowHandle) ? null : master.GetRelationName(rowHandle, 0);
            var node = relation == null ? null : levels.FirstOrDefault(n => n.RelationName == relation);
            if (node?.LevelTemplate is GridView template)
            {
                if (_detailGrid == null)
                {
                    _detailGrid = new GridControl { Dock = DockStyle.Bottom, Height = System.Math.Max(120, Height / 2) };
                    _detailSplitter = new Splitter { Dock = DockStyle.Bottom };
                    Controls.Add(_detailSplitter);
                    Controls.Add(_detailGrid);
                    _detailGrid.SendToBack();
                    _detailSplitter.SendToBack();
                    TrackFocusedView(_detailGrid);
                }
                template.ParentView = master;
                template.SourceRowHandle = rowHandle;
                _detailGrid.DetailLevels = node.Nodes;
                _detailGrid._dataSource = master.GetChildList(rowHandle, 0);
                if (_detailGrid.MainView == template) template.Attach();
                else _detailGrid.MainView = template;
                _detailGrid.Visible = _detailSplitter.Visible = true;
                _detailGrid.ShowDetail(template, template.FocusedRowHandle);
            }
            else if (_detailGrid != null)
            {
                _detailGrid.Visible = _detailSplitter.Visible = false;
            }
        }

        internal GridView OpenDetailView(GridView master, int rowHandle) =>
            _detailGrid != null && _detailGrid.Visible && _detailGrid.MainView is GridView detail && detail.ParentView == master && detail.SourceRowHandle == rowHandle ? detail : null;
    }
}
