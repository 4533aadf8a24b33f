namespace Dorrinex.Print.PrintCommon
{
    /// <summary>
    /// Art der Daten eines Eintrags im Druckcontainer.
    /// </summary>
    public enum BinaryItemType
    {
        Pdf,
        PreviewData
    }

    /// <summary>
    /// Wie die zentrale Drucksteuerung einen Eintrag ausgibt.
    /// </summary>
    public enum PrintItemType
    {
        Other,
        ReportPcxDirectPrint
    }

    /// <summary>
    /// Papierwahl: nach der Seitengröße des Dokuments oder nur nach seiner Ausrichtung.
    /// </summary>
    public enum AutoPaperSize
    {
        AutoPaperSize,
        Orientation
    }

    public enum DuplexMode
    {
        Off,
        Duplex
    }

    /// <summary>
    /// Der Drucker eines Eintrags; ein leerer Name steht für den Standarddrucker.
    /// </summary>
    public class PrinterDefinition
    {
        public string PrinterName { get; set; } = "";
    }

    /// <summary>
    /// Druckeinstellungen eines Eintrags im Druckcontainer.
    /// </summary>
    public class PrintSettings
    {
        public int Copies { get; set; } = 1;
        public AutoPaperSize AutoPaperSizeA4 { get; set; }
        public AutoPaperSize AutoPaperSizeA3 { get; set; }
        public bool ScaleToFitPageA4 { get; set; }
        public bool ScaleToFitPageA3 { get; set; }
        public DuplexMode DuplexA4 { get; set; }
        public DuplexMode DuplexA3 { get; set; }
        public bool PrintJobsWithDifferentPaperSizesInOneJob { get; set; }
        public PrinterDefinition Printer { get; } = new PrinterDefinition();
    }
}
