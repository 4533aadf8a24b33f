/*
 * Exposes SonderAfA settings: a read-only SonderAfAArt, which is set through
 * IWirtschaftsgut.SetSonderAfAArt, plus name, description, BGZ, rate, yearly amounts and volume,
 * each with an int-returning setter.
 */
using System;

namespace WeldeVia.Definitions.Anl
{
    /// <summary>
    /// Schnittstelle für Sonder AfA
    /// </summary>
    public interface ISonderAfA : IDisposable
    {
        #region Methoden 
        SonderAfAArt SonderAfAArt { get; }
		
		int SetName(string name);

        string GetName();

        int SetBeschreibung(string beschreibung);

        string GetBeschreibung();

        int SetBGZ(int nBGZ);

        int GetBGZ();

        int SetSonderAfASatz(double safaSatz);

        double GetSonderAfASatz();

        int SetJahr(decimal betrag, DateTime dateInWj);

        decimal GetJahr(DateTime dateInWj);

        /// <summary>
        /// GetVolumen passes bManuell out next to the amount, and SetVolumen takes the flag with a
        /// nullable manual amount.
        /// </summary>
        int SetVolumen(bool bManuell, decimal? volumenManuell);

        decimal GetVolumen(out bool bManuell);

        #endregion
    }
}
