// Stand-in for what the engine holds beside the accounts and bookings of FibuBuchungen.cs for the
// online-bookkeeping export: the chart of accounts (records "Kontenrahmen" with their "KRKonto"),
// the account search, and the accounts' ledger and person data: opening balance per fiscal year
// ("AB@<Beginn>"), balances and postings from the year's bookings, sub-accounts ("Unterkonto" records),
// tax rate, collective accounts, payment terms ("Zahlungskondition" records), payment type, contact
// persons ("Ansprechpartner" records) and debtor/creditor data. Members no job calls throw NotSupportedException.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using WeldeVia.Definitions;
using WeldeVia.Definitions.Fibu;
using Enums = WeldeVia.Definitions.Enums;

namespace weldevia
{
    public partial class FibuProjekt
    {
        /// <summary>Das letzte Jahr, das im Veranlagungsjahr endet.</summary>
        public IWirtschaftsjahr GetLastWJFuerVeranlagungsjahr(int jahr) => Jahre.LastOrDefault(w => w.Ende.Year == jahr);
    }

    public partial class FibuWj
    {
        public int KRNummer => _satz.Get<int>("KRNummer");

        public IKontenrahmen GetKontenrahmen()
        {
            var satz = Bestand.Saetze.FirstOrDefault(s => s.Art == "Kontenrahmen" && s.Get<int>("Nummer") == KRNummer);
            return satz == null ? null : new Kontenrahmen(satz, Bestand.Kinder("KRKonto", satz));
        }

        public IKontoSuche GetKontoSuche() => new KontoSuche(Bestand.Alle("FibuKonto", _satz.Mandant).Select(s => new FibuKonto(Bestand, s, this)).OrderBy(k => k.Nummer));

        /// <summary>Die Buchungszeilen des Jahres.</summary>
        internal IEnumerable<FibuBuchungsDetail> Buchungszeilen => Bestand.Kinder("FibuBuchung", _satz)
            .SelectMany(s => new FibuBuchung(Bestand, s).Cast<FibuBuchungsDetail>());
    }

    /// <summary>Nummer und Taxonomie, nach denen die Kontensuche filtert.</summary>
    internal interface ISuchKonto
    {
        ulong Nummer { get; }
        string KtoTaxonomyID { get; }
    }

    public partial class FibuKonto : ISuchKonto, IKontaktFirma, IKontaktPerson
    {
        private FibuWj Wj => (FibuWj)_wj;

        public DateTime? LetzteStammdatenAenderungAm => _satz.Get<DateTime?>("Geaendert");
        public KontoBilanzBereich BilanzBereich => _satz.Get<KontoBilanzBereich>("BilanzBereich");
        public bool HasSteuerautomatik() => _satz.Get<bool>("Steuerautomatik");
        public Steuersatz? GetSteuersatz(DateTime gueltigAm) => KRKonto.Steuersatz(_satz);
        public bool IsKundenVerdichtungskonto() => _satz["Verdichtung"] == "Kunden";
        public bool IsLieferantenVerdichtungskonto() => _satz["Verdichtung"] == "Lieferanten";

        public IEnumerable<Unterkonto> GetUnterkonten()
        {
            return _bestand.Kinder("Unterkonto", _satz).Select(s => new Unterkonto { UnterkontoNummer = s.Get<ulong>("Nummer"), Bezeichnung = s["Bezeichnung"] }).ToList();
        }

        /// <summary>Die Buchungszeilen dieses Kontos im Jahr; Haben negativ.</summary>
        private List<FibuBuchungsDetail> Details => Wj.Buchungszeilen.Where(d => d.KontoNr == Nummer).ToList();

        private decimal Summe(Func<int, bool> periode) => Details.Where(d => periode(d.Buchung.Periode)).Sum(d => d.Betrag);

        /// <summary>Bestand zu Beginn der Periode: Anfangsbestand des Jahres und die Buchungen der Perioden davor.</summary>
        public decimal AB(int periode, bool einzeln) => _satz.Get<decimal>(Satz.JeJahr("AB", Wj.Beginn)) + Summe(p => p < periode);

        /// <summary>Einzeln die Buchungen der Periode, sonst der Bestand an ihrem Ende.</summary>
        public decimal Saldo(int periode, bool einzeln) => einzeln ? Summe(p => p == periode) : AB(periode, false) + Summe(p => p == periode);

        public IKontierungen GetKontierungen() => new Kontierungen(Details);

        public Enums.Zahlungsart Zahlungsart => _satz.Get("Zahlungsart", Enums.Zahlungsart.keineVordefinierteZahlungsart);
        public List<IKontakt> Ansprechpartner => _bestand.Kinder("Ansprechpartner", _satz).Select(s => (IKontakt)new Kontakt(_bestand, s)).ToList();

        public IZahlungsKondition GetZahlungsKondition()
        {
            var satz = _bestand.Alle("Zahlungskondition", _satz.Mandant).FirstOrDefault(s => s["Nummer"] == _satz["Zahlungskondition"]);
            return satz == null ? null : new ZahlungsKondition(satz);
        }

