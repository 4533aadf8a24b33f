using System;

namespace WeldeVia.Definitions.Anl
{
    /// <summary>
    /// Filterstruct für Verwaltung der WirtschaftsgutItems
    /// </summary>
    public struct WirtschaftsgutFilter
    {
        /// <summary>
        /// DatumVon
        /// </summary>
        public DateTime? AnschaffungVon { get; set; }
        /// <summary>
        /// DatumBis
        /// </summary>
        public DateTime? AnschaffungBis { get; set; }
        /// <summary>
        /// SteuerrechtlicheAfAVariante
        /// </summary>
        public bool? SteuerrechtlicheAfAVariante { get; set; }
        /// <summary>
        /// BuchungsKreisOderVariante
        /// </summary>
        public uint? BuchungsKreisOderVariante { get; set; }
    }
}
