/*
 * Hosts a settings page that prepares an import from an external source directory for one client.
 * Initialize takes the navigation parameters as strings, derives the client database path and the
 * global options path, parses the client numbers and the Wirtschaftsjahre flag, then builds a
 * Worker and fills both views and the message box from it. When the host sends ON_OK, the view
 * state goes into the worker's configuration, which is written to the client database file. The
 * options button merges edited global options into the worker, and the refresh button deletes the
 * client file and builds a fresh worker.
 */
namespace Common.App.Anl.ImportTool.ImportConfiguration
{
    using Dorrinex.Configuration;
    using Dorrinex.Diagnostics;
    using Dorrinex.Framework.Base;
    using Common.App.Anl.ImportTool.Model;
    using Common.App.Anl.ImportTool.Properties;
    using Common.Business.Anl.ImportTool.Configuration;
    using DevExpress.XtraEditors;
    using DevExpress.XtraLayout;
    using global::Common.Business.Anl.ImportTool;
    using Microsoft.Practices.CompositeUI.EventBroker;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;

    public class UebernahmeDefinitionPageBase : DevExpress.XtraEditors.XtraUserControl
    {
        /// <summary>
        /// Both navigation attributes are registered under this address, and Initialize is reached
        /// through the same address with "#Initialize" appended.
        /// </summary>
        private const string RootUri = "dorrinex-net://Common/ApplicationComponents/Anl/ImportTool/UebernahmeDefinitionPage";

        /// <summary>
        /// This field is null until Initialize runs, so the button handlers and HandleCppEvent
        /// depend on Initialize having been called first. InitWorker replaces the whole instance
        /// rather than updating it.
        /// </summary>
        protected Worker _worker;

        //------------------------------------------------------------------------------

        protected string _externalDataPath;  // Quelldaten-Verzeichnis

        protected string _configurationFile;
        /// <summary>
        /// This path is built once in Initialize. HandleCppEvent writes to it and RefreshSourceData
        /// deletes it.
        /// </summary>
        private string _mandantVistaDbFile;

        protected string _binImportAnlPath;

        /// <summary>
        /// This path is built in Initialize from the configured check directory. The options dialog
        /// reads it and binds it as the save target.
        /// </summary>
        private string _globalOptionsPath;

        protected bool _wirtschaftsjahreAusFibu;

        /// <summary>
        /// Both client numbers come from TryParse in Initialize, so text that cannot be parsed
        /// leaves them at 0.
        /// </summary>
        protected ulong _externeMandantenNr;
        protected ulong _zielMandantNr;

        private IContainer components;
        private SimpleButton btnOptions;
        private SimpleButton btnRefreshSourceData;
        protected ViewWirtschaftsjahre viewWirtschaftsjahre;
        protected MemoEdit txtMessages;
        protected ViewAfAVarianten viewAfAVarianten;

        //------------------------------------------------------------------------------
        //Parameter werden in mehreren Methoden (RefreshSourceData, OnOptions)
        //benötigt. Eine andere Lösung als auf diese Weise ist mir auf die Schnelle
        //nicht eingefallen.


        [Dorrinex.Framework.Base.Navigation(Uri = RootUri, PreferredView = Dorrinex.Framework.Base.ViewNames.TaskBar)]
        public UebernahmeDefinitionPageBase()
        {
            this.InitializeComponent();

            // The warning and error collections are cleared when the page is created.
            TraceHelper.ClearWarnings();
            TraceHelper.ClearErrors();
        }

