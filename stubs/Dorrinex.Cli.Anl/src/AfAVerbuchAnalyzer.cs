// Stand-in for the native AfA posting analyzer of the asset engine (004's CliAfAVerbuchAnalyzer over
// TAutomatBuchungen): the depreciation of the client's latest fiscal year per asset of the tax
// variant, computed from the engine stand-in's movements (linear over the useful life, from the month
// of acquisition), posted through the account mapping: one posting per account and contra account,
// split by asset and by cost centre. A posting whose mapping names no account is a failed one.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Dorrinex.Business.Anl.Auswertungen;
using Dorrinex.Business.Anl.FibuAnbindung;
using Dorrinex.Business.Global.Base;
using WeldeVia.Definitions;
using weldevia;

namespace Dorrinex.Cli.Anl
{
    public class CliAfAVerbuchAnalyzer : AfAVerbuchAnalyzer
    {
        private readonly List<AfAVerbuchBuchung> _buchungen = new List<AfAVerbuchBuchung>();
        private readonly List<AfAVerbuchBuchung> _fehlgeschlagen = new List<AfAVerbuchBuchung>();

        public CliAfAVerbuchAnalyzer()
        {
            IBOLibrary library = ResourceConnection.ConnectToLibrary(ResourceConnection.ConnectionType.DORRINEX, "", "");
            if (library == null)
                return;
            using (library)
            {
                var bestand = ((BOLibrary)library).Bestand;
                ulong mandant = MandantFactory.CurrentMandantNr ?? bestand.AktuellerMandant;
                var wj = bestand.Alle("AnlWj", mandant).OrderBy(w => w.Get<DateTime>("Beginn")).LastOrDefault();
                if (wj != null)
                    Analysieren(bestand, mandant, wj.Get<DateTime>("Beginn"), wj.Get<DateTime>("Ende"));
            }
        }

        public override List<AfAVerbuchBuchung> Buchungen => _buchungen;
        public override List<AfAVerbuchBuchung> BuchungenFehlgeschlagen => _fehlgeschlagen;
        public override List<AfAVerbuchBuchung> BuchungenNichtGefundenInFibu => new List<AfAVerbuchBuchung>();
        public override List<AfAVerbuchBuchung> BuchungenMitAlterFibuAnbindung => new List<AfAVerbuchBuchung>();

        /// <summary>Die Abschreibung des Jahres: AK/HK durch Nutzungsdauer, im Zugangsjahr ab dem Zugangsmonat, höchstens der Restbuchwert.</summary>
        internal static decimal JahresAfA(Datenbestand bestand, Satz wg, Satz variante, DateTime beginn, DateTime ende)
        {
            var bewegungen = bestand.Kinder("Bew", variante).Where(b => b.Get<DateTime>("Datum") <= ende).ToList();
            decimal akhk = bewegungen.Where(b => Ist(b, "Vortrag", "Vollzugang", "Teilzugang", "Nachbelastung")).Sum(b => b.Get<decimal>("BetragAKHK"))
                - bewegungen.Where(b => Ist(b, "Vollabgang", "Teilabgang")).Sum(b => b.Get<decimal>("BetragAKHK"));
            decimal vorjahre = bewegungen.Where(b => Ist(b, "Vortrag")).Sum(b => b.Get<decimal>("BetragAfA"));
            uint nutzdauer = variante.Get<uint>("Nutzdauer");
            if (akhk <= 0 || nutzdauer == 0)
                return 0m;
            DateTime zugang = wg.Get<DateTime>("AnschaffungsDatum");
            int monate = zugang < beginn ? 12 : Math.Max(0, (ende.Year - zugang.Year) * 12 + ende.Month - zugang.Month + 1);
            decimal afa = Math.Round(akhk / nutzdauer * Math.Min(12, monate) / 12, 2);
            return Math.Min(afa, akhk - vorjahre);
        }

        private static bool Ist(Satz bewegung, params string[] typen) => typen.Contains(bewegung["Typ"]);

