/*
 * Builds one import configuration per Agenda period folder beneath the external data path, then
 * lets the user review the fiscal years and depreciation (AfA) variants before saving. A folder
 * only counts if its name starts with a two-digit day, a two-digit month and a four-digit year,
 * and that date must match the start of a fiscal year from the accounting data. InitWorker fills
 * _customWjConfigurations, which maps each folder name to its chosen fiscal year and its own
 * Worker. It also gives the main _worker the combined year list. HandleCppEvent writes each
 * folder's worker to a VistaDb file. RefreshSourceData deletes those files and runs InitWorker
 * again.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Common.Business.Anl.ImportTool;
using Common.Business.Anl.ImportTool.Configuration;
using Common.App.Anl.ImportTool.Model;
using Common.Business.Anl.ImportTool.IndividualSoftwareHacks;
using OptionsDialog = Common.App.Anl.ImportTool.ImportConfiguration.TorderelGDPdU.OptionsDialog;

using Dorrinex.Framework.Base;
using Dorrinex.Diagnostics;
using Microsoft.Practices.CompositeUI.EventBroker;
using System.IO;
using System.Linq;

namespace Common.App.Anl.ImportTool.ImportConfiguration.Agenda
{
    internal class UebernahmeDefinitionPage : UebernahmeDefinitionPageBase
    {
        /// <summary>
        /// Keyed by folder name; each value pairs the fiscal year chosen for that folder with the
        /// Worker loaded from that folder's configuration.
        /// </summary>
        private Dictionary<string, KeyValuePair<BindWirtschaftsjahr, Worker>> _customWjConfigurations = null;
        /// <summary>
        /// Variants copied into every folder's worker on save; set by InitWorker from the first
        /// folder matched and replaced by RefreshView.
        /// </summary>
        private ConfigAfAVariantenList _afaVarianten = null;

        private const string RootUri = "dorrinex-net://Common/ApplicationComponents/Anl/ImportTool/Agenda/UebernahmeDefinitionPage";

        [Navigation(Uri = RootUri, PreferredView = ViewNames.DefaultView)]
        public UebernahmeDefinitionPage()
        {
            InitializeComponent();
        }

        [Navigation(Uri = RootUri + "#Initialize", PreferredView = ViewNames.DefaultView)]
        public override void Initialize(string binImportAnlPath, string externalDataPath, string configurationFile, string externeMandantenNummer, string zielMandantNr, string wirtschaftsjahreAusFibu, string fremdsystemTyp)
        {
            // Both results are thrown away; these calls only make Initialize throw FormatException
            // or OverflowException for a non-numeric or out-of-range client number before any
            // state is set.
            Convert.ToUInt64(zielMandantNr);
            Convert.ToUInt64(externeMandantenNummer);
            // Always passes the Agenda type as its integer string, whatever fremdsystemTyp
            // argument was given.
            base.Initialize(binImportAnlPath, externalDataPath, configurationFile, externeMandantenNummer, zielMandantNr, wirtschaftsjahreAusFibu, ((int)ImportConfigurationBase.FremdsystemTyp.Agenda).ToString());
            InitWorker();
        }

        private void InitWorker()
        {
            InitWorker(ImportConfigurationBase.FremdsystemTyp.Agenda, _wirtschaftsjahreAusFibu);
            // Reset first, so nothing from an earlier run is left behind if no folder matches.
            _afaVarianten = null;
            _customWjConfigurations = new Dictionary<string, KeyValuePair<BindWirtschaftsjahr, Worker>>();
            List<BindWirtschaftsjahr> tempwjList = new List<BindWirtschaftsjahr>();
            _worker.ClearWirtschaftsjahre();
            // Fiscal years from the accounting data, used below to accept or reject each folder by
            // its start date.
            List<BindWirtschaftsjahr> fibuWj = _worker.InitAvailableWirtschaftsjahre(_externeMandantenNr, true, _zielMandantNr, true, false);
            bool dataIsIncorrectType = false;
            foreach (string agendaZeitraum in Directory.GetDirectories(_externalDataPath))
            {
                string importFileName = Path.GetFileName(agendaZeitraum);
                Int32 tag;
                Int32 monat;
                Int32 jahr;
                // Folders whose names are shorter than eight characters, or whose first eight
                // characters are not digits in these positions, are skipped silently.
                if (importFileName.Length >= 8 && int.TryParse(importFileName.Substring(0, 2), out tag) && int.TryParse(importFileName.Substring(2, 2), out monat) && int.TryParse(importFileName.Substring(4, 4), out jahr))
                {
                    // Throws ArgumentOutOfRangeException if the digits do not form a real date,
                    // for example month digits of 13.
                    DateTime wjBeginn = new DateTime(jahr, monat, tag);
                    BindWirtschaftsjahr currentWj = fibuWj?.Where(wjIter => wjIter.Von == wjBeginn).FirstOrDefault();

                    if (currentWj != null)
                    {
                        Worker geographicWorker = Worker.CreateNewWorkerInstance(_worker.DefaultDataFieldsDocument);
                        string path = Path.Combine(_externalDataPath, agendaZeitraum);
                        ConfigWirtschaftsjahrList importWirtschaftsjahre = new ConfigWirtschaftsjahrList();
                        geographicWorker.LoadCorrectConfiguration(_binImportAnlPath, _configurationFile, path, _zielMandantNr, _externeMandantenNr, ImportConfigurationBase.FremdsystemTyp.Agenda, IndividualSoftwareHacksBase.Instance.VerwendeWirtschaftsjahreAusFibu());

                        importWirtschaftsjahre = geographicWorker.Configuration.ImportOptions.Wirtschaftsjahre;

                        // check if FIBU-Jahre exists in CFG
                        BindWirtschaftsjahr selectedWj = null;
                        // Prefers the configured year with the same start date; if there is none
                        // and the configuration holds exactly one year, that year is used.
                        ConfigWirtschaftsjahr selectedWjTmp = importWirtschaftsjahre?.Find(iter => iter.Von == currentWj.Von);
                        if (selectedWjTmp == null && importWirtschaftsjahre?.Count == 1)
                        {
                            selectedWjTmp = importWirtschaftsjahre[0];
                        }
                        // The configured year is only kept when the configuration type is Unknown;
                        // in every other case the accounting year is used.
                        if (selectedWjTmp != null && geographicWorker.Configuration.ConfigType == ImportConfigurationBase.ConfigurationType.Unknown)
                        {
                            selectedWj = new BindWirtschaftsjahr(selectedWjTmp);
                        }
                        else
                        {
                            selectedWj = new BindWirtschaftsjahr(currentWj);
                        }

                        if (geographicWorker.Configuration.ConfigType == ImportConfigurationBase.ConfigurationType.Unknown)
                        {
                            // A single folder with an Unknown configuration is enough to skip the
                            // defaults at the end.
                            dataIsIncorrectType = true;
                        }

                        tempwjList.Add(selectedWj);

                        // AfA-Varianten sollen nur aus dem ersten Jahr dargestellt werden
                        if (_customWjConfigurations.Count == 0)
                        {
                            // The first folder is whichever Directory.GetDirectories returns
                            // first, and that order is not guaranteed to be sorted.
                            viewAfAVarianten.Init(geographicWorker, _externeMandantenNr, false, viewWirtschaftsjahre);
                            _afaVarianten = geographicWorker.Configuration.ImportOptions.Variations;
                        }

                        // Folder names from one directory listing are unique, so Add does not hit
                        // a duplicate key here.
                        _customWjConfigurations.Add(importFileName, new KeyValuePair<BindWirtschaftsjahr, Worker>(selectedWj, geographicWorker));
                    }
                    else
                    {
                        TraceHelper.AddWarning(string.Format("Das Wirtschaftsjahr zum {0} existiert nicht.", wjBeginn.ToString("dd.MM.yyyy")));
                    }
                }
            }

            // The worker wirtschaftsjahre does NOT (!) get the first worker instance's wj, but contains all wirtschaftsjahre
            _worker.Configuration.ImportOptions.Wirtschaftsjahre.Clear();
            // Each folder's selected year goes in, in folder order, so the main worker holds every
            // period.
            _worker.Configuration.ImportOptions.Wirtschaftsjahre.AddRange(tempwjList.Select(wirtschaftsjahr => wirtschaftsjahr.ConfigWJ));

            if (!dataIsIncorrectType)
            {
                _worker.ImportEinstellungenVorbelegen(_zielMandantNr, _externeMandantenNr, IndividualSoftwareHacksBase.Instance.VerwendeWirtschaftsjahreAusFibu());
            }

            // The view shows the selected years directly rather than reading them from a worker.
            viewWirtschaftsjahre.SetWjListManual(tempwjList);
            RefreshMessages();
        }

        [EventSubscription("event://Dorrinex.Framework.Base/HandleCppEvent", ThreadOption.UserInterface)]
        public override void HandleCppEvent(object sender, CppEventArgs e)
        {
            // Saves the view's edits before the loop hands _afaVarianten to each worker.
            viewAfAVarianten.SaveData();

            // Iterates over a snapshot, so the dictionary itself is never enumerated while the
            // workers are changed.
            foreach (KeyValuePair<string, KeyValuePair<BindWirtschaftsjahr, Worker>> geoDataEntry in _customWjConfigurations.ToList())
            {
                Worker customWjWorker = geoDataEntry.Value.Value;
                customWjWorker.Configuration.ImportOptions.Variations = _afaVarianten;

                KeyValuePair<BindWirtschaftsjahr, Worker> tuple = geoDataEntry.Value;
                BindWirtschaftsjahr selectedWj = tuple.Key;
                string key = geoDataEntry.Key;
                
                // Reduces each worker's configuration to its own folder's year, so every saved
                // file holds exactly one fiscal year.
                customWjWorker.ClearWirtschaftsjahre();
                customWjWorker.AddWirtschaftsjahrManual(selectedWj);
                // Target path: the configuration file name inside the folder, with its extension
                // replaced; for example, a folder key K and file Anl.cfg give K\Anl. followed by
                // VistaDbFileExtension.
                string configFileName = Path.Combine(_externalDataPath, key, _configurationFile);
                configFileName = Path.ChangeExtension(configFileName, @"." + Worker.VistaDbFileExtension);
                customWjWorker.SaveConfigurationToVistaDb(configFileName);
            }
        }

        protected override void RefreshSourceData()
        {
            foreach (string importSubfolder in _customWjConfigurations.Keys)
            {
                // Builds the same path that HandleCppEvent writes to, so the files saved there are
                // the ones removed here.
                string sqlConfigFile = Path.Combine(_externalDataPath, importSubfolder, Path.ChangeExtension(_configurationFile, "." + Worker.VistaDbFileExtension));

                try
                {
                    if (File.Exists(sqlConfigFile))
                    {
                        File.Delete(sqlConfigFile);
                    }
                }
                catch (Exception ex)
                {
                    // A failed delete is reported and the loop moves on, so the remaining folders
                    // are still cleared before the rebuild.
                    MessageBox.Show((ex.InnerException ?? ex).ToString());
                }
            }
            InitWorker();
        }

        protected override bool OnOptions(ref BindImportOptions importOptions)
        {
            bool optionsChanged = false;

            // Returns true only when the dialog closes with OK; any other result reports that
            // nothing changed.
            if (DialogResult.OK == new OptionsDialog(importOptions).ShowDialog())
            {
                optionsChanged = true;
            }
            return optionsChanged;
        }

        protected override void RefreshView()
        {
            viewWirtschaftsjahre.RefreshView();
            // Unlike InitWorker, this binds the view to the main worker rather than to the first
            // year's worker; OK then saves the variants shown (those the options changed).
            viewAfAVarianten.Init(_worker, _externeMandantenNr, true, viewWirtschaftsjahre);
            // From now on, saving hands these main-worker variants to every folder.
            _afaVarianten = _worker.Configuration.ImportOptions.Variations;
            RefreshMessages();
        }

        #region Vom Komponenten-Designer generierter Code

        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            ((System.ComponentModel.ISupportInitialize)(this.txtMessages.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // viewWirtschaftsjahre
            // 
            this.viewWirtschaftsjahre.Size = new System.Drawing.Size(525, 123);
            // 
            // viewAfAVarianten
            // 
            this.viewAfAVarianten.Location = new System.Drawing.Point(5, 132);
            this.viewAfAVarianten.ShowAbschlBis = true;
            this.viewAfAVarianten.Size = new System.Drawing.Size(523, 89);
            //
            // UebernahmeDefinitionPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Name = "UebernahmeDefinitionPage";
            ((System.ComponentModel.ISupportInitialize)(this.txtMessages.Properties)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
