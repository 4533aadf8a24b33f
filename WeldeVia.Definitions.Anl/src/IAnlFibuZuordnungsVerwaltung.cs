using System;

namespace WeldeVia.Definitions.Anl
{
    /// <summary>
    /// Zuordnung von Bewegungstypen zu FIBU-Konten.
    /// </summary>
    public interface IAnlFibuZuordnungsVerwaltung : IDisposable
    {
        /// <summary>
        /// Ermittelt die Zuordnung zur Verbuchung von Anlagen-Bewegungen.
        /// </summary>
        /// <param name="zuordnungsKonto">Das Zuordnungskonto</param>
        /// <param name="buchSchl">Der Buchungstyp</param>
        /// <param name="buchungsDatum">Buchungsdatum</param>
        /// <param name="rahmen">Kontenrahmen</param>
        /// <param name="konto">Die ermittelte Kontonummer</param>
        /// <param name="gegenKonto">Die Gegenkontonummer zur Kontonummer.</param>
        /// <param name="buchungsText">Der Buchungstext von der Zuordnung</param>
        /// <returns></returns>
        int GetZuordnung(ulong zuordnungsKonto,
                         BuchungTyp buchSchl,
                         System.DateTime buchungsDatum,
                         int rahmen,
                         out ulong konto,
                         out ulong gegenKonto,
                         out string buchungsText);
    }
}
