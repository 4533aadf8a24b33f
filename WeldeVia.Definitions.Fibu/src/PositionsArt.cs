/*
 * Position kind, from Hauptposition as 0 to Davonposition as 4.
 */
namespace WeldeVia.Definitions.Fibu
{
    public enum PositionsArt
    {
        Hauptposition = 0,
        Unterposition = 1,
        Position = 2,
        Summenposition = 3,
        Davonposition = 4,
    }
}