        private void Analysieren(Datenbestand bestand, ulong mandant, DateTime beginn, DateTime ende)
        {
            var varianten = bestand.Alle("AfAVariante", mandant).ToList();
            var steuer = varianten.FirstOrDefault(v => v.Get<bool>("Steuerrechtlich")) ?? varianten.FirstOrDefault();
            int variante = steuer?.Get<int>("Nummer") ?? 0;
            var mandantSatz = bestand.Alle("Mandant", mandant).FirstOrDefault();
            var manager = new CliAnlFibuZuordnungsManager();
            manager.Init((int)mandant, mandantSatz?.Get<int>("Kontenrahmen") ?? 0, mandantSatz?.Get("KontenrahmenVersion", 1) ?? 1);
            var zuordnungen = manager.ZuordnungenKombiniert.Where(z => z.Bewegung == AnlEnums.Bewegung.AfA).ToList();

            var posten = new List<(AfAVerbuchHerkunftWG herkunft, double konto, double gegenKonto, string text, ulong kost)>();
            foreach (var wg in bestand.Alle("Wg", mandant).OrderBy(w => w.Get<ulong>("FibuKonto")).ThenBy(w => w.Get<ulong>("Nummer")))
            {
                var wgVariante = bestand.Kinder("WgVar", wg).FirstOrDefault(v => v.Get<int>("Variante") == variante);
                if (wgVariante == null)
                    continue;
                decimal afa = JahresAfA(bestand, wg, wgVariante, beginn, ende);
                if (afa == 0m)
                    continue;
                double anlagenKonto = wg.Get<double>("FibuKonto");
                var zuordnung = zuordnungen.FirstOrDefault(z => z.Zuordnung == anlagenKonto) ?? zuordnungen.FirstOrDefault(z => z.Zuordnung == 0d);
                var herkunft = new AfAVerbuchHerkunftWG
                {
                    WGNummer = wg.Get<ulong>("FibuKonto") + "-" + wg.Get<ulong>("Nummer").ToString("0000", CultureInfo.InvariantCulture),
                    WGBezeichnung = wg["Bezeichnung"],
                    AfAVariante = steuer == null ? "" : variante + " " + steuer["Bezeichnung"],
                    Datum = ende,
                    Betrag = (double)afa,
                };
                double gegenKonto = zuordnung == null || zuordnung.GegenKonto == 0d ? anlagenKonto : zuordnung.GegenKonto;
                posten.Add((herkunft, zuordnung?.Konto ?? 0d, gegenKonto, zuordnung?.BuchungsText ?? "Abschreibung", wg.Get<ulong>("StammKostenStelle.Kostenstellen")));
            }

            foreach (var gruppe in posten.GroupBy(p => (p.konto, p.gegenKonto, p.text)))
            {
                var buchung = new AfAVerbuchBuchung
                {
                    BuchungsDatum = ende,
                    BelegDatum = ende,
                    BuchungsKreis = variante,
                    BuchSchl = "",
                    Konto = gruppe.Key.konto == 0d ? "" : gruppe.Key.konto.ToString(CultureInfo.InvariantCulture),
                    GegenKonto = gruppe.Key.gegenKonto.ToString(CultureInfo.InvariantCulture),
                    Betrag = gruppe.Sum(p => p.herkunft.Betrag),
                    Buchtext = gruppe.Key.text,
                    BewegungsTyp = "Abschreibung",
                    BuchKreisFarbe = -1,
                    BelegAufteilungen = gruppe.Select(p => p.herkunft).ToList(),
                };
                foreach (var kost in gruppe.Where(p => p.kost != 0).GroupBy(p => p.kost))
                {
                    string bezeichnung = bestand.Alle("KostStelle", mandant).FirstOrDefault(k => k["KostKreis"] == "Kostenstellen" && k.Get<ulong>("Nummer") == kost.Key)?["Bezeichnung"];
                    buchung.KostAufteilungen.Add(new AfAVerbuchAufteilungKost
                    {
                        KostKreisBez = "Kostenstellen", Nummer = kost.Key, Bezeichnung = bezeichnung, Betrag = kost.Sum(p => p.herkunft.Betrag),
                        BelegAufteilungen = kost.Select(p => p.herkunft).ToList(),
                    });
                    foreach (var p in kost)
                        p.herkunft.KostAufteilungen.Add(new AfAVerbuchAufteilungKost { KostKreisBez = "Kostenstellen", Nummer = kost.Key, Bezeichnung = bezeichnung, Betrag = p.herkunft.Betrag });
                }
                if (buchung.KostAufteilungen.Count == 1)
                    buchung.Kost1 = buchung.KostAufteilungen[0].Nummer.ToString(CultureInfo.InvariantCulture);
                if (gruppe.Key.konto == 0d)
                {
                    buchung.Error = "Für die Abschreibung des Anlagenkontos " + buchung.GegenKonto + " ist in der Programmverbindung kein Konto zugeordnet.";
                    _fehlgeschlagen.Add(buchung);
                }
                _buchungen.Add(buchung);
            }
            manager.Dispose();
        }
    }
}
