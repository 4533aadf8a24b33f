/*
 * Payment terms with a number, a name, net days and three Skonto stages, each given as a percent
 * and its day count.
 */
namespace WeldeVia.Definitions.Fibu
{
    using System;
    public interface IZahlungsKondition : IDisposable
    {
        int Nummer { get; }
        string Bezeichnung { get; }
        int NettoTage { get; }
        decimal SkontoProzent { get; }
        int SkontoTage { get; }
        decimal SkontoProzent2 { get; }
        int SkontoTage2 { get; }
        decimal SkontoProzent3 { get; }
        int SkontoTage3 { get; }
    }
}
