/*
 * Builds the master data validation report. It has a title and two sections, deviating and missing
 * master data, both with the same four columns. Initialize must be called after construction to
 * fill the report. The protected AddAbschnitte is shared with ReportAbweichungenStammDaten, which
 * sets its own title.
 */
using System.Collections.Generic;

using Common.App.Anl.ImportTool.Model;
using Common.App.Anl.ImportTool.Report;
using Common.Business.Anl.ImportTool.Configuration;

namespace Common.App.Anl.ImportTool.ProjektdatenImport
{
    /// <summary>
    /// Übernahmeüberprüfung der Stammdaten: abweichende und in DORRINEX fehlende Stammdaten mit dem
    /// Wert aus dem Fremdsystem und dem Wert in DORRINEX.
    /// </summary>
    public class PruefProtokollStammDaten : ImportReportBase
    {
        /// <summary>
        /// Sets the title first, then adds the sections, in the same order the subclass uses.
        /// </summary>
        public void Initialize(BindValidationReport report, List<BindValidationLine> abweichend, List<BindValidationLine> fehlend,
                               ulong quellMandant, ulong zielMandant, ImportConfigurationBase.FremdsystemTyp fremdSystem)
        {
            SetTitel(string.Format("Übernahmeüberprüfung Stammdaten {0} -> DORRINEX", PruefProtokoll.GetFremdsystemText(fremdSystem)),
                string.Format("Firmen-Nr. {0} {1}", quellMandant, report.MandantKurzBez),
                string.Format("Mandant DORRINEX {0}", zielMandant));
            AddAbschnitte(abweichend, fehlend);
        }

        /// <summary>
        /// The deviating section is always added before the missing one.
        /// </summary>
        protected void AddAbschnitte(List<BindValidationLine> abweichend, List<BindValidationLine> fehlend)
        {
            AddAbschnitt("Abweichende Stammdaten", abweichend, StammDatenSpalten());
            AddAbschnitt("In DORRINEX fehlende Stammdaten", fehlend, StammDatenSpalten());
        }

        /// <summary>
        /// Returns a new array on each call, so the two sections do not share Spalte instances.
        /// </summary>
        private static Spalte[] StammDatenSpalten()
        {
            return new[]
            {
                new Spalte("Wirtschaftsjahr", "Wirtschaftsjahr", 1.5D),
                new Spalte("Prüffeld", "PruefFeld", 2.5D),
                new Spalte("Fremdsystem", "ValueExtern", 2.5D),
                new Spalte("DORRINEX", "ValueSoftware", 2.5D),
            };
        }
    }
}
