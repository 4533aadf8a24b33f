/*
 * Packages reports as PDFs into a print container and hands it to the central print control. The
 * single-report Print wraps its report in a list; the list Print calls CreatePrintContainer, which
 * exports each report into its own memory stream and wraps it in a container item with fixed print
 * settings. The container is then saved under a GUID file name in a per-user temp folder, and that
 * name is passed to the application's link handler. The mandantNummer and caption set in the
 * constructor become the container's Client and Caption properties.
 */
namespace Common.App.Anl.ImportTool.Report
{
  using System;
  using System.Collections.Generic;
  using System.IO;

  using Dorrinex.Configuration;

  using Dorrinex.Print.PrintCommon;
  using Dorrinex.Print.PrintContainer;
  using DevExpress.XtraPrinting;
  
  using System.Windows.Forms;
  using Dorrinex.Framework.Base;

  /// <summary>
  /// Übernimmt das Starten des Drucks mit der Zentralen Drucksteuerung (Listmann).
  /// </summary>
  class ListmanHelper
  {
    /// <summary>
    /// Client number as text; the caller passes the number's ToString result.
    /// </summary>
    private string mandantNummer;
    private string caption;

    /// <summary>
    /// Konstruktor.
    /// </summary>
    /// <param name="mandantNummer">Mandantnamummer.</param>
    /// <param name="caption">Bezeichnung des Druckcontainers.</param>
    public ListmanHelper(string mandantNummer, string caption)
    {
      this.mandantNummer = mandantNummer;
      this.caption = caption;
    }

    /// <summary>
    /// Startet den Druck für einen einzelnen Report.
    /// </summary>
    /// <param name="report">Der Report für den Druck.</param>
    public void Print(DevExpress.XtraReports.UI.XtraReport report)
    {
      // Capacity 1 because exactly one report is wrapped before delegating to the list overload.
      List<DevExpress.XtraReports.UI.XtraReport> reports = new List<DevExpress.XtraReports.UI.XtraReport>(1);
      reports.Add(report);
      this.Print(reports);
    }

    /// <summary>
    /// Startet den Druck einer Menge von Reports.
    /// </summary>
    /// <param name="reports">Die Menge der Reports für den Druck.</param>
    public void Print(List<DevExpress.XtraReports.UI.XtraReport> reports)
    {
      PrintContainer printContainer;
      List<MemoryStream> memoryStreams;
      // The out memory streams belong to this method from here on, which closes them once the
      // container has been saved and handed off.
      if (this.CreatePrintContainer(out printContainer, out memoryStreams, reports))
      {
        // The GUID serves as the file name and is the only name passed on in the link, so both
        // must be the same value; the file ends up at
        // TempPath\Listen\UserName\PrintContainer\GUID.
        string containerName = Guid.NewGuid().ToString();
        string tmpPath = ConfigValues.GetConfigValue(KnownConfigElement.TempPath);
        tmpPath = System.IO.Path.Combine(tmpPath, "Listen", ApplicationFactory.Application.UserName,
          "PrintContainer");
        string tmpFilename = System.IO.Path.Combine(tmpPath, containerName);

        // CreateDirectory also creates missing parent folders such as Listen and the user folder.
        if (!Directory.Exists(tmpPath))
        {
          Directory.CreateDirectory(tmpPath);
        }

        // FileMode.Create replaces any existing file of that name, and the using block closes the
        // file before the link is handled, so the container is fully written by then.
        using (FileStream fs = new FileStream(tmpFilename, FileMode.Create))
        {
          printContainer.Save(fs);
        }
        // Only the container name goes into the link, not the full path.
        string url = string.Format("dorrinex-listen://PrintContainer?action=newcontainer?ContainerName={0}",
          containerName);
        ApplicationFactory.Application.HandleLink(url);

        // The streams are released only after Save and link handling, because the container's
        // binary items were built on them.
        foreach (MemoryStream stream in memoryStreams)
        {
          stream.Close();
          stream.Dispose();
        }
      }
      else
      {
        System.Windows.Forms.MessageBox.Show("Fehler beim Erstellen des Druckcontainers");
      }
    }

    /// <summary>
    /// Erstellt einen Druckcontainer für die zentrale Drucksteuerung.
    /// </summary>
    /// <param name="printContainer">Der erzeugte Container.</param>
    /// <param name="memoryStreams">Liste von temp. erzeugten Memorystreams.</param>
    /// <param name="reports">Die Reportsammlung.</param>
    /// <returns>True wenn der Container erfolgreich erstellt wurde.</returns>
    private bool CreatePrintContainer(out PrintContainer printContainer,
      out List<MemoryStream> memoryStreams, List<DevExpress.XtraReports.UI.XtraReport> reports)
    {
      // The stream list is created before the loop so the caller gets every stream back, even for
      // an empty report list, in which case the container has no items.
      memoryStreams = new List<MemoryStream>();
      printContainer = new PrintContainer();
      printContainer.Properties.Client = mandantNummer;
      printContainer.Properties.Caption = caption;
      printContainer.Properties.Created = DateTime.Now;
      printContainer.Properties.Creator = ApplicationFactory.Application.UserName;
      // The project id is fixed for every container built here.
      printContainer.Properties.ProjectId = "ANL";

      foreach (DevExpress.XtraReports.UI.XtraReport report in reports)
      {
        // One stream per report, collected in memoryStreams so that Print can dispose of them
        // later.
        MemoryStream reportStream = new MemoryStream();
        report.ExportToPdf(reportStream, null);

        memoryStreams.Add(reportStream);

        ContainerItem item = new ContainerItem();
        item.Description.BinaryItemTypes.Add(BinaryItemType.Pdf);
        item.Description.Id = Guid.NewGuid().ToString();
        // The report's DisplayName becomes the item's name in the container.
        item.Description.Name = report.DisplayName;
        item.Description.PrintItemType = Dorrinex.Print.PrintCommon.PrintItemType.Other;
        // Every item is marked selected and selected by default.
        item.Description.SelectedByDefault = true;
        item.Description.Selected = true;

        // Fixed settings per item: one copy, paper orientation chosen automatically for A4 and A3,
        // no scale-to-fit, duplex off, and mixed paper sizes allowed in one job.
        item.PrintSettings = new PrintSettings();
        item.PrintSettings.Copies = 1;
        item.PrintSettings.AutoPaperSizeA4 = AutoPaperSize.Orientation;
        item.PrintSettings.AutoPaperSizeA3 = AutoPaperSize.Orientation;
        item.PrintSettings.ScaleToFitPageA4 = false;
        item.PrintSettings.ScaleToFitPageA3 = false;
        item.PrintSettings.DuplexA4 = DuplexMode.Off;
        item.PrintSettings.DuplexA3 = DuplexMode.Off;
        item.PrintSettings.PrintJobsWithDifferentPaperSizesInOneJob = true;
        item.PrintSettings.Printer.PrinterName = "";

        BinaryItem binaryItem = new BinaryItem(reportStream);

        item.AddBinaryItem(binaryItem, BinaryItemType.Pdf);

        printContainer.Contents.Add(item);

      }

      return printContainer != null ? true : false;
    }
  }
}
