// Stand-in for the engine's asset project (IAnlProject) of a client: fiscal years with year change,
// the asset register per year, cost centres, locations and subsidy givers, over the records of
// Datenbestand. Members no job calls throw NotSupportedException.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using WeldeVia.Definitions;
using WeldeVia.Definitions.Anl;

namespace weldevia
{
    public class AnlProjekt : IAnlProject
    {
        private readonly Datenbestand _bestand;
        private readonly ulong _mandant;

        public AnlProjekt(Datenbestand bestand, ulong mandant)
        {
            _bestand = bestand;
            _mandant = mandant;
        }

        public List<AnlWj> Jahre => _bestand.Alle("AnlWj", _mandant).Select(s => new AnlWj(_bestand, s)).OrderBy(w => w.Beginn).ToList();

        public int AnzahlWJ => Jahre.Count;
        public IAnlWirtschaftsjahr GetWJAt(int pos) => pos >= 0 && pos < AnzahlWJ ? Jahre[pos] : null;
        public IAnlWirtschaftsjahr FindWJ(DateTime date) => Jahre.FirstOrDefault(w => w.Beginn <= date.Date && date.Date <= w.Ende);

        /// <summary>
        /// Schließt das Jahr mit dem Status ab und legt das Folgejahr an, wenn es noch fehlt. Die
        /// Vortragsbuchungen des Folgejahres entstehen aus den Endwerten, sobald es gelesen wird.
        /// </summary>
        public int Jahreswechsel(StatusWj status, IAnlWirtschaftsjahr wj)
        {
            var jahr = wj as AnlWj;
            if (jahr == null)
                return -1;
            jahr.Satz.Set("Status", status);
            var beginn = jahr.Ende.AddDays(1);
            if (FindWJ(beginn) == null)
            {
                var neu = _bestand.Neu("AnlWj", _mandant);
                neu.Set("Beginn", beginn);
                neu.Set("Ende", beginn.AddYears(1).AddDays(-1));
                neu.Set("Status", StatusWj.Offen);
            }
            return 0;
        }

        public IFoerdergeberVerwaltung GetFoerdergeberVerwaltung() => new FoerdergeberVerwaltung(_bestand, _mandant);

        public bool IsAbstract => false;
        public string ProjektName => "Anlagenbuchhaltung";
        public string ProjektKuerzel => "Anl";
        public ProjektSachgebiet ProjectID => ProjektSachgebiet.Anl;
        public int Veranlagungsjahr => 0;
        public void Dispose() { }

        int IAnlProject.CreateWJ(DateTime von, DateTime bis, out IAnlWirtschaftsjahr wj) => throw new NotSupportedException();
        IInvestitionsabzugsbetragVerwaltung IAnlProject.GetIABVerwaltung(IABFilter filter) => throw new NotSupportedException();
        bool IProject.LoadMandant(IMandant mandant, int prj, int vj) => throw new NotSupportedException();
    }

    public partial class AnlWj : IAnlWirtschaftsjahr
    {
        private readonly Datenbestand _bestand;

        public AnlWj(Datenbestand bestand, Satz satz)
        {
            _bestand = bestand;
            Satz = satz;
        }

        public Satz Satz { get; }
        public ulong Mandant => Satz.Mandant;
        public DateTime Beginn => Satz.Get<DateTime>("Beginn");
        public DateTime Ende => Satz.Get<DateTime>("Ende");
        public StatusWj Status => Satz.Get("Status", StatusWj.Offen);
        public bool IsFestgeschrieben => Satz["Status"] != null && Status != StatusWj.Offen;

        public int GetSteuerrechtlicheAfAVariante()
        {
            var varianten = _bestand.Alle("AfAVariante", Mandant);
            var satz = varianten.FirstOrDefault(s => s.Get<bool>("Steuerrechtlich")) ?? varianten.FirstOrDefault();
            return satz == null ? 0 : satz.Get<int>("Nummer");
        }

        public IWirtschaftsgutVerwaltung WirtschaftsgutVerwaltung => new WirtschaftsgutVerwaltung(_bestand, this);
        public IKostVerwaltung GetKostVerwaltung(KostKreis kostKreis) => new KostVerwaltung(_bestand, Mandant, kostKreis);
        public IAnlStandortVerwaltung StandortVerwaltung => new StandortVerwaltung(_bestand, Mandant);
        public void Dispose() { }

