// Stand-in for the native engine's reconciliation of the asset register with the ledger (the
// AbstimmProgrammFibu that AuswertungsFactory loads): per asset account of the period, the asset side
// (book value at the start, additions, disposals and depreciation, end) against the account's
// bookings in the client's bookkeeping (stubs/WeldeVia), each difference with its cause and the
// actions that remove it. Movements and bookings are linked through the booking's Guid.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Dorrinex.Business.Anl.Auswertungen;
using Dorrinex.Framework.Base;
using WeldeVia.Definitions.Anl;
using weldevia;
using Aktion = Dorrinex.Business.Anl.Auswertungen.FibuAbstimmAktion.eAktion;
using ViewType = Dorrinex.Business.Anl.Auswertungen.AbstimmProgrammFibuUrsache.eViewType;

namespace Dorrinex.Cli.Anl
{
    public class CliAbstimmProgrammFibu : AbstimmProgrammFibu
    {
        private static readonly string[] Zugaenge = { "DirekterZugang", "Zugang", "Vollzugang", "Teilzugang", "Nachbelastung" };
        private static readonly string[] Abgaenge = { "Vollabgang", "Teilabgang" };
        private readonly AnlFibuDaten _daten;

        /// <summary>Zeitraum ist das aktuelle Jahr des aktuellen Mandanten, Variante seine steuerrechtliche.</summary>
        public CliAbstimmProgrammFibu()
        {
            _daten = AnlFibuDaten.Oeffnen();
            var wj = _daten?.AktuellesJahr;
            if (wj == null)
                return;
            RepDescription.ZeitraumVon = RepDescription.WirtschaftsjahrBeginn = wj.Beginn;
            RepDescription.ZeitraumBis = RepDescription.WirtschaftsjahrEnde = wj.Ende;
            RepDescription.AfAVariante = (ulong)_daten.StandardVariante;
        }

        private int Variante => RepDescription.AfAVariante > 0 ? (int)RepDescription.AfAVariante : _daten.StandardVariante;

        /// <summary>Die Varianten des Auswertungskreises, mit 0 alle.</summary>
        public override List<AfAVariante> GetAfAVarianten(int auswertungsKreis)
        {
            int standard = _daten.StandardVariante;
            return _daten.Varianten.Where(v => auswertungsKreis == 0 || v.Get<int>("Auswertungskreis") == auswertungsKreis)
                .Select(v => new AfAVariante
                {
                    Nummer = v.Get<int>("Nummer"),
                    Bezeichnung = v["Bezeichnung"],
                    IsStandard = v.Get<int>("Nummer") == standard,
                    AuswertungsKreis = v.Get<int>("Auswertungskreis"),
                    AbgeschlossenBis = v.Get<DateTime?>("AbgeschlossenBis"),
                }).ToList();
        }

        public override void Refresh(bool analyze)
        {
            if (analyze || Data.Count == 0)
                AnalyzeContent();
        }

        private IEnumerable<Satz> Anlagenkonten()
        {
            var konten = _daten.Bestand.Alle("FibuKonto", _daten.Mandant).Where(k => k.Get<bool>("Anlagenkonto")).OrderBy(k => k.Get<double>("Nummer"));
            var r = RepDescription;
            switch (r.SelectionMode)
            {
                case ReportDescription.eSelectType.Liste:
                    var liste = (r.SelectListe ?? "").Split(new[] { ',', ';', ' ' }, StringSplitOptions.RemoveEmptyEntries).ToList();
                    return konten.Where(k => liste.Contains(k["Nummer"]));
                case ReportDescription.eSelectType.Von:
                    double von = double.TryParse(r.SelectVon, out var v) ? v : 0, bis = double.TryParse(r.SelectBis, out var b) ? b : double.MaxValue;
                    return konten.Where(k => k.Get<double>("Nummer") >= von && k.Get<double>("Nummer") <= bis);
                default:
                    return konten;
            }
        }

