/*
 * Defines one class of public string constants that give fixed text keys for group labels, field
 * identifiers and enumerated option values, arranged by editor regions. The class has no methods,
 * no mutable state and no call order; every member is a compile-time constant. All constants
 * outside the GROUP_ block hold a string equal to their own name, except the three that drop or
 * add an underscore. The GROUP_ constants instead hold German labels with spaces, hyphens and
 * umlauts. Related keys are tied together only by shared name prefixes, so exact spelling decides
 * what any caller matches.
 */
namespace Common.Business.Anl.ImportTool
{
    /// <summary>
    /// Const fields are implicitly static, so they are read through the type name; an instance
    /// would carry no state. C# copies const values into every assembly that references them at
    /// compile time, so changing a literal here needs those assemblies rebuilt to see it.
    /// </summary>
    public class DorrinexID
    {
        #region Gruppen
        /// <summary>
        /// The fifteen GROUP_ values are distinct labels rather than copies of their names, so code
        /// that compares against them must match spaces, hyphens, underscores and case exactly.
        /// </summary>
        public const string GROUP_ALLGEMEIN = "Allgemein";

        /// <summary>
        /// The text "AfA-Variante" occurs in GROUP_AFA_VAR_STAMM and inside four other labels
        /// (PERIODENWERTE, PERIODENDATEN, VARIANTE, FOERDERUNG), so a substring test for it would
        /// hit five groups where an equality test hits one.
        /// </summary>
        public const string GROUP_PERIODENWERTE = "Wirtschaftsgut_WJ-Werte AfA-Variante";
        public const string GROUP_PERIODENDATEN = "Wirtschaftsgut_WJ-Daten AfA-Variante";
        public const string GROUP_WIRTSCHAFTSGUT = "Wirtschaftsgut_Stammdaten";
        public const string GROUP_VARIANTE = "Wirtschaftsgut_Daten AfA-Variante";

        public const string GROUP_BEWEGUNG = "Bewegungen";

        public const string GROUP_MANDANT = "Mandant";
        public const string GROUP_WJ = "Wirtschaftsjahr";

        /// <summary>
        /// These two labels contain "ö"; .NET strings are UTF-16, but text written or read with an
        /// encoding that lacks that character will no longer compare equal to the constant.
        /// </summary>
        public const string GROUP_FOERDERGEBER = "Fördergeber_Stammdaten";
        public const string GROUP_FOERDERUNG = "Förderung_WJ-Werte AfA-Variante";

        public const string GROUP_KOSTENRECHNUNG = "Kostenrechnung_Stammdaten";

        public const string GROUP_STANDORT = "Standort_Stammdaten";

        /// <summary>
        /// "IAB" is a prefix of "IAB_Anschaffung", so a StartsWith test on GROUP_IAB also matches
        /// GROUP_IAB_ANSCHAFFUNG.
        /// </summary>
        public const string GROUP_IAB = "IAB";
        public const string GROUP_IAB_ANSCHAFFUNG = "IAB_Anschaffung";

        public const string GROUP_AFA_VAR_STAMM = "AfA-Variante";
        #endregion

        #region Allgemein
        /// <summary>
        /// From here on each constant's value equals its own name, so renaming a constant leaves
        /// the stored string unchanged unless the literal is edited too.
        /// </summary>
        public const string GEN_CONNECTION = "GEN_CONNECTION";
        public const string VALIDATION_MESSAGE = "VALIDATION_MESSAGE";
        /// <summary>
        /// IGNORE_ROW has its own pair of value strings; "IGNORE_ROW_TRUE" is not equal to
        /// BOOL_TRUE, so a flag value must be checked against the pair that belongs to its key.
        /// </summary>
        public const string IGNORE_ROW = "IGNORE_ROW";
        public const string IGNORE_ROW_TRUE = "IGNORE_ROW_TRUE";
        public const string IGNORE_ROW_FALSE = "IGNORE_ROW_FALSE";

        /// <summary>
        /// These three values are spelled KOSTKREIS_ without a second underscore, whereas the keys
        /// KOST_KREIS and OPT_KOST_KREIS further down use one, so a text search for "KOST_KREIS"
        /// finds the keys but none of these values.
        /// </summary>
        public const string KOSTKREIS_KEIN = "KOSTKREIS_KEIN";
        public const string KOSTKREIS_KOSTENSTELLEN = "KOSTKREIS_KOSTENSTELLEN";
        public const string KOSTKREIS_KOSTENTRAEGER = "KOSTKREIS_KOSTENTRAEGER";

        /// <summary>
        /// A generic true/false pair, kept distinct from the field-specific _TRUE/_FALSE pairs
        /// elsewhere in the class.
        /// </summary>
        public const string BOOL_TRUE = "BOOL_TRUE";
        public const string BOOL_FALSE = "BOOL_FALSE";
        #endregion


        #region Wirtschaftsgut

        /// <summary>
        /// One of three constants whose value differs from its name: the value is "WG_UNIQUE_ID",
        /// so looking up the text "WG_UNIQUE_ID_DORRINEX" finds nothing that equals this constant.
        /// </summary>
        public const string WG_UNIQUE_ID_DORRINEX = "WG_UNIQUE_ID";

        /// <summary>
        /// WG_ID, WG_NUMMER and WG_ZUSATZNUMMER are separate keys; NUMMER and ZUSATZNUMMER each
        /// also have an _ORIGINAL key with the suffix at the end.
        /// </summary>
        public const string WG_ID = "WG_ID"; 
        public const string WG_NUMMER = "WG_NUMMER"; 
        public const string WG_ZUSATZNUMMER = "WG_ZUSATZNUMMER"; 
        public const string WG_NUMMER_ORIGINAL = "WG_NUMMER_ORIGINAL"; 
        public const string WG_ZUSATZNUMMER_ORIGINAL = "WG_ZUSATZNUMMER_ORIGINAL"; 

        /// <summary>
        /// The fibu-account pair puts ORIGINAL before the field (WG_ORIGINAL_FIBUKONTO), unlike
        /// WG_NUMMER_ORIGINAL, so appending "_ORIGINAL" to WG_FIBUKONTO gives a string no constant
        /// holds.
        /// </summary>
        public const string WG_FIBUKONTO = "WG_FIBUKONTO"; 
        public const string WG_ORIGINAL_FIBUKONTO = "WG_ORIGINAL_FIBUKONTO"; 
        public const string WG_BEZEICHNUNG = "WG_BEZEICHNUNG"; 
        public const string WG_KURZBEZEICHNUNG = "WG_KURZBEZEICHNUNG";
        /// <summary>
        /// Value and name differ here and on the next line: the value inserts an underscore,
        /// "WG_ANSCHAFFUNGS_DATUM", while the name reads WG_ANSCHAFFUNGSDATUM; the same holds for
        /// "WG_ABGANGS_DATUM".
        /// </summary>
        public const string WG_ANSCHAFFUNGSDATUM = "WG_ANSCHAFFUNGS_DATUM";
        public const string WG_ABGANGSDATUM = "WG_ABGANGS_DATUM";
        public const string WG_GELOESCHT = "WG_GELOESCHT";
        public const string WG_ZUSATZTEXT = "WG_ZUSATZTEXT";
        public const string WG_BAUJAHR = "WG_BAUJAHR";

        /// <summary>
        /// Three keys for a free field; the OPT_FREIES_FELD_ options further down cover KATEGORIE
        /// and NAME but have no VALUE counterpart.
        /// </summary>
        public const string WG_FREIES_FELD_KATEGORIE = "WG_FREIES_FELD_KATEGORIE";
        public const string WG_FREIES_FELD_NAME = "WG_FREIES_FELD_NAME";
        public const string WG_FREIES_FELD_VALUE = "WG_FREIES_FELD_VALUE";

