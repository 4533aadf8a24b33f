// Example: does the caller's part of the online-bookkeeping export (021), as the host's
// OnlineConnectAPI does it: opens the accounting engine through ResourceConnection, exports the
// client and firm master data, and per client the fiscal year's accounts (with sub-accounts), chart
// accounts, customers, suppliers, account bookings, cost centres and cost units; each list is written
// with 022's OnlineFibuSerializer and read back, and the read list must write the same file again.
// Call: OnlineFibu.exe [output folder] [date yyyy-MM-dd] [client numbers ...]
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using WeldeVia.Business.Rechnungswesen.OnlineFibu;
using WeldeVia.Business.Rechnungswesen.OnlineFibu.Definitions;
using WeldeVia.Business.Rechnungswesen.OnlineFibu.Definitions.DataObjects;
using WeldeVia.Definitions;
using WeldeVia.Definitions.Fibu;

namespace OnlineFibuBeispiel
{
    internal static class Program
    {
        /// <summary>
        /// Counts files whose written-then-read list did not produce the same file again. Main
        /// turns this count into exit code 1.
        /// </summary>
        private static int _fehler;

        private static int Main(string[] args)
        {
            var ordner = Path.GetFullPath(args.Length > 0 ? args[0] : "onlinefibu");
            // The date must be yyyy-MM-dd and is read culture-independently. Client numbers are
            // parsed with uint.Parse, which throws on any bad argument.
            var stichtag = args.Length > 1 ? DateTime.ParseExact(args[1], "yyyy-MM-dd", CultureInfo.InvariantCulture) : new DateTime(2024, 12, 31);
            var nummern = args.Length > 2 ? args.Skip(2).Select(uint.Parse).ToList() : new List<uint> { 50, 51, 58 };

            using (var boLibrary = ResourceConnection.ConnectToLibrary(ResourceConnection.ConnectionType.DORRINEX, "", ""))
            {
                var online = new OnlineMandanten(boLibrary);
                var mandanten = online.MandantenStammdaten(stichtag, nummern);
                // Requested numbers missing from the returned master data are only reported. The
                // later steps work only on the clients that were found.
                foreach (var nr in nummern.Where(n => mandanten.All(m => m.MandantNr != n)))
                    Console.WriteLine($"Mandant {nr}: nicht im Bestand, übersprungen");
                // The starting balances are set on the master data objects before Mandanten.xml is
                // written, so the file contains them.
                foreach (var mandant in mandanten)
                    SetzeAnfangsbestaende(boLibrary, online, mandant, stichtag);
                Schreiben(Path.Combine(ordner, "Mandanten.xml"), mandanten, OnlineFibuSerializer.Serialize, OnlineFibuSerializer.DeSerializeMandantenStammdaten);
                Schreiben(Path.Combine(ordner, "Kanzleien.xml"), online.KanzleiStammdaten(stichtag, new List<uint> { 59 }), OnlineFibuSerializer.Serialize, OnlineFibuSerializer.DeSerializeMandantenStammdaten);

                foreach (var mandant in mandanten)
                {
                    var mandantOrdner = Path.Combine(ordner, mandant.MandantNr.ToString(CultureInfo.InvariantCulture));
                    var fibu = new OnlineFibu(boLibrary, mandant.MandantNr, false, stichtag.Year);
                    // Without data, or without a fiscal year at the date, the bookkeeping files
                    // for this client are skipped. Controlling is checked on its own below, so its
                    // files can still be written.
                    var wj = fibu.HasData ? fibu.GetWirtschaftsjahr(stichtag) : null;
                    if (wj != null)
                    {
                        Schreiben(Path.Combine(mandantOrdner, "Konten.xml"), wj.KontenStammdatenMitUnterkonten(null), OnlineFibuSerializer.Serialize, OnlineFibuSerializer.DeSerializeKontoStammdaten);
                        Schreiben(Path.Combine(mandantOrdner, "Rahmenkonten.xml"), wj.Rahmenkonten(stichtag, null), OnlineFibuSerializer.Serialize, OnlineFibuSerializer.DeSerializeKontoStammdaten);
                        Schreiben(Path.Combine(mandantOrdner, "Kunden.xml"), wj.KundenStammdaten(), OnlineFibuSerializer.Serialize, OnlineFibuSerializer.DeSerializeKundenStammdaten);
                        Schreiben(Path.Combine(mandantOrdner, "Lieferanten.xml"), wj.LieferantenStammdaten(), OnlineFibuSerializer.Serialize, OnlineFibuSerializer.DeSerializeLieferantenStammdaten);
                        // GetKontobuchungen is called for each value from 1 to 12. SelectMany
                        // joins the results in that order into one list.
                        var buchungen = Enumerable.Range(1, 12).SelectMany(wj.GetKontobuchungen).ToList();
                        Schreiben(Path.Combine(mandantOrdner, "Buchungen.xml"), buchungen, OnlineFibuSerializer.Serialize, OnlineFibuSerializer.DeSerializeBuchungen);
                    }

                    var controlling = new OnlineControlling(boLibrary, mandant.MandantNr, false, stichtag.Year);
                    if (controlling.HasData)
                    {
                        Schreiben(Path.Combine(mandantOrdner, "Kostenstellen.xml"), controlling.KostenstellenStammdaten, OnlineFibuSerializer.Serialize, OnlineFibuSerializer.DeSerializeKostenstellenStammdaten);
                        Schreiben(Path.Combine(mandantOrdner, "Kostentraeger.xml"), controlling.KostentraegerStammdaten, OnlineFibuSerializer.Serialize, OnlineFibuSerializer.DeSerializeKostenstellenStammdaten);
                    }
                }
            }
            return _fehler == 0 ? 0 : 1;
        }

