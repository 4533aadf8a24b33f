// Stand-in for the engine's asset (IWirtschaftsgut) in one AfA variant: master data on the asset
// record ("Wg"), settings and year values on the variant record ("WgVar"), year values the import
// does not set derived from the movements. Members no job calls throw NotSupportedException.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using WeldeVia.Definitions.Anl;

namespace weldevia
{
    /// <summary>
    /// Maps the engine's asset interfaces onto string keys of two Satz records held by a
    /// Datenbestand. Fixed settings use plain keys such as Nutzdauer, while per-year settings and
    /// year values use keys built by Satz.JeJahr from a name and a date, and are read back through
    /// GetBis or Get. GetWert uses a stored Wert key when one exists. Otherwise it sums the amounts
    /// of the movements that BewegungenVerwaltung lists for the year, and it builds the year-end
    /// AK/HK from the beginning value, additions, disposals and transfers through recursive calls.
    /// The helper classes work on the variant record passed to them. Shift items, cost
    /// distributions with their splits, and special items are child records that Datenbestand.Neu
    /// creates under the variant's Mandant and Id, and each list re-reads them through Kinder
    /// whenever it is enumerated. The update calls only forward to the Datenbestand transaction
    /// methods.
    /// </summary>
    public class Wirtschaftsgut : IWirtschaftsgut
    {
        private readonly Datenbestand _bestand;

        public Wirtschaftsgut(Datenbestand bestand, Satz wg, Satz variante)
        {
            _bestand = bestand;
            Stamm = wg;
            Variante = variante;
        }

        public Satz Stamm { get; }
        public Satz Variante { get; }
        public Datenbestand Bestand => _bestand;
        public ulong Id => Stamm.Id;

        public int BeginUpdate() => _bestand.BeginTransaktion();
        public int CommitUpdate() => _bestand.CommitTransaktion();
        public int AbortUpdate() => _bestand.AbortTransaktion();
        /// <summary>
        /// Gespeichert wird nichts Berechnetes: die abgeleiteten Jahreswerte rechnet GetWert bei jedem
        /// Lesen aus den Bewegungen, daher haben Neuberechnung und Rechenpause nichts zu tun.
        /// </summary>
        public int BerechneNeu(DateTime? von, DateTime? bis) => 0;
        public int BeginNoCalcMode() => 0;
        public int EndNoCalcMode() => 0;

        public ulong FibuKonto => Stamm.Get<ulong>("FibuKonto");
        public ulong Nummer => Stamm.Get<ulong>("Nummer");
        public ulong ZusatzNummer => Stamm.Get<ulong>("ZusatzNummer");
        public int SetFibuKonto(ulong nummer) => Stamm.Set("FibuKonto", nummer);
        public int SetNummer(ulong nummer) => Stamm.Set("Nummer", nummer);
        public int SetZusatzNummer(ulong nummer) => Stamm.Set("ZusatzNummer", nummer);
        public uint BuchungsKreisOderVariante => Variante.Get<uint>("Variante");
        public IWirtschaftsgutStammDaten StammDaten => new WgStammDaten(_bestand, Stamm);

        public int SetAnschaffungsDatum(DateTime dtAnschaffung) => Stamm.Set("AnschaffungsDatum", dtAnschaffung);
        public DateTime GetAnschaffungsDatum() => Stamm.Get<DateTime>("AnschaffungsDatum");
        public int SetAbgangsDatum(DateTime dtAbgang) => Stamm.Set("AbgangsDatum", dtAbgang);
        public DateTime? GetAbgangsDatum() => Stamm.Get<DateTime?>("AbgangsDatum");
        public int SetBezeichnung(string bezeichnung) => Stamm.Set("Bezeichnung", bezeichnung);
        public string GetBezeichnung() => Stamm["Bezeichnung"];
        public int SetKurzBezeichnung(string kurzBezeichnung) => Stamm.Set("KurzBezeichnung", kurzBezeichnung);
        /// <summary>Ohne eigene Kurzbezeichnung gilt die Bezeichnung.</summary>
        public string GetKurzBezeichnung() => Stamm["KurzBezeichnung"] ?? Stamm["Bezeichnung"];