        /// <summary>Kostaufteilung Option ein/aus schaltet die Option Kostenaufteilung, ist das Start bzw. Enddatum unbehaft und sind keine Früchte vorhanden, so wird die WG_AKTIV_BIS/WG_AKTIV_VON je nach Funktion geprügft</summary>
        public const string WG_KOSTAUFTEILUNG = "WG_KOSTAUFTEILUNG";
        /// <summary>
        /// All five sub-keys start with the text of WG_KOSTAUFTEILUNG, so a StartsWith test on that
        /// key matches six constants, the key included.
        /// </summary>
        public const string WG_KOSTAUFTEILUNG_BEGINN = "WG_KOSTAUFTEILUNG_BEGINN";
        public const string WG_KOSTAUFTEILUNG_ENDE = "WG_KOSTAUFTEILUNG_ENDE";
        public const string WG_KOSTAUFTEILUNG_KOSTKREIS = "WG_KOSTAUFTEILUNG_KOSTKREIS";
        public const string WG_KOSTAUFTEILUNG_STELLE = "WG_KOSTAUFTEILUNG_STELLE";
        public const string WG_KOSTAUFTEILUNG_PROZENT = "WG_KOSTAUFTEILUNG_PROZENT";

        public const string WG_MENGE = "WG_MENGE";
        public const string WG_EINHEITSWERT = "WG_EINHEITSWERT";
        public const string WG_INVENTARNUMMER = "WG_INVENTARNUMMER";
        /// <summary>
        /// WG_AFA_VARIANTE, OPT_AFA_VARIANTE and the AFAVAR_ keys are three unrelated strings; none
        /// equals another.
        /// </summary>
        public const string WG_AFA_VARIANTE = "WG_AFA_VARIANTE";

        /// <summary>
        /// WG_ZUGANGSART is followed by eight values whose names all extend the key's name, from
        /// KEINE to PRIVATVERMOEGEN.
        /// </summary>
        public const string WG_ZUGANGSART = "WG_ZUGANGSART";
        public const string WG_ZUGANGSART_KEINE = "WG_ZUGANGSART_KEINE";
        public const string WG_ZUGANGSART_KAUF = "WG_ZUGANGSART_KAUF";
        public const string WG_ZUGANGSART_BESTANDSUEBERNAHME = "WG_ZUGANGSART_BESTANDSUEBERNAHME";
        public const string WG_ZUGANGSART_SCHENKUNG = "WG_ZUGANGSART_SCHENKUNG";
        public const string WG_ZUGANGSART_TEILZUGANG = "WG_ZUGANGSART_TEILZUGANG";
        public const string WG_ZUGANGSART_NACHBELASTUNG = "WG_ZUGANGSART_NACHBELASTUNG";
        public const string WG_ZUGANGSART_EIGENFERTIGUNG = "WG_ZUGANGSART_EIGENFERTIGUNG";
        public const string WG_ZUGANGSART_PRIVATVERMOEGEN = "WG_ZUGANGSART_PRIVATVERMOEGEN";

        /// <summary>
        /// Eight values follow the key; "WG_GUETERKLASSE_GWG" is a prefix of
        /// "WG_GUETERKLASSE_GWG_MEHRERE_JAHRE", so only an equality test tells them apart.
        /// </summary>
        public const string WG_GUETERKLASSE = "WG_GUETERKLASSE";
        public const string WG_GUETERKLASSE_KEINE = "WG_GUETERKLASSE_KEINE";
        public const string WG_GUETERKLASSE_SONSTIGE = "WG_GUETERKLASSE_SONSTIGE";
        public const string WG_GUETERKLASSE_FESTWERTE = "WG_GUETERKLASSE_FESTWERTE";
        public const string WG_GUETERKLASSE_RECHTE_PATENTE_LIZENZEN = "WG_GUETERKLASSE_RECHTE_PATENTE_LIZENZEN";
        public const string WG_GUETERKLASSE_NICHT_ABGESCHRIEBENE_WG = "WG_GUETERKLASSE_NICHT_ABGESCHRIEBENE_WG";
        public const string WG_GUETERKLASSE_GWG = "WG_GUETERKLASSE_GWG";
        public const string WG_GUETERKLASSE_GWG_MEHRERE_JAHRE = "WG_GUETERKLASSE_GWG_MEHRERE_JAHRE";
        public const string WG_GUETERKLASSE_GRUND_GEBAEUDE = "WG_GUETERKLASSE_GRUND_GEBAEUDE";
        #endregion

        #region AfA-Variante 

        #region Stammdaten
        /// <summary>
        /// "AFAVARSTAMM_ID" starts with "AFAVAR", so a prefix test for AFAVAR keys also catches
        /// every AFAVARSTAMM_ key; the two groups differ only from the seventh character on.
        /// </summary>
        public const string AFAVARSTAMM_ID = "AFAVARSTAMM_ID";
        public const string AFAVARSTAMM_GWG_IN_AUSWERTUNGEN = "AFAVARSTAMM_GWG_IN_AUSWERTUNGEN";
        public const string AFAVARSTAMM_ZUSCHUSS_IN_AUSWERTUNGEN = "AFAVARSTAMM_ZUSCHUSS_IN_AUSWERTUNGEN";
        public const string AFAVARSTAMM_VORMONATE_ABSCHLUSS = "AFAVARSTAMM_VORMONATE_ABSCHLUSS";
        public const string AFAVARSTAMM_ERINNERUNGSWERT = "AFAVARSTAMM_ERINNERUNGSWERT";

        /// <summary>
        /// Each of the two value pairs here shares its text with the matching AFAVARSTAMM_ key
        /// minus that prefix, e.g. key AFAVARSTAMM_GWG_IN_AUSWERTUNGEN and values
        /// GWG_IN_AUSWERTUNGEN_ABGANG and GWG_IN_AUSWERTUNGEN_KEIN_ABGANG.
        /// </summary>
        public const string GWG_IN_AUSWERTUNGEN_ABGANG = "GWG_IN_AUSWERTUNGEN_ABGANG";
        public const string GWG_IN_AUSWERTUNGEN_KEIN_ABGANG = "GWG_IN_AUSWERTUNGEN_KEIN_ABGANG";

        public const string ZUSCHUSS_IN_AUSWERTUNGEN_ABGANG = "ZUSCHUSS_IN_AUSWERTUNGEN_ABGANG";
        public const string ZUSCHUSS_IN_AUSWERTUNGEN_ZUGANG = "ZUSCHUSS_IN_AUSWERTUNGEN_ZUGANG";
        #endregion

        #region Daten AbfA-Variante
        #region Allgemein
        public const string AFAVAR_ID = "AFAVAR_ID";
        public const string AFAVAR_NUMMER = "AFAVAR_NUMMER";
        public const string AFAVAR_NAME = "AFAVAR_NAME";
        public const string AFAVAR_AFABEGINN = "AFAVAR_AFABEGINN";
        public const string AFAVAR_AFAVERTEILUNG = "AFAVAR_AFAVERTEILUNG";
        /// <summary>
        /// No constant extends this key's name; the SAFAART_ constants further down are the nearest
        /// values by name, and the link between them is not shown in this class.
        /// </summary>
        public const string AFAVAR_SONDERAFA_ART = "AFAVAR_SONDERAFA_ART";

        /// <summary>
        /// Four SCHICHT sub-keys, then five NUTZUNG values that all begin with the text of
        /// AFAVAR_SCHICHT_NUTZUNG, so a StartsWith test on that key returns the key and all five
        /// values.
        /// </summary>
        public const string AFAVAR_SCHICHT = "AFAVAR_SCHICHT";
        public const string AFAVAR_SCHICHT_BEGINN = "AFAVAR_SCHICHT_BEGINN";
        public const string AFAVAR_SCHICHT_ENDE = "AFAVAR_SCHICHT_ENDE";
        public const string AFAVAR_SCHICHT_NUTZUNG = "AFAVAR_SCHICHT_NUTZUNG";
        public const string AFAVAR_SCHICHT_ZUSCHLAGSSATZ = "AFAVAR_SCHICHT_ZUSCHLAGSSATZ";
        public const string AFAVAR_SCHICHT_NUTZUNG_KEINE = "AFAVAR_SCHICHT_NUTZUNG_KEINE";
        public const string AFAVAR_SCHICHT_NUTZUNG_ZWEISCHICHTIG = "AFAVAR_SCHICHT_NUTZUNG_ZWEISCHICHTIG";
        public const string AFAVAR_SCHICHT_NUTZUNG_DREISCHICHTIG = "AFAVAR_SCHICHT_NUTZUNG_DREISCHICHTIG";
        public const string AFAVAR_SCHICHT_NUTZUNG_VIERSCHICHTIG = "AFAVAR_SCHICHT_NUTZUNG_VIERSCHICHTIG";
        public const string AFAVAR_SCHICHT_NUTZUNG_FREI = "AFAVAR_SCHICHT_NUTZUNG_FREI";

