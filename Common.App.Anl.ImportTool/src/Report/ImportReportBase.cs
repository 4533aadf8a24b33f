/*
 * Base for the import tool's landscape reports. The constructor lays out the page: title, header
 * lines and print date in the top margin, a rule and the page number in the footer, and an empty
 * main detail band. Subclasses then call SetTitel and, once per section, AddAbschnitt. Each
 * section is a DetailReportBand with its own list as data source, a report header holding a
 * two-row table for heading and column heads, and a detail band with one bound row per record.
 * Spalte describes one column, and GetDatenZeile returns that bound row so a subclass can restyle
 * it per record.
 */
namespace Common.App.Anl.ImportTool.Report
{
  using System;
  using System.Drawing;
  using System.Linq;

  using DevExpress.Drawing;
  using DevExpress.Utils;
  using DevExpress.XtraPrinting;
  using DevExpress.XtraReports.UI;

  /// <summary>
  /// Gemeinsamer Aufbau der Protokolle des Importwerkzeugs (Querformat wie die Checkliste):
  /// Titel, Kopfzeilen und Datum im oberen Rand, Seitennummer im Fuß und darunter je Abschnitt
  /// eine Tabelle mit Überschrift, Spaltenköpfen und einer Zeile je Datensatz. Ein Abschnitt ohne
  /// Daten wird nicht gedruckt.
  /// </summary>
  public abstract class ImportReportBase : XtraReport
  {
    /// <summary>Nutzbare Breite zwischen den Rändern (1/100 Zoll).</summary>
    protected const float ReportWidth = 900F;

    /// <summary>
    /// Height of every table row; the section heading table is two rows tall.
    /// </summary>
    private const float RowHeight = 20F;

    private readonly XRLabel xrLabelTitel;
    private readonly XRLabel xrLabelKopf;
    private readonly XRLabel xrLabelDatum;

    /// <summary>
    /// Eine Spalte eines Abschnitts: Kopftext, gebundenes Feld des Datensatzes, Anteil an der Breite.
    /// </summary>
    protected class Spalte
    {
      /// <summary>
      /// Format is passed unchanged into the data binding, and null binds plain text. Alignment
      /// applies to both the head cell and the data cell of the column.
      /// </summary>
      public Spalte(string caption, string dataMember, double weight, string format = null, TextAlignment alignment = TextAlignment.MiddleLeft)
      {
        Caption = caption;
        DataMember = dataMember;
        Weight = weight;
        Format = format;
        Alignment = alignment;
      }

      public string Caption { get; }
      public string DataMember { get; }
      public double Weight { get; }
      public string Format { get; }
      public TextAlignment Alignment { get; }
    }