        #region Einstellungen der Variante, je Jahr gültig bis zur nächsten Änderung

        public int SetAfAArt(AfAArt afaArt, DateTime wjVon) => Variante.Set(Satz.JeJahr("AfAArt", wjVon), afaArt);
        public int GetAfAArt(DateTime wjVon, out AfAArt afaArt)
        {
            afaArt = Variante.GetBis("AfAArt", wjVon, default(AfAArt));
            return 0;
        }

        public int SetRundung(RundungsArt rundung, DateTime dateInWj) => Variante.Set(Satz.JeJahr("Rundung", dateInWj), rundung);
        public RundungsArt GetRundung(DateTime dateInWj) => Variante.GetBis("Rundung", dateInWj, default(RundungsArt));
        public int SetAfASatz(double afaSatz, IAnlWirtschaftsjahr wj) => Variante.Set(Satz.JeJahr("AfASatz", wj.Beginn), afaSatz);
        public double GetAfASatz(IAnlWirtschaftsjahr wj) => Variante.GetBis("AfASatz", wj.Beginn, 0d);
        public int SetRestNutzdauer(uint restNutzDauer, IAnlWirtschaftsjahr wj) => Variante.Set(Satz.JeJahr("RestNutzdauer", wj.Beginn), restNutzDauer);
        public uint GetRestNutzdauer(IAnlWirtschaftsjahr wj) => Variante.Get(Satz.JeJahr("RestNutzdauer", wj.Beginn), GetNutzdauer());
        public int SetErinnerungswert(decimal erinnerungsWert, DateTime dateInWj) => Variante.Set(Satz.JeJahr("Erinnerungswert", dateInWj), erinnerungsWert);
        public decimal GetErinnerungswert(DateTime dateInWj) => Variante.GetBis("Erinnerungswert", dateInWj, 0m);

        public AKHKAbzugDarstellung GetAKHKAbzugDarstellung(AKHKAbzugArt akhkAbzugArt, DateTime dateInWj) =>
            Variante.GetBis("AKHKAbzugDarstellung." + akhkAbzugArt, dateInWj, default(AKHKAbzugDarstellung));
        public int SetAKHKAbzugDarstellung(AKHKAbzugDarstellung darstellung, AKHKAbzugArt akhkAbzugArt, DateTime dateInWj) =>
            Variante.Set(Satz.JeJahr("AKHKAbzugDarstellung." + akhkAbzugArt, dateInWj), darstellung);

        public int SetAfAManuellSettings(AfAManuellBerechnung berechnung, bool beiJahreswechselVortragen, DateTime dateInWj)
        {
            Variante.Set(Satz.JeJahr("AfAManuellBerechnung", dateInWj), berechnung);
            return Variante.Set(Satz.JeJahr("AfAManuellVortragen", dateInWj), beiJahreswechselVortragen);
        }

        public int GetAfAManuellSettings(out AfAManuellBerechnung berechnung, out bool beiJahreswechselVortragen, DateTime dateInWj)
        {
            berechnung = Variante.GetBis("AfAManuellBerechnung", dateInWj, default(AfAManuellBerechnung));
            beiJahreswechselVortragen = Variante.GetBis("AfAManuellVortragen", dateInWj, false);
            return 0;
        }

        public int SetLeistungSubstanzSettings(DateTime dateInWj, decimal gesamtMenge, decimal abbauMenge, string einheit, bool automatischerWechselZuLinear)
        {
            Variante.Set(Satz.JeJahr("GesamtMenge", dateInWj), gesamtMenge);
            Variante.Set(Satz.JeJahr("AbbauMenge", dateInWj), abbauMenge);
            Variante.Set(Satz.JeJahr("Einheit", dateInWj), einheit);
            return Variante.Set(Satz.JeJahr("WechselZuLinear", dateInWj), automatischerWechselZuLinear);
        }

        public int GetLeistungSubstanzSettings(DateTime dateInWj, out decimal gesamtMenge, out decimal abbauMenge, out string einheit, out bool automatischerWechselZuLinear)
        {
            gesamtMenge = Variante.GetBis("GesamtMenge", dateInWj, 0m);
            abbauMenge = Variante.GetBis("AbbauMenge", dateInWj, 0m);
            einheit = Variante.GetBis<string>("Einheit", dateInWj);
            automatischerWechselZuLinear = Variante.GetBis("WechselZuLinear", dateInWj, false);
            return 0;
        }

