/*
 * Lets the user link a data field to a source file and one of its columns, writing each choice
 * straight into the BindDataFieldItem. Init must run before use: it sets the worker, fills the
 * source list, selects the file whose Title equals ConnectedSourceFile and checks the column
 * matching ConnectedColumnKey. Choosing another file stores its title and reloads the column
 * captions. Checking a column first unchecks every other entry, so at most one stays checked, and
 * its caption is stored as the column key.
 */
namespace Common.App.Anl.ImportTool
{
  using System;
  using System.Data;
  using System.Linq;
  using System.Windows.Forms;

  using Common.App.Anl.ImportTool.Model;
  using Common.Business.Anl.ImportTool;

  using DevExpress.XtraEditors;
  using DevExpress.XtraGrid;
  using DevExpress.XtraGrid.Columns;
  using DevExpress.XtraGrid.Views.Base;
  using DevExpress.XtraPrinting;
  using DevExpress.XtraPrinting.Grid;
  using DevExpress.XtraEditors.Controls;

  using Dorrinex.Framework.Base;

  /// <summary>
  /// Auswahl der Quelldatei und des Schlüsselfelds für die Verknüpfung eines Datenfelds.
  /// </summary>
  public partial class ViewTableConnection : DevExpress.XtraEditors.XtraUserControl
  {
    /// <summary>Das aktuelle Feld.</summary>
    private BindDataFieldItem _dataFieldItem;
    /// <summary>Zu verwendender Worker.</summary>
    private Worker _worker;
    /// <summary>
    /// True while Init runs; every handler tests it so that selecting and checking from code during
    /// Init neither writes back to the data field nor unchecks items.
    /// </summary>
    private bool _initializing;

    /// <summary>Konstruktor.</summary>
    public ViewTableConnection()
    {
      this.InitializeComponent();

      // Overrides the designer value false.
      this.viewSourceItems.WorkWithYourOwnSourceFileList = true;
      this.viewSourceItems.OnFocusedSourceItemChanged += viewSourceItems_OnFocusedSourceItemChanged;
    }

    public void Init(Worker worker, BindDataFieldItem dataField)
    {
      _initializing = true;
      _worker = worker;
      this.viewSourceItems.SetWorker(worker);
      this.viewSourceItems.RefreshSourceFiles();

      _dataFieldItem = dataField;
      // If no title matches, no file is selected and the column list is not filled here.
      BindSourceFile fitting = _worker.SourceFiles.Find(
        sourceFileIter =>
        {
          return sourceFileIter.Title.Equals(_dataFieldItem.ConnectedSourceFile) ? true : false;
        });
      if (fitting != null)
      {
        this.viewSourceItems.SelectSourceFile(fitting);
        RefreshAvailableColumns();
        if (!string.IsNullOrEmpty(_dataFieldItem.ConnectedColumnKey))
        {
          // An index of -1 means no entry matches and nothing is checked.
          int index = this.listBoxDataFields.FindString(_dataFieldItem.ConnectedColumnKey);
          if (index >= 0)
          {
            this.listBoxDataFields.SetItemChecked(index, true);
          }
        }
      }
      _initializing = false;
    }

    private void RefreshAvailableColumns()
    {
      // Cleared first so the list only ever shows the current file's columns; with no current file
      // it stays empty.
      this.listBoxDataFields.Items.Clear();
      BindSourceFile file = this.viewSourceItems.GetCurrentSourceFile();

      if (file != null)
      {
        // Captions, not column names, are listed, so ConnectedColumnKey holds a caption.
        DataTable table = file.GetDataTable(_worker, false);
        foreach (DataColumn column in table.Columns)
        {
          this.listBoxDataFields.Items.Add(column.Caption);
        }
      }
    }

    private void viewSourceItems_OnFocusedSourceItemChanged(BindSourceFile newFocusedSourceFile)
    {
      if (!_initializing)
      {
        BindSourceFile newSourceFile = this.viewSourceItems.GetCurrentSourceFile();
        if (newSourceFile != null)
        {
          _dataFieldItem.ConnectedSourceFile = newSourceFile.Title;
        }

        RefreshAvailableColumns();
      }
    }

    private void listBoxDataFields_ItemCheck(object sender, DevExpress.XtraEditors.Controls.ItemCheckEventArgs e)
    {
      if (!_initializing)
      {
        string columnKey = null;
        // On uncheck the key becomes the caption of the last item still checked, or null if none,
        // which clears the link.
        if (e.State == CheckState.Unchecked)
        {
          for (int i = 0; i < this.listBoxDataFields.ItemCount; i++)
          {
            if (this.listBoxDataFields.GetItemChecked(i))
            {
              columnKey = this.listBoxDataFields.GetItemText(i);
            }
          }
        }
        else if (e.State == CheckState.Checked)
        {
          columnKey = this.listBoxDataFields.GetItemText(e.Index);
        }
        _dataFieldItem.ConnectedColumnKey = columnKey;
      }
    }

    /// <summary>
    /// Runs before a check state changes and unchecks every other item, so the list acts like a
    /// single choice.
    /// </summary>
    private void listBoxDataFields_ItemChecking(object sender, ItemCheckingEventArgs e)
    {
      if (!_initializing)
      {
        for (int i = 0; i < this.listBoxDataFields.ItemCount; i++)
        {
          if (i != e.Index)
          {
            this.listBoxDataFields.SetItemChecked(i, false);
          }
        }
      }
    }
  }
}
