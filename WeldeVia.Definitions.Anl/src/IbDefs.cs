/*
 * Declares IIabAnschaffung and IInvestitionsabzugsbetrag, whose methods report outcomes as int
 * codes and hand objects and some strings back through out parameters. An
 * IInvestitionsabzugsbetrag exposes its IIabAnschaffung entries per wirtschaftsjahr, addressed
 * either by uint index or by string id.
 */
using System;

namespace WeldeVia.Definitions.Anl
{
    public interface IIabAnschaffung : IDisposable
    {
        /// <summary>
        /// Both interfaces declare the same BeginUpdate, CommitUpdate and AbortUpdate methods; the
        /// declarations alone set no call order.
        /// </summary>
        int BeginUpdate();
        int CommitUpdate();
        int AbortUpdate();

        string GetId();
        DateTime GetDatum();
        /// <summary>
        /// GetWg returns its IWirtschaftsgut through an out parameter with an int result, unlike
        /// the neighbouring getters, which return their values directly.
        /// </summary>
        int GetWg(out IWirtschaftsgut wg);
        decimal GetAKHK();
        decimal GetBetrag();
        bool GetBewegungAmWgHinterlegen();
        decimal GetBewegungAmWgBetrag();
        bool GetPrivateNutzung();
        int SetPrivateNutzung(bool privat);
        bool GetKorrekturenVorgenommen();
        int SetKorrekturenVorgenommen(bool vorgenommen);

        /// <summary>
        /// The parameter types, in order, match the getters GetDatum through GetBewegungAmWgBetrag
        /// and the first six parameters of AnschaffungHinzufuegen.
        /// </summary>
        int Set(DateTime datum,
            IWirtschaftsgut wg,
            decimal akhk,
            decimal betrag,
            bool belegAmWgHinterlegen,
            decimal belegAmWgBetrag);

        int VerknuepfeMitBewegung(IWirtschaftsgut wg, IBewegung bewegung);
    }

    /// <summary>
    /// Interface für InvestitionsabzugsbetragItem
    /// </summary>
    public interface IInvestitionsabzugsbetrag : IDisposable
    {
        int BeginUpdate();
        int CommitUpdate();
        int AbortUpdate();

        string GetEindeutigeID();

        /// <summary>
        /// Like GetWg, GetFremdID uses an out string with an int result, while GetEindeutigeID
        /// returns its string directly.
        /// </summary>
        int GetFremdID(out string fremdId);

        int SetFremdID(string fremdId);

        string GetBezeichnung();
        int SetBezeichnung(string bezeichnung);

        DateTime GetBildungsdatum();
        int SetBildungsdatum(DateTime bildungsdatum);

        DateTime GetAltbestandAngelegtInWJVon();
        int SetAltbestandAngelegtInWJVon(DateTime wjVon);

        /// <summary>
        /// Year-dependent values are keyed by a uint wirtschaftsjahr, and the three Anzahl methods
        /// report how many years hold entries of each kind.
        /// </summary>
        decimal GetVoraussichtlicheAKHK(uint wirtschaftsjahr);
        int SetVoraussichtlicheAKHK(uint wirtschaftsjahr, decimal voraussichtlicheAKHK);

        decimal GetBildungBetrag(uint wirtschaftsjahr);
        int SetBildungBetrag(uint wirtschaftsjahr, decimal betrag);

        uint GetBildungAnzahlWirtschaftsjahre();

        uint GetAnschaffungAnzahlWirtschaftsjahre();

        /// <summary>
        /// Counts the entries of one year, which GetAnschaffung and AnschaffungAufheben address by
        /// uint index.
        /// </summary>
        uint GetAnschaffungenAnzahl(uint wirtschaftsjahr);

        int GetAnschaffung(uint wirtschaftsjahr,
            uint index,
            out IIabAnschaffung anschaffung);

        int GetAnschaffungById(uint wirtschaftsjahr,
            string id,
            out IIabAnschaffung anschaffung);

        /// <summary>
        /// Hands back both the new IIabAnschaffung and a string id through out parameters.
        /// </summary>
        int AnschaffungHinzufuegen(DateTime anschaffungDatum,
            IWirtschaftsgut wirtschaftsgut,
            decimal tatsaechlicheAKHK,
            decimal anschaffungBetrag,
            bool bewegungAmWirtschaftsgutHinterlegen,
            decimal bewegungAmWirtschaftsgutBetrag,
            out IIabAnschaffung anschaffung,
            out string id);

        /// <summary>
        /// The removal variants, by index and by id, both take the rueckgaengigmachungAufheben
        /// flag.
        /// </summary>
        int AnschaffungAufheben(uint wirtschaftsjahr,
            uint index,
            bool rueckgaengigmachungAufheben);

        int AnschaffungAufhebenById(uint wirtschaftsjahr,
            string id,
            bool rueckgaengigmachungAufheben);

        uint GetRueckgaengigmachungAnzahlWirtschaftsjahre();

        DateTime GetRueckgaengigmachungDatum(uint wirtschaftsjahr);

        decimal GetRueckgaengigmachungAKHK(uint wirtschaftsjahr);

        decimal GetRueckgaengigmachungBetrag(uint wirtschaftsjahr);

        int Rueckgaengigmachung(uint wirtschaftsjahr, DateTime datum, decimal akhk, decimal betrag);

        int RueckgaengigmachungAufheben(uint wirtschaftsjahr);

        int GetWert(uint wirtschaftsjahr,
                    IabWert wertArt,
                    out decimal wert);

        uint GetVollstaendigeAufloesungWJ();

        uint GetInvestitionszeitraumEndeWJ();

        /// <summary>
        /// Unlike the other year parameters, which are uint, this returns the year number as a
        /// signed int.
        /// </summary>
        int GetWirtschaftsjahrNummerByDatum(DateTime datum);

        /// <summary>
        /// Takes a uint index, alongside the count returned by GetAnzahlIABBelege.
        /// </summary>
        int GetIABBeleg(uint index, out IInvestitionsabzugsbetragBeleg iabBeleg);

        uint GetAnzahlIABBelege();

        string GetErfasser();
        DateTime GetErfassungDatum();

        string GetLetzterAenderer();
        DateTime GetLetzteAenderungDatum();
    }
}
