/*
 * Rounding kinds set per dateInWj through IWirtschaftsgut.SetRundung; Keine is 0 and
 * AbschlussZeitanteilig is 8.
 */
namespace WeldeVia.Definitions.Anl
{
    public enum RundungsArt
    {
        Keine,
        Kaufmaennisch,
        Optimiert,
        Aufrunden,
        Abrunden,
        Abschluss,
        Monat,
        Tag,
        AbschlussZeitanteilig
    }
}