        /// <summary>
        /// The parameters are strings because they arrive through navigation. They must be set in
        /// this order: fields, then worker, then view.
        /// </summary>
        [Dorrinex.Framework.Base.Navigation(Uri = RootUri + "#Initialize", PreferredView = Dorrinex.Framework.Base.ViewNames.TaskBar)]
        public virtual void Initialize(string binImportAnlPath, string externalDataPath, string configurationFile,
                                       string externeMandantenNummer, string zielMandantNr, string wirtschaftsjahreAusFibu,
                                       string fremdsystemTyp)
        {
            _binImportAnlPath = binImportAnlPath;

            //externalDataPath
            //  & wird in vielen Fällen wegen der Navigation codiert.
            //  Muss zwingend zurück codiert werden, sonst findet sowohl der
            //  Assistent die Daten nicht, als auch dieses Modul
            _externalDataPath = externalDataPath;
            // A null path throws here. For example, "C:\Daten:und:Archiv" becomes
            // "C:\Daten&Archiv".
            _externalDataPath = _externalDataPath.Replace(":und:", "&");

            _configurationFile = configurationFile;
            _mandantVistaDbFile = Path.Combine(_externalDataPath, _configurationFile);
            // The extension of the file name is swapped, so "Mandant.xml" becomes "Mandant."
            // plus the VistaDB extension in the source directory.
            _mandantVistaDbFile = Path.ChangeExtension(_mandantVistaDbFile, "." + Worker.VistaDbFileExtension);

            string ddPath = ConfigValues.GetConfigValue(KnownConfigElement.DorrinexPruefverzeichnis);
            // Global options live in <Pruefverzeichnis>\anl\<configurationFile>, apart from the
            // per-client VistaDB file.
            _globalOptionsPath = System.IO.Path.Combine(ddPath, "anl", configurationFile);

            //wirtschaftsjahreAusFibu:
            //  wenn FiBu an ist und der Aufruf von der App kommt, interessieren
            //  die WJ in der Ext. Anlagen-DB nicht: sie sind nur im Zusammenhang
            //  mit Importoptionen von Bedeutung
            if (wirtschaftsjahreAusFibu == "false" || wirtschaftsjahreAusFibu == "0")
            {
                _wirtschaftsjahreAusFibu = false;
            }
            else
            {
                // Any other value counts as true, including "", "False" and null, because the two
                // comparisons are exact and case-sensitive.
                _wirtschaftsjahreAusFibu = true;
            }

            //externeMandantenNummer
            UInt64.TryParse(externeMandantenNummer, out _externeMandantenNr);

            //zielMandantNr
            UInt64.TryParse(zielMandantNr, out _zielMandantNr);

            //------------------------------------------------

            InitWorker(ImportConfigurationBase.ConvertStringToFremdsystemTyp(fremdsystemTyp), _wirtschaftsjahreAusFibu);
            // InitWorker reads _binImportAnlPath, _configurationFile, _externalDataPath and both
            // client numbers, so it must follow the assignments above. RefreshView needs the
            // worker it creates.
            RefreshView();
        }

        protected virtual void SaveGlobalOptions()
        {
            // This writes to the global options path, not to the client's VistaDB file.
            _worker.SaveConfiguration(_globalOptionsPath);
        }

        /// <summary>
        /// The base version shows nothing and returns true. A true result makes btnOptions_Click
        /// call Save on the options, so an override can return false to abandon the dialog.
        /// </summary>
        protected virtual bool OnOptions(ref BindImportOptions importOptions)
        {
            return true;
        }

        protected virtual void RefreshView()
        {
            //------------- Wirtschaftjahre -------------
            viewWirtschaftsjahre.Init(_worker, _externeMandantenNr, _zielMandantNr, _wirtschaftsjahreAusFibu);

            //------------------------------------
            //relevante Afa Varianten in Meldungsliste packen
            viewAfAVarianten.Init(_worker, _externeMandantenNr, false, viewWirtschaftsjahre);

            //Der Knopf kommt eh dauernd durcheinander, einfach wegmachen
            if (_worker.Configuration.IsStandalone)
            {
                // The button is never enabled again in this class once it is disabled here.
                btnRefreshSourceData.Enabled = false;
            }

            // The message box is rebuilt last, so it shows the logs of the worker that was just
            // bound to the views.
            RefreshMessages();
        }


