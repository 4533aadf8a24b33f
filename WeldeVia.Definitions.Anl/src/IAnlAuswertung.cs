using System;
using System.Collections.Generic;

namespace WeldeVia.Definitions.Anl
{
    /// <summary>
    /// Interface für Anl-Auswertungsitem
    /// </summary>
    public interface IAnlAuswertung : IDisposable
    {
        /// <summary>
        /// Position WURZEL
        /// </summary>
        IAuswPosition WurzelPosition { get; }

        /// <summary>
        /// alle FIBU-Konten ohne Taxonomie-Zuordnung
        /// </summary>
        IList<ulong> FibuKontenOhneTaxonomie { get; }
    }
}
