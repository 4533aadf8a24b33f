/*
 * Turns the database bookings of one document into a single model Buchung. A lone booking becomes
 * a flat booking that carries only its non-Sachkonto detail, and that detail takes the tax key of
 * the Sachkonto detail. Several bookings are first checked by IsValidAtb and then merged into a
 * collective booking. Its first detail is the summed gross detail, followed by one cost or goods
 * detail per booking, and the merged details then get their account taxonomy and tax keys.
 * GetBruttoBuchungsdetail runs before GetKostenWareneinsatzBuchungsdetails because it supplies the
 * gross account number that the latter matches against.
 */
using Dorrinex;
using WeldeVia.Definitions;
using WeldeVia.Definitions.Fibu;
using System;
using System.Linq;
using System.Collections.Generic;
using Common.Business.Global.QueueWatcher;
using Common.Business.ReWe.ML.Business.Model;

namespace Common.Business.ReWe.ML.Business.DbAccess
{
    internal class BuchungenConverterAkte : BuchungenConverter
    {

        public BuchungenConverterAkte(bool officeClient, long clientNumber, bool printKontoNummer, Target target) : base(officeClient, clientNumber, printKontoNummer, target)
        {
        }

        /// <summary>
        /// Returns null when the input can't be converted: a null single booking, a missing detail
        /// of either kind, or a failed merge. An empty list takes the merge branch and gets null
        /// there.
        /// </summary>
        internal override Buchung ConvertBuchungen(IWirtschaftsjahr wj, List<IBuchung> dbBuchungen)
        {
            Buchung result = null;
            if (dbBuchungen.Count == 1)
            {
                var buchung = dbBuchungen.First();
                if (buchung == null)
                    return null;
                Buchungsdetail kreditorDetail = null;
                Buchungsdetail steuerSchluesselDetail = null;
                // If several kept details of the same kind appear, the last one wins.
                foreach (IBuchungsDetail detail in buchung)
                {
                    Buchungsdetail item = ConvertBuchungsdetailOneToOne(wj, detail);
                    if (!SkipOriginalBuchungsDetail(item))
                    {
                        if (item.Konto.BuchungskontoTyp == Buchungskonto.KontoTyp.SachKonto)
                            steuerSchluesselDetail = item;
                        else
                            kreditorDetail = item;
                    }
                }
                if (kreditorDetail == null)
                    return null;
                if (steuerSchluesselDetail == null)
                    return null;
                // erst Steuer auf 50 wenn 0, dann Gegenkonto setzen
                if (steuerSchluesselDetail.SteuerschluesselNrTorderel == 0)
                    steuerSchluesselDetail.SteuerschluesselNrTorderel = 50; // Standard
                // Copying the key lets the counter account's taxonomy be built with it; a
                // Sachkonto key of 0 becomes 50, and the creditor detail then also carries 50.
                kreditorDetail.SteuerschluesselNrTorderel = steuerSchluesselDetail.SteuerschluesselNrTorderel;
                BuildKontoTaxonomySlWithoutSl(kreditorDetail.Konto);
                BuildKontoTaxonomySlWithSl(kreditorDetail.GegenKonto, kreditorDetail.SteuerschluesselNrTorderel);
                // Only the creditor detail is added, so the flat result holds one detail and
                // returns here without running the loop below.
                result = ConvertBuchungOneToOneFlat(buchung);
                result.Buchungsdetails.Add(kreditorDetail);
                return result;
            }
            else
            {
                // several bookings merged into one collective booking
                result = MergeBuchungenToAtb(wj, dbBuchungen);
            }
            if (result == null)
                return null;
            foreach (Buchungsdetail item in result.Buchungsdetails)
            {
                // Non-Sachkonto details, such as the gross detail at index 0, get tax key 0;
                // Sachkonto details get the default 50 if none is set.
                if (item.Konto.BuchungskontoTyp != Buchungskonto.KontoTyp.SachKonto)
                {
                    BuildKontoTaxonomySlWithoutSl(item.Konto);
                    item.SteuerschluesselNrTorderel = 0;
                }
                else
                {
                    if (item.SteuerschluesselNrTorderel == 0)
                        item.SteuerschluesselNrTorderel = 50; // Standard
                    BuildKontoTaxonomySlWithSl(item.Konto, item.SteuerschluesselNrTorderel);
                    BuildKontoTaxonomySlWithoutSl(item.GegenKonto);
                }
            }
            return result;
        }

        /// <summary>
        /// validiert eine Sammelbuchung
        /// </summary>
        /// <param name="wj"></param>
        /// <param name="dbBuchungen"></param>
        /// <returns></returns>
        bool IsValidAtb(IWirtschaftsjahr wj, List<IBuchung> dbBuchungen)
        {
            bool result = true;
            // non-empty
            if (!dbBuchungen.Any()) return false;
            // mandatory data fields
            IBuchung first = dbBuchungen.First();
            var periode = new DateTime(first.BuchungsJahr, first.BuchungsMonat, 1);
            // All bookings must fall in the first booking's year and month and share its document
            // date.
            result = result && dbBuchungen.All(b => b.BuchungsJahr == first.BuchungsJahr && b.BuchungsMonat == first.BuchungsMonat);
            result = result && dbBuchungen.All(b => b.BelegDatum == first.BelegDatum);
            if (result)
            {
                // Zero means no gross account has been seen yet; the first gross detail sets it,
                // and every later gross detail in any booking must use the same account number.
                ulong sachNr = 0;
                foreach (var buchung in dbBuchungen)
                {
                    foreach (IBuchungsDetail detail in buchung)
                    {
                        if (detail.IsBrutto())
                        {
                            sachNr = sachNr == 0 ? detail.KontoNr : sachNr;
                            if (detail.KontoNr != sachNr)
                                return false;
                        }
                    }
                }
            }
            if (result)
            {
                // The first booking must have a document link, and each booking's first link must
                // equal it as a string; a booking without links yields null and fails.
                string beleglink = dbBuchungen.FirstOrDefault()?.Beleglinks.FirstOrDefault();
                if (beleglink == null)
                    return false;
                foreach (var item in dbBuchungen)
                {
                    var belegLinkItem = item.Beleglinks.FirstOrDefault();
                    if (item.Beleglinks.FirstOrDefault() != beleglink)
                        return false;
                }
            }
            return result;
        }

