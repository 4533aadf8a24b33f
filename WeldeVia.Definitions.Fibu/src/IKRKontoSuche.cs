using System;
using System.Collections;
using System.Collections.Generic;

namespace WeldeVia.Definitions.Fibu
{
    /// <summary>
    /// Interface für die Konten Suche im Kontenrahmen
    /// </summary>
    public interface IKRKontoSuche : IEnumerable, IDisposable
    {
        /// <summary>
        /// die Bilanzbereich-Filter setzen
        /// </summary>
        /// <param name="bilanzBereich">enum bilanzBereich</param>
        /// <returns>Anzahl der gefundenen Konten in der Suche</returns>
        int SetFilter(KontoBilanzBereich bilanzBereich);

        /// <summary>
        /// die Ktotaxonomie-Filter setzen
        /// </summary>
        /// <param name="aKtoTaxonomyIDs">StringArray mit den KtoTaxonomyIDs</param>
        /// <param name="exact">true, wenn exakter Vergleich</param>
        /// <returns>Anzahl der gefundenen Konten in der Suche</returns>
        int SetFilter(List<string> aKtoTaxonomyIDs, bool exact);

        /// <summary>
        /// die Kontenbereich-Filter setzen
        /// </summary>
        /// <param name="kontenbereiche">die Kontenbereiche</param>
        /// <returns>Anzahl der gefundenen Konten in der Suche</returns>
        int SetFilter(List<Kontenbereich> kontenbereiche);
    }
}
