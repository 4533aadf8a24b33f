/*
 * Holds the enumerations shared by the Anl definitions, among them BuchungTyp, BewegungStatus,
 * AfAArt and AnlWert. Most of them add alias names that refer to an earlier member, so both names
 * compile to the same number and compare equal. Several are extended by separately numbered
 * members from 100 upward. Because aliases share a value, Enum.ToString and Enum.GetName may
 * return either name, Enum.Parse accepts both, and a switch cannot list two aliases as separate
 * case labels.
 */
namespace WeldeVia.Definitions.Anl
{
    /// <summary>
    /// Values are explicit from 0 to 3; the aliases IAB, Individuell and StilleReserve resolve to
    /// 3, 2 and 0, so an unset field reads as StilleReserven.
    /// </summary>
    public enum AKHKAbzugArt
    {
        StilleReserven = 0,
        Zuschuss = 1,
        IndividuellerAKHKAbzug = 2,
        InvestitionsAbzugsBetrag = 3,
        // Namen, unter denen der Import (Common.Business.Anl.ImportTool) die Werte anspricht; Werte ab 100 kennt nur er
        IAB = InvestitionsAbzugsBetrag,
        Individuell = IndividuellerAKHKAbzug,
        StilleReserve = StilleReserven
    }

    /// <summary>
    /// Undefiniert is 0 and therefore the default; NichtDefiniert and Keine are also 0, so a test
    /// against Undefiniert matches values set through either alias.
    /// </summary>
    public enum AKHKAbzugDarstellung
    {
        Undefiniert = 0,
        Abschreibung = 1,
        Zugang = 2,
        Abgang = 3,
        // Namen, unter denen der Import (Common.Business.Anl.ImportTool) die Werte anspricht; Werte ab 100 kennt nur er
        NichtDefiniert = Undefiniert,
        Keine = Undefiniert
    }

    /// <summary>
    /// No explicit values are given, so Automatisch is 0 and the default, Gewinn is 1 and Verlust
    /// is 2; reordering the members would renumber them.
    /// </summary>
    public enum AbgangErloesTyp
    {
        Automatisch,
        Gewinn,
        Verlust
    }

    /// <summary>
    /// Zero is keineAfA, the value held by a default-initialised field of this type.
    /// </summary>
    public enum AfAAbgangEnum
    {
        keineAfA = 0,
        aktuellerMonat = 1,
        Vormonat = 2
    }

