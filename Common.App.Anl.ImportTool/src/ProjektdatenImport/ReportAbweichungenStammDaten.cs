/*
 * Master data deviation report for the checking program; it reuses the base class sections under a
 * header that names the configuration file and import directory.
 */
using System.Collections.Generic;

using Common.App.Anl.ImportTool.Model;

namespace Common.App.Anl.ImportTool.ProjektdatenImport
{
    /// <summary>
    /// Stammdaten-Abweichungen aus dem Prüfungsprotokoll (Drucken im Prüfprogramm), mit Konfiguration
    /// und Übernahmeverzeichnis im Kopf.
    /// </summary>
    public class ReportAbweichungenStammDaten : PruefProtokollStammDaten
    {
        /// <summary>
        /// The parameters come as fehlend before abweichend, the reverse of the base Initialize;
        /// AddAbschnitte still receives them as (abweichend, fehlend).
        /// </summary>
        public void Initialize(BindValidationReport report, List<BindValidationLine> fehlend, List<BindValidationLine> abweichend,
                               ulong zielMandant, string konfigurationsDatei, string uebernahmeVerzeichnis)
        {
            SetTitel("Abweichungen Stammdaten Import Anlagenbuchhaltung",
                string.Format("Mandant {0} {1}", zielMandant, report.MandantKurzBez),
                string.Format("Konfiguration {0}", konfigurationsDatei),
                string.Format("Übernahmeverzeichnis {0}", uebernahmeVerzeichnis));
            AddAbschnitte(abweichend, fehlend);
        }
    }
}
