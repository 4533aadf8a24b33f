// Stand-in for the engine's movements of an asset variant (IBewegungenVerwaltung, IBewegung and its
// kinds) as "Bew" records under the variant record. Assets that exist at the start of a fiscal year
// get their carry-forward movement (Vortrag) from the end values of the year before.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using WeldeVia.Definitions.Anl;

namespace weldevia
{
    public class BewegungenVerwaltung : IBewegungenVerwaltung
    {
        private readonly Wirtschaftsgut _wg;
        private readonly BewegungenFilter _filter;
        private readonly DateTime _von, _bis;

        public BewegungenVerwaltung(Wirtschaftsgut wg, BewegungenFilter filter)
        {
            _wg = wg;
            _filter = filter;
            _von = filter.DatumVon;
            _bis = filter.DatumBis == default(DateTime) ? DateTime.MaxValue : filter.DatumBis;
            VortraegeAnlegen();
        }

        private Datenbestand Bestand => _wg.Bestand;

        /// <summary>Vortragsbewegungen gelten am Vortag des Wirtschaftsjahres, gehören aber zu ihm.</summary>
        private static DateTime Stichtag(Bewegung b) => b.Typ == BuchungTyp.Vortrag ? b.Datum.AddDays(1) : b.Datum;

        public List<Bewegung> Liste => Bestand.Kinder("Bew", _wg.Variante).Select(Bewegung.Erzeugen)
            .Where(b => Stichtag(b) >= _von && Stichtag(b) <= _bis && (!_filter.Typ.HasValue || b.Typ == _filter.Typ.Value))
            .OrderBy(b => b.Datum).ThenBy(b => b.Datensatz.Id).ToList();

        private void VortraegeAnlegen()
        {
            if (_wg.Stamm["AnschaffungsDatum"] == null)
                return;
            var projekt = new AnlProjekt(Bestand, _wg.Stamm.Mandant);
            foreach (var wj in projekt.Jahre.Where(w => w.Ende >= _von && w.Beginn <= _bis))
            {
                var abgang = _wg.GetAbgangsDatum();
                // Ohne Vorjahr in der Engine gibt es nichts vorzutragen: die Werte des Jahres kommen dann allein vom Import.
                var vorjahr = projekt.FindWJ(wj.Beginn.AddDays(-1));
                if (vorjahr == null || _wg.GetAnschaffungsDatum() >= wj.Beginn || (abgang.HasValue && abgang.Value < wj.Beginn)
                    || Bestand.Kinder("Bew", _wg.Variante).Any(s => s.Get<BuchungTyp>("Typ") == BuchungTyp.Vortrag && s.Get<DateTime>("Datum") == wj.Beginn.AddDays(-1)))
                    continue;
                var satz = Bestand.Neu("Bew", _wg.Variante.Mandant, _wg.Variante.Id);
                satz.Set("Typ", BuchungTyp.Vortrag);
                satz.Set("Datum", wj.Beginn.AddDays(-1));
                var akhk = _wg.GetWert(Wirtschaftsgut.Wert("AKHK_WJ_ENDE", "AKHK_Ende"), vorjahr);
                satz.Set("BetragAKHK", akhk);
                satz.Set("BetragAfA", _wg.Variante[Satz.JeJahr("Wert." + Wirtschaftsgut.Wert("BUCHWERT", "Buchwert_Ende"), vorjahr.Beginn)] != null
                    ? akhk - _wg.GetWert(Wirtschaftsgut.Wert("BUCHWERT", "Buchwert_Ende"), vorjahr) : _wg.GetWert(Wirtschaftsgut.Wert("AFA_BETRAG_WJ", "AfA_Ende"), vorjahr));
            }
        }

        private Satz NeuerSatz(BuchungTyp typ, DateTime datum)
        {
            var satz = new Satz { Art = "Bew", Mandant = _wg.Variante.Mandant, Eltern = _wg.Variante.Id };
            satz.Set("Typ", typ);
            satz.Set("Datum", datum);
            return satz;
        }

        public int CreateBewegung(BuchungTyp typ, DateTime datum, out IBewegung bewegung)
        {
            bewegung = Bewegung.Erzeugen(NeuerSatz(typ, datum));
            return 0;
        }

        public int CreateBewegung(BuchungTyp typ, DateTime datum, decimal betrag, decimal betragAfA, decimal betragSAfA, out IBewegung bewegung)
        {
            CreateBewegung(typ, datum, out bewegung);
            bewegung.BetragAKHK = betrag;
            bewegung.BetragAfA = betragAfA;
            bewegung.BetragSAfA = betragSAfA;
            return 0;
        }

