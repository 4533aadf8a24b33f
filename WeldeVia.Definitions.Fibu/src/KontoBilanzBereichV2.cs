/*
 * Two-way area, Bilanz or GuV, with Undefiniert as 0 and the default.
 */
namespace WeldeVia.Definitions.Fibu
{
    public enum KontoBilanzBereichV2
    {
        Undefiniert = 0,
        Bilanz,
        GuV
    }
}
