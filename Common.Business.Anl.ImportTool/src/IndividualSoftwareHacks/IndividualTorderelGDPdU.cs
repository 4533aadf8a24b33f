/*
 * Adapts the import to the GDPdU source type, where each subdirectory of the external data path is
 * its own export with its own VistaDB file and is handed to the conversion delegate in turn. It
 * also switches on several base-class flags and attaches notes to period data for two posting keys
 * that have no mapping. Before import, it relabels the latest partial transfer-out of an asset as
 * a full one when the asset's single period record ends with zero AK/HK.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Common.Business.Anl.ImportTool.Configuration;
using static Common.Business.Anl.ImportTool.Configuration.ImportOptions;
using Common.Business.Anl.ImportTool.Convert;

using Common.Business.Anl.ImportTool.Properties;

namespace Common.Business.Anl.ImportTool.IndividualSoftwareHacks
{
    public class IndividualTorderelGDPdU : IndividualSoftwareHacksBase
    {
        public override void IterateAllDirectories(string externalDataPath,
            string vistaDBFileName,
            DirectoryIterateDelegate convertDelegate)
        {
            // Folders are ordered with DirectorySortddmmyyyy before conversion, so the delegate
            // runs on them in that order rather than in file-system enumeration order.
            foreach (var directory in Directory.EnumerateDirectories(externalDataPath).OrderBy(s => s, new DirectorySortddmmyyyy()))
            {
                string vistaDBPath = Path.Combine(directory, vistaDBFileName);
                convertDelegate(directory, vistaDBPath);
            }
        }

        public override List<T> IterateAllDirectories<T>(string externalDataPath,
            string vistaDBFileName,
            DirectoryIterateDelegateWithResult<T> dirDelegate)
        {
            List<T> result = new List<T>();
            // No ordering is applied here, so the combined list follows whatever order
            // Directory.EnumerateDirectories yields.
            foreach (var directory in Directory.EnumerateDirectories(externalDataPath))
            {
                string vistaDBPath = Path.Combine(directory, vistaDBFileName);
                result.AddRange(dirDelegate(directory, vistaDBPath));
            }
            return result;
        }

        public override string GetCorrectExternalDataPath(string externalDataPathBase, string vistaDBFileExtension)
        {
            return ExternalDataPathTool.GetExternalDataPathFromSubFolder(externalDataPathBase, vistaDBFileExtension);
        }

        internal override void HandleBuchSchlImportWithoutMapping(string buchSchl, PeriodenDaten perDat)
        {
            // Without period data there is nowhere to attach the note, so nothing happens; keys
            // other than the two below are also ignored.
            if (perDat == null) return;

            switch (buchSchl)
            {
                case "500":
                    perDat.AddValidationMessage(Resources.HINWEIS_UMSTELLUNG_BGZ);
                    break;
                case "700":
                    perDat.AddValidationMessage(Resources.HINWEIS_INDIVIDUELLE_BMG);
                    break;
            }
        }

        public override bool HatWechselndeWgNummern()
        {
            return true;
        }

        public override bool CanMixWgIdAndNummer()
        {
            return true;
        }

        public override bool IsSchichtZuschlagByBewegung()
        {
            return true;
        }

        public override bool HasVirtuelleUmbuchungen()
        {
            return true;
        }

        public override bool HasVirtuelleUmbuchungsPeriodenDaten()
        {
            return true;
        }

        internal override void PrepareImportData(ImportConfigurationBase configuration,
            WirtschaftsgutVerwaltung wgVerwaltung,
            WirtschaftsjahrVerwaltung wjVerwaltung)
        {
            foreach (var wgStamm in wgVerwaltung.WgDictByUniqueID.Values)
            {
                // Takes the latest transfer-out of either kind; a movement without a date sorts as
                // DateTime's default value, i.e. first, so any dated movement wins over it.
                var bewegung = wgVerwaltung.GetBewegungenList(wgStamm.UniqueID, wgStamm.Variante)
                    .Where(bewegung => "BUSCHL_TEILUMBUCHAB".Equals(bewegung.BuSchl) || "BUSCHL_VOLLUMBUCHAB".Equals(bewegung.BuSchl))
                    .OrderBy(bewegung => bewegung.Datum.GetValueOrDefault())
                    .LastOrDefault();
                if (bewegung == null)
                    continue;
                // Only a partial transfer is reinterpreted; if the latest one is already full, the
                // asset is left alone.
                if (!"BUSCHL_TEILUMBUCHAB".Equals(bewegung.BuSchl))
                    continue;

                var perDatList = wgVerwaltung.GetPeriodenDatenList(wgStamm.UniqueID, wgStamm.Variante.GetValueOrDefault());
                // Only a single period record can be read unambiguously. For example, AKHKEnde = 0
                // means nothing remained after the transfer, so the key becomes full. A null
                // AKHKEnde, or any nonzero value, keeps it partial without a warning.
                if (perDatList.Count == 1)
                {
                    if (perDatList[0].AKHKEnde.HasValue)
                    {
                        if (perDatList[0].AKHKEnde.Value == 0)
                        {
                            // Ist eigentlich eine Vollumbuchung => BuSchl umbenennen
                            bewegung.BuSchl = "BUSCHL_VOLLUMBUCHAB";
                        }
                    }
                }
                else
                {
                    // With zero or several period records, the movement stays a partial transfer
                    // and only a warning is logged.
                    TraceHelper.AddWarning(string.Format("Für das Wirtschaftsgut {0}-{1}/{2} wurden {3} Periodendaten gefunden,",
                        wgStamm.FibuKonto,
                        wgStamm.Nummer,
                        wgStamm.ZusatzNummer,
                        perDatList.Count) +
                                            "Umbuchung kann nicht interpretiert werden und daher als Teilumbuchung übernommen.");
                }
            }
        }
    }
}