        private bool ImZeitraum(DateTime datum) => datum >= RepDescription.ZeitraumVon && datum <= RepDescription.ZeitraumBis;

        /// <summary>Die Bewegungen (Zugänge, Abgänge) der Wirtschaftsgüter des Kontos im Zeitraum.</summary>
        private List<CliAnlBewegung> Bewegungen(AnlWj wj, double konto) =>
            _daten.Wirtschaftsgueter(wj, Variante).Where(w => w.FibuKonto == konto)
                .SelectMany(w => _daten.Bestand.Kinder("Bew", w.Variante).Where(b => Zugaenge.Concat(Abgaenge).Contains(b["Typ"]) && ImZeitraum(b.Get<DateTime>("Datum")))
                    .Select(b => new CliAnlBewegung(w, b))).ToList();

        /// <summary>Die Buchungszeilen des Kontos im Zeitraum, ohne Eröffnungs- und AfA-Buchungen.</summary>
        private List<CliFibuBuchung> Buchungen(double konto, bool alle = false) =>
            _daten.FibuBuchungen().SelectMany(b => _daten.Bestand.Kinder("FibuBuchungsDetail", b).Where(z => z.Get<double>("KontoNr") == konto)
                    .Select(z => new CliFibuBuchung(b, z)))
                .Where(f => alle || (!f.Satz.Get<bool>("Eroeffnung") && !f.IsHerkunftAnl && ImZeitraum(f.Datum))).ToList();

        public override void AnalyzeContent()
        {
            Data = new List<AbstimmProgrammFibuLine>();
            var wj = (AnlWj)_daten.Projekt.FindWJ(RepDescription.ZeitraumVon);
            if (wj == null)
                return;
            var posten = _daten.Posten(wj, Variante);
            foreach (var konto in Anlagenkonten())
            {
                double nummer = konto.Get<double>("Nummer");
                string name = nummer + " " + AnlFibuDaten.Bezeichnung(konto);
                var wgs = _daten.Wirtschaftsgueter(wj, Variante).Where(w => w.FibuKonto == nummer).ToList();
                var bewegungen = Bewegungen(wj, nummer);
                var kontoPosten = posten.Where(p => p.AnlagenKonto == nummer).ToList();
                var anl = new AbstimmProgrammFibuLine
                {
                    Id = Data.Count, Herkunft = "Anl", FibuKontoNummer = nummer, FibuKonto = name,
                    BWAnfang = (double)wgs.Sum(w => w.GetWert(AnlWert.Buchwert_Beginn, wj)),
                    BWZugang = (double)bewegungen.Where(b => b.Zugang).Sum(b => b.BetragAKHK),
                    BWAbgang = (double)(bewegungen.Where(b => !b.Zugang).Sum(b => b.BetragAKHK) + kontoPosten.Sum(p => p.Betrag)),
                };
                anl.BWEnde = anl.BWAnfang + anl.BWZugang - anl.BWAbgang;
                var zeilen = Buchungen(nummer, true).Where(f => f.Satz.Get<bool>("Eroeffnung") || f.Datum <= RepDescription.ZeitraumBis).ToList();
                var fibu = new AbstimmProgrammFibuLine
                {
                    Id = Data.Count + 1, Herkunft = "Fibu", FibuKontoNummer = nummer, FibuKonto = name,
                    BWAnfang = zeilen.Where(f => f.Satz.Get<bool>("Eroeffnung") || f.Datum < RepDescription.ZeitraumVon).Sum(f => f.Betrag),
                    BWZugang = zeilen.Where(f => !f.Satz.Get<bool>("Eroeffnung") && ImZeitraum(f.Datum) && f.Betrag > 0).Sum(f => f.Betrag),
                    BWAbgang = -zeilen.Where(f => !f.Satz.Get<bool>("Eroeffnung") && ImZeitraum(f.Datum) && f.Betrag < 0).Sum(f => f.Betrag),
                };
                fibu.BWEnde = fibu.BWAnfang + fibu.BWZugang - fibu.BWAbgang;
                anl.Ursachen = Ursachen(bewegungen, Buchungen(nummer), kontoPosten);
                if (!RepDescription.NurDifferenzen || anl.HasDetails || Math.Round(anl.BWEnde - fibu.BWEnde, 2) != 0)
                {
                    Data.Add(anl);
                    Data.Add(fibu);
                }
            }
        }