    /// <summary>
    /// Members 0 to 29 are numbered explicitly, followed by aliases and then further members from
    /// 100. keineAfAArt (0) and keineAfA (6) are distinct values, and the aliases KeineAfa and
    /// KeineAfaMitA0 point at 0 and 6 respectively.
    /// </summary>
    public enum AfAArt
    {
        keineAfAArt = 0,
        linear = 1,
        linearFreierProzsatz = 2,
        degressivMitAutomUebergang = 3,
        degressiv = 4,
        volleAfA = 5,
        keineAfA = 6,
        linGebAfA_3Prozent = 7,
        linGebAfA_4Prozent = 8,
        linGebAfA_2Prozent = 9,
        linGebAfA_2_5Prozent = 10,
        degGebAfA_1 = 11,
        degGebAfA_2 = 12,
        degGebAfA_3 = 13,
        degGebAfA_4 = 14,
        degGebAfA_5 = 15,
        manuell = 16,
        degressivFestwert = 17,
        linearFestwert = 18,
        LeistungsAfA = 19,
        LeistungsAfA_BW = 20,
        SubstanzAfA = 21,
        GWG_Zugangsjahr = 22,
        GWG_Kein = 23,
        GWG_Folgejahr = 24,
        GWGPool_Aufloesung = 25,
        GWGPool_Kein = 26,
        EigenheimAfA = 27,
        ArithmetischDegressiv = 28,
        /// <summary>
        /// Sanierung7h7i is 29, the last value of the explicit range before the aliases.
        /// </summary>
        Sanierung7h7i = 29,
        // Namen, unter denen der Import (Common.Business.Anl.ImportTool) die Werte anspricht; Werte ab 100 kennt nur er
        KeineAfa = keineAfAArt,
        KeineAfaMitA0 = keineAfA,
        Linear = linear,
        LinearFreiProzent = linearFreierProzsatz,
        DegrAutomatisch = degressivMitAutomUebergang,
        Degressiv = degressiv,
        LinearVoll = volleAfA,
        /// <summary>
        /// LinearGebaeude1 to 4 map to 7, 8, 9 and 10 in declaration order, so LinearGebaeude1 is
        /// linGebAfA_3Prozent and LinearGebaeude3 is linGebAfA_2Prozent.
        /// </summary>
        LinearGebaeude1 = linGebAfA_3Prozent,
        LinearGebaeude2 = linGebAfA_4Prozent,
        LinearGebaeude3 = linGebAfA_2Prozent,
        LinearGebaeude4 = linGebAfA_2_5Prozent,
        DegrGebaeude1 = degGebAfA_1,
        DegrGebaeude2 = degGebAfA_2,
        DegrGebaeude3 = degGebAfA_3,
        DegrGebaeude4 = degGebAfA_4,
        DegrGebaeude5 = degGebAfA_5,
        Manuell = manuell,
        FestwertDegr = degressivFestwert,
        FestwertLinear = linearFestwert,
        LeistungsAfa = LeistungsAfA,
        SubstanzAfa = SubstanzAfA,
        /// <summary>
        /// Gwg and GWG both name 22 (GWG_Zugangsjahr), and GwgPool and GWGPool both name 25; C#
        /// treats the differently cased spellings as separate identifiers.
        /// </summary>
        Gwg = GWG_Zugangsjahr,
        GWG = GWG_Zugangsjahr,
        GwgPool = GWGPool_Aufloesung,
        GWGPool = GWGPool_Aufloesung,
        /// <summary>
        /// DegrManuell to NACHTRAEGLICHE_ANSCHAFFUNGSHERSTELLUNGSKOSTEN_UMBUCHUNG occupy 100 to
        /// 108, and GWGAbgangsfiktion is a second name for 101.
        /// </summary>
        DegrManuell = 100,
        GwgAbgangsfiktion = 101,
        GWGAbgangsfiktion = GwgAbgangsfiktion,
        GwgPoolAbgangsfiktion = 102,
        GWGStandard = 103,
        Menge = 104,
        Custom = 105,
        DegressivToLinear = 106,
        Digital = 107,
        NACHTRAEGLICHE_ANSCHAFFUNGSHERSTELLUNGSKOSTEN_UMBUCHUNG = 108
    }

    /// <summary>
    /// Netto shares 0 with direkt and DIREKT, and Brutto shares 1 with indirekt and INDIREKT; 0 is
    /// the default.
    /// </summary>
    public enum AfAAusweis
    {
        direkt = 0,
        indirekt = 1,
        // Namen, unter denen der Import (Common.Business.Anl.ImportTool) die Werte anspricht; Werte ab 100 kennt nur er
        DIREKT = direkt,
        INDIREKT = indirekt,
        Netto = direkt,
        Brutto = indirekt
    }

    /// <summary>
    /// legt fest, nach welcher Methode die Manuelle AfA Berechnung durchgeführt werden soll
    /// </summary>
    public enum AfAManuellBerechnung
    {
        /// <summary>
        /// Abschreibungszeitraum is 0 and therefore the default.
        /// </summary>
        Abschreibungszeitraum = 0,
        Wirtschaftsjahr = 1
    }

    /// <summary>
    /// Undefiniert is 0 and the default; the three long uppercase aliases map to Monat (1),
    /// Halbjahr (2) and Jahr (3).
    /// </summary>
    public enum AfAVerteilung
    {
        Undefiniert = 0,
        Monat = 1,
        Halbjahr = 2,
        Jahr = 3,
        // Namen, unter denen der Import (Common.Business.Anl.ImportTool) die Werte anspricht; Werte ab 100 kennt nur er
        AFAVERTEILUNG_PRO_RATA_TEMPORIS = Monat,
        AFAVERRECHNUNG_VEREINFACHUNGSREGEL = Halbjahr,
        AFAVERTEILUNG_JAHRESREGEL = Jahr
    }

