/*
 * Manages a collection of IInvestitionsabzugsbetrag objects. Callers can create or delete one, or
 * look one up by uint index or by string id. Each call returns an int code and passes the object
 * out.
 */
using System;

namespace WeldeVia.Definitions.Anl
{
    /// <summary>
    /// Schnittstelle zur Verwaltung der IAB DLL
    /// </summary>
    public interface IInvestitionsabzugsbetragVerwaltung : IDisposable
    {
        #region methods

        int CreateIAB(string bezeichnung, DateTime bildungsdatum, DateTime altbestandAngelegtInWJVon, decimal voraussichtlicheAKHK, decimal betrag, out IInvestitionsabzugsbetrag iab);

        int DeleteIAB(string id);

        /// <summary>
        /// The index works together with GetAnzahlIABs.
        /// </summary>
        int GetIAB(uint index, out IInvestitionsabzugsbetrag iab);

        uint GetAnzahlIABs();

        int GetIABByID(string id, out IInvestitionsabzugsbetrag iab);

        #endregion
    }
}
