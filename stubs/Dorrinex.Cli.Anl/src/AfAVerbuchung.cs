// Stand-in for the native engine's AfA posting to the ledger (004's CliAfAVerbuchAnalyzer over
// TAutomatBuchungen): the year's depreciation of each asset (and the §7g(2) reductions of the IABs)
// of an AfA variant, posted through the account mapping as "FibuBuchung" records of the client's
// bookkeeping (stubs/WeldeVia), grouped by account, contra account, cost centre and text, split by
// asset and by IAB. What was posted is kept on the asset variant (or IAB) record per fiscal year.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Dorrinex.Business.Anl.Auswertungen;
using Dorrinex.Business.Anl.FibuAnbindung;
using WeldeVia.Definitions;
using WeldeVia.Definitions.Anl;
using weldevia;

namespace Dorrinex.Cli.Anl
{
    /// <summary>Die Daten eines Mandanten, auf denen AfA-Verbuchung und Abstimmung rechnen.</summary>
    internal sealed class AnlFibuDaten
    {
        internal readonly Datenbestand Bestand;
        internal readonly ulong Mandant;
        internal readonly AnlProjekt Projekt;
        private CliAnlFibuZuordnungsManager _zuordnungen;

        private AnlFibuDaten(Datenbestand bestand, ulong mandant)
        {
            Bestand = bestand;
            Mandant = mandant;
            Projekt = new AnlProjekt(bestand, mandant);
        }

        /// <summary>Der aktuelle Mandant des Rahmenprogramms, sonst der, mit dem zuletzt gearbeitet wurde.</summary>
        internal static AnlFibuDaten Oeffnen()
        {
            var library = ResourceConnection.ConnectToLibrary(ResourceConnection.ConnectionType.DORRINEX, "", "") as BOLibrary;
            if (library == null)
                return null;
            return new AnlFibuDaten(library.Bestand, Dorrinex.Business.Global.Base.MandantFactory.CurrentMandantNr ?? library.Bestand.AktuellerMandant);
        }

        /// <summary>Das offene Jahr, in dem heute liegt, sonst das letzte Jahr.</summary>
        internal AnlWj AktuellesJahr => (AnlWj)Projekt.FindWJ(DateTime.Today) ?? Projekt.Jahre.LastOrDefault();

        internal IEnumerable<Satz> Varianten => Bestand.Alle("AfAVariante", Mandant).OrderBy(s => s.Get<int>("Nummer"));

        internal int StandardVariante => AktuellesJahr?.GetSteuerrechtlicheAfAVariante() ?? 1;

        internal List<Wirtschaftsgut> Wirtschaftsgueter(AnlWj wj, int variante) =>
            new WirtschaftsgutVerwaltung(Bestand, wj).Cast<Wirtschaftsgut>().Where(w => w.BuchungsKreisOderVariante == variante).ToList();

        /// <summary>
        /// Die AfA des Jahres: ein gesetzter Wert "Buchwert_Abschreibung" gilt, sonst linear aus den AK/HK
        /// und der Nutzungsdauer, monatsgenau ab Abschreibungsbeginn bzw. bis zum Abgang, höchstens der Buchwert.
        /// </summary>
        internal static decimal JahresAfA(Wirtschaftsgut wg, AnlWj wj)
        {
            var gesetzt = wg.Variante.Get<decimal?>(Satz.JeJahr("Wert." + AnlWert.Buchwert_Abschreibung, wj.Beginn));
            if (gesetzt.HasValue)
                return gesetzt.Value;
            uint nutzdauer = wg.GetNutzdauer();
            if (nutzdauer == 0)
                return 0m;
            decimal akhk = wg.GetWert(AnlWert.AKHK_Beginn, wj) + wg.GetWert(AnlWert.AKHK_Zugang, wj);
            decimal buchwert = wg.GetWert(AnlWert.Buchwert_Beginn, wj) + wg.GetWert(AnlWert.AKHK_Zugang, wj) - wg.GetWert(AnlWert.AKHK_Abgang, wj);
            DateTime beginn = wg.GetAbschreibungsBeginn() > wj.Beginn ? wg.GetAbschreibungsBeginn() : wj.Beginn;
            DateTime ende = wg.GetAbgangsDatum() is DateTime abgang && abgang < wj.Ende ? abgang : wj.Ende;
            int monate = (ende.Year * 12 + ende.Month) - (beginn.Year * 12 + beginn.Month) + 1;
            if (monate <= 0)
                return 0m;
            decimal afa = Math.Round(akhk / nutzdauer * monate / 12m, 2, MidpointRounding.AwayFromZero);
            return Math.Max(0m, Math.Min(afa, buchwert));
        }