        public int CreateUmbuchung(BuchungTyp typ, DateTime datum, decimal betrag, decimal betragAfA, IWirtschaftsgut gegenWg, out IBewegung bewegung)
        {
            CreateBewegung(typ, datum, betrag, betragAfA, 0m, out bewegung);
            ((Bewegung)bewegung).Datensatz.Set("GegenWg", (gegenWg as Wirtschaftsgut)?.Id);
            return 0;
        }

        public int CreateFoerderung(DateTime datum, ulong foerderGeber, out IBewegungFoerderung foerderung)
        {
            var satz = NeuerSatz(Enum.TryParse("Foerderung", out BuchungTyp typ) ? typ : BuchungTyp.Zuschuss, datum);
            satz.Set("Foerdergeber", foerderGeber);
            foerderung = new BewegungFoerderung(satz);
            return 0;
        }

        /// <summary>
        /// Nimmt eine neue Bewegung auf und schreibt ihre Listen in den Satz. Eine Förderung im
        /// Vortrag oder als Bewegung legt den Sonderposten des Fördergebers an.
        /// </summary>
        public int SaveBewegung(IBewegung bewegung)
        {
            var bew = bewegung as Bewegung;
            if (bew == null)
                return -1;
            if (bew.Datensatz.Id == 0)
                Bestand.Aufnehmen(bew.Datensatz);
            bew.ListenSchreiben();
            var geber = bew.Foerderungen.Select(f => f.NummerFoerdergeber).ToList();
            if (bew.Datensatz["Foerdergeber"] != null)
                geber.Add(bew.FoerdergeberNummer);
            foreach (var nummer in geber.Where(n => _wg.GetSonderpostenVerwaltung().Find(SonderPostenArt.Foerderung, n) == null))
            {
                var sopo = Bestand.Neu("SoPo", _wg.Variante.Mandant, _wg.Variante.Id);
                sopo.Set("Art", SonderPostenArt.Foerderung);
                sopo.Set("Nummer", nummer);
            }
            if (!Bestand.InTransaktion)
                Bestand.Speichern();
            return 0;
        }

        public int DeleteBewegung(IBewegung bewegung)
        {
            var satz = (bewegung as Bewegung)?.Datensatz;
            if (satz == null || satz.Id == 0)
                return -1;
            Bestand.Loeschen(satz);
            return 0;
        }

        public IEnumerator GetEnumerator() => Liste.GetEnumerator();
        public void Dispose() { }
    }

    /// <summary>Eine Bewegung; die Art der Buchung bestimmt, als welche Schnittstelle sie erscheint.</summary>
    public class Bewegung : IBewegung
    {
        private List<VortragAKHKAbzug> _akhkAbzuege;
        private List<VortragFoerderung> _foerderungen;
        private VortragSonderAfA _sonderAfA;

        public Bewegung(Satz satz)
        {
            Datensatz = satz;
        }

        public static Bewegung Erzeugen(Satz satz)
        {
            if (satz["Foerdergeber"] != null)
                return new BewegungFoerderung(satz);
            switch (satz.Get<BuchungTyp>("Typ"))
            {
                case BuchungTyp.Vortrag: return new BewegungVortrag(satz);
                case BuchungTyp.Vollabgang:
                case BuchungTyp.Teilabgang: return new BewegungAbgang(satz);
                case BuchungTyp.Betriebspruefung: return new BewegungBetriebsPruefung(satz);
                default: return new Bewegung(satz);
            }
        }

        public Satz Datensatz { get; }
        public ulong LfdNr => Datensatz.Id;
        public DateTime Datum { get => Datensatz.Get<DateTime>("Datum"); set => Datensatz.Set("Datum", value); }
        public BuchungTyp Typ { get => Datensatz.Get<BuchungTyp>("Typ"); set => Datensatz.Set("Typ", value); }
        public BewegungStatus Status { get => Datensatz.Get<BewegungStatus>("Status"); set => Datensatz.Set("Status", value); }
        public string BuchungsText { get => Datensatz["BuchungsText"]; set => Datensatz.Set("BuchungsText", value); }
        public decimal BetragAKHK { get => Datensatz.Get<decimal>("BetragAKHK"); set => Datensatz.Set("BetragAKHK", value); }
        public decimal BetragAfA { get => Datensatz.Get<decimal>("BetragAfA"); set => Datensatz.Set("BetragAfA", value); }
        public decimal BetragSAfA { get => Datensatz.Get<decimal>("BetragSAfA"); set => Datensatz.Set("BetragSAfA", value); }

