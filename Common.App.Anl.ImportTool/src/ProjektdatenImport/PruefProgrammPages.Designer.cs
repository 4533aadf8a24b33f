namespace Common.App.Anl.ImportTool.ProjektdatenImport
{
    partial class PruefProgrammPages
    {
        /// <summary> 
        /// Erforderliche Designervariable.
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

        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.tabControl = new DevExpress.XtraTab.XtraTabControl();
            this.tabPageDifferenzen = new DevExpress.XtraTab.XtraTabPage();
            this.pruefProtokollDifferenzen = new Common.App.Anl.ImportTool.ProjektdatenImport.PruefProtokollGrid();
            this.tabPageWgTooMuchInDorrinex = new DevExpress.XtraTab.XtraTabPage();
            this.pruefProtokollWgTooMuchGrid = new Common.App.Anl.ImportTool.ProjektdatenImport.PruefProtokollWgMissingGrid();
            this.tabPageMissingWgInDorrinex = new DevExpress.XtraTab.XtraTabPage();
            this.pruefProtokollWgMissingGrid = new Common.App.Anl.ImportTool.ProjektdatenImport.PruefProtokollWgMissingGrid();
            this.tabPageStammDaten = new DevExpress.XtraTab.XtraTabPage();
            this.pruefProtokollGridStammDaten = new Common.App.Anl.ImportTool.ProjektdatenImport.PruefProtokollGrid();
            this.tabPageWgEqual = new DevExpress.XtraTab.XtraTabPage();
            this.pruefProtokollWgEqualGrid = new Common.App.Anl.ImportTool.ProjektdatenImport.PruefProtokollWgMissingGrid();
            ((System.ComponentModel.ISupportInitialize)(this.tabControl)).BeginInit();
            this.tabControl.SuspendLayout();
            this.tabPageDifferenzen.SuspendLayout();
            this.tabPageWgTooMuchInDorrinex.SuspendLayout();
            this.tabPageMissingWgInDorrinex.SuspendLayout();
            this.tabPageStammDaten.SuspendLayout();
            this.tabPageWgEqual.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl
            // 
            this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl.Location = new System.Drawing.Point(0, 0);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedTabPage = this.tabPageDifferenzen;
            this.tabControl.Size = new System.Drawing.Size(1015, 398);
            this.tabControl.TabIndex = 8;
            this.tabControl.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.tabPageDifferenzen,
            this.tabPageWgTooMuchInDorrinex,
            this.tabPageMissingWgInDorrinex,
            this.tabPageStammDaten,
            this.tabPageWgEqual});
            // 
            // tabPageDifferenzen
            // 
            this.tabPageDifferenzen.Controls.Add(this.pruefProtokollDifferenzen);
            this.tabPageDifferenzen.Name = "tabPageDifferenzen";
            this.tabPageDifferenzen.Size = new System.Drawing.Size(1013, 373);
            this.tabPageDifferenzen.Text = "Wirtschaftsgüter mit Differenzen";
            // 
            // pruefProtokollDifferenzen
            // 
            this.pruefProtokollDifferenzen.AllowJumpToWg = false;
            this.pruefProtokollDifferenzen.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pruefProtokollDifferenzen.IsImportSelectionColumnVisible = true;
            this.pruefProtokollDifferenzen.Location = new System.Drawing.Point(3, 3);
            this.pruefProtokollDifferenzen.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.pruefProtokollDifferenzen.Name = "pruefProtokollDifferenzen";
            this.pruefProtokollDifferenzen.Size = new System.Drawing.Size(1003, 362);
            this.pruefProtokollDifferenzen.TabIndex = 0;
            // 
            // tabPageWgTooMuchInDorrinex
            // 
            this.tabPageWgTooMuchInDorrinex.Controls.Add(this.pruefProtokollWgTooMuchGrid);
            this.tabPageWgTooMuchInDorrinex.Name = "tabPageWgTooMuchInDorrinex";
            this.tabPageWgTooMuchInDorrinex.Size = new System.Drawing.Size(1013, 373);
            this.tabPageWgTooMuchInDorrinex.Text = "Wirtschaftsgüter, die in DORRINEX zu viel vorhanden sind";
            // 
            // pruefProtokollWgTooMuchGrid
            // 
            this.pruefProtokollWgTooMuchGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pruefProtokollWgTooMuchGrid.IsImportSelectionColumnVisible = true;
            this.pruefProtokollWgTooMuchGrid.Location = new System.Drawing.Point(0, 0);
            this.pruefProtokollWgTooMuchGrid.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.pruefProtokollWgTooMuchGrid.Name = "pruefProtokollWgTooMuchGrid";
            this.pruefProtokollWgTooMuchGrid.Size = new System.Drawing.Size(1013, 373);
            this.pruefProtokollWgTooMuchGrid.TabIndex = 0;
            this.pruefProtokollWgTooMuchGrid.ZeigtWgOhneDifferenzen = false;
            // 
            // tabPageMissingWgInDorrinex
            // 
            this.tabPageMissingWgInDorrinex.Controls.Add(this.pruefProtokollWgMissingGrid);
            this.tabPageMissingWgInDorrinex.Name = "tabPageMissingWgInDorrinex";
            this.tabPageMissingWgInDorrinex.Size = new System.Drawing.Size(1013, 373);
            this.tabPageMissingWgInDorrinex.Text = "Wirtschaftsgüter, die in DORRINEX fehlen";
            // 
            // pruefProtokollWgMissingGrid
            // 
            this.pruefProtokollWgMissingGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pruefProtokollWgMissingGrid.IsImportSelectionColumnVisible = true;
            this.pruefProtokollWgMissingGrid.Location = new System.Drawing.Point(0, 0);
            this.pruefProtokollWgMissingGrid.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.pruefProtokollWgMissingGrid.Name = "pruefProtokollWgMissingGrid";
            this.pruefProtokollWgMissingGrid.Size = new System.Drawing.Size(1013, 373);
            this.pruefProtokollWgMissingGrid.TabIndex = 0;
            this.pruefProtokollWgMissingGrid.ZeigtWgOhneDifferenzen = false;
            // 
            // tabPageStammDaten
            // 
            this.tabPageStammDaten.Controls.Add(this.pruefProtokollGridStammDaten);
            this.tabPageStammDaten.Name = "tabPageStammDaten";
            this.tabPageStammDaten.Size = new System.Drawing.Size(1013, 373);
            this.tabPageStammDaten.Text = "Stammdaten";
            // 
            // pruefProtokollGridStammDaten
            // 
            this.pruefProtokollGridStammDaten.AllowJumpToWg = false;
            this.pruefProtokollGridStammDaten.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pruefProtokollGridStammDaten.IsImportSelectionColumnVisible = false;
            this.pruefProtokollGridStammDaten.Location = new System.Drawing.Point(3, 3);
            this.pruefProtokollGridStammDaten.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.pruefProtokollGridStammDaten.Name = "pruefProtokollGridStammDaten";
            this.pruefProtokollGridStammDaten.Size = new System.Drawing.Size(1003, 358);
            this.pruefProtokollGridStammDaten.TabIndex = 0;
            // 
            // tabPageWgEqual
            // 
            this.tabPageWgEqual.Controls.Add(this.pruefProtokollWgEqualGrid);
            this.tabPageWgEqual.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.tabPageWgEqual.Name = "tabPageWgEqual";
            this.tabPageWgEqual.Size = new System.Drawing.Size(1013, 373);
            this.tabPageWgEqual.Text = "Wirtschaftsgüter ohne Abweichung";
            // 
            // pruefProtokollWgEqualGrid
            // 
            this.pruefProtokollWgEqualGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pruefProtokollWgEqualGrid.IsImportSelectionColumnVisible = true;
            this.pruefProtokollWgEqualGrid.Location = new System.Drawing.Point(0, 0);
            this.pruefProtokollWgEqualGrid.Name = "pruefProtokollWgEqualGrid";
            this.pruefProtokollWgEqualGrid.Size = new System.Drawing.Size(1013, 373);
            this.pruefProtokollWgEqualGrid.TabIndex = 0;
            this.pruefProtokollWgEqualGrid.ZeigtWgOhneDifferenzen = true;
            // 
            // PruefProgrammPages
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabControl);
            this.Name = "PruefProgrammPages";
            this.Size = new System.Drawing.Size(1015, 398);
            ((System.ComponentModel.ISupportInitialize)(this.tabControl)).EndInit();
            this.tabControl.ResumeLayout(false);
            this.tabPageDifferenzen.ResumeLayout(false);
            this.tabPageWgTooMuchInDorrinex.ResumeLayout(false);
            this.tabPageMissingWgInDorrinex.ResumeLayout(false);
            this.tabPageStammDaten.ResumeLayout(false);
            this.tabPageWgEqual.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
        private DevExpress.XtraTab.XtraTabControl tabControl;
        private DevExpress.XtraTab.XtraTabPage tabPageDifferenzen;
        private PruefProtokollGrid pruefProtokollDifferenzen;
        private DevExpress.XtraTab.XtraTabPage tabPageWgTooMuchInDorrinex;
        private PruefProtokollWgMissingGrid pruefProtokollWgTooMuchGrid;
        private DevExpress.XtraTab.XtraTabPage tabPageMissingWgInDorrinex;
        private PruefProtokollWgMissingGrid pruefProtokollWgMissingGrid;
        private DevExpress.XtraTab.XtraTabPage tabPageStammDaten;
        private PruefProtokollGrid pruefProtokollGridStammDaten;
        private DevExpress.XtraTab.XtraTabPage tabPageWgEqual;
        private PruefProtokollWgMissingGrid pruefProtokollWgEqualGrid;
    }
}