    protected ImportReportBase()
    {
      TopMarginBand topMargin = new TopMarginBand();
      BottomMarginBand bottomMargin = new BottomMarginBand();
      PageFooterBand pageFooter = new PageFooterBand();
      DetailBand detail = new DetailBand();

      xrLabelTitel = new XRLabel();
      xrLabelTitel.Font = new DXFont("Arial", 12F, DXFontStyle.Bold);
      xrLabelTitel.LocationFloat = new PointFloat(0F, 30F);
      xrLabelTitel.SizeF = new SizeF(700F, 25F);
      xrLabelTitel.Name = "xrLabelTitel";

      xrLabelDatum = new XRLabel();
      xrLabelDatum.Font = new DXFont("Arial", 8F);
      // The title covers 0 to 700 and the date 700 to 900, so together they span ReportWidth.
      xrLabelDatum.LocationFloat = new PointFloat(700F, 30F);
      xrLabelDatum.SizeF = new SizeF(200F, 25F);
      xrLabelDatum.TextAlignment = TextAlignment.MiddleRight;
      xrLabelDatum.Name = "xrLabelDatum";
      // The date is fixed when the report is built, like in the checklist.
      xrLabelDatum.Text = DateTime.Now.ToString("dd.MM.yyyy");

      xrLabelKopf = new XRLabel();
      xrLabelKopf.Font = new DXFont("Arial", 8F);
      xrLabelKopf.LocationFloat = new PointFloat(0F, 60F);
      xrLabelKopf.SizeF = new SizeF(ReportWidth, 60F);
      xrLabelKopf.Multiline = true;
      xrLabelKopf.Name = "xrLabelKopf";

      topMargin.Controls.AddRange(new XRControl[] { xrLabelTitel, xrLabelDatum, xrLabelKopf });
      topMargin.HeightF = 130F;
      topMargin.Name = "TopMargin";

      bottomMargin.HeightF = 30F;
      bottomMargin.Name = "BottomMargin";

      XRLine xrLine = new XRLine();
      xrLine.LocationFloat = new PointFloat(0F, 5F);
      xrLine.SizeF = new SizeF(ReportWidth, 10F);
      XRPageInfo xrPageInfo = new XRPageInfo();
      xrPageInfo.Font = new DXFont("Arial", 8.25F, DXFontStyle.Bold);
      // The page number ends at the right edge: 800 + 100 = 900.
      xrPageInfo.LocationFloat = new PointFloat(800F, 15F);
      xrPageInfo.SizeF = new SizeF(100F, 23F);
      xrPageInfo.PageInfo = PageInfo.Number;
      xrPageInfo.TextAlignment = TextAlignment.MiddleRight;
      pageFooter.Controls.AddRange(new XRControl[] { xrLine, xrPageInfo });
      pageFooter.HeightF = 40F;
      pageFooter.Name = "PageFooter";

      // The report's own detail band stays empty with zero height; every printed row comes from
      // the section bands that AddAbschnitt adds.
      detail.HeightF = 0F;
      detail.Name = "Detail";

      Bands.AddRange(new Band[] { detail, topMargin, bottomMargin, pageFooter });
      Font = new DXFont("Arial", 8F);
      Landscape = true;
      // The top and bottom margins equal the heights of the margin bands, 130 and 30, and a width
      // of 1100 minus 100 on each side leaves the 900 of ReportWidth.
      Margins = new DXMargins(100F, 100F, 130F, 30F);
      PageHeight = 850;
      PageWidth = 1100;
    }

    /// <summary>
    /// Titel oben links; zugleich der Name des Berichts im Druckcontainer.
    /// </summary>
    protected void SetTitel(string titel, params string[] kopfZeilen)
    {
      xrLabelTitel.Text = titel;
      DisplayName = titel;
      // Null or empty header lines are dropped before joining, so a skipped line leaves no gap. An
      // explicit null array would throw in Where.
      xrLabelKopf.Text = string.Join(Environment.NewLine, kopfZeilen.Where(zeile => !string.IsNullOrEmpty(zeile)));
    }