        public List<VortragAKHKAbzug> AKHKAbzuege => _akhkAbzuege ?? (_akhkAbzuege = ListeLesen<VortragAKHKAbzug>("AKHKAbzug"));
        public List<VortragFoerderung> Foerderungen => _foerderungen ?? (_foerderungen = ListeLesen<VortragFoerderung>("Foerderung"));
        public VortragSonderAfA VortragSonderAfA => _sonderAfA ?? (_sonderAfA = SonderAfALesen());

        public AfAAbgangEnum AfAAbgang { get => Datensatz.Get<AfAAbgangEnum>("AfAAbgang"); set => Datensatz.Set("AfAAbgang", value); }
        public bool AfAAbgangIndividuell { get => Datensatz.Get<bool>("AfAAbgangIndividuell"); set => Datensatz.Set("AfAAbgangIndividuell", value); }
        public AbgangErloesTyp VerkaufsErloesTyp { get => Datensatz.Get<AbgangErloesTyp>("VerkaufsErloesTyp"); set => Datensatz.Set("VerkaufsErloesTyp", value); }
        public decimal VerkaufsErloes { get => Datensatz.Get<decimal>("VerkaufsErloes"); set => Datensatz.Set("VerkaufsErloes", value); }
        public ulong FoerdergeberNummer => Datensatz.Get<ulong>("Foerdergeber");

        #region Listen im Satz als Texte "Name=Wert;..."

        private List<T> ListeLesen<T>(string name) where T : new()
        {
            var liste = new List<T>();
            for (var i = 0; Datensatz[name + "." + i] != null; i++)
            {
                var obj = new T();
                foreach (var teil in Datensatz[name + "." + i].Split(';'))
                {
                    var kv = teil.Split('=');
                    var p = typeof(T).GetProperty(kv[0]);
                    var typ = Nullable.GetUnderlyingType(p.PropertyType) ?? p.PropertyType;
                    var text = Uri.UnescapeDataString(kv[1]);
                    p.SetValue(obj, text.Length == 0 ? null : typ.IsEnum ? Enum.Parse(typ, text) : System.Convert.ChangeType(text, typ, CultureInfo.InvariantCulture));
                }
                liste.Add(obj);
            }
            return liste;
        }

        private void ListeSchreiben<T>(string name, IEnumerable<T> liste)
        {
            foreach (var key in Datensatz.Werte.Keys.Where(k => k.StartsWith(name + ".", StringComparison.Ordinal)).ToList())
                Datensatz.Werte.Remove(key);
            var i = 0;
            foreach (var obj in liste)
                Datensatz[name + "." + i++] = string.Join(";", typeof(T).GetProperties().Where(p => p.CanWrite && !typeof(IList).IsAssignableFrom(p.PropertyType))
                    .Select(p => p.Name + "=" + Uri.EscapeDataString(System.Convert.ToString(p.GetValue(obj), CultureInfo.InvariantCulture) ?? "")));
        }

        private VortragSonderAfA SonderAfALesen()
        {
            var safa = ListeLesen<VortragSonderAfA>("SonderAfA").FirstOrDefault() ?? new VortragSonderAfA();
            safa.JahresWerte = (Datensatz["SonderAfA.JahresWerte"] ?? "").Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(t => decimal.Parse(t, CultureInfo.InvariantCulture)).ToList();
            return safa;
        }

        internal void ListenSchreiben()
        {
            if (_akhkAbzuege != null)
                ListeSchreiben("AKHKAbzug", _akhkAbzuege);
            if (_foerderungen != null)
                ListeSchreiben("Foerderung", _foerderungen);
            if (_sonderAfA != null)
            {
                ListeSchreiben("SonderAfA", new[] { _sonderAfA });
                Datensatz["SonderAfA.JahresWerte"] = string.Join(";", _sonderAfA.JahresWerte.Select(w => w.ToString(CultureInfo.InvariantCulture)));
            }
        }

        #endregion

        public void Dispose() { }
    }

    public class BewegungVortrag : Bewegung, IBewegungVortrag
    {
        public BewegungVortrag(Satz satz) : base(satz) { }
        decimal IBewegungVortrag.VortragTeilwertAfA { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        decimal IBewegungVortrag.VortragAKHKAbzug { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
    }

    public class BewegungAbgang : Bewegung, IBewegungAbgang
    {
        public BewegungAbgang(Satz satz) : base(satz) { }
    }

    public class BewegungBetriebsPruefung : Bewegung, IBewegungBetriebsPruefung
    {
        public BewegungBetriebsPruefung(Satz satz) : base(satz) { }
    }

    public class BewegungFoerderung : Bewegung, IBewegungFoerderung
    {
        public BewegungFoerderung(Satz satz) : base(satz) { }
    }
}
