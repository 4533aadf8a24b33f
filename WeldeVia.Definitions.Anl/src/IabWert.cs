namespace WeldeVia.Definitions.Anl
{
    /// <summary>
    /// The order follows the life of a deduction amount: start, formation under 7g(1), release
    /// under 7g(2) or 7g(3), then end. The AKHK values book in the result circle, and the IAB
    /// values book in the Fibu circle.
    /// </summary>
    public enum IabWert
    {
        kein,
        unbekannt,

        AKHKBeginn,       // vorbereitet fuer AKHK 7g

        AKHKBildung7g1,  // + Buchung im Ergebniskreis
        AKHKAufl7g2,     // – Buchung im Ergebniskreis
        AKHKAufl7g3,     // Buchung im Ergebniskreis

        /// <summary>
        /// The End states close the disposition for good, and the bookings of the asset are marked
        /// as changed.
        /// </summary>
        AKHKEnde,         // Disposition endgueltig abgeschlossen (Buchungen fuer dieses WG als veraendert setzen) 

        IABBeginn,        // Grundkonfiguration fuer IAB / in Arbeit

        IABBildung7g1,   // Standardbuchung im FIBU Kreis
        IABAufl7g2,      // Standardbuchung
        IABAufl7g3,      // Standardbuchung

        IABEnde,          // Disposition endgueltig abgeschlossen (Buchungen fuer dieses WG als veraendert setzen)
   }
}