        /// <summary>Spätere Jahre übernehmen die Einstellungen dieses Jahres: ihre eigenen entfallen.</summary>
        public int TrageEinstellungenInFolgejahreVor(DateTime dateInStartWj)
        {
            var grenze = Satz.JeJahr("", dateInStartWj).Substring(1);
            foreach (var key in Variante.Werte.Keys.Where(k => k.Contains("@") && !k.StartsWith("Wert.", StringComparison.Ordinal)
                && !k.StartsWith("Festgeschrieben", StringComparison.Ordinal) && string.CompareOrdinal(k.Substring(k.IndexOf('@') + 1), grenze) > 0).ToList())
                Variante.Werte.Remove(key);
            return 0;
        }

        #endregion

        public int SetAfAVerteilung(AfAVerteilung verteilung) => Variante.Set("AfAVerteilung", verteilung);
        public AfAVerteilung GetAfAVerteilung() => Variante.Get<AfAVerteilung>("AfAVerteilung");
        public int SetAfAAusweis(AfAAusweis afaAusweis) => Variante.Set("AfAAusweis", afaAusweis);
        public AfAAusweis GetAfAAusweis() => Variante.Get<AfAAusweis>("AfAAusweis");
        public int SetNutzdauer(uint nutzDauer) => Variante.Set("Nutzdauer", nutzDauer);
        public uint GetNutzdauer() => Variante.Get<uint>("Nutzdauer");
        public int SetAbschreibungsBeginn(DateTime abschreibungsBeginn) => Variante.Set("AbschreibungsBeginn", abschreibungsBeginn);
        public DateTime GetAbschreibungsBeginn() => Variante.Get("AbschreibungsBeginn", GetAnschaffungsDatum());
        public int SetSonderAfAArt(SonderAfAArt sonderAfAArt) => Variante.Set("SonderAfAArt", sonderAfAArt);
        public ISonderAfA SonderAfA => new SonderAfA(Variante);
        public bool IsNegativ() => Variante.Get<bool>("Negativ");
        public int SetNegativ(bool isNegativesWg) => Variante.Set("Negativ", isNegativesWg);
        public int SetUebergangDegressivToLinear(DateTime uebergang) => Variante.Set("UebergangLinear", uebergang);
        public int GetUebergangDegressivToLinear(out DateTime uebergang)
        {
            uebergang = Variante.Get<DateTime>("UebergangLinear");
            return Variante["UebergangLinear"] == null ? -1 : 0;
        }

        /// <summary>Schreibt die Variante für den Zeitraum fest oder hebt die Festschreibung auf.</summary>
        public int Festschreiben(bool festschreibung, DateTime von, DateTime bis) =>
            Variante.Set(Satz.JeJahr("Festgeschrieben", von), festschreibung ? (object)bis : null);

        public bool IsFestgeschrieben(DateTime datum) => Variante.Werte.Keys.Any(k => k.StartsWith("Festgeschrieben@", StringComparison.Ordinal)
            && DateTime.Parse(k.Substring(16), System.Globalization.CultureInfo.InvariantCulture) <= datum && datum <= Variante.Get<DateTime>(k));

        public ISchichtNutzung SchichtNutzung => new SchichtNutzung(_bestand, Variante);
        public ISonderPostenVerwaltung GetSonderpostenVerwaltung() => new SonderPostenVerwaltung(_bestand, Variante);
        public IKostVerteilungList GetKostVerteilungen(KostKreis kostKreis, DateTime von, DateTime bis) => new KostVerteilungList(_bestand, Variante, kostKreis, von, bis);
        public IBewegungenVerwaltung GetBewegungenVerwaltung(BewegungenFilter filter) => new BewegungenVerwaltung(this, filter);

        #region Jahreswerte

        private static bool Ist<T>(T wert, params string[] namen) where T : struct =>
            namen.Any(n => Enum.TryParse(n, out T w) && w.Equals(wert));

