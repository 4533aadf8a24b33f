/*
 * States of an Inventur, numbered implicitly from Offen as 0 to Erfasst as 3.
 */
namespace WeldeVia.Definitions.Anl
{
    public enum InventurStatusEnum
    {
        Offen,
        Abgeschlossen,
        Interne,
        Erfasst
    }
}
