using System;

namespace WeldeVia.Definitions.Anl
{
    /// <summary>
    /// Darstellung einer Wirtschaftsgut-Position
    /// </summary>
    public interface IAuswPositionWirtschaftsgut : IAuswPosition
    {
        /// <summary>
        /// ZusatzNummer
        /// </summary>
        UInt64 ZusatzNummer { get; }
        /// <summary>
        /// AfAArt
        /// </summary>
        AfAArt AbschreibungsArt { get; }
        /// <summary>
        /// AnschaffungsDatum
        /// </summary>
        DateTime AnschaffungsDatum { get; }
        /// <summary>
        /// InventarNummer
        /// </summary>
        string InventarNummer { get; }
        /// <summary>
        /// Nutzungsdauer
        /// </summary>
        int NutzungsDauer { get; }
        /// <summary>
        /// AfASatz
        /// </summary>
        double AfASatz { get; }
    }
}