        IAnlAuswertung IAnlWirtschaftsjahr.LoadAuswertung(AuswertungsParameter parameter) => throw new NotSupportedException();
        IAnlAfAVorschau IAnlWirtschaftsjahr.LoadAfAVorschau(AuswertungsParameter parameter) => throw new NotSupportedException();
        IAnlFibuZuordnungsVerwaltung IAnlWirtschaftsjahr.FibuZuordnungsVerwaltung => throw new NotSupportedException();
    }

    /// <summary>
    /// Anlagenverzeichnis eines Jahres: die Wirtschaftsgüter, die zum Jahr gehören (angeschafft bis
    /// Jahresende, nicht vor Jahresbeginn abgegangen), je AfA-Variante.
    /// </summary>
    public class WirtschaftsgutVerwaltung : IWirtschaftsgutVerwaltung
    {
        private readonly Datenbestand _bestand;
        private readonly AnlWj _wj;
        private WirtschaftsgutFilter? _filter;

        public WirtschaftsgutVerwaltung(Datenbestand bestand, AnlWj wj)
        {
            _bestand = bestand;
            _wj = wj;
        }

        private IEnumerable<Wirtschaftsgut> Alle()
        {
            foreach (var wg in _bestand.Alle("Wg", _wj.Mandant))
            {
                var anschaffung = wg.Get<DateTime?>("AnschaffungsDatum");
                var abgang = wg.Get<DateTime?>("AbgangsDatum");
                if ((anschaffung.HasValue && anschaffung.Value > _wj.Ende) || (abgang.HasValue && abgang.Value < _wj.Beginn))
                    continue;
                foreach (var variante in _bestand.Kinder("WgVar", wg))
                    yield return new Wirtschaftsgut(_bestand, wg, variante);
            }
        }

        public int CreateWirtschaftsgut(ulong fibuKonto, ulong nummer, ulong zusatzNummer, uint kreisOderVariante, out IWirtschaftsgut wirtschaftsgut)
        {
            wirtschaftsgut = null;
            if (FindWirtschaftsgut(fibuKonto, nummer, zusatzNummer, kreisOderVariante) != null)
                return -1;
            var wg = _bestand.Alle("Wg", _wj.Mandant).FirstOrDefault(s => s.Get<ulong>("FibuKonto") == fibuKonto
                && s.Get<ulong>("Nummer") == nummer && s.Get<ulong>("ZusatzNummer") == zusatzNummer);
            if (wg == null)
            {
                wg = _bestand.Neu("Wg", _wj.Mandant);
                wg.Set("FibuKonto", fibuKonto);
                wg.Set("Nummer", nummer);
                wg.Set("ZusatzNummer", zusatzNummer);
            }
            var variante = _bestand.Neu("WgVar", _wj.Mandant, wg.Id);
            variante.Set("Variante", kreisOderVariante);
            wirtschaftsgut = new Wirtschaftsgut(_bestand, wg, variante);
            return 0;
        }

        /// <summary>Variante 0 meint das Wirtschaftsgut selbst (seine erste Variante); so sucht die Inventur.</summary>
        public IWirtschaftsgut FindWirtschaftsgut(ulong fibuKonto, ulong nummer, ulong zusatzNummer, uint kreisOderVariante)
        {
            return Alle().FirstOrDefault(w => w.FibuKonto == fibuKonto && w.Nummer == nummer && w.ZusatzNummer == zusatzNummer
                && (kreisOderVariante == 0 || w.BuchungsKreisOderVariante == kreisOderVariante));
        }

        public IWirtschaftsgut FindWirtschaftsgutByID(ulong wgId, uint kreisOderVariante)
        {
            return Alle().FirstOrDefault(w => w.Id == wgId && (kreisOderVariante == 0 || w.BuchungsKreisOderVariante == kreisOderVariante));
        }

        public int SetFilter(WirtschaftsgutFilter filter)
        {
            _filter = filter;
            return 0;
        }

        public void ClearFilter() => _filter = null;