        /// <summary>Die Zuordnung des Mandanten (kombiniert über alle Ebenen) für die Bewegung und das Anlagenkonto.</summary>
        internal AnlFibuZuordnung Zuordnung(AnlEnums.Bewegung bewegung, double anlagenKonto)
        {
            if (_zuordnungen == null)
            {
                var mandant = Bestand.Alle("Mandant", Mandant).FirstOrDefault();
                _zuordnungen = new CliAnlFibuZuordnungsManager();
                _zuordnungen.Init((int)Mandant, mandant?.Get<int>("Kontenrahmen") ?? 0, mandant?.Get<int>("KontenrahmenVersion") ?? 0);
            }
            var alle = _zuordnungen.ZuordnungenKombiniert.Where(z => z.Bewegung == bewegung).ToList();
            return alle.FirstOrDefault(z => z.Zuordnung == anlagenKonto) ?? alle.FirstOrDefault(z => z.Zuordnung == 0);
        }

        internal Satz FibuKonto(double nummer) => Bestand.Alle("FibuKonto", Mandant).FirstOrDefault(k => k.Get<double>("Nummer") == nummer);

        internal static string Bezeichnung(Satz konto) => konto == null ? "" : konto["Bezeichnung"] ?? konto["Kurzbezeichnung"] ?? "";

        internal Satz FibuJahr(DateTime datum) => Bestand.Alle("FibuWj", Mandant)
            .FirstOrDefault(w => w.Get<DateTime>("Beginn") <= datum && datum <= w.Get<DateTime>("Ende"));

        internal IEnumerable<Satz> FibuBuchungen() => Bestand.Alle("FibuBuchung", Mandant);

        internal Satz FibuBuchung(string guid) => string.IsNullOrEmpty(guid) ? null : FibuBuchungen().FirstOrDefault(b => b["Guid"] == guid);

        /// <summary>Legt eine Buchung mit ihren zwei Zeilen (Soll Konto, Haben Gegenkonto) im Fibu-Jahr zum Datum an.</summary>
        internal Satz Buchen(DateTime datum, double konto, double gegenKonto, decimal betrag, string text)
        {
            var wj = FibuJahr(datum);
            if (wj == null)
                return null;
            var buchung = Bestand.Neu("FibuBuchung", Mandant, wj.Id);
            buchung.Set("BelegDatum", datum);
            buchung.Set("Jahr", datum.Year);
            buchung.Set("Monat", datum.Month);
            buchung.Set("BuchungsNr", FibuBuchungen().Max(b => b.Get<ulong>("BuchungsNr")) + 1);
            buchung.Set("BuchungsschluesselNr", 0);
            buchung.Set("Guid", Guid.NewGuid());
            foreach (var (k, g, b) in new[] { (konto, gegenKonto, betrag), (gegenKonto, konto, -betrag) })
            {
                var zeile = Bestand.Neu("FibuBuchungsDetail", Mandant, buchung.Id);
                zeile.Set("KontoNr", k);
                zeile.Set("GegenKontoNr", g);
                zeile.Set("Betrag", b);
                zeile.Set("Buchungstext", text);
            }
            return buchung;
        }

