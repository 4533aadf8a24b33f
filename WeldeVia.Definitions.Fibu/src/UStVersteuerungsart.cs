namespace WeldeVia.Definitions.Fibu
{
    /// <summary>
    /// projektspezifische UStVersteuerungsart
    /// </summary>
    public enum UStVersteuerungsart
    {
        /// <summary>
        /// noch nicht festgelegt
        /// </summary>
        Undefiniert,
        /// <summary>
        /// nach vereinbarten Entgelten
        /// </summary>
        Sollversteuerer,
        /// <summary>
        /// nach vereinnahmten Entgelten
        /// </summary>
        Istversteuerer,
        /// <summary>
        /// Tax-exempt client; no Soll or Ist taxation applies.
        /// </summary>
        Steuerfrei
    }
}
