using System.Collections.Generic;

namespace WeldeVia.Definitions.Anl
{
    /// <summary>
    /// VortragAKHKAbzug
    /// </summary>
    public class VortragAKHKAbzug
    {
        /// <summary>
        /// Typ
        /// </summary>
        public AKHKAbzugArt Typ { get; set; }
        /// <summary>
        /// DarstellungsArt
        /// </summary>
        public AKHKAbzugDarstellung DarstellungsArt { get; set; }
        /// <summary>
        /// BetragVortrag
        /// </summary>
        public decimal BetragVortrag { get; set; }
        /// <summary>
        /// BetragKumulierteAufloesung
        /// </summary>
        public decimal BetragKumulierteAufloesung { get; set; }
    }

    /// <summary>
    /// VortragFoerderung
    /// </summary>
    public class VortragFoerderung
    {
        /// <summary>
        /// NummerFoerdergeber
        /// </summary>
        public ulong NummerFoerdergeber { get; set; }
        /// <summary>
        /// NameFoerdergeber
        /// </summary>
        public string NameFoerdergeber { get; set; }
        /// <summary>
        /// GefoerderteAKHK
        /// </summary>
        public decimal GefoerderteAKHK { get; set; }
        /// <summary>
        /// KumulierteAufgeloesteFoerderung
        /// </summary>
        public decimal KumulierteAufgeloesteFoerderung { get; set; }
    }

    /// <summary>
    /// Verwaltung für VortragSonderAfA
    ///</summary>
    public class VortragSonderAfA
    {
        /// <summary>
        /// VortragSonderAfA
        /// </summary>
        public VortragSonderAfA()
        {
            // Starts empty rather than null so callers can add yearly values without a null check.
            JahresWerte = new List<decimal>();
        }
        /// <summary>
        /// Eigenschaft Art
        /// </summary>
        public SonderAfAArt Art { get; set; }
        /// <summary>
        /// Eigenschaft Bgz
        /// </summary>
        public int BGZ { get; set; }
        /// <summary>
        /// Eigenschaft Bezeichnung
        /// </summary>
        public string Bezeichnung { get; set; }
        /// <summary>
        /// Eigenschaft Text
        /// </summary>
        public string Text { get; set; }
        /// <summary>
        /// Eigenschaft Prozentsatz SonderAfA
        /// </summary>
        public double SonderAfASatz { get; set; }
        /// <summary>
        /// Eigenschaft gesamtvolumen
        /// </summary>
        public decimal GesamtVolumen { get; set; }
        /// <summary>
        /// Eigenschaft jahreswerte
        /// </summary>
        public List<decimal> JahresWerte { get; set; }
    }
}