        /// <summary>Die zu verbuchenden Beträge des Jahres: die AfA je Wirtschaftsgut und die Kürzungen nach §7g(2) je IAB.</summary>
        internal List<AfAPosten> Posten(AnlWj wj, int variante)
        {
            var posten = new List<AfAPosten>();
            var wgs = Wirtschaftsgueter(wj, variante);
            foreach (var wg in wgs)
            {
                decimal afa = JahresAfA(wg, wj);
                if (afa != 0m)
                    posten.Add(new AfAPosten(this, wj, AnlEnums.Bewegung.AfA, wg.Variante, wg.FibuKonto, afa) { Wg = wg });
            }
            foreach (var iab in Bestand.Alle("IAB", Mandant))
            {
                decimal kuerzung = iab.Get(Satz.JeJahr("Wert." + Dorrinex.BusinessModel.Anl.AnlConnect.IabWert.IABAufl7g2, wj.Beginn), 0m);
                var wgId = Bestand.Kinder("IABAnschaffung", iab).Select(a => a.Get<ulong>("WgId")).FirstOrDefault(id => id != 0);
                var wg = wgs.FirstOrDefault(w => w.Id == wgId);
                if (kuerzung != 0m && wg != null)
                    posten.Add(new AfAPosten(this, wj, AnlEnums.Bewegung.IABAufloesung, iab, wg.FibuKonto, kuerzung) { Wg = wg, Iab = iab });
            }
            return posten;
        }
    }

    /// <summary>Ein zu verbuchender Betrag eines Wirtschaftsguts oder IABs; das Verbuchte steht am Träger je Jahr.</summary>
    internal sealed class AfAPosten
    {
        private readonly string _jahr;

        internal AfAPosten(AnlFibuDaten daten, AnlWj wj, AnlEnums.Bewegung bewegung, Satz traeger, double anlagenKonto, decimal betrag)
        {
            Bewegung = bewegung;
            Traeger = traeger;
            AnlagenKonto = anlagenKonto;
            Betrag = betrag;
            _jahr = wj.Beginn.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
            var zuordnung = daten.Zuordnung(bewegung, anlagenKonto);
            if (zuordnung == null)
            {
                string text = "";
                AnlEnums.GetBewegungstext(bewegung, ref text);
                Error = string.Format("Für die Bewegung \"{0}\" des Anlagenkontos {1} ist in der Programmverbindung kein Konto zugeordnet.", text, anlagenKonto);
                return;
            }
            Konto = zuordnung.Konto;
            GegenKonto = zuordnung.GegenKonto != 0 ? zuordnung.GegenKonto : anlagenKonto;
            Text = zuordnung.BuchungsText;
            foreach (var konto in new[] { Konto, GegenKonto }.Where(k => daten.FibuKonto(k) == null))
                Error = string.Format("Das Konto {0} ist in der Finanzbuchhaltung nicht angelegt.", konto);
        }

        internal AnlEnums.Bewegung Bewegung { get; }
        internal Satz Traeger { get; }
        internal Wirtschaftsgut Wg { get; set; }
        internal Satz Iab { get; set; }
        internal double AnlagenKonto { get; }
        internal decimal Betrag { get; }
        internal double Konto { get; }
        internal double GegenKonto { get; }
        internal string Text { get; } = "";
        internal string Error { get; }

        internal decimal? Verbucht => Traeger.Get<decimal?>("AfAVerbucht@" + _jahr);
        internal string BuchungsGuid => Traeger["AfABuchung@" + _jahr];
        internal DateTime? VerbuchtAm => Traeger.Get<DateTime?>("AfAVerbuchtAm@" + _jahr);

        internal void SetVerbucht(decimal? betrag, DateTime? am, string guid)
        {
            Traeger.Set("AfAVerbucht@" + _jahr, betrag);
            Traeger.Set("AfAVerbuchtAm@" + _jahr, am);
            Traeger["AfABuchung@" + _jahr] = guid;
        }

