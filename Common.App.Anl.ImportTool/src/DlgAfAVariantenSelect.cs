/*
 * Lets the user choose which AfA variants to import from a DORRINEX CSV export, then runs the
 * conversion and import. ImportDORRINEXCSVToSoftware stores the source folder, builds a Worker
 * through InitWorker and registers it as the current instance. It then fills the variant view from
 * that worker and shows the dialog modally. On OK, each row's Uebernehmen flag is written back
 * into the worker configuration, the CSV data is converted into a VistaDB file inside the source
 * folder, and that file is imported. Cancel only closes the dialog.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using DevExpress.Utils;

using Dorrinex.Framework.Base;

using Common.App.Anl.ImportTool.ImportConfiguration;
using Common.App.Anl.ImportTool.Model;

using Common.Business.Anl.ImportTool;
using Common.Business.Anl.ImportTool.Configuration;

namespace Common.App.Anl.ImportTool
{
	/// <summary>
	/// Dialog zur Auswahl der zu übernehmenden AfA-Varianten.
	/// </summary>
	public class DlgAfAVariantenSelect : DevExpress.XtraEditors.XtraForm
	{
        /// <summary>
        /// Base address for navigation; the "#ImportDORRINEXCSVToSoftware" suffix on the attribute
        /// below forms the dialog's entry point.
        /// </summary>
        private const string RootUri = "dorrinex-net://Common/ApplicationComponents/Anl/ImportTool/DlgAfAVariantenSelect";

        /// <summary>
        /// Member of the worker instance.
        /// </summary>
        private Worker _worker = null;

        private System.ComponentModel.IContainer components = null;

        private ViewAfAVarianten viewAfAVarianten;
        private DevExpress.XtraEditors.SimpleButton simpleButtonOK;
        private DevExpress.XtraEditors.SimpleButton simpleButtonAbbrechen;
        private DevExpress.XtraEditors.CheckEdit checkEditFestschreiben;

        public DlgAfAVariantenSelect()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Member of the quell verzeichnis import-cvs.
        /// </summary>
        public string Quellverzeichnis
        { get; private set; }

        /// <summary>
        /// Initialize worker instance.
        /// </summary>
        private void InitWorker(string binImportAnlPath, string configurationFile, string zielMandantNummer, string quellMandantNummer, ImportConfigurationBase.FremdsystemTyp fremdsystemTyp)
        {
            ulong quellMandantNr = 0;
            ulong zielMandantNr = 0;
            // Both client numbers must parse as ulong; if either fails, an error is traced and the
            // method returns before any worker is created or registered.
            if (!ulong.TryParse(quellMandantNummer, out quellMandantNr))
            {
                TraceHelper.AddError("Nummer des Mandanten des Fremdsystem konnte nicht konvertiert werden.");
                return;
            }
            if (!ulong.TryParse(zielMandantNummer, out zielMandantNr))
            {
                TraceHelper.AddError("Nummer des Mandanten des Zielsystems konnte nicht konvertiert werden.");
                return;
            }

            // get propper worker instance
            _worker = Worker.CreateNewWorkerInstance(binImportAnlPath + "\\ImportTool\\AnlDataFields.xml");
            // The last argument comes from the helper instance created for the given third-party
            // system type, so each system type decides whether fiscal years come from the Fibu.
            _worker.LoadCorrectConfiguration(binImportAnlPath, configurationFile, Quellverzeichnis, zielMandantNr, quellMandantNr, fremdsystemTyp, Common.Business.Anl.ImportTool.IndividualSoftwareHacks.IndividualSoftwareHacksBase.CreateInstance(fremdsystemTyp).VerwendeWirtschaftsjahreAusFibu());

            _worker.ImportEinstellungenVorbelegen(zielMandantNr, quellMandantNr, true);
            _worker.Configuration.ImportOptions.ZielMandant = Convert.ToUInt64(zielMandantNummer);
            // The lookup uses the source client number; a filter entry is added only when an id is
            // found, otherwise MandantenFilter is left untouched.
            var zielMandantId = _worker.Configuration.GetSourceMandantIdByNumber(quellMandantNr);
            if (zielMandantId.HasValue)
                _worker.Configuration.MandantenFilter.Add(new MandantenFilterItem(quellMandantNr, zielMandantId.Value, null));
            // set worker instance for all others
            Worker.SetCurrentWorkerInstance(_worker);
        }

        [Navigation(Uri = RootUri + "#ImportDORRINEXCSVToSoftware", PreferredView = Dorrinex.Framework.Base.ViewNames.DIALOG)]
        public void ImportDORRINEXCSVToSoftware(string konfigurationspfad, string quellverzeichnis, string zielMandantNummer)
        {
            // Must be set before InitWorker, which passes it to LoadCorrectConfiguration; the OK
            // handler later uses it to place the VistaDB file.
            Quellverzeichnis = quellverzeichnis;
            // The CSV path always uses source client number "0" and the configuration file
            // "dorrinexcsv.xml" in the given configuration folder.
            InitWorker(konfigurationspfad, "dorrinexcsv.xml", zielMandantNummer, "0", ImportConfigurationBase.FremdsystemTyp.DORRINEX_CSV);
            viewAfAVarianten.Init(_worker, 0, false, null);
            checkEditFestschreiben.Enabled = false;
            // Blocks until the OK or Cancel handler closes the form.
            ShowDialog();
        }

        private void simpleButtonOK_Click(object sender, EventArgs e)
        {
            foreach (var item in viewAfAVarianten.GetBindAfAVarItemList())
            {
                // A variant's selection is copied back only when exactly one configured variation
                // has the same DorrinexNumber. With none or several matches, the configuration
                // keeps its value.
                var config = from i in _worker.Configuration.ImportOptions.Variations where i.DorrinexNumber == item.DorrinexNumber select i;
                if (config.Count() == 1)
                    config.First().Uebernehmen = item.Uebernehmen;
            }

            // Example: source folder C:\Export gives C:\Export\dorrinexcsv. followed by the VistaDB
            // extension.
            string vistaDbFile = Path.Combine(Quellverzeichnis, "dorrinexcsv." + Worker.VistaDbFileExtension);
            // One progress bar instance is shared by the conversion and the import steps.
            AddProgressbar progressbar = new AddProgressbar();
            // The converter returned here is passed into ImportData, so conversion must finish
            // before the import starts.
            _worker.ConvertDataToVistaDB(vistaDbFile, progressbar, out var converter);
            _worker.ImportData(true, false, vistaDbFile, progressbar, converter);
            DialogResult = System.Windows.Forms.DialogResult.OK;
            Close();
        }

        private void simpleButtonAbbrechen_Click(object sender, EventArgs e)
        {
            DialogResult = System.Windows.Forms.DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out the controls; the variant view is set to MultiSelect mode so that several
        /// variants can be chosen at once.
        /// </summary>
        private void InitializeComponent()
        {
            this.viewAfAVarianten = new ViewAfAVarianten();
            this.simpleButtonOK = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButtonAbbrechen = new DevExpress.XtraEditors.SimpleButton();
            this.checkEditFestschreiben = new DevExpress.XtraEditors.CheckEdit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditFestschreiben.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // simpleButtonOK
            // 
            this.simpleButtonOK.Location = new System.Drawing.Point(654, 342);
            this.simpleButtonOK.Name = "simpleButtonOK";
            this.simpleButtonOK.Size = new System.Drawing.Size(75, 23);
            this.simpleButtonOK.TabIndex = 2;
            this.simpleButtonOK.Text = "&OK";
            this.simpleButtonOK.Click += new System.EventHandler(this.simpleButtonOK_Click);
            // 
            // simpleButtonAbbrechen
            // 
            this.simpleButtonAbbrechen.Location = new System.Drawing.Point(573, 342);
            this.simpleButtonAbbrechen.Name = "simpleButtonAbbrechen";
            this.simpleButtonAbbrechen.Size = new System.Drawing.Size(75, 23);
            this.simpleButtonAbbrechen.TabIndex = 3;
            this.simpleButtonAbbrechen.Text = "&Abbrechen";
            this.simpleButtonAbbrechen.Click += new System.EventHandler(this.simpleButtonAbbrechen_Click);
            // 
            // checkEditFestschreiben
            // 
            this.checkEditFestschreiben.Location = new System.Drawing.Point(21, 342);
            this.checkEditFestschreiben.Name = "checkEditFestschreiben";
            this.checkEditFestschreiben.Properties.Caption = "&Festschreiben";
            this.checkEditFestschreiben.Size = new System.Drawing.Size(92, 19);
            this.checkEditFestschreiben.TabIndex = 1;
            // 
            // viewAfAVarianten
            // 
            this.viewAfAVarianten.Location = new System.Drawing.Point(12, 12);
            this.viewAfAVarianten.Name = "viewAfAVarianten";
            this.viewAfAVarianten.Size = new System.Drawing.Size(717, 324);
            this.viewAfAVarianten.TabIndex = 0;
            this.viewAfAVarianten.VerwendungsModus = ViewAfAVarianten.Modus.MultiSelect;
            // 
            // DlgAfAVariantenSelect
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(741, 372);
            this.Controls.Add(this.checkEditFestschreiben);
            this.Controls.Add(this.simpleButtonAbbrechen);
            this.Controls.Add(this.simpleButtonOK);
            this.Controls.Add(this.viewAfAVarianten);
            this.Name = "DlgAfAVariantenSelect";
            this.Text = "AfA-Variante(n) auswählen";
            ((System.ComponentModel.ISupportInitialize)(this.checkEditFestschreiben.Properties)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
