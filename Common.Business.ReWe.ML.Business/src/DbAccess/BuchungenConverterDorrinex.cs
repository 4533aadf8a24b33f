/*
 * Converts a single DORRINEX booking into a flat Buchung whose lines are chosen and tax-adjusted
 * by how many lines survive skipping. ConvertBuchungen checks the input count and hands the one
 * booking to ConvertBuchungDorrinex, which copies the header through the base helper and then
 * fills Buchungsdetails. In the multi-line path, CalcNettoToBruttoBetrag grosses up SachKonto
 * amounts, and any remaining difference is corrected or logged.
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
    /// <summary>
    /// Converter for DORRINEX data: handles exactly one booking per call.
    /// </summary>
    internal class BuchungenConverterDorrinex : BuchungenConverter
    {
        public BuchungenConverterDorrinex(bool officeClient, long clientNumber, bool printKontoNummer, Target target)
            : base(officeClient, clientNumber, printKontoNummer, target)
        {
        }

        /// <summary>
        /// A list holding a single null entry also yields null, but without logging.
        /// </summary>
        internal override Buchung ConvertBuchungen(IWirtschaftsjahr wj, List<IBuchung> dbBuchungen)
        {
            Buchung result = null;
            if (dbBuchungen.Count == 1)
            {
                var buchung = dbBuchungen.First();
                if (buchung != null)
                {
                    result = ConvertBuchungDorrinex(wj, buchung);
                }
            }
            else
            {
                // More than one or zero bookings only logs an error and yields null.
                Static.TraceError($"Unexpected {dbBuchungen.Count} Buchungen in DORRINEX mode '{(OfficeClient ? "K" : "")}{ClientNumber}'", _target);
            }
            return result;
        }

        /// <summary>
        /// Two lines: only the non-SachKonto line is kept, carrying the tax key of its counter
        /// account. Otherwise every line is kept, SachKonto amounts are grossed up and the result
        /// is balanced.
        /// </summary>
        protected Buchung ConvertBuchungDorrinex(IWirtschaftsjahr wj, IBuchung dbBuchung)
        {
            // The header comes from the base conversion; lines are added afterwards, so the result
            // starts with no details from this method.
            var result = ConvertBuchungOneToOneFlat(dbBuchung);
            List<Buchungsdetail> details = new List<Buchungsdetail>();
            foreach (IBuchungsDetail detail in dbBuchung)
            {
                Buchungsdetail item = ConvertBuchungsdetailOneToOne(wj, detail);
                // Skipped lines are dropped before counting, so the two-line case below refers to
                // kept lines only.
                if (!SkipOriginalBuchungsDetail(item))
                {
                    details.Add(item);
                }
            }
            // With two kept lines, only non-SachKonto lines are added. If both are non-SachKonto,
            // both are kept; if both are SachKonto, the result has no lines.
            if (details.Count == 2)
            {
                foreach (Buchungsdetail item in details)
                {
                    if (item.Konto.BuchungskontoTyp != Buchungskonto.KontoTyp.SachKonto)
                    {
                        BuildKontoTaxonomySlWithoutSl(item.Konto);
                        // The line's own tax key is attached to its counter account's taxonomy,
                        // while the account itself gets none.
                        BuildKontoTaxonomySlWithSl(item.GegenKonto, item.SteuerschluesselNrTorderel);
                        // With key 0, SteuerProzentsatz keeps whatever the one-to-one conversion
                        // set.
                        if (item.SteuerschluesselNrTorderel != 0)
                            item.SteuerProzentsatz = ConvertTorderelSlToSteuersatzDict(dbBuchung.BelegDatum, item.SteuerschluesselNrTorderel);
                        result.Buchungsdetails.Add(item);
                    }
                }
            }
            else
            {
                foreach (Buchungsdetail item in details)
                {
                    if (item.Konto.BuchungskontoTyp != Buchungskonto.KontoTyp.SachKonto)
                    {
                        BuildKontoTaxonomySlWithoutSl(item.Konto);
                        // Non-SachKonto lines lose their tax key, so they are never picked as the
                        // correction line below.
                        item.SteuerschluesselNrTorderel = 0;
                    }
                    else
                    {
                        if (item.SteuerschluesselNrTorderel == 0)
                            item.SteuerschluesselNrTorderel = 50; // Standard
                        BuildKontoTaxonomySlWithSl(item.Konto, item.SteuerschluesselNrTorderel);
                        BuildKontoTaxonomySlWithoutSl(item.GegenKonto);
                        // Net amounts are grossed up here, so the balance check below can see
                        // rounding differences.
                        item.Betrag = CalcNettoToBruttoBetrag(dbBuchung.BelegDatum, item.Betrag, item.SteuerschluesselNrTorderel);
                        item.SteuerProzentsatz = ConvertTorderelSlToSteuersatzDict(dbBuchung.BelegDatum, item.SteuerschluesselNrTorderel);
                    }
                    result.Buchungsdetails.Add(item);
                }
                // Rounding of each grossed-up line can leave a cent difference; it is pushed onto
                // the first SachKonto line with a key other than 0 and 50.
                var sum = result.Buchungsdetails.Sum(buchungsdetail => buchungsdetail.Betrag);
                // Example: a sum of 0.01 lowers the chosen line's amount by 0.01, making the total
                // 0.
                if (sum != 0)
                {
                    Buchungsdetail item = null;
                    foreach (Buchungsdetail detail in result.Buchungsdetails)
                    {
                        // The first match in list order is taken; default-key lines (50) are never
                        // corrected.
                        if (detail.Konto.BuchungskontoTyp == Buchungskonto.KontoTyp.SachKonto && detail.SteuerschluesselNrTorderel != 0 && detail.SteuerschluesselNrTorderel != 50)
                        {
                            item = detail;
                            break;
                        }
                    }
                    // If no line qualifies, the difference stays and the unbalanced booking is
                    // still returned.
                    if (item != null)
                    {
                        item.Betrag -= sum;
                        // The sum is recomputed to confirm the correction; a non-zero result is
                        // only logged.
                        sum = result.Buchungsdetails.Sum(buchungsdetail => buchungsdetail.Betrag);
                        if (sum != 0)
                            Static.TraceError($"Posting balance after correction for posting {result.BuchungsGuid} with booking date 01.{dbBuchung.BuchungsMonat:##}.{dbBuchung.BuchungsJahr:####} of client '{(OfficeClient ? "K" : "")}{ClientNumber}' is {sum:F}!", _target);
                    }
                    else
                        Static.TraceError($"Posting balance for posting {result.BuchungsGuid} with booking date 01.{dbBuchung.BuchungsMonat:##}.{dbBuchung.BuchungsJahr:####} of client '{(OfficeClient ? "K" : "")}{ClientNumber}' is {sum:F}! Found no posting line for correction!", _target);
                }
            }
            return result;
        }

        /// <summary>
        /// Example: 100.00 net at 19 percent gives 119.00; the result is rounded to two decimals.
        /// </summary>
        private decimal CalcNettoToBruttoBetrag(DateTime steuerDatum, decimal nettoBetrag, int steuerschluesselNrTorderel)
        {
            // The rate is a percentage, such as 19, and depends on the receipt date passed in.
            decimal mwst = ConvertTorderelSlToSteuersatzDict(steuerDatum, steuerschluesselNrTorderel);
            // decimal.Round without a mode rounds midpoints to even, so 0.125 becomes 0.12 and
            // 0.135 becomes 0.14.
            return decimal.Round((nettoBetrag + nettoBetrag * mwst / 100), 2);
        }

    }
}