        public DebitorDaten GetDebitorDaten() => KontoArt == KontoArt.DebitorKonto ? new DebitorDaten { KannGemahntWerden = _satz.Get<bool>("Mahnen") } : null;
        public KreditorDaten GetKreditorDaten() => KontoArt == KontoArt.KreditorKonto ? new KreditorDaten { KundenNrBeimLieferanten = _satz["KundenNrBeimLieferanten"] ?? string.Empty } : null;

        /// <summary>Als Kontakt: eine Person, wenn ein Nachname eingetragen ist, sonst eine Firma.</summary>
        public bool IsPerson => _satz["Nachname"] != null;
        public bool IsFirma => !IsPerson;
        public IKontaktFirma FirmenDaten => IsFirma ? this : null;
        public IKontaktPerson PersonDaten => IsPerson ? this : null;

        public List<Kommunikation> Kommunikation
        {
            get { return Bankdaten.Kommunikation(_satz); }
            set { throw new NotSupportedException(); }
        }

        string IKontaktFirma.Bezeichnung
        {
            get { return Kurzbezeichnung; }
            set { throw new NotSupportedException(); }
        }

        string IKontaktPerson.Name
        {
            get { return _satz["Nachname"]; }
            set { throw new NotSupportedException(); }
        }

        string IKontaktPerson.Vorname
        {
            get { return _satz["Vorname"]; }
            set { throw new NotSupportedException(); }
        }

        string IKontaktPerson.Anrede
        {
            get { return _satz["Anrede"]; }
            set { throw new NotSupportedException(); }
        }

        string IKontaktPerson.Titel { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        string IKontaktPerson.AkadGrad { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        DateTime? IKontaktPerson.Geburtstag { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        string IKontaktPerson.eTIN { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        string IKontaktPerson.SteuerIdentnummer { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
    }

    public partial class FibuBuchung
    {
        public int BuchungskreisNr => Satz.Get<int>("Buchungskreis");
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

    public class KRKonto : IKRKonto, ISuchKonto
    {
        private readonly Satz _satz;

        public KRKonto(Satz satz)
        {
            _satz = satz;
        }

        /// <summary>Steuersatz (Prozent) und Steuerart eines Kontos; ohne Steuersatz null.</summary>
        internal static Steuersatz? Steuersatz(Satz satz)
        {
            var prozent = satz.Get<decimal?>("Steuersatz");
            return prozent == null ? (Steuersatz?)null : new Steuersatz(prozent.Value, satz.Get("Steuerart", WeldeVia.Definitions.Fibu.Steuersatz.Steuerart.Undefiniert), 0);
        }

        public ulong Nummer => _satz.Get<ulong>("Nummer");
        public string Langbezeichnung => _satz["Bezeichnung"];
        public KontoArt KontoArt => _satz.Get("KontoArt", KontoArt.SachKonto);
        public string KtoTaxonomyID => _satz["Taxonomie"] ?? string.Empty;
        public KontoBilanzBereich BilanzBereich => _satz.Get<KontoBilanzBereich>("BilanzBereich");
        public bool HasSteuerautomatik() => _satz.Get<bool>("Steuerautomatik");
        public Steuersatz? GetSteuersatz(DateTime gueltigAm) => Steuersatz(_satz);
        public bool IsKundenVerdichtungskonto() => _satz["Verdichtung"] == "Kunden";
        public bool IsLieferantenVerdichtungskonto() => _satz["Verdichtung"] == "Lieferanten";
        public DateTime GueltigBis => _satz.Get("GueltigBis", DateTime.MaxValue);
        public void Dispose() { }

        string IKRKonto.Kurzbezeichnung => throw new NotSupportedException();
    }

    /// <summary>
    /// Kontensuche über Konten des Mandanten oder des Kontenrahmens; jeder SetFilter ersetzt den
    /// vorigen und liefert die Anzahl der gefundenen Konten.
    /// </summary>
    public class KontoSuche : IKontoSuche, IKRKontoSuche
    {
        private readonly List<ISuchKonto> _konten;
        private Func<ISuchKonto, bool> _filter = k => true;

        internal KontoSuche(IEnumerable<ISuchKonto> konten)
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

        private int Setze(Func<ISuchKonto, bool> filter)
        {
            _filter = filter;
            return _konten.Count(filter);
        }

        public IEnumerator GetEnumerator() => _konten.Where(_filter).GetEnumerator();
        public void Dispose() { }

        int IKontoSuche.SetFilter(KontoBilanzBereich bilanzBereich) => throw new NotSupportedException();
        int IKRKontoSuche.SetFilter(KontoBilanzBereich bilanzBereich) => throw new NotSupportedException();
    }

    /// <summary>Buchungszeilen eines Kontos; SetFilter beschränkt sie auf eine Periode.</summary>
    public class Kontierungen : IKontierungen
    {
        private readonly List<FibuBuchungsDetail> _details;
        private Func<FibuBuchungsDetail, bool> _filter = d => true;

        public Kontierungen(IEnumerable<FibuBuchungsDetail> details)
        {
            _details = details.ToList();
        }

        public int SetFilter(int periode)
        {
            _filter = d => d.Buchung.Periode == periode;
            return _details.Count(_filter);
        }

        public IEnumerator GetEnumerator() => _details.Where(_filter).GetEnumerator();
        public void Dispose() { }
    }
}