        /// <summary>
        /// The text box is fully replaced on each call and is never appended to. With no errors and
        /// no warnings it becomes empty.
        /// </summary>
        protected void RefreshMessages()
        {
            // Errors come first, then warnings. Entries are joined with no separator, so any line
            // breaks must come from the entries themselves.
            string output = "";
            ICollection<string> li = _worker.GetFehlerProtokoll(true);
            foreach (string zeile in li)
            {
                output += zeile;
            }
            ICollection<string> li2 = _worker.GetWarnungsProtokoll(true);
            foreach (string zeile in li2)
            {
                output += zeile;
            }

            txtMessages.Text = output;
        }

        //-----------------------------------------------
        [EventSubscription("event://Dorrinex.Framework.Base/HandleCppEvent", ThreadOption = ThreadOption.UserInterface)]
        public virtual void HandleCppEvent(object sender, Dorrinex.Framework.Base.CppEventArgs args)
        {
            // Events with any other name are ignored.
            if (args.EventName == "ON_OK")
            {
                //Datum zu Nummernformat konvertieren
                viewAfAVarianten.SaveData();

                // The AfA variants are saved and the years validated before anything is written,
                // so the file written at the end reflects what the views hold.
                viewWirtschaftsjahre.Validate();

                // This flag is set on every OK before saving, whether or not anything was edited.
                _worker.Configuration.ImportOptions.HasManualSettings = true;

                _worker.SaveConfigurationToVistaDb(_mandantVistaDbFile);
            }

        }

        //.........................................................................
        protected virtual void InitWorker(ImportConfigurationBase.FremdsystemTyp fremdsystemTyp, bool wirtschaftsjahreAusFibu)
        {
            //ImportDatenFelder xml Datei lokalisieren
            string datenFelderPath = _binImportAnlPath + @"\ImportTool\AnlDataFields.xml";

            //erst einmal normal initialisieren
            _worker = Common.App.Anl.ImportTool.Model.Worker.CreateNewWorkerInstance(datenFelderPath);

            _worker.LoadCorrectConfiguration(_binImportAnlPath, _configurationFile, _externalDataPath,
                _zielMandantNr, _externeMandantenNr, fremdsystemTyp, wirtschaftsjahreAusFibu);

            //Importeinstellungen initialiseren
            _worker.ImportEinstellungenVorbelegen(_zielMandantNr, _externeMandantenNr,
                wirtschaftsjahreAusFibu);
        }

        /// <summary>
        /// After a delete fails, the same file may still be present when the new worker loads.
        /// </summary>
        protected virtual void RefreshSourceData()
        {
            // Nothing is reloaded when no VistaDB file exists. A failed delete is reported but
            // does not stop the reload, which always uses the CSV source type.
            if (File.Exists(_mandantVistaDbFile))
            {
                try
                {
                    File.Delete(_mandantVistaDbFile);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }

                // This call passes the CSV type, whatever fremdsystemTyp Initialize was given.
                InitWorker(ImportConfigurationBase.FremdsystemTyp.CSV, _wirtschaftsjahreAusFibu);
                RefreshView();
            }
        }

        //
        //  Event handlers
        //

        private void btnRefreshSourceData_Click(object sender, EventArgs e)
        {
            RefreshSourceData();
        }