        /// <summary>
        /// Six parameter keys; "AFAVAR_PARAM_SAFAART_BGZ" is a prefix of
        /// "AFAVAR_PARAM_SAFAART_BGZ_JAHRE", so these two need an exact comparison.
        /// </summary>
        public const string AFAVAR_PARAM_SAFAART_BGZ = "AFAVAR_PARAM_SAFAART_BGZ";
        public const string AFAVAR_PARAM_SAFAART_BGZ_JAHRE = "AFAVAR_PARAM_SAFAART_BGZ_JAHRE";
        public const string AFAVAR_PARAM_SAFAART_REST_BGZ_JAHRE = "AFAVAR_PARAM_SAFAART_REST_BGZ_JAHRE";
        public const string AFAVAR_PARAM_SAFAART_NAME = "AFAVAR_PARAM_SAFAART_NAME";
        public const string AFAVAR_PARAM_SAFAART_TEXT = "AFAVAR_PARAM_SAFAART_TEXT";
        public const string AFAVAR_PARAM_SAFAART_SATZ = "AFAVAR_PARAM_SAFAART_SATZ";

        /// <summary>
        /// The DIREKT and INDIREKT values of this key are declared after the SAFAART_ block;
        /// declaration order has no effect on const fields.
        /// </summary>
        public const string AFAVAR_AFA_AUSWEIS = "AFAVAR_AFA_AUSWEIS";
        /// <summary>
        /// Five SAFAART_ values; the letters and digits in their names are part of the key strings
        /// and must be matched exactly.
        /// </summary>
        public const string SAFAART_ANSTELLE_NORMAL_AFA = "SAFAART_ANSTELLE_NORMAL_AFA";
        public const string SAFAART_ZUSAETZLICH_NORMAL_AFA = "SAFAART_ZUSAETZLICH_NORMAL_AFA";
        public const string SAFAART_PAR7G = "SAFAART_PAR7G";
        public const string SAFAART_PAR7B_ESTG_MIETWOHNUNGSNEUBAU = "SAFAART_PAR7B_ESTG_MIETWOHNUNGSNEUBAU"; 
        public const string SAFAART_PAR7C_ESTG_ELEKTRO_NUTZFAHRZEUGE = "SAFAART_PAR7C_ESTG_ELEKTRO_NUTZFAHRZEUGE";

        public const string AFAVAR_AFA_AUSWEIS_DIREKT = "AFAVAR_AFA_AUSWEIS_DIREKT";
        public const string AFAVAR_AFA_AUSWEIS_INDIREKT = "AFAVAR_AFA_AUSWEIS_INDIREKT";

        /// <summary>
        /// A key with its own TRUE/FALSE value pair, distinct from BOOL_TRUE and BOOL_FALSE.
        /// </summary>
        public const string AFAVAR_NEGATIVES_WG = "AFAVAR_NEGATIVES_WG";
        public const string AFAVAR_NEGATIVES_WG_TRUE = "AFAVAR_NEGATIVES_WG_TRUE";
        public const string AFAVAR_NEGATIVES_WG_FALSE = "AFAVAR_NEGATIVES_WG_FALSE";

        public const string AFAVAR_SANIERUNGSGEBIET_UMBUCHUNG_WG_ID = "AFAVAR_SANIERUNGSGEBIET_UMBUCHUNG_WG_ID";
        #endregion

        #region Wirtschaftsjahr
        /// <summary>
        /// This region shares the name "Wirtschaftsjahr" with the WJ_ region further down, just as
        /// "Allgemein" appears twice; regions don't scope names, so every constant name must be
        /// unique across the whole class or the compile fails.
        /// </summary>
        public const string PER_AUTO_ID = "PER_AUTO_ID";

        public const string PER_BEGIN_DATE = "PER_BEGIN_DATE";
        public const string PER_END_DATE = "PER_END_DATE";

        public const string PER_AFAART = "PER_AFAART";

        public const string PER_RUNDUNG = "PER_RUNDUNG";

        /// <summary>
        /// Total and remaining useful life are each split into a years key and a months key, four
        /// keys in all.
        /// </summary>
        public const string PER_NUTZUNGSDAUER_JAHRE = "PER_NUTZUNGSDAUER_JAHRE";
        public const string PER_NUTZUNGSDAUER_MONATE = "PER_NUTZUNGSDAUER_MONATE";
        public const string PER_RESTNUTZUNGSDAUER_JAHRE = "PER_RESTNUTZUNGSDAUER_JAHRE";
        public const string PER_RESTNUTZUNGSDAUER_MONATE = "PER_RESTNUTZUNGSDAUER_MONATE";

        public const string PER_AFASATZ = "PER_AFASATZ";

        /// <summary>
        /// The three ERINNERUNG_ values below do not share a prefix with PER_ERINNERUNGSWERT,
        /// PER_ERINNERUNGSWERT_VARIABLE or AFAVARSTAMM_ERINNERUNGSWERT.
        /// </summary>
        public const string PER_ERINNERUNGSWERT = "PER_ERINNERUNGSWERT";
        public const string PER_ERINNERUNGSWERT_VARIABLE = "PER_ERINNERUNGSWERT_VARIABLE";
        public const string ERINNERUNG_0 = "ERINNERUNG_0"; //Erinnerungswert immer auf 0€ beenden
        public const string ERINNERUNG_51 = "ERINNERUNG_51"; //Erinnerungswert letzte Nutzungsdauer auf 1€ beenden
        public const string ERINNERUNG_1 = "ERINNERUNG_1"; //Erinnerungswert auf 1€ beenden

        /// <summary>
        /// The AKHK, BW and AFA blocks are not spelled alike, so their keys can't be built from one
        /// prefix and a shared suffix: "PER_AKHK_" + "UMBUCHZU" equals PER_AKHK_UMBUCHZU, but
        /// "PER_AFA_" + "UMBUCHZU" gives a string no constant holds.
        /// </summary>
        public const string PER_AKHK_BEGINN = "PER_AKHK_BEGINN";
        public const string PER_AKHK_ZUGAENGE = "PER_AKHK_ZUGAENGE";
        public const string PER_AKHK_ABGAENGE = "PER_AKHK_ABGAENGE";
        public const string PER_AKHK_UMBUCHZU = "PER_AKHK_UMBUCHZU";
        public const string PER_AKHK_UMBUCHAB = "PER_AKHK_UMBUCHAB";
        public const string PER_AKHK_UMBUCH = "PER_AKHK_UMBUCH";
        public const string PER_AKHK_ENDE = "PER_AKHK_ENDE";
        /// <summary>
        /// The BW block lists UMBUCHAB before UMBUCHZU and has ZUSCHR but no plain UMBUCH key,
        /// unlike the seven AKHK keys above.
        /// </summary>
        public const string PER_BW_BEGINN = "PER_BW_BEGINN";
        public const string PER_BW_ZUGAENGE = "PER_BW_ZUGAENGE";
        public const string PER_BW_ABGAENGE = "PER_BW_ABGAENGE";
        public const string PER_BW_UMBUCHAB = "PER_BW_UMBUCHAB";
        public const string PER_BW_UMBUCHZU = "PER_BW_UMBUCHZU";
        public const string PER_BW_ZUSCHR = "PER_BW_ZUSCHR";
        public const string PER_BW_ENDE = "PER_BW_ENDE";
        /// <summary>
        /// The AFA block uses singular ZUGANG and ABGANG and an underscore in UMBUCH_ZU and
        /// UMBUCH_AB, giving eight keys.
        /// </summary>
        public const string PER_AFA_BEGINN = "PER_AFA_BEGINN";
        public const string PER_AFA_ZUGANG = "PER_AFA_ZUGANG";
        public const string PER_AFA_ABGANG = "PER_AFA_ABGANG";
        public const string PER_AFA_ZUSCHR = "PER_AFA_ZUSCHR";
        public const string PER_AFA_UMBUCH_ZU = "PER_AFA_UMBUCH_ZU";
        public const string PER_AFA_UMBUCH_AB = "PER_AFA_UMBUCH_AB";
        
