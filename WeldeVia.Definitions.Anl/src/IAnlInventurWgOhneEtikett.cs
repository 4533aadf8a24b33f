using System;

namespace WeldeVia.Definitions.Anl
{
    /// <summary>
    /// Entspricht den importierten Wirtschaftsgütern, die noch kein Etikett besitzen.
    /// </summary>
    public interface IAnlInventurWgOhneEtikett
    {
        /// <summary>
        /// Ändert die Bezeichnung
        /// </summary>
        /// <param name="bezeichnung"></param>
        /// <returns></returns>
        int SetBezeichnung(string bezeichnung);

        /// <summary>
        /// Gibt die gespeicherte Bezeichnung zurück
        /// </summary>
        /// <returns></returns>
        string GetBezeichnung();

        /// <summary>
        /// Ändert den gespeicherten Standort
        /// </summary>
        /// <param name="standort"></param>
        /// <returns></returns>
        int SetStandort(UInt64 standort);

        /// <summary>
        /// Gibt den gespeicherten Standort zurück
        /// </summary>
        /// <returns></returns>
        ulong GetStandort();

        /// <summary>
        /// Der Inventureintragschlüssel, welchem dieses Wg zugeordnet ist.
        /// </summary>
        /// <returns></returns>
        ulong GetInventurEintragKey();

        /// <summary>
        /// Setzt den Inventureintragschlüssel, welchem dieses Wg zugeordnet ist.
        /// </summary>
        /// <returns></returns>
        int SetInventurEintragKey(ulong key);
    }
}
