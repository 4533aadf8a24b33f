using System.Collections.Generic;

using Common.App.Anl.ImportTool.Model;
using Common.Business.Anl.ImportTool.Configuration;

namespace Common.App.Anl.ImportTool.ProjektdatenImport
{
    /// <summary>
    /// Abweichungen einer AfA-Variante aus dem Prüfungsprotokoll (Drucken im Prüfprogramm): die
    /// abweichenden Wirtschaftsgüter mit ihren Prüffeldern und die in DORRINEX fehlenden.
    /// </summary>
    public class ReportAbweichungen : PruefProtokoll
    {
        public ReportAbweichungen(BindValidationReport report, List<BindValidationLine> abweichungen, ulong zielMandant, ConfigAfAVariante variante,
                                  string konfigurationsDatei, string uebernahmeVerzeichnis)
            : base(report, abweichungen, variante, false)
        {
            SetTitel("Abweichungen Import Anlagenbuchhaltung",
                string.Format("Mandant {0} {1}", zielMandant, report.MandantKurzBez),
                string.Format("Konfiguration {0}", konfigurationsDatei),
                string.Format("Übernahmeverzeichnis {0}", uebernahmeVerzeichnis),
                GetVarianteText(variante));
        }
    }
}
