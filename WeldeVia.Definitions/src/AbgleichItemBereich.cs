/*
 * Defines the area codes 1000 to 1003 for Abgleich items and their two processing states,
 * inBearbeitung and verarbeitet.
 */
namespace WeldeVia.Definitions
{
    public enum AbgleichItemBereich {
        SDN_BEREICH_MANDANT = 1000,
        SDN_BEREICH_MITARBEITER = 1001,
        SDN_BEREICH_RECHNUNGSPOSITIONEN = 1002,
        SDN_BEREICH_UNPRODUKTIVE = 1003
    };

    public enum AbgleichItemStatus {
        inBearbeitung = 0,
        verarbeitet = 1
        }


}
