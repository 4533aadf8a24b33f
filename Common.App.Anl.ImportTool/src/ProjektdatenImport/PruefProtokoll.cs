/*
 * Builds the validation report for one depreciation variant out of sections added through
 * AddAbschnitt. The public constructor sets the title and requests every section. The protected
 * constructor lets subclasses drop the fiscal year summary, the assets found only in DORRINEX, and
 * the notes. The deviation section's detail band holds a subreport, which
 * xrSubreportDetails_BeforePrint fills anew for each row with that row's field comparisons, or
 * suppresses.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;

using Common.App.Anl.ImportTool.Model;
using Common.App.Anl.ImportTool.Report;
using Common.Business.Anl.ImportTool.Configuration;

using DevExpress.Utils;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;

namespace Common.App.Anl.ImportTool.ProjektdatenImport
{
    /// <summary>
    /// Übernahmeüberprüfung einer AfA-Variante: Wirtschaftsgüter je Wirtschaftsjahr in Fremdsystem und
    /// DORRINEX, die abweichenden Wirtschaftsgüter mit ihren Prüffeldern (Unterbericht
    /// ReportAbweichungenWgDiffDetails), fehlende und überzählige Wirtschaftsgüter und Hinweise.
    /// </summary>
    public class PruefProtokoll : ImportReportBase
    {
        /// <summary>
        /// Kept so that BeforePrint can ask which row is currently printing.
        /// </summary>
        private readonly DetailReportBand _abweichungen;
        private readonly XRSubreport _xrSubreportDetails;

        /// <summary>
        /// Chains with report.GetDiffLines() and alleAbschnitte true, then sets the title. The
        /// variant line in the title is null when variante is null.
        /// </summary>
        public PruefProtokoll(BindValidationReport report, ulong quellMandant, ulong zielMandant, ConfigAfAVariante variante,
                              ImportConfigurationBase.FremdsystemTyp fremdSystem)
            : this(report, report.GetDiffLines(), variante, true)
        {
            string fremdsystemText = GetFremdsystemText(fremdSystem);
            SetTitel(string.Format("Übernahmeüberprüfung {0} -> DORRINEX", fremdsystemText),
                string.Format("Firmen-Nr. {0} {1}", quellMandant, report.MandantKurzBez),
                string.Format("Mandant DORRINEX {0}", zielMandant),
                GetVarianteText(variante));
        }

        /// <summary>
        /// Aufbau für die abgeleiteten Berichte: mit alleAbschnitte false nur die übergebenen
        /// Abweichungen und die im Fremdsystem vorhandenen, in DORRINEX fehlenden Wirtschaftsgüter.
        /// </summary>
        protected PruefProtokoll(BindValidationReport report, List<BindValidationLine> abweichungen, ConfigAfAVariante variante, bool alleAbschnitte)
        {
            AfAVariante = variante;
            if (alleAbschnitte)
            {
                AddAbschnitt("Wirtschaftsjahre", report.WjList,
                    new Spalte("Beginn", "Beginn", 1D, "{0:dd.MM.yyyy}"),
                    new Spalte("Ende", "Ende", 1D, "{0:dd.MM.yyyy}"),
                    new Spalte("Wirtschaftsgüter Fremdsystem", "AnzahlWgFremdsystem", 1.5D, null, TextAlignment.MiddleRight),
                    new Spalte("Wirtschaftsgüter DORRINEX", "AnzahlWgSoftware", 1.5D, null, TextAlignment.MiddleRight),
                    new Spalte("Differenz", "DifferenzUebernommeneWG", 1D, null, TextAlignment.MiddleRight),
                    new Spalte("Status", "WjStatus", 1D));
            }

            // This section is always added, whichever constructor runs.
            _abweichungen = AddAbschnitt("Abweichende Wirtschaftsgüter", abweichungen,
                new Spalte("Konto-Wirtschaftsgut", "FibuKontoUndWgNummer", 1.5D),
                new Spalte("Bezeichnung", "WirtschaftsgutBezeichnung", 2.2D),
                new Spalte("Wirtschaftsjahr", "Wirtschaftsjahr", 1.5D),
                new Spalte("Hinweis", "Message", 3.8D));

            // Unter jedem Wirtschaftsgut die Prüffelder mit den Werten beider Seiten.
            _xrSubreportDetails = new XRSubreport();
            _xrSubreportDetails.Name = "xrSubreportDetails";
            // The subreport is 650 wide and right-aligned. With a ReportWidth of 1000, for
            // example, it starts at x 350 and ends at the right edge, 20 below the row's top.
            _xrSubreportDetails.LocationFloat = new PointFloat(ReportWidth - 650F, 20F);
            _xrSubreportDetails.SizeF = new SizeF(650F, 25F);
            // A single report instance serves every row; BeforePrint loads it with the current
            // row's data.
            _xrSubreportDetails.ReportSource = new ReportAbweichungenWgDiffDetails();
            _xrSubreportDetails.BeforePrint += xrSubreportDetails_BeforePrint;
            // Assumes the band returned by AddAbschnitt contains a DetailBand; First throws
            // otherwise.
            DetailBand detail = _abweichungen.Bands.OfType<DetailBand>().First();
            detail.Controls.Add(_xrSubreportDetails);
            // 45 = 20 offset + 25 subreport height, so the subreport fits inside the row.
            detail.HeightF = 45F;

            // Argument true goes with the "missing in DORRINEX" section and false with the "only
            // in DORRINEX" section below.
            AddAbschnitt("Wirtschaftsgüter des Fremdsystems, die in DORRINEX fehlen", report.GetWgsTooMuch(true),
                new Spalte("Wirtschaftsjahr", "Wirtschaftsjahr", 1.5D),
                new Spalte("Konto", "FibuKontoNummer", 1D),
                new Spalte("Wirtschaftsgut", "WirtschaftsgutNummerUndBezeichnung", 5D),
                new Spalte("AfA-Variante", "BindAfAVariante", 1.5D));

            if (alleAbschnitte)
            {
                AddAbschnitt("Wirtschaftsgüter, die nur in DORRINEX vorhanden sind", report.GetWgsTooMuch(false),
                    new Spalte("Wirtschaftsjahr", "Wirtschaftsjahr", 1.5D),
                    new Spalte("Konto", "FibuKontoNummer", 1D),
                    new Spalte("Wirtschaftsgut", "WirtschaftsgutNummerUndBezeichnung", 5D),
                    new Spalte("AfA-Variante", "BindAfAVariante", 1.5D));

                AddAbschnitt("Hinweise", report.GetWarningLines(),
                    new Spalte("Konto-Wirtschaftsgut", "FibuKontoUndWgNummer", 1.5D),
                    new Spalte("Bezeichnung", "WirtschaftsgutBezeichnung", 2.2D),
                    new Spalte("Wirtschaftsjahr", "Wirtschaftsjahr", 1.5D),
                    new Spalte("Hinweis", "Message", 3.8D));
            }
        }

        /// <summary>
        /// Die AfA-Variante, deren Abweichungen der Bericht zeigt.
        /// </summary>
        public ConfigAfAVariante AfAVariante { get; }

        /// <summary>
        /// Runs once for each printed deviation row.
        /// </summary>
        private void xrSubreportDetails_BeforePrint(object sender, CancelEventArgs e)
        {
            // The as cast yields null for rows that are not BindValidationLine, and the null check
            // below then cancels the subreport.
            var line = _abweichungen.GetCurrentRow() as BindValidationLine;
            // Lines without field details print no sub-report.
            e.Cancel = line?.SubLines == null || line.SubLines.Count == 0;
            if (!e.Cancel)
            {
                ((ReportAbweichungenWgDiffDetails)_xrSubreportDetails.ReportSource).Init(line.SubLines);
            }
        }

        /// <summary>
        /// Null variant gives null text, for example "AfA-Variante 2 Handelsrecht" otherwise.
        /// </summary>
        protected static string GetVarianteText(ConfigAfAVariante variante)
        {
            return variante == null ? null : string.Format("AfA-Variante {0} {1}", variante.DorrinexNumber, variante.DorrinexName);
        }

        /// <summary>
        /// Maps the external system type to its display name. Types without a case, including
        /// future enum values, get the generic "Fremdsystem".
        /// </summary>
        internal static string GetFremdsystemText(ImportConfigurationBase.FremdsystemTyp fremdSystem)
        {
            switch (fremdSystem)
            {
                case ImportConfigurationBase.FremdsystemTyp.HmdReweHoch3:
                    return "HMD³";
                case ImportConfigurationBase.FremdsystemTyp.TorderelDB:
                    return "Torderel Kanzlei-Rechnungswesen pro";
                case ImportConfigurationBase.FremdsystemTyp.TorderelGDPdU:
                    return "Torderel GDPdU";
                case ImportConfigurationBase.FremdsystemTyp.Agenda:
                    return "Agenda";
                case ImportConfigurationBase.FremdsystemTyp.DorrinexCSV:
                    return "DORRINEX-CSV";
                default:
                    return "Fremdsystem";
            }
        }
    }
}
