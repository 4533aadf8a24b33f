using System;

namespace Dorrinex.Business.ReWe.Base
{
    /// <summary>
    /// Zugang zur Finanzbuchhaltung des Rahmenprogramms. Das Rahmenprogramm meldet seine Fibu über
    /// Create an; ohne sie liefert GetFibu null.
    /// </summary>
    public static class FibuFactory
    {
        public static Func<IFibu> Create { get; set; }

        public static IFibu GetFibu() => Create?.Invoke();
    }

    /// <summary>
    /// Die Finanzbuchhaltung des Rahmenprogramms.
    /// </summary>
    public interface IFibu : IDisposable
    {
        IWirtschaftsjahr GetAktuellesWirtschaftsjahr(int mandantNr);
    }

    /// <summary>
    /// Ein Wirtschaftsjahr der Finanzbuchhaltung des Rahmenprogramms.
    /// </summary>
    public interface IWirtschaftsjahr : IDisposable
    {
        DateTime Beginn { get; }
        IKonto GetKonto(double kontoNr, bool anlegen);
    }

    /// <summary>
    /// Ein Konto der Finanzbuchhaltung des Rahmenprogramms.
    /// </summary>
    public interface IKonto
    {
        string KurzBezeichnung { get; }
    }
}
