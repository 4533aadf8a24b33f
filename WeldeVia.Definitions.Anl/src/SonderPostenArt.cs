/*
 * SonderPosten kinds used by ISonderPosten.Art and ISonderPostenVerwaltung.Find; KeinSonderPosten
 * is 0.
 */
namespace WeldeVia.Definitions.Anl
{
    public enum SonderPostenArt
    {
        KeinSonderPosten,
        SonderAfA,
        StilleReserven,
        Zuschuss,
        IndividuellerAKHKAbzug,
        IAB,
        Foerderung
    }
}
