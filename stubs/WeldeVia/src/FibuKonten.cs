// Stand-in for the engine's accounts of a bookkeeping fiscal year: chart of accounts (IKontenrahmen,
// IKRKonto), the client's ledger, debtor and creditor accounts (IKonto with its ledger and person
// views), sub-accounts, payment terms and the account search, over the records of Datenbestand.
// Balances are summed from the year's bookings. Members no job calls throw NotSupportedException.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using WeldeVia.Definitions;
using WeldeVia.Definitions.Fibu;

namespace weldevia
{
    public partial class FibuProjekt
    {
        public bool IsAbstract => false;
        public IWirtschaftsjahr GetLastWJ() => Jahre.LastOrDefault();

        /// <summary>Das letzte Jahr, das im Veranlagungsjahr endet.</summary>
        public IWirtschaftsjahr GetLastWJFuerVeranlagungsjahr(int jahr) => Jahre.LastOrDefault(w => w.Ende.Year == jahr);
    }

    public partial class FibuWj
    {
        private readonly Datenbestand _bestand;

        public FibuWj(Datenbestand bestand, Satz satz) : this(satz)
        {
            _bestand = bestand;
        }

        internal Satz Satz => _satz;
        public int KRNummer => _satz.Get<int>("KRNummer");

        public IKontenrahmen GetKontenrahmen()
        {
            var satz = _bestand.Saetze.FirstOrDefault(s => s.Art == "Kontenrahmen" && s.Get<int>("Nummer") == KRNummer);
            return satz == null ? null : new Kontenrahmen(satz, _bestand.Kinder("KRKonto", satz));
        }

        /// <summary>Die Konten (Sätze "Konto") gelten für alle Jahre des Mandanten.</summary>
        private List<Konto> Konten => _bestand.Alle("Konto", _satz.Mandant).Select(s => new Konto(_bestand, s, this)).OrderBy(k => k.Nummer).ToList();

        /// <summary>Die Buchungen dieses Jahres.</summary>
        internal List<Buchung> Buchungen => _bestand.Kinder("Buchung", _satz).Select(s => new Buchung(s)).ToList();

        public IKonten GetSachkonten() => new Konten(Konten.Where(k => k.KontoArt == KontoArt.SachKonto));
        public IKonten GetDebitorkonten() => new Konten(Konten.Where(k => k.KontoArt == KontoArt.DebitorKonto));
        public IKonten GetKreditorkonten() => new Konten(Konten.Where(k => k.KontoArt == KontoArt.KreditorKonto));
        public IKontoSuche GetKontoSuche() => new KontoSuche(Konten);
    }

    /// <summary>Werte, die Konten des Kontenrahmens und des Mandanten gemeinsam haben.</summary>
    public abstract class KontoSatz
    {
        protected readonly Satz _satz;

        protected KontoSatz(Satz satz)
        {
            _satz = satz;
        }

        public ulong Nummer => _satz.Get<ulong>("Nummer");
        public string Langbezeichnung => _satz["Bezeichnung"];
        public KontoArt KontoArt => _satz.Get("KontoArt", KontoArt.SachKonto);
        public string KtoTaxonomyID => _satz["Taxonomie"] ?? string.Empty;
        public KontoBilanzBereich BilanzBereich => _satz.Get<KontoBilanzBereich>("BilanzBereich");
        public bool HasSteuerautomatik() => _satz.Get<bool>("Steuerautomatik");
        public bool IsKundenVerdichtungskonto() => _satz["Verdichtung"] == "Kunden";
        public bool IsLieferantenVerdichtungskonto() => _satz["Verdichtung"] == "Lieferanten";

        public Steuersatz? GetSteuersatz(DateTime gueltigAm)
        {
            var satz = _satz.Get<decimal?>("Steuersatz");
            return satz == null ? (Steuersatz?)null : new Steuersatz(satz.Value, _satz.Get("Steuerart", Steuersatz.Steuerart.Undefiniert), 0);
        }

        public void Dispose() { }
    }

    /// <summary>
    /// Ein Konto des Mandanten: Sachkonto (Taxonomie, BilanzBereich, Steuersatz, Verdichtung, Unterkonten) oder
    /// Personenkonto (Kontakt, Ansprechpartner, Bankverbindungen, Zahlungsart, Zahlungskondition, Mahnen,
    /// KundenNrBeimLieferanten). Der Anfangsbestand steht je Jahr unter "AB@Beginn".
    /// </summary>
    public class Konto : KontoSatz, IKonto, ISachKonto, IPersKonto
    {
        private readonly Datenbestand _bestand;
        private readonly FibuWj _wj;

        public Konto(Datenbestand bestand, Satz satz, FibuWj wj) : base(satz)
        {
            _bestand = bestand;
            _wj = wj;
        }

        public ISachKonto GetSachKonto() => KontoArt == KontoArt.SachKonto ? this : null;
        public IPersKonto GetPersKonto() => KontoArt == KontoArt.SachKonto ? null : this;
        public DateTime? LetzteStammdatenAenderungAm => _satz.Get<DateTime?>("Geaendert");
        public string UStId => _satz["UStId"];

