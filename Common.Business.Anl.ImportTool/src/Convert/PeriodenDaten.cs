/*
 * Holds one period row of asset data and moves it between an import source and the asset software,
 * for one Wirtschaftsgut, one Wirtschaftsjahr and one AfA-Variante. ReadDataRow fills the
 * properties from a CSV or software row and normalises the useful life and the GWG depreciation
 * types. ImportToSoftware then writes everything between BeginUpdate and CommitUpdate: master
 * settings first, then year values, special items, special depreciation and bookings.
 * CompareToSoftware briefly merges the useful-life fields around the base comparison, and
 * GetValueFromSoftware supplies the software-side value for each column ID. Static tables convert
 * depreciation and rounding types to their import strings and back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dorrinex.BusinessModel.Anl.AnlConnect;
using Common.Business.Anl.ImportTool.Configuration;
using Common.Business.Anl.ImportTool.IndividualSoftwareHacks;
using Common.Business.Anl.ImportTool.Properties;
using Common.Business.Anl.ImportTool.Validation;
using WeldeVia.Definitions.Anl;
using IAnlWirtschaftsjahr = WeldeVia.Definitions.Anl.IAnlWirtschaftsjahr;
using IWirtschaftsgut = WeldeVia.Definitions.Anl.IWirtschaftsgut;
using IBewegung = WeldeVia.Definitions.Anl.IBewegung;

namespace Common.Business.Anl.ImportTool.Convert
{
    /// <summary>
    /// Period data row stored in the "PeriodenDaten" table through the VistaDBObject base. Its
    /// figures belong to one Wirtschaftsgut, identified by UniqueWGId, in one Wirtschaftsjahr.
    /// Values are nullable, so "not supplied" (null) stays distinct from an explicit zero. Most
    /// import steps below write a value only when it is non-null, which leaves the software's
    /// current value in place when a column is missing.
    /// </summary>
    class PeriodenDaten : VistaDBObject
    {
        /// <summary>
        /// Returned by both the static TABLE_NAME and the instance TableName, so the two names
        /// always agree.
        /// </summary>
        const string _TABLE_NAME = "PeriodenDaten";
        /// <summary>
        /// Marker stored in place of an explicit zero manual AfA amount, because a stored zero is
        /// read back as "no manual amount". ImportToSoftware writes this marker when AfAManuell is
        /// 0. GetValueFromSoftware turns the marker back into 0 and a stored zero into null.
        /// Example: import 0 → stored 0.0001 → compared as 0. Import null → nothing written, or 0
        /// under the overwrite setting → compared as null.
        /// </summary>
        private static readonly decimal GETIPPTE_NULL = 0.0001M;

        /// <summary>
        /// Column map for the table. Each entry pairs a table column with a property name and an
        /// SQL type, and GetCols hands this array to the base class. The first entry is the
        /// identity primary key under PRIMARY_KEY, bound to AutoID. The WG_ID entry is flagged so
        /// that a difference counts as an error during validation. VALIDATION_MESSAGE carries the
        /// text collected by AddValidationMessage.
        /// </summary>
        static readonly VistaDBCol[] _columns =
        {
            new VistaDBCol(PRIMARY_KEY, "AutoID", "BigInt NOT NULL IDENTITY (1, 1)", 1),      
            new VistaDBCol("WG_ID", "UniqueWGId", "BigInt", 1, true, false, VistaDBCol.ValidationTypeEnum.DifferenceCausesError),
            new VistaDBCol("AFAVAR_NUMMER", "Variante", "BigInt"),
            new VistaDBCol("WJ_ID", "WirtschaftsJahrID", "BigInt"),
            new VistaDBCol("PER_BEGIN_DATE", "PeriodenBeginn", "DateTime"),
            new VistaDBCol("PER_END_DATE", "PeriodenEnde", "DateTime"),
            new VistaDBCol("PER_AFAART", "AfAArt", "Text"),
            new VistaDBCol("PER_RUNDUNG", "Rundung", "Text"),
            new VistaDBCol("PER_NUTZUNGSDAUER_JAHRE", "NutzungsdauerJahre", "Float"),
            new VistaDBCol("PER_NUTZUNGSDAUER_MONATE", "NutzungsdauerMonate", "BigInt"),
            new VistaDBCol("PER_RESTNUTZUNGSDAUER_JAHRE", "RestNutzungsdauerJahre", "Float"),
            new VistaDBCol("PER_RESTNUTZUNGSDAUER_MONATE", "RestNutzungsdauerMonate", "BigInt"),
            new VistaDBCol("PER_AFASATZ", "AfASatz", "Float"),
            new VistaDBCol("PER_ERINNERUNGSWERT", "Erinnerungswert", "Money"),   
            new VistaDBCol("PER_ERINNERUNGSWERT_VARIABLE", "ErinnerungswertVariable", "Text"),    

            new VistaDBCol("PER_AKHK_BEGINN", "AKHKBeginn", "Money"),
            new VistaDBCol("PER_AKHK_ZUGAENGE", "AKHKZugang", "Money"),
            new VistaDBCol("PER_AKHK_ABGAENGE", "AKHKAbgang", "Money"),
            new VistaDBCol("PER_AKHK_UMBUCHAB", "AKHKUmbuchAb", "Money"),
            new VistaDBCol("PER_AKHK_UMBUCHZU", "AKHKUmbuchZu", "Money"),
            new VistaDBCol("PER_AKHK_UMBUCH", "AKHKUmbuch", "Money"),
            new VistaDBCol("PER_AKHK_ENDE", "AKHKEnde", "Money"),

            new VistaDBCol("PER_BW_BEGINN", "BWBeginn", "Money"),
            new VistaDBCol("PER_BW_ZUGAENGE", "BWZugang", "Money"),
            new VistaDBCol("PER_BW_ABGAENGE", "BWAbgang", "Money"),
            new VistaDBCol("PER_BW_UMBUCHAB", "BWUmbuchAb", "Money"),
            new VistaDBCol("PER_BW_UMBUCHZU", "BWUmbuchZu", "Money"),
            new VistaDBCol("PER_BW_ZUSCHR", "BWZuschr", "Money"),
            new VistaDBCol("PER_BW_ENDE", "BWEnde", "Money"),

            new VistaDBCol("PER_AFA_BEGINN", "AfABeginn", "Money"),
            new VistaDBCol("PER_AFA_ZUGANG", "AfAZugang", "Money"),
            new VistaDBCol("PER_AFA_ABGANG", "AfAAbgang", "Money"),
            new VistaDBCol("PER_AFA_ZUSCHR", "AfAZuschr", "Money"),
            new VistaDBCol("PER_AFA_UMBUCH", "AfAUmbuch", "Money"),
            new VistaDBCol("PER_AFA_UMBUCH_AB", "AfAUmbuchungAb", "Money"),
            new VistaDBCol("PER_AFA_UMBUCH_ZU", "AfAUmbuchungZu", "Money"),
            new VistaDBCol("PER_AFA_ENDE", "AfAEnde", "Money"),
            new VistaDBCol("PER_AFA_MANUELL", "AfAManuell", "Money"),
            new VistaDBCol("PER_AFA_MANUELL_VORTRAG_JAHRESWECHSEL", "AfAManuellVortragJahreswechsel", "Text"),
            new VistaDBCol("PER_AFA_MANUELL_MODUS_BERECHNUNG", "AfAManuellModusBerechnung", "Text"),

            new VistaDBCol("PER_TEILWERT_AFA_BEGINN", "TeilwertAfABeginn", "Money"),

            new VistaDBCol("PER_STANDORT_NUMMER", "StandortNummer", "BigInt"),
            new VistaDBCol("PER_STANDORT_BEZEICHNUNG", "StandortBezeichnung", "Text"),
            new VistaDBCol("PER_KOSTENSTELLE_NUMMER", "KostenStelleNummer", "BigInt"),
            new VistaDBCol("PER_KOSTENSTELLE_BEZEICHNUNG", "KostenStelleBezeichnung", "Text"),
            new VistaDBCol("PER_KOSTENTRAEGER_NUMMER", "KostenTraegerNummer", "Text"),
            new VistaDBCol("PER_KOSTENTRAEGER_BEZEICHNUNG", "KostenTraegerBezeichnung", "Text"),

            new VistaDBCol("PER_SAFA_BEGINN", "SAfABeginn", "Money"),
            new VistaDBCol("PER_SAFA_LFD_WJ", "SAfALfdWj", "Money"),
            new VistaDBCol("PER_SAFA_AUFL_WJ", "SAfAAuflWj", "Money"),
            new VistaDBCol("PER_SAFA_AUFL_WJ_MANUELL", "SAfAAuflWjManuell", "Money"),
            new VistaDBCol("PER_SAFA_VOLUMEN_MANUELL", "SAfAVolumenManuell", "Money"),
            new VistaDBCol("PER_SAFA_ENDE", "SAfAEnde", "Money"),

            new VistaDBCol("PER_STILLE_RESERVEN_AKHK_BEGINN", "StilleReservenAKHKBeginn", "Money"),
            new VistaDBCol("PER_STILLE_RESERVEN_AKHK_ENDE", "StilleReservenAKHKEnde", "Money"),
            new VistaDBCol("PER_STILLE_RESERVEN_BW_BEGINN", "StilleReservenBWBeginn", "Money"),
            new VistaDBCol("PER_STILLE_RESERVEN_BW_ENDE", "StilleReservenBWEnde", "Money"),
            new VistaDBCol("PER_STILLE_RESERVEN_AUFL", "StilleReservenAufl", "Money"),
            new VistaDBCol("PER_STILLE_RESERVEN_AUFL_MANUELL", "StilleReservenAuflManuell", "Money"),

            new VistaDBCol("PER_ZUSCHUSS_AKHK_BEGINN", "ZuschussAKHKBeginn", "Money"),
            new VistaDBCol("PER_ZUSCHUSS_AKHK_ENDE", "ZuschussAKHKEnde", "Money"),
            new VistaDBCol("PER_ZUSCHUSS_BW_BEGINN", "ZuschussBWBeginn", "Money"),
            new VistaDBCol("PER_ZUSCHUSS_BW_ENDE", "ZuschussBWEnde", "Money"),
            new VistaDBCol("PER_ZUSCHUSS_AUFL", "ZuschussAufl", "Money"),
            new VistaDBCol("PER_ZUSCHUSS_AUFL_MANUELL", "ZuschussAuflManuell", "Money"),

            new VistaDBCol("PER_INDIVAKHKABZUG_AKHK_BEGINN", "IndividuellerAKHKAbzugAKHKBeginn", "Money"),
            new VistaDBCol("PER_INDIVAKHKABZUG_AKHK_ENDE", "IndividuellerAKHKAbzugAKHKEnde", "Money"),
            new VistaDBCol("PER_INDIVAKHKABZUG_BW_BEGINN", "IndividuellerAKHKAbzugBWBeginn", "Money"),
            new VistaDBCol("PER_INDIVAKHKABZUG_BW_ENDE", "IndividuellerAKHKAbzugBWEnde", "Money"),
            new VistaDBCol("PER_INDIVAKHKABZUG_AUFL", "IndividuellerAKHKAbzugAufl", "Money"),
            new VistaDBCol("PER_INDIVAKHKABZUG_AUFL_MANUELL", "IndividuellerAKHKAbzugAuflManuell", "Money"),

            new VistaDBCol("PER_IAB_AKHK_BEGINN", "IABAKHKBeginn", "Money"),
            new VistaDBCol("PER_IAB_AKHK_ENDE", "IABAKHKEnde", "Money"),
            new VistaDBCol("PER_IAB_BW_BEGINN", "IABBWBeginn", "Money"),
            new VistaDBCol("PER_IAB_BW_ENDE", "IABBWEnde", "Money"),
            new VistaDBCol("PER_IAB_AUFL", "IABAufl", "Money"),
            new VistaDBCol("PER_IAB_AUFL_MANUELL", "IABAuflManuell", "Money"),

            new VistaDBCol("PER_DARSTELLUNG_INDIV_AKHK_ABZUG", "DarstellungIndivAKHKAbzug", "Text"),
            new VistaDBCol("PER_DARSTELLUNG_ZUSCHUSS", "DarstellungZuschuss", "Text"),

            new VistaDBCol("PER_SOPO_AKHK_ABZUEGE_BEGINN", "SoPoAKHKAbzuegeBeginn", "Money"),
            new VistaDBCol("PER_SOPO_AKHK_ABZUEGE_BILDUNG", "SoPoAKHKAbzuegeBildung", "Money"),
            new VistaDBCol("PER_SOPO_AKHK_ABZUEGE_ABGANG", "SoPoAKHKAbzuegeAbgang", "Money"),
            new VistaDBCol("PER_SOPO_AKHK_ABZUEGE_UMBUCHUNG", "SoPoAKHKAbzuegeUmbuchung", "Money"),
            new VistaDBCol("PER_SOPO_AKHK_ABZUEGE_AUFLOESUNG", "SoPoAKHKAbzuegeAufloesung", "Money"),
            new VistaDBCol("PER_SOPO_AKHK_ABZUEGE_ENDE", "SoPoAKHKAbzuegeEnde", "Money"),

            new VistaDBCol("PER_LIEFERANT", "Lieferant", "BigInt"),
            new VistaDBCol("PER_FESTWERT", "Festwert", "Money"),

            new VistaDBCol("PER_LEISTUNG_SUBSTANZ_GESAMT", "LeistungSubstanzGesamt", "Money"),
            new VistaDBCol("PER_LEISTUNG_SUBSTANZ_MENGE", "LeistungSubstanzMenge", "Money"),
            new VistaDBCol("PER_LEISTUNG_SUBSTANZ_EINHEIT", "LeistungSubstanzEinheit", "Text"),
            new VistaDBCol("PER_LEISTUNG_SUBSTANZ_AUTOM_WECHSEL_LINEAR", "LeistungSubstanzAutomWechselLinear", "Bit"),

            new VistaDBCol("WG_FIBUKONTO", "FibuKonto", "BigInt"),
            new VistaDBCol("WG_ORIGINAL_FIBUKONTO", "OriginalFibuKonto", "BigInt"),
            new VistaDBCol("WG_NUMMER", "WgNummer", "BigInt"),

            new VistaDBCol("VALIDATION_MESSAGE", "ValidationMessage", "Text", 1, true)

        };

        /// <summary>
        /// Two-way table between AfAArt values and import strings. Every lookup uses Array.Find,
        /// which returns the first match, so the order of entries matters. KeineAfaMitA0 appears
        /// twice, and converting it to a string gives "AFAART_KEINE_AFA". The string "AFAART_KEINE"
        /// converts to KeineAfa, because that entry comes first.
        /// </summary>
        static readonly AfAArtStringMapping[] _afaArtStringMapping =
        {
            new AfAArtStringMapping(WeldeVia.Definitions.Anl.AfAArt.KeineAfa, "AFAART_KEINE"),
            new AfAArtStringMapping(WeldeVia.Definitions.Anl.AfAArt.KeineAfaMitA0, "AFAART_KEINE_AFA"),
            new AfAArtStringMapping(WeldeVia.Definitions.Anl.AfAArt.Linear, "AFAART_LINEAR"),
            new AfAArtStringMapping(WeldeVia.Definitions.Anl.AfAArt.LinearFreiProzent, "AFAART_LINEAR_FREI_PROZ"),
            new AfAArtStringMapping(WeldeVia.Definitions.Anl.AfAArt.DegrAutomatisch, "AFAART_DEGR_AUTOM"),
            new AfAArtStringMapping(WeldeVia.Definitions.Anl.AfAArt.DegrManuell, "AFAART_DEGR_MAN"),
            new AfAArtStringMapping(WeldeVia.Definitions.Anl.AfAArt.LinearVoll, "AFAART_LINEAR_VOLL"),
            new AfAArtStringMapping(WeldeVia.Definitions.Anl.AfAArt.KeineAfaMitA0, "AFAART_KEINE"),
            new AfAArtStringMapping(WeldeVia.Definitions.Anl.AfAArt.LinearGebaeude1, "AFAART_LIN_GEB_1"),
            new AfAArtStringMapping(WeldeVia.Definitions.Anl.AfAArt.LinearGebaeude2, "AFAART_LIN_GEB_2"),
            new AfAArtStringMapping(WeldeVia.Definitions.Anl.AfAArt.LinearGebaeude3, "AFAART_LIN_GEB_3"),
            new AfAArtStringMapping(WeldeVia.Definitions.Anl.AfAArt.LinearGebaeude4, "AFAART_LIN_GEB_4"),
            new AfAArtStringMapping(WeldeVia.Definitions.Anl.AfAArt.DegrGebaeude1, "AFAART_DEGR_GEB_1"),
            new AfAArtStringMapping(WeldeVia.Definitions.Anl.AfAArt.DegrGebaeude2, "AFAART_DEGR_GEB_2"),
            new AfAArtStringMapping(WeldeVia.Definitions.Anl.AfAArt.DegrGebaeude3, "AFAART_DEGR_GEB_3"),
            new AfAArtStringMapping(WeldeVia.Definitions.Anl.AfAArt.DegrGebaeude4, "AFAART_DEGR_GEB_4"),
            new AfAArtStringMapping(WeldeVia.Definitions.Anl.AfAArt.DegrGebaeude5, "AFAART_DEGR_GEB_5"),
            new AfAArtStringMapping(WeldeVia.Definitions.Anl.AfAArt.Manuell, "AFAART_MANUELL"),
            new AfAArtStringMapping(WeldeVia.Definitions.Anl.AfAArt.FestwertDegr, "AFAART_FESTWERT_DEGR"),
            new AfAArtStringMapping(WeldeVia.Definitions.Anl.AfAArt.FestwertLinear, "AFAART_FESTWERT_LINEAR"),
            new AfAArtStringMapping(WeldeVia.Definitions.Anl.AfAArt.LeistungsAfa, "AFAART_LEISTUNGS_AFA"),
            new AfAArtStringMapping(WeldeVia.Definitions.Anl.AfAArt.SubstanzAfa, "AFAART_SUBSTANZ_AFA"),
            new AfAArtStringMapping(WeldeVia.Definitions.Anl.AfAArt.GwgAbgangsfiktion, "AFAART_GWG_ABGANGSFIKTION"),
            new AfAArtStringMapping(WeldeVia.Definitions.Anl.AfAArt.Gwg, "AFAART_GWG"),
            new AfAArtStringMapping(WeldeVia.Definitions.Anl.AfAArt.GwgPoolAbgangsfiktion, "AFAART_GWG_POOL_ABGANGSFIKTION"),
            new AfAArtStringMapping(WeldeVia.Definitions.Anl.AfAArt.GwgPool, "AFAART_GWG_POOL"),
            new AfAArtStringMapping(WeldeVia.Definitions.Anl.AfAArt.ArithmetischDegressiv, "AFAART_ARITHMETISCH_DEGRESSIV"),
            new AfAArtStringMapping(WeldeVia.Definitions.Anl.AfAArt.Sanierung7h7i, "AFAART_SANIERUNG_7H7I")
        };

        /// <summary>
        /// Maps RundungsArt values to display names for ConverWeldeViaRundungString.
        /// ImportToSoftware and GetValueFromSoftware do not use this table; they go through
        /// EnumToDorrinexIDConverter.RundungConverter.
        /// </summary>
        static readonly RundungStringMapping[] _rundungStringMapping =
        {
            new RundungStringMapping(RundungsArt.Abrunden, "Abrunden"),
            new RundungStringMapping(RundungsArt.Aufrunden, "Aufrunden"),
            new RundungStringMapping(RundungsArt.Kaufmaennisch, "Kaufmännisch"),
            new RundungStringMapping(RundungsArt.Keine, "Keine"),
            new RundungStringMapping(RundungsArt.Optimiert, "Optimiert")
        };

        /// <summary>
        /// Sets only the per-run unique asset id. Every other property stays null or default until
        /// ReadDataRow or a direct assignment fills it.
        /// </summary>
        public PeriodenDaten(ulong uniqueWgID) {
            _uniqueWGId = uniqueWgID;
        }

        // ReSharper disable InconsistentNaming
        #region Columns

        public static string TABLE_NAME
        {
            get { return _TABLE_NAME; }
        }

        /// <summary>
        /// Primary key column name; the first column-map entry binds it to the AutoID property.
        /// </summary>
        public static string PRIMARY_KEY
        {
            get { return "PER_AUTO_ID"; }
        }

        /// <summary>
        /// The key the base class sees is backed by AutoID, so setting either one changes both.
        /// </summary>
        public override ulong PrimaryKey { get { return AutoID; } set { AutoID = value; } }

        public override string PrimaryKeyColumn { get { return PRIMARY_KEY; } }

        internal static VistaDBCol[] Columns { get { return _columns; } }

        public ulong AutoID { get; set; }

        /// <summary>
        /// Null until read. ReadDataRow fills it from its afaVariante argument when the row itself
        /// supplied no variant.
        /// </summary>
        public ulong? Variante { get; set; }
        public ulong WirtschaftsJahrID { get; set; }

        public DateTime? PeriodenBeginn { get; set; }
        public DateTime? PeriodenEnde { get; set; }


        // Eindeutige Id eines WG, bezogen auf alle Importfile Zeilen des jew. Lauf
        ulong _uniqueWGId;            
        /// <summary>
        /// Backed by _uniqueWGId, which the constructor sets.
        /// </summary>
        public ulong UniqueWGId { get { return _uniqueWGId; } set { _uniqueWGId = value; } }

        /// <summary>
        /// Import string such as "AFAART_LINEAR", converted to the AfAArt enum through
        /// _afaArtStringMapping. ReadDataRow and ChangeGWGAbgangsfiktionAutomatisch may switch it
        /// between the plain GWG strings and their Abgangsfiktion strings.
        /// </summary>
        public string AfAArt { get; set; }
        public string Rundung { get; set; }
        /// <summary>
        /// Useful life in years; it may be fractional. ImportToSoftware converts it to months with
        /// Math.Round(years × 12) and adds NutzungsdauerMonate, so 2.5 years plus 3 months becomes
        /// 33 months.
        /// </summary>
        public decimal? NutzungsdauerJahre { get; set; }
        public uint? NutzungsdauerMonate { get; set; }
        /// <summary>
        /// Remaining life. ImportRestnutzungsdauer combines it with RestNutzungsdauerMonate, with a
        /// special rule for GWG pool types.
        /// </summary>
        public decimal? RestNutzungsdauerJahre { get; set; }
        public uint? RestNutzungsdauerMonate { get; set; }
        /// <summary>
        /// Passed unchanged to SetAfASatz. On comparison the software value is rounded to two
        /// decimals.
        /// </summary>
        public double? AfASatz { get; set; }
        /// <summary>
        /// Explicit residual value. When it is null, ErinnerungswertVariable may supply 0, 1 or
        /// 0.51 in ImportToSoftware. The value is capped at a positive BWEnde when there is no
        /// disposal.
        /// </summary>
        public decimal? Erinnerungswert { get; set; }
        public string ErinnerungswertVariable { get; set; }

        /// <summary>
        /// Acquisition and production cost figures (AKHK) for the year: start, additions,
        /// disposals, transfers out and in, net transfer, and end. The start value may be moved
        /// into AKHKZugang by ConvertBeginnZugangWerte.
        /// </summary>
        public decimal? AKHKBeginn { get; set; }
        public decimal? AKHKZugang { get; set; }
        public decimal? AKHKAbgang { get; set; }
        public decimal? AKHKUmbuchZu { get; set; }
        public decimal? AKHKUmbuchAb { get; set; }
        public decimal? AKHKUmbuch { get; set; }
        public decimal? AKHKEnde { get; set; }

        /// <summary>
        /// Book value (BW) figures for the same movements. BWBeginn is cleared and BWZugang
        /// increased when the acquisition falls inside the year.
        /// </summary>
        public decimal? BWBeginn { get; set; }
        public decimal? BWZugang { get; set; }
        public decimal? BWAbgang { get; set; }
        public decimal? BWUmbuchAb { get; set; }
        public decimal? BWUmbuchZu { get; set; }

        public decimal? BWZuschr { get; set; }
        public decimal? BWEnde { get; set; }

        /// <summary>
        /// Accumulated AfA figures. AfAEnde is written as the year's AfA amount, and AfAZugang goes
        /// both to the year values and to an addition booking.
        /// </summary>
        public decimal? AfABeginn { get; set; }
        public decimal? AfAZugang { get; set; }
        public decimal? AfAAbgang { get; set; }
        public decimal? AfAZuschr { get; set; }
        public decimal? AfAUmbuch { get; set; }
        public decimal? AfAUmbuchAb { get; set; }
        public decimal? AfAUmbuchZu { get; set; }
        public decimal? AfAEnde { get; set; }

        /// <summary>
        /// Manual AfA amount and its two settings strings. The strings are matched against fixed
        /// "PER_AFA_MANUELL_..." identifiers in ImportToSoftware.
        /// </summary>
        public decimal? AfAManuell { get; set; }
        public string AfAManuellVortragJahreswechsel { get; set; }
        public string AfAManuellModusBerechnung { get; set; }

        public decimal? TeilwertAfABeginn { get; set; }

        /// <summary>
        /// Special depreciation (SAfA) figures, applied by ImportSonderAfA only when the asset has
        /// a SonderAfA object.
        /// </summary>
        public decimal? SAfABeginn { get; set; }
        public decimal? SAfALfdWj { get; set; }
        public decimal? SAfAAuflWj { get; set; }
        public decimal? SAfAAuflWjManuell { get; set; }
        public decimal? SAfAVolumenManuell { get; set; }
        public decimal? SAfAEnde { get; set; }
        /// <summary>
        /// SoPo deduction figures. The import never writes them; GetValueFromSoftware compares them
        /// only under Brutto display.
        /// </summary>
        public decimal? SoPoAKHKAbzuegeBeginn { get; set; }
        public decimal? SoPoAKHKAbzuegeBildung { get; set; }
        public decimal? SoPoAKHKAbzuegeAbgang { get; set; }
        public decimal? SoPoAKHKAbzuegeUmbuchung { get; set; }
        public decimal? SoPoAKHKAbzuegeAufloesung { get; set; }
        public decimal? SoPoAKHKAbzuegeEnde { get; set; }

        /// <summary>
        /// Start and end AKHK/BW values plus dissolution amounts for the four special item types:
        /// StilleReserven, Zuschuss, IndividuellerAKHKAbzug and IAB. Start values feed
        /// carry-forward deductions, and start/end pairs feed ImportSoPoAufloesung.
        /// </summary>
        public decimal? StilleReservenAKHKBeginn { get; set; }
        public decimal? StilleReservenAKHKEnde { get; set; }

        public decimal? StilleReservenBWBeginn { get; set; }
        public decimal? StilleReservenBWEnde { get; set; }

        public decimal? StilleReservenAufl { get; set; }
        public decimal? StilleReservenAuflManuell { get; set; }

        public decimal? ZuschussAKHKBeginn { get; set; }
        public decimal? ZuschussAKHKEnde { get; set; }

        public decimal? ZuschussBWBeginn { get; set; }
        public decimal? ZuschussBWEnde { get; set; }

        public decimal? ZuschussAufl { get; set; }
        public decimal? ZuschussAuflManuell { get; set; }

        public decimal? IndividuellerAKHKAbzugAKHKBeginn { get; set; }
        public decimal? IndividuellerAKHKAbzugAKHKEnde { get; set; }

        public decimal? IndividuellerAKHKAbzugBWBeginn { get; set; }
        public decimal? IndividuellerAKHKAbzugBWEnde { get; set; }

        public decimal? IndividuellerAKHKAbzugAufl { get; set; }
        public decimal? IndividuellerAKHKAbzugAuflManuell { get; set; }

        public decimal? IABAKHKBeginn { get; set; }
        public decimal? IABAKHKEnde { get; set; }

        public decimal? IABBWBeginn { get; set; }
        public decimal? IABBWEnde { get; set; }

        public decimal? IABAufl { get; set; }
        public decimal? IABAuflManuell { get; set; }

        /// <summary>
        /// Display options as import strings ("PER_DARSTELLUNG_ART_..."). Unknown or empty strings
        /// become Keine.
        /// </summary>
        public string DarstellungIndivAKHKAbzug { get; set; }
        public string DarstellungZuschuss { get; set; }

        /// <summary>
        /// Master-data numbers written through StammDaten. A null number is written as 0 only when
        /// OverwriteDataIfImportDataIsEmpty is true.
        /// </summary>
        public ulong? StandortNummer { get; set; }
        public string StandortBezeichnung { get; set; }

        public ulong? KostenStelleNummer { get; set; }
        public string KostenStelleBezeichnung { get; set; }

        public ulong? KostenTraegerNummer { get; set; }
        public string KostenTraegerBezeichnung { get; set; }

        /// <summary>
        /// Account number. For CSV input, ReadDataRow copies it into OriginalFibuKonto.
        /// </summary>
        public ulong? FibuKonto { get; set; }
        public ulong? OriginalFibuKonto { get; set; }

        public ulong? WgNummer { get; set; }

        public ulong? Lieferant { get; set; }

        public decimal? Festwert { get; set; }

        /// <summary>
        /// Total and quantity for Leistungs/Substanz AfA. They are written as 0 when null, provided
        /// the settings call is reached.
        /// </summary>
        public decimal? LeistungSubstanzGesamt { get; set; }

        public decimal? LeistungSubstanzMenge { get; set; }

        public string LeistungSubstanzEinheit { get; set; }
        public bool LeistungSubstanzAutomWechselLinear { get; set; }

        /// <summary>
        /// Pipe-separated list of notes gathered during import, for example "A|B". Only
        /// AddValidationMessage and ClearValidationMessage change it.
        /// </summary>
        public string ValidationMessage { get; private set; }

        #endregion
        // ReSharper restore InconsistentNaming

        public override VistaDBCol[] GetCols()
        {
            return _columns;
        }

        public override string TableName { get { return _TABLE_NAME; } }

        /// <summary>
        /// Initialisiert die Importdaten aus der Zeile des CSV Files bzw. aus der Software
        /// </summary>
        /// <param name="row">Eine Datenzeil aus dem CSV File oder Datenzeile aus der Software</param>
        /// <param name="afaVariante">Afa Variante</param>
        /// <param name="dataSource">Datenquelle : CSV File, Software, ACF </param>
        public override void ReadDataRow(DataRow row, ulong afaVariante, DataSource dataSource) {
            // Years assumed for a GWG type whose useful life is given only as a zero year value.
            const int defaultNutzungsdauerJahre = 1;

            // The base reads the mapped columns first; every step below post-processes the values
            // it set.
            base.ReadDataRow(row, afaVariante, dataSource);

            // For CSV input, the incoming account is kept as the original before anything can
            // change FibuKonto.
            if (dataSource == DataSource.CsvFile) {
                OriginalFibuKonto = FibuKonto;
            }

            // A variant read from the row wins. An afaVariante of 0 means no fallback variant is
            // given.
            if (!Variante.HasValue && afaVariante != 0) {
                Variante = afaVariante;
            }

            // The years column may hold "years/months", with a slash or a backslash. Example:
            // "50/4" gives NutzungsdauerJahre 50 and NutzungsdauerMonate 4. A part that fails
            // uint.TryParse becomes 0. Text without exactly one separator keeps whatever the base
            // read.
            string nutzdauerString;
            if (row.GetValue(out nutzdauerString, "PER_NUTZUNGSDAUER_JAHRE")) {

                string[] splittedValues = nutzdauerString.Split('\\', '/');
                if (splittedValues.Length == 2) {
                    uint jahre = 0;
                    uint.TryParse(splittedValues[0], out jahre);
                    uint monate = 0;
                    uint.TryParse(splittedValues[1], out monate);
                    NutzungsdauerJahre = jahre;
                    NutzungsdauerMonate = monate;
                }
            }

            // An Abgangsfiktion GWG type becomes its plain type when a positive closing book value
            // remains. With BWEnde null, zero or negative, the type is kept.
            if (!String.IsNullOrEmpty(AfAArt)) {
                switch (AfAArt)
                {
                    case "AFAART_GWG_ABGANGSFIKTION":
                        if (BWEnde.HasValue && BWEnde.Value > 0.0m) {
                            AfAArt = "AFAART_GWG";
                        }

                        break;

                    case "AFAART_GWG_POOL_ABGANGSFIKTION":
                        if (BWEnde.HasValue) {
                            if (BWEnde.Value > 0.0m) {
                                AfAArt = "AFAART_GWG_POOL";
                            }
                        }

                        break;
                }
            }

            // A GWG or GWG-Abgangsfiktion type whose useful life totals zero months gets a
            // default. If only years were supplied, it gets 1 year and the method returns. If only
            // months were supplied, it gets 12 months. Years are rounded before multiplying, so
            // 0.4 years counts as 0 here. When both parts are supplied and total zero, nothing
            // changes.
            if (NutzungsdauerJahre.HasValue || NutzungsdauerMonate.HasValue) {
                if ((NutzungsdauerMonate.GetValueOrDefault() + (uint)Math.Round(NutzungsdauerJahre.GetValueOrDefault()) * 12) == 0) {
                    if ("AFAART_GWG".Equals(AfAArt) || "AFAART_GWG_ABGANGSFIKTION".Equals(AfAArt)) {
                        if (NutzungsdauerJahre.HasValue && !NutzungsdauerMonate.HasValue) {
                            NutzungsdauerJahre = defaultNutzungsdauerJahre;
                            return;
                        }
                        
                        if (!NutzungsdauerJahre.HasValue && NutzungsdauerMonate.HasValue) {
                            NutzungsdauerMonate = 12;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Resetting to null makes the next AddValidationMessage start a fresh list with no leading
        /// separator.
        /// </summary>
        public void ClearValidationMessage() {
            ValidationMessage = null;
        }

        /// <summary>
        /// Adds "|" only when text is already present. Starting from null or "", adding "X" gives
        /// "X", and then adding "Y" gives "X|Y". ValidationMessageContainsTemplate later searches
        /// this text.
        /// </summary>
        public void AddValidationMessage(string message) {
            if (!string.IsNullOrEmpty(ValidationMessage)) {
                ValidationMessage += "|";
            }

            ValidationMessage += message;
        }

        /// <summary>
        /// Returns the first Vortrag booking in the enumeration order. It returns null when none
        /// exists or when that booking is not an IBewegungVortrag.
        /// </summary>
        IBewegungVortrag GetVortragsBewegung(IBewegungenVerwaltung bewegungenVerwaltung) {
            IBewegung bewVortrag = null;
            foreach (IBewegung iter in bewegungenVerwaltung) {
                if (iter.Typ == BuchungTyp.Vortrag) {
                    bewVortrag = iter;
                    break;
                }
            }

            return bewVortrag as IBewegungVortrag;
        }

        /// <summary>
        /// Treats the period as the asset's first when the software's AKHK value at the start of
        /// the fiscal year is not positive (zero or negative).
        /// </summary>
        bool IsFirstPerOnWirtschaftsgut(IWirtschaftsgut wirtschaftsgut, IAnlWirtschaftsjahr wirtschaftsjahr) {
            bool isFirst = true;
            if (wirtschaftsgut.GetWert(AnlWert.AKHK_WJ, wirtschaftsjahr) > 0.0m) {
                isFirst = false;
            }
            return isFirst;
        }

        /// <summary>
        /// Adds one deduction entry of the given type to the carry-forward, but only when the AKHK
        /// start value is present. The cumulative dissolution is AKHK start minus BW start; for
        /// example, 500 and 300 give 200. With no BW start, it is the whole AKHK start. The
        /// parameters hide the properties of the same names, so callers choose which special item
        /// is passed.
        /// </summary>
        void ImportAKHKVortrag(IBewegungVortrag vortrag, AKHKAbzugArt art, decimal? AKHKBeginn, decimal? BWBeginn) {
            if (AKHKBeginn.HasValue) {
                VortragAKHKAbzug a = new VortragAKHKAbzug ();
                a.Typ = art;
                a.BetragVortrag = AKHKBeginn.Value;
                if (BWBeginn.HasValue) {
                    a.BetragKumulierteAufloesung = AKHKBeginn.Value - BWBeginn.Value;
                }
                else {
                    a.BetragKumulierteAufloesung = AKHKBeginn.Value;
                }
                vortrag.AKHKAbzuege.Add (a);
            }
        }

        /// <summary>
        /// Fills the year's carry-forward booking from the start values. It runs when this is the
        /// asset's first period or a Vortrag booking already exists. Amounts are only ever written
        /// into an existing Vortrag booking; none is created here. It always returns 0.
        /// </summary>
        int ImportVortrag(IWirtschaftsgut wgut, IAnlWirtschaftsjahr wirtschaftsjahr, IBewegungenVerwaltung bewegungenVerwaltung) {
            int retCode = 0;
            IBewegungVortrag bewVortrag = GetVortragsBewegung(bewegungenVerwaltung);
            if (IsFirstPerOnWirtschaftsgut(wgut, wirtschaftsjahr) || bewVortrag != null) {
                // A start AKHK of exactly zero is rebuilt as BWBeginn + AfABeginn, which is null
                // if either part is null. A null AKHKBeginn is not equal to 0, so it is left
                // alone.
                if (AKHKBeginn == 0) {
                    AKHKBeginn = BWBeginn + AfABeginn;
                }

                // Only a positive start AKHK goes onto the carry-forward booking.
                if (((AKHKBeginn.HasValue) && (AKHKBeginn.Value > 0.0m)) && bewVortrag != null) {
                    bewVortrag.BetragAKHK = AKHKBeginn.Value;

                    if (AfABeginn.HasValue) {
                        bewVortrag.BetragAfA = AfABeginn.Value;
                    }

                    // When BWBeginn is present, the AfA amount is set again to AKHK start minus BW
                    // start, replacing AfABeginn. For example, AKHK 1000 and BW 700 give 300.
                    if (BWBeginn.HasValue) {
                        bewVortrag.BetragAfA = (AKHKBeginn.Value - BWBeginn.Value);
                    }
                    // Adds one entry per special item type in this fixed order. Types without an
                    // AKHK start value are skipped inside ImportAKHKVortrag.
                    ImportAKHKVortrag (bewVortrag, AKHKAbzugArt.IndividuellerAKHKAbzug, IndividuellerAKHKAbzugAKHKBeginn, IndividuellerAKHKAbzugBWBeginn);
                    ImportAKHKVortrag (bewVortrag, AKHKAbzugArt.IAB, IABAKHKBeginn, IABBWBeginn);
                    ImportAKHKVortrag (bewVortrag, AKHKAbzugArt.StilleReserven, StilleReservenAKHKBeginn, StilleReservenBWBeginn);
                    ImportAKHKVortrag (bewVortrag, AKHKAbzugArt.Zuschuss, ZuschussAKHKBeginn, ZuschussBWBeginn);

                    // Saved once, after all deductions are attached.
                    bewegungenVerwaltung.SaveBewegung(bewVortrag);
                }

                // This runs after the deductions above have been added, so an IAB entry already
                // on the carry-forward is reused instead of adding a second one.
                if (IABAKHKBeginn.HasValue) {
                    // .IAB vorgesehen, ggf. ist IAB durch andere Module vorberechnet
                    if (IABAKHKBeginn.Value != 0.0m && bewVortrag != null) {
                        VortragAKHKAbzug a = bewVortrag.AKHKAbzuege.Find((abzug) => {
                            return (abzug.Typ == AKHKAbzugArt.IAB);
                        });
                        if (a == null) {
                            a = new VortragAKHKAbzug ();
                            a.Typ = AKHKAbzugArt.IAB;
                            bewVortrag.AKHKAbzuege.Add (a);
                        }
                        // Only the carried-forward amount is replaced. The cumulative dissolution
                        // already on the entry stays.
                        a.BetragVortrag = IABAKHKBeginn.Value;

                        bewegungenVerwaltung.SaveBewegung (bewVortrag);
                    }
                }
            }
            return retCode;
        }

        /// <summary>
        /// Creates an addition booking when AKHKZugang is positive. In the asset's first period it
        /// is a DirekterZugang dated at the acquisition date. If such a booking already exists,
        /// nothing is created or saved. In later periods it is a Zugang dated at fiscal-year start.
        /// Always returns 0.
        /// </summary>
        int ImportZugaenge(IWirtschaftsgut wgut, IAnlWirtschaftsjahr wirtschaftsjahr, IBewegungenVerwaltung bewegungenVerwaltung) {
            int retCode = 0;
            // In ImportToSoftware, ConvertBeginnZugangWerte has run before this point. So
            // AKHKZugang may already include the start AKHK when the acquisition date lies inside
            // the year.
            if ((AKHKZugang ?? 0.0m) > 0.0m) {
                IBewegung bwZugang = null;

                if (IsFirstPerOnWirtschaftsgut(wgut, wirtschaftsjahr)) {
                    bool isDirectZugang = false;
                    // The loop does not stop at a match; the flag only records that at least one
                    // DirekterZugang exists.
                    foreach (IBewegung iter in bewegungenVerwaltung) {
                        if (iter.Typ == BuchungTyp.DirekterZugang) {
                            isDirectZugang = true;
                        }
                    }
                    if (!isDirectZugang) {
                        bewegungenVerwaltung.CreateBewegung(BuchungTyp.DirekterZugang, wgut.GetAnschaffungsDatum(), out bwZugang);
                    }
                }
                else {
                    bewegungenVerwaltung.CreateBewegung(BuchungTyp.Zugang, wirtschaftsjahr.Beginn, out bwZugang);
                }
                // CreateBewegung can leave its out value null, in which case nothing is saved.
                if (bwZugang != null) {
                    if (AKHKZugang.HasValue) {
                        bwZugang.BetragAKHK = AKHKZugang.Value;
                    }
                    if (AfAZugang.HasValue) {
                        bwZugang.BetragAfA = AfAZugang.Value;
                    }

                    bewegungenVerwaltung.SaveBewegung(bwZugang);
                }
            }

            return retCode;
        }

        /// <summary>
        /// Creates one transfer booking of the given type, dated at the fiscal-year end. Returns
        /// SaveBewegung's code, or -1 when no booking object was created. ImportUmbuchungen treats
        /// anything other than 0 as a failure.
        /// </summary>
        int ImportUmbuchung(IBewegungenVerwaltung bewegungenVerwaltung, IAnlWirtschaftsjahr wirtschaftsjahr, BuchungTyp typ, decimal betragAKHK, decimal betragAfA) {
            int retCode = -1;
            IBewegung bewUmbuch = null;
            bewegungenVerwaltung.CreateBewegung (typ, wirtschaftsjahr.Ende, out bewUmbuch);
            if (bewUmbuch != null) {
                bewUmbuch.BetragAKHK = betragAKHK;
                bewUmbuch.BetragAfA = betragAfA;
                retCode = bewegungenVerwaltung.SaveBewegung (bewUmbuch);
            }
            return retCode;
        }

        /// <summary>
        /// Writes up to three transfer bookings: a transfer out, a transfer in, and a net transfer
        /// whose sign picks the direction. Example: AKHKUmbuch -200 with AfAUmbuch -50 gives an
        /// UmbuchungAb of 200 and 50. Returns -1 if any booking fails, otherwise 0. Nothing happens
        /// when all three AKHK amounts are null or zero.
        /// </summary>
        int ImportUmbuchungen(IWirtschaftsgut wgut, IAnlWirtschaftsjahr wirtschaftsjahr, IBewegungenVerwaltung bewegungenVerwaltung) {
            int retCode = 0;
            if ((AKHKUmbuchAb ?? 0.0m)!= 0.0m || (AKHKUmbuchZu ?? 0.0m) != 0.0m || (AKHKUmbuch ?? 0.0m) != 0.0m) {
                if ((AKHKUmbuchAb ?? 0.0m) != 0.0m) {
                    if (ImportUmbuchung (bewegungenVerwaltung, wirtschaftsjahr, BuchungTyp.UmbuchungAb, (AKHKUmbuchAb ?? 0.0m), (AfAUmbuchAb ?? 0.0m)) != 0) {
                        retCode = -1;
                    }
                }
                if ((AKHKUmbuchZu ?? 0.0m) != 0.0m) {
                    if (ImportUmbuchung (bewegungenVerwaltung, wirtschaftsjahr, BuchungTyp.UmbuchungZu, (AKHKUmbuchZu ?? 0.0m), (AfAUmbuchZu ?? 0.0m)) != 0) {
                        retCode = -1;
                    }
                }
                if ((AKHKUmbuch ?? 0.0m) != 0.0m) {
                    // A negative net amount means a transfer out. Both amounts are passed as
                    // absolute values, so the booking type alone carries the direction.
                    BuchungTyp typ = ((AKHKUmbuch ?? 0.0m) < 0.0m) ? BuchungTyp.UmbuchungAb : BuchungTyp.UmbuchungZu; 
                    if (ImportUmbuchung (bewegungenVerwaltung, wirtschaftsjahr, typ, Math.Abs (AKHKUmbuch ?? 0.0m), Math.Abs (AfAUmbuch ?? 0.0m)) != 0) {
                        retCode = -1;
                    }
                }
            }
            return retCode;
        }

        /// <summary>
        /// Maps the import string to the display enum. Null, empty or unknown strings give Keine,
        /// which is still written to the software. Returns the software's status code.
        /// </summary>
        int ImportAKHKAbzugDarstellung(string darstellung, AKHKAbzugArt art, IWirtschaftsgut wg, DateTime dateInWj) {
            AKHKAbzugDarstellung darstellungEnum = AKHKAbzugDarstellung.Keine;
            if (!String.IsNullOrEmpty(darstellung)) {
                switch (darstellung) {
                    case "PER_DARSTELLUNG_ART_ABSCHREIBUNG":
                        darstellungEnum = AKHKAbzugDarstellung.Abschreibung;
                        break;

                    case "PER_DARSTELLUNG_ART_ABGANG":
                        darstellungEnum = AKHKAbzugDarstellung.Abgang;
                        break;

                    case "PER_DARSTELLUNG_ART_ZUGANG":
                        darstellungEnum = AKHKAbzugDarstellung.Zugang;
                        break;
                }
            }
            return wg.SetAKHKAbzugDarstellung(darstellungEnum, art, dateInWj);
        }

        /// <summary>
        /// Writes the special-item values: carry-forward deductions, manual dissolution amounts,
        /// the fixed value and the display options. It runs after ImportVortrag, so it updates the
        /// entries that call created. Always returns 0.
        /// </summary>
        int ImportSonderPosten(IWirtschaftsgut wg, IAnlWirtschaftsjahr wj, IBewegungenVerwaltung bewegungenVerwaltung) {

            IBewegungVortrag bewVortrag = null;
                
            // There is no break here. With several Vortrag bookings, the last one enumerated is
            // used, whereas GetVortragsBewegung takes the first.
            foreach (IBewegung iter in bewegungenVerwaltung) {
                if (iter.Typ == BuchungTyp.Vortrag) {
                    bewVortrag = iter as IBewegungVortrag;
                }
            }

            #region Vortrag
            // Each block finds the entry of its type or adds one, then overwrites its
            // carried-forward amount. It sets the cumulative dissolution to AKHK start minus BW
            // start only when BW start is present; otherwise the value already on the entry stays.
            // A zero or null AKHK start leaves that type untouched.
            if (IABAKHKBeginn.HasValue) {
                if (IABAKHKBeginn.Value != 0.0m && bewVortrag != null) {
                    VortragAKHKAbzug a = bewVortrag.AKHKAbzuege.Find((abzug) => {
                        return (abzug.Typ == AKHKAbzugArt.IAB);
                    });

                    if (a == null) {
                        a = new VortragAKHKAbzug();
                        a.Typ = AKHKAbzugArt.IAB;
                        bewVortrag.AKHKAbzuege.Add(a);
                    }
                    a.BetragVortrag = IABAKHKBeginn.Value;
                    if (IABBWBeginn.HasValue) {
                        a.BetragKumulierteAufloesung = (a.BetragVortrag - IABBWBeginn.Value);
                    }
                }
            }
            // Same find-or-add pattern for StilleReserven.
            if (StilleReservenAKHKBeginn.HasValue) {
                if (StilleReservenAKHKBeginn.Value != 0.0m && bewVortrag != null) {
                    VortragAKHKAbzug a = bewVortrag.AKHKAbzuege.Find((abzug) => {
                        return (abzug.Typ == AKHKAbzugArt.StilleReserven);
                    });

                    if (a == null) {
                        a = new VortragAKHKAbzug();
                        a.Typ = AKHKAbzugArt.StilleReserven;
                        bewVortrag.AKHKAbzuege.Add(a);
                    }
                    a.BetragVortrag = StilleReservenAKHKBeginn.Value;
                    if (StilleReservenBWBeginn.HasValue) {
                        a.BetragKumulierteAufloesung = (a.BetragVortrag - StilleReservenBWBeginn.Value);
                    }
                }
            }
            // Same find-or-add pattern for Zuschuss.
            if (ZuschussAKHKBeginn.HasValue) {
                if (ZuschussAKHKBeginn.Value != 0.0m && bewVortrag != null) {
                    VortragAKHKAbzug a = bewVortrag.AKHKAbzuege.Find((abzug) => {
                        return (abzug.Typ == AKHKAbzugArt.Zuschuss);
                    });

                    if (a == null) {
                        a = new VortragAKHKAbzug();
                        a.Typ = AKHKAbzugArt.Zuschuss;
                        bewVortrag.AKHKAbzuege.Add(a);
                    }
                    a.BetragVortrag = ZuschussAKHKBeginn.Value;
                    if (ZuschussBWBeginn.HasValue) {
                        a.BetragKumulierteAufloesung = (a.BetragVortrag - ZuschussBWBeginn.Value);
                    }
                }
            }
            // Same find-or-add pattern for IndividuellerAKHKAbzug.
            if (IndividuellerAKHKAbzugAKHKBeginn.HasValue) {
                if (IndividuellerAKHKAbzugAKHKBeginn.Value != 0.0m && bewVortrag != null) {
                    VortragAKHKAbzug a = bewVortrag.AKHKAbzuege.Find((abzug) => {
                        return (abzug.Typ == AKHKAbzugArt.IndividuellerAKHKAbzug);
                    });

                    if (a == null) {
                        a = new VortragAKHKAbzug();
                        a.Typ = AKHKAbzugArt.IndividuellerAKHKAbzug;
                        bewVortrag.AKHKAbzuege.Add(a);
                    }
                    a.BetragVortrag = IndividuellerAKHKAbzugAKHKBeginn.Value;
                    if (IndividuellerAKHKAbzugBWBeginn.HasValue) {
                        a.BetragKumulierteAufloesung = (a.BetragVortrag - IndividuellerAKHKAbzugBWBeginn.Value);
                    }
                }
            }
            // One save covers all four types.
            if (bewVortrag != null) {
                bewegungenVerwaltung.SaveBewegung(bewVortrag);
            }
            #endregion
            #region Sonderposten Manuell

            // Manual dissolution fields are written only when supplied, so an absent value keeps
            // what the software holds.
            if (IABAuflManuell.HasValue) { // manuelles Feld, keine Berechnung basierend auf anderen
                wg.SetWert(AnlWert.IAB_AUFL_MANUELL, IABAuflManuell.Value, wj);
            }
            if (StilleReservenAuflManuell.HasValue) { // manuelles Feld, keine Berechnung basierend auf anderen
                wg.SetWert(AnlWert.STILLE_RESERVEN_AUFL_MANUELL, StilleReservenAuflManuell.Value, wj);
            }
            if (ZuschussAuflManuell.HasValue) {    // manuelles Feld, keine Berechnung basierend auf anderen
                wg.SetWert(AnlWert.ZUSCHUSS_AUFL_MANUELL, ZuschussAuflManuell.Value, wj);
            }
            if (IndividuellerAKHKAbzugAuflManuell.HasValue) {  // manuelles Feld, keine Berechnung basierend auf anderen
                wg.SetWert(AnlWert.INDIVIDUELLER_AKHK_ABZUG_AUFL_MANUELL, IndividuellerAKHKAbzugAuflManuell.Value, wj);
            }
            #endregion
            // Festwert is always written, as 0 when not supplied, unlike the manual fields above.
            wg.SetWert(AnlWert.FESTWERT, (Festwert.HasValue ? Festwert.Value : 0.0m), wj);

            // Both display options are written at fiscal-year start, even when their strings are
            // empty and map to Keine.
            ImportAKHKAbzugDarstellung(DarstellungIndivAKHKAbzug, AKHKAbzugArt.IndividuellerAKHKAbzug, wg, wj.Beginn);
            ImportAKHKAbzugDarstellung(DarstellungZuschuss, AKHKAbzugArt.Zuschuss, wg, wj.Beginn);

            return 0;
        }

        /// <summary>
        /// Applies the special depreciation values when the asset has a SonderAfA object; without
        /// one, nothing is written. Always returns true.
        /// </summary>
        bool ImportSonderAfA(IWirtschaftsgut wirtschaftsgut, IAnlWirtschaftsjahr wirtschaftsjahr, List<Bewegung> bewegungen, bool isAcfImport, bool isFestschreibung)         {
            if (wirtschaftsgut.SonderAfA != null) {
                // A supplied manual volume marks the volume as manual. Otherwise the manual flag
                // is cleared and the volume reset to null.
                if (SAfAVolumenManuell.HasValue) {
                    wirtschaftsgut.SonderAfA.SetVolumen(true, SAfAVolumenManuell);
                }
                else {
                    wirtschaftsgut.SonderAfA.SetVolumen (false, null);
                }

                // Without an imported start value, the start is summed from the given bookings
                // with key "BUSCHL_SAFA" dated before the fiscal year. Each booking contributes
                // Betrag, or AfABetrag when Betrag is null. A booking with no date fails the
                // comparison. Sum over decimal? skips nulls and gives 0 when nothing matches, so a
                // start value is always written afterwards. Example: earlier bookings of 100 and
                // 50 give 150.
                decimal? safaBeginn = SAfABeginn;
                if (!safaBeginn.HasValue) {
                    safaBeginn = bewegungen.Where(bewegung => "BUSCHL_SAFA".Equals(bewegung.BuSchl) && (bewegung.Datum < wirtschaftsjahr.Beginn)).Select(bewegung => bewegung.Betrag ?? bewegung.AfABetrag).Sum();
                }
                if (safaBeginn.HasValue) {
                    wirtschaftsgut.SetWert(AnlWert.SONDERAFA_ABSCHREIBUNG_BEGINN, safaBeginn.Value, wirtschaftsjahr);
                }

                // Outside ACF import, the current-year amount is set only if two things hold.
                // First, no "BUSCHL_SAFA" booking falls inside the year; a missing date counts as
                // DateTime's default. Second, isFestschreibung is false. ACF import always sets
                // it.
                if (SAfALfdWj.HasValue) { // Sonderabschreibung laufendes Wj an das Ende im x-ten Wj
                    if (!isAcfImport) {
                        if (bewegungen.Find(iter => "BUSCHL_SAFA".Equals(iter.BuSchl) && ((iter.Datum ?? new DateTime()) >= wirtschaftsjahr.Beginn) && ((iter.Datum ?? new DateTime()) <= wirtschaftsjahr.Ende)) == null && !isFestschreibung) {
                            wirtschaftsgut.SonderAfA.SetJahr(SAfALfdWj.Value, wirtschaftsjahr.Beginn);
                        }
                    }
                    else {
                        wirtschaftsgut.SonderAfA.SetJahr(SAfALfdWj.Value, wirtschaftsjahr.Beginn);
                    }
                }
                else {
                    // ACF import without a current-year amount only writes an internal log entry.
                    if (isAcfImport) {
                        SoftwareImportHelper.ANLINTERNALLOG("Unerwartetes Ereignis.");
                    }
                }

                // The manual dissolution is written only when supplied.
                if (SAfAAuflWjManuell.HasValue) { // manueller Wert, keine automatische Berechnung
                    wirtschaftsgut.SetWert(AnlWert.SONDERAFA_ABSCHREIBUNG_AUFL_WJ_MANUELL, SAfAAuflWjManuell.Value, wirtschaftsjahr);
                }
            }

            return true;
        }


        /// <summary>
        /// Converts the remaining life to months and passes it to the software. Years are rounded
        /// after multiplying by 12. For GwgPool and GwgPoolAbgangsfiktion, months are added only
        /// when no years value exists. So 3 years and 5 months give 36 for a pool and 41 otherwise.
        /// With both parts null, nothing is written. Always returns true.
        /// </summary>
        public bool ImportRestnutzungsdauer(IWirtschaftsgut wirtschaftsgut, IAnlWirtschaftsjahr wirtschaftsjahr,
            AfAArt afaArt) {
            if (RestNutzungsdauerJahre != null || RestNutzungsdauerMonate != null) {
                uint restnutzDauer = 0;
                if (RestNutzungsdauerJahre != null) {
                    restnutzDauer += (uint) Math.Round((RestNutzungsdauerJahre.Value*12));
                }
                if (RestNutzungsdauerMonate != null) {
                    if ((afaArt != WeldeVia.Definitions.Anl.AfAArt.GwgPool) && (afaArt != WeldeVia.Definitions.Anl.AfAArt.GwgPoolAbgangsfiktion) ||
                        RestNutzungsdauerJahre == null) {
                        restnutzDauer += RestNutzungsdauerMonate.Value;
                    }
                }

                wirtschaftsgut.SetRestNutzdauer(restnutzDauer, wirtschaftsjahr);
            }
            return true;
        }

        /// <summary>
        /// Computes each special item's dissolution for the year from its start and end values. It
        /// skips a missing, "AFAART_KEINE_AFA" or "AFAART_KEINE" type.
        /// </summary>
        public void ImportSoPoAufloesung(IAnlWirtschaftsjahr wirtschaftsjahr, IWirtschaftsgut wirtschaftsgut ) {
            if (String.IsNullOrEmpty(AfAArt) || AfAArt.Equals("AFAART_KEINE_AFA") || AfAArt.Equals("AFAART_KEINE")) {
                return; // eine Berechnung ist nur sinnvoll bei bestehender AfA
            }

            // Each local is the change in AKHK over the year (end minus start, nulls as 0). Each
            // one hides the property of the same name, so the imported ...Aufl property values are
            // not read here.
            decimal IndividuellerAKHKAbzugAufl = (IndividuellerAKHKAbzugAKHKEnde.GetValueOrDefault() - IndividuellerAKHKAbzugAKHKBeginn.GetValueOrDefault());
            decimal StilleReservenAufl = (StilleReservenAKHKEnde.GetValueOrDefault() - StilleReservenAKHKBeginn.GetValueOrDefault());
            decimal ZuschussAufl = (ZuschussAKHKEnde.GetValueOrDefault() - ZuschussAKHKBeginn.GetValueOrDefault());
            decimal IABAufl = (IABAKHKEnde.GetValueOrDefault() - IABAKHKBeginn.GetValueOrDefault());
            // Dissolution = BW start + AKHK change − BW end. It is written only when a BW value is
            // present or the AKHK grew. Example: AKHK 1000 → 1200 and BW 800 → 850 give 800 + 200
            // − 850 = 150.
            if (IndividuellerAKHKAbzugBWBeginn.HasValue || IndividuellerAKHKAbzugBWEnde.HasValue || IndividuellerAKHKAbzugAufl > 0 ) {
                wirtschaftsgut.SetWert(AnlWert.INDIVIDUELLER_AKHK_ABZUG_AUFL, (IndividuellerAKHKAbzugBWBeginn.GetValueOrDefault() + IndividuellerAKHKAbzugAufl - IndividuellerAKHKAbzugBWEnde.GetValueOrDefault()), wirtschaftsjahr);
            }
            if (StilleReservenBWBeginn.HasValue || StilleReservenBWEnde.HasValue  || StilleReservenAufl > 0 ) {
                wirtschaftsgut.SetWert(AnlWert.STILLE_RESERVEN_AUFL, (StilleReservenBWBeginn.GetValueOrDefault() + StilleReservenAufl - StilleReservenBWEnde.GetValueOrDefault()), wirtschaftsjahr);
            }
            if (ZuschussBWBeginn.HasValue || ZuschussBWEnde.HasValue  || ZuschussAufl > 0 ) {
                wirtschaftsgut.SetWert(AnlWert.ZUSCHUSS_AUFL, (ZuschussBWBeginn.GetValueOrDefault() + ZuschussAufl - ZuschussBWEnde.GetValueOrDefault()), wirtschaftsjahr);
            }
            if (IABBWBeginn.HasValue || IABBWEnde.HasValue  || IABAufl > 0 ) {
                wirtschaftsgut.SetWert(AnlWert.IAB_AUFL, (IABBWBeginn.GetValueOrDefault() + IABAufl - IABBWEnde.GetValueOrDefault()), wirtschaftsjahr);
            }
}

        /// <summary>
        /// Writes a value only when supplied, so a null import keeps what the software already
        /// holds.
        /// </summary>
        void ImportIfNotNull(decimal? value, AnlWert wertArt, IWirtschaftsgut wirtschaftsgut, IAnlWirtschaftsjahr wirtschaftsjahr)
        {
            if (value != null)
            {
                wirtschaftsgut.SetWert(wertArt, value.Value, wirtschaftsjahr);
            }
        }


        /// <summary>
        /// Writes all period values to the asset between BeginUpdate and CommitUpdate. If
        /// BeginUpdate returns non-zero, nothing is written. Order matters: the AfA type is set
        /// before the remaining life and useful life, and start values are converted before the
        /// base values are written. Where OverwriteDataIfImportDataIsEmpty is true, several missing
        /// inputs are written as 0 or as defaults instead of being skipped. Always returns true.
        /// </summary>
        public bool ImportToSoftware(IWirtschaftsgut wirtschaftsgut, IAnlWirtschaftsjahr wirtschaftsjahr, List<Bewegung> bewegungen, bool isAcfImport, bool isFestschreibung) {
            bool result = true;

            if (wirtschaftsgut.BeginUpdate() == 0) {
                // The account changes only when one is supplied and it differs from the current
                // one.
                if (FibuKonto != null && wirtschaftsgut.FibuKonto != FibuKonto.Value) {
                    wirtschaftsgut.SetFibuKonto(FibuKonto.Value);
                }

                //AfaArt vor Nutzungsdauer setzen, da beides von einander abhängt!!!
                if (!String.IsNullOrEmpty(AfAArt)) {
                    var afaArt = ConvertStringAfAArtString(AfAArt);

                    // Pool types are set before the remaining life, whose month handling depends
                    // on them. The general SetAfAArt below then sets the type again for every
                    // case.
                    if ((afaArt == WeldeVia.Definitions.Anl.AfAArt.GwgPool) || (afaArt == WeldeVia.Definitions.Anl.AfAArt.GwgPoolAbgangsfiktion)) {
                        wirtschaftsgut.SetAfAArt (ConvertStringAfAArtString (AfAArt), wirtschaftsjahr.Beginn);
                    }                    
                }
                
                // ConvertStringAfAArtString maps an empty or unknown AfAArt to KeineAfa, which
                // ImportRestnutzungsdauer handles like any non-pool type.
                if (RestNutzungsdauerJahre != null || RestNutzungsdauerMonate != null) {
                    ImportRestnutzungsdauer(wirtschaftsgut, wirtschaftsjahr, ConvertStringAfAArtString(AfAArt));
                }

                if (!String.IsNullOrEmpty(AfAArt)) {
                    var afaArt = ConvertStringAfAArtString(AfAArt);

                    wirtschaftsgut.SetAfAArt(afaArt, wirtschaftsjahr.Beginn);
                } else {
                    // Without an AfA type, KeineAfa is written only when
                    // OverwriteDataIfImportDataIsEmpty returns true.
                    if (IndividualSoftwareHacksBase.Instance.OverwriteDataIfImportDataIsEmpty()) {
                        wirtschaftsgut.SetAfAArt(WeldeVia.Definitions.Anl.AfAArt.KeineAfa, wirtschaftsjahr.Beginn);
                    }
                }

                // Total months = months + Math.Round(years × 12). For example, 1.5 years and 2
                // months give 20 months.
                if (NutzungsdauerMonate != null || NutzungsdauerJahre != null) {
                    uint nutzDauer = 0;
                    if (NutzungsdauerMonate != null) {
                        nutzDauer += NutzungsdauerMonate.Value;
                    }
                    if (NutzungsdauerJahre != null) {
                        nutzDauer += (uint) Math.Round(NutzungsdauerJahre.Value*12);
                    }
                    wirtschaftsgut.SetNutzdauer(nutzDauer);
                }

                if (!String.IsNullOrEmpty (Rundung)) {
                    // RundungConverter turns the import string into an integer, which is cast to
                    // RundungsArt.
                    wirtschaftsgut.SetRundung ((RundungsArt)EnumToDorrinexIDConverter.RundungConverter.GetEnumVal (Rundung), wirtschaftsjahr.Beginn);
                }
                if (AfASatz != null) {
                    wirtschaftsgut.SetAfASatz(AfASatz.Value, wirtschaftsjahr);
                }

                // An explicit Erinnerungswert takes precedence; the variable string is read only
                // when it is null. Unknown strings leave the value null, so nothing is written.
                decimal? erinnerung = Erinnerungswert;

                if (!string.IsNullOrEmpty(ErinnerungswertVariable) && erinnerung == null) {
                    switch (ErinnerungswertVariable) {
                        case "ERINNERUNG_0":
                            erinnerung = 0.0m;
                            break;

                        case "ERINNERUNG_1":
                            erinnerung = 1.0m;
                            break;

                        case "ERINNERUNG_51":
                            erinnerung = 0.51m;
                            break;
                    }
                }

                // With a positive closing book value and no disposal, a residual value above
                // BWEnde is lowered to BWEnde and a note is recorded. For example, 1.00 with
                // BWEnde 0.51 becomes 0.51. That note later makes GetValueFromSoftware report an
                // Erinnerungswert difference as a warning.
                if ((erinnerung != null) && ((BWEnde != null) && (BWEnde > 0.0m)) && (BWAbgang == null || (BWAbgang ?? 0.0m) == 0.0m)) {
                    if (((decimal)erinnerung > (decimal)BWEnde)) {
                        AddValidationMessage(String.Format(Properties.Resources.HINWEIS_ERINNERUNGSWERT_CHANGED,
                            erinnerung.Value, BWEnde.Value));
                        erinnerung = BWEnde;
                    }
                }

                if(erinnerung != null) {
                    wirtschaftsgut.SetErinnerungswert(erinnerung.Value, wirtschaftsjahr.Beginn);
                }

                // Must run before the base values. When the acquisition date lies in this year, it
                // moves the start AKHK into the additions and clears the start values, so the
                // ImportIfNotNull calls below write the moved amounts.
                ConvertBeginnZugangWerte(wirtschaftsgut, wirtschaftsjahr);

#region importBasis
                ImportIfNotNull(AKHKBeginn, AnlWert.AKHK_WJ, wirtschaftsgut, wirtschaftsjahr);
                ImportIfNotNull(BWBeginn, AnlWert.BW_WJ, wirtschaftsgut, wirtschaftsjahr);

                ImportIfNotNull(AKHKZugang, AnlWert.AKHK_ZG, wirtschaftsgut, wirtschaftsjahr);
                ImportIfNotNull(BWZugang, AnlWert.BW_ZG, wirtschaftsgut, wirtschaftsjahr);

                // AfAEnde is written as the year's AfA amount.
                ImportIfNotNull(AfAEnde, AnlWert.AFA_BETRAG_WJ, wirtschaftsgut, wirtschaftsjahr);
                ImportIfNotNull(AfAZugang, AnlWert.AFA_BETRAG_ZG_NACH_BRUTTO, wirtschaftsgut, wirtschaftsjahr);

                ImportIfNotNull(BWEnde, AnlWert.BUCHWERT, wirtschaftsgut, wirtschaftsjahr);
#endregion


#region Sonderposten
                // Special-item start values are written only for Brutto display. With no AfA type,
                // or a "no AfA" type, each BW start written equals the AKHK start instead of the
                // imported BW start.
                if (wirtschaftsgut.GetAfAAusweis() == AfAAusweis.Brutto) {
                    bool Verprobung = true;
                    if (String.IsNullOrEmpty(AfAArt) || AfAArt.Equals("AFAART_KEINE") || AfAArt.Equals("AFAART_KEINE_AFA")) {
                        Verprobung = false;
                    }
                    ImportIfNotNull(IABAKHKBeginn, AnlWert.IAB_AKHK_WJ, wirtschaftsgut, wirtschaftsjahr);
                    if (IABBWBeginn.HasValue) {
                        decimal tmp = (Verprobung ? IABBWBeginn.Value : (IABAKHKBeginn.GetValueOrDefault()));
                        wirtschaftsgut.SetWert(AnlWert.IAB_BW_WJ, tmp, wirtschaftsjahr);
                    }
                    ImportIfNotNull(ZuschussAKHKBeginn, AnlWert.ZUSCHUSS_AKHK_WJ, wirtschaftsgut, wirtschaftsjahr);
                    if (ZuschussBWBeginn.HasValue) {
                        decimal tmp = (Verprobung ? ZuschussBWBeginn.Value : (ZuschussAKHKBeginn.GetValueOrDefault()));
                        wirtschaftsgut.SetWert(AnlWert.ZUSCHUSS_BW_WJ, tmp, wirtschaftsjahr);
                    }
                    ImportIfNotNull(IndividuellerAKHKAbzugAKHKBeginn, AnlWert.INDIVIDUELLER_AKHK_ABZUG_AKHK_WJ, wirtschaftsgut, wirtschaftsjahr);
                    if (IndividuellerAKHKAbzugBWBeginn.HasValue) {
                        decimal tmp = (Verprobung ? IndividuellerAKHKAbzugBWBeginn.Value : (IndividuellerAKHKAbzugAKHKBeginn.GetValueOrDefault()));
                        wirtschaftsgut.SetWert(AnlWert.INDIVIDUELLER_AKHK_ABZUG_BW_WJ, tmp, wirtschaftsjahr);
                    }
                    ImportIfNotNull(StilleReservenAKHKBeginn, AnlWert.STILLE_RESERVEN_AKHK_WJ, wirtschaftsgut, wirtschaftsjahr);
                    if (StilleReservenBWBeginn.HasValue) {
                        decimal tmp = (!Verprobung ? StilleReservenAKHKBeginn.GetValueOrDefault() : StilleReservenBWBeginn.Value);
                        wirtschaftsgut.SetWert(AnlWert.STILLE_RESERVEN_BW_WJ, tmp, wirtschaftsjahr);
                    }
                }

                // Dissolutions are computed from this row's properties for any display type.
                ImportSoPoAufloesung(wirtschaftsjahr, wirtschaftsgut);
#endregion

                // Runs after the base values, so the SonderAfA start lands on a year already
                // holding the imported AKHK and BW.
                ImportSonderAfA(wirtschaftsgut, wirtschaftsjahr, bewegungen, isAcfImport, isFestschreibung);


                // Supplier and location are written when supplied, or as 0 when
                // OverwriteDataIfImportDataIsEmpty is true.
                if (Lieferant != null ||
                     IndividualSoftwareHacksBase.Instance.OverwriteDataIfImportDataIsEmpty()) {
                    wirtschaftsgut.StammDaten.SetLieferant (Lieferant ?? 0,
                        wirtschaftsjahr.Beginn);
                }

                if (StandortNummer != null ||
                    IndividualSoftwareHacksBase.Instance.OverwriteDataIfImportDataIsEmpty())
                {
                    wirtschaftsgut.StammDaten.SetStandort((ulong)(StandortNummer ?? 0),
                        wirtschaftsjahr.Beginn);
                }

                // An explicit zero is stored as GETIPPTE_NULL so that it can be told apart from
                // "no manual amount" (stored 0) when compared later. Under the overwrite setting
                // with no value, 0 is written.
                if (AfAManuell != null || IndividualSoftwareHacksBase.Instance.OverwriteDataIfImportDataIsEmpty()) {
                    decimal afaManuell = AfAManuell ?? 0.0m;

                    if (afaManuell == decimal.Zero && AfAManuell != null) {
                        afaManuell = GETIPPTE_NULL;
                    }
                    
                    wirtschaftsgut.SetWert(AnlWert.AFA_MANUELL_ABSCHREIBUNGSBETRAG, afaManuell, wirtschaftsjahr);
                }

                if (!string.IsNullOrEmpty(AfAManuellModusBerechnung) || 
                    !string.IsNullOrEmpty(AfAManuellVortragJahreswechsel) ||
                    IndividualSoftwareHacksBase.Instance.OverwriteDataIfImportDataIsEmpty())
                {
                    // Defaults only; GetAfAManuellSettings overwrites both with the stored
                    // settings, so only the supplied parts change below.
                    AfAManuellBerechnung modusBerechnung = AfAManuellBerechnung.Abschreibungszeitraum;
                    bool vortragJahreswechsel = false;

                    // bestehende Werte holen
                    wirtschaftsgut.GetAfAManuellSettings(out modusBerechnung, out vortragJahreswechsel, wirtschaftsjahr.Beginn);

                    // ggf. Modus Berechnung ändern
                    if (!string.IsNullOrEmpty(AfAManuellModusBerechnung))
                    {
                        // An unrecognised string leaves the stored mode in place.
                        switch (AfAManuellModusBerechnung)
                        {
                            case "PER_AFA_MANUELL_MODUS_BERECHNUNG_ABSCHREIBUNGSZEITRAUM":
                                modusBerechnung = AfAManuellBerechnung.Abschreibungszeitraum;
                                break;

                            case "PER_AFA_MANUELL_MODUS_BERECHNUNG_WIRTSCHAFTSJAHR":
                                modusBerechnung = AfAManuellBerechnung.Wirtschaftsjahr;
                                break;
                        }
                    }

                    // ggf. Vortrag Jahreswechsel ändern
                    if (!string.IsNullOrEmpty(AfAManuellVortragJahreswechsel))
                    {
                        // An unrecognised string leaves the stored flag in place.
                        switch(AfAManuellVortragJahreswechsel)
                        {
                            case "PER_AFA_MANUELL_VORTRAG_JAHRESWECHSEL_NICHT_VORTRAGEN":
                                vortragJahreswechsel = false;
                                break;

                            case "PER_AFA_MANUELL_VORTRAG_JAHRESWECHSEL_VORTRAGEN":
                                vortragJahreswechsel = true;
                                break;
                        }
                    }

                    // setzen
                    wirtschaftsgut.SetAfAManuellSettings(modusBerechnung, vortragJahreswechsel, wirtschaftsjahr.Beginn);
                }


                // Missing totals are written as 0. The unit and the automatic-switch flag are
                // passed as they are.
                if (LeistungSubstanzGesamt != null || LeistungSubstanzMenge != null || IndividualSoftwareHacksBase.Instance.OverwriteDataIfImportDataIsEmpty()) {
                    wirtschaftsgut.SetLeistungSubstanzSettings(
                        wirtschaftsjahr.Beginn,
                        LeistungSubstanzGesamt ?? 0.0m, LeistungSubstanzMenge ?? 0.0m, LeistungSubstanzEinheit, LeistungSubstanzAutomWechselLinear);
                }

                // The bookings handled below are limited to the fiscal year's date range.
                var bewFilter = new BewegungenFilter(wirtschaftsjahr.Beginn, wirtschaftsjahr.Ende);
                var bewegungenVerwaltung = wirtschaftsgut.GetBewegungenVerwaltung(bewFilter);

                // The carry-forward is filled on every import.
                ImportVortrag(wirtschaftsgut, wirtschaftsjahr, bewegungenVerwaltung);
                // When bewegungen has entries, no additions or transfers are built from the period
                // figures.
                if (bewegungen.Count == 0) {
                    ImportZugaenge(wirtschaftsgut, wirtschaftsjahr, bewegungenVerwaltung);
                    ImportUmbuchungen(wirtschaftsgut, wirtschaftsjahr, bewegungenVerwaltung);                    
                }
                // Runs after ImportVortrag, so the carry-forward entries it created are found and
                // updated.
                ImportSonderPosten(wirtschaftsgut, wirtschaftsjahr, bewegungenVerwaltung);

                // Cost centre and cost unit use the same setter with different KostKreis values.
                // Missing numbers become 0 only under the overwrite setting.
                if (KostenStelleNummer != null ||
                     IndividualSoftwareHacksBase.Instance.OverwriteDataIfImportDataIsEmpty()) {
                    wirtschaftsgut.StammDaten.SetStammKostenStelle (KostKreis.KostKreisKostenstelle, KostenStelleNummer ?? 0);
                }

                if (KostenTraegerNummer != null ||
                    IndividualSoftwareHacksBase.Instance.OverwriteDataIfImportDataIsEmpty()) {
                    wirtschaftsgut.StammDaten.SetStammKostenStelle (KostKreis.KostKreisKostentraeger,KostenTraegerNummer ?? 0);
                }

                // Reached only on the path where BeginUpdate returned 0, pairing the two calls.
                wirtschaftsgut.CommitUpdate();
            }


            return result;
        }

        /// <summary>
        /// Enum to string, falling back to "AFAART_KEINE" for a type not in the table.
        /// </summary>
        public static string ConvertWeldeViaAfAArtString(AfAArt weldeviaTyp) {
            AfAArtStringMapping o = Array.Find<AfAArtStringMapping> (_afaArtStringMapping, (element) => {
                return element.AfAArtTyp == weldeviaTyp;
            });
            if (o == null) {
                return "AFAART_KEINE";
            }
            return o.AfAArtString;
        }

        /// <summary>
        /// Returns the display name for a rounding type, or "RUNDUNG_KEINE" when the type is not in
        /// the table.
        /// </summary>
        public static string ConverWeldeViaRundungString (RundungsArt rundungsArt) {
            RundungStringMapping o = Array.Find<RundungStringMapping> (_rundungStringMapping, (element) => {
                return element.Rundung == rundungsArt;
            });
            if (o == null) {
                return "RUNDUNG_KEINE";
            }
            return o.Name;
        }

        /// <summary>
        /// Inverse of the mapping in ImportAKHKAbzugDarstellung. Keine and any other value give "".
        /// </summary>
        public static string ConvertWeldeViaAKHKAbzugDarstellungToString(AKHKAbzugDarstellung darstellung) {
            string tmp = "";
            switch (darstellung) {
                case AKHKAbzugDarstellung.Abgang:
                    tmp = "PER_DARSTELLUNG_ART_ABGANG";
                    break;

                case AKHKAbzugDarstellung.Abschreibung:
                    tmp = "PER_DARSTELLUNG_ART_ABSCHREIBUNG";
                    break;

                case AKHKAbzugDarstellung.Zugang:
                    tmp = "PER_DARSTELLUNG_ART_ZUGANG";
                    break;
            }
            return tmp;
        }

        /// <summary>
        /// String to enum by exact, case-sensitive equality. Null, empty or unknown strings give
        /// KeineAfa. For example, "AFAART_LINEAR" gives Linear and "afaart_linear" gives KeineAfa.
        /// It reads only the static table.
        /// </summary>
        public AfAArt ConvertStringAfAArtString(string afaArtString)
        {
            AfAArtStringMapping o = Array.Find<AfAArtStringMapping>(_afaArtStringMapping, (element) =>
            {
                return element.AfAArtString == afaArtString;
            });
            if (o == null)
            {
                return WeldeVia.Definitions.Anl.AfAArt.KeineAfa;
            }
            return o.AfAArtTyp;
        }

        /// <summary>
        /// Like ConvertWeldeViaAfAArtString, except that a type not in the table gives an empty
        /// string.
        /// </summary>
        public string ConvertAfAArtToString (AfAArt afaArt) {
            string result = "";

            AfAArtStringMapping o = Array.Find<AfAArtStringMapping> (_afaArtStringMapping, (element) => {
                return element.AfAArtTyp == afaArt;
            });
            if (o != null) {
                result = o.AfAArtString;
            }
            return result;
        }

        /// <summary>
        /// Sums the AKHK amounts of the year's transfer-out bookings (abgang true) or transfer-in
        /// bookings, internal transfers included. Bookings are scanned only when the software's
        /// AKHK_UMBUCH value for the year is non-zero; otherwise 0 is returned.
        /// </summary>
        decimal GetUmbuchungsBetragFromSoftware(IWirtschaftsgut wg, IAnlWirtschaftsjahr wj, bool abgang) {
            decimal betrag = 0.0m;

            if (wg.GetWert(AnlWert.AKHK_UMBUCH, wj) != 0.0m) {
                BewegungenFilter bewFilter = new BewegungenFilter(wj.Beginn, wj.Ende);
                IBewegungenVerwaltung bewVw = wg.GetBewegungenVerwaltung(bewFilter);
                foreach (IBewegung bew in bewVw) {
                    if (abgang) {
                        if(bew.Typ == BuchungTyp.UmbuchungAb || bew.Typ == BuchungTyp.UmbuchungenInterntAb) {
                            betrag += bew.BetragAKHK;
                        }
                    }
                    else {
                        if(bew.Typ == BuchungTyp.UmbuchungZu || bew.Typ == BuchungTyp.UmbuchungenInterntZu) {
                            betrag += bew.BetragAKHK;
                        }
                    }
                }
            }
            return betrag;
        }

        /// <summary>
        /// Returns true when ValidationMessage contains the template text that ends before the
        /// character just ahead of the first '{'. For example, template "Note:{0}" gives "Note". An
        /// empty message always gives false. GetValueFromSoftware uses this to turn differences
        /// caused by import-time adjustments into warnings.
        /// </summary>
        bool ValidationMessageContainsTemplate(string templateString) {
            bool isValid = false;
            if (!String.IsNullOrEmpty(ValidationMessage)) {
                int idx = templateString.IndexOf('{');
                string templateName = templateString.Substring(0, idx-1); // -1 um das ':' mit zu entfernen
                if (ValidationMessage.Contains(templateName)) {
                    isValid = true;
                }
            }
            return isValid;
        }

        /// <summary>
        /// When the acquisition date falls inside the fiscal year, a non-zero start AKHK is added
        /// to both BWZugang and AKHKZugang, and both start values are cleared. Example: AKHKBeginn
        /// 1000, BWZugang null and AKHKZugang 200 give BWZugang 1000 and AKHKZugang 1200, with
        /// BWBeginn and AKHKBeginn null. A second call changes nothing, because AKHKBeginn is then
        /// null.
        /// </summary>
        void ConvertBeginnZugangWerte(IWirtschaftsgut wg, IAnlWirtschaftsjahr wj) {
            DateTime anschaffungsDatum = wg.GetAnschaffungsDatum();

            if (wj.Beginn <= anschaffungsDatum && wj.Ende >= anschaffungsDatum) {
                if (AKHKBeginn != null && AKHKBeginn.Value != 0.0m) {
                    if (BWZugang == null) {
                        BWZugang = AKHKBeginn;
                    }
                    else {
                        BWZugang += AKHKBeginn.Value;
                    }

                    if (AKHKZugang == null) {
                        AKHKZugang = AKHKBeginn;
                    }
                    else {
                        AKHKZugang += AKHKBeginn.Value;
                    }

                    BWBeginn = null;
                    AKHKBeginn = null;
                }
            }
        }

        /// <summary>
        /// Compares this row with the software through the base class. Start values are converted
        /// first, as in ImportToSoftware, so both paths see the same figures. Combined useful-life
        /// values are set only for the duration of the base call and then restored.
        /// </summary>
        public override bool CompareToSoftware (IAnlWirtschaftsjahr wj, IWirtschaftsgut wg, ImportConfigurationBase configuration, ValidationInfoBase valInfo = null) {

            ConvertBeginnZugangWerte(wg, wj);

            //Im CompareToSoftware müssen die Nutzungsdauer-Felder einzeln in Monate gerechnet
            //werden, ansonsten kann es bei mehrmaligen Ausführen je nach Nutzungsdauer vorkommen,
            //dass die Felder bei NutzDauer = "50/4" nach dem 2. Mal nicht mehr identisch sind

            uint? tmpNutzungsdauerMonate = NutzungsdauerMonate;
            // Originals saved here are restored after the base comparison.
            decimal? tmpNutzungsdauerJahre = NutzungsdauerJahre;
            uint? tmpRestnutzungsdauerMonate = RestNutzungsdauerMonate;
            decimal? tmpRestnutzungsdauerJahre = RestNutzungsdauerJahre;

            // With both parts given, months become the total, and years gain the whole years held
            // in the original months. That division is integer division on uint. Example "50/4":
            // months 4 + 600 = 604, and years 50 + 4/12 = 50 + 0 = 50. Convert.ToUInt32 rounds the
            // years × 12 product to a whole number.
            if (NutzungsdauerMonate != null && NutzungsdauerJahre != null)
            {
                tmpNutzungsdauerMonate = NutzungsdauerMonate;
                uint temp = System.Convert.ToUInt32(NutzungsdauerJahre.Value * 12);
                NutzungsdauerMonate += temp;
                if (NutzungsdauerMonate.Value > 0)
                {
                    NutzungsdauerJahre += (decimal)(tmpNutzungsdauerMonate.Value / 12);
                }
            }

            // Same merging for the remaining life.
            if (RestNutzungsdauerJahre != null && RestNutzungsdauerMonate != null)
            {
                tmpRestnutzungsdauerMonate = RestNutzungsdauerMonate;
                uint temp = System.Convert.ToUInt32(RestNutzungsdauerJahre.Value * 12);
                RestNutzungsdauerMonate += temp;
                if (RestNutzungsdauerMonate.Value > 0)
                {
                    RestNutzungsdauerJahre += (decimal)(tmpRestnutzungsdauerMonate.Value / 12);
                }
            }


            // The base comparison sees the merged values; the properties return to the saved
            // originals right after.
            bool returnval = base.CompareToSoftware(wj, wg, configuration, valInfo);
            
            NutzungsdauerMonate = tmpNutzungsdauerMonate;
            NutzungsdauerJahre = tmpNutzungsdauerJahre;
            RestNutzungsdauerMonate = tmpRestnutzungsdauerMonate;
            RestNutzungsdauerJahre = tmpRestnutzungsdauerJahre;

            return returnval;
        }



        /// <summary>
        /// Puts the software's value for one column ID into val. Returns false when the column has
        /// no counterpart for this asset, for example BW start values of special items under Netto
        /// display, rounding without AfA, or an unknown ID. A true result can still come with val
        /// null when a lookup fails. May lower compareOptions to a warning when the import recorded
        /// a matching note.
        /// </summary>
        public override bool GetValueFromSoftware(out object val, IAnlWirtschaftsjahr wj, IWirtschaftsgut wg, string dorrinexID, ref CompareOptions compareOptions) {
            bool   retVal = true;
            // Voreinstellung ...
            val = null;
            switch (dorrinexID) {
                case "PER_AFA_BEGINN": {
                        val = wg.GetWert(AnlWert.AFA_BETRAG_WJ_ABSCHR_BEGIN, wj);
                        break;
                    }
                case "PER_AFA_ABGANG": {
                        val = wg.GetWert(AnlWert.AFA_BETRAG_ABG, wj);
                        break;
                    }
                case "PER_AFA_ENDE": {
                        val = wg.GetWert(AnlWert.AFA_BETRAG_WJ, wj);
                        break;
                    }
                case "PER_AFA_ZUGANG": {
                        val = wg.GetWert(AnlWert.AFA_BETRAG_ZG_NACH_BRUTTO, wj);
                        break;
                    }
                case "PER_AFA_ZUSCHR": {
                        val = wg.GetWert(AnlWert.AFA_BETRAG_ZUSCHR, wj);
                        break;
                    }
                case "PER_AFAART": {
                        // KeineAfa is only the initial value; a failed read leaves val null.
                        AfAArt afaArt = WeldeVia.Definitions.Anl.AfAArt.KeineAfa;
                        if (wg.GetAfAArt(wj.Beginn, out afaArt) == 0) {
                            val = ConvertAfAArtToString(afaArt);
                            // When ValidationMessage holds the HINWEIS_AFA_ART_CHANGED note, a
                            // difference becomes a warning.
                            if (ValidationMessageContainsTemplate(Resources.HINWEIS_AFA_ART_CHANGED)) {
                                compareOptions.ValidationType = VistaDBCol.ValidationTypeEnum.DifferenceCausesWarning;
                            }
                        }
                        break;
                    }
                case "PER_RUNDUNG": {
                        // Rounding is compared only when an AfA type can be read and it is neither
                        // KeineAfa nor KeineAfaMitA0.
                        if (wg.GetAfAArt(wj.Beginn, out AfAArt rundungAfAArt) == 0 && rundungAfAArt != WeldeVia.Definitions.Anl.AfAArt.KeineAfa &&
                            rundungAfAArt != WeldeVia.Definitions.Anl.AfAArt.KeineAfaMitA0) {
                            val =
                                EnumToDorrinexIDConverter.RundungConverter.GetDorrinexID(
                                    (int)wg.GetRundung(wj.Beginn));
                            if (ValidationMessageContainsTemplate(Resources.HINWEIS_RUNDUNG_CHANGED)) {
                                compareOptions.ValidationType = VistaDBCol.ValidationTypeEnum.DifferenceCausesWarning;
                            }
                        }
                        else {
                            retVal = false;
                        }
                        break;
                    }

                case "PER_AFASATZ": {
                        // Rounded to two decimals before comparison.
                        val = Math.Round(wg.GetAfASatz(wj), 2);
                        break;
                    }

                case "PER_AKHK_ABGAENGE":
                    val = wg.GetWert(AnlWert.AKHK_ABG, wj);
                    break;
                case "PER_AKHK_BEGINN": {
                        val = wg.GetWert(AnlWert.AKHK_WJ, wj);
                        break;
                    }
                case "PER_AKHK_ENDE": {
                        val = wg.GetWert(AnlWert.AKHK_WJ_ENDE, wj);
                        break;
                    }
                case "PER_AKHK_UMBUCHAB": {
                    // Taken from the year's bookings rather than a stored total; see
                    // GetUmbuchungsBetragFromSoftware.
                    val = GetUmbuchungsBetragFromSoftware(wg, wj, true);
                    break;
                }
                case "PER_AKHK_UMBUCHZU": {
                    val = GetUmbuchungsBetragFromSoftware(wg, wj, false);
                    break;
                }
                case "PER_AKHK_UMBUCH":
                    val = wg.GetWert(AnlWert.AKHK_UMBUCH, wj);
                    break;
                case "PER_AKHK_ZUGAENGE": {
                        val = wg.GetWert(AnlWert.AKHK_ZG, wj);
                        break;
                    }
                case "PER_BW_BEGINN": {
                        val = wg.GetWert(AnlWert.BW_WJ, wj);
                        break;
                    }
                case "PER_AFA_UMBUCH":
                    // The sign is inverted relative to the software value.
                    val = -wg.GetWert(AnlWert.AFA_BETRAG_UMBUCH, wj);
                    break;


                case "PER_BW_ENDE": {
                        val = wg.GetWert(AnlWert.BUCHWERT, wj);
                        break;
                    }
                // Brutto uses the year-start value, Netto the cumulative addition value. The BW
                // start columns that follow have no Netto counterpart and return false.
                case "PER_IAB_AKHK_BEGINN": {
                        if (wg.GetAfAAusweis() == AfAAusweis.Brutto) {
                            val = wg.GetWert(AnlWert.IAB_AKHK_WJ, wj);
                        }
                        else {
                            val = wg.GetWert(AnlWert.IAB_AKHK_ZG_KUM, wj);
                        }
                        break;
                    }
                case "PER_IAB_BW_BEGINN": {
                        if (wg.GetAfAAusweis() == AfAAusweis.Brutto) {
                            val = wg.GetWert(AnlWert.IAB_BW_WJ, wj);
                        }
                        else {
                            retVal = false;
                        }
                        break;
                    }
                case "PER_IAB_AUFL": {
                        val = wg.GetWert(AnlWert.IAB_AUFL, wj);
                        break;
                    }
                case "PER_IAB_AUFL_MANUELL": {
                        val = wg.GetWert(AnlWert.IAB_AUFL_MANUELL, wj);
                        break;
                    }

                case "PER_INDIVAKHKABZUG_AKHK_BEGINN": {
                        if (wg.GetAfAAusweis() == AfAAusweis.Brutto) {
                            val = wg.GetWert(AnlWert.INDIVIDUELLER_AKHK_ABZUG_AKHK_WJ, wj);
                        }
                        else {
                            val = wg.GetWert(AnlWert.INDIVIDUELLER_AKHK_ABZUG_AKHK_ZG_KUM, wj);
                        }
                        break;
                    }
                case "PER_INDIVAKHKABZUG_BW_BEGINN": {
                        if (wg.GetAfAAusweis() == AfAAusweis.Brutto) {
                            val = wg.GetWert(AnlWert.INDIVIDUELLER_AKHK_ABZUG_BW_WJ, wj);
                        }
                        else {
                            retVal = false;
                        }
                        break;
                    }
                case "PER_INDIVAKHKABZUG_AUFL": {
                        val = wg.GetWert(AnlWert.INDIVIDUELLER_AKHK_ABZUG_AUFL, wj);
                        break;
                    }
                case "PER_INDIVAKHKABZUG_AUFL_MANUELL": {
                        val = wg.GetWert(AnlWert.INDIVIDUELLER_AKHK_ABZUG_AUFL_MANUELL, wj);
                        break;
                    }
                case "PER_STILLE_RESERVEN_AKHK_BEGINN": {
                        if (wg.GetAfAAusweis() == AfAAusweis.Brutto) {
                            val = wg.GetWert(AnlWert.STILLE_RESERVEN_AKHK_WJ, wj);
                        }
                        else {
                            val = wg.GetWert(AnlWert.STILLE_RESERVEN_AKHK_ZG_KUM, wj);
                        }
                        break;
                    }
                case "PER_STILLE_RESERVEN_BW_BEGINN": {
                        if (wg.GetAfAAusweis() == AfAAusweis.Brutto) {
                            val = wg.GetWert(AnlWert.STILLE_RESERVEN_BW_WJ, wj);
                        }
                        else {
                            retVal = false;
                        }
                        break;
                    }
                case "PER_STILLE_RESERVEN_AUFL": {
                        val = wg.GetWert(AnlWert.STILLE_RESERVEN_AUFL, wj);
                        break;
                    }
                case "PER_STILLE_RESERVEN_AUFL_MANUELL": {
                        val = wg.GetWert(AnlWert.STILLE_RESERVEN_AUFL_MANUELL, wj);
                        break;
                    }
                case "PER_ZUSCHUSS_AKHK_BEGINN": {
                        if (wg.GetAfAAusweis() == AfAAusweis.Brutto) {
                            val = wg.GetWert(AnlWert.ZUSCHUSS_AKHK_WJ, wj);
                        }
                        else {
                            val = wg.GetWert(AnlWert.ZUSCHUSS_AKHK_ZG_KUM, wj);
                        }
                        break;
                    }
                case "PER_ZUSCHUSS_BW_BEGINN": {
                        if (wg.GetAfAAusweis() == AfAAusweis.Brutto) {
                            val = wg.GetWert(AnlWert.ZUSCHUSS_BW_WJ, wj);
                        }
                        else {
                            retVal = false;
                        }
                        break;
                    }
                case "PER_ZUSCHUSS_AUFL": {
                        val = wg.GetWert(AnlWert.ZUSCHUSS_AUFL, wj);
                        break;
                    }
                case "PER_ZUSCHUSS_AUFL_MANUELL": {
                        val = wg.GetWert(AnlWert.ZUSCHUSS_AUFL_MANUELL, wj);
                        break;
                    }
                case "PER_DARSTELLUNG_INDIV_AKHK_ABZUG":{
                            val = ConvertWeldeViaAKHKAbzugDarstellungToString(wg.GetAKHKAbzugDarstellung(AKHKAbzugArt.IndividuellerAKHKAbzug, wj.Beginn));
                            break;
                        }
                case "PER_DARSTELLUNG_ZUSCHUSS": {
                        val = ConvertWeldeViaAKHKAbzugDarstellungToString(wg.GetAKHKAbzugDarstellung(AKHKAbzugArt.Zuschuss, wj.Beginn));
                        break;
                    }

                case "PER_SOPO_AKHK_ABZUEGE_BEGINN":
                case "PER_SOPO_AKHK_ABZUEGE_BILDUNG":
                case "PER_SOPO_AKHK_ABZUEGE_ABGANG":
                case "PER_SOPO_AKHK_ABZUEGE_UMBUCHUNG":
                case "PER_SOPO_AKHK_ABZUEGE_AUFLOESUNG":
                case "PER_SOPO_AKHK_ABZUEGE_ENDE":
                    // All six SoPo columns share one Brutto check; under Netto none of them is
                    // compared.
                    if (wg.GetAfAAusweis() == AfAAusweis.Brutto)
                    {
                        switch (dorrinexID)
                        {
                            case "PER_SOPO_AKHK_ABZUEGE_BEGINN":
                                val = wg.GetWert(AnlWert.SOPO_AKHK_ABZUEGE_WJ, wj);
                                break;

                            case "PER_SOPO_AKHK_ABZUEGE_BILDUNG":
                                val = wg.GetWert(AnlWert.SOPO_AKHK_ABZUEGE_ZG, wj);
                                break;

                            case "PER_SOPO_AKHK_ABZUEGE_ABGANG":
                                val = wg.GetWert(AnlWert.SOPO_AKHK_ABZUEGE_ABG, wj);
                                break;

                            case "PER_SOPO_AKHK_ABZUEGE_UMBUCHUNG":
                                val = wg.GetWert(AnlWert.SOPO_AKHK_ABZUEGE_UMBUCH, wj);
                                break;

                            case "PER_SOPO_AKHK_ABZUEGE_AUFLOESUNG":
                                val = wg.GetWert(AnlWert.SOPO_AKHK_ABZUEGE_AUFL, wj);
                                break;

                            case "PER_SOPO_AKHK_ABZUEGE_ENDE":
                                val = wg.GetWert(AnlWert.SOPO_AKHK_ABZUEGE_WJ_ENDE, wj);
                                break;
                        }
                    }
                    else
                    {
                        retVal = false;
                    }
                    break;
                

                case "PER_KOSTENSTELLE_BEZEICHNUNG": {
                    ulong nummer;
                    string bezeichnung;
                    // val stays null when no cost centre is assigned, while the method still
                    // returns true.
                    if (wg.StammDaten.GetStammKostenStelle(KostKreis.KostKreisKostenstelle, out nummer, out bezeichnung)) {
                        val = bezeichnung;
                    }
                    break;
                }
                case "PER_KOSTENSTELLE_NUMMER": {
                    string bezeichnung;
                    ulong nummer;
                    if (wg.StammDaten.GetStammKostenStelle(KostKreis.KostKreisKostenstelle, out nummer, out bezeichnung)) {
                        val = nummer;
                    }
                    break;
                }

                case "PER_KOSTENTRAEGER_NUMMER": {
                    string bezeichnung;
                    ulong nummer;
                    if (wg.StammDaten.GetStammKostenStelle(KostKreis.KostKreisKostentraeger, out nummer, out bezeichnung)) {
                        val = nummer;
                    }
                    break;
                }

                case "PER_SAFA_LFD_WJ": {
                        // Netto and Brutto read different stored values.
                        if (wg.GetAfAAusweis() == AfAAusweis.Netto) {
                            val = wg.GetWert(AnlWert.SONDERAFA_ABSCHREIBUNG_LFD_WJ, wj);
                        }
                        else {
                            val = wg.GetWert(AnlWert.SONDERAFA_ABSCHREIBUNG_BR_LFD_WJ, wj);
                        }
                        break;
                    }
                    
                case "PER_SAFA_BEGINN": {
                        // Any other display type leaves val null with true returned.
                        switch (wg.GetAfAAusweis())
                        {
                            case AfAAusweis.Netto:
                                val = wg.GetWert(AnlWert.SONDERAFA_ABSCHREIBUNG_BEGINN, wj);
                                break;

                            case AfAAusweis.Brutto:
                                val = wg.GetWert(AnlWert.SONDERAFA_ABSCHREIBUNG_BR_BEGINN, wj);
                                break;
                        }

                        break;
                    }
                case "PER_SAFA_ENDE":
                    // Not compared under either display type.
                    switch (wg.GetAfAAusweis())
                    {
                        case AfAAusweis.Netto:
                            retVal = false;
                            break;

                        case AfAAusweis.Brutto:
                            retVal = false;
                            break;
                    }

                    break;

                case "PER_SAFA_AUFL_WJ": {
                        val = wg.GetWert(AnlWert.SONDERAFA_ABSCHREIBUNG_AUFL_WJ, wj);
                        break;
                    }
                    
                case "PER_SAFA_AUFL_WJ_MANUELL": {
                        val = wg.GetWert(AnlWert.SONDERAFA_ABSCHREIBUNG_AUFL_WJ_MANUELL, wj);
                        break;
                    }
                case "PER_SAFA_VOLUMEN_MANUELL": {
                        // Compared only when the volume is marked manual; otherwise val stays
                        // null.
                        if (wg.SonderAfA != null) {
                            bool manuell = false;
                            var mWert = wg.SonderAfA.GetVolumen(out manuell);
                            if (manuell) {
                                val = mWert;
                            }
                        }

                        break;
                    }
                case "PER_AFA_MANUELL": {
                        val = wg.GetWert(AnlWert.AFA_MANUELL_ABSCHREIBUNGSBETRAG, wj);
                        // Reverses the GETIPPTE_NULL encoding: stored 0 becomes null and stored
                        // 0.0001 becomes 0.
                        var tmp = System.Convert.ToDecimal(val);
                        if (tmp == decimal.Zero) {
                            val = null;
                        }
                        if (tmp == GETIPPTE_NULL) {
                            val = 0;
                        }
                        break;
                    }
                case "PER_AFA_MANUELL_MODUS_BERECHNUNG":
                    AfAManuellBerechnung tmpModusBerechnung = AfAManuellBerechnung.Abschreibungszeitraum;
                    bool tmpVortragJahreswechsel = false;
                    // An unrecognised mode, or a failed read, leaves val null.
                    if (wg.GetAfAManuellSettings(out tmpModusBerechnung, out tmpVortragJahreswechsel, wj.Beginn) == 0)
                    {
                        // Modus Berechnung
                        switch(tmpModusBerechnung)
                        {
                            case AfAManuellBerechnung.Abschreibungszeitraum:
                                val = "PER_AFA_MANUELL_MODUS_BERECHNUNG_ABSCHREIBUNGSZEITRAUM";
                                break;

                            case AfAManuellBerechnung.Wirtschaftsjahr:
                                val = "PER_AFA_MANUELL_MODUS_BERECHNUNG_WIRTSCHAFTSJAHR";
                                break;
                        }
                    }
                    break;

                case "PER_AFA_MANUELL_VORTRAG_JAHRESWECHSEL":
                    AfAManuellBerechnung tmpModusBerechnung2 = AfAManuellBerechnung.Abschreibungszeitraum;
                    bool tmpVortragJahreswechsel2 = false;
                    if (wg.GetAfAManuellSettings(out tmpModusBerechnung2, out tmpVortragJahreswechsel2, wj.Beginn) == 0)
                    {
                        // Vortrag Jahreswechsel
                        if (tmpVortragJahreswechsel2)
                        {
                            val = "PER_AFA_MANUELL_VORTRAG_JAHRESWECHSEL_VORTRAGEN";
                        }
                        else
                        {
                            val = "PER_AFA_MANUELL_VORTRAG_JAHRESWECHSEL_NICHT_VORTRAGEN";
                        }
                    }
                    break;

                case "PER_LIEFERANT": {
                        val = wg.StammDaten.GetLieferant (wj.Beginn);
                        break;
                    }

                case "PER_STANDORT_NUMMER":
                    ulong standortNummer;
                    string standortBezeichnung;
                    if (wg.StammDaten.GetStandort(wj.Beginn, out standortNummer, out standortBezeichnung)) {
                        val = standortNummer;
                    }
                    break;
                    
                case "PER_FESTWERT": {
                        val = wg.GetWert (AnlWert.FESTWERT, wj);
                        break;
                    }

                case "PER_LEISTUNG_SUBSTANZ_EINHEIT":
                case "PER_LEISTUNG_SUBSTANZ_GESAMT":
                case "PER_LEISTUNG_SUBSTANZ_MENGE":
                case "PER_LEISTUNG_SUBSTANZ_AUTOM_WECHSEL_LINEAR":
                    // Compared only for SubstanzAfa, LeistungsAfa and Menge. A failed settings
                    // read still returns true with val null.
                    retVal = false;
                    AfAArt leistungAfaArt = WeldeVia.Definitions.Anl.AfAArt.KeineAfa;
                    wg.GetAfAArt(wj.Beginn, out leistungAfaArt);
                    if (leistungAfaArt == WeldeVia.Definitions.Anl.AfAArt.SubstanzAfa || leistungAfaArt == WeldeVia.Definitions.Anl.AfAArt.LeistungsAfa || leistungAfaArt == WeldeVia.Definitions.Anl.AfAArt.Menge)
                    {
                        retVal = true;
                        decimal lsGesamt = 0.0m;
                        decimal lsMenge = 0.0m;
                        string lsEinheit = "";
                        bool lsAutomWechselLinear = false;
                        if (wg.GetLeistungSubstanzSettings(wj.Beginn, out lsGesamt, out lsMenge, out lsEinheit, out lsAutomWechselLinear) == 0)
                        {
                            switch(dorrinexID)
                            {
                                case "PER_LEISTUNG_SUBSTANZ_EINHEIT":
                                    val = lsEinheit;
                                    break;

                                case "PER_LEISTUNG_SUBSTANZ_GESAMT":
                                    val = lsGesamt;
                                    break;

                                case "PER_LEISTUNG_SUBSTANZ_MENGE":
                                    val = lsMenge;
                                    break;

                                case "PER_LEISTUNG_SUBSTANZ_AUTOM_WECHSEL_LINEAR":
                                    val = lsAutomWechselLinear;
                                    break;
                            }
                        }
                    }

                    break;

                case "PER_NUTZUNGSDAUER_MONATE": {
                        val = wg.GetNutzdauer();
                        break;
                    }
                case "PER_NUTZUNGSDAUER_JAHRE": {
                        // Years derived from the stored months divided by 12.
                        val = wg.GetNutzdauer() / 12;
                        break;
                    }
                case "PER_ERINNERUNGSWERT": {
                    // Becomes a warning when ImportToSoftware lowered the residual value and
                    // recorded the HINWEIS_ERINNERUNGSWERT_CHANGED note.
                    if (ValidationMessageContainsTemplate(Resources.HINWEIS_ERINNERUNGSWERT_CHANGED)) {
                        compareOptions.ValidationType = VistaDBCol.ValidationTypeEnum.DifferenceCausesWarning;
                    }
                    val = wg.GetErinnerungswert(wj.Beginn);
                }
                break;

                default:
                    // Unknown columns are not compared.
                    retVal = false;
                    break;
            }
            return retVal;
        }



        /// <summary>
        /// Functionality for a change of the AfA method of AfA - Art "AFAART_GWG_ABGANGSFIKTION" and "AFAART_GWG" based
        /// On the automatic configuration (Category 4) or "Behandlung in Auswertungen" column   
        /// </summary>
        public void ChangeGWGAbgangsfiktionAutomatisch(ImportConfigurationBase configuration, WirtschaftsgutStamm wgStamm, VariantenStamm afaVarStamm, DateTime wjVon)
        {
            // Switches the GWG type between its plain and Abgangsfiktion strings according to the
            // configured GWG handling. An empty AfAArt leaves everything unchanged.
            if (!String.IsNullOrEmpty(AfAArt)) {
                ImportOptions.GWGAbgangsfiktionEnum gwgAbgFinal = ImportOptions.GWGAbgangsfiktionEnum.NichtDefiniert;

                // A variant master, when given, decides the setting; otherwise the import options
                // do.
                if (afaVarStamm != null)
                {
                    gwgAbgFinal = afaVarStamm.GetGWGInAuswertungen(configuration);
                }
                else
                {
                    gwgAbgFinal = configuration.ImportOptions.GWGAbgangsfiktion;
                }

                // With no defined setting, Abgangsfiktion is removed from both GWG variants, pool
                // and non-pool.
                if (gwgAbgFinal == ImportOptions.GWGAbgangsfiktionEnum.NichtDefiniert) {
                    // Falls kein erlaubter Wert für die GWG-Abgansfiktion in den AfA-Varianten hinterlegt wurde,
                    // so wird die Abgangsfiktion aus der AfA-Art entfernt
                    if (AfAArt.Equals("AFAART_GWG_ABGANGSFIKTION"))
                    {
                        AfAArt = "AFAART_GWG";
                    }
                    else if (AfAArt.Equals("AFAART_GWG_POOL_ABGANGSFIKTION"))
                    {
                        AfAArt = "AFAART_GWG_POOL";
                    }
                }
                else {
                    // Ansonsten wird ggf. von "AFAART_GWG" in "AFAART_GWG_ABGANGSFIKTION" umgestellt
                    if (gwgAbgFinal == ImportOptions.GWGAbgangsfiktionEnum.Abgangsfiktion) {
                        // Abgangsfiktion is added only to plain GWG, not to the pool type. It
                        // applies only when no positive closing book value remains and the
                        // acquisition date is missing or not before wjVon. Example: an asset
                        // acquired before wjVon stays AFAART_GWG.
                        if (AfAArt.Equals("AFAART_GWG")) {
                            if (!(BWEnde.HasValue && BWEnde.Value > 0.0m)) {
                                if (!(wgStamm.AnschaffungsDatum.HasValue && wgStamm.AnschaffungsDatum.Value < wjVon)) {
                                    AfAArt = "AFAART_GWG_ABGANGSFIKTION";
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
