using System;
using System.Collections.Generic;

namespace WeldeVia.Definitions.Anl
{
    /// <summary>
    /// AfAVorschau
    /// </summary>
    public interface IAnlAfAVorschau : IAnlAuswertung
    {
        /// <summary>
        /// GetWerte
        /// </summary>
        /// <param name="auswertungsPosition"></param>
        /// <param name="wertArt"></param>
        /// <returns></returns>
        Dictionary<DateTime, decimal> GetWerte(IAuswPosition auswertungsPosition,
                                               AnlWert wertArt);

        /// <summary>
        /// GetMonatsWerte
        /// </summary>
        /// <param name="auswertungsPosition"></param>
        /// <param name="wjBeginn"></param>
        /// <param name="wertArt"></param>
        /// <returns></returns>
        decimal[] GetMonatsWerte(IAuswPosition auswertungsPosition,
                                 DateTime wjBeginn,
                                 AnlWert wertArt);
    }
}