        internal ulong KostNummer(out string bezeichnung)
        {
            bezeichnung = "";
            return Wg != null && Wg.StammDaten.GetStammKostenStelle(KostKreis.Kostenstellen, out ulong nummer, out bezeichnung) ? nummer : 0;
        }
    }

    /// <summary>
    /// Ein Lauf der AfA-Verbuchung (verbuchen bis zu einem Datum oder zurücksetzen ab einem Datum): die
    /// Buchungen mit ihren Aufteilungen, die der Dialog zeigt, und ihre Ausführung im Datenbestand.
    /// </summary>
    public sealed class CliAfAVerbuchLauf
    {
        /// <summary>Der Lauf, den der Verbuchungsdialog gerade zeigt.</summary>
        internal static CliAfAVerbuchLauf Aktuell;

        private readonly AnlFibuDaten _daten;
        private readonly List<KeyValuePair<AfAVerbuchBuchung, List<AfAPosten>>> _gruppen = new List<KeyValuePair<AfAVerbuchBuchung, List<AfAPosten>>>();

        internal CliAfAVerbuchLauf(AnlFibuDaten daten, DateTime datum, int variante, bool zuruecksetzen)
        {
            _daten = daten;
            Datum = datum;
            Zuruecksetzen = zuruecksetzen;
            var wj = (AnlWj)daten.Projekt.FindWJ(datum);
            var posten = wj == null ? new List<AfAPosten>() : daten.Posten(wj, variante);
            if (!zuruecksetzen)
            {
                foreach (var gruppe in posten.Where(p => p.Verbucht == null).GroupBy(p => Tuple.Create(p.Konto, p.GegenKonto, p.KostNummer(out _), p.Text, p.Bewegung)))
                {
                    var buchung = Buchung(gruppe.ToList(), datum, gruppe.Select(p => p.Error).FirstOrDefault(e => e != null));
                    Buchungen.Add(buchung);
                    if (buchung.Error != null)
                        BuchungenFehlgeschlagen.Add(buchung);
                }
                return;
            }
            foreach (var gruppe in posten.Where(p => p.Verbucht != null && p.VerbuchtAm >= datum).GroupBy(p => p.BuchungsGuid ?? ""))
            {
                var satz = _daten.FibuBuchung(gruppe.Key);
                var buchung = Buchung(gruppe.ToList(), gruppe.First().VerbuchtAm.Value, null);
                buchung.Betrag = (double)gruppe.Sum(p => p.Verbucht.Value);
                (gruppe.Key.Length == 0 ? BuchungenMitAlterFibuAnbindung : satz == null ? BuchungenNichtGefundenInFibu : Buchungen).Add(buchung);
            }
        }

        internal DateTime Datum { get; }
        internal bool Zuruecksetzen { get; }
        public List<AfAVerbuchBuchung> Buchungen { get; } = new List<AfAVerbuchBuchung>();
        public List<AfAVerbuchBuchung> BuchungenFehlgeschlagen { get; } = new List<AfAVerbuchBuchung>();
        public List<AfAVerbuchBuchung> BuchungenNichtGefundenInFibu { get; } = new List<AfAVerbuchBuchung>();
        public List<AfAVerbuchBuchung> BuchungenMitAlterFibuAnbindung { get; } = new List<AfAVerbuchBuchung>();