        private static AbstimmProgrammFibuUrsache Ursache(string caption, ViewType typ, params Aktion[] aktionen) => new AbstimmProgrammFibuUrsache
        {
            Caption = caption, ViewType = typ, Aktionen = aktionen.Select(a => new FibuAbstimmAktion(a)).ToList(),
        };

        private static List<FibuAbstimmAktion> Aktionen(params Aktion[] aktionen) => aktionen.Select(a => new FibuAbstimmAktion(a)).ToList();

        /// <summary>
        /// Paare aus verknüpften (oder gleich datierten, gleich hohen) Bewegungen und Buchungen; was übrig
        /// bleibt oder abweicht, ist eine Differenz. Die AfA des Jahres fehlt in der Fibu, solange sie nicht
        /// verbucht ist, und weicht ab, wenn die verbuchte Buchung fehlt oder einen anderen Betrag trägt.
        /// </summary>
        private List<AbstimmProgrammFibuUrsache> Ursachen(List<CliAnlBewegung> bewegungen, List<CliFibuBuchung> buchungen, List<AfAPosten> posten)
        {
            var nurAnl = Ursache("Bewegungen ohne Buchung in der Finanzbuchhaltung", ViewType.DifferenzNurAnl);
            var nurFibu = Ursache("Buchungen ohne Bewegung in der Anlagenbuchhaltung", ViewType.DifferenzNurFibu);
            var betrag = Ursache("Verknüpfte Bewegungen und Buchungen mit abweichendem Betrag", ViewType.DifferenzFibuAnl);
            var periode = Ursache("Verknüpfte Bewegungen und Buchungen in abweichender Buchungsperiode", ViewType.DifferenzFibuAnl);
            var afa = Ursache("Abschreibung nicht an die Finanzbuchhaltung übergeben", ViewType.DifferenzNurAnl, Aktion.AfaVerbuchen);
            // zurückgesetzt wird ab dem Datum einer Buchung: die Aktion steht an den Einzelzeilen
            var afaAlt = Ursache("Übergebene Abschreibung weicht von der Anlagenbuchhaltung ab", ViewType.DifferenzNurAnl);
            var offen = buchungen.ToList();
            foreach (var bew in bewegungen)
            {
                var buchung = offen.FirstOrDefault(f => f.Guid == bew.FibuGuid && bew.FibuGuid != null)
                              ?? (bew.FibuGuid == null ? offen.FirstOrDefault(f => !f.IsGuidInAnlVerwendet && f.Datum == bew.Datum && f.Betrag == bew.Vorzeichen * bew.Betrag) : null);
                if (buchung == null)
                {
                    nurAnl.Details.Add(new CliAbstimmDetailLine(bew, null, Aktionen(Aktion.BewegungMitBuchungVerknuepfen, Aktion.BewegungAnpassen, Aktion.BewegungLoeschen)));
                    continue;
                }
                offen.Remove(buchung);
                if (Math.Round(buchung.Betrag - bew.Vorzeichen * bew.Betrag, 2) != 0)
                    betrag.Details.Add(new CliAbstimmDetailLine(bew, buchung, Aktionen(Aktion.BewegungAnpassen, Aktion.BuchungEditieren, Aktion.BewegungVerknuepfungAufheben)));
                else if (buchung.Datum.Month != bew.Datum.Month || buchung.Datum.Year != bew.Datum.Year)
                    periode.Details.Add(new CliAbstimmDetailLine(bew, buchung, Aktionen(Aktion.KorrigiereBuchungsperiode, Aktion.BewegungVerknuepfungAufheben)));
            }
            foreach (var buchung in offen)
                nurFibu.Details.Add(new CliAbstimmDetailLine(null, buchung, Aktionen(Aktion.BuchungMitBewegungVerknuepfen, Aktion.BewegungNeuErfassen, Aktion.BuchungEditieren)));
            foreach (var p in posten.Where(p => p.Wg != null))
            {
                var satz = p.Verbucht == null ? null : _daten.FibuBuchung(p.BuchungsGuid);
                if (p.Verbucht == null && p.Error == null)
                    afa.Details.Add(new CliAbstimmDetailLine(p, RepDescription.ZeitraumBis, Aktionen(Aktion.AfaVerbuchen)));
                else if (p.Verbucht != null && (satz == null || p.Verbucht != p.Betrag))
                    afaAlt.Details.Add(new CliAbstimmDetailLine(p, p.VerbuchtAm.Value, Aktionen(Aktion.AfaZuruecksetzen)));
            }
            return new[] { nurAnl, nurFibu, betrag, periode, afa, afaAlt }.Where(u => u.Details.Count > 0).ToList();
        }