        public int SetWert(AnlWert wertArt, decimal wert, IAnlWirtschaftsjahr wj) => Variante.Set(Satz.JeJahr("Wert." + wertArt, wj.Beginn), wert);

        /// <summary>
        /// Gesetzte Werte gelten, wie sie gesetzt wurden. Anfangs-, Zugangs-, Abgangs- und Endwerte der
        /// AK/HK, die AfA und der Buchwert zu Beginn ergeben sich sonst aus den Bewegungen des Jahres.
        /// </summary>
        public decimal GetWert(AnlWert wertArt, IAnlWirtschaftsjahr wj)
        {
            var gesetzt = Variante.Get<decimal?>(Satz.JeJahr("Wert." + wertArt, wj.Beginn));
            if (gesetzt.HasValue)
                return gesetzt.Value;
            if (Ist(wertArt, "AKHK_WJ", "AKHK_Beginn"))
                return Bewegungen(wj).Where(b => Ist(b.Typ, "Vortrag")).Sum(b => b.BetragAKHK);
            if (Ist(wertArt, "AFA_BETRAG_WJ_ABSCHR_BEGIN", "AfA_Beginn"))
                return Bewegungen(wj).Where(b => Ist(b.Typ, "Vortrag")).Sum(b => b.BetragAfA);
            if (Ist(wertArt, "BW_WJ", "Buchwert_Beginn"))
                return GetWert(Wert("AKHK_WJ", "AKHK_Beginn"), wj) - GetWert(Wert("AFA_BETRAG_WJ_ABSCHR_BEGIN", "AfA_Beginn"), wj);
            if (Ist(wertArt, "AKHK_ZG", "AKHK_Zugang"))
                return Bewegungen(wj).Where(b => Ist(b.Typ, "DirekterZugang", "Zugang", "Vollzugang", "Teilzugang", "Nachbelastung")).Sum(b => b.BetragAKHK);
            if (Ist(wertArt, "AKHK_ABG", "AKHK_Abgang"))
                return Bewegungen(wj).Where(b => Ist(b.Typ, "Vollabgang", "Teilabgang")).Sum(b => b.BetragAKHK);
            if (Ist(wertArt, "AKHK_UMBUCH", "AKHK_Umbuchung"))
                return Bewegungen(wj).Sum(b => Ist(b.Typ, "TeilumbuchungZu", "VollumbuchungZu") ? b.BetragAKHK
                    : Ist(b.Typ, "TeilumbuchungAb", "VollumbuchungAb") ? -b.BetragAKHK : 0m);
            if (Ist(wertArt, "AKHK_WJ_ENDE", "AKHK_Ende"))
                return GetWert(Wert("AKHK_WJ", "AKHK_Beginn"), wj) + GetWert(Wert("AKHK_ZG", "AKHK_Zugang"), wj)
                    - GetWert(Wert("AKHK_ABG", "AKHK_Abgang"), wj) + GetWert(Wert("AKHK_UMBUCH", "AKHK_Umbuchung"), wj);
            return 0m;
        }

        /// <summary>Der erste der Namen, den AnlWert kennt.</summary>
        internal static AnlWert Wert(params string[] namen)
        {
            foreach (var n in namen)
                if (Enum.TryParse(n, out AnlWert w))
                    return w;
            throw new NotSupportedException(namen[0]);
        }

        private List<Bewegung> Bewegungen(IAnlWirtschaftsjahr wj) =>
            new BewegungenVerwaltung(this, new BewegungenFilter(wj.Beginn, wj.Ende)).Liste;

        #endregion

        public void Dispose() { }
    }

    public class WgStammDaten : IWirtschaftsgutStammDaten
    {
        private readonly Datenbestand _bestand;
        private readonly Satz _satz;

        public WgStammDaten(Datenbestand bestand, Satz satz)
        {
            _bestand = bestand;
            _satz = satz;
        }