        private AfAVerbuchBuchung Buchung(List<AfAPosten> posten, DateTime datum, string error)
        {
            var erster = posten[0];
            string bewegungsText = "";
            AnlEnums.GetBewegungstext(erster.Bewegung, ref bewegungsText);
            ulong kost = erster.KostNummer(out string kostBezeichnung);
            var buchung = new AfAVerbuchBuchung
            {
                BuchungsDatum = datum,
                BelegDatum = datum,
                BuchSchl = ((int)erster.Bewegung).ToString(CultureInfo.InvariantCulture),
                Konto = erster.Konto.ToString(CultureInfo.InvariantCulture),
                GegenKonto = erster.GegenKonto.ToString(CultureInfo.InvariantCulture),
                Betrag = (double)posten.Sum(p => p.Betrag),
                Kost1 = kost == 0 ? "" : kost.ToString(CultureInfo.InvariantCulture),
                Kost2 = "",
                Buchtext = erster.Text,
                BewegungsTyp = bewegungsText,
                Error = error,
            };
            if (erster.Iab != null)
                buchung.BelegAufteilungenIAB = posten.Select(p => new AfAVerbuchHerkunftIAB
                {
                    IABBezeichnung = p.Iab["Bezeichnung"],
                    Datum = p.Iab.Get<DateTime>("BildungsDatum"),
                    Betrag = (double)p.Betrag,
                }).ToList();
            else
                buchung.BelegAufteilungen = posten.Select(p => Herkunft(p, datum)).ToList();
            if (kost != 0)
                buchung.KostAufteilungen.Add(new AfAVerbuchAufteilungKost
                {
                    KostKreisBez = "Kostenstellen",
                    Nummer = kost,
                    Bezeichnung = kostBezeichnung,
                    Betrag = buchung.Betrag,
                    BelegAufteilungen = posten.Where(p => p.Wg != null).Select(p => Herkunft(p, datum)).ToList(),
                });
            _gruppen.Add(new KeyValuePair<AfAVerbuchBuchung, List<AfAPosten>>(buchung, posten));
            return buchung;
        }

        private static AfAVerbuchHerkunftWG Herkunft(AfAPosten p, DateTime datum) => new AfAVerbuchHerkunftWG
        {
            WGNummer = p.Wg.FibuKonto + "/" + p.Wg.Nummer + "/" + p.Wg.ZusatzNummer,
            WGBezeichnung = p.Wg.GetBezeichnung(),
            AfAVariante = p.Wg.BuchungsKreisOderVariante.ToString(CultureInfo.InvariantCulture),
            Datum = datum,
            Betrag = (double)p.Betrag,
        };

        /// <summary>
        /// Verbucht die fehlerfreien Buchungen (oder setzt die gelisteten zurück und löscht ihre Fibu-Buchungen)
        /// und speichert; Buchungen, die nicht gebucht werden konnten, bleiben in BuchungenFehlgeschlagen.
        /// </summary>
        internal void Ausfuehren()
        {
            foreach (var gruppe in _gruppen.Where(g => g.Key.Error == null))
            {
                if (Zuruecksetzen)
                {
                    var satz = _daten.FibuBuchung(gruppe.Value[0].BuchungsGuid);
                    if (satz != null)
                        _daten.Bestand.Loeschen(satz);
                    gruppe.Value.ForEach(p => p.SetVerbucht(null, null, null));
                    continue;
                }
                var buchung = _daten.Buchen(Datum, gruppe.Value[0].Konto, gruppe.Value[0].GegenKonto, (decimal)gruppe.Key.Betrag, gruppe.Key.Buchtext);
                if (buchung == null)
                {
                    gruppe.Key.Error = string.Format("In der Finanzbuchhaltung gibt es kein Wirtschaftsjahr zum {0:dd.MM.yyyy}.", Datum);
                    BuchungenFehlgeschlagen.Add(gruppe.Key);
                    continue;
                }
                buchung.Set("HerkunftAnl", true);
                gruppe.Value.ForEach(p => p.SetVerbucht(p.Betrag, Datum, buchung["Guid"]));
            }
            _daten.Bestand.Speichern();
        }

