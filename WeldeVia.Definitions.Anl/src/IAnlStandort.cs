using System;

namespace WeldeVia.Definitions.Anl
{
    /// <summary>
    /// StandortItem
    /// Anlageort. Der Anlageort eines Wirtschaftsgutes bezeichnet die Räumlichkeiten und die Lage der Räume eines Betriebes 
    /// bzw. der einzelnen Niederlassungen. Anlageorte eröffnen die Möglichkeit, Wirtschaftsgüter nach ihrem jeweiligen 
    /// Standort zu differenzieren.
    /// </summary>
    public interface IAnlStandort : IDisposable
    {
        /// <summary>
        /// Nummer
        /// </summary>
        ulong Nummer { get; }

        /// <summary>
        /// Bezeichnung
        /// </summary>
        /// <returns></returns>
        string GetBezeichnung();

        /// <summary>
        /// Setze Bezeichnung
        /// </summary>
        /// <param name="bezeichnung"></param>
        /// <returns></returns>
        int SetBezeichnung(string bezeichnung);

        /// <summary>
        /// Parent Standort
        /// </summary>
        /// <returns></returns>
        ulong GetParentStandort();

        /// <summary>
        /// Setze Parent Standort
        /// </summary>
        /// <param name="standort"></param>
        /// <returns></returns>
        int SetParentStandort(ulong standort);
    }
}