        /// <summary>Die Buchungszeilen dieses Kontos im Jahr; Haben negativ.</summary>
        private List<BuchungsDetail> Details => _wj.Buchungen.SelectMany(b => b.Details).Where(d => d.KontoNr == Nummer).ToList();

        private decimal Summe(Func<int, bool> periode) => Details.Where(d => periode(d.Buchung.Periode)).Sum(d => d.Betrag);

        /// <summary>Bestand zu Beginn der Periode: Anfangsbestand des Jahres und die Buchungen der Perioden davor.</summary>
        public decimal AB(int periode, bool einzeln) => _satz.Get<decimal>(Satz.JeJahr("AB", _wj.Beginn)) + Summe(p => p < periode);

        /// <summary>Einzeln die Buchungen der Periode, sonst der Bestand an ihrem Ende.</summary>
        public decimal Saldo(int periode, bool einzeln) => einzeln ? Summe(p => p == periode) : AB(periode, false) + Summe(p => p == periode);

        public IKontierungen GetKontierungen() => new Kontierungen(Details);

        public IEnumerable<Unterkonto> GetUnterkonten()
        {
            return _bestand.Kinder("Unterkonto", _satz).Select(s => new Unterkonto { UnterkontoNummer = s.Get<ulong>("Nummer"), Bezeichnung = s["Bezeichnung"] }).ToList();
        }

        public IKontakt GetKontakt()
        {
            var satz = _bestand.Kinder("Kontakt", _satz).FirstOrDefault(s => s["Rolle"] != "Ansprechpartner");
            return satz == null ? null : new Kontakt(_bestand, satz);
        }

        public List<IKontakt> Ansprechpartner => _bestand.Kinder("Kontakt", _satz).Where(s => s["Rolle"] == "Ansprechpartner").Select(s => (IKontakt)new Kontakt(_bestand, s)).ToList();
        public List<Bankverbindung> Bankverbindungen => Kontakt.Bankverbindungen(_bestand, _satz);
        public Enums.Zahlungsart Zahlungsart => _satz.Get("Zahlungsart", Enums.Zahlungsart.keineVordefinierteZahlungsart);

        public IZahlungsKondition GetZahlungsKondition()
        {
            var satz = _bestand.Alle("Zahlungskondition", _satz.Mandant).FirstOrDefault(s => s["Nummer"] == _satz["Zahlungskondition"]);
            return satz == null ? null : new ZahlungsKondition(satz);
        }

        public DebitorDaten GetDebitorDaten() => KontoArt == KontoArt.DebitorKonto ? new DebitorDaten { KannGemahntWerden = _satz.Get<bool>("Mahnen") } : null;
        public KreditorDaten GetKreditorDaten() => KontoArt == KontoArt.KreditorKonto ? new KreditorDaten { KundenNrBeimLieferanten = _satz["KundenNrBeimLieferanten"] ?? string.Empty } : null;

        string IKonto.Kurzbezeichnung => throw new NotSupportedException();
        Guid IKonto.GetCreateKontoGuid(bool createIfNotExist) => throw new NotSupportedException();
        IWirtschaftsjahr IKonto.GetWJ() => throw new NotSupportedException();
        DateTime IKonto.KontenanlageAm => throw new NotSupportedException();
        decimal IKonto.Soll(int periode, bool einzeln) => throw new NotSupportedException();
        decimal IKonto.Haben(int periode, bool einzeln) => throw new NotSupportedException();
        decimal IKonto.AB(int periode, bool einzeln, Auswertungskreis info) => throw new NotSupportedException();
        decimal IKonto.Soll(int periode, bool einzeln, Auswertungskreis info) => throw new NotSupportedException();
        decimal IKonto.Haben(int periode, bool einzeln, Auswertungskreis info) => throw new NotSupportedException();
        decimal IKonto.Saldo(int periode, bool einzeln, Auswertungskreis info) => throw new NotSupportedException();
        bool IKonto.Vortrag => throw new NotSupportedException();
        KontoBilanzBereichV2 ISachKonto.GetBilanzBereichSimple() => throw new NotSupportedException();
        KontoBilanzBereichV2 ISachKonto.GetBilanzBereichConsiderEUER() => throw new NotSupportedException();
        bool ISachKonto.IsFinanzkonto() => throw new NotSupportedException();
        bool ISachKonto.IsSteuerkonto() => throw new NotSupportedException();
        bool ISachKonto.IsKassenkonto() => throw new NotSupportedException();
        string IPersKonto.Kundennummer => throw new NotSupportedException();
        string IPersKonto.Steuernummer => throw new NotSupportedException();
        ulong IPersKonto.VerdichtungsKontoNr => throw new NotSupportedException();
        decimal IPersKonto.KreditLimit => throw new NotSupportedException();
        SortierSchl IPersKonto.GetSortierSchl(int index) => throw new NotSupportedException();
    }

