/*
 * Kinds of position, each with an explicit value from Undefiniert 0 to Standort 5.
 */
namespace WeldeVia.Definitions.Anl
{
    public enum PositionsArt
    {
        Undefiniert = 0,
        BilanzPosition = 1,

        Fibukonto = 2,
        Wirtschaftsgut = 3,
        Kostenstelle = 4,
        Standort = 5
    }
}
