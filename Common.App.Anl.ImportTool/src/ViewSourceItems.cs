using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Common.App.Anl.ImportTool.Model;
using Common.Business.Anl.ImportTool.Configuration;
using DevExpress.Utils;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraEditors;

namespace Common.App.Anl.ImportTool
{
    /// <summary>
    /// This control can used to display a list of source files. If you use it to
    /// display source files of a Import configuration, the user is also able
    /// to request a new spreadsheet binding.
    /// </summary>
    public partial class ViewSourceItems : XtraUserControl
    {
        #region Fields
        /// <summary>
        /// The drawing and tooltip code share this value. The text is shifted 18 px right to make
        /// room for the 15 px icon, the icon's top sits 18 px above the cell bottom, and the
        /// tooltip hit test retries 18 px further right. It must stay larger than the icon width of
        /// 15.
        /// </summary>
        private const int SourceFileWarningImageOffset = 18;

        private Worker _worker;
        private bool _workWithYourOwnSourceFileList;

        private BindSourceFile _previousFocusedSourceFile;

        #endregion // Fields

        #region Delegates
        /// <summary>
        /// This delegate is called if the view on this control is scrolling to another
        /// source file.
        /// </summary>
        /// <param name="newFocusedSourceFile">The source file that becomes focussed.</param>
        public delegate void FocusedSourceItemChangedDelegate(BindSourceFile newFocusedSourceFile);
        
        /// <summary>
        /// This delegate is called if the user has changed the column definitions of
        /// one file.
        /// </summary>
        public delegate void ColumnDefinitionChangedDelegate();

        #endregion // Delegates
        
        #region Events
        /// <summary>
        /// Occurs if the focused source item is changing.
        /// </summary>
        public event FocusedSourceItemChangedDelegate OnFocusedSourceItemChanged;

        /// <summary>
        /// Occurs if the user has changed the column definition of a file.
        /// </summary>
        public event ColumnDefinitionChangedDelegate OnColumDefinitionChanged;

        #endregion // Events
        
        #region Properties
        /// <summary>
        /// This property is needed if you want to use this control to display a list of source files.
        /// This allows you to use your own list VS the default list from the worker.
        /// </summary>
        public bool WorkWithYourOwnSourceFileList
        {
            get { return _workWithYourOwnSourceFileList; }
            // This flag is read only by RefreshSourceFiles, so a change takes effect at the next
            // refresh.
            set { _workWithYourOwnSourceFileList = value; }
        }
        #endregion // Properties

        /// <summary>
        /// CTOR
        /// </summary>
        public ViewSourceItems()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Asynchronous interactive worker wrapping a import configuration.
        /// </summary>
        /// <param name="worker">The wrapped import configuration.</param>
        public void SetWorker(Worker worker)
        {
            _worker = worker;
            // If Configuration is null the comparison is false and the box stays hidden.
            this.chkAllItems.Visible = _worker.Configuration?.ConfigSourceType == ImportConfigurationBase.SourceType.SpreadsheetBound;
        }

        /// <summary>
        /// Gets the current or last source file.
        /// </summary>
        public BindSourceFile GetCurrentSourceFile()
        {
          // While a row without a list index is focused, this returns the last focused file.
          return GetSourceFile(gridViewSourceItems.FocusedRowHandle);
        }

      /// <summary>
      /// Gets the source file at a specific position.
      /// </summary>
      /// <param name="rowHandle">The row handle.</param>
      public BindSourceFile GetSourceFile(int rowHandle)
        {
            BindSourceFile bindSourceFile = null;
            int index = gridViewSourceItems.GetDataSourceRowIndex(rowHandle);
            List<BindSourceFile> sourceFiles = gridControlSourceItems.DataSource as List<BindSourceFile>;
            if (sourceFiles != null && index >= 0 && index < sourceFiles.Count)
            {
                bindSourceFile = sourceFiles[index];
            }
            // A handle that maps to no list index, such as a group row or a handle outside the
            // list, falls back to the last focused file. The result is null only when that lookup
            // fails and no file has been focused yet.
            if (bindSourceFile == null)
            {
                bindSourceFile = _previousFocusedSourceFile;
            }
            return bindSourceFile;
        }

        /// <summary>
        /// Returns the current source items list.
        /// </summary>
        public List<BindSourceFile> GetSourceFileList()
        {
            return gridControlSourceItems.DataSource as List<BindSourceFile>;
        }

