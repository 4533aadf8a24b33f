/*
 * Declares the enum types shared across this library: cube query dimensions, change-log
 * parameters, actions and entry types, certificate scopes, partner and shareholding
 * classifications, and request states. Every member has an explicit value except Projektautomatik,
 * so a member's number stays fixed when neighbours are added or reordered. Several enums give more
 * than one name to the same number; comparisons treat those names as identical, and Enum.ToString
 * or Enum.GetName may return any of them.
 */
using System;

namespace WeldeVia.Definitions
{
    public enum CubeZeitraum
    {
        Periode = 0,
        Quartal = 1,
        Kumuliert = 2,
        Bilanz = 3
    }

    public enum CubeWertart
    {
        Ist = 0,
        Plan = 1,
        PrognoseNeg = 2,
        PrognosePos = 3,
        PrognoseTrend = 4
    }

    public enum CubeWertbereich
    {
        Gesamt = 0,
        Variabel = 1,
        Fix = 2,
        Menge = 3
    }

    public enum CubeWertabgriff
    {
        Gesamt = 0,
        Anfangsbestand = 1,
        Soll = 2,
        Haben = 3,
        Verkehrszahl = 4,
        Saldo = 5
    }

    /// <summary>
    /// Unbekannt is 0, so a field or array element of this type that was never assigned reads as
    /// Unbekannt.
    /// </summary>
    public enum CubeIdentType
    {
        Unbekannt = 0,
        BilanzPosition = 1,
        Konto = 2,
        Gruppensumme = 3,
        Kostwert1 = 4,
        Kostwert2 = 5,
        Kennzahl = 6,
        Debitor = 7,
        Kreditor = 8,
            KennzahlSchema = 9,
        Abrechnung = 10,
        AnlWgut = 11,
        Taxonomie = 12,
        BwaPosition = 13,
        BwaSchema = 14,
        KfrPositionDirekt = 15,
        KfrPositionIndirekt = 16,
        VfePosition = 17
    };

    /// <summary>
    /// Numbering starts at 1, so default(ChangeLogEntryParam) is 0 and matches no member.
    /// </summary>
    public enum ChangeLogEntryParam {
        BbsAdmin = 1,
        Computername = 2,
        /// <summary>
        /// Value 3 keeps a member name so the following numbers stay where they are; the attribute
        /// only warns code that references it, and the value can still be read or stored.
        /// </summary>
        [Obsolete]
        ObsoleteBbsUsername = 3, 
        BbsCategory = 4,
        SystemEntry = 5,
        OfficeNumber = 6,
        Note = 7,
        OfficeEmployee = 8
    };


    /// <summary>
    /// None is -1 so that "no action" differs from Create, which is 0 and therefore the default
    /// value of this type.
    /// </summary>
    public enum ChangeLogEntryAction {
        None        = -1,
        Create      = 0,
        Delete      = 1,
        Change      = 2,
        Info        = 3,
        Query       = 4,
        Disclosure  = 5,
        Combination = 6
    };

    /// <summary>
    /// As with the action enum, None is -1 and Info takes 0, the default value.
    /// </summary>
    public enum ChangeLogEntryType {
        None = -1,
        Info = 0,
        Warning = 1,
        Error = 2,
        System = 3
    };

    public enum AutomVorbelgegungType
    {
        Intervall = 0,
        /// <summary>
        /// Projektautomatik has no explicit value and therefore is 1, one more than Intervall.
        /// </summary>
        Projektautomatik
    }

    /// <summary>
    /// Typen von Zertifikaten
    /// </summary>
    public enum CertScope
    {
        /// <summary>
        /// Values are single bits, so scopes combine with | and are tested with &amp;; for example
        /// ANMELDESTEUERN | EBILANZ is 0x11. There is no [Flags] attribute, so ToString of such a
        /// combination yields the number rather than the names.
        /// </summary>
        NO_SCOPE = 0x00, // Kein Scope
        ANMELDESTEUERN = 0x01, // Zertifikate für Anmeldesteuern
        JAHRESERKLAERUNGEN = 0x02, // Zertifikate für Jahreserklärungen
        STEUERKONTENABFRAGE = 0x04, // Zertifikate für Steuerkontenabfrage
        LOHNSTEUERBESCHEINIGUNG = 0x08, // Zertifikate für Lohnsteuerbecheinigung
        EBILANZ = 0x10, //Zertifikate für eBilanz
        BESCHEIDABHOLUNG = 0x20, // Zertifikat für Bescheidabholung
        Elstbank = 0x40, // Zertifikate für den Belegabruf (VaSt)
        DoNotDisplayInScheduler = 0x80 // nicht im Scheduler anzeigen
        , VAST = 0x40 // Zertifikat für Vast
    };