        public string GetInventarNummer() => _satz["InventarNummer"];
        public int SetInventarNummer(string inventarNummer) => _satz.Set("InventarNummer", inventarNummer);
        public string GetZusatzText() => _satz["ZusatzText"];
        public int SetZusatzText(string zusatzText) => _satz.Set("ZusatzText", zusatzText);
        public int GetMenge() => _satz.Get("Menge", 1);
        public int SetMenge(int menge) => _satz.Set("Menge", menge);
        public double GetEinheitswert() => _satz.Get<double>("Einheitswert");
        public int SetEinheitswert(double einheitsWert) => _satz.Set("Einheitswert", einheitsWert);
        public WirtschaftsgutZugangsart GetZugangsart() => _satz.Get<WirtschaftsgutZugangsart>("Zugangsart");
        public int SetZugangsart(WirtschaftsgutZugangsart art) => _satz.Set("Zugangsart", art);
        public Gueterklasse GetGueterklasse() => _satz.Get<Gueterklasse>("Gueterklasse");
        public int SetGueterklasse(Gueterklasse gueterklasse) => _satz.Set("Gueterklasse", gueterklasse);
        public int SetBaujahr(DateTime? bauJahr) => _satz.Set("Baujahr", bauJahr);
        public DateTime? GetBaujahr() => _satz.Get<DateTime?>("Baujahr");
        public int SetLieferant(ulong lieferantenNummer, DateTime dateInWj) => _satz.Set(Satz.JeJahr("Lieferant", dateInWj), lieferantenNummer);
        public ulong GetLieferant(DateTime dateInWj) => _satz.GetBis("Lieferant", dateInWj, 0ul);
        public int SetStammKostenStelle(KostKreis kostKreis, ulong nummer) => _satz.Set("StammKostenStelle." + (kostKreis == KostKreis.Kostentraeger ? "Kostentraeger" : "Kostenstellen"), nummer);

        public bool GetStammKostenStelle(KostKreis kostKreis, out ulong nummer, out string bezeichnung)
        {
            nummer = _satz.Get<ulong>("StammKostenStelle." + (kostKreis == KostKreis.Kostentraeger ? "Kostentraeger" : "Kostenstellen"));
            var n = nummer;
            bezeichnung = _bestand.Alle("KostStelle", _satz.Mandant)
                .FirstOrDefault(s => s.Get<KostKreis>("KostKreis") == kostKreis && s.Get<ulong>("Nummer") == n)?["Bezeichnung"];
            return _satz["StammKostenStelle." + (kostKreis == KostKreis.Kostentraeger ? "Kostentraeger" : "Kostenstellen")] != null;
        }

        public int SetStandort(ulong standortNummer, DateTime dateInWj) => _satz.Set(Satz.JeJahr("Standort", dateInWj), standortNummer);

        public bool GetStandort(DateTime dateInWj, out ulong nummer, out string bezeichnung)
        {
            var n = nummer = _satz.GetBis("Standort", dateInWj, 0ul);
            bezeichnung = _bestand.Alle("Standort", _satz.Mandant).FirstOrDefault(s => s.Get<ulong>("Nummer") == n)?["Bezeichnung"];
            return n != 0;
        }

        public string GetFreiesFeldWert(string kategorie, string freiesFeld) => _satz["FreiesFeld." + kategorie + "|" + freiesFeld];
        /// <summary>Ohne Kategorie und Feld werden alle freien Felder geleert.</summary>
        public int SetFreiesFeldWert(string kategorie, string freiesFeld, string wert)
        {
            if (kategorie == null && freiesFeld == null)
            {
                foreach (var key in _satz.Werte.Keys.Where(k => k.StartsWith("FreiesFeld.", StringComparison.Ordinal)).ToList())
                    _satz.Werte.Remove(key);
                return 0;
            }
            return _satz.Set("FreiesFeld." + kategorie + "|" + freiesFeld, wert);
        }

        public int GetFreiesFeld(int pos, out string kategorie, out string feldName, out string wert)
        {
            var felder = _satz.Werte.Where(w => w.Key.StartsWith("FreiesFeld.", StringComparison.Ordinal)).OrderBy(w => w.Key, StringComparer.Ordinal).ToList();
            kategorie = feldName = wert = null;
            if (pos < 0 || pos >= felder.Count)
                return -1;
            var teile = felder[pos].Key.Substring(11).Split('|');
            kategorie = teile[0];
            feldName = teile[1];
            wert = felder[pos].Value;
            return 0;
        }

        public void Dispose() { }
    }

    public class SonderAfA : ISonderAfA
    {
        private readonly Satz _satz;
        public SonderAfA(Satz variante) { _satz = variante; }