        public const string PER_AFA_UMBUCH = "PER_AFA_UMBUCH";
        public const string PER_AFA_ENDE = "PER_AFA_ENDE";

        /// <summary>
        /// Seven constants begin with "PER_AFA_MANUELL": the key itself, two option keys, and two
        /// values under each option key whose names extend that option key's name.
        /// </summary>
        public const string PER_AFA_MANUELL = "PER_AFA_MANUELL";
        public const string PER_AFA_MANUELL_MODUS_BERECHNUNG = "PER_AFA_MANUELL_MODUS_BERECHNUNG";
        public const string PER_AFA_MANUELL_MODUS_BERECHNUNG_ABSCHREIBUNGSZEITRAUM = "PER_AFA_MANUELL_MODUS_BERECHNUNG_ABSCHREIBUNGSZEITRAUM";
        public const string PER_AFA_MANUELL_MODUS_BERECHNUNG_WIRTSCHAFTSJAHR = "PER_AFA_MANUELL_MODUS_BERECHNUNG_WIRTSCHAFTSJAHR";

        public const string PER_AFA_MANUELL_VORTRAG_JAHRESWECHSEL = "PER_AFA_MANUELL_VORTRAG_JAHRESWECHSEL";
        public const string PER_AFA_MANUELL_VORTRAG_JAHRESWECHSEL_NICHT_VORTRAGEN = "PER_AFA_MANUELL_VORTRAG_JAHRESWECHSEL_NICHT_VORTRAGEN";
        public const string PER_AFA_MANUELL_VORTRAG_JAHRESWECHSEL_VORTRAGEN = "PER_AFA_MANUELL_VORTRAG_JAHRESWECHSEL_VORTRAGEN";

        public const string PER_TEILWERT_AFA_BEGINN = "PER_TEILWERT_AFA_BEGINN";

        /// <summary>
        /// The four blocks from here to PER_IAB_ share one set of six suffixes, so concatenation
        /// works for them: "PER_ZUSCHUSS_" + "BW_ENDE" equals PER_ZUSCHUSS_BW_ENDE.
        /// </summary>
        public const string PER_STILLE_RESERVEN_AKHK_BEGINN = "PER_STILLE_RESERVEN_AKHK_BEGINN";
        public const string PER_STILLE_RESERVEN_AKHK_ENDE = "PER_STILLE_RESERVEN_AKHK_ENDE";
        public const string PER_STILLE_RESERVEN_BW_BEGINN = "PER_STILLE_RESERVEN_BW_BEGINN";
        public const string PER_STILLE_RESERVEN_BW_ENDE = "PER_STILLE_RESERVEN_BW_ENDE";
        public const string PER_STILLE_RESERVEN_AUFL = "PER_STILLE_RESERVEN_AUFL";
        public const string PER_STILLE_RESERVEN_AUFL_MANUELL = "PER_STILLE_RESERVEN_AUFL_MANUELL";

        /// <summary>
        /// Of the six suffixes, "AUFL" is a prefix of "AUFL_MANUELL" in each block, so those two
        /// keys need an exact comparison.
        /// </summary>
        public const string PER_ZUSCHUSS_AKHK_BEGINN = "PER_ZUSCHUSS_AKHK_BEGINN";
        public const string PER_ZUSCHUSS_AKHK_ENDE = "PER_ZUSCHUSS_AKHK_ENDE";
        public const string PER_ZUSCHUSS_BW_BEGINN = "PER_ZUSCHUSS_BW_BEGINN";
        public const string PER_ZUSCHUSS_BW_ENDE = "PER_ZUSCHUSS_BW_ENDE";
        public const string PER_ZUSCHUSS_AUFL = "PER_ZUSCHUSS_AUFL";
        public const string PER_ZUSCHUSS_AUFL_MANUELL = "PER_ZUSCHUSS_AUFL_MANUELL";

        /// <summary>
        /// This block's name text INDIVAKHKABZUG also appears in BUSCHL_INDIVAKHKABZUG, while the
        /// matching AKHKABZUG_ value further down is spelled INDIVIDUELL.
        /// </summary>
        public const string PER_INDIVAKHKABZUG_AKHK_BEGINN = "PER_INDIVAKHKABZUG_AKHK_BEGINN";
        public const string PER_INDIVAKHKABZUG_AKHK_ENDE = "PER_INDIVAKHKABZUG_AKHK_ENDE";
        public const string PER_INDIVAKHKABZUG_BW_BEGINN = "PER_INDIVAKHKABZUG_BW_BEGINN";
        public const string PER_INDIVAKHKABZUG_BW_ENDE = "PER_INDIVAKHKABZUG_BW_ENDE";
        public const string PER_INDIVAKHKABZUG_AUFL = "PER_INDIVAKHKABZUG_AUFL";
        public const string PER_INDIVAKHKABZUG_AUFL_MANUELL = "PER_INDIVAKHKABZUG_AUFL_MANUELL";

        /// <summary>
        /// PER_IAB_ keys are separate strings from the IAB_ keys and the BEW_IAB_ keys further
        /// down.
        /// </summary>
        public const string PER_IAB_AKHK_BEGINN = "PER_IAB_AKHK_BEGINN";
        public const string PER_IAB_AKHK_ENDE = "PER_IAB_AKHK_ENDE";
        public const string PER_IAB_BW_BEGINN = "PER_IAB_BW_BEGINN";
        public const string PER_IAB_BW_ENDE = "PER_IAB_BW_ENDE";
        public const string PER_IAB_AUFL = "PER_IAB_AUFL";
        public const string PER_IAB_AUFL_MANUELL = "PER_IAB_AUFL_MANUELL";

        /// <summary>
        /// Five display keys; the last three carry their own notes, and ZUSCHUSS and
        /// INDIV_AKHK_ABZUG mirror the names of the PER_ZUSCHUSS_ and PER_INDIVAKHKABZUG_ blocks.
        /// </summary>
        public const string PER_DARSTELLUNG_ZUSCHUSS = "PER_DARSTELLUNG_ZUSCHUSS";
        public const string PER_DARSTELLUNG_INDIV_AKHK_ABZUG = "PER_DARSTELLUNG_INDIV_AKHK_ABZUG";
        public const string PER_DARSTELLUNG_ART_ABSCHREIBUNG = "PER_DARSTELLUNG_ART_ABSCHREIBUNG"; //Sonderabschreibung, IAB, AfA
        public const string PER_DARSTELLUNG_ART_ZUGANG = "PER_DARSTELLUNG_ART_ZUGANG"; //Zugangsart
        public const string PER_DARSTELLUNG_ART_ABGANG = "PER_DARSTELLUNG_ART_ABGANG"; //Abgangsart

        /// <summary>
        /// Number and description are separate keys for location, cost centre and cost unit; the
        /// master-data keys further down use STANDORT_ and KOST_STELLE_ with a KOST_KREIS key
        /// instead of separate KOSTENSTELLE and KOSTENTRAEGER keys.
        /// </summary>
        public const string PER_STANDORT_NUMMER = "PER_STANDORT_NUMMER";
        public const string PER_STANDORT_BEZEICHNUNG = "PER_STANDORT_BEZEICHNUNG";
        public const string PER_KOSTENSTELLE_NUMMER = "PER_KOSTENSTELLE_NUMMER";
        public const string PER_KOSTENSTELLE_BEZEICHNUNG = "PER_KOSTENSTELLE_BEZEICHNUNG";
        public const string PER_KOSTENTRAEGER_NUMMER = "PER_KOSTENTRAEGER_NUMMER";
        public const string PER_KOSTENTRAEGER_BEZEICHNUNG = "PER_KOSTENTRAEGER_BEZEICHNUNG";

