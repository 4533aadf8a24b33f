using System;
using System.Collections;

namespace WeldeVia.Definitions.Anl
{
    /// <summary>
    /// Interface für Bewegungen die ein WirtschaftsgutItem (EAnl) dazu hat
    /// </summary>
    public interface IBewegungenVerwaltung : IEnumerable, IDisposable
    {
        /// <summary>
        /// Methode zum Anlegen einer Bewegung
        /// </summary>
        /// <returns></returns>
        int CreateBewegung(BuchungTyp typ, DateTime datum, out IBewegung bewegung);

        /// <summary>
        /// Methode zum Anlegen einer Bewegung mit Betrag.
        /// </summary>
        /// <returns></returns>
        int CreateBewegung(BuchungTyp typ, DateTime datum, decimal betrag, decimal betragAfA, decimal betragSAfA, out IBewegung bewegung);

        /// <summary>
        /// Methode zum Anlegen einer Umbuchung
        /// </summary>
        /// <returns></returns>
        int CreateUmbuchung(BuchungTyp typ, DateTime datum, decimal betrag, decimal betragAfA, IWirtschaftsgut gegenWg, out IBewegung bewegung);

        /// <summary>
        /// Methode zum Anlegen einer Foerderungsbewegung
        /// </summary>
        /// <returns></returns>
        int CreateFoerderung(DateTime datum, ulong foerderGeber, out IBewegungFoerderung foerderung);

        /// <summary>
        /// Speichern einer Bewegung
        /// </summary>
        /// <returns></returns>
        int SaveBewegung(IBewegung bewegung);

        /// <summary>
        /// Methode zum Löschen der Bewegung
        /// </summary>
        /// <returns></returns>
        int DeleteBewegung(IBewegung bewegung);
    }
}
