/*
 * Checks the converter against stored data of client 18001 in the 2020 KORE project. Bookings are
 * walked in order. Each new booking number loads every booking of the same document and converts
 * the group, and booking numbers 1 and 3 are compared with fixed expected values. A mismatch
 * throws ApplicationException, and a converter other than BuchungenConverterAkte throws
 * ArgumentOutOfRangeException.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using WeldeVia.Definitions;
using WeldeVia.Definitions.Fibu;
using Common.Business.ReWe.ML.Business.Mapping;
using Common.Business.ReWe.ML.Business.Model;

namespace Common.Business.ReWe.ML.Business.DbAccess
{
    public class BuchungenConverterAkteTest
    {
        public void TestConverterAkte(IBOLibrary boLibrary)
        {
            // The converter is chosen from the library's source type; the client number and
            // printing flag are passed to it.
            BuchungenConverter converter = BuchungenConverter.GetSuitableConverter(boLibrary.SourceType, officeClient: false, clientNumber: 18001, printKontoNummer: true);
            if (converter.GetType() != typeof(BuchungenConverterAkte))
                throw new ArgumentOutOfRangeException("falscher SourceType");
            var mandant = boLibrary.GetMandant(18001, throwErrorOnNull: false);
            IFibuProject project = (IFibuProject)mandant.GetProject(ProjektSachgebiet.psgKORE, 2020);
            IWirtschaftsjahr wj = project.GetWJ(new DateTime(2020, 1, 1));
            IBuchungen dbBuchungenAll = wj.GetBuchungen();
            List<IBuchung> dbBuchungen = new List<IBuchung>();
            // A conversion runs only when the booking number differs from the previous one, so
            // adjacent bookings with one number are converted once; because this starts at 0, a
            // first booking numbered 0 is not converted.
            ulong lastBelegNrNr = 0;
            foreach (var buchung in dbBuchungenAll)
            {
                if (lastBelegNrNr != buchung.BuchungsNr)
                {
                    lastBelegNrNr = buchung.BuchungsNr;
                    // The group holds all bookings that share the document GUID, so a one-booking
                    // document takes the flat path and a multi-booking document takes the merge
                    // path.
                    dbBuchungen = project.GetBuchungenForBeleg(buchung.GetCreateBuchungsGuid(throwErrorOnNull: true));
                    Buchung myBuchung = converter.ConvertBuchungen(wj, dbBuchungen);
                    if (buchung.BuchungsNr == 1)
                    {
                        // Booking 1 expects a flat result: the creditor detail of -152.58 on
                        // account 92001 with tax key 2 and the given counter-account taxonomy.
                        var bruttoDetail = myBuchung.Buchungsdetails.FirstOrDefault(d => d.Betrag == -152.58M);
                        if (bruttoDetail == null)
                            throw new ApplicationException("Bruttobetrag fehlt");
                        if (bruttoDetail.Konto.KontoNr != 92001)
                            throw new ApplicationException($"falsche Kontonummer Lieferant {bruttoDetail.Konto.KontoNr}");
                        if (bruttoDetail.SteuerschluesselNrTorderel != 2)
                            throw new ApplicationException($"falscher Stschl Wareneinsatz {bruttoDetail.SteuerschluesselNrTorderel}");
                        if (bruttoDetail.GegenKonto.KontoTaxonomySL != "AufwRHB.WarEK.5400@2")
                            throw new ApplicationException($"falsche Kontentaxonomie Gegenkonto " + bruttoDetail.GegenKonto.KontoTaxonomySL);
                    }
                    if (buchung.BuchungsNr == 3)
                    {
                        // Booking 3 expects a merged result: first the gross detail of account
                        // 92010 without a counter account, then goods accounts 3400 and 3300 with
                        // keys 2 and 1, both booked against 92010.
                        if (myBuchung.Buchungsdetails.Count != 3)
                            throw new ApplicationException($"falsche Anzahl von Details");
                        var detail = myBuchung.Buchungsdetails[0];
                        if (detail.Konto.KontoNr != 92010)
                            throw new ApplicationException($"falscher Lieferant {detail.Konto.KontoNr}");
                        if (detail.GegenKonto != null)
                            throw new ApplicationException($"falsches Gegenkonto Detail0 {detail.GegenKonto.KontoNr}");
                        if (detail.Betrag != -255.10m)
                            throw new ApplicationException($"falscher Gesamtbetrag " + detail.Betrag);
                        detail = myBuchung.Buchungsdetails[1];
                        if (detail.Konto.KontoNr != 3400)
                            throw new ApplicationException($"falsches Warenkonto 19%     {detail.Konto.KontoNr}");
                        if (detail.GegenKonto.KontoNr != 92010)
                            throw new ApplicationException($"falsches Gegenkonto Detail1 {detail.GegenKonto.KontoNr}");
                        if (detail.Betrag != 150.31M)
                            throw new ApplicationException($"falscher Betrag 19%         " + detail.Betrag);
                        if (detail.SteuerschluesselNrTorderel != 2)
                            throw new ApplicationException($"falscher Stschl 19%         {detail.SteuerschluesselNrTorderel}");
                        if (detail.Konto.KontoTaxonomySL != "AufwRHB.WarEK.5400@2")
                            throw new ApplicationException($"falsche Kontentaxonomie Gegenkonto " + detail.GegenKonto.KontoTaxonomySL);
                        detail = myBuchung.Buchungsdetails[2];
                        if (detail.Konto.KontoNr != 3300)
                            throw new ApplicationException($"falsches Warenkonto 7%      {detail.Konto.KontoNr}");
                        if (detail.GegenKonto.KontoNr != 92010)
                            throw new ApplicationException($"falsches Gegenkonto Detail2 {detail.GegenKonto.KontoNr}");
                        if (detail.Betrag != 104.79M)
                            throw new ApplicationException($"falscher Betrag 7%          " + detail.Betrag);
                        if (detail.SteuerschluesselNrTorderel != 1)
                            throw new ApplicationException($"falscher Stschl 7%          {detail.SteuerschluesselNrTorderel}");
                        if (detail.Konto.KontoTaxonomySL != "AufwRHB.WarEK.5300@1")
                            throw new ApplicationException($"falsche Kontentaxonomie Gegenkonto " + detail.GegenKonto.KontoTaxonomySL);
                        // The merged booking must balance: -255.10 + 150.31 + 104.79 = 0.
                        var sum = myBuchung.Buchungsdetails.Sum(d => d.Betrag);
                        if (sum != 0M)
                            throw new ApplicationException($"Buchung geht nicht auf: " + sum);
                        // Only details with a counter account count here, which leaves out the
                        // gross detail: 150.31 + 104.79 = 255.10.
                        sum = myBuchung.Buchungsdetails.Where(d => d.GegenKonto != null).Sum(d => d.Betrag);
                        if (sum != 255.10M)
                            throw new ApplicationException($"falscher Gesamtbetrag " + sum);
                    }
                }
            }
        }
    }
}
