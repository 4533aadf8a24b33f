/*
 * Shows the validation protocol of an import in a form. Init passes the worker and converter to
 * the embedded page control, and the Show/Hide methods change which pages and buttons appear.
 * Refresh re-runs validation and redraws the grids. Printing builds one deviation report per
 * variant marked for transfer, plus one master-data report, but only where differences exist. Each
 * report is exported to PDF in memory, and all of them are packed into a print container file
 * under the user's list directory; the application then receives a link naming that container. The
 * form subscribes to client and fiscal-year changes when constructed and closes itself on either;
 * TearDown removes both handlers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Dorrinex.Configuration;
using Dorrinex.Framework.Base;
using Dorrinex.Print.PrintCommon;
using Dorrinex.Print.PrintContainer;
using Common.App.Anl.ImportTool.Model;
using Common.Business.Anl.ImportTool.Convert;
using DevExpress.XtraReports.UI;
using DevExpress.XtraEditors;
using DevExpress.XtraTab;


namespace Common.App.Anl.ImportTool.ProjektdatenImport
{
    public class PruefProgrammForm : XtraForm, ISupportControlNotification
    {
        /// <summary>
        /// Set by Init; Refresh and Print use it, so both need Init to have run first.
        /// </summary>
        private Worker _worker;
        private VistaDBConverter _converter;

        public PruefProgrammForm()
        {
            InitializeComponent();

            // These handlers stay registered on the application object until TearDown removes
            // them.
            ApplicationFactory.Application.NumberChanging += new EventHandler<Dorrinex.Framework.Base.ChangeEventArgs<int>>(Application_NumberChanging);
            ApplicationFactory.Application.DateTimeChanged += new EventHandler<Dorrinex.Framework.Base.ChangeEventArgs<DateTime>>(Application_DateTimeChanged);

        }

        /// <summary>
        ///  Reagiert auf Änderung des aktuellen GJ
        /// </summary>
        private void Application_DateTimeChanged(object sender, Dorrinex.Framework.Base.ChangeEventArgs<DateTime> e)
        {
            // Only the fiscal-year topic closes the form; other date changes are ignored.
            if (e.Topic == "name://Dorrinex.Framework.Base/fiscalyear")
            {
                Close();
            }
        }

        /// <summary>
        /// Reagiert auf den Wechsel des Mandanten
        /// </summary>
        private void Application_NumberChanging(object sender, Dorrinex.Framework.Base.ChangeEventArgs<int> e)
        {
            // Reacts while the client number is changing, so the form closes before data of
            // another client can be shown.
            if (e.Topic == "name://Dorrinex.Framework.Base/client")
            {
                Close();
            }
        }

        /// <summary>
        /// The data directory is only displayed, in a disabled text box; worker and converter are
        /// kept for later refreshes and handed to the page control.
        /// </summary>
        public void Init(Worker worker, VistaDBConverter converter, string dataDirectory, string configFileName, ulong currentMandant)
        {
            this.txtUebernahmeVerzeichnis.Text = dataDirectory;

            _worker = worker;
            _converter = converter;

            pruefProgrammPages.Init(worker, converter);
        }

        public void HideRefreshButton()
        {
            btnRefresh.Visible = false;
        }

        /// <summary>
        /// Switches the bottom strip to the Yes/No page; those buttons carry DialogResult Yes and
        /// No, so in a modal display a click closes the form with that result.
        /// </summary>
        public void ShowImportQuestion()
        {
            tabControlBottom.SelectedTabPage = tabPageBottomImportQuestion;
        }

        public void ShowDifferencesOnly()
        {
            pruefProgrammPages.ShowDifferencesOnly();
        }

        public void HideWgTooMuchInDorrinex()
        {
            pruefProgrammPages.HideWgTooMuchInDorrinex();
        }

        public void HideWgDiffPage()
        {
            pruefProgrammPages.HideWgDiffPage();
        }

        public void HideStammDatenDiffLines()
        {
            pruefProgrammPages.HideStammDatenDiffLines();
        }

        /// <summary>
        /// Validation must run before the grids refresh, or they would show the previous results.
        /// </summary>
        private void ValidateImport()
        {
            _worker.ValidateImport(_converter);
            pruefProgrammPages.RefreshGrids();
        }

        /// <summary>
        /// Methode wird beim Klick auf btnClose ausgeführt
        /// beendet das Programm
        /// </summary>
        private void btnClose_Click(object sender, EventArgs e)
        {
            // btnClose is also the form's CancelButton, so Escape takes this path too.
            this.Close();
            return;
        }

        /// <summary>
        /// Aktualisiert das Grid mit der Prüfung des Importes
        /// </summary>
        private void btnRefresh_Click(Object sender, System.EventArgs e)
        {
            ValidateImport();
        }

        /// <summary>
        /// BuildUp ist eine schnittstellen Methode von ISupportControlNotification und
        /// es gibt nach außen an die übergeordnete Applikation Rückinformationen bzw. Hinweise,
        /// dass es bei der Ausführung der übergeordneten Schnittstelle keine Fehler gab.
        /// </summary>
        public void BuildUp()
        {
        }

        /// <summary>
        /// CanClose ist eine interne Schnittstellenmethode von ISupportControlNotification und
        /// stellt die Möglichkeit dar, dass das übergeordneten Formuar geschlossen werden kann.
        /// </summary>
        public bool CanClose(Dorrinex.Framework.Base.SaveMode parentSaveMode)
        {
            // Never blocks closing, whatever the parent's save mode.
            return true;
        }

        /// <summary>
        /// TearDown ist eine Methode von ISupportControlNotification und
        /// verantwortliche Methode für das Schließen des Controlls.
        /// </summary>
        public void TearDown()
        {
            // Removing a new delegate instance works because delegates compare by target and
            // method, so the ones added in the constructor are matched.
            ApplicationFactory.Application.DateTimeChanged -= new EventHandler<Dorrinex.Framework.Base.ChangeEventArgs<DateTime>>(Application_DateTimeChanged);
            ApplicationFactory.Application.NumberChanging -= new EventHandler<Dorrinex.Framework.Base.ChangeEventArgs<int>>(Application_NumberChanging);
        }

        /// <summary>
        /// Variants not marked for transfer are skipped. A variant produces a report only if it has
        /// difference lines or surplus entries from GetWgsTooMuch(true). The surplus list decides
        /// whether a report exists, but only the difference lines are passed to the report. The
        /// Value accesses need ZielMandant to be set.
        /// </summary>
        private void btnPrint_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;

            string fileName = Path.GetFileName(_worker.ConfigFilePath);
            List<XtraReport> reports = new List<XtraReport>();
            foreach (Common.Business.Anl.ImportTool.Configuration.ConfigAfAVariante vari in _worker.Configuration.ImportOptions.Variations)
            {
                if (vari.Uebernehmen)
                {
                    BindValidationReport vr = _worker.GetBindValidationReport(vari.DorrinexNumber);
                    List<BindValidationLine> bindValidationLines = vr.GetDiffLines();
                    List<BindValidationLine> wgsTooMuch = vr.GetWgsTooMuch(true);
                    // Example: a variant with 0 difference lines and 2 surplus entries still gets
                    // a report.
                    if (bindValidationLines.Count > 0 || wgsTooMuch.Count > 0)
                    {
                        ReportAbweichungen ra = new ReportAbweichungen(vr, bindValidationLines, _worker.Configuration.ImportOptions.ZielMandant.Value, vari, fileName, _worker.DirectBindSourceRootPath);
                        reports.Add(ra);
                    }
                }
            }

            // Number 0 is queried for the master-data comparison, apart from the per-variant
            // reports.
            BindValidationReport vrStammDaten = _worker.GetBindValidationReport(0);
            List<BindValidationLine> bindValidationLinesStammDatenFehlend = vrStammDaten.GetStammDatenFehlendLines();
            List<BindValidationLine> bindValidationLinesStammDatenDiff = vrStammDaten.GetStammDiffLines();
            // A master-data report is added only if entries are missing or differ; if nothing
            // differs anywhere, reports stays empty and the container is saved with no items.
            if (bindValidationLinesStammDatenFehlend.Count > 0 || bindValidationLinesStammDatenDiff.Count > 0)
            {
                ReportAbweichungenStammDaten ras = new ReportAbweichungenStammDaten();
                ras.Initialize(vrStammDaten, bindValidationLinesStammDatenFehlend, bindValidationLinesStammDatenDiff, _worker.Configuration.ImportOptions.ZielMandant.Value, fileName, _worker.DirectBindSourceRootPath);
                reports.Add(ras);
            }

            // Ausdruck im Druckcontainer ablegen
            PrintToListMan(reports, Path.GetTempFileName());
            Cursor.Current = Cursors.Default;
            MessageBox.Show("Das Prüfungsprotokoll wurde im Listenmanager abgestellt.", "Import", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }
        /// <summary>
        /// Generiert einen Container und stellt den Druckjob im Listenmanager ab
        /// </summary>
        /// <param name="reports">Liste der Berichte, die zu einem PCon gepackt werden sollen</param>
        /// <param name="pdfPath">Persitenter Speicherort für die PCx</param>
        private void PrintToListMan(List<XtraReport> reports, string pdfPath)
        {
            PrintContainer printContainer = null;
            List<MemoryStream> memoryStreams = null;
            // CreatePrintContainer fills both out values; the streams it returns are closed here
            // only after the container is saved and the link is handled.
            if (CreatePrintContainer(out printContainer, out memoryStreams, reports))
            {
                // A new GUID as the file name keeps containers from overwriting each other; the
                // same name is passed in the link.
                string filename = Guid.NewGuid().ToString();

                string listenVz = ConfigValues.GetConfigValue(KnownConfigElement.ListenDir);
                listenVz = Path.Combine(listenVz, "Listen", ApplicationFactory.Application.UserName, "PrintContainer");
                var pdfPathName = Path.Combine(listenVz, filename);
                // CreateDirectory also creates missing parent folders.
                if (!Directory.Exists(listenVz))
                {
                    Directory.CreateDirectory(listenVz);
                }
                // FileMode.Create replaces a file of the same name if one exists.
                using (var fileOutputStream = new FileStream(pdfPathName, FileMode.Create))
                {
                    printContainer.Save(fileOutputStream);
                }

                // The link uses the container's file name (without folder) as ContainerName, so
                // the handler has to resolve it against the same list folder.
                string link = string.Format("dorrinex-listen://PrintContainer?action=newcontainer?ContainerName={0}", filename);
                ApplicationFactory.Application.HandleLink(link);

                foreach (MemoryStream memoryStream in memoryStreams)
                {
                    memoryStream.Close();
                    memoryStream.Dispose();
                }
            }
            else
            {
                MessageBox.Show("Fehler beim Erstellen des Druckcontainers");
            }

        }

        /// <summary>
        /// Fills container properties from the target client, config file name, current time and
        /// user. It then adds one item per report, in the order of the list, with its PDF as
        /// preview data. Every MemoryStream is collected in memoryStreams so the caller can close
        /// them.
        /// </summary>
        private bool CreatePrintContainer(out PrintContainer printContainer, out List<MemoryStream> memoryStreams, List<XtraReport> reports)
        {
            memoryStreams = new List<MemoryStream>();
            printContainer = new PrintContainer();

            // Properties hinzufügen
            printContainer.Properties.Client = _worker.Configuration.ImportOptions.ZielMandant.Value.ToString();
            printContainer.Properties.Caption = string.Format("Abweichungen Import Anlagenbuchhaltung {0}", Path.GetFileName(_worker.Configuration.ConfigFilePath));
            printContainer.Properties.Created = DateTime.Now;
            printContainer.Properties.Creator = ApplicationFactory.Application.UserName;
            printContainer.Properties.ProjectId = "ANL";

            foreach (XtraReport report in reports)
            {
                var ms = new MemoryStream();
                // Each report is rendered fully into its own stream before it becomes an item.
                report.ExportToPdf(ms, null);
                memoryStreams.Add(ms);
                ContainerItem item = new Dorrinex.Print.PrintContainer.ContainerItem();

                //Identifikation
                item.Description.BinaryItemTypes.Add(BinaryItemType.PreviewData);
                // Each item gets a fresh GUID, so the same report printed twice gives different
                // ids.
                item.Description.Id = Guid.NewGuid().ToString();
                // Variant reports are named by number, e.g. DorrinexNumber 2 gives "AfA-Variante
                // 2"; a report of another type keeps the item's initial name.
                var reportAbweichungen = report as ReportAbweichungen;
                if (reportAbweichungen != null)
                {
                    item.Description.Name = string.Format("AfA-Variante {0}", reportAbweichungen.AfAVariante.DorrinexNumber);
                }
                // This check runs after the variant check, so for a report matching both types the
                // name "Stammdaten" wins.
                if (report is PruefProtokollStammDaten)
                {
                    item.Description.Name = "Stammdaten";
                }
                // Each item is preselected, printed once, duplex on A4 and A3, with automatic
                // paper size and no scaling.
                item.Description.PrintItemType = PrintItemType.ReportPcxDirectPrint;
                item.Description.SelectedByDefault = true;
                item.Description.Selected = true;

                item.PrintSettings = new PrintSettings();
                item.PrintSettings.Copies = 1;
                item.PrintSettings.AutoPaperSizeA4 = AutoPaperSize.AutoPaperSize;
                item.PrintSettings.AutoPaperSizeA3 = AutoPaperSize.AutoPaperSize;
                item.PrintSettings.ScaleToFitPageA4 = false;
                item.PrintSettings.ScaleToFitPageA3 = false;
                item.PrintSettings.DuplexA4 = DuplexMode.Duplex;
                item.PrintSettings.DuplexA3 = DuplexMode.Duplex;
                item.PrintSettings.PrintJobsWithDifferentPaperSizesInOneJob = true;
                item.PrintSettings.Printer.PrinterName = "";

                // The stream is attached as preview data, matching the type listed in
                // BinaryItemTypes above.
                BinaryItem binaryItem = new BinaryItem(ms);
                item.AddBinaryItem(binaryItem, BinaryItemType.PreviewData);

                printContainer.Contents.Add(item);
            }
            return printContainer != null;
        }

        /// <summary> 
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            // components is disposed only on an explicit Dispose, not from a finalizer.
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
			this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
			this.btnClose = new DevExpress.XtraEditors.SimpleButton();
			this.btnRefresh = new DevExpress.XtraEditors.SimpleButton();
			this.lblUebernahmeVerzeichnis = new DevExpress.XtraEditors.LabelControl();
			this.txtUebernahmeVerzeichnis = new DevExpress.XtraEditors.TextEdit();
			this.tabControlBottom = new DevExpress.XtraTab.XtraTabControl();
			this.tabPageBottomDefault = new DevExpress.XtraTab.XtraTabPage();
			this.tabPageBottomImportQuestion = new DevExpress.XtraTab.XtraTabPage();
			this.btnImportYes = new DevExpress.XtraEditors.SimpleButton();
			this.btnImportNo = new DevExpress.XtraEditors.SimpleButton();
			this.lblQuestionStartImport = new DevExpress.XtraEditors.LabelControl();
			this.btnPrint = new DevExpress.XtraEditors.SimpleButton();
			this.resourceImageCollection16 = new Dorrinex.Resources.ImageCollections.ResourceImageCollection();
			this.pruefProgrammPages = new Common.App.Anl.ImportTool.ProjektdatenImport.PruefProgrammPages();
			((System.ComponentModel.ISupportInitialize)(this.txtUebernahmeVerzeichnis.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.tabControlBottom)).BeginInit();
			this.tabControlBottom.SuspendLayout();
			this.tabPageBottomDefault.SuspendLayout();
			this.tabPageBottomImportQuestion.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.resourceImageCollection16)).BeginInit();
			this.SuspendLayout();
			// 
			// labelControl1
			// 
			this.labelControl1.Location = new System.Drawing.Point(12, 43);
			this.labelControl1.Name = "labelControl1";
			this.labelControl1.Size = new System.Drawing.Size(203, 13);
			this.labelControl1.TabIndex = 1;
			this.labelControl1.Text = "Folgende Differenzen wurden festgestellt:";
			// 
			// btnClose
			// 
			this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnClose.Location = new System.Drawing.Point(747, 24);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(89, 23);
			this.btnClose.TabIndex = 3;
			this.btnClose.Text = "Schließen";
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			// 
			// btnRefresh
			// 
			this.btnRefresh.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btnRefresh.Location = new System.Drawing.Point(3, 24);
			this.btnRefresh.Name = "btnRefresh";
			this.btnRefresh.Size = new System.Drawing.Size(75, 23);
			this.btnRefresh.TabIndex = 4;
			this.btnRefresh.Text = "Aktualisieren";
			this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
			// 
			// lblUebernahmeVerzeichnis
			// 
			this.lblUebernahmeVerzeichnis.Location = new System.Drawing.Point(12, 12);
			this.lblUebernahmeVerzeichnis.Name = "lblUebernahmeVerzeichnis";
			this.lblUebernahmeVerzeichnis.Size = new System.Drawing.Size(108, 13);
			this.lblUebernahmeVerzeichnis.TabIndex = 5;
			this.lblUebernahmeVerzeichnis.Text = "Übernahmeverzeichnis";
			// 
			// txtUebernahmeVerzeichnis
			// 
			this.txtUebernahmeVerzeichnis.Enabled = false;
			this.txtUebernahmeVerzeichnis.Location = new System.Drawing.Point(126, 9);
			this.txtUebernahmeVerzeichnis.Name = "txtUebernahmeVerzeichnis";
			this.txtUebernahmeVerzeichnis.Size = new System.Drawing.Size(734, 20);
			this.txtUebernahmeVerzeichnis.TabIndex = 6;
			// 
			// tabControlBottom
			// 
			this.tabControlBottom.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.tabControlBottom.Appearance.BackColor = System.Drawing.Color.Transparent;
			this.tabControlBottom.Appearance.Options.UseBackColor = true;
			this.tabControlBottom.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.tabControlBottom.BorderStylePage = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.tabControlBottom.Location = new System.Drawing.Point(14, 534);
			this.tabControlBottom.Name = "tabControlBottom";
			this.tabControlBottom.SelectedTabPage = this.tabPageBottomDefault;
			this.tabControlBottom.ShowTabHeader = DevExpress.Utils.DefaultBoolean.False;
			this.tabControlBottom.Size = new System.Drawing.Size(846, 57);
			this.tabControlBottom.TabIndex = 8;
			this.tabControlBottom.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.tabPageBottomDefault,
            this.tabPageBottomImportQuestion});
			// 
			// tabPageBottomDefault
			// 
			this.tabPageBottomDefault.Controls.Add(this.btnClose);
			this.tabPageBottomDefault.Controls.Add(this.btnRefresh);
			this.tabPageBottomDefault.Name = "tabPageBottomDefault";
			this.tabPageBottomDefault.Size = new System.Drawing.Size(840, 51);
			this.tabPageBottomDefault.Text = "1";
			// 
			// tabPageBottomImportQuestion
			// 
			this.tabPageBottomImportQuestion.Controls.Add(this.btnImportYes);
			this.tabPageBottomImportQuestion.Controls.Add(this.btnImportNo);
			this.tabPageBottomImportQuestion.Controls.Add(this.lblQuestionStartImport);
			this.tabPageBottomImportQuestion.Name = "tabPageBottomImportQuestion";
			this.tabPageBottomImportQuestion.Size = new System.Drawing.Size(840, 51);
			this.tabPageBottomImportQuestion.Text = "2";
			// 
			// btnImportYes
			// 
			this.btnImportYes.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnImportYes.DialogResult = System.Windows.Forms.DialogResult.Yes;
			this.btnImportYes.Location = new System.Drawing.Point(680, 15);
			this.btnImportYes.Name = "btnImportYes";
			this.btnImportYes.Size = new System.Drawing.Size(75, 23);
			this.btnImportYes.TabIndex = 1;
			this.btnImportYes.Text = "Ja";
			// 
			// btnImportNo
			// 
			this.btnImportNo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnImportNo.DialogResult = System.Windows.Forms.DialogResult.No;
			this.btnImportNo.Location = new System.Drawing.Point(761, 15);
			this.btnImportNo.Name = "btnImportNo";
			this.btnImportNo.Size = new System.Drawing.Size(75, 23);
			this.btnImportNo.TabIndex = 1;
			this.btnImportNo.Text = "Nein";
			// 
			// lblQuestionStartImport
			// 
			this.lblQuestionStartImport.Location = new System.Drawing.Point(4, 6);
			this.lblQuestionStartImport.Name = "lblQuestionStartImport";
			this.lblQuestionStartImport.Size = new System.Drawing.Size(180, 13);
			this.lblQuestionStartImport.TabIndex = 0;
			this.lblQuestionStartImport.Text = "Soll der Import durchgeführt werden?";
			// 
			// btnPrint
			// 
			this.btnPrint.ImageIndex = 89;
			this.btnPrint.ImageList = this.resourceImageCollection16;
			this.btnPrint.ImageLocation = DevExpress.XtraEditors.ImageLocation.TopCenter;
			this.btnPrint.Location = new System.Drawing.Point(825, 32);
			this.btnPrint.Name = "btnPrint";
			this.btnPrint.Size = new System.Drawing.Size(35, 35);
			this.btnPrint.TabIndex = 4;
			this.btnPrint.Click += new System.EventHandler(this.btnPrint_Click);
			// 
			// resourceImageCollection16
			// 
			this.resourceImageCollection16.ImageSize = new System.Drawing.Size(24, 24);
			this.resourceImageCollection16.ImageStream = null;
			this.resourceImageCollection16.IsDpiAware = DevExpress.Utils.DefaultBoolean.True;
			this.resourceImageCollection16.ListKey = "Images24";
			// 
			// pruefProgrammPages
			// 
			this.pruefProgrammPages.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.pruefProgrammPages.Location = new System.Drawing.Point(12, 73);
			this.pruefProgrammPages.Name = "pruefProgrammPages";
			this.pruefProgrammPages.Size = new System.Drawing.Size(848, 455);
			this.pruefProgrammPages.TabIndex = 9;
			// 
			// PruefProgrammForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnClose;
			this.ClientSize = new System.Drawing.Size(872, 594);
			this.Controls.Add(this.pruefProgrammPages);
			this.Controls.Add(this.btnPrint);
			this.Controls.Add(this.tabControlBottom);
			this.Controls.Add(this.txtUebernahmeVerzeichnis);
			this.Controls.Add(this.lblUebernahmeVerzeichnis);
			this.Controls.Add(this.labelControl1);
			this.Name = "PruefProgrammForm";
			this.Text = "Prüfungsprotokoll";
			((System.ComponentModel.ISupportInitialize)(this.txtUebernahmeVerzeichnis.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.tabControlBottom)).EndInit();
			this.tabControlBottom.ResumeLayout(false);
			this.tabPageBottomDefault.ResumeLayout(false);
			this.tabPageBottomImportQuestion.ResumeLayout(false);
			this.tabPageBottomImportQuestion.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.resourceImageCollection16)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion
		private System.ComponentModel.IContainer components;
		private DevExpress.XtraEditors.LabelControl labelControl1;
		private DevExpress.XtraEditors.SimpleButton btnClose;
		private DevExpress.XtraEditors.SimpleButton btnRefresh;
		private DevExpress.XtraEditors.LabelControl lblUebernahmeVerzeichnis;
		private DevExpress.XtraEditors.TextEdit txtUebernahmeVerzeichnis;
		private DevExpress.XtraTab.XtraTabControl tabControlBottom;
		private DevExpress.XtraTab.XtraTabPage tabPageBottomDefault;
		private DevExpress.XtraEditors.SimpleButton btnPrint;
		private Dorrinex.Resources.ImageCollections.ResourceImageCollection resourceImageCollection16;
		/// <summary>
		/// Bottom page holding the Ja/Nein buttons and the start-import question;
		/// ShowImportQuestion selects it.
		/// </summary>
		private XtraTabPage tabPageBottomImportQuestion;
		private LabelControl lblQuestionStartImport;
		private SimpleButton btnImportYes;
		private SimpleButton btnImportNo;
		/// <summary>
		/// Holds the protocol grids; Init, the Show/Hide methods and the refresh all work through
		/// this control.
		/// </summary>
		private PruefProgrammPages pruefProgrammPages;
    }
}
