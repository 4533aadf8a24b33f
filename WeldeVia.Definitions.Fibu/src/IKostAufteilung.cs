/*
 * One cost split: a Kostenstelle with an amount and a quantity.
 */
namespace WeldeVia.Definitions.Fibu
{
    using System;

    public interface IKostAufteilung : IDisposable
    {
        string Kostenstelle { get; }
        decimal Betrag { get; }
        decimal Menge { get; }
    }
}
