namespace WeldeVia.Definitions.Anl
{
    /// <summary>
    /// IBewegungFoerderung
    /// </summary>
    public interface IBewegungFoerderung : IBewegung 
    {
        /// <summary>
        /// FoerdergeberNummer
        /// </summary>
        ulong FoerdergeberNummer { get; }
    }
}
