using System;
using System.Collections.Generic;

namespace WeldeVia.Definitions.Anl
{
    /// <summary>
    /// Interface für AuswPositionItem
    /// </summary>
    public interface IAuswPosition : IDisposable
    {
        /// <summary>
        /// Positionsnummer
        /// </summary>
        UInt64 Nummer { get; }
        /// <summary>
        /// Bezeichnung
        /// </summary>
        string Bezeichnung { get; }
        /// <summary>
        /// PositionsArt
        /// </summary>
        PositionsArt PosArt { get; }

        /// <summary>
        /// Wert der Position
        /// </summary>
        /// <param name="wertArt"></param>
        /// <returns></returns>
        Decimal GetWert(AnlWert wertArt);

        /// <summary>
        /// Unterpositionen
        /// </summary>
        List<IAuswPosition> Unterpositionen { get; }
    }
}