        /// <summary>
        /// This method focusses the given source file.
        /// </summary>
        /// <param name="sourceFile">The source file to focus.</param>
        public void SelectSourceFile(BindSourceFile sourceFile)
        {
            // Set dirt source item as select
            List<BindSourceFile> sourceFiles = GetSourceFileList();
            if (sourceFiles != null)
            {
                // IndexOf yields -1 for a file not in the list. The resulting handle fails the
                // range check, so the focus stays unchanged.
                int index = sourceFiles.IndexOf(sourceFile);
                int rowIndex = gridViewSourceItems.GetRowHandle(index);
                if (rowIndex >= 0 && rowIndex < gridViewSourceItems.RowCount)
                {
                    gridViewSourceItems.FocusedRowHandle = rowIndex;
                }
            }
        }
        
        /// <summary>
        /// Refreshes the lists of source files.
        /// </summary>
        public void RefreshSourceFiles()
        {
            // Store current source item
            gridControlSourceItems.BeginUpdate();
            // The current file is captured before the data source is replaced, because the focused
            // row handle may point at a different file after the rebind.
            BindSourceFile currentSourceItem = GetCurrentSourceFile();

            // Refresh source items list
            if (_workWithYourOwnSourceFileList)
            {
                // The grid gets its own list holding the same file objects. Additions or removals
                // in the worker's list then show only after the next refresh, whereas the other
                // branch binds the worker's list directly.
                List<BindSourceFile> copiedList = new List<BindSourceFile>();
                copiedList.AddRange(_worker.SourceFiles);
                gridControlSourceItems.DataSource = copiedList;
            }
            else
            {
                gridControlSourceItems.DataSource = _worker.SourceFiles;
            }
            gridControlSourceItems.RefreshDataSource();
            // The view groups by status (GroupCount 1), so without this call the groups would stay
            // collapsed after a rebind.
            gridViewSourceItems.ExpandAllGroups();
            gridControlSourceItems.EndUpdate();
            // Restore the focus on the stored source item
            if (currentSourceItem != null)
            {
                SelectSourceFile(currentSourceItem);
            }
        }