    public class ZahlungsKondition : IZahlungsKondition
    {
        private readonly Satz _satz;

        public ZahlungsKondition(Satz satz)
        {
            _satz = satz;
        }

        public int NettoTage => _satz.Get<int>("NettoTage");
        public decimal SkontoProzent => _satz.Get<decimal>("SkontoProzent");
        public void Dispose() { }

        int IZahlungsKondition.Nummer => throw new NotSupportedException();
        string IZahlungsKondition.Bezeichnung => throw new NotSupportedException();
        int IZahlungsKondition.SkontoTage => throw new NotSupportedException();
        decimal IZahlungsKondition.SkontoProzent2 => throw new NotSupportedException();
        int IZahlungsKondition.SkontoTage2 => throw new NotSupportedException();
        decimal IZahlungsKondition.SkontoProzent3 => throw new NotSupportedException();
        int IZahlungsKondition.SkontoTage3 => throw new NotSupportedException();
    }

    public class Konten : IKonten
    {
        private readonly List<Konto> _konten;

        public Konten(IEnumerable<Konto> konten)
        {
            _konten = konten.ToList();
        }

        public IEnumerator GetEnumerator() => _konten.GetEnumerator();
        public void Dispose() { }

        IKonto IKonten.GetKonto(ulong kontonr) => throw new NotSupportedException();
    }

    /// <summary>Kontenrahmen (Satz "Kontenrahmen" mit Nummer, UrsprungsKontenrahmenNr) mit seinen Konten (Sätze "KRKonto").</summary>
    public class Kontenrahmen : IKontenrahmen
    {
        private readonly Satz _satz;
        private readonly List<KRKonto> _konten;

        public Kontenrahmen(Satz satz, IEnumerable<Satz> konten)
        {
            _satz = satz;
            _konten = konten.Select(s => new KRKonto(s)).OrderBy(k => k.Nummer).ToList();
        }

        public int UrsprungsKontenrahmenNr => _satz.Get<int>("UrsprungsKontenrahmenNr");

        /// <summary>Konten mit GueltigBis vor dem Tag fallen weg.</summary>
        public IKRKontoSuche GetKontoSuche(DateTime gueltigAm) => new KontoSuche(_konten.Where(k => k.GueltigBis >= gueltigAm));

        public void Dispose() { }

        int IKontenrahmen.Nummer => throw new NotSupportedException();
        string IKontenrahmen.Bezeichnung => throw new NotSupportedException();
        IKRKonten IKontenrahmen.GetSachKonten(DateTime gueltigAm) => throw new NotSupportedException();
        IKRKonten IKontenrahmen.GetDebitorKonten(DateTime gueltigAm) => throw new NotSupportedException();
        IKRKonten IKontenrahmen.GetKreditorKonten(DateTime gueltigAm) => throw new NotSupportedException();
        IKontenrahmenDaten IKontenrahmen.GetDaten() => throw new NotSupportedException();
        List<Gruppensumme> IKontenrahmen.GetGruppensummen() => throw new NotSupportedException();
    }

    public class KRKonto : KontoSatz, IKRKonto
    {
        public KRKonto(Satz satz) : base(satz)
        {
        }

        public DateTime GueltigBis => _satz.Get("GueltigBis", DateTime.MaxValue);

        string IKRKonto.Kurzbezeichnung => throw new NotSupportedException();
    }

    /// <summary>
    /// Kontensuche über Konten des Mandanten oder des Kontenrahmens; jeder SetFilter ersetzt den
    /// vorigen und liefert die Anzahl der gefundenen Konten.
    /// </summary>
    public class KontoSuche : IKontoSuche, IKRKontoSuche
    {
        private readonly List<KontoSatz> _konten;
        private Func<KontoSatz, bool> _filter = k => true;

        public KontoSuche(IEnumerable<KontoSatz> konten)
        {
            _konten = konten.ToList();
        }

        /// <summary>Nicht exakt passt auch eine Taxonomie, die mit der gesuchten und einem Punkt beginnt.</summary>
        public int SetFilter(List<string> aKtoTaxonomyIDs, bool exact)
        {
            return Setze(k => aKtoTaxonomyIDs.Any(id => k.KtoTaxonomyID == id || !exact && k.KtoTaxonomyID.StartsWith(id + ".", StringComparison.Ordinal)));
        }

        public int SetFilter(List<Kontenbereich> kontenbereiche)
        {
            return Setze(k => kontenbereiche.Any(b => b.KontoVon <= k.Nummer && k.Nummer <= b.KontoBis));
        }

        private int Setze(Func<KontoSatz, bool> filter)
        {
            _filter = filter;
            return _konten.Count(filter);
        }

        public IEnumerator GetEnumerator() => _konten.Where(_filter).GetEnumerator();
        public void Dispose() { }

        int IKontoSuche.SetFilter(KontoBilanzBereich bilanzBereich) => throw new NotSupportedException();
        int IKRKontoSuche.SetFilter(KontoBilanzBereich bilanzBereich) => throw new NotSupportedException();
    }
}