        #region Aktionen

        public override void StartAbschreibungBuchen(DateTime bis) => new CliAfAVerbuchLauf(_daten, bis, Variante, false).Starten();

        public override void StartAbschreibungZuruecksetzen(DateTime ab) => new CliAfAVerbuchLauf(_daten, ab, Variante, true).Starten();

        /// <summary>Die Buchungsmaske der Fibu zeigt das Kontenblatt des Kontos beim Buchungsdatum.</summary>
        public override void StarteBuchungsmaske(AbstimmProgrammFibuDetailLine line, bool bearbeiten)
        {
            var d = (CliAbstimmDetailLine)line;
            ApplicationFactory.Application.HandleLink(string.Format(CultureInfo.InvariantCulture, "dorrinex://Fibu ?mandant={0}?Kontenblattinfo={1};{2:dd.MM.yyyy};{3}?bearbeiten={4}",
                _daten.Mandant, d.Konto, d.FibuDatum, d.Buchung?.BuchungsNr, bearbeiten ? 1 : 0));
        }

        public override void StarteBewegungBearbeiten(AbstimmProgrammFibuDetailLine line) => ZeigeBewegung(line);

        /// <summary>Das Wirtschaftsgut (bei einer Buchung ohne Bewegung das Konto) in der Anlagenbuchhaltung, Reiter Bewegungen.</summary>
        public override void StarteBewegungErfassen(AbstimmProgrammFibuDetailLine line) => ZeigeBewegung(line);

        public override void ZeigeBewegung(AbstimmProgrammFibuDetailLine line)
        {
            var d = (CliAbstimmDetailLine)line;
            var wg = d.Bewegung?.Wg ?? d.Posten?.Wg;
            ApplicationFactory.Application.HandleLink(string.Format(CultureInfo.InvariantCulture,
                "anl://wgut?konto={0}&anlkonto={1}&zusatznr={2}&wgid={3}&afavar={4}&von={5:dd.MM.yyyy}&bis={6:dd.MM.yyyy}&reiterbewegungen=1&bewegung={7}&bewegungbuschl={8}&bewegungdatum={9:dd.MM.yyyy}",
                d.Konto, wg?.Nummer, wg?.ZusatzNummer, wg?.Id, Variante, RepDescription.ZeitraumVon, RepDescription.ZeitraumBis,
                d.Bewegung?.Satz.Id, d.AnlBuchSchl, d.HasAnlData ? d.AnlDatum : d.FibuDatum));
        }

        public override int BewegungLoeschen(AbstimmProgrammFibuDetailLine line)
        {
            var bew = (line as CliAbstimmDetailLine)?.Bewegung;
            if (bew == null || !_daten.Bestand.Saetze.Contains(bew.Satz))
                return -1;
            _daten.Bestand.Loeschen(bew.Satz);
            _daten.Bestand.Speichern();
            return 0;
        }

