namespace Common.App.Anl.ImportTool.Report
{
  using System.ComponentModel;
  using System.Linq;

  using Common.App.Anl.ImportTool.Model.Protokoll;
  using DevExpress.Drawing;
  using DevExpress.XtraReports.UI;

  /// <summary>
  /// Importprotokoll: die Meldungen der Übernahme in ihrer Reihenfolge, hervorgehobene fett.
  /// </summary>
  public class ReportProtokoll : ImportReportBase
  {
    private readonly DetailReportBand _meldungen;

    public ReportProtokoll(BindImportProtokoll importProtokoll)
    {
      SetTitel("Importprotokoll",
        string.Format("Mandant {0} {1}", importProtokoll.MandantNummer, importProtokoll.MandantBezeichnung));

      // The items are read once here; the protocol re-reads the trace log on every enumeration.
      _meldungen = AddAbschnitt("Meldungen", importProtokoll.ProtokollItems.ToList(),
        new Spalte("Meldung", "Message", 1D));
      GetDatenZeile(_meldungen).BeforePrint += DatenZeile_BeforePrint;
    }

    private void DatenZeile_BeforePrint(object sender, CancelEventArgs e)
    {
      var item = _meldungen.GetCurrentRow() as BindProtokollItem;
      foreach (XRTableCell cell in ((XRTableRow)sender).Cells)
      {
        cell.Font = new DXFont("Arial", 8F, item != null && item.Bold ? DXFontStyle.Bold : DXFontStyle.Regular);
      }
    }
  }
}
