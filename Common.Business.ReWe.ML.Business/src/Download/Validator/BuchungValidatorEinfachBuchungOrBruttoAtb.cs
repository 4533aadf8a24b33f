/*
 * Checks whether a predicted booking matches the booking actually recorded, collecting
 * German-language messages for every difference and returning whether none were found.
 * CompareBuchungen clears earlier results and remembers the first recorded line. It then finds the
 * fiscal year for the recorded booking date and merges the recorded lines into one Buchung. Next
 * it compares document dates and line counts. Finally it compares either a single line, allowing a
 * sign-reversed ("gedreht") entry, or a multi-line set by pairing lines one to one. The private
 * helpers compare account numbers and document numbers; IsBelegNr1Equal also adds its own message
 * when it reports a difference.
 */
using Common.Business.Global.QueueWatcher;
using Common.Business.ReWe.ML.Business.Model;
using Common.Business.ReWe.ML.Business.Tools;
using WeldeVia.Definitions.Fibu;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Common.Business.ReWe.ML.Business.Download.Validator
{
    /// <summary>
    /// Validator for simple bookings or gross entries; messages, FibuProject, CurrentCultureInfo
    /// and LastValidatedStbBuchung come from the BuchungValidator base.
    /// </summary>
    internal class BuchungValidatorEinfachBuchungOrBruttoAtb : BuchungValidator
    {
        /// <summary>
        /// Passes the connection and client identity straight to the base validator; no own state
        /// is set up.
        /// </summary>
        public BuchungValidatorEinfachBuchungOrBruttoAtb(DBConnection dbConnection, MandantIdent mandantIdent)
            : base(dbConnection, mandantIdent)
        {
        }

        /// <summary>
        /// Compares only the first predicted booking with all recorded lines. Both lists must be
        /// non-empty, because First() throws on an empty list; the null checks below only cover
        /// null elements.
        /// </summary>
        internal override bool CompareBuchungen(List<Business.Model.Buchung> predictedBuchungen, List<IBuchung> stbBuchungen)
        {
            // Every mismatch sets this to false, but the comparison carries on so that all
            // differences are reported in one pass.
            bool isValid = true;

            // Clears messages from an earlier call so that results of different bookings never
            // mix.
            ClearValidationResults();
            IBuchung firstStbBuchung = stbBuchungen.First();
            if (firstStbBuchung != null)
            {
                // When the first element is null, the previous LastValidatedStbBuchung is kept.
                this.LastValidatedStbBuchung = firstStbBuchung;
            }

            System.DateTime stbBookingDate = BuchungenConverter.GetBuchungsdatum(stbBuchungen);
            // A booking date outside every known fiscal year yields null and ends the check with
            // the message at the bottom.
            IWirtschaftsjahr wirtschaftsjahr = this.FibuProject.GetWJ(stbBookingDate);
            if (wirtschaftsjahr != null)
            {
                // Recorded lines are merged into one Buchung using the fiscal year, so that both
                // sides share the same model for comparison.
                Business.Model.Buchung existingStbBuchung = BuchungenConverter.ConvertBuchungen(wirtschaftsjahr, stbBuchungen);

                Business.Model.Buchung predictedBuchung = predictedBuchungen.First();
                if (predictedBuchung != null && existingStbBuchung != null)
                {
                    // Only the date part is compared, so differing times of day on the same date
                    // count as equal.
                    if (!predictedBuchung.BelegDatum.Date.Equals(existingStbBuchung.BelegDatum.Date))
                    {
                        this.AddValidationResult("Ungleiches Belegdatum: Vorgeschlagen: " + predictedBuchung.BelegDatum.Date.ToString("d", CurrentCultureInfo) + "; Gebucht: " + existingStbBuchung.BelegDatum.Date.ToString("d", CurrentCultureInfo));
                        isValid = false;
                    }

                    int numberOfLinesOfExistingStbBuchungsdetails = existingStbBuchung.Buchungsdetails.Count;
                    // Line details are compared only when both sides have the same number of
                    // lines; otherwise a single count message is added.
                    if (predictedBuchung.Buchungsdetails.Count == numberOfLinesOfExistingStbBuchungsdetails)
                    {
                        if (numberOfLinesOfExistingStbBuchungsdetails == 1)
                        {
                            // With exactly one line per side, the lines are compared directly,
                            // allowing for a reversed booking direction.
                            Buchungsdetail existingEntry = existingStbBuchung.Buchungsdetails.First();
                            Buchungsdetail predictedEntry = predictedBuchung.Buchungsdetails.First();
                            if (existingEntry != null && predictedEntry != null)
                            {
                                // Set when the amounts have equal size but opposite signs; only
                                // the message text depends on it.
                                bool isGedreht = false;
                                //based on absolute values ... now we have to check if its gedreht
                                if (Math.Abs(predictedEntry.Betrag) == Math.Abs(existingEntry.Betrag))
                                {
                                    //first we assume that the buchungszeile wasn't turned, then Kontos can be checked
                                    UInt64 predictedKontoNr = predictedEntry.Konto.KontoNr;
                                    // Example: predicted Betrag -100, Konto 1200, GegenKonto 8400;
                                    // recorded Betrag 100, Konto 8400, GegenKonto 1200. The
                                    // absolute values match and the signed values differ, so the
                                    // accounts are swapped to 8400/1200 and both checks pass.
                                    UInt64 predictedGegenKontoNr = predictedEntry.GegenKonto.KontoNr;

                                    //now if this is the turned buchungszeile
                                    if (predictedEntry.Betrag != existingEntry.Betrag)
                                    {
                                        // Equal absolute values with unequal signed values can
                                        // only mean opposite signs, so the line is treated as
                                        // reversed.
                                        isGedreht = true;
                                        //we have to swap Konto and GKonto
                                        predictedGegenKontoNr = predictedEntry.Konto.KontoNr;
                                        predictedKontoNr = predictedEntry.GegenKonto.KontoNr;
                                    }

                                    //Kontonumbers aren't identical either turned or not turned, then it's invalid
                                    if (predictedKontoNr != existingEntry.Konto.KontoNr)
                                    {
                                        // The message notes the reversal because the proposed
                                        // account shown is the swapped one.
                                        if (isGedreht)
                                        {
                                            this.AddValidationResult("Ungleiches Konto (bei gedrehter Buchung): Vorgeschlagen: " + predictedKontoNr + "; Gebucht: " + existingEntry.Konto.KontoNr);
                                        }
                                        else
                                        {
                                            this.AddValidationResult("Ungleiches Konto: Vorgeschlagen: " + predictedKontoNr + "; Gebucht: " + existingEntry.Konto.KontoNr);
                                        }
                                        isValid = false;
                                    }

                                    //GegenKontonumbers aren't identical either turned or not turned, then it's invalid
                                    if (predictedGegenKontoNr != existingEntry.GegenKonto.KontoNr)
                                    {
                                        if (isGedreht)
                                        {
                                            this.AddValidationResult("Ungleiches Gegenkonto (bei gedrehter Buchung): Vorgeschlagen: " + predictedGegenKontoNr + "; Gebucht: " + existingEntry.GegenKonto.KontoNr);
                                        }
                                        else
                                        {
                                            this.AddValidationResult("Ungleiches Gegenkonto: Vorgeschlagen: " + predictedGegenKontoNr + "; Gebucht: " + existingEntry.GegenKonto.KontoNr);
                                        }
                                        isValid = false;
                                    }
                                }
                                else
                                {
                                    // When the absolute amounts differ, the accounts are not
                                    // compared at all; only the amounts are reported, with two
                                    // decimals.
                                    this.AddValidationResult(string.Format("Ungleicher Betrag: Vorgeschlagen: {0:F2}; Gebucht: {1:F2}", predictedEntry.Betrag, existingEntry.Betrag));
                                    isValid = false;
                                }

                                // The tax key is compared whether or not the amounts matched.
                                if (predictedEntry.SteuerschluesselNrTorderel != existingEntry.SteuerschluesselNrTorderel)
                                {
                                    this.AddValidationResult(string.Format("Ungleicher Steuerschlüssel: Vorgeschlagen: {0}; Gebucht: {1}", predictedEntry.SteuerschluesselNrTorderel, existingEntry.SteuerschluesselNrTorderel));
                                    isValid = false;
                                }

                                // IsBelegNr1Equal adds its own message, so only the flag is set
                                // here.
                                if (!this.IsBelegNr1Equal(predictedEntry.BelegNr1, existingEntry.BelegNr1))
                                {
                                    isValid = false;
                                }
                            }
                            else
                            {
                                // Reached when either first line is null.
                                this.AddValidationResult("Die ersten Buchungszeilen konnten nicht gelesen werden.");
                                isValid = false;
                            }
                        }
                        else
                        {
                            // Each line is wrapped in a state object so that lines already paired
                            // can be marked and skipped.
                            List<BuchungsdetailValidationState> existingStbBuchungsdetailValidationStates = new List<BuchungsdetailValidationState>();
                            List<BuchungsdetailValidationState> predictedBuchungsdetailValidationStates = new List<BuchungsdetailValidationState>();
                            existingStbBuchung.Buchungsdetails.ForEach(stb => existingStbBuchungsdetailValidationStates.Add(new BuchungsdetailValidationState(stb)));
                            predictedBuchung.Buchungsdetails.ForEach(predicted => predictedBuchungsdetailValidationStates.Add(new BuchungsdetailValidationState(predicted)));

                            // Predicted lines must balance: for example, 100 and -100 sum to 0 and
                            // pass. Only the predicted side is checked for balance here.
                            decimal predictedBuchungBalance = predictedBuchung.Buchungsdetails.Sum(predicted => predicted.Betrag);
                            if (!predictedBuchungBalance.Equals(decimal.Zero))
                            {
                                AddValidationResult(string.Format("Der vorgeschlagene Buchungssaldo ist ungleich 0: {0:F}", predictedBuchungBalance));
                                isValid = false;
                            }

                            // Pairs lines greedily. Each recorded line takes the first unpaired
                            // predicted line with the same Konto, GegenKonto, signed Betrag,
                            // BelegNr1 and tax key. Unlike the single-line path, reversed signs
                            // are not accepted here. Two identical recorded lines need two
                            // identical predicted lines.
                            foreach (BuchungsdetailValidationState existingStbKontierung in existingStbBuchungsdetailValidationStates)
                            {
                                foreach (BuchungsdetailValidationState predictedKontierung in predictedBuchungsdetailValidationStates)
                                {
                                    // Predicted lines already marked IsValid are skipped, so one
                                    // predicted line can never be paired twice.
                                    if (predictedKontierung.ValidationState != BuchungsdetailValidationState.ValidationStates.IsValid && IsKontoNrEqual(existingStbKontierung, predictedKontierung) && IsGegenKontoNrEqual(existingStbKontierung, predictedKontierung))
                                    {
                                        // IsBelegNr1Equal adds a message every time it returns
                                        // false, so each candidate pair tried here with different
                                        // document numbers leaves a message, even if the recorded
                                        // line is later paired with another predicted line.
                                        if (existingStbKontierung.Buchungsdetail.Betrag.Equals(predictedKontierung.Buchungsdetail.Betrag) && IsBelegNr1Equal(predictedKontierung.Buchungsdetail.BelegNr1, existingStbKontierung.Buchungsdetail.BelegNr1))
                                        {
                                            if (existingStbKontierung.Buchungsdetail.SteuerschluesselNrTorderel == predictedKontierung.Buchungsdetail.SteuerschluesselNrTorderel)
                                            {
                                                predictedKontierung.ValidationState = BuchungsdetailValidationState.ValidationStates.IsValid;
                                                existingStbKontierung.ValidationState = BuchungsdetailValidationState.ValidationStates.IsValid;
                                                // Stops at the first pairing so that each recorded
                                                // line consumes at most one predicted line.
                                                break;
                                            }
                                        }
                                    }
                                }
                            }

                            // Every recorded line that found no partner is reported separately.
                            foreach (BuchungsdetailValidationState existingStbKontierung in existingStbBuchungsdetailValidationStates)
                            {
                                if (existingStbKontierung.ValidationState != BuchungsdetailValidationState.ValidationStates.IsValid)
                                {
                                    isValid = false;
                                    // The null-conditional operators let a missing account or
                                    // detail print as an empty value instead of throwing.
                                    AddValidationResult(string.Format("Die gebuchte Kontierung Konto: {0}, ", existingStbKontierung.Buchungsdetail?.Konto?.KontoNr) +
                                                         string.Format("Gegenkonto: {0}, ", existingStbKontierung.Buchungsdetail?.GegenKonto?.KontoNr) +
                                                         string.Format("Betrag: {0:F}, ", existingStbKontierung.Buchungsdetail?.Betrag) +
                                                         string.Format("SL: {0}, ", existingStbKontierung.Buchungsdetail?.SteuerschluesselNrTorderel) +
                                                         "BelegNr 1: " + existingStbKontierung.Buchungsdetail?.BelegNr1 +
                                                         ", wurde nicht bei den vorgeschlagenen Kontierungen gefunden!");
                                }
                            }

                            // Pairing is one to one and both counts are equal, so the number of
                            // unpaired predicted lines always equals the number of unpaired
                            // recorded lines.
                            foreach (BuchungsdetailValidationState predictedKontierung in predictedBuchungsdetailValidationStates)
                            {
                                if (predictedKontierung.ValidationState != BuchungsdetailValidationState.ValidationStates.IsValid)
                                {
                                    isValid = false;
                                    AddValidationResult(string.Format("Die vorgeschlagene Kontierung Konto: {0}, ", predictedKontierung.Buchungsdetail?.Konto?.KontoNr) +
                                                         string.Format("Gegenkonto: {0}, ", predictedKontierung.Buchungsdetail?.GegenKonto?.KontoNr) +
                                                         string.Format("Betrag: {0:F}, ", predictedKontierung.Buchungsdetail?.Betrag) +
                                                         string.Format("SL: {0}, ", predictedKontierung.Buchungsdetail?.SteuerschluesselNrTorderel) +
                                                         "BelegNr 1: " + predictedKontierung.Buchungsdetail?.BelegNr1 +
                                                         ", wurde nicht bei den gebuchten Kontierungen gefunden!");
                                }
                            }
                        }
                    }
                    else
                    {
                        // The lines are not compared in detail when the counts differ.
                        this.AddValidationResult(string.Format("Ungleiche Zahl von Buchungszeilen: Vorgeschlagen: {0}; Gebucht {1}", predictedBuchung.Buchungsdetails.Count, numberOfLinesOfExistingStbBuchungsdetails));
                        isValid = false;
                    }
                }
                else
                {
                    // Reached when the first predicted booking is null or the conversion returned
                    // null.
                    this.AddValidationResult("Vorgeschlagene Buchung oder StB-Buchung konnte nicht geladen werden.");
                    isValid = false;
                }
            }
            else
            {
                // The fiscal year lookup returned null for the recorded booking date.
                this.AddValidationResult("Ungültiges Buchungsdatum: " + stbBookingDate.ToString("d", CurrentCultureInfo));
                isValid = false;
            }

            return isValid;
        }


        /// <summary>
        /// Returns false if any part on either side is null, so two lines that both lack a Konto
        /// never count as equal.
        /// </summary>
        private static bool IsKontoNrEqual(BuchungsdetailValidationState existingStbKontierung, BuchungsdetailValidationState predictedKontierung)
        {
            if (existingStbKontierung != null && existingStbKontierung.Buchungsdetail != null && existingStbKontierung.Buchungsdetail.Konto != null &&
                predictedKontierung != null && predictedKontierung.Buchungsdetail != null && predictedKontierung.Buchungsdetail.Konto != null)
            {
                if (existingStbKontierung.Buchungsdetail.Konto.KontoNr == predictedKontierung.Buchungsdetail.Konto.KontoNr)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Unlike IsKontoNrEqual, a missing GegenKonto counts as number 0. Two lines without a
        /// GegenKonto therefore match, and a missing GegenKonto matches an explicit 0.
        /// </summary>
        private static bool IsGegenKontoNrEqual(BuchungsdetailValidationState existingStbKontierung, BuchungsdetailValidationState predictedKontierung)
        {
            if (existingStbKontierung?.Buchungsdetail != null)
            {
                if (predictedKontierung?.Buchungsdetail != null)
                {
                    // Default used when the recorded line has no GegenKonto.
                    UInt64 existingStbGegenkontoNr = 0;
                    if (existingStbKontierung.Buchungsdetail.GegenKonto != null)
                    {
                        existingStbGegenkontoNr = existingStbKontierung.Buchungsdetail.GegenKonto.KontoNr;
                    }

                    // Default used when the predicted line has no GegenKonto.
                    UInt64 predictedGegenkontoNr = 0;
                    if (predictedKontierung.Buchungsdetail.GegenKonto != null)
                    {
                        predictedGegenkontoNr = predictedKontierung.Buchungsdetail.GegenKonto.KontoNr;
                    }

                    if (existingStbGegenkontoNr == predictedGegenkontoNr)
                    {
                        return true;
                    }
                }
            }
            // A missing line or detail on either side never matches.
            return false;
        }

        /// <summary>
        /// Both numbers must be non-null: a null predicted number throws at Equals, and a null
        /// recorded number throws at Replace. Adds a message whenever it returns false.
        /// </summary>
        private bool IsBelegNr1Equal(string predictedBelegNr, string existingStbBelegNr)
        {
            // Stays true unless the numbers differ even after hyphens are removed.
            bool r = true;

            // Comparison is ordinal and case-sensitive; the hyphen-stripped comparison below only
            // runs when the exact one fails.
            if (!predictedBelegNr.Equals(existingStbBelegNr))
            {
                string predictedInv = predictedBelegNr.Replace("-", "");
                // Example: "R-17" and "R17" both become "R17" and count as equal.
                string existingInv = existingStbBelegNr.Replace("-", "");

                if (!predictedInv.Equals(existingInv))
                {
                    // The message shows the original values with their hyphens, not the stripped
                    // ones.
                    this.AddValidationResult("Ungleiche BelegNr 1: Vorgeschlagen: " + predictedBelegNr + "; Gebucht: " + existingStbBelegNr);
                    r = false;
                }
            }

            return r;
        }
    }
}