        /// <summary>
        /// Six SAFA keys; "PER_SAFA_AUFL_WJ" is a prefix of its _MANUELL variant.
        /// </summary>
        public const string PER_SAFA_BEGINN = "PER_SAFA_BEGINN";
        public const string PER_SAFA_LFD_WJ = "PER_SAFA_LFD_WJ";
        public const string PER_SAFA_AUFL_WJ = "PER_SAFA_AUFL_WJ";
        public const string PER_SAFA_AUFL_WJ_MANUELL = "PER_SAFA_AUFL_WJ_MANUELL";
        public const string PER_SAFA_VOLUMEN_MANUELL = "PER_SAFA_VOLUMEN_MANUELL";
        public const string PER_SAFA_ENDE = "PER_SAFA_ENDE";

        /// <summary>
        /// Six keys, BEGINN through ENDE, with BILDUNG, ABGANG, UMBUCHUNG and AUFLOESUNG in
        /// between.
        /// </summary>
        public const string PER_SOPO_AKHK_ABZUEGE_BEGINN = "PER_SOPO_AKHK_ABZUEGE_BEGINN";
        public const string PER_SOPO_AKHK_ABZUEGE_BILDUNG = "PER_SOPO_AKHK_ABZUEGE_BILDUNG";
        public const string PER_SOPO_AKHK_ABZUEGE_ABGANG = "PER_SOPO_AKHK_ABZUEGE_ABGANG";
        public const string PER_SOPO_AKHK_ABZUEGE_UMBUCHUNG = "PER_SOPO_AKHK_ABZUEGE_UMBUCHUNG";
        public const string PER_SOPO_AKHK_ABZUEGE_AUFLOESUNG = "PER_SOPO_AKHK_ABZUEGE_AUFLOESUNG";
        public const string PER_SOPO_AKHK_ABZUEGE_ENDE = "PER_SOPO_AKHK_ABZUEGE_ENDE";

        public const string PER_LIEFERANT = "PER_LIEFERANT";
        public const string PER_FESTWERT = "PER_FESTWERT";

        /// <summary>
        /// Four keys share the PER_LEISTUNG_SUBSTANZ_ prefix; the AFAART_ values use LEISTUNGS_AFA
        /// and SUBSTANZ_AFA as separate words.
        /// </summary>
        public const string PER_LEISTUNG_SUBSTANZ_GESAMT = "PER_LEISTUNG_SUBSTANZ_GESAMT";
        public const string PER_LEISTUNG_SUBSTANZ_MENGE = "PER_LEISTUNG_SUBSTANZ_MENGE";
        public const string PER_LEISTUNG_SUBSTANZ_EINHEIT = "PER_LEISTUNG_SUBSTANZ_EINHEIT";
        public const string PER_LEISTUNG_SUBSTANZ_AUTOM_WECHSEL_LINEAR = "PER_LEISTUNG_SUBSTANZ_AUTOM_WECHSEL_LINEAR";
        #endregion

        #region AfA

        /// <summary>
        /// Twenty-seven AFAART_ values sit next to the key PER_AFAART; AFAART_KEINE and
        /// AFAART_KEINE_AFA are two different strings, and four values begin with "AFAART_GWG".
        /// </summary>
        public const string AFAART_KEINE = "AFAART_KEINE";
        public const string AFAART_KEINE_AFA = "AFAART_KEINE_AFA";
        public const string AFAART_LINEAR = "AFAART_LINEAR";
        public const string AFAART_LINEAR_FREI_PROZ = "AFAART_LINEAR_FREI_PROZ";
        public const string AFAART_DEGR_AUTOM = "AFAART_DEGR_AUTOM";
        public const string AFAART_DEGR_MAN = "AFAART_DEGR_MAN";
        public const string AFAART_GWG = "AFAART_GWG";
        public const string AFAART_GWG_ABGANGSFIKTION = "AFAART_GWG_ABGANGSFIKTION";
        public const string AFAART_LEISTUNGS_AFA = "AFAART_LEISTUNGS_AFA";
        public const string AFAART_SUBSTANZ_AFA = "AFAART_SUBSTANZ_AFA";
        public const string AFAART_GWG_POOL = "AFAART_GWG_POOL";
        public const string AFAART_GWG_POOL_ABGANGSFIKTION = "AFAART_GWG_POOL_ABGANGSFIKTION";
        public const string AFAART_FESTWERT_DEGR = "AFAART_FESTWERT_DEGR";
        public const string AFAART_FESTWERT_LINEAR = "AFAART_FESTWERT_LINEAR";
        /// <summary>
        /// The digit is part of each string: DEGR_GEB runs 1 to 5 and LIN_GEB runs 1 to 4, so
        /// "AFAART_LIN_GEB_" + "5" gives a string no constant holds.
        /// </summary>
        public const string AFAART_DEGR_GEB_1 = "AFAART_DEGR_GEB_1";
        public const string AFAART_DEGR_GEB_2 = "AFAART_DEGR_GEB_2";
        public const string AFAART_DEGR_GEB_3 = "AFAART_DEGR_GEB_3";
        public const string AFAART_DEGR_GEB_4 = "AFAART_DEGR_GEB_4";
        public const string AFAART_DEGR_GEB_5 = "AFAART_DEGR_GEB_5";
        public const string AFAART_LIN_GEB_1 = "AFAART_LIN_GEB_1";
        public const string AFAART_LIN_GEB_2 = "AFAART_LIN_GEB_2";
        public const string AFAART_LIN_GEB_3 = "AFAART_LIN_GEB_3";
        public const string AFAART_LIN_GEB_4 = "AFAART_LIN_GEB_4";
        public const string AFAART_MANUELL = "AFAART_MANUELL";
        public const string AFAART_LINEAR_VOLL = "AFAART_LINEAR_VOLL";
        public const string AFAART_ARITHMETISCH_DEGRESSIV = "AFAART_ARITHMETISCH_DEGRESSIV";

        /// <summary>
        /// The letters and digits in this name are part of the key and must be matched as written.
        /// </summary>
        public const string AFAART_SANIERUNG_7H7I = "AFAART_SANIERUNG_7H7I";

        /// <summary>
        /// Five rounding values sitting next to the key PER_RUNDUNG.
        /// </summary>
        public const string RUNDUNG_KAUFM = "RUNDUNG_KAUFM";
        public const string RUNDUNG_OPTIMIERT = "RUNDUNG_OPTIMIERT";
        public const string RUNDUNG_AUFRUNDEN = "RUNDUNG_AUFRUNDEN";
        public const string RUNDUNG_ABRUNDEN = "RUNDUNG_ABRUNDEN";
        public const string RUNDUNG_KEINE = "RUNDUNG_KEINE";
        #endregion
        #endregion
        #endregion

