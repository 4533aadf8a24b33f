namespace WeldeVia.Definitions.Anl
{
    /// <summary>
    /// Auswertungsitem für Bilanzpositionen
    /// </summary>
    public interface IAuswPositionBilanzPosition : IAuswPosition
    {
        /// <summary>
        /// Taxonomy identifier of the balance sheet position used for XBRL output.
        /// </summary>
        string XBRLTaxonomie { get; }
    }
}
