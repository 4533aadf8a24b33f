/*
 * Declares the contract for one IAB-Beleg: paired Get and Set accessors for its amount,
 * Buchungsschluessel, dates, users, text, status, origin and Fibu accounts, bracketed by
 * BeginUpdate, CommitUpdate and AbortUpdate. Every setter and update method returns an int outcome
 * code that callers need to check, while the getters return their values directly. The interface
 * extends IDisposable, so holders release an instance with Dispose.
 */
using System;

namespace WeldeVia.Definitions.Anl
{
    /// <summary>
    /// Schnittstelle für einen einzelnen IAB-Beleg
    /// </summary>
    public interface IInvestitionsabzugsbetragBeleg : IDisposable
    {
        #region update

        int BeginUpdate();     
        int CommitUpdate();    
        int AbortUpdate();  

        #endregion

        #region Methoden

        /// <summary>
        /// GetID returns this Beleg's own ulong key, and GetIABID returns a second ulong key
        /// alongside it.
        /// </summary>
        ulong GetID();

        ulong GetIABID();

        bool GetAenderungHauptbeleg();

        int SetAenderungHauptbeleg(bool hauptbeleg);

        ulong GetAenderungHauptbelegID();

        int SetAenderungHauptbelegID(ulong hauptbelegID);
	
	    decimal GetBetrag();

        int SetBetrag(decimal betrag);

        IABBelegBuchungsschluessel GetBuchungsschluessel();

        int SetBuchungsschluessel(IABBelegBuchungsschluessel buchungsschluessel);

        DateTime GetDatum();

        int SetDatum(DateTime datum);

        DateTime GetBuchDatum();

        int SetBuchDatum(DateTime buchDatum);

        string GetErfasser();

        int SetErfasser(string erfasser);

        DateTime GetErfassungsdatum();

        int SetErfassungsdatum(DateTime erfassungsdatum);

        string GetLetzterAenderer();

        int SetLetzterAenderer(string aenderer);

        DateTime GetLetzteAenderungDatum();

        int SetLetzteAenderungDatum(DateTime aenderung);

        DateTime GetFibuVerbuchtDatum();

        int SetFibuVerbuchtDatum(DateTime fibuVerbuchtDatum);

        string GetBuchungstext();

        int SetBuchungstext(string buchungstext);

        BewegungStatus GetBelegStatus();

        int SetBelegStatus(BewegungStatus status);

        BewegungHerkunft GetBelegHerkunft();

        int SetBelegHerkunft(BewegungHerkunft herkunft);

        /// <summary>
        /// FibuKonto and FibuGegenkonto are decimal here, unlike the ulong FibuKonto of
        /// IWirtschaftsgut.
        /// </summary>
        decimal GetFibuKonto();

        int SetFibuKonto(decimal konto);

        decimal GetFibuGegenkonto();

        int SetFibuGegenkonto(decimal gegenkonto);

        #endregion
    }
}