        Buchung MergeBuchungenToAtb(IWirtschaftsjahr wj, List<WeldeVia.Definitions.Fibu.IBuchung> dbBuchungen)
        {
            // Validation comes first so that the gross account found below is the same for every
            // booking.
            if (!IsValidAtb(wj, dbBuchungen))
                return null;
            Buchungsdetail firstBruttoBuchungsdetail = GetBruttoBuchungsdetail(wj, dbBuchungen, out ulong bruttoKontoNr);
            if (firstBruttoBuchungsdetail == null)
                return null;
            if (firstBruttoBuchungsdetail.Konto == null)
                return null;
            // A gross detail on a Sachkonto does not make a valid collective booking.
            if (firstBruttoBuchungsdetail.Konto.BuchungskontoTyp == Buchungskonto.KontoTyp.SachKonto)
                return null;

            Buchung result = null;

            // The merged booking reuses the GUID of the first booking.
            Guid beleg = dbBuchungen.First().GetCreateBuchungsGuid(true);

            var details = GetKostenWareneinsatzBuchungsdetails(wj, dbBuchungen, bruttoKontoNr);
            // Without any cost or goods detail the result stays null.
            if (details.Count > 0)
            {
                result = new Buchung();
                result.BuchungsDatum = GetBuchungsdatum(dbBuchungen);
                result.BelegDatum = MergeBuchungField(dbBuchungen, "Belegdatum", buchDetail => buchDetail.BelegDatum);
                result.BelegLinks.Add(MergeBuchungField(dbBuchungen, "Beleglink", buchDetail => buchDetail.Beleglinks.FirstOrDefault()));
                result.BuchungsGuid = beleg;
                result.BuchungsNr = MergeBuchungField(dbBuchungen, "BuchungsNr", buchDetail => buchDetail.BuchungsNr);
                result.BuchungsschluesselNr = MergeBuchungField(dbBuchungen, "BuchungsschlüsselNr", buchDetail => buchDetail.BuchungsschluesselNr);
                // Brutto-Konto
                result.Buchungsdetails.Add(firstBruttoBuchungsdetail);
                // Details
                result.Buchungsdetails.AddRange(details);
            }
            return result;
        }

        /// <summary>
        /// For each booking, takes the last kept detail whose counter account is the gross account
        /// and sets its amount to the negated gross amount of that booking. For example, gross
        /// details of -150.31 and -104.79 give details of 150.31 and 104.79.
        /// </summary>
        private List<Buchungsdetail> GetKostenWareneinsatzBuchungsdetails(IWirtschaftsjahr wj, List<IBuchung> dbBuchungen, ulong bruttoKontoNr)
        {
            var result = new List<Buchungsdetail>();
            foreach (IBuchung dbBuchung in dbBuchungen)
            {
                Buchungsdetail currentDetail = null;
                decimal currentBetrag = 0;
                foreach (IBuchungsDetail detail in dbBuchung)
                {
                    if (detail.IsBrutto())
                    {
                        // If a booking has several gross details, the last one's amount is used; a
                        // booking with none leaves 0.
                        currentBetrag = -detail.Betrag;
                    }
                    if (detail.GegenKontoNr == bruttoKontoNr)
                    {
                        // Kosten/Wareneinsatz drangehängt
                        Buchungsdetail item = ConvertBuchungsdetailOneToOne(wj, detail);
                        if (!SkipOriginalBuchungsDetail(item))
                        {
                            currentDetail = item;
                        }
                    }
                }
                // Bookings without a matching detail add nothing.
                if (currentDetail != null)
                {
                    currentDetail.Betrag = currentBetrag;
                    result.Add(currentDetail);
                }
            }
            return result;
        }

        /// <summary>
        /// Converts the first gross detail found and adds every later gross amount to it, so
        /// -150.31 and -104.79 become one detail of -255.10. Returns null and an account number of
        /// 0 when no detail is gross.
        /// </summary>
        private Buchungsdetail GetBruttoBuchungsdetail(IWirtschaftsjahr wj, List<IBuchung> dbBuchungen, out ulong firstBruttoKontoNr)
        {
            firstBruttoKontoNr = 0;
            Buchungsdetail firstBruttoBuchungsdetail = null;
            foreach (var myBuchung in dbBuchungen)
            {
                foreach (IBuchungsDetail dbBuchungsDetail in myBuchung)
                {
                    if (dbBuchungsDetail.IsBrutto())
                    {
                        if (firstBruttoBuchungsdetail == null)
                        {
                            firstBruttoKontoNr = dbBuchungsDetail.KontoNr;
                            firstBruttoBuchungsdetail = ConvertBuchungsdetailOneToOne(wj, dbBuchungsDetail);
                            // The summed gross detail has no single counterpart, so its counter
                            // account is cleared.
                            firstBruttoBuchungsdetail.GegenKonto = null;
                        }
                        else
                        {
                            firstBruttoBuchungsdetail.Betrag += dbBuchungsDetail.Betrag;
                        }
                    }
                }
            }
            return firstBruttoBuchungsdetail;
        }
    }
}
