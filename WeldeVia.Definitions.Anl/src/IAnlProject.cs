using System;

namespace WeldeVia.Definitions.Anl
{
    /// <summary>
    /// Anlprojekt
    /// </summary>
    public interface IAnlProject : IProject, IDisposable
    {
        /// <summary>
        /// Anzahl Wj
        /// </summary>
        /// <returns></returns>
        int AnzahlWJ { get; }

        /// <summary>
        /// Wirtschaftsjahr an der Position
        /// </summary>
        IAnlWirtschaftsjahr GetWJAt(int pos);

        /// <summary>
        /// Methode zum Suchen eines Wirtschaftsjahres im Projekt.
        /// </summary>
        /// <param name="date">Zu suchendes Datum</param>
        /// <returns>Gefundenes Wirtschaftsjahr. ansonsten NULL</returns>
        IAnlWirtschaftsjahr FindWJ(DateTime date);

        /// <summary>
        /// Anlegen des Wirtschaftsjahres mit den gewünschten Kennzahlen
        /// </summary>
        /// <param name="von"></param>
        /// <param name="bis"></param>
        /// <param name="wj"></param>
        /// <returns></returns>
        int CreateWJ(DateTime von, DateTime bis, out IAnlWirtschaftsjahr wj);

        /// <summary>
        /// WirtschaftsjahresWechsel
        /// </summary>
        /// <param name="status"></param>
        /// <param name="wj"></param>
        int Jahreswechsel(StatusWj status,
                          IAnlWirtschaftsjahr wj);

        /// <summary>
        /// Gibt die IABVerwaltung für das Projekt zurück.
        /// </summary>
        /// <param name="filter">Filterparameter</param>
        /// <returns>Die IAB-Verwaltung</returns>
        IInvestitionsabzugsbetragVerwaltung GetIABVerwaltung(IABFilter filter);

        /// <summary>
        /// Die Methode gibt die Verwaltung der Förderung mit allen bestehenden Förderern zurück.
        /// </summary>
        /// <returns></returns>
        IFoerdergeberVerwaltung GetFoerdergeberVerwaltung();
    }
}