    /// <summary>
    /// Up to Fremdkaptial_Zinsen no values are explicit, so members count up from AKHK_Beginn at 0;
    /// for example, AKHK_Ende is 4 and Buchwert_Beginn is 5. Inserting or reordering a member
    /// shifts every later number. The aliases follow because they refer to names, but a number held
    /// anywhere outside the enum would then denote a different member.
    /// </summary>
    public enum AnlWert
    {
        AKHK_Beginn,
        AKHK_Zugang,
        AKHK_Abgang,
        AKHK_Umbuchung,
        AKHK_Ende,
        Buchwert_Beginn,
        Buchwert_Zugang,
        Buchwert_Abgang,
        Buchwert_Umbuchung,
        Buchwert_Abschreibung,
        Buchwert_Zuschreibung,
        Buchwert_Ende,
        AfA_Beginn,
        AfA_Zugang,
        AfA_Abgang,
        AfA_Umbuchung,
        AfA_Zuschreibung,
        AfA_Ende,
        AfA_Manuell,
        SAfA_Beginn,
        SAfA_LfdJahr,
        SAfA_Korrektur,
        SAfA_Ende,
        ZuschreibungGesamt,
        SonderAfA_Paragraph7g,
        StilleReserven_Beginn,
        Zuschuss_Beginn,
        IndivAKHKAbzug_Beginn,
        IAB_Beginn,
        IAB_LfdJahr,
        SoPoSAfA_Beginn,
        SoPoSAfA_LfdJahr,
        SoPoSAfA_AuflLfdJahr,
        SoPoSAfA_AuflLfdJahrManuell,
        SoPoAKHKAbzuege_Beginn,
        SoPoAKHKAbzuege_Bildung,
        SoPoAKHKAbzuege_Abgang,
        SoPoAKHKAbzuege_Umbuch,
        SoPoAKHKAbzuege_Aufloesung,
        SoPoAKHKAbzuege_Ende,
        SoPoStilleReserven_BildungBeginn,
        SoPoStilleReserven_NichtAufgelBeginn,
        SoPoStilleReserven_Aufloesung,
        SoPoStilleReserven_Aufloesung_Manuell,
        SoPoZuschuss_BildungBeginn,
        SoPoZuschuss_NichtAufgelBeginn,
        SoPoZuschuss_Aufloesung,
        SoPoZuschuss_Aufloesung_Manuell,
        SoPoIndivAKHKAbzug_BildungBeginn,
        SoPoIndivAKHKAbzug_NichtAufgelBeginn,
        SoPoIndivAKHKAbzug_Aufloesung,
        SoPoIndivAKHKAbzug_Aufloesung_Manuell,
        SoPoIAB_BildungBeginn,
        SoPoIAB_NichtAufgelBeginn,
        SoPoIAB_Aufloesung,
        SoPoIAB_Aufloesung_Manuell,
        Festwert,
        EBilanz_PlanmAfA,
        EBilanz_AusserplanmAfA,
        EBilanz_AfANichtZuordenbar,
        /// <summary>
        /// This is the last implicitly numbered member, with value 60, which keeps the implicit
        /// range clear of the explicit 100 to 105 further down.
        /// </summary>
        Fremdkaptial_Zinsen,
        // Namen, unter denen der Import (Common.Business.Anl.ImportTool) die Werte anspricht; Werte ab 100 kennt nur er
        AKHK_WJ = AKHK_Beginn,
        AKHK_ZG = AKHK_Zugang,
        AKHK_ABG = AKHK_Abgang,
        AKHK_UMBUCH = AKHK_Umbuchung,
        AKHK_WJ_ENDE = AKHK_Ende,
        BW_WJ = Buchwert_Beginn,
        BW_ZG = Buchwert_Zugang,
        BUCHWERT = Buchwert_Ende,
        EndBuchwert = Buchwert_Ende,
        AfABuchwert = Buchwert_Abschreibung,
        AFA_BETRAG_WJ_ABSCHR_BEGIN = AfA_Beginn,
        AFA_BETRAG_ZG_NACH_BRUTTO = AfA_Zugang,
        AfAZugang = AfA_Zugang,
        AFA_BETRAG_ABG = AfA_Abgang,
        AFA_BETRAG_UMBUCH = AfA_Umbuchung,
        AFA_BETRAG_ZUSCHR = AfA_Zuschreibung,
        AFA_BETRAG_WJ = AfA_Ende,
        AfA = AfA_Ende,
        AfAAbschluss = AfA_Ende,
        AFA_MANUELL_ABSCHREIBUNGSBETRAG = AfA_Manuell,
        SONDERAFA_ABSCHREIBUNG_BEGINN = SAfA_Beginn,
        SONDERAFA_ABSCHREIBUNG_LFD_WJ = SAfA_LfdJahr,
        SAfALfdWjAbschluss = SAfA_LfdJahr,
        SAfAAbschluss = SAfA_Ende,
        SONDERAFA_ABSCHREIBUNG_BR_BEGINN = SoPoSAfA_Beginn,
        SONDERAFA_ABSCHREIBUNG_BR_LFD_WJ = SoPoSAfA_LfdJahr,
        SONDERAFA_ABSCHREIBUNG_AUFL_WJ = SoPoSAfA_AuflLfdJahr,
        SAfAAuflWJ = SoPoSAfA_AuflLfdJahr,
        SONDERAFA_ABSCHREIBUNG_AUFL_WJ_MANUELL = SoPoSAfA_AuflLfdJahrManuell,
        FESTWERT = Festwert,
        SOPO_AKHK_ABZUEGE_WJ = SoPoAKHKAbzuege_Beginn,
        SOPO_AKHK_ABZUEGE_ZG = SoPoAKHKAbzuege_Bildung,
        SOPO_AKHK_ABZUEGE_ABG = SoPoAKHKAbzuege_Abgang,
        SOPO_AKHK_ABZUEGE_UMBUCH = SoPoAKHKAbzuege_Umbuch,
        SOPO_AKHK_ABZUEGE_AUFL = SoPoAKHKAbzuege_Aufloesung,
        SOPO_AKHK_ABZUEGE_WJ_ENDE = SoPoAKHKAbzuege_Ende,
        STILLE_RESERVEN_AKHK_WJ = StilleReserven_Beginn,
        STILLE_RESERVEN_AKHK_ZG_KUM = SoPoStilleReserven_BildungBeginn,
        STILLE_RESERVEN_BW_WJ = SoPoStilleReserven_NichtAufgelBeginn,
        STILLE_RESERVEN_AUFL = SoPoStilleReserven_Aufloesung,
        STILLE_RESERVEN_AUFL_MANUELL = SoPoStilleReserven_Aufloesung_Manuell,
        ZUSCHUSS_AKHK_WJ = Zuschuss_Beginn,
        ZUSCHUSS_AKHK_ZG_KUM = SoPoZuschuss_BildungBeginn,
        ZUSCHUSS_BW_WJ = SoPoZuschuss_NichtAufgelBeginn,
        ZUSCHUSS_AUFL = SoPoZuschuss_Aufloesung,
        ZUSCHUSS_AUFL_MANUELL = SoPoZuschuss_Aufloesung_Manuell,
        INDIVIDUELLER_AKHK_ABZUG_AKHK_WJ = IndivAKHKAbzug_Beginn,
        INDIVIDUELLER_AKHK_ABZUG_AKHK_ZG_KUM = SoPoIndivAKHKAbzug_BildungBeginn,
        INDIVIDUELLER_AKHK_ABZUG_BW_WJ = SoPoIndivAKHKAbzug_NichtAufgelBeginn,
        INDIVIDUELLER_AKHK_ABZUG_AUFL = SoPoIndivAKHKAbzug_Aufloesung,
        INDIVIDUELLER_AKHK_ABZUG_AUFL_MANUELL = SoPoIndivAKHKAbzug_Aufloesung_Manuell,
        IAB_AKHK_WJ = IAB_Beginn,
        IAB_AKHK_ZG_KUM = SoPoIAB_BildungBeginn,
        IAB_BW_WJ = SoPoIAB_NichtAufgelBeginn,
        IAB_AUFL = SoPoIAB_Aufloesung,
        IAB_AUFL_MANUELL = SoPoIAB_Aufloesung_Manuell,
        /// <summary>
        /// SonderAfAZugang to FoerderungManuelleAufloesungWj hold the fixed values 100 to 105,
        /// independent of the implicit numbering above.
        /// </summary>
        SonderAfAZugang = 100,
        FoerderungAKHKBeginn = 101,
        FoerderungAKHKEnde = 102,
        FoerderungAufloesungBeginn = 103,
        FoerderungAufloesungWj = 104,
        FoerderungManuelleAufloesungWj = 105
    }

