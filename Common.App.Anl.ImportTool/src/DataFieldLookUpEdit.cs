/*
 * Provides an in-grid lookup editor for choosing a data field from the worker's available fields,
 * shown grouped by group name with a filter row. Opening the drop-down is split across two events:
 * QueryPopUp calls BeginUpdate on the drop-down view, and Popup calls the matching EndUpdate,
 * after first expanding any groups named in the list given to the constructor. Every change of
 * value is posted at once to the owning grid view, so the grid receives the selection without the
 * user having to leave the cell.
 */
using Common.App.Anl.ImportTool.Model;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Common.App.Anl.ImportTool
{
    class DataFieldLookUpEdit : RepositoryItemGridLookUpEdit
    {
        /// <summary>
        /// Grid that hosts this editor; it receives the posted value.
        /// </summary>
        GridView _parentView = null;
        /// <summary>
        /// Group names to expand when the drop-down opens; null means no groups are expanded.
        /// </summary>
        List<string> _expandByGroups = null;

        public DataFieldLookUpEdit(Worker worker, List<string> expandByGroups, GridView parentView)
        {
            _parentView = parentView;
            _expandByGroups = expandByGroups;
            // Field list is fetched once, for the expert mode at construction time.
            DataSource = worker.GetAvailableDataFields(worker.ExpertMode);
            ShowDropDown = ShowDropDown.Never;
            TextEditStyle = TextEditStyles.DisableTextEditor;
            View.OptionsView.ShowAutoFilterRow = true;
            CustomDisplayText += DataFieldLookUpEdit_CustomDisplayText;

            EditValueChanged += new EventHandler(_dataFieldLookUpEdit_EditValueChanged);
            QueryPopUp += new CancelEventHandler(_dataFieldLookUpEdit_QueryPopUp);
            Popup += new EventHandler(_dataFieldLookUpEdit_Popup);
            // Existing columns are cleared so that only the two columns set up below are shown.
            View.Columns.Clear();
            GridColumn colGroupDataFields = View.Columns.Add();
            if (null != colGroupDataFields)
            {
                colGroupDataFields.Visible = true;
                colGroupDataFields.FieldName = "GroupName";
                // Grouping index 0 groups rows by GroupName, with the group column as the single
                // grouping level.
                colGroupDataFields.GroupIndex = 0;
                colGroupDataFields.Caption = "Gruppe";
                colGroupDataFields.Name = "colAvailableDataFieldsGroup";
            }
            GridColumn colDataFields = View.Columns.Add();
            if (null != colDataFields)
            {
                colDataFields.FieldName = "Caption";
                colDataFields.Caption = "Datenfeld";
                colDataFields.Visible = true;
                colDataFields.Name = "colAvailableDataFieldsName";
            }
        }

        private void DataFieldLookUpEdit_CustomDisplayText(object sender, CustomDisplayTextEventArgs e)
        {
            // A null value keeps the default text; otherwise the value's own string form is shown.
            if (e.Value != null)
                e.DisplayText = e.Value.ToString();
        }

        private void _dataFieldLookUpEdit_EditValueChanged(object sender, EventArgs e)
        {
            // Posts the new value to the parent grid as soon as it changes.
            _parentView.PostEditor();
        }

        private void _dataFieldLookUpEdit_QueryPopUp(object sender, CancelEventArgs e)
        {
            e.Cancel = false;
            var view = ((DevExpress.XtraEditors.GridLookUpEdit)sender).Properties.View;
            // Opens an update batch that the Popup handler closes; the two handlers must stay
            // paired.
            view.BeginUpdate();
        }

        private void _dataFieldLookUpEdit_Popup(object sender, EventArgs e)
        {
            if (null != _expandByGroups)
            {
                GridView view = ((DevExpress.XtraEditors.GridLookUpEdit)sender).Properties.View;
                if (null != view)
                {
                    GridColumn groupColumn = view.Columns["GroupName"];
                    // Grouping is applied again before walking the group rows.
                    groupColumn.GroupIndex = 0;
                    BindDataFieldItemList dataSource = view.DataSource as BindDataFieldItemList;

                    if (null != dataSource)
                    {
                        // Group rows use negative handles counting down from -1, so with two
                        // groups the loop visits -1 and -2 and stops at the first handle that is
                        // not a valid group row.
                        for (int i = -1; view.IsValidRowHandle(i) && view.IsGroupRow(i); i--)
                        {
                            // The first data row of a group gives that group's name, because every
                            // row in the group shares the same GroupName.
                            int dataSourceRowHandle = view.GetDataRowHandleByGroupRowHandle(i);
                            var bitem = view.GetRow(dataSourceRowHandle) as BindDataFieldItem;
                            // A group is expanded only if its name equals an entry in the list;
                            // case matters in this comparison.
                            if (null != bitem && (null != _expandByGroups.Where(colIter => colIter.Equals(bitem.GroupName)).FirstOrDefault()))
                                view.SetRowExpanded(i, true);
                        }
                    }
                    // Closes the batch opened in QueryPopUp, after the rows have been expanded.
                    view.EndUpdate();
                }
            }
            else
            {
                ((DevExpress.XtraEditors.GridLookUpEdit)sender).Properties.View.EndUpdate();
            }
        }
    }
}
