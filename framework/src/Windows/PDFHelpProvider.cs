using System.Windows.Forms;

namespace Dorrinex.Framework.Windows.MFCUIBase
{
    /// <summary>
    /// Hilfe-Provider, dessen Themen (Hilfe-IDs) in der XML-Hilfedatei HelpNamespaceXml stehen.
    /// </summary>
    public class PDFHelpProvider : HelpProvider
    {
        public string HelpNamespaceXml { get; set; }
    }
}
