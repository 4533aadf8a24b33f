using System;
using System.Collections.Generic;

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

        /// <summary>Kontensuche; 0, wenn ein Konto gewählt wurde (von/bis/Bezeichnung tragen dann die Auswahl).</summary>
        int StarteKontensuchdialog(IntPtr owner, DateTime datum, KontenBereich bereich, ref double kontoVon, ref string bezeichnung, ref double kontoBis);

        /// <summary>Die Konten von..bis des Mandanten im Wirtschaftsjahr zum Datum.</summary>
        IList<FibuKonto> SelectKonten(int mandant, DateTime datum, double kontoVon, double kontoBis);
    }

    public enum KontenBereich
    {
        Finanzbuchhaltung,
        Anlagenbuchhaltung
    }

    public enum Kontentyp
    {
        Sachkonto,
        Anlagen,
        Debitor,
        Kreditor
    }

    public class FibuKonto
    {
        public double Nummer { get; set; }
        public string Bezeichnung { get; set; }
        public Kontentyp KontenTyp { get; set; }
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
