using System;

namespace WeldeVia.Definitions.Anl
{
    /// <summary>
    /// Interface für BewegungItem
    /// </summary>
    public interface IBewegung : IDisposable
    {
        /// <summary>
        /// Datum
        /// </summary>
        DateTime Datum { get; set; }
        /// <summary>
        /// Typ
        /// </summary>
        BuchungTyp Typ { get; set; }
        /// <summary>
        /// Status
        /// </summary>
        BewegungStatus Status { get; set; }
        /// <summary>
        /// Buchungstext
        /// </summary>
        string BuchungsText { get; set; }
        /// <summary>
        /// Betrag AKHK
        /// </summary>
        decimal BetragAKHK { get; set; }
        /// <summary>
        /// Betrag AfA
        /// </summary>
        decimal BetragAfA { get; set; }
        /// <summary>
        /// Betrag SAfA
        /// </summary>
        decimal BetragSAfA { get; set; }
    }
}
