/*
 * Bilanz area of an account, with Undefiniert as 0, then Bilanz, Aufwand and Ertrag.
 */
namespace WeldeVia.Definitions.Fibu
{
    public enum KontoBilanzBereich
    {
        Undefiniert = 0,
        Bilanz,
        Aufwand,
        Ertrag
    }
}