        private IEnumerable<Wirtschaftsgut> Gefiltert()
        {
            var f = _filter ?? new WirtschaftsgutFilter();
            var steuerVariante = (uint)_wj.GetSteuerrechtlicheAfAVariante();
            return Alle().Where(w => (!f.BuchungsKreisOderVariante.HasValue || w.BuchungsKreisOderVariante == f.BuchungsKreisOderVariante.Value)
                && (!f.SteuerrechtlicheAfAVariante.HasValue || (w.BuchungsKreisOderVariante == steuerVariante) == f.SteuerrechtlicheAfAVariante.Value)
                && (!f.AnschaffungVon.HasValue || w.GetAnschaffungsDatum() >= f.AnschaffungVon.Value)
                && (!f.AnschaffungBis.HasValue || w.GetAnschaffungsDatum() <= f.AnschaffungBis.Value));
        }

        public int GetAnzahl() => Gefiltert().Count();
        public IEnumerator GetEnumerator() => Gefiltert().ToList().GetEnumerator();
        public void Dispose() { }
    }

    public class KostVerwaltung : IKostVerwaltung
    {
        private readonly Datenbestand _bestand;
        private readonly ulong _mandant;

        public KostVerwaltung(Datenbestand bestand, ulong mandant, KostKreis kostKreis)
        {
            _bestand = bestand;
            _mandant = mandant;
            KostKreis = kostKreis;
        }

        public KostKreis KostKreis { get; }

        private IEnumerable<Satz> Stellen => _bestand.Alle("KostStelle", _mandant).Where(s => s.Get<KostKreis>("KostKreis") == KostKreis);

        public int CreateKostenStelle(out IKostenStelle stelle, ulong nummer, string bezeichnung)
        {
            stelle = null;
            if (FindKostenStelle(out stelle, nummer) == 0)
                return -1;
            var satz = _bestand.Neu("KostStelle", _mandant);
            satz.Set("KostKreis", KostKreis);
            satz.Set("Nummer", nummer);
            satz.Set("Bezeichnung", bezeichnung);
            stelle = new KostenStelle(satz);
            return 0;
        }

        public int DeleteKostenStelle(IKostenStelle stelle)
        {
            var satz = Stellen.FirstOrDefault(s => s.Get<ulong>("Nummer") == stelle.Nummer);
            if (satz == null)
                return -1;
            _bestand.Loeschen(satz);
            return 0;
        }

        public int FindKostenStelle(out IKostenStelle stelle, ulong nummer)
        {
            var satz = Stellen.FirstOrDefault(s => s.Get<ulong>("Nummer") == nummer);
            stelle = satz == null ? null : new KostenStelle(satz);
            return satz == null ? -1 : 0;
        }

        public IEnumerator<IKostenStelle> GetEnumerator() => Stellen.Select(s => (IKostenStelle)new KostenStelle(s)).GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        public void Dispose() { }
    }

    public class KostenStelle : IKostenStelle
    {
        private readonly Satz _satz;
        public KostenStelle(Satz satz) { _satz = satz; }
        public ulong Nummer => _satz.Get<ulong>("Nummer");
        public string Bezeichnung => _satz["Bezeichnung"];
        public void Dispose() { }
    }

    public class StandortVerwaltung : IAnlStandortVerwaltung
    {
        private readonly Datenbestand _bestand;
        private readonly ulong _mandant;

        public StandortVerwaltung(Datenbestand bestand, ulong mandant)
        {
            _bestand = bestand;
            _mandant = mandant;
        }

        private IEnumerable<Satz> Standorte => _bestand.Alle("Standort", _mandant);

        public IAnlStandort FindStandort(ulong nummer)
        {
            var satz = Standorte.FirstOrDefault(s => s.Get<ulong>("Nummer") == nummer);
            return satz == null ? null : new Standort(satz);
        }

        /// <summary>Eine vorhandene Nummer liefert den vorhandenen Standort mit der neuen Bezeichnung.</summary>
        public int CreateStandort(out IAnlStandort standort, ulong nummer, string bezeichnung)
        {
            var satz = Standorte.FirstOrDefault(s => s.Get<ulong>("Nummer") == nummer) ?? _bestand.Neu("Standort", _mandant);
            satz.Set("Nummer", nummer);
            satz.Set("Bezeichnung", bezeichnung);
            standort = new Standort(satz);
            return 0;
        }

        public IEnumerator<IAnlStandort> GetEnumerator() => Standorte.Select(s => (IAnlStandort)new Standort(s)).GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        public void Dispose() { }