        public SonderAfAArt SonderAfAArt => _satz.Get<SonderAfAArt>("SonderAfAArt");
        public int SetName(string name) => _satz.Set("SAfA.Name", name);
        public string GetName() => _satz["SAfA.Name"];
        public int SetBeschreibung(string beschreibung) => _satz.Set("SAfA.Beschreibung", beschreibung);
        public string GetBeschreibung() => _satz["SAfA.Beschreibung"];
        public int SetBGZ(int nBGZ) => _satz.Set("SAfA.BGZ", nBGZ);
        public int GetBGZ() => _satz.Get<int>("SAfA.BGZ");
        public int SetSonderAfASatz(double safaSatz) => _satz.Set("SAfA.Satz", safaSatz);
        public double GetSonderAfASatz() => _satz.Get<double>("SAfA.Satz");
        public int SetJahr(decimal betrag, DateTime dateInWj) => _satz.Set(Satz.JeJahr("SAfA.Jahr", dateInWj), betrag);
        public decimal GetJahr(DateTime dateInWj) => _satz.Get(Satz.JeJahr("SAfA.Jahr", dateInWj), 0m);

        public int SetVolumen(bool bManuell, decimal? volumenManuell)
        {
            _satz.Set("SAfA.VolumenManuell", bManuell);
            return _satz.Set("SAfA.Volumen", volumenManuell);
        }

        public decimal GetVolumen(out bool bManuell)
        {
            bManuell = _satz.Get<bool>("SAfA.VolumenManuell");
            return _satz.Get("SAfA.Volumen", 0m);
        }

        public void Dispose() { }
    }

    public class SchichtNutzung : ISchichtNutzung
    {
        private readonly Datenbestand _bestand;
        private readonly Satz _variante;

        public SchichtNutzung(Datenbestand bestand, Satz variante)
        {
            _bestand = bestand;
            _variante = variante;
        }

        public int AddSchichtItem(DateTime von, DateTime? bis, double schichtSatz, SchichtNutzungArt art)
        {
            var satz = _bestand.Neu("Schicht", _variante.Mandant, _variante.Id);
            satz.Set("Von", von);
            satz.Set("Bis", bis);
            satz.Set("Satz", schichtSatz);
            return satz.Set("Nutzung", art);
        }

        public int DeleteSchichtItem(ISchichtItem item)
        {
            var satz = (item as SchichtItem)?.Datensatz;
            if (satz == null)
                return -1;
            _bestand.Loeschen(satz);
            return 0;
        }

        public int SetSchichtAfABetrag(decimal betrag, DateTime monat) => _variante.Set(Satz.JeJahr("SchichtAfA", monat), betrag);

        public IEnumerator<ISchichtItem> GetEnumerator() =>
            _bestand.Kinder("Schicht", _variante).Select(s => (ISchichtItem)new SchichtItem(s)).OrderBy(i => i.Von).GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        public void Dispose() { }
    }

    public class SchichtItem : ISchichtItem
    {
        public SchichtItem(Satz satz) { Datensatz = satz; }
        public Satz Datensatz { get; }
        public DateTime Von => Datensatz.Get<DateTime>("Von");
        public DateTime? Bis => Datensatz.Get<DateTime?>("Bis");
        public SchichtNutzungArt Nutzung => Datensatz.Get<SchichtNutzungArt>("Nutzung");
        public double Satz => Datensatz.Get<double>("Satz");
        public void Dispose() { }
    }

    /// <summary>Kostenverteilungen einer Variante in einem Kostenkreis, die den Zeitraum berühren.</summary>
    public class KostVerteilungList : IKostVerteilungList
    {
        private readonly Datenbestand _bestand;
        private readonly Satz _variante;
        private readonly KostKreis _kreis;
        private readonly DateTime _von, _bis;

        public KostVerteilungList(Datenbestand bestand, Satz variante, KostKreis kreis, DateTime von, DateTime bis)
        {
            _bestand = bestand;
            _variante = variante;
            _kreis = kreis;
            _von = von;
            _bis = bis;
        }

