namespace Common.App.Anl.ImportTool
{
  /// <summary>
  /// Auswahl der Quelldatei und des Schlüsselfelds für die Verknüpfung eines Datenfelds.
  /// </summary>
  public partial class ViewTableConnection
  {
    /// <summary>
    /// Die vom Komponenten-Designer benötigte Designervariable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Verwendete Ressourcen bereinigen.
    /// </summary>
    /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Vom Komponenten-Designer generierter Code

    private void InitializeComponent()
    {
      this.lblDataFields = new DevExpress.XtraEditors.LabelControl();
      this.viewSourceItems = new Common.App.Anl.ImportTool.ViewSourceItems();
      this.listBoxDataFields = new DevExpress.XtraEditors.CheckedListBoxControl();
      ((System.ComponentModel.ISupportInitialize)(this.listBoxDataFields)).BeginInit();
      this.SuspendLayout();
      // 
      // lblDataFields
      // 
      this.lblDataFields.Location = new System.Drawing.Point(216, 4);
      this.lblDataFields.Name = "lblDataFields";
      this.lblDataFields.Size = new System.Drawing.Size(61, 13);
      this.lblDataFields.TabIndex = 2;
      this.lblDataFields.Text = "Schlüsselfeld";
      // 
      // viewSourceItems
      // 
      this.viewSourceItems.Location = new System.Drawing.Point(3, 3);
      this.viewSourceItems.Name = "viewSourceItems";
      this.viewSourceItems.Size = new System.Drawing.Size(207, 273);
      this.viewSourceItems.TabIndex = 0;
      this.viewSourceItems.WorkWithYourOwnSourceFileList = false;
      // 
      // listBoxDataFields
      // 
      this.listBoxDataFields.CheckOnClick = true;
      this.listBoxDataFields.Cursor = System.Windows.Forms.Cursors.Default;
      this.listBoxDataFields.Location = new System.Drawing.Point(216, 23);
      this.listBoxDataFields.Name = "listBoxDataFields";
      this.listBoxDataFields.ShowFocusRect = false;
      this.listBoxDataFields.Size = new System.Drawing.Size(198, 253);
      this.listBoxDataFields.TabIndex = 3;
      this.listBoxDataFields.ItemChecking += new DevExpress.XtraEditors.Controls.ItemCheckingEventHandler(this.listBoxDataFields_ItemChecking);
      this.listBoxDataFields.ItemCheck += new DevExpress.XtraEditors.Controls.ItemCheckEventHandler(this.listBoxDataFields_ItemCheck);
      // 
      // ViewTableConnection
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.listBoxDataFields);
      this.Controls.Add(this.lblDataFields);
      this.Controls.Add(this.viewSourceItems);
      this.Name = "ViewTableConnection";
      this.Size = new System.Drawing.Size(422, 279);
      ((System.ComponentModel.ISupportInitialize)(this.listBoxDataFields)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion

    private ViewSourceItems viewSourceItems;
    private DevExpress.XtraEditors.LabelControl lblDataFields;
    private DevExpress.XtraEditors.CheckedListBoxControl listBoxDataFields;
  }
}
