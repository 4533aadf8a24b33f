namespace WeldeVia.Definitions.Anl
{
    /// <summary>
    /// KostVerteilungItem
    /// </summary>
    public class KostVerteilungItem
    {
        /// <summary>
        /// Nummer
        /// </summary>
        public ulong Nummer { get; set; }
        /// <summary>
        /// Prozent
        /// </summary>
        public double Prozent { get; set; }
    }
}
