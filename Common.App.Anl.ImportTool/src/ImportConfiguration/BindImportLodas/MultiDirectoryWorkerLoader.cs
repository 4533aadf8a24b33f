using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Common.App.Anl.ImportTool.Model;
using Common.Business.Anl.ImportTool;
using Common.Business.Anl.ImportTool.Configuration;
using Common.Business.Anl.ImportTool.IndividualSoftwareHacks;

namespace Common.App.Anl.ImportTool.ImportConfiguration.BindImportLodas
{
    /// <summary>
    /// Lädt Quelldaten, die je Wirtschaftsjahr in einem eigenen Unterordner liegen (Ordnername beginnt
    /// mit dem Beginn des Wirtschaftsjahres als ddMMyyyy). Jeder Ordner, dessen Beginn einem
    /// Wirtschaftsjahr der Fibu entspricht, bekommt einen eigenen Worker mit seiner Konfiguration;
    /// der übergebene Haupt-Worker erhält alle gefundenen Wirtschaftsjahre.
    /// </summary>
    public class MultiDirectoryWorkerLoader
    {
        /// <summary>
        /// Die Wirtschaftsjahre aller zugeordneten Ordner, in Ordnerreihenfolge.
        /// </summary>
        public List<BindWirtschaftsjahr> WjList { get; } = new List<BindWirtschaftsjahr>();

        /// <summary>
        /// Die AfA-Varianten aus der Konfiguration des ersten zugeordneten Ordners (null, wenn keiner passt).
        /// </summary>
        public ConfigAfAVariantenList AfAVarianten { get; private set; }

        /// <summary>
        /// Je Ordnername das gewählte Wirtschaftsjahr und der Worker des Ordners.
        /// </summary>
        public Dictionary<string, KeyValuePair<BindWirtschaftsjahr, Worker>> CustomWjConfigurations { get; } = new Dictionary<string, KeyValuePair<BindWirtschaftsjahr, Worker>>();

        /// <summary>
        /// The folder workers load with the source system type of the main worker's configuration.
        /// </summary>
        public MultiDirectoryWorkerLoader(Worker worker, ulong externeMandantenNr, ulong zielMandantNr, string externalDataPath, string binImportAnlPath, string configurationFile)
        {
            worker.ClearWirtschaftsjahre();
            List<BindWirtschaftsjahr> fibuWj = worker.InitAvailableWirtschaftsjahre(externeMandantenNr, true, zielMandantNr, true, false);
            bool dataIsIncorrectType = false;
            foreach (string agendaZeitraum in Directory.GetDirectories(externalDataPath))
            {
                string importFileName = Path.GetFileName(agendaZeitraum);
                Int32 tag;
                Int32 monat;
                Int32 jahr;
                // The subfolder name must begin with ddMMyyyy. Characters 0-1 are the day, 2-3 the
                // month and 4-7 the year. Folders whose first eight characters are not digits are
                // skipped silently.
                if (importFileName.Length >= 8 && int.TryParse(importFileName.Substring(0, 2), out tag) && int.TryParse(importFileName.Substring(2, 2), out monat) && int.TryParse(importFileName.Substring(4, 4), out jahr))
                {
                    DateTime wjBeginn = new DateTime(jahr, monat, tag);
                    // Only an exact match on the begin date links a folder to a ledger year.
                    BindWirtschaftsjahr currentWj = fibuWj?.Where(wjIter => wjIter.Von == wjBeginn).FirstOrDefault();

                    if (currentWj != null)
                    {
                        Worker geographicWorker = Worker.CreateNewWorkerInstance(worker.DefaultDataFieldsDocument);
                        string path = Path.Combine(externalDataPath, agendaZeitraum);
                        ConfigWirtschaftsjahrList importWirtschaftsjahre = new ConfigWirtschaftsjahrList();
                        geographicWorker.LoadCorrectConfiguration(binImportAnlPath, configurationFile, path, zielMandantNr, externeMandantenNr, worker.Configuration.ConfigFremdsystemTyp, IndividualSoftwareHacksBase.Instance.VerwendeWirtschaftsjahreAusFibu());

                        importWirtschaftsjahre = geographicWorker.Configuration.ImportOptions.Wirtschaftsjahre;

                        // check if FIBU-Jahre exists in CFG
                        BindWirtschaftsjahr selectedWj = null;
                        // A configured year is chosen by its begin date. If none matches and the
                        // configuration holds exactly one year, that year is used whatever its
                        // date.
                        ConfigWirtschaftsjahr selectedWjTmp = importWirtschaftsjahre?.Find(iter => iter.Von == currentWj.Von);
                        if (selectedWjTmp == null && importWirtschaftsjahre?.Count == 1)
                        {
                            selectedWjTmp = importWirtschaftsjahre[0];
                        }
                        // The configured year replaces the ledger year only when the configuration
                        // type is Unknown. In every other case the ledger year wins.
                        if (selectedWjTmp != null && geographicWorker.Configuration.ConfigType == ImportConfigurationBase.ConfigurationType.Unknown)
                        {
                            selectedWj = new BindWirtschaftsjahr(selectedWjTmp);
                        }
                        else
                        {
                            selectedWj = new BindWirtschaftsjahr(currentWj);
                        }

                        // A single year of type Unknown is enough to skip
                        // ImportEinstellungenVorbelegen for the whole page.
                        if (geographicWorker.Configuration.ConfigType == ImportConfigurationBase.ConfigurationType.Unknown)
                        {
                            dataIsIncorrectType = true;
                        }

                        WjList.Add(selectedWj);

                        // AfA-Varianten sollen nur aus dem ersten Jahr dargestellt werden
                        if (CustomWjConfigurations.Count == 0)
                        {
                            AfAVarianten = geographicWorker.Configuration.ImportOptions.Variations;
                        }

                        CustomWjConfigurations.Add(importFileName, new KeyValuePair<BindWirtschaftsjahr, Worker>(selectedWj, geographicWorker));
                    }
                    else
                    {
                        // A folder with no ledger year is left out of every list and is only
                        // traced.
                        TraceHelper.AddWarning(string.Format("Das Wirtschaftsjahr zum {0} existiert nicht.", wjBeginn.ToString("dd.MM.yyyy")));
                    }
                }
            }

            // The worker wirtschaftsjahre does NOT (!) get the first worker instance's wj, but contains all wirtschaftsjahre
            worker.Configuration.ImportOptions.Wirtschaftsjahre.Clear();
            // The main worker holds every matched year, in folder order, and is never given a
            // single year.
            worker.Configuration.ImportOptions.Wirtschaftsjahre.AddRange(WjList.Select(wirtschaftsjahr => wirtschaftsjahr.ConfigWJ));

            if (!dataIsIncorrectType)
            {
                worker.ImportEinstellungenVorbelegen(zielMandantNr, externeMandantenNr, IndividualSoftwareHacksBase.Instance.VerwendeWirtschaftsjahreAusFibu());
            }
        }
    }
}
