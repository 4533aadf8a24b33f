/*
 * Builds a one-section report of the assets that got a new number on import, with the client in
 * the header. The rows are the protocol's GeneratedAssetNumbers, copied to a list, and the section
 * is left out when that list is empty.
 */
namespace Common.App.Anl.ImportTool.Report
{
  using System.Linq;

  using Common.App.Anl.ImportTool.Model.Protokoll;

  /// <summary>
  /// Liste der Wirtschaftsgüter, die beim Import eine neue Anlagennummer erhalten haben.
  /// </summary>
  public class ReportGeneratedAssetNumbers : ImportReportBase
  {
    public ReportGeneratedAssetNumbers(BindImportProtokoll importProtokoll)
    {
      SetTitel("Vergebene Anlagennummern",
        string.Format("Mandant {0} {1}", importProtokoll.MandantNummer, importProtokoll.MandantBezeichnung));

      AddAbschnitt("Wirtschaftsgüter mit neuer Anlagennummer", importProtokoll.GeneratedAssetNumbers.ToList(),
        new Spalte("Bezeichnung", "AssetName", 5D),
        new Spalte("Bisherige Nummer (Konto-Anlage/Zusatz)", "OldNumber", 2D),
        new Spalte("Neue Nummer (Konto-Anlage/Zusatz)", "NewNumber", 2D));
    }
  }
}