        private void btnOptions_Click(object sender, EventArgs e)
        {
            ImportConfigurationBase configurationFromFile = null;

            //Ob das xml File mit den globalen Einstellungen bereits existiert, ist me nicht ganz deutlich
            //Deshalb CreateConfiguration und Fehlerprüfung
            if (!File.Exists(_globalOptionsPath))
            {
                // When the global file does not exist yet, the template under
                // <binImportAnlPath>\ImportTool\ is read. It is still bound to _globalOptionsPath
                // below, so saving writes to the global path and not to the template.
                configurationFromFile = _worker.CreateConfiguration(Path.Combine(_binImportAnlPath, @"ImportTool\", _configurationFile), true);
            }
            else
            {
                configurationFromFile = _worker.CreateConfiguration(_globalOptionsPath, true);
            }

            // When no configuration could be created, the click does nothing and no message is
            // shown.
            if (configurationFromFile != null)
            {
                //Eine Konfiguration mit dem Pfad zum XML _File instanziieren
                BindImportOptions globalOptions = new BindImportOptions(configurationFromFile, _globalOptionsPath);

                //create options form with custom options
                if (OnOptions(ref globalOptions))
                {
                    bool hasChanges = false;
                    // hasChanges starts as false and is set only by Save.
                    globalOptions.Save(out hasChanges);

                    // The confirmation is only asked when Save reported changes. Declining keeps
                    // the saved file but leaves the worker as it was.
                    if (hasChanges)
                    {
                        if (MessageBox.Show(Resources.MSG_QUESTION_GLOBALE_EINSTELLUNGEN_UEBERNEHMEN, "DORRINEX",
                                            MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                        {
                            //Wir müssen den Worker aktualisieren
                            ulong zielMandant = 0;

                            if (_worker.Configuration.ImportOptions.ZielMandant.HasValue)
                            {
                                zielMandant = _worker.Configuration.ImportOptions.ZielMandant.Value;
                            }
                            else
                            {
                                zielMandant = _zielMandantNr;
                            }

                            _worker.Configuration.ImportOptions.CopyFrom(configurationFromFile.ImportOptions);
                            _worker.Configuration.ImportOptions.ZielMandant = zielMandant;

                            //Wirtschaftsjahre zum Default zurücksetzen
                            _worker.Configuration.WirtschaftsjahreAbVorbelegen();
                            // The Wirtschaftsjahre are reset to their defaults because the copied
                            // options may change which years apply.
                            _worker.Configuration.WirtschaftsjahreStatusVorbelegungAnwenden();

                            viewAfAVarianten.AfAVariantenVorbelegen();
                            // RefreshView reads the variants from the configuration again.
                            viewAfAVarianten.SaveData();

                            // RefreshView re-initialises both views from the same worker, which is
                            // updated here and not recreated.
                            RefreshView();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Entfernen der Wirtschaftsjahre im übergebenen Bereich
        /// (Von-Bis)
        /// </summary>
        /// <param name="von"></param>
        /// <param name="bis"></param>
        public void WirtschaftsjahreEntfernen(DateTime von, DateTime bis)
        {
            if (_worker == null)
            {
                return;
            }

            if (_worker.Configuration == null)
            {
                return;
            }

            if (_worker.Configuration.ImportOptions == null)
            {
                return;
            }

            if (_worker.Configuration.ImportOptions.Wirtschaftsjahre == null)
            {
                return;
            }

            // A year matches only when it lies entirely inside the range, and both bounds are
            // inclusive. For von 2018-01-01 and bis 2019-12-31, a year from 2019-01-01 to
            // 2019-12-31 matches, but one from 2019-07-01 to 2020-06-30 does not.
            for (int i = _worker.Configuration.ImportOptions.Wirtschaftsjahre.Count - 1; i >= 0; i--)
            {
                if (_worker.Configuration.ImportOptions.Wirtschaftsjahre[i].Von >= von &&
                    _worker.Configuration.ImportOptions.Wirtschaftsjahre[i].Bis <= bis)
                {
                    viewWirtschaftsjahre.WirtschaftsjahrEntfernen(_worker.Configuration.ImportOptions.Wirtschaftsjahre[i].Von, _worker.Configuration.ImportOptions.Wirtschaftsjahre[i].Bis);
                    // Each match stays in the list. It is taken out of the view and marked as not
                    // to be transferred.
                    _worker.Configuration.ImportOptions.Wirtschaftsjahre[i].TransferWj = false;
                }
            }
        }

        /// <summary>
        /// The child controls in Controls are disposed by the base class. components is only
        /// disposed when it has been assigned.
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
        /// The layout places viewWirtschaftsjahre at the top and viewAfAVarianten below it. The two
        /// buttons are stacked at the lower left, beside the read-only message box, which stretches
        /// with the page. The BeginInit and EndInit calls bracket the setup of the memo's
        /// properties.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnOptions = new DevExpress.XtraEditors.SimpleButton();
            this.btnRefreshSourceData = new DevExpress.XtraEditors.SimpleButton();
            this.txtMessages = new DevExpress.XtraEditors.MemoEdit();
            this.viewAfAVarianten = new ViewAfAVarianten();
            this.viewWirtschaftsjahre = new ViewWirtschaftsjahre();
            ((System.ComponentModel.ISupportInitialize)(this.txtMessages.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // btnOptions
            // 
            this.btnOptions.Location = new System.Drawing.Point(3, 227);
            this.btnOptions.Name = "btnOptions";
            this.btnOptions.Size = new System.Drawing.Size(132, 23);
            this.btnOptions.TabIndex = 3;
            this.btnOptions.Text = "Optionen ...";
            this.btnOptions.Click += new System.EventHandler(this.btnOptions_Click);
            // 
            // btnRefreshSourceData
            // 
            this.btnRefreshSourceData.Location = new System.Drawing.Point(3, 256);
            this.btnRefreshSourceData.Name = "btnRefreshSourceData";
            this.btnRefreshSourceData.Size = new System.Drawing.Size(132, 23);
            this.btnRefreshSourceData.TabIndex = 4;
            this.btnRefreshSourceData.Text = "Quelldaten analysieren";
            this.btnRefreshSourceData.Click += new System.EventHandler(this.btnRefreshSourceData_Click);
            // 
            // txtMessages
            // 
            this.txtMessages.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom
                                      | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.txtMessages.Location = new System.Drawing.Point(139, 227);
            this.txtMessages.Name = "txtMessages";
            this.txtMessages.Properties.ReadOnly = true;
            this.txtMessages.Size = new System.Drawing.Size(391, 52);
            this.txtMessages.TabIndex = 6;
            // 
            // viewAfAVarianten
            // 
            this.viewAfAVarianten.AfAVariantenMuessenInDorrinexVorhandenSein = false;
            this.viewAfAVarianten.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left
                                           | System.Windows.Forms.AnchorStyles.Right;
            this.viewAfAVarianten.Location = new System.Drawing.Point(3, 137);
            this.viewAfAVarianten.Name = "viewAfAVarianten";
            this.viewAfAVarianten.ShowAbschlBis = false;
            this.viewAfAVarianten.Size = new System.Drawing.Size(523, 84);
            this.viewAfAVarianten.TabIndex = 1;
            this.viewAfAVarianten.VerwendungsModus = ViewAfAVarianten.Modus.MultiSelect;
            // 
            // viewWirtschaftsjahre
            // 
            this.viewWirtschaftsjahre.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left
                                               | System.Windows.Forms.AnchorStyles.Right;
            this.viewWirtschaftsjahre.Location = new System.Drawing.Point(3, 3);
            this.viewWirtschaftsjahre.Name = "viewWirtschaftsjahre";
            this.viewWirtschaftsjahre.Size = new System.Drawing.Size(525, 128);
            this.viewWirtschaftsjahre.TabIndex = 2;
            // 
            // UebernahmeDefinitionPageBase
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.viewWirtschaftsjahre);
            this.Controls.Add(this.viewAfAVarianten);
            this.Controls.Add(this.txtMessages);
            this.Controls.Add(this.btnRefreshSourceData);
            this.Controls.Add(this.btnOptions);
            this.Name = "UebernahmeDefinitionPageBase";
            this.Size = new System.Drawing.Size(535, 282);
            ((System.ComponentModel.ISupportInitialize)(this.txtMessages.Properties)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