        #region Bewegungen
        /// <summary>
        /// BEW_ keys; BEW_ID, BEW_SCHLUESSEL and BEW_LAUFENDE_NUMMER are three separate keys.
        /// </summary>
        public const string BEW_ID = "BEW_ID";
        public const string BEW_SCHLUESSEL = "BEW_SCHLUESSEL";
        public const string BEW_LAUFENDE_NUMMER = "BEW_LAUFENDE_NUMMER";
        public const string BEW_DATUM = "BEW_DATUM";
        public const string BEW_BETRAG = "BEW_BETRAG";
        public const string BEW_BUCHUNGSTEXT = "BEW_BUCHUNGSTEXT";
        /// <summary>
        /// Five amount keys whose middle parts (AKHK, BW, AFA, SAFA, IAB) match the names of the
        /// PER_ blocks above.
        /// </summary>
        public const string BEW_AKHK_BETRAG = "BEW_AKHK_BETRAG";
        public const string BEW_BW_BETRAG = "BEW_BW_BETRAG";
        public const string BEW_AFA_BETRAG = "BEW_AFA_BETRAG";
        public const string BEW_SAFA_BETRAG = "BEW_SAFA_BETRAG";
        public const string BEW_IAB_BETRAG = "BEW_IAB_BETRAG";
        public const string BEW_GELOESCHT = "BEW_GELOESCHT";
        public const string BEW_AKHK_ABZUG_ART = "BEW_AKHK_ABZUG_ART";
        public const string BEW_FOERDERGEBER_NUMMER = "BEW_FOERDERGEBER_NUMMER";
        public const string BEW_AFA_ABGANG = "BEW_AFA_ABGANG";
        public const string BEW_AFA_INDIVIDUELL = "BEW_AFA_INDIVIDUELL";
        public const string BEW_VERKAUFSERLOES = "BEW_VERKAUFSERLOES";
        public const string BEW_VERKAUFSERLOES_TYP = "BEW_VERKAUFSERLOES_TYP";
        /// <summary>
        /// Six UMBUCH target keys; only KONTO, ANLAGENNUMMER and ZUSATZNUMMER have an _ORIGINAL
        /// variant, with the suffix at the end, unlike WG_ORIGINAL_FIBUKONTO.
        /// </summary>
        public const string BEW_UMBUCH_KONTO = "BEW_UMBUCH_KONTO";
        public const string BEW_UMBUCH_KOSTENSTELLE = "BEW_UMBUCH_KOSTENSTELLE";
        public const string BEW_UMBUCH_KOSTENTRAEGER = "BEW_UMBUCH_KOSTENTRAEGER";
        public const string BEW_UMBUCH_STANDORT = "BEW_UMBUCH_STANDORT";
        public const string BEW_UMBUCH_ANLAGENNUMMER = "BEW_UMBUCH_ANLAGENNUMMER";
        public const string BEW_UMBUCH_ZUSATZNUMMER = "BEW_UMBUCH_ZUSATZNUMMER";
        public const string BEW_UMBUCH_KONTO_ORIGINAL = "BEW_UMBUCH_KONTO_ORIGINAL";
        public const string BEW_UMBUCH_ANLAGENNUMMER_ORIGINAL = "BEW_UMBUCH_ANLAGENNUMMER_ORIGINAL";
        public const string BEW_UMBUCH_ZUSATZNUMMER_ORIGINAL = "BEW_UMBUCH_ZUSATZNUMMER_ORIGINAL";
        /// <summary>
        /// Two keys whose names match IAB_ and IAB_ANSCHAFFUNG_ constants further down; nothing in
        /// this class links them beyond the name.
        /// </summary>
        public const string BEW_IAB_ID = "BEW_IAB_ID";
        public const string BEW_IAB_ANSCHAFFUNG_ID = "BEW_IAB_ANSCHAFFUNG_ID";

        /// <summary>
        /// Two status values whose names extend the key's name.
        /// </summary>
        public const string BEW_STATUS = "BEW_STATUS";
        public const string BEW_STATUS_VERBUCHT = "BEW_STATUS_VERBUCHT";
        public const string BEW_STATUS_STORNIERT = "BEW_STATUS_STORNIERT";

        /// <summary>
        /// BEW_STORNO_ORIGINAL_LAUFENDE_NUMMER is a different string from BEW_LAUFENDE_NUMMER and
        /// from BUSCHL_STORNO.
        /// </summary>
        public const string BEW_BERUECK_IN_BEGINNWERTEN = "BEW_BERUECK_IN_BEGINNWERTEN";
        public const string BEW_STORNO_ORIGINAL_LAUFENDE_NUMMER = "BEW_STORNO_ORIGINAL_LAUFENDE_NUMMER";

        /// <summary>
        /// Three values sitting next to the key BEW_AFA_ABGANG, spelled AFA_ABGANG_ without the
        /// BEW_ prefix.
        /// </summary>
        public const string AFA_ABGANG_KEIN = "AFA_ABGANG_KEIN";
        /// <summary>Wird nur bei Manuellen AfA Methoden, welche das Pro Rata Temporis Prinzip ausweisen ausgewertet</summary>
        public const string AFA_ABGANG_AKT_MONAT = "AFA_ABGANG_AKT_MONAT";
        /// <summary>Wird nur bei Manuellen AfA Methoden, welche das Pro Rata Temporis Prinzip ausweisen ausgewertet</summary>
        public const string AFA_ABGANG_VORMONAT = "AFA_ABGANG_VORMONAT"; 
        /// <summary>
        /// This pair sits next to the key BEW_AFA_INDIVIDUELL and, like the other field-specific
        /// pairs, is distinct from BOOL_TRUE and BOOL_FALSE.
        /// </summary>
        public const string AFA_ABGANG_INDIVIDUELL_TRUE = "AFA_ABGANG_INDIVIDUELL_TRUE";
        public const string AFA_ABGANG_INDIVIDUELL_FALSE = "AFA_ABGANG_INDIVIDUELL_FALSE";

        /// <summary>
        /// Three values sitting next to the key BEW_VERKAUFSERLOES_TYP; their ERLOES_TYP_ prefix
        /// differs from the key's name.
        /// </summary>
        public const string ERLOES_TYP_AUTOMATISCH = "ERLOES_TYP_AUTOMATISCH";
        public const string ERLOES_TYP_GEWINN = "ERLOES_TYP_GEWINN";
        public const string ERLOES_TYP_VERLUST = "ERLOES_TYP_VERLUST";

        /// <summary>
        /// Thirty-one BUSCHL_ values sitting next to the key BEW_SCHLUESSEL, with TEIL and VOLL
        /// forms for ZUGANG, UMBUCHAB, ABGANG and UMBUCHZU; "BUSCHL_SAFA" prefixes
        /// "BUSCHL_SAFA_AUFL" and "BUSCHL_AFA" prefixes "BUSCHL_AFA_GWG_SOFORT" and
        /// "BUSCHL_AFA_GWG_POOL".
        /// </summary>
        public const string BUSCHL_KEIN = "BUSCHL_KEIN";
        public const string BUSCHL_VORTRAG = "BUSCHL_VORTRAG";
        public const string BUSCHL_VOLLZUGANG = "BUSCHL_VOLLZUGANG";
        public const string BUSCHL_TEILZUGANG = "BUSCHL_TEILZUGANG";
        public const string BUSCHL_NACHBELASTUNG = "BUSCHL_NACHBELASTUNG";
        public const string BUSCHL_TEILUMBUCHAB = "BUSCHL_TEILUMBUCHAB";
        public const string BUSCHL_VOLLUMBUCHAB = "BUSCHL_VOLLUMBUCHAB";
        public const string BUSCHL_TEILABGANG = "BUSCHL_TEILABGANG";
        public const string BUSCHL_VOLLABGANG = "BUSCHL_VOLLABGANG";
        public const string BUSCHL_GUTSCHRIFT = "BUSCHL_GUTSCHRIFT";
        public const string BUSCHL_TEILUMBUCHZU = "BUSCHL_TEILUMBUCHZU";
        public const string BUSCHL_VOLLUMBUCHZU = "BUSCHL_VOLLUMBUCHZU";
        public const string BUSCHL_ZUSCHREIBUG = "BUSCHL_ZUSCHREIBUG";
        public const string BUSCHL_STILLERESERVEN = "BUSCHL_STILLERESERVEN";
        public const string BUSCHL_ZUSCHUSS = "BUSCHL_ZUSCHUSS";
        public const string BUSCHL_INDIVAKHKABZUG = "BUSCHL_INDIVAKHKABZUG";
        public const string BUSCHL_ZUSCHREIBUNGSAFA = "BUSCHL_ZUSCHREIBUNGSAFA";
        public const string BUSCHL_FOERDERUNG = "BUSCHL_FOERDERUNG";
        public const string BUSCHL_TEILWERTAFA = "BUSCHL_TEILWERTAFA";
        public const string BUSCHL_AUSSERPLANM_AFA = "BUSCHL_AUSSERPLANM_AFA"; //AfA Abschreibung wo nur Normal AfA ausgewiesen wird
        public const string BUSCHL_BETRPRUEFUNG = "BUSCHL_BETRPRUEFUNG";
        public const string BUSCHL_IAB = "BUSCHL_IAB";
        public const string BUSCHL_SAFA = "BUSCHL_SAFA";
        public const string BUSCHL_SAFA_AUFL = "BUSCHL_SAFA_AUFL";
        public const string BUSCHL_AFA = "BUSCHL_AFA"; //NafA Bewegung die AfA ausweist
        public const string BUSCHL_STORNO = "BUSCHL_STORNO";
        public const string BUSCHL_AFA_GWG_SOFORT = "BUSCHL_AFA_GWG_SOFORT";
        public const string BUSCHL_AFA_GWG_POOL = "BUSCHL_AFA_GWG_POOL";
        public const string BUSCHL_SCHICHT = "BUSCHL_SCHICHT";
        /// <summary>
        /// "BUSCHL_TEILUMBUCH" is a prefix of four values here, including TEILUMBUCHAB and
        /// TEILUMBUCHZU, so a StartsWith test on it matches all four.
        /// </summary>
        public const string BUSCHL_TEILUMBUCH_BETRAGSABHAENGIG = "BUSCHL_TEILUMBUCH_BETRAGSABHAENGIG";
        public const string BUSCHL_TEILUMBUCH_ORIGINAL_BETRAGSABHAENGIG = "BUSCHL_TEILUMBUCH_ORIGINAL_BETRAGSABHAENGIG";
        #endregion

