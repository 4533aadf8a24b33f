using System;
using System.Collections;
using System.Collections.Generic;

namespace WeldeVia.Definitions.Fibu
{
    /// <summary>
    /// Postings on one account; SetFilter narrows the enumeration and returns the count.
    /// </summary>
    public interface IKontierungen : IEnumerable, IDisposable
    {
        /// <summary>
        /// Filtert die Buchungspositionen nach einer Periode
        /// </summary>
        /// <returns>gibt die Anzahl der gefundenen Buchungspositionen zurück</returns>
        int SetFilter(int periode);
    }
}
