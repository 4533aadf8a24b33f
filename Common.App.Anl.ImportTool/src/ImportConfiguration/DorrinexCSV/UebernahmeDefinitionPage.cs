/*
 * Shows the depreciation (AfA) variants of a single worker, loaded from one CSV import location,
 * for multi-selection. Initialize stores the paths and the target client number, builds the worker
 * through InitWorker and only then binds the view to it. Other code reaches the view, the worker
 * and the binary path through read-only properties.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Common.Business.Anl.ImportTool;
using Common.Business.Anl.ImportTool.Configuration;
using Common.App.Anl.ImportTool.Model;
using System.Drawing;
using Common.App.Anl.ImportTool.ImportConfiguration.Agenda;

namespace Common.App.Anl.ImportTool.ImportConfiguration.DorrinexCSV
{
	public class UebernahmeDefinitionPage : DevExpress.XtraEditors.XtraUserControl
	{
		#region Members

        private Worker _worker = null;

        protected ulong _zielMandantNr;
        private string _mandantVistaDbFile;
        private string _globalOptionsPath;
        protected string _importFile;
        protected string _configurationFile;
        private string _binImportAnlPath;

        #endregion

        #region Properties

        public ViewAfAVarianten AfAVariantenView
        {
            get
            {
                return viewAfAVarianten;
            }
        }

        public Common.App.Anl.ImportTool.Model.Worker CurrentWorker
        {
            get
            {
                return _worker;
            }
        }

        public string BinImportAnlPath
        {
            get { return _binImportAnlPath; }
        }
        #endregion

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
        private Common.App.Anl.ImportTool.ImportConfiguration.ViewAfAVarianten viewAfAVarianten;
        private DevExpress.XtraEditors.GroupControl groupControl1;

		public UebernahmeDefinitionPage()
		{
			// Dieser Aufruf ist für den Windows Form-Designer erforderlich.
			InitializeComponent();

            // Placed after InitializeComponent so that it overrides the ZuordnungEditieren mode
            // set by the designer; the hidden columns leave only the selection-related ones.
            viewAfAVarianten.VerwendungsModus = ViewAfAVarianten.Modus.MultiSelect;
            viewAfAVarianten.colName.OptionsColumn.AllowEdit = false;
            viewAfAVarianten.colAfAAusweis.Visible = false;
            viewAfAVarianten.colErinnerungswert.Visible = false;
            viewAfAVarianten.colErinnerungswertGWG.Visible = false;
            viewAfAVarianten.colAbschlBis.Visible = false;
            // Only variants that already exist in Dorrinex may be chosen on this page.
            viewAfAVarianten.AfAVariantenMuessenInDorrinexVorhandenSein = true;
		}


        public void RefreshSettings()
        {
            // Rebinds the view to whatever worker is current; before Initialize has run, _worker
            // is still null.
            viewAfAVarianten.Init(_worker, 0, false, null);
        }

        public virtual void Initialize(string binImportAnlPath, string importFile, string configurationFile, string zielMandantNr)
		{
			_binImportAnlPath = binImportAnlPath;
			_importFile = importFile; 
			_configurationFile = configurationFile;
			// For example, importFile in and configuration Anl.cfg give in\Anl. followed by
			// VistaDbFileExtension.
			_mandantVistaDbFile = Path.Combine(_importFile, _configurationFile);
			_mandantVistaDbFile = Path.ChangeExtension(_mandantVistaDbFile, @"." + Worker.VistaDbFileExtension );
			string anlPath = Dorrinex.Configuration.ConfigValues.GetConfigValue(Dorrinex.Configuration.KnownConfigElement.Common_AnlPaths_FirmenabhaengigePath);
			// The options path is the configuration file name inside the anl subfolder of the
			// company-dependent path.
			_globalOptionsPath = Path.Combine(anlPath, "anl", configurationFile);
            // Unlike the Agenda page, a non-numeric number does not throw; TryParse leaves
            // _zielMandantNr at 0.
            ulong.TryParse(zielMandantNr, out _zielMandantNr);

            // Runs after all the fields are set, because InitWorker reads them to load the
            // configuration.
            InitWorker(Common.Business.Anl.ImportTool.Configuration.ImportConfigurationBase.FremdsystemTyp.DorrinexCSV);

            viewAfAVarianten.Init(_worker, 0, false, null);
        }

        protected void InitWorker(Common.Business.Anl.ImportTool.Configuration.ImportConfigurationBase.FremdsystemTyp fremdsystemTyp)
        {
            Static.Trace.TraceInformation("UebernahmeDefinitionPage::InitWorker");

            Static.Trace.TraceInformation("_binImportAnlPath: " + _binImportAnlPath);
            // Built by string concatenation, so _binImportAnlPath is expected to have no trailing
            // backslash.
            string dataFieldsDoc = _binImportAnlPath + "\\ImportTool\\AnlDataFields.xml";
            _worker = Worker.CreateNewWorkerInstance(dataFieldsDoc);

            Static.Trace.TraceInformation(string.Format("_worker: {0}", _worker));
            Static.Trace.TraceInformation("_binImportAnlPath: " + _binImportAnlPath);
            Static.Trace.TraceInformation("_configurationFile: " + _configurationFile);
            Static.Trace.TraceInformation("_importFile: " + _importFile);
            Static.Trace.TraceInformation(string.Format("_zielMandantNr: {0}", _zielMandantNr));
            Static.Trace.TraceInformation(string.Format("fremdsystemTyp: {0}", fremdsystemTyp));

            // Passes 0 as the external client number; this source has no external client.
            _worker.LoadCorrectConfiguration(_binImportAnlPath, _configurationFile, _importFile, _zielMandantNr, 0, fremdsystemTyp, false, true);

            Static.Trace.TraceInformation(string.Format("_zielMandantNr: {0}", _zielMandantNr));
            Static.Trace.TraceInformation(string.Format("IndividualSoftwareHacksBase.Instance: {0}", Business.Anl.ImportTool.IndividualSoftwareHacks.IndividualSoftwareHacksBase.Instance));
            // Fills in the import defaults for the target client after the configuration has
            // loaded.
            _worker.ImportEinstellungenVorbelegen(_zielMandantNr, 0, Business.Anl.ImportTool.IndividualSoftwareHacks.IndividualSoftwareHacksBase.Instance.VerwendeWirtschaftsjahreAusFibu());

            Static.Trace.TraceInformation("~UebernahmeDefinitionPage::InitWorker");
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
		{
			// Only when called from Dispose() are the managed designer components released.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.viewAfAVarianten = new Common.App.Anl.ImportTool.ImportConfiguration.ViewAfAVarianten();
            this.groupControl1 = new DevExpress.XtraEditors.GroupControl();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl1)).BeginInit();
            this.groupControl1.SuspendLayout();
            this.SuspendLayout();
            // 
            // viewAfAVarianten
            // 
            this.viewAfAVarianten.Dock = System.Windows.Forms.DockStyle.Fill;
            this.viewAfAVarianten.Location = new System.Drawing.Point(2, 21);
            this.viewAfAVarianten.Name = "viewAfAVarianten";
            this.viewAfAVarianten.Size = new System.Drawing.Size(531, 84);
            this.viewAfAVarianten.TabIndex = 0;
            this.viewAfAVarianten.VerwendungsModus = Common.App.Anl.ImportTool.ImportConfiguration.ViewAfAVarianten.Modus.ZuordnungEditieren;
            // 
            // groupControl1
            // 
            this.groupControl1.Controls.Add(this.viewAfAVarianten);
            this.groupControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupControl1.Location = new System.Drawing.Point(0, 0);
            this.groupControl1.Name = "groupControl1";
            this.groupControl1.Size = new System.Drawing.Size(535, 107);
            this.groupControl1.TabIndex = 1;
            this.groupControl1.Text = "AfA-Varianten";
            // 
            // UebernahmeDefinitionPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupControl1);
            this.Name = "UebernahmeDefinitionPage";
            this.Size = new System.Drawing.Size(535, 107);
            ((System.ComponentModel.ISupportInitialize)(this.groupControl1)).EndInit();
            this.groupControl1.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion
	}
}