        /// <summary>
        /// This method draws a warning icon beside the values in the name column.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The event parameter.</param>
        private void gridViewSourceItems_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
        {
            if (e.Column == colSourceItemsName && e.RowHandle >= 0)
            {
                BindSourceFile currentSourceFile = GetSourceFile(e.RowHandle);
                if (currentSourceFile != null && currentSourceFile.ErrorMessage != null && currentSourceFile.ErrorMessage.Length > 0)
                {
                    // Draw warning icon if the source file has an error
                    Image image = resourceImageCollectionDorrinex24.Images[101];
                    Rectangle r = e.Bounds;
                    r.Offset(SourceFileWarningImageOffset, 0);
                    e.Appearance.DrawString(e.Cache, e.DisplayText, r);
                    // The icon spans x from Left to Left+15 and y from Bottom-18 to Bottom-3. That
                    // leaves a 3 px gap below it and before the text, which starts at Left+18.
                    Rectangle imageBounds = new Rectangle(e.Bounds.Left, e.Bounds.Bottom - SourceFileWarningImageOffset, 15, 15);
                    e.Graphics.DrawImage(image, imageBounds);
                    // This marks the cell as drawn, so the grid does not also paint its default,
                    // unshifted text.
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// This event fires when the "gridControlSourceFiles" mous button is released.
        /// </summary>
        /// <param name="sender">The sender of the event fires on the "gridControlSourceFiles".</param>
        /// <param name="e">Provides far more specific event information than an EventArgs.</param>
        private void gridControlSourceItems_MouseUp(object sender, MouseEventArgs e)
        {
            Control c = sender as Control;
            if (c != null)
            {
                if (e.Button == MouseButtons.Right)
                {
                    GridHitInfo info = gridViewSourceItems.CalcHitInfo(e.Location);
                    if (info != null)
                    {
                        // The user had clicked on a row, so show the context menu
                        BindSourceFile sourceFile = GetSourceFile(info.RowHandle);
                        if (sourceFile != null)
                        {
                            bool bShowStartColumnDefinition = false;
                            bool bShowChooseOtherFile = false;
                            // The user had clicked on a row, so build and show the context menu
                            if (_worker.CurrentSourceType == ImportConfigurationBase.SourceType.AsciiFileFix)
                            {
                                // Show the chose only if type is correct
                                bShowStartColumnDefinition = true;
                            }
                            
                            if(sourceFile.ErrorMessage != null && sourceFile.ErrorMessage.Length > 0)
                            {
                                // We have a problem with this source file, so let the user chosse 
                                // another source file from the file system.
                                bShowChooseOtherFile = true;
                            }

                            if (bShowChooseOtherFile || bShowStartColumnDefinition)
                            {
                                contextMenuSourceItems.Tag = sourceFile;
                                // The indices follow the designer order: 0 is choose other file
                                // and 1 is define columns. Reordering the menu items changes which
                                // one gets hidden.
                                contextMenuSourceItems.MenuItems[0].Visible = bShowChooseOtherFile;
                                contextMenuSourceItems.MenuItems[1].Visible = bShowStartColumnDefinition;
                                contextMenuSourceItems.Show(c, e.Location);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This event appears if the user wants to choose any other file
        /// from the file system for the current source file.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The event parameter.</param>
        private void menuItemChooseOtherFile_Click(object sender, EventArgs e)
        {
            BindSourceFile contextMenuFile = contextMenuSourceItems.Tag as BindSourceFile;
            if (contextMenuFile != null)
            {
                // Build the file dialog
                OpenFileDialog openFileDialog = new OpenFileDialog();
                openFileDialog.InitialDirectory = _worker.DirectBindSourceRootPath;

                if (openFileDialog.ShowDialog() == DialogResult.OK)
                {
                    // A new file was selected, remove the old mapped files first from
                    // the file list.
                    // First check that the source file is not the already bind file.
                    string newFileName = System.IO.Path.GetFileName(openFileDialog.FileName);
                    // The match is exact and case-sensitive. Another entry with that name but no
                    // user data is removed so the renamed entry does not appear twice, while one
                    // with user data blocks the change.
                    BindSourceFile removeSourceItem = _worker.SourceFiles.Find(
                        delegate (BindSourceFile sourceFileIter)
                        {
                            if (sourceFileIter.Title.Equals(newFileName))
                            {
                                return true;
                            }
                            return false;
                        }
                        );

                    bool bChangeFile = true;
                    if (removeSourceItem != null)
                    {
                        if (removeSourceItem.HasUserData == true)
                        {
                            MessageBox.Show(Common.App.Anl.ImportTool.Properties.Resources.MSG_SOURCEFILE_ALREADY_ASSIGNED
                                , Common.App.Anl.ImportTool.Properties.Resources.MSG_TITLE
                                , MessageBoxButtons.OK
                                , MessageBoxIcon.Error);
                            bChangeFile = false;
                        }
                        else if (removeSourceItem != contextMenuFile)
                        {
                            // Remove the source item from the list, its possible that this may be 
                            // blank source file !
                            _worker.DeleteSourceFileFromList(removeSourceItem);
                        }
                    }

                    // If there is a problem by finding the source item, don't do any changing at all,
                    // because the user will be irritated for sure. 
                    if (bChangeFile == true)
                    {
                        // The event below is raised even when this file is already focused, so
                        // listeners pick up the new name.
                        contextMenuFile.Title = newFileName;
                        RefreshSourceFiles();
                        // Raise event that someone has to reset the focus
                        if (OnFocusedSourceItemChanged != null)
                        {
                            OnFocusedSourceItemChanged(contextMenuFile);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This method shows the warnings of a source file.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The event parameter.</param>
        private void toolTipControllerSourceFiles_GetActiveObjectInfo(object sender, ToolTipControllerGetActiveObjectInfoEventArgs e)
        {
            if (e.SelectedControl != gridControlSourceItems)
            {
                return;
            }

            GridHitInfo info = gridViewSourceItems.CalcHitInfo(e.ControlMousePosition);
            if (info.Column == null)
            {
                // If the mouse pointer is over on the warning icon this is not recognized
                // as a hit within a column. Therefore add a offset to the position.
                info = gridViewSourceItems.CalcHitInfo(e.ControlMousePosition.X + SourceFileWarningImageOffset, e.ControlMousePosition.Y);
            }

            if (info.Column != null)
            {
                BindSourceFile bindSourceFile = GetSourceFile(info.RowHandle);
                if (bindSourceFile != null && !String.IsNullOrEmpty(bindSourceFile.ErrorMessage))
                {
                    // Passing the file as the tooltip object lets the tooltip change when the
                    // pointer moves to another file's row.
                    e.Info = new ToolTipControlInfo(bindSourceFile, bindSourceFile.ErrorMessage);
                }
            }
        }

        private void txtBtnEditRootPath_EditValueChanged(object sender, EventArgs e)
        {
            RefreshSourceFiles();
        }

        /// <summary>
        /// This method fires, if the focus on one item is changing. Then
        /// we have to update the spread sheet and the preview control.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The event parameter.</param>
        private void gridViewSourceItems_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            // Handles below -1 are skipped. A row that maps to no list index resolves through
            // GetSourceFile to the previously focused file, so the comparison below sees no change
            // and focusing such a row raises no event.
            if (e.FocusedRowHandle >= -1)
            {
                // Because there is a problem that the system raises for a sorted view twice the focused row changed
                // event, we have to remember the actual row state.
                BindSourceFile currentSourceFile = GetCurrentSourceFile();
                if (_previousFocusedSourceFile != currentSourceFile)
                {
                    // Someone has focussed another item.
                    // Raise the event to update the preview and spreadsheet menu options.
                    if (OnFocusedSourceItemChanged != null)
                    {
                        OnFocusedSourceItemChanged(currentSourceFile);
                    }
                    _previousFocusedSourceFile = currentSourceFile;
                }
            }
        }

        /// <summary>
        /// Set a filter for all source items except CSV and FIX-ASCII source items.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The event parameter.</param>
        private void gridViewSourceItems_CustomRowFilter(object sender, RowFilterEventArgs e)
        {
            // Filtering applies only to spreadsheet-bound configurations with the box unchecked,
            // which is the same test SetWorker uses to show the box. In every other case e.Handled
            // stays false and the grid's own filter decides.
            if (chkAllItems.Checked == false && _worker.Configuration?.ConfigSourceType == ImportConfigurationBase.SourceType.SpreadsheetBound)
            {
                List<BindSourceFile> sourceFiles = gridViewSourceItems.DataSource as List<BindSourceFile>;
                if (e.ListSourceRow >= 0 && e.ListSourceRow < sourceFiles.Count)
                {
                    e.Handled = true;
                    BindSourceFile sourceFile = sourceFiles[e.ListSourceRow];
                    // This is a substring test anywhere in the title, not an extension check, with
                    // "csv" in any case. "data.csv", "DATA.CSV" and "csvlist.xls" pass; other titles
                    // are shown only if they have user data.
                    if (sourceFile.Title.Contains("acf") || sourceFile.Title.ToLowerInvariant().Contains("csv"))
                    {
                        e.Visible = true;
                    }
                    else
                    {
                        e.Visible = sourceFile.HasUserData;
                    }
                }
            }
        }

        /// <summary>
        /// This menu allows the modification of the column definitions of a selected fix ASCII source file.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The event parameter.</param>
        private void menuItemStartColumnDefinition_Click(object sender, EventArgs e)
        {
            BindSourceFile bindSourceFile = contextMenuSourceItems.Tag as BindSourceFile;
            Common.Business.Anl.ImportTool.Configuration.SourceFileColumnDefined hasColumnDefinitions = bindSourceFile.SourceFile as Common.Business.Anl.ImportTool.Configuration.SourceFileColumnDefined;
            // Only SourceFileColumnDefined sources can be edited; for any other source the click
            // does nothing.
            if (hasColumnDefinitions != null)
            {
                // Start column definition dialog
                DlgColumnDefinition dlgColumnDefinition = new DlgColumnDefinition(hasColumnDefinitions);
                DialogResult res = dlgColumnDefinition.ShowDialog();
                // OK and Cancel both reload the file and raise the event; any other dialog result
                // does neither.
                if (res == DialogResult.OK || res == DialogResult.Cancel)
                {
                    bindSourceFile.ReloadSourceFile();

                    // Raise the event
                    if (OnColumDefinitionChanged != null)
                    {
                        OnColumDefinitionChanged();
                    }
                }
            }
        }

        private void chkAllItems_CheckedChanged(object sender, EventArgs e)
        {
            // RefreshData re-runs CustomRowFilter, so toggling the box takes effect at once.
            gridViewSourceItems.RefreshData();
        }
    }
}
