// Stand-in for the engine's booking import (IBuchungsImport) with the driver "Fibu ASCII-Import": reads a
// delimited text file as its configuration file (ConfigDatei, INI) describes it and books each row as a
// new booking of the client's fiscal year ("FibuBuchung" with its two "FibuBuchungsDetail" lines; split
// bookings "A" + "G" rows become one booking). Members no job calls throw NotSupportedException.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using WeldeVia.Definitions.Fibu;

namespace weldevia
{
    public class BuchungsImport : IBuchungsImport
    {
        public const string AsciiTreiber = "Fibu ASCII-Import";
        private readonly Datenbestand _bestand;
        private readonly FibuProjekt _projekt;

        public BuchungsImport(Datenbestand bestand, FibuProjekt projekt)
        {
            _bestand = bestand;
            _projekt = projekt;
        }

        public string Treibername { get; set; }
        public string ConfigDatei { get; set; }
        public string DefaultStapelname { get; set; }
        public string Variante { get; set; }
        public int AbbruchPosition { get; private set; } = -1;
        public List<string> Fehlermeldungen { get; } = new List<string>();
        public void Dispose() { }

        /// <summary>0 when every row was booked; else 1 with the reasons in Fehlermeldungen (nothing is booked then).</summary>
        public int StartImport(uint mandantNr, bool isKanzlei, string importDateiName)
        {
            Fehlermeldungen.Clear();
            if (Treibername != AsciiTreiber)
                return Fehler("Unbekannter Importtreiber: " + Treibername);
            if (!File.Exists(ConfigDatei))
                return Fehler("Konfigurationsdatei fehlt: " + ConfigDatei);
            var ini = LeseIni(ConfigDatei);
            string Wert(string abschnitt, string name) => ini.TryGetValue(abschnitt + "." + name, out var w) ? w : null;
            var encoding = Encoding.GetEncoding(int.Parse(Wert("Format", "Zeichensatz") ?? "1252", CultureInfo.InvariantCulture));
            char trenner = (Wert("Format", "Trennzeichen") ?? ";")[0];
            string datumsformat = Wert("Format", "Datumsformat") ?? "dd.MM.yyyy";
            int kopfzeilen = int.Parse(Wert("Format", "Kopfzeilen") ?? "0", CultureInfo.InvariantCulture);
            int Spalte(string name) => int.Parse(Wert("Spalten", name) ?? "0", CultureInfo.InvariantCulture) - 1;

            var buchungen = new List<List<string[]>>();
            int zeilenNr = 0;
            foreach (string zeile in File.ReadAllLines(importDateiName, encoding))
            {
                if (++zeilenNr <= kopfzeilen || zeile.Trim().Length == 0)
                    continue;
                // A separator escaped as \; belongs to the field; quotes around a field are dropped.
                string[] felder = Regex.Split(zeile, @"(?<!\\)" + Regex.Escape(trenner.ToString()))
                    .Select(f => f.Replace("\\" + trenner, trenner.ToString()).Trim('"')).ToArray();
                string satzart = felder[Spalte("Satzart")];
                if (satzart == "G" && buchungen.Count > 0)
                    buchungen.Last().Add(felder);
                else if (satzart == "B" || satzart == "A")
                    buchungen.Add(new List<string[]> { felder });
                else
                    return Fehler($"Zeile {zeilenNr}: unbekannte Satzart '{satzart}'", zeilenNr);
            }

            var neu = new List<Satz>();
            foreach (var zeilen in buchungen)
            {
                string[] kopf = zeilen[0];
                if (!DateTime.TryParseExact(kopf[Spalte("Buchungsdatum")], datumsformat, CultureInfo.InvariantCulture, DateTimeStyles.None, out var buchungsdatum))
                    return Fehler("Ungültiges Buchungsdatum: " + kopf[Spalte("Buchungsdatum")]);
                var wj = _projekt.GetWJ(buchungsdatum) as FibuWj;
                if (wj == null)
                    return Fehler($"Kein Wirtschaftsjahr zum {buchungsdatum:d}");
                DateTime.TryParseExact(kopf[Spalte("Belegdatum")], datumsformat, CultureInfo.InvariantCulture, DateTimeStyles.None, out var belegdatum);
                var buchung = new Satz { Art = "FibuBuchung", Mandant = mandantNr, Eltern = wj.Id };
                buchung.Set("Guid", Guid.NewGuid());
                buchung.Set("Jahr", buchungsdatum.Year);
                buchung.Set("Monat", buchungsdatum.Month);
                buchung.Set("BelegDatum", belegdatum == default ? buchungsdatum : belegdatum);
                buchung.Set("Beleglink", kopf[Spalte("Dokument")]);
                buchung.Set("Stapel", DefaultStapelname);
                buchung.Set("BuchungsschluesselNr", 0);
                neu.Add(buchung);
                foreach (string[] felder in zeilen)
                {
                    if (!ulong.TryParse(felder[Spalte("Konto")], out ulong konto) || !ulong.TryParse(felder[Spalte("Gegenkonto")], out ulong gegenkonto)
                        || !decimal.TryParse(felder[Spalte("Betrag")], NumberStyles.Number, CultureInfo.CurrentCulture, out decimal betrag))
                        return Fehler("Ungültige Buchungszeile: " + string.Join(trenner.ToString(), felder));
                    int.TryParse(felder[Spalte("Steuerschluessel")], out int steuerschluessel);
                    foreach (var (nr, gegenNr, zeilenBetrag) in new[] { (konto, gegenkonto, betrag), (gegenkonto, konto, -betrag) })
                    {
                        var detail = new Satz { Art = "FibuBuchungsDetail", Mandant = mandantNr };
                        detail.Set("KontoNr", nr);
                        detail.Set("GegenKontoNr", gegenNr);
                        detail.Set("Betrag", zeilenBetrag);
                        detail.Set("Steuerschluessel", steuerschluessel);
                        detail.Set("BelegNr1", felder[Spalte("Belegnummer1")]);
                        detail.Set("BelegNr2", felder[Spalte("Belegnummer2")]);
                        detail.Set("Buchungstext", felder[Spalte("Buchungstext")]);
                        detail.Set("Brutto", (wj.GetKonto(nr)?.KontoArt ?? KontoArt.SachKonto) != KontoArt.SachKonto);
                        neu.Add(detail);
                    }
                }
            }

            ulong buchungsNr = _bestand.Alle("FibuBuchung", mandantNr).Select(s => s.Get<ulong>("BuchungsNr")).DefaultIfEmpty(0UL).Max();
            Satz aktuelleBuchung = null;
            foreach (var satz in neu)
            {
                if (satz.Art == "FibuBuchung")
                {
                    satz.Set("BuchungsNr", ++buchungsNr);
                    _bestand.Aufnehmen(satz);
                    aktuelleBuchung = satz;
                }
                else
                {
                    satz.Eltern = aktuelleBuchung.Id;
                    _bestand.Aufnehmen(satz);
                }
            }
            _bestand.Speichern();
            return 0;
        }