    public enum Anteilsverteilung
    {
        Prozent = 0,
        GezeichnetesKapital = 1,
        Bruchteile = 2,
        EingezahltesKapital = 3
    }


    public enum GesellschafterRechtsform
    {
        Keine = 0,
        NatuerlichePersonPrivatVerm = 1,
        NatuerlichePersonBetriebsVerm = 2,
        Personengesellschaft = 3,
        Koerperschaft = 4
    }

    public enum GesellschafterTyp
    {
        Person = 0,
        Firma = 1,
        Ehegatte = 2
    }

    /// <summary>
    /// Passed to IMandant.GetDataContainer to choose which IDbDataContainer is returned.
    /// </summary>
    public enum EnumDbDataType
    {
        ProtokollBilanzAnHausbank = 0,
        Firmenwagendaten = 1,
        Tile = 2,
    }

    public enum Gesellschaftsform
    {
        Keine       = 0,
        Personenges = 1,
        Kapitalges  = 2
    }
 
    public enum BeteiligungsArt
    {
        Keine                           = 0,
        OHGGesellschafter               = 1,
        Komplementaer                   = 2,
        Kommanditist                    = 3,
        Mitunternehmer                  = 4,
        MitunternehmerHaftungBeschraenkt = 5,
        GesellGemeinschafter            = 6,
        GesellschafterHaftungBeschraenkt = 7,
        Treuhaender                     = 8,
        TreuhaenderHaftungBeschraenkt   = 9
    }
    
    public enum AntragsStatus 
    {
        Nicht_Beantragt = 0,
        Offen = 1,
        Genehmigt = 2,
        Abgelehnt = 3,
        Storniert = 4,
        Ignoriert = 5,
        Abgelaufen = 6,
        Widerrufen = 7,
        Veraltet = 8,
        /// <summary>
        /// Unknown is -1 and so sits below Nicht_Beantragt, which is 0 and the default value.
        /// </summary>
        Unknown = -1,
        // Namen, unter denen die ELSTER-Teile (Common.*.Global.Elster) die Werte ansprechen
        Nichtbeantragt = Nicht_Beantragt,
        offen = Offen,
        Gestellt = Offen,
        genehmigt = Genehmigt,
        Freigegeben = Genehmigt,
        storniert = Storniert,
        ignoriert = Ignoriert,
        abgelaufen = Abgelaufen,
        widerrufen = Widerrufen,
        veraltet = Veraltet,
        // Stände der VDB-Vollmachten, unter denen die Vollmachtsverwalter-Teile (Common.*.Global.Elster.VdbVvw) sie ansprechen
        NichtGenutzt = 9,
        EingeschraenkteNutzung = 10,
        InPruefung = 11,
        KeinAntrag = Unknown,
        NichtBeantragt = Nicht_Beantragt,
        NochNichtUebertragen = Nicht_Beantragt,
        Neuanlage = Nicht_Beantragt,
        AntragVorbereitend = Nicht_Beantragt,
        keine = Nicht_Beantragt,
        Beantragt = Offen,
        Neu = Offen,
        lief = Offen,
        Fertiggestellt = Genehmigt,
        AntragAktiv = Genehmigt,
        ok = Genehmigt,
        AntragAbgelehnt = Abgelehnt,
        fehl = Abgelehnt,
        Geloescht = Storniert,
        OKGeloescht = Storniert,
        nicht = NichtGenutzt,
        limit = EingeschraenkteNutzung,
        tung = InPruefung
    }
    
    public enum Aenderungstyp {
        Kein_Anderungstyp = 0,
        Neuanlage = 1,
        Aenderung = 2,
        Loeschen = 3
    } 
    
    public enum Gesellschafterbezug 
    {
        Keine = 0,
        Wirtschaftlich = 1,
        Rechtlich = 2
    }
    
    public enum BeteiligtenArt 
    {
        Keine = 0,
        NatuerlichePerson = 1,
        PersGesMitKoerperschaft = 2,
        Koerperschaft = 3,
        PersGesOhneKoerperschaft = 4
    }
    
    public enum BeteiligungsZuordnung 
    {
        Keine = 0,
        Privatvermoegen = 1,
        Betriebsvermogen = 2,
        LandForstWirtschaft = 3,
        Gewerbebetrieb = 4,
        SelbstaendigeArbeit = 5
    }
}