        private List<KostVerteilung> Liste => _bestand.Kinder("KostVert", _variante)
            .Where(s => s.Get<KostKreis>("KostKreis") == _kreis && s.Get<DateTime>("GueltigVon") <= _bis && (s.Get<DateTime?>("GueltigBis") ?? DateTime.MaxValue) >= _von)
            .Select(s => new KostVerteilung(_bestand, s)).ToList();

        public IKostVerteilung CreateKostVerteilung(DateTime von, DateTime? bis)
        {
            var satz = _bestand.Neu("KostVert", _variante.Mandant, _variante.Id);
            satz.Set("KostKreis", _kreis);
            satz.Set("GueltigVon", von);
            satz.Set("GueltigBis", bis);
            return new KostVerteilung(_bestand, satz);
        }

        public bool DeleteKostVerteilung(IKostVerteilung verteilung)
        {
            var satz = (verteilung as KostVerteilung)?.Satz;
            if (satz == null)
                return false;
            _bestand.Loeschen(satz);
            return true;
        }

        public int Count => Liste.Count;
        public IEnumerator<IKostVerteilung> GetEnumerator() => Liste.Cast<IKostVerteilung>().GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        public void Dispose() { }
    }

    public class KostVerteilung : IKostVerteilung
    {
        private readonly Datenbestand _bestand;

        public KostVerteilung(Datenbestand bestand, Satz satz)
        {
            _bestand = bestand;
            Satz = satz;
        }

        public Satz Satz { get; }
        public DateTime GueltigVon => Satz.Get<DateTime>("GueltigVon");
        public DateTime? GueltigBis => Satz.Get<DateTime?>("GueltigBis");

        public bool CreateAufteilung(ulong nummer, double prozent)
        {
            if (_bestand.Kinder("KostAufteilung", Satz).Any(s => s.Get<ulong>("Nummer") == nummer))
                return false;
            var satz = _bestand.Neu("KostAufteilung", Satz.Mandant, Satz.Id);
            satz.Set("Nummer", nummer);
            satz.Set("Prozent", prozent);
            return true;
        }

        public IEnumerator<KostVerteilungItem> GetEnumerator() => _bestand.Kinder("KostAufteilung", Satz)
            .Select(s => new KostVerteilungItem { Nummer = s.Get<ulong>("Nummer"), Prozent = s.Get<double>("Prozent") }).GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        public void Dispose() { }

        bool IKostVerteilung.DeleteAufteilung(ulong nummer) => throw new NotSupportedException();
    }

    public class SonderPostenVerwaltung : ISonderPostenVerwaltung
    {
        private readonly Datenbestand _bestand;
        private readonly Satz _variante;

        public SonderPostenVerwaltung(Datenbestand bestand, Satz variante)
        {
            _bestand = bestand;
            _variante = variante;
        }

        public ISonderPosten Find(SonderPostenArt art, ulong nummer)
        {
            var satz = _bestand.Kinder("SoPo", _variante).FirstOrDefault(s => s.Get<SonderPostenArt>("Art") == art && s.Get<ulong>("Nummer") == nummer);
            return satz == null ? null : new SonderPosten(satz);
        }

        public IEnumerator<ISonderPosten> GetEnumerator() => _bestand.Kinder("SoPo", _variante).Select(s => (ISonderPosten)new SonderPosten(s)).GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        public void Dispose() { }
    }

    public class SonderPosten : ISonderPosten
    {
        private readonly Satz _satz;
        public SonderPosten(Satz satz) { _satz = satz; }

        public ulong Nummer => _satz.Get<ulong>("Nummer");
        public SonderPostenArt Art => _satz.Get<SonderPostenArt>("Art");
        public string GetErlaeuterung() => _satz["Erlaeuterung"];
        public int SetErlaeuterung(string text) => _satz.Set("Erlaeuterung", text);
        public decimal GetWert(AnlWert wertArt, IAnlWirtschaftsjahr wj) => _satz.Get(Satz.JeJahr("Wert." + wertArt, wj.Beginn), 0m);
        public int SetWert(AnlWert wertArt, decimal betrag, IAnlWirtschaftsjahr wj) => _satz.Set(Satz.JeJahr("Wert." + wertArt, wj.Beginn), betrag);
        public void Dispose() { }
    }
}