        #region Mandant
        /// <summary>
        /// Four MDT_ keys; MDT_ID and MDT_NR are different strings.
        /// </summary>
        public const string MDT_ID = "MDT_ID";
        public const string MDT_NR = "MDT_NR";
        public const string MDT_NAME = "MDT_NAME";
        public const string MDT_BERATERNUMMER = "MDT_BERATERNUMMER";
        #endregion

        #region Wirtschaftsjahr
        /// <summary>
        /// WJ_ keys, distinct from the PER_ keys and from the GROUP_WJ label "Wirtschaftsjahr".
        /// </summary>
        public const string WJ_ID = "WJ_ID";
        public const string WJ_VON = "WJ_VON";
        public const string WJ_BIS = "WJ_BIS";
        public const string WJ_LAENGE_SACHKONTEN = "WJ_LAENGE_SACHKONTEN";
        #endregion


        #region Optionen für den Import
        /// <summary>
        /// Only OPT_TURN_SIGN has listed values, three in all (NO, YES, NOSIGN); OPT_DATUM_FORMAT
        /// and OPT_FAKTOR have none here.
        /// </summary>
        public const string OPT_AFA_VARIANTE = "OPT_AFA_VARIANTE";
        public const string OPT_FREIES_FELD_KATEGORIE = "OPT_FREIES_FELD_KATEGORIE";
        public const string OPT_FREIES_FELD_NAME = "OPT_FREIES_FELD_NAME";
        public const string OPT_TURN_SIGN = "OPT_TURN_SIGN";
        public const string OPT_TURN_SIGN_NO = "OPT_TURN_SIGN_NO";
        public const string OPT_TURN_SIGN_YES = "OPT_TURN_SIGN_YES";
        public const string OPT_TURN_SIGN_NOSIGN = "OPT_TURN_SIGN_NOSIGN";
        public const string OPT_DATUM_FORMAT = "OPT_DATUM_FORMAT";
        public const string OPT_FAKTOR = "OPT_FAKTOR";
        #endregion

        #region Fördergeber
        /// <summary>
        /// FOERDERGEBER_ keys; ART has two values, OEFFENTLICH and SONSTIGE, whose names extend the
        /// key's name.
        /// </summary>
        public const string FOERDERGEBER_NUMMER = "FOERDERGEBER_NUMMER";
        public const string FOERDERGEBER_NAME = "FOERDERGEBER_NAME";
        public const string FOERDERGEBER_NAME_KURZ = "FOERDERGEBER_NAME_KURZ";
        public const string FOERDERGEBER_ART = "FOERDERGEBER_ART";
        public const string FOERDERGEBER_ART_OEFFENTLICH = "FOERDERGEBER_ART_OEFFENTLICH";
        public const string FOERDERGEBER_ART_SONSTIGE = "FOERDERGEBER_ART_SONSTIGE";
        public const string FOERDERGEBER_STRASSE = "FOERDERGEBER_STRASSE";
        public const string FOERDERGEBER_LAND = "FOERDERGEBER_LAND";
        public const string FOERDERGEBER_PLZ = "FOERDERGEBER_PLZ";
        public const string FOERDERGEBER_ORT = "FOERDERGEBER_ORT";
        public const string FOERDERGEBER_POSTFACH = "FOERDERGEBER_POSTFACH";
        public const string FOERDERGEBER_PLZ_POSTFACH = "FOERDERGEBER_PLZ_POSTFACH";
        public const string FOERDERGEBER_PLZ_GROSSEMPF = "FOERDERGEBER_PLZ_GROSSEMPF";
        /// <summary>
        /// Seven contact keys, TELEFON1 through DFUE, each have a _KURZ variant; EMAIL and URL have
        /// none.
        /// </summary>
        public const string FOERDERGEBER_TELEFON1 = "FOERDERGEBER_TELEFON1";
        public const string FOERDERGEBER_TELEFON1_KURZ = "FOERDERGEBER_TELEFON1_KURZ";
        public const string FOERDERGEBER_TELEFON2 = "FOERDERGEBER_TELEFON2";
        public const string FOERDERGEBER_TELEFON2_KURZ = "FOERDERGEBER_TELEFON2_KURZ";
        public const string FOERDERGEBER_MOBILTELEFON = "FOERDERGEBER_MOBILTELEFON";
        public const string FOERDERGEBER_MOBILTELEFON_KURZ = "FOERDERGEBER_MOBILTELEFON_KURZ";
        public const string FOERDERGEBER_TELEFAX = "FOERDERGEBER_TELEFAX";
        public const string FOERDERGEBER_TELEFAX_KURZ = "FOERDERGEBER_TELEFAX_KURZ";
        public const string FOERDERGEBER_TELETEX = "FOERDERGEBER_TELETEX";
        public const string FOERDERGEBER_TELETEX_KURZ = "FOERDERGEBER_TELETEX_KURZ";
        public const string FOERDERGEBER_BTX = "FOERDERGEBER_BTX";
        public const string FOERDERGEBER_BTX_KURZ = "FOERDERGEBER_BTX_KURZ";
        public const string FOERDERGEBER_DFUE = "FOERDERGEBER_DFUE";
        public const string FOERDERGEBER_DFUE_KURZ = "FOERDERGEBER_DFUE_KURZ";
        public const string FOERDERGEBER_EMAIL = "FOERDERGEBER_EMAIL";
        public const string FOERDERGEBER_URL = "FOERDERGEBER_URL";
        #endregion

        #region Förderung
        /// <summary>
        /// Six keys; "FOERDERUNG_AUFLOESUNG_WJ" is a prefix of its _MANUELL variant.
        /// </summary>
        public const string FOERDERUNG_ERLAUETERUNG = "FOERDERUNG_ERLAUETERUNG";
        public const string FOERDERUNG_AKHK_BEGINN = "FOERDERUNG_AKHK_BEGINN";
        public const string FOERDERUNG_AKHK_ENDE = "FOERDERUNG_AKHK_ENDE";
        public const string FOERDERUNG_AUFLOESUNG_BEGINN = "FOERDERUNG_AUFLOESUNG_BEGINN";
        public const string FOERDERUNG_AUFLOESUNG_WJ = "FOERDERUNG_AUFLOESUNG_WJ";
        public const string FOERDERUNG_AUFLOESUNG_WJ_MANUELL = "FOERDERUNG_AUFLOESUNG_WJ_MANUELL";
        #endregion

        #region Kostenrechnung

        /// <summary>
        /// KOST_KREIS and OPT_KOST_KREIS are two keys; the KOSTKREIS_ values in the general region
        /// are spelled without the inner underscore.
        /// </summary>
        public const string KOST_KREIS = "KOST_KREIS";
        public const string KOST_STELLE_NUMMER = "KOST_STELLE_NUMMER";
        public const string KOST_STELLE_BEZEICHNUNG = "KOST_STELLE_BEZEICHNUNG";
        public const string OPT_KOST_KREIS = "OPT_KOST_KREIS";

        #endregion

        #region Standorte
        /// <summary>
        /// Three location keys; STANDORT_EBENE has no PER_ counterpart.
        /// </summary>
        public const string STANDORT_NUMMER = "STANDORT_NUMMER";
        public const string STANDORT_BEZEICHNUNG = "STANDORT_BEZEICHNUNG";
        public const string STANDORT_EBENE = "STANDORT_EBENE";
        #endregion