        /// <summary>
        /// Zeigt den Verbuchungsdialog der Anbindung (001) zu diesem Lauf, wie das Rahmenprogramm ihn aufruft,
        /// und liefert, ob er mit OK geschlossen wurde.
        /// </summary>
        internal bool DialogZeigen(bool fehlgeschlagen, string meldung)
        {
            var typ = Type.GetType("Dorrinex.App.Anl.FibuAnbindung.AfAVerbuchDlg,Dorrinex.App.Anl.FibuAnbindung", false);
            if (typ == null)
                return false;
            Aktuell = this;
            try
            {
                using (var dialog = (IDisposable)Activator.CreateInstance(typ))
                {
                    typ.GetMethod("ShowDlg").Invoke(dialog, new object[] { Zuruecksetzen ? "1" : "0", fehlgeschlagen ? "1" : "0", meldung });
                    return (string)typ.GetMethod("GetResult").Invoke(dialog, null) == "1";
                }
            }
            finally
            {
                Aktuell = null;
            }
        }

        /// <summary>Verbuchen oder Zurücksetzen mit Bestätigung im Dialog; danach die fehlgeschlagenen Buchungen.</summary>
        internal void Starten()
        {
            string meldung = Zuruecksetzen
                ? string.Format("Die Abschreibung ab dem {0:dd.MM.yyyy} wird in der Anlagenbuchhaltung zurückgesetzt und in der Finanzbuchhaltung gelöscht:", Datum)
                : string.Format("Die Abschreibung bis zum {0:dd.MM.yyyy} wird an die Finanzbuchhaltung übergeben:", Datum);
            if (!DialogZeigen(false, meldung))
                return;
            Ausfuehren();
            if (BuchungenFehlgeschlagen.Count > 0)
                DialogZeigen(true, "Folgende Buchungen konnten nicht an die Finanzbuchhaltung übergeben werden:");
        }
    }

    /// <summary>
    /// Die Buchungen des Laufs, den der Dialog zeigt; ohne Lauf der Lauf des aktuellen Jahres des aktuellen
    /// Mandanten in seiner steuerrechtlichen Variante im Modus des Verweises, mit dem das Rahmenprogramm den
    /// Dialog öffnet: die noch nicht verbuchte AfA bis zum Jahresende, mit "afaZuruecksetzen=1" die verbuchte ab
    /// dem Jahresbeginn.
    /// </summary>
    public class CliAfAVerbuchAnalyzer : AfAVerbuchAnalyzer
    {
        /// <summary>Der Verweis, den das Rahmenprogramm gerade öffnet (Daten der AppDomain, gesetzt vom Rahmen).</summary>
        internal const string Verweis = "dorrinex-net.link";

        private readonly CliAfAVerbuchLauf _lauf;

        public CliAfAVerbuchAnalyzer()
        {
            _lauf = CliAfAVerbuchLauf.Aktuell;
            if (_lauf == null)
            {
                var daten = AnlFibuDaten.Oeffnen();
                var wj = daten?.AktuellesJahr;
                bool zuruecksetzen = System.Text.RegularExpressions.Regex.IsMatch(AppDomain.CurrentDomain.GetData(Verweis) as string ?? "",
                    @"[?&]afaZuruecksetzen=1(&|$)", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                if (wj != null)
                    _lauf = new CliAfAVerbuchLauf(daten, zuruecksetzen ? wj.Beginn : wj.Ende, daten.StandardVariante, zuruecksetzen);
            }
        }

        public override List<AfAVerbuchBuchung> Buchungen => _lauf?.Buchungen;
        public override List<AfAVerbuchBuchung> BuchungenFehlgeschlagen => _lauf?.BuchungenFehlgeschlagen;
        public override List<AfAVerbuchBuchung> BuchungenNichtGefundenInFibu => _lauf?.BuchungenNichtGefundenInFibu;
        public override List<AfAVerbuchBuchung> BuchungenMitAlterFibuAnbindung => _lauf?.BuchungenMitAlterFibuAnbindung;

        public sealed override void Dispose() { }
    }
}
