namespace Common.App.Anl.ImportTool.Report
{
  using System.Collections.Generic;
  using System.Linq;

  using Common.App.Anl.ImportTool.Model.Protokoll;
  using DevExpress.XtraPrinting;
  using Dorrinex.Print.PrintCommon;
  using Dorrinex.Print.PrintContainer;
  using System.Windows.Forms;
  using Dorrinex.Framework.Base;

  /// <summary>
  /// Erstellt die notwendigen Reports für die Protokollierung und löst den Druck dafür aus.
  /// </summary>
  class ImportProtokollWriter
  {
    /// <summary>
    /// Startet den Druck für das Importprotokoll.
    /// </summary>
    /// <param name="importProtokoll">Das zugrundeliegende ImportProtokoll.</param>
    public static void WriteImportProtokoll(BindImportProtokoll importProtokoll)
    {
      // The list order is the order of the items in the print container: protocol first, then
      // asset numbers.
      List<DevExpress.XtraReports.UI.XtraReport> reports = new List<DevExpress.XtraReports.UI.XtraReport>();

      // Each Add method appends only when its data is non-empty, so both, one or no reports may
      // follow. An empty list still goes to Print.
      ImportProtokollWriter.AddBasicProtokoll(reports, importProtokoll);
      ImportProtokollWriter.AddGeneratedAssetNumbersReport(reports, importProtokoll);

      // The client number becomes the container's Client property, and the fixed caption names the
      // container.
      ListmanHelper listman = new ListmanHelper(importProtokoll.MandantNummer.ToString(),
        "Import Wirtschaftsgüter von DORRINEX");
      listman.Print(reports);
    }

    /// <summary>
    /// Erstellt den Report für das Importprotokoll.
    /// </summary>
    /// <param name="reports">Die Report-Sammlung in die geschrieben werden soll.</param>
    /// <param name="importProtokoll">Das zugrundeliegende ImportProtokoll.</param>
    private static void AddBasicProtokoll(List<DevExpress.XtraReports.UI.XtraReport> reports,
      BindImportProtokoll importProtokoll)
    {
      // Skips the protocol report when there are no protocol items, so no empty report is printed.
      if (importProtokoll.ProtokollItems.Any<BindProtokollItem>())
      {
        ReportProtokoll importProtokollReport = new ReportProtokoll(importProtokoll);
        reports.Add(importProtokollReport);
      }
    }

    /// <summary>
    /// Erstellt den Report für die generierten Anlagennummern.
    /// </summary>
    /// <param name="reports">Die Report-Sammlung in die geschrieben werden soll.</param>
    /// <param name="importProtokoll">Das zugrundeliegende ImportProtokoll.</param>
    private static void AddGeneratedAssetNumbersReport(List<DevExpress.XtraReports.UI.XtraReport> reports,
      BindImportProtokoll importProtokoll)
    {
      if (importProtokoll.GeneratedAssetNumbers.Any<BindGeneratedAssetNumberItem>())
      {
        ReportGeneratedAssetNumbers generatedAssetNumbersReport = new ReportGeneratedAssetNumbers(importProtokoll);
        reports.Add(generatedAssetNumbersReport);
      }
    }
  }
}
