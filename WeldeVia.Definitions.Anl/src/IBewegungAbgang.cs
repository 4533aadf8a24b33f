namespace WeldeVia.Definitions.Anl
{
    /// <summary>
    /// BewegungAbgangItem
    /// </summary>
    public interface IBewegungAbgang : IBewegung
    {
        /// <summary>
        /// AfAAbgang
        /// </summary>
        AfAAbgangEnum AfAAbgang { get; set; }

        /// <summary>
        /// AfAAbgang individuell
        /// </summary>
        bool AfAAbgangIndividuell { get; set; }
        
        /// <summary>
        /// Typ des Verkaufserlöses
        /// </summary>
        AbgangErloesTyp VerkaufsErloesTyp { get; set; }

        /// <summary>
        /// Verkaufserlös
        /// </summary>
        decimal VerkaufsErloes { get; set; }
    }
}
