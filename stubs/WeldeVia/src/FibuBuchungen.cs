// Stand-in for the engine's bookkeeping data that the ML booking queue reads: accounts ("FibuKonto"
// records of a client), bookings ("FibuBuchung" under a fiscal year) with their lines
// ("FibuBuchungsDetail" under a booking), and the receipt store ("Beleg" records whose text is
// handed out as a file). Members no job calls throw NotSupportedException.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using WeldeVia.Definitions;
using WeldeVia.Definitions.Fibu;
using Enums = WeldeVia.Definitions.Enums;

namespace weldevia
{
    public partial class BOLibrary
    {
        public Implementierung SourceType => Implementierung.DORRINEX;

        /// <summary>Datenordner der Installation (%APPDATA%\DORRINEX).</summary>
        public string DataPath => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "DORRINEX");
    }

    public partial class FibuProjekt
    {
        public bool IsAbstract => false;

        public IWirtschaftsjahr GetLastWJ() => Jahre.LastOrDefault();

        public IFibuDokumentVerwaltung GetFibuDokumentVerwaltung() => new Belegverwaltung(_bestand, _mandant);

        /// <summary>The fiscal years, oldest first.</summary>
        public IEnumerator GetEnumerator() => Jahre.GetEnumerator();

        public IBuchungsImport GetBuchungsImport() => new BuchungsImport(_bestand, this);

        /// <summary>
        /// Die Buchung mit der Guid und alle anderen Buchungen des Mandanten mit demselben (ersten) Beleglink.
        /// </summary>
        public List<IBuchung> GetBuchungenForBeleg(Guid buchungsGuid)
        {
            var alle = _bestand.Saetze.Where(s => s.Art == "FibuBuchung" && s.Mandant == _mandant).ToList();
            var satz = alle.FirstOrDefault(s => Guid.TryParse(s["Guid"], out var guid) && guid == buchungsGuid);
            if (satz == null)
                return new List<IBuchung>();
            string link = satz["Beleglink"];
            return alle.Where(s => s == satz || (!string.IsNullOrEmpty(link) && s["Beleglink"] == link))
                .OrderBy(s => s.Get<ulong>("BuchungsNr")).Select(s => (IBuchung)new FibuBuchung(_bestand, s)).ToList();
        }
    }

    public partial class FibuWj
    {
        internal Datenbestand Bestand;
        internal ulong Id => _satz.Id;

        public WirtschaftsjahrTyp Typ => _satz.Get("Typ", WirtschaftsjahrTyp.Istjahr);

        private IEnumerable<FibuKonto> Konten(KontoArt art) => Bestand.Alle("FibuKonto", _satz.Mandant)
            .Select(s => new FibuKonto(Bestand, s, this)).Where(k => k.KontoArt == art);

        public IKonto GetKonto(ulong ktoNr) => Bestand.Alle("FibuKonto", _satz.Mandant)
            .Where(s => s.Get<ulong>("Nummer") == ktoNr).Select(s => new FibuKonto(Bestand, s, this)).FirstOrDefault();

        public IKonten GetSachkonten() => new KontenListe(Konten(KontoArt.SachKonto));
        public IKonten GetKreditorkonten() => new KontenListe(Konten(KontoArt.KreditorKonto));
        public IKonten GetDebitorkonten() => new KontenListe(Konten(KontoArt.DebitorKonto));

        /// <summary>Die Buchungen des Jahres nach Buchungsnummer.</summary>
        public IBuchungen GetBuchungen() => new BuchungenListe(Bestand.Kinder("FibuBuchung", _satz)
            .OrderBy(s => s.Get<ulong>("BuchungsNr")).Select(s => new FibuBuchung(Bestand, s)));
    }

    public class BuchungenListe : IBuchungen
    {
        private readonly List<FibuBuchung> _buchungen;

        public BuchungenListe(IEnumerable<FibuBuchung> buchungen)
        {
            _buchungen = buchungen.ToList();
        }

        public IEnumerator GetEnumerator() => _buchungen.GetEnumerator();
        public void Dispose() { }

        void IBuchungen.SetFilter(BuchungenFilter filter) => throw new NotSupportedException();
    }

    public class KontenListe : IKonten
    {
        private readonly List<FibuKonto> _konten;

        public KontenListe(IEnumerable<FibuKonto> konten)
        {
            _konten = konten.ToList();
        }

        public IKonto GetKonto(ulong kontonr) => _konten.FirstOrDefault(k => k.Nummer == kontonr);
        public IEnumerator GetEnumerator() => _konten.GetEnumerator();
        public void Dispose() { }
    }

    /// <summary>
    /// Ein Konto; Sachkonten mit Taxonomie, Personenkonten mit Anschrift, USt-IdNr., Steuernummer und IBANs.
    /// </summary>
    public partial class FibuKonto : IKonto, ISachKonto, IPersKonto, IKontakt
    {
        private readonly Datenbestand _bestand;
        private readonly Satz _satz;
        private readonly IWirtschaftsjahr _wj;

        public FibuKonto(Datenbestand bestand, Satz satz, IWirtschaftsjahr wj)
        {
            _bestand = bestand;
            _satz = satz;
            _wj = wj;
        }

        public ulong Nummer => _satz.Get<ulong>("Nummer");
        public string Kurzbezeichnung => _satz["Kurzbezeichnung"];
        public string Langbezeichnung => _satz["Kurzbezeichnung"];
        public KontoArt KontoArt => _satz.Get("KontoArt", KontoArt.SachKonto);
        public string UStId => _satz["UStId"];
        public ISachKonto GetSachKonto() => KontoArt == KontoArt.SachKonto ? this : null;
        public IPersKonto GetPersKonto() => KontoArt == KontoArt.SachKonto ? null : this;
        public IWirtschaftsjahr GetWJ() => _wj;
        public void Dispose() { }

        public string KtoTaxonomyID => _satz["Taxonomie"] ?? string.Empty;

        public string Steuernummer => _satz["Steuernummer"];
        public List<Bankverbindung> Bankverbindungen => Bankdaten.Von(_bestand, _satz).Concat((_satz["IBAN"] ?? "").Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)
            .Select(iban => new Bankverbindung { IBAN = iban, FibuKontoNr = Nummer })).ToList();
        public IKontakt GetKontakt() => this;

        public string Name { get => Kurzbezeichnung; set => _satz["Kurzbezeichnung"] = value; }
        public List<Adresse> Adresse
        {
            get => new List<Adresse> { new Adresse { AdressTyp = _satz.Get("AdressTyp", Enums.AdressTyp.Hausanschrift), Strasse = _satz["Strasse"], Plz = _satz["Plz"], Ort = _satz["Ort"], Land = _satz["Land"] } };
            set => throw new NotSupportedException();
        }

        Guid IKonto.GetCreateKontoGuid(bool createIfNotExist) => throw new NotSupportedException();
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
        ulong IPersKonto.VerdichtungsKontoNr => throw new NotSupportedException();
        decimal IPersKonto.KreditLimit => throw new NotSupportedException();
        SortierSchl IPersKonto.GetSortierSchl(int index) => throw new NotSupportedException();
        Enums.KontaktType IKontakt.KontaktType { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        string IKontakt.TypBeschreibung { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        string IKontakt.Name2 { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        string IKontakt.Name3 { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        string IKontakt.Name4 { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        List<SteuernummerFinanzamt> IKontakt.SteuernummerFinanzamtListe => throw new NotSupportedException();
        string IKontaktFirma.LangBezeichnung => throw new NotSupportedException();
    }

    /// <summary>
    /// Eine Buchung mit ihren Buchungszeilen (Sätze "FibuBuchungsDetail" unter ihr).
    /// </summary>
    public partial class FibuBuchung : IBuchung
    {
        private readonly Datenbestand _bestand;
        internal readonly Satz Satz;

        public FibuBuchung(Datenbestand bestand, Satz satz)
        {
            _bestand = bestand;
            Satz = satz;
        }

        public int BuchungsJahr => Satz.Get<int>("Jahr");
        public int BuchungsMonat => Satz.Get<int>("Monat");
        public int Periode => Satz.Get("Periode", BuchungsMonat);
        public ulong BuchungsNr => Satz.Get<ulong>("BuchungsNr");
        public DateTime BelegDatum => Satz.Get<DateTime>("BelegDatum");
        public int BuchungsschluesselNr => Satz.Get<int>("BuchungsschluesselNr");
        public IEnumerable<string> Beleglinks => string.IsNullOrEmpty(Satz["Beleglink"]) ? new string[0] : new[] { Satz["Beleglink"] };

        public Guid GetCreateBuchungsGuid(bool createIfNotExist)
        {
            if (Satz["Guid"] == null && createIfNotExist)
                Satz.Set("Guid", Guid.NewGuid());
            return Guid.TryParse(Satz["Guid"], out var guid) ? guid : Guid.Empty;
        }

        public IEnumerator GetEnumerator() => _bestand.Kinder("FibuBuchungsDetail", Satz).Select(s => new FibuBuchungsDetail(s, this)).GetEnumerator();
        public void Dispose() { }

        bool IBuchung.IsStornoBuchung => throw new NotSupportedException();
        bool IBuchung.IsABBuchung => throw new NotSupportedException();
        bool IBuchung.IsBuchungOhneWarenumsatz => throw new NotSupportedException();
        bool IBuchung.IsAufhebungSteuerschluesselAutomatik => throw new NotSupportedException();
        bool IBuchung.IsAbschlussBuchung => throw new NotSupportedException();
        bool IBuchung.IsAnlAfaBuchung => throw new NotSupportedException();
        bool IBuchung.IsLohnBuchung => throw new NotSupportedException();
        Buchungsherkunft IBuchung.Herkunft => throw new NotSupportedException();
        Buchungsart IBuchung.Art => throw new NotSupportedException();
        string IBuchung.Herkunftstext => throw new NotSupportedException();
        DateTime? IBuchung.AnlageDatum => throw new NotSupportedException();
        string IBuchung.AnlageBenutzer => throw new NotSupportedException();
        DateTime? IBuchung.LetzteAenderungDatum => throw new NotSupportedException();
        string IBuchung.LetzteAenderungBenutzer => throw new NotSupportedException();
        string IBuchung.GetFreiesFeld(int nummer) => throw new NotSupportedException();
        string IBuchung.GetFreiesFeldKategorie() => throw new NotSupportedException();
    }

    public class FibuBuchungsDetail : IBuchungsDetail
    {
        private readonly Satz _satz;

        public FibuBuchungsDetail(Satz satz, IBuchung buchung)
        {
            _satz = satz;
            Buchung = buchung;
        }

        public IBuchung Buchung { get; }
        public ulong KontoNr => _satz.Get<ulong>("KontoNr");
        public ulong GegenKontoNr => _satz.Get<ulong>("GegenKontoNr");
        public decimal Betrag => _satz.Get<decimal>("Betrag");
        public string BelegNr1 => _satz["BelegNr1"];
        public string BelegNr2 => _satz["BelegNr2"];
        public string Buchungstext => _satz["Buchungstext"];
        public int SteuerschluesselNr => _satz.Get<int>("Steuerschluessel");
        public string UStId => _satz["UStId"];
        /// <summary>Die Zeile des Personenkontos trägt den Bruttobetrag.</summary>
        public bool IsBrutto() => _satz.Get<bool>("Brutto");
        public void Dispose() { }

        ulong IBuchungsDetail.UnterKontoNr => throw new NotSupportedException();
        string IBuchungsDetail.Kost1 => throw new NotSupportedException();
        string IBuchungsDetail.Kost2 => throw new NotSupportedException();
        string IBuchungsDetail.Kost3 => throw new NotSupportedException();
        decimal IBuchungsDetail.KostMenge => throw new NotSupportedException();
        string IBuchungsDetail.BuchungsDetailId => throw new NotSupportedException();
        Guid IBuchungsDetail.GetCreateBuchungsDetailId(bool createIfNotExist) => throw new NotSupportedException();
        int IBuchungsDetail.AbweichenderSortierschluessel => throw new NotSupportedException();
        bool IBuchungsDetail.IsKostRelevant() => throw new NotSupportedException();
        IEnumerable IBuchungsDetail.GetKostaufteilungen(int kreis) => throw new NotSupportedException();
    }

    /// <summary>
    /// Die Belegverwaltung: ein Beleg ist ein Satz "Beleg" (Link, Dateiname, Inhalt); GetDokumentAsFile legt
    /// seinen Inhalt als Datei in einen Ordner unter %TEMP% ab.
    /// </summary>
    public class Belegverwaltung : IFibuDokumentVerwaltung
    {
        private readonly Datenbestand _bestand;
        private readonly ulong _mandant;
        private string _ordner;

        public Belegverwaltung(Datenbestand bestand, ulong mandant)
        {
            _bestand = bestand;
            _mandant = mandant;
        }

        public void Open()
        {
            _ordner = Path.Combine(Path.GetTempPath(), "weldevia-belege", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(_ordner);
        }

        public void Close()
        {
            if (_ordner != null && Directory.Exists(_ordner))
                Directory.Delete(_ordner, true);
            _ordner = null;
        }

        public string GetDokumentAsFile(string link)
        {
            var beleg = _bestand.Alle("Beleg", _mandant).FirstOrDefault(s => s["Link"] == link);
            if (beleg == null || _ordner == null)
                return "";
            string datei = Path.Combine(_ordner, beleg["Dateiname"]);
            File.WriteAllText(datei, beleg["Inhalt"]);
            return datei;
        }
    }
}