    /// <summary>
    /// Values are explicit from 0 to 5, with keineHerkunft as the default.
    /// </summary>
    public enum BewegungHerkunft
    {
        keineHerkunft = 0,
        Importiert = 1,
        Automatisch = 2,
        Erfasst = 3,
        Fibu = 4,
        AutomatischFibu = 5
    }

    /// <summary>
    /// keinStatus is 0, so a status field that was never assigned reads as keinStatus rather than
    /// Offen.
    /// </summary>
    public enum BewegungStatus
    {
        keinStatus = 0,
        Offen = 1,
        Berechnet = 2,
        Abgeschl = 3,
        Verbucht = 4,
        Storniert = 5
    }

    /// <summary>
    /// Values 0 to 59 are explicit. IABBildung to IABRueckgaengigmachungJahr3 (51 to 59) run in the
    /// same order as Bildung to RueckgaengigmachungJahr3 (1 to 9) in IABBelegBuchungsschluessel,
    /// exactly 50 apart.
    /// </summary>
    public enum BuchungTyp
    {
        Keine = 0,
        Vortrag = 1,
        Vollzugang = 2,
        Teilzugang = 3,
        Vollabgang = 4,
        Teilabgang = 5,
        Nachbelastung = 6,
        TeilumbuchungAb = 7,
        TeilumbuchungZu = 8,
        VollumbuchungAb = 9,
        VollumbuchungZu = 10,
        Gutschrift = 11,
        Betriebspruefung = 12,
        AfA = 13,
        SofortGWG = 14,
        PoolGWG = 15,
        SAfA = 16,
        SAfAPar7g = 17,
        TeilwertAfA = 18,
        AfaA = 19,
        Zuschr = 20,
        ZuschrSAfA = 21,
        InvestitionsabzugsBetrag = 22,
        Zuschuss = 23,
        StilleReserven = 24,
        IndivAKHKAbzug = 25,
        Abgang_Gewinn = 26,
        Abgang_Verlust = 27,
        Erloes_Gewinn = 28,
        Erloes_Verlust = 29,
        SoPoSAfA = 30,
        SoPoSAfA_Bildung = 31,
        SoPoSAfA_Aufloesung = 32,
        SoPoSAfA_Abgang = 33,
        SoPoInvAbzugBetrag = 34,
        SoPoInvAbzugBetrag_Bildung = 35,
        SoPoInvAbzugBetrag_Aufloesung = 36,
        SoPoInvAbzugBetrag_Abgang = 37,
        SoPoStilleReserven = 38,
        SoPoStilleReserven_Bildung = 39,
        SoPoStilleReserven_Aufloesung = 40,
        SoPoStilleReserven_Abgang = 41,
        SoPoIndiv = 42,
        SoPoIndiv_Bildung = 43,
        SoPoIndiv_Aufloesung = 44,
        SoPoIndiv_Abgang = 45,
        SoPoZuschuss = 46,
        SoPoZuschuss_Bildung = 47,
        SoPoZuschuss_Aufloesung = 48,
        SoPoZuschuss_Abgang = 49,
        Foerderung = 50,
        IABBildung = 51,
        IABAufloesung = 52,
        IABRueckgaengigmachung = 53,
        IABAufloesungJahr1 = 54,
        IABAufloesungJahr2 = 55,
        IABAufloesungJahr3 = 56,
        IABRueckgaengigmachungJahr1 = 57,
        IABRueckgaengigmachungJahr2 = 58,
        IABRueckgaengigmachungJahr3 = 59,
        // Namen, unter denen der Import (Common.Business.Anl.ImportTool) die Werte anspricht; Werte ab 100 kennt nur er
        Zugang = Vollzugang,
        TeilZugang = Teilzugang,
        VollAbgang = Vollabgang,
        TeilAbgang = Teilabgang,
        TeilUmbuchungAb = TeilumbuchungAb,
        TeilUmbuchungZu = TeilumbuchungZu,
        VollUmbuchungAb = VollumbuchungAb,
        VollUmbuchungZu = VollumbuchungZu,
        TeilWert = Betriebspruefung,
        Abschreibung = TeilwertAfA,
        AfAA = AfaA,
        ZuschreibAfA = Zuschr,
        ZuschreibSAfA = ZuschrSAfA,
        Investitionsabzugsbetrag = InvestitionsabzugsBetrag,
        IndividuellerAkHkAbzug = IndivAKHKAbzug,
        GWGSofort = SofortGWG,
        GWGPool = PoolGWG,
        KeinGWG = Keine,
        Foerderungswert = Foerderung,
        KumulierteSonderAfAAufloesung = SoPoSAfA_Aufloesung,
        /// <summary>
        /// DirekterZugang to AKHKGefahrstoffe take 100 to 112, above the explicit range.
        /// </summary>
        DirekterZugang = 100,
        Storno = 101,
        Manuell = 102,
        UmbuchungAb = 103,
        UmbuchungZu = 104,
        UmbuchungenInterntAb = 105,
        UmbuchungenInterntZu = 106,
        TeilUmbuchung = 107,
        VollUmbuchung = 108,
        AKHKDefault = 109,
        AKHKEmissionsarm = 110,
        AKHKAkustisch = 111,
        AKHKGefahrstoffe = 112
    }