        #region IAB

        //--IAB
        public const string IAB_EXTERNAL_ID = "IAB_EXTERNAL_ID";
        /// <summary>
        /// IAB_ keys; IAB_GUID and IAB_EXTERNAL_ID are two separate identifier keys.
        /// </summary>
        public const string IAB_NAME = "IAB_NAME";
        public const string IAB_DATUM_BILDUNG = "IAB_DATUM_BILDUNG";
        public const string IAB_GEPLANTE_AKHK_WJ_BEGINN = "IAB_GEPLANTE_AKHK_WJ_BEGINN";
        public const string IAB_GEPLANTE_AKHK_WJ_ENDE = "IAB_GEPLANTE_AKHK_WJ_ENDE";
        public const string IAB_BETRAG_WJ_BEGINN = "IAB_BETRAG_WJ_BEGINN";
        public const string IAB_BETRAG_WJ_ENDE = "IAB_BETRAG_WJ_ENDE";
        public const string IAB_BETRAG_RUECKGAENGIG = "IAB_BETRAG_RUECKGAENGIG";
        public const string IAB_AKHK_RUECKGAENGIG = "IAB_AKHK_RUECKGAENGIG";
        public const string IAB_BETRAG_ANSCHAFFUNG = "IAB_BETRAG_ANSCHAFFUNG";
        public const string IAB_AKHK_ANSCHAFFUNG = "IAB_AKHK_ANSCHAFFUNG";
        public const string IAB_GUID = "IAB_GUID";

        /// <summary>
        /// The RUECKGAENGIG and ANSCHAFFUNG date keys each run LFD_JAHR, then JAHR_2 to JAHR_4,
        /// four keys per series.
        /// </summary>
        public const string IAB_DATUM_RUECKGAENGIG_LFD_JAHR = "IAB_DATUM_RUECKGAENGIG_LFD_JAHR";
        public const string IAB_DATUM_RUECKGAENGIG_JAHR_2 = "IAB_DATUM_RUECKGAENGIG_JAHR_2";
        public const string IAB_DATUM_RUECKGAENGIG_JAHR_3 = "IAB_DATUM_RUECKGAENGIG_JAHR_3";
        public const string IAB_DATUM_RUECKGAENGIG_JAHR_4 = "IAB_DATUM_RUECKGAENGIG_JAHR_4";

        public const string IAB_DATUM_ANSCHAFFUNG_LFD_JAHR = "IAB_DATUM_ANSCHAFFUNG_LFD_JAHR";
        public const string IAB_DATUM_ANSCHAFFUNG_JAHR_2 = "IAB_DATUM_ANSCHAFFUNG_JAHR_2";
        public const string IAB_DATUM_ANSCHAFFUNG_JAHR_3 = "IAB_DATUM_ANSCHAFFUNG_JAHR_3";
        public const string IAB_DATUM_ANSCHAFFUNG_JAHR_4 = "IAB_DATUM_ANSCHAFFUNG_JAHR_4";

        /// <summary>
        /// Three keys mirroring WG_FIBUKONTO, WG_NUMMER and WG_ZUSATZNUMMER under an IAB_WG_
        /// prefix.
        /// </summary>
        public const string IAB_WG_FIBUKONTO = "IAB_WG_FIBUKONTO";
        public const string IAB_WG_NUMMER = "IAB_WG_NUMMER";
        public const string IAB_WG_ZUSATZNUMMER = "IAB_WG_ZUSATZNUMMER";

        //--IAB Anschaffung
        public const string IAB_ANSCHAFFUNG_ID = "IAB_ANSCHAFFUNG_ID";
        /// <summary>
        /// Every IAB_ANSCHAFFUNG_ key also starts with "IAB_", so a StartsWith("IAB_") test returns
        /// both the IAB_ keys and all of these.
        /// </summary>
        public const string IAB_ANSCHAFFUNG_IAB_ID = "IAB_ANSCHAFFUNG_IAB_ID";
        public const string IAB_ANSCHAFFUNG_DATUM = "IAB_ANSCHAFFUNG_DATUM";
        public const string IAB_ANSCHAFFUNG_AKHK = "IAB_ANSCHAFFUNG_AKHK";
        public const string IAB_ANSCHAFFUNG_BETRAG = "IAB_ANSCHAFFUNG_BETRAG";
        public const string IAB_ANSCHAFFUNG_BETRAG_AM_WG = "IAB_ANSCHAFFUNG_BETRAG_AM_WG";
        public const string IAB_ANSCHAFFUNG_WG_ID = "IAB_ANSCHAFFUNG_WG_ID";
        /// <summary>
        /// Three flag keys each have their own TRUE/FALSE pair, formed by appending the suffix to
        /// the key's name.
        /// </summary>
        public const string IAB_ANSCHAFFUNG_IS_BEWEGUNG_AM_WG = "IAB_ANSCHAFFUNG_IS_BEWEGUNG_AM_WG";
        public const string IAB_ANSCHAFFUNG_IS_BEWEGUNG_AM_WG_TRUE = "IAB_ANSCHAFFUNG_IS_BEWEGUNG_AM_WG_TRUE";
        public const string IAB_ANSCHAFFUNG_IS_BEWEGUNG_AM_WG_FALSE = "IAB_ANSCHAFFUNG_IS_BEWEGUNG_AM_WG_FALSE";

        public const string IAB_ANSCHAFFUNG_KORREKTUREN_VORGENOMMEN = "IAB_ANSCHAFFUNG_KORREKTUREN_VORGENOMMEN";
        public const string IAB_ANSCHAFFUNG_KORREKTUREN_VORGENOMMEN_TRUE = "IAB_ANSCHAFFUNG_KORREKTUREN_VORGENOMMEN_TRUE";
        public const string IAB_ANSCHAFFUNG_KORREKTUREN_VORGENOMMEN_FALSE = "IAB_ANSCHAFFUNG_KORREKTUREN_VORGENOMMEN_FALSE";

        public const string IAB_ANSCHAFFUNG_NUTZUNGSAENDERUNG = "IAB_ANSCHAFFUNG_NUTZUNGSAENDERUNG";
        public const string IAB_ANSCHAFFUNG_NUTZUNGSAENDERUNG_TRUE = "IAB_ANSCHAFFUNG_NUTZUNGSAENDERUNG_TRUE";
        public const string IAB_ANSCHAFFUNG_NUTZUNGSAENDERUNG_FALSE = "IAB_ANSCHAFFUNG_NUTZUNGSAENDERUNG_FALSE";

        #endregion

        #region AfA-Modus
        /// <summary>
        /// Three values sitting next to the key AFAVAR_AFAVERTEILUNG; their AFAVERTEILUNG_ prefix
        /// omits AFAVAR_.
        /// </summary>
        public const string AFAVERTEILUNG_PRO_RATA_TEMPORIS = "AFAVERTEILUNG_PRO_RATA_TEMPORIS";
        public const string AFAVERTEILUNG_VEREINFACHUNG = "AFAVERTEILUNG_VEREINFACHUNG";
        public const string AFAVERTEILUNG_JAHRESREGEL = "AFAVERTEILUNG_JAHRESREGEL";
        #endregion

        #region AKHK-Abzug Art ( Wegen IAB aufnahme ) --> Ist mittlerweile überflüssig ( Noch beibehalten aufgrund Abwärtskompatiblität zum Import ) )
        /// <summary>
        /// Four values sitting next to the key BEW_AKHK_ABZUG_ART; the key's name writes AKHK_ABZUG
        /// with an underscore, while these values write AKHKABZUG without one.
        /// </summary>
        public const string AKHKABZUG_STILLE_RESERVERN = "AKHKABZUG_STILLE_RESERVERN";
        public const string AKHKABZUG_ZUSCHUSS = "AKHKABZUG_ZUSCHUSS";
        public const string AKHKABZUG_INDIVIDUELL = "AKHKABZUG_INDIVIDUELL";
        public const string AKHKABZUG_IAB = "AKHKABZUG_IAB";
        #endregion

    }
}
