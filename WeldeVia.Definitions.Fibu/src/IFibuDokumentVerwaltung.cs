namespace WeldeVia.Definitions.Fibu
{
    /// <summary>
    /// Die Belegverwaltung eines Fibu-Projekts: liefert einen verlinkten Beleg als Datei.
    /// </summary>
    public interface IFibuDokumentVerwaltung
    {
        void Open();
        void Close();

        /// <summary>
        /// Legt den Beleg des Beleglinks als Datei ab und liefert ihren Pfad ("" ohne Beleg).
        /// </summary>
        string GetDokumentAsFile(string link);
    }
}