        public override int VerknuepfeAnlBewegungMitFibuBuchung(AbstimmProgrammFibuDetailLine line, Dorrinex.Business.Anl.Auswertungen.FibuBuchung buchung) =>
            Verknuepfen((line as CliAbstimmDetailLine)?.Bewegung, buchung as CliFibuBuchung);

        public override int VerknuepfeFibuBuchungMitAnlBewegung(AbstimmProgrammFibuDetailLine line, AnlBewegung bewegung) =>
            Verknuepfen(bewegung as CliAnlBewegung, (line as CliAbstimmDetailLine)?.Buchung);

        private int Verknuepfen(CliAnlBewegung bewegung, CliFibuBuchung buchung)
        {
            if (bewegung == null || buchung == null)
                return -1;
            foreach (var alt in _daten.Bestand.Saetze.Where(s => s.Art == "Bew" && s["FibuGuid"] == buchung.Guid).ToList())
                alt["FibuGuid"] = null;
            bewegung.Satz["FibuGuid"] = buchung.Guid;
            buchung.Buchung.Set("AnlBewegung", bewegung.Satz.Id);
            _daten.Bestand.Speichern();
            return 0;
        }

        public override int VerknuepfungAnlBewegungAufheben(AbstimmProgrammFibuDetailLine line)
        {
            var d = line as CliAbstimmDetailLine;
            if (d?.Bewegung?.FibuGuid == null)
                return -1;
            var buchung = _daten.FibuBuchung(d.Bewegung.FibuGuid);
            buchung?.Set("AnlBewegung", null);
            d.Bewegung.Satz["FibuGuid"] = null;
            _daten.Bestand.Speichern();
            return 0;
        }

        /// <summary>Die Bewegung erhält das Datum der verknüpften Buchung.</summary>
        public override int KorrigiereAnlBuchungsperiode(AbstimmProgrammFibuDetailLine line)
        {
            var d = line as CliAbstimmDetailLine;
            if (d?.Bewegung == null || d.Buchung == null)
                return -1;
            d.Bewegung.Satz.Set("Datum", d.Buchung.Datum);
            _daten.Bestand.Speichern();
            return 0;
        }

        /// <summary>Die Buchungen des Kontos im Zeitraum, die noch keiner Bewegung zugeordnet sind.</summary>
        public override IEnumerable<Dorrinex.Business.Anl.Auswertungen.FibuBuchung> GetFibuBuchungen(double fibuKonto, AbstimmProgrammFibuDetailLine line)
        {
            var verknuepft = new HashSet<string>(_daten.Bestand.Saetze.Where(s => s.Art == "Bew" && s["FibuGuid"] != null).Select(s => s["FibuGuid"]));
            return Buchungen(fibuKonto).Where(b => !verknuepft.Contains(b.Guid)).ToList();
        }

        /// <summary>Die Bewegungen des Kontos im Zeitraum, die noch mit keiner Buchung verknüpft sind.</summary>
        public override List<AnlBewegung> GetAnlBewegungen(double fibuKonto, AbstimmProgrammFibuDetailLine line)
        {
            var wj = (AnlWj)_daten.Projekt.FindWJ(RepDescription.ZeitraumVon);
            return wj == null ? new List<AnlBewegung>() : Bewegungen(wj, fibuKonto).Where(b => b.FibuGuid == null).Cast<AnlBewegung>().ToList();
        }

        #endregion
    }

    public class CliAnlBewegung : AnlBewegung
    {
        public CliAnlBewegung(Wirtschaftsgut wg, Satz satz)
        {
            Wg = wg;
            Satz = satz;
            Betrag = (double)satz.Get<decimal>("BetragAKHK");
            Datum = satz.Get<DateTime>("Datum");
            NegativesAV = wg.IsNegativ();
            AfAVariante = wg.BuchungsKreisOderVariante.ToString(CultureInfo.InvariantCulture);
            Wirtschaftsgut = wg.Nummer + " " + wg.GetBezeichnung();
            BuchSchl = satz["Typ"];
            BuchungsText = satz["BuchungsText"];
        }