    /// <summary>
    /// Sonstige has no explicit value and follows Oeffentlich as 1, while InAnspBeteiligteBetr
    /// jumps to 100.
    /// </summary>
    public enum FoerderArt
    {
        Oeffentlich = 0,
        Sonstige,
        // Namen, unter denen der Import (Common.Business.Anl.ImportTool) die Werte anspricht; Werte ab 100 kennt nur er
        InAnspBeteiligteBetr = 100
    }

    /// <summary>
    /// Values are implicit from 0 for Telefon1 to 6 for DFUE, so the aliases Btx and Dfue are 5 and
    /// 6.
    /// </summary>
    public enum FoerdergeberTelekommunikationArt
    {
        Telefon1 = 0,
        Telefon2,
        Mobiltelefon,
        Telefax,
        Teletex,
        BTX,
        DFUE,
        // Namen, unter denen der Import (Common.Business.Anl.ImportTool) die Werte anspricht; Werte ab 100 kennt nur er
        Btx = BTX,
        Dfue = DFUE
    }

    /// <summary>
    /// The values 1, 3 and 7 have no member. A cast such as (Gueterklasse)1 still compiles,
    /// Enum.IsDefined returns false for it, and ToString yields the digits. Gut_keine is an alias
    /// of Keine (0).
    /// </summary>
    public enum Gueterklasse
    {
        Keine = 0,
        Sonstige = 2,
        Festwerte = 4,
        RechtePatenteLizenzen = 5,
        NichtAbgeschrieben = 6,
        GWG = 8,
        GWGMehrereJahre = 9,
        // Namen, unter denen der Import (Common.Business.Anl.ImportTool) die Werte anspricht; Werte ab 100 kennt nur er
        Gut_keine = Keine
    }

    /// <summary>
    /// Values are implicit, from keinSchluessel at 0 to RueckgaengigmachungJahr3 at 9.
    /// </summary>
    public enum IABBelegBuchungsschluessel
    {
        keinSchluessel = 0,
        Bildung,
        Aufloesung,
        Rueckgaengigmachung,
        AufloesungJahr1,
        AufloesungJahr2,
        AufloesungJahr3,
        RueckgaengigmachungJahr1,
        RueckgaengigmachungJahr2,
        RueckgaengigmachungJahr3
    }
}
