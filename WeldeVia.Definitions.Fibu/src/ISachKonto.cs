using System;
using System.Collections.Generic;

namespace WeldeVia.Definitions.Fibu
{
    /// <summary>
    /// Ledger account view of an IKonto.
    /// </summary>
    public interface ISachKonto : IDisposable
    {
        string KtoTaxonomyID { get; }
        KontoBilanzBereich BilanzBereich { get; }
        /// <summary>
        /// Simple reduces the result to balance sheet vs. profit and loss; the EUER variant also
        /// looks at the cash-basis setting.
        /// </summary>
        KontoBilanzBereichV2 GetBilanzBereichSimple();
        KontoBilanzBereichV2 GetBilanzBereichConsiderEUER();

        /// <summary>
        /// Hat das Konto eine Steuerautomatik?
        /// </summary>
        bool HasSteuerautomatik();
        Steuersatz? GetSteuersatz(DateTime gueltigAm);

        bool IsKundenVerdichtungskonto();
        bool IsLieferantenVerdichtungskonto();

        /// <summary>
        /// Ist dieses Konto ein Finanzkonto (bspw. Bankkonto)?
        /// </summary>
        bool IsFinanzkonto();

        /// <summary>
        /// Ist dieses Konto ein Steuerkonto (bspw. Umsatzsteuerkonto)?
        /// </summary>
        bool IsSteuerkonto();

        /// <summary>
        /// Ist dieses Konto ein Kassenkonto (bspw. 1600 bzw. 1000)?
        /// </summary>
        bool IsKassenkonto();

        /// <summary>
        /// Unterkonten des Kontos; Unterkonto 0 steht für das Konto selbst.
        /// </summary>
        IEnumerable<Unterkonto> GetUnterkonten();
    }
}