        public Wirtschaftsgut Wg { get; }
        public Satz Satz { get; }
        public decimal BetragAKHK => Satz.Get<decimal>("BetragAKHK");
        public bool Zugang => !new[] { "Vollabgang", "Teilabgang" }.Contains(Satz["Typ"]);
        /// <summary>Ein Zugang steht im Soll des Anlagenkontos, ein Abgang im Haben.</summary>
        public int Vorzeichen => Zugang ? 1 : -1;
        public string FibuGuid => Satz["FibuGuid"];
    }

    public class CliFibuBuchung : Dorrinex.Business.Anl.Auswertungen.FibuBuchung
    {
        public CliFibuBuchung(Satz buchung, Satz zeile)
        {
            Buchung = buchung;
            Satz = buchung;
            Zeile = zeile;
            Betrag = (double)zeile.Get<decimal>("Betrag");
            Datum = buchung.Get<DateTime>("BelegDatum");
            LeistungsDatum = buchung.Get<DateTime?>("LeistungsDatum");
            IsHerkunftAnl = buchung.Get<bool>("HerkunftAnl");
            IsGuidInAnlVerwendet = buchung["AnlBewegung"] != null;
            Fibukonto = zeile["KontoNr"];
            BuchungsPeriode = buchung.Get<int>("Monat").ToString("00", CultureInfo.InvariantCulture) + "." + buchung["Jahr"];
            Buchungstext = zeile["Buchungstext"];
            Buchungskreis = "";
        }

        public Satz Buchung { get; }
        public Satz Satz { get; }
        public Satz Zeile { get; }
        public string Guid => Buchung["Guid"];
        public ulong BuchungsNr => Buchung.Get<ulong>("BuchungsNr");
    }

    public class CliAbstimmDetailLine : AbstimmProgrammFibuDetailLine
    {
        internal CliAbstimmDetailLine(CliAnlBewegung bewegung, CliFibuBuchung buchung, List<FibuAbstimmAktion> aktionen)
        {
            Bewegung = bewegung;
            Buchung = buchung;
            Aktionen = aktionen;
            Details = new List<AbstimmProgrammFibuDetailLine>();
            if (bewegung != null)
            {
                HasAnlData = true;
                Konto = bewegung.Wg.FibuKonto;
                AnlDatum = bewegung.Datum;
                AnlBetrag = bewegung.Betrag;
                AnlIsNegativesAV = bewegung.NegativesAV;
                AnlWirtschaftsgut = bewegung.Wirtschaftsgut;
                AnlBuchSchl = bewegung.BuchSchl;
                AnlBuchungstext = bewegung.BuchungsText;
            }
            if (buchung != null)
            {
                HasFibuData = true;
                Konto = double.Parse(buchung.Fibukonto, CultureInfo.InvariantCulture);
                FibuDatum = buchung.Datum;
                FibuBetrag = buchung.Betrag;
                LeistungsDatum = buchung.LeistungsDatum;
                FibuBuchungstext = buchung.Buchungstext;
                Buchungskreis = buchung.Buchungskreis;
            }
        }

        internal CliAbstimmDetailLine(AfAPosten posten, DateTime datum, List<FibuAbstimmAktion> aktionen)
        {
            Posten = posten;
            Aktionen = aktionen;
            Details = new List<AbstimmProgrammFibuDetailLine>();
            HasAnlData = true;
            Konto = posten.AnlagenKonto;
            AnlDatum = datum;
            AnlBetrag = -(double)(posten.Verbucht ?? posten.Betrag);
            AnlWirtschaftsgut = posten.Wg.Nummer + " " + posten.Wg.GetBezeichnung();
            AnlBuchSchl = posten.Bewegung.ToString();
            AnlBuchungstext = posten.Text;
        }

        internal CliAnlBewegung Bewegung { get; }
        internal CliFibuBuchung Buchung { get; }
        internal AfAPosten Posten { get; }
        internal double Konto { get; }
    }
}
