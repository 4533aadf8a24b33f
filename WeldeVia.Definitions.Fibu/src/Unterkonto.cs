namespace WeldeVia.Definitions.Fibu
{
    /// <summary>
    /// Unterkonto eines Sachkontos (z.B. 1200.3); Nummer 0 ist das Konto selbst.
    /// </summary>
    public class Unterkonto
    {
        public ulong UnterkontoNummer { get; set; }
        public string Bezeichnung { get; set; }
    }
}