    /// <summary>
    /// Hängt einen Abschnitt an: Überschrift und Spaltenköpfe einmal, dann eine Zeile je Datensatz
    /// der Datenquelle (eine Liste). Ohne Datensätze entfällt der ganze Abschnitt.
    /// </summary>
    protected DetailReportBand AddAbschnitt(string ueberschrift, object dataSource, params Spalte[] spalten)
    {
      // The heading table starts 15 below the band top, which leaves a gap above each section.
      XRTable kopfTabelle = new XRTable();
      kopfTabelle.BackColor = SystemColors.Control;
      kopfTabelle.LocationFloat = new PointFloat(0F, 15F);
      kopfTabelle.SizeF = new SizeF(ReportWidth, 2 * RowHeight);
      kopfTabelle.TextAlignment = TextAlignment.MiddleLeft;
      kopfTabelle.Padding = new PaddingInfo(3, 3, 0, 0, 100F);

      XRTableRow ueberschriftZeile = new XRTableRow();
      XRTableCell ueberschriftZelle = new XRTableCell();
      // The heading cell has no bottom border; the column-head row below draws the bottom line and
      // the outer edges.
      ueberschriftZelle.Borders = BorderSide.Left | BorderSide.Top | BorderSide.Right;
      ueberschriftZelle.Font = new DXFont("Arial", 8F, DXFontStyle.Bold);
      ueberschriftZelle.Text = ueberschrift;
      ueberschriftZeile.Cells.Add(ueberschriftZelle);

      XRTableRow spaltenZeile = new XRTableRow();
      XRTableRow datenZeile = new XRTableRow();
      for (int i = 0; i < spalten.Length; i++)
      {
        XRTableCell kopfZelle = new XRTableCell();
        kopfZelle.Text = spalten[i].Caption;
        // Widths are split by weight within the fixed 900; weights 5, 2 and 2 give 500, 200 and
        // 200.
        kopfZelle.Weight = spalten[i].Weight;
        kopfZelle.TextAlignment = spalten[i].Alignment;
        // Every head cell gets a bottom line, only the first a left edge and only the last a right
        // edge. A single column, as in ReportProtokoll, gets all three.
        kopfZelle.Borders = BorderSide.Bottom | (i == 0 ? BorderSide.Left : BorderSide.None) | (i == spalten.Length - 1 ? BorderSide.Right : BorderSide.None);
        spaltenZeile.Cells.Add(kopfZelle);

        XRTableCell datenZelle = new XRTableCell();
        // With a null data source the binding reads DataMember from the current record of the
        // enclosing band's data source; the format string is applied to that value.
        datenZelle.DataBindings.Add(new XRBinding("Text", null, spalten[i].DataMember, spalten[i].Format));
        datenZelle.Weight = spalten[i].Weight;
        datenZelle.TextAlignment = spalten[i].Alignment;
        datenZeile.Cells.Add(datenZelle);
      }
      kopfTabelle.Rows.AddRange(new XRTableRow[] { ueberschriftZeile, spaltenZeile });

      XRTable datenTabelle = new XRTable();
      datenTabelle.BackColor = Color.White;
      datenTabelle.LocationFloat = new PointFloat(0F, 0F);
      datenTabelle.SizeF = new SizeF(ReportWidth, RowHeight);
      datenTabelle.TextAlignment = TextAlignment.MiddleLeft;
      datenTabelle.Padding = new PaddingInfo(3, 3, 0, 0, 100F);
      datenTabelle.Rows.Add(datenZeile);

      ReportHeaderBand header = new ReportHeaderBand();
      header.Controls.Add(kopfTabelle);
      // 15 for the gap plus two rows: 15 + 2 * 20 = 55.
      header.HeightF = 15F + 2 * RowHeight;

      DetailBand detail = new DetailBand();
      detail.Controls.Add(datenTabelle);
      detail.HeightF = RowHeight;

      DetailReportBand abschnitt = new DetailReportBand();
      abschnitt.Bands.AddRange(new Band[] { detail, header });
      abschnitt.DataSource = dataSource;
      // Counted before Bands.Add, so the first section gets level 0, the next 1, and so on, and
      // sections print in the order they are added.
      abschnitt.Level = Bands.OfType<DetailReportBand>().Count();
      // With an empty list the whole section is skipped, heading included.
      abschnitt.ReportPrintOptions.PrintOnEmptyDataSource = false;
      Bands.Add(abschnitt);
      return abschnitt;
    }

    /// <summary>
    /// Die Datenzeile eines Abschnitts (für Anpassungen je Datensatz in BeforePrint).
    /// </summary>
    protected static XRTableRow GetDatenZeile(DetailReportBand abschnitt)
    {
      // Relies on the layout from AddAbschnitt, where the first detail band's first table has
      // exactly one row. A band without a detail band or table makes First throw.
      return abschnitt.Bands.OfType<DetailBand>().First().Controls.OfType<XRTable>().First().Rows[0];
    }
  }
}