        /// <summary>
        /// Anfangsbestand der Bank- und Kassenkonten im Buchungsmonat des Stichtags (die Unterkonten bleiben ohne).
        /// </summary>
        private static void SetzeAnfangsbestaende(IBOLibrary boLibrary, OnlineMandanten online, Mandant mandant, DateTime stichtag)
        {
            // The project is cast with as, so a project that is not an IFibuProject gives null.
            // The method then returns without setting any balance.
            var fibuProject = boLibrary.GetMandant(mandant.MandantNr, false).GetProject(ProjektSachgebiet.Fibu, stichtag.Year) as IFibuProject;
            var wj = fibuProject?.GetWJ(stichtag);
            if (wj == null)
                return;
            // The month is computed from the start month of the fiscal year and the date's
            // calendar month, so the balance is taken for the booking month of the date.
            var monat = online.GetBuchungsmonatByKalendermonat(wj.Beginn.Month, stichtag.Month);
            var suche = wj.GetKontoSuche();
            suche.SetFilter(new List<string> { "KBGS.B", "KBGS.KS" }, false);
            foreach (IKonto konto in suche)
            {
                // The engine's account number is turned into text with the invariant culture to
                // match the master data numbers. Every bank and cash entry with that number gets
                // the balance. An entry with no matching account is left unchanged.
                foreach (var stammdaten in mandant.Bankkonten.Concat(mandant.Kassenkonten).Where(k => k.Nummer == konto.Nummer.ToString(CultureInfo.InvariantCulture)))
                    stammdaten.Anfangsbestand = online.GetAnfangsbestand(konto, monat);
            }
        }

        /// <summary>Schreibt die Liste, liest sie zurück und prüft, dass die gelesene Liste dieselbe Datei ergibt.</summary>
        private static void Schreiben<T>(string datei, List<T> liste, Action<string, List<T>> serialize, Func<string, List<T>> deSerialize)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(datei));
            // The list is written, read back and written again to a second file. The two files are
            // compared as whole texts.
            serialize(datei, liste);
            var gelesen = deSerialize(datei);
            var pruefung = datei + ".gelesen";
            serialize(pruefung, gelesen);
            var gleich = File.ReadAllText(datei) == File.ReadAllText(pruefung);
            // The check file is deleted whatever the comparison gives, so no .gelesen file remains
            // next to the output.
            File.Delete(pruefung);
            if (!gleich)
                _fehler++;
            Console.WriteLine($"{datei}: {liste.Count} geschrieben, {gelesen.Count} gelesen, {(gleich ? "gleich" : "ABWEICHUNG")}");
        }
    }
}