        private int Fehler(string meldung, int position = 0)
        {
            Fehlermeldungen.Add(meldung);
            AbbruchPosition = position;
            return 1;
        }

        private static Dictionary<string, string> LeseIni(string pfad)
        {
            var werte = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            string abschnitt = "";
            foreach (string zeile in File.ReadAllLines(pfad).Select(z => z.Trim()))
            {
                if (zeile.StartsWith("[") && zeile.EndsWith("]"))
                    abschnitt = zeile.Substring(1, zeile.Length - 2);
                else if (zeile.Contains("=") && !zeile.StartsWith(";"))
                    werte[abschnitt + "." + zeile.Substring(0, zeile.IndexOf('=')).Trim()] = zeile.Substring(zeile.IndexOf('=') + 1).Trim();
            }
            return werte;
        }

        DateTime IBuchungsImport.DefaultBuchungsdatum { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        bool IBuchungsImport.ExclusiveIfPossible { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        bool IBuchungsImport.AnhaengenAnDefaultStapelname { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        bool IBuchungsImport.SofortAktualisieren { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        bool IBuchungsImport.SichernUndLoeschen { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        string IBuchungsImport.SicherungsPfad { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        bool IBuchungsImport.Mandantenwechsel { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        bool IBuchungsImport.NurNeueKonten { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        bool IBuchungsImport.ASCIIFormat { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        bool IBuchungsImport.BeiFehlernAbbrechenDefault { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        bool IBuchungsImport.BeiAktualisierungsfehlerAbbrechenDefault { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        bool IBuchungsImport.BeiTreiberfehlerAbbrechenDefault { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        bool IBuchungsImport.WarnungenUnterdrueckenDefault { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        string IBuchungsImport.BelegOrdner { set => throw new NotSupportedException(); }
        int IBuchungsImport.StartImport(uint mandantNr, string importDateiName) => throw new NotSupportedException();
    }
}
