namespace WeldeVia.Definitions
{
    /// <summary>
    /// Container für Begruendungen, die als Textbausteine angeboten werden.
    /// </summary>
    public interface IBegruendung
    {
        /// <summary>
        /// Keyword under which the text module is offered.
        /// </summary>
        string Schlagwort { get; set; }
        string Text { get; set; }
        /// <summary>
        /// Flag named AdV, set on the text module.
        /// </summary>
        bool AdV { get; set; }
    }
}
