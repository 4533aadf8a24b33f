/*
 * Creates, finds and counts Wirtschaftsgut objects. Each is keyed by fibuKonto, nummer,
 * zusatzNummer and kreisOderVariante, or by its ulong ID plus kreisOderVariante. Enumeration is
 * non-generic, and SetFilter takes a WirtschaftsgutFilter that ClearFilter removes.
 */
using System;
using System.Collections.Generic;

namespace WeldeVia.Definitions.Anl
{
    /// <summary>
    /// Schnittstelle für die Verwaltung von Wirtschaftsgütern
    /// </summary>
    public interface IWirtschaftsgutVerwaltung : System.Collections.IEnumerable,IDisposable
    {
        #region Methoden

        int CreateWirtschaftsgut(ulong fibuKonto, ulong nummer, ulong zusatzNummer, uint kreisOderVariante, out IWirtschaftsgut wirtschaftsgut);

        /// <summary>
        /// Returns the object directly, unlike CreateWirtschaftsgut, which returns an int code and
        /// uses an out parameter.
        /// </summary>
        IWirtschaftsgut FindWirtschaftsgut(ulong fibuKonto, ulong nummer, ulong zusatzNummer, uint kreisOderVariante);

        IWirtschaftsgut FindWirtschaftsgutByID(ulong wgId, uint kreisOderVariante);

        int SetFilter(WirtschaftsgutFilter filter);

        void ClearFilter();

        int GetAnzahl();

        #endregion
    }
}