        int IAnlStandortVerwaltung.DeleteStandort(ulong nummer, bool deleteUnterStandorte) => throw new NotSupportedException();
    }

    public class Standort : IAnlStandort
    {
        private readonly Satz _satz;
        public Standort(Satz satz) { _satz = satz; }
        public ulong Nummer => _satz.Get<ulong>("Nummer");
        public string GetBezeichnung() => _satz["Bezeichnung"];
        public int SetBezeichnung(string bezeichnung) => _satz.Set("Bezeichnung", bezeichnung);
        public ulong GetParentStandort() => _satz.Get<ulong>("Parent");
        public int SetParentStandort(ulong standort) => _satz.Set("Parent", standort);
        public void Dispose() { }
    }

    public class FoerdergeberVerwaltung : IFoerdergeberVerwaltung
    {
        private readonly Datenbestand _bestand;
        private readonly ulong _mandant;

        public FoerdergeberVerwaltung(Datenbestand bestand, ulong mandant)
        {
            _bestand = bestand;
            _mandant = mandant;
        }

        private IEnumerable<Satz> Alle => _bestand.Alle("Foerdergeber", _mandant);

        public IFoerdergeber Find(ulong nummer)
        {
            var satz = Alle.FirstOrDefault(s => s.Get<ulong>("Nummer") == nummer);
            return satz == null ? null : new Foerdergeber(satz);
        }

        public int CreateFoerdergeber(ulong nummer, out IFoerdergeber foerdergeber)
        {
            foerdergeber = Find(nummer);
            if (foerdergeber != null)
                return -1;
            var satz = _bestand.Neu("Foerdergeber", _mandant);
            satz.Set("Nummer", nummer);
            foerdergeber = new Foerdergeber(satz);
            return 0;
        }

        public IEnumerator<IFoerdergeber> GetEnumerator() => Alle.Select(s => (IFoerdergeber)new Foerdergeber(s)).GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        public void Dispose() { }

        int IFoerdergeberVerwaltung.DeleteFoerdergeber(ulong nummer) => throw new NotSupportedException();
    }

    public class Foerdergeber : IFoerdergeber
    {
        private readonly Satz _satz;
        public Foerdergeber(Satz satz) { _satz = satz; }

        public ulong Nummer => _satz.Get<ulong>("Nummer");
        public int SetName(string name) => _satz.Set("Name", name);
        public string GetName() => _satz["Name"];
        public int SetKurzName(string name) => _satz.Set("KurzName", name);
        public string GetKurzName() => _satz["KurzName"];
        public int SetFoerderArt(FoerderArt art) => _satz.Set("FoerderArt", art);
        public FoerderArt GetFoerderArt() => _satz.Get<FoerderArt>("FoerderArt");

        public int SetAnschrift(string strasse, string land, string plz, string ort, string postfach, string plz_postfach, string plz_grossempf)
        {
            _satz["Anschrift"] = string.Join("\n", strasse, land, plz, ort, postfach, plz_postfach, plz_grossempf);
            return 0;
        }

        public int GetAnschrift(out string strasse, out string land, out string plz, out string ort, out string postfach, out string plz_postfach, out string plz_grossempf)
        {
            var t = (_satz["Anschrift"] ?? "\n\n\n\n\n\n").Split('\n');
            strasse = t[0]; land = t[1]; plz = t[2]; ort = t[3]; postfach = t[4]; plz_postfach = t[5]; plz_grossempf = t[6];
            return 0;
        }

        public int SetWeb(string email, string webAdresse)
        {
            _satz["EMail"] = email;
            _satz["Web"] = webAdresse;
            return 0;
        }

        public int GetWeb(out string email, out string webAdresse)
        {
            email = _satz["EMail"];
            webAdresse = _satz["Web"];
            return 0;
        }

        public int SetTelekommunikation(FoerdergeberTelekommunikationArt art, string nummer, string kurzWahl)
        {
            _satz["Tel." + art] = nummer;
            _satz["Kurzwahl." + art] = kurzWahl;
            return 0;
        }

        public int GetTelekommunikation(FoerdergeberTelekommunikationArt art, out string nummer, out string kurzWahl)
        {
            nummer = _satz["Tel." + art];
            kurzWahl = _satz["Kurzwahl." + art];
            return 0;
        }
    }
}
