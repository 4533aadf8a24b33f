using System;
using System.Collections.Generic;

namespace WeldeVia.Definitions.Anl
{
    /// <summary>
    /// StandortVerwaltungItem
    /// Anlageort. Der Anlageort eines Wirtschaftsgutes bezeichnet die Räumlichkeiten und die Lage der Räume eines Betriebes bzw. der einzelnen Niederlassungen.
    /// </summary>
    public interface IAnlStandortVerwaltung : IEnumerable<IAnlStandort>, IDisposable
    {
        /// <summary>
        /// Suche Standort
        /// </summary>
        /// <param name="nummer">Standortsnummer</param>
        /// <returns></returns>
        IAnlStandort FindStandort(ulong nummer);

        /// <summary>
        /// Standort anlegen
        /// </summary>
        /// <param name="standort">Angelegter Standort</param>
        /// <param name="nummer">Standortsnummer</param>
        /// <param name="bezeichnung">Standortbezeichnung</param>
        /// <returns></returns>
        int CreateStandort(out IAnlStandort standort,
                           ulong nummer,
                           string bezeichnung);

        /// <summary>
        /// Standort löschen
        /// </summary>
        /// <param name="nummer">Standortsnummer</param>
        /// <param name="deleteUnterStandorte">true Unterstandorte löschen</param>
        /// <returns></returns>
        int DeleteStandort(ulong nummer,
                           bool deleteUnterStandorte);
    }
}
