/*
 * Converts one machine-learning response for a booking, given as JSON, into InvoiceAccountingData
 * with recipient, issuer, invoice header and ordered accounting predictions. LoadSourceData keeps
 * the booking id and the parsed object in instance fields, and GetPredictedInvoiceAccountingData
 * reads them, so for each response the two calls must come in that order. Every extracted field is
 * an array of candidate values, and GetMostConfidentValue reduces each array to one string, never
 * null. Dates and amounts are parsed from those strings with en-US rules, and parse failures fall
 * back to null, 0 or an empty value rather than throwing.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Common.Business.ReWe.ML.Business.Download.Model;
using Newtonsoft.Json;

namespace Common.Business.ReWe.ML.Business.Download.EtlHandler
{
    internal class CoraixxHandler : EtlMlHandler
    {
        /// <summary>
        /// Fixed en-US culture, with '.' as decimal point and ',' as thousands separator, so
        /// parsing confidences, amounts and dates does not depend on the server's culture.
        /// </summary>
        private readonly CultureInfo _cultureInfoCoraixx = new CultureInfo("en-US");
        /// <summary>
        /// Set by LoadSourceData and read by every later extraction call; stays null if the JSON
        /// text was the literal null.
        /// </summary>
        private Rootobject _rootobject;
        /// <summary>
        /// Item1 is the booking id written into InvoiceHead and log messages; Item2 is the raw JSON
        /// text.
        /// </summary>
        private Tuple<Guid, string> _responsePerBuchung;

        /// <summary>
        /// Stores the pair before parsing so later log messages can name the booking. Any exception
        /// from deserialization, such as malformed JSON, is traced and turned into false, which the
        /// caller uses to skip this response.
        /// </summary>
        internal override bool LoadSourceData(Tuple<Guid, string> responsePerBuchung)
        {
            _responsePerBuchung = responsePerBuchung;

            try
            {
                _rootobject = CoraixxResponseReader.Deserialize(_responsePerBuchung.Item2);
                return true;
            }
            catch (Exception ex)
            {
                ex.TraceError();
                return false;
            }
        }

        /// <summary>
        /// Returns null unless the document type is exactly "Rechnung" and an invoice date parses;
        /// otherwise it fills the parties, header and accounting lines from the current
        /// _rootobject.
        /// </summary>
        internal override InvoiceAccountingData GetPredictedInvoiceAccountingData()
        {
            InvoiceAccountingData returnValue = null;

            // If any level of the chain is missing, GetMostConfidentValue receives null and
            // returns an empty string, so Equals below cannot throw. A Doc_Type[] can be passed as
            // KiValue[] through array covariance.
            var docType = GetMostConfidentValue(_rootobject?.document?.doc_type);

            if (docType.Equals("Rechnung"))
            {
                // The invoice date is required because it becomes both BelegDatum and
                // BuchungsDatum.
                var invoiceDate = ExtractInvoiceDate(_rootobject);

                if (invoiceDate != null)
                {
                    returnValue = new InvoiceAccountingData();

                    // A missing debtor or creditor block leaves the Recipient or InvoiceIssuer
                    // fields as the new object created them.
                    var debtor = ExtractDebtor(_rootobject);

                    if (debtor != null)
                    {
                        returnValue.Recipient.KontoKurzBezeichnung = GetMostConfidentValue(debtor.debtor_name);
                        returnValue.Recipient.StrasseHausNr = GetMostConfidentValue(debtor.debtor_street);
                        returnValue.Recipient.Plz = GetMostConfidentValue(debtor.debtor_postcode);
                        returnValue.Recipient.Ort = GetMostConfidentValue(debtor.debtor_city);
                        returnValue.Recipient.UStId = GetMostConfidentValue(debtor.debtor_vat_id);
                        returnValue.Recipient.Ibans = ExtractDebtorIbans(debtor);
                        returnValue.Recipient.Steuernummer = "";
                    }

                    var creditor = ExtractCreditor(_rootobject);
                    if (creditor != null)
                    {
                        returnValue.InvoiceIssuer.KontoKurzBezeichnung = GetMostConfidentValue(creditor.creditor_name);
                        returnValue.InvoiceIssuer.StrasseHausNr = GetMostConfidentValue(creditor.creditor_street);
                        returnValue.InvoiceIssuer.Plz = GetMostConfidentValue(creditor.creditor_postcode);
                        returnValue.InvoiceIssuer.Ort = GetMostConfidentValue(creditor.creditor_city);
                        returnValue.InvoiceIssuer.UStId = GetMostConfidentValue(creditor.creditor_vat_id);
                        returnValue.InvoiceIssuer.Ibans = ExtractCreditorIbans(creditor);
                        returnValue.InvoiceIssuer.Steuernummer = "";
                    }
                    
                    returnValue.InvoiceHead.BuchungsId = _responsePerBuchung.Item1;
                    returnValue.InvoiceHead.BelegDatum = (DateTime)invoiceDate;
                    returnValue.InvoiceHead.BuchungsDatum = (DateTime) invoiceDate;
                    returnValue.InvoiceHead.BelegNr1 = ExtractInvoiceNumber(_rootobject);

                    // Waehrungsinformationen
                    returnValue.InvoiceHead.WaehrungIso = ExtractInvoiceCurrency(_rootobject);
                    // Gross total becomes 0 when it is missing or unparseable.
                    returnValue.InvoiceHead.GesamtBruttoBetrag = ExtractGrossTotal(_rootobject);

                    // Faelligkeitsinformationen
                    var dueDate = ExtractDueDate(_rootobject);
                    // NettoFaelligkeit is only assigned when a due date parses.
                    if (dueDate != null)
                    {
                        returnValue.InvoiceHead.NettoFaelligkeit = (DateTime) dueDate;
                    }

                    var accountingPositions = ExtractAccountingPositions(_rootobject);

                    // With no accounting positions the invoice data is still returned, just
                    // without predictions.
                    if (accountingPositions.Count > 0)
                    {
                        // Unparseable positions sort as 0, and OrderBy is stable, so positions
                        // "3", "1", "abc", "1" come out as "abc", "1", "1" (in their original
                        // order), "3".
                        var orderedAccountingPositions = accountingPositions.OrderBy(accountingPosition =>
                        {
                            if (int.TryParse(GetMostConfidentValue(accountingPosition.position), out var pos))
                            {
                                return pos;
                            }

                            return 0;
                        });

                        foreach (var posRow in orderedAccountingPositions)
                        {
                            var accPrediction = new AccountingPrediction();

                            // Position is left unassigned when the text is not an integer.
                            if (int.TryParse(GetMostConfidentValue(posRow.position), out var pos))
                            {
                                accPrediction.Position = pos;
                            }

                            ExtractKtoTaxAndSteuerSl(GetMostConfidentValue(posRow.account), out var kReSoll, out var skRe);
                            ExtractKtoTaxAndSteuerSl(GetMostConfidentValue(posRow.contra_account), out var kReHaben, out var skRh);

                            accPrediction.AccountTaxonomy = kReSoll;
                            accPrediction.ContraAccountTaxonomy = kReHaben;
                            // The tax key comes from the account unless that is 0, then from the
                            // contra account: account "K1" and contra "K2@9" give 9; if both carry
                            // a non-zero key, the account's wins.
                            accPrediction.SteuerSl = skRe != 0 ? skRe : skRh;

                            // NumberStyles.Currency under en-US accepts thousands separators and
                            // parentheses, so "1,234.50" gives 1234.50 and "(5.00)" gives -5.00;
                            // on failure GrossAmount is not assigned.
                            if (decimal.TryParse(GetMostConfidentValue(posRow.amount), NumberStyles.Currency, _cultureInfoCoraixx, out var betragSt))
                            {
                                accPrediction.GrossAmount = betragSt;
                            }

                            returnValue.AccountingPredictions.Add(accPrediction);
                        }
                    }
                    else
                    {
                        Static.TraceInformation($"No accounting predictions! (BelegId: {_responsePerBuchung.Item1})");
                    }
                }
                else
                {
                    Static.TraceInformation($"No valid Belegdatum! (BuchungsId: {_responsePerBuchung.Item1})");
                }
            }
            else
            {
                Static.TraceInformation($"Response isn't \"Rechnung\", it is {docType}! Skipping. (BuchungsId: {_responsePerBuchung.Item1})");
            }

            return returnValue;
        }

        /// <summary>
        /// Splits an account text at '@' into the account part and an integer tax key: "K1@9" gives
        /// ("K1", 9), "K1" gives ("K1", 0), "K1@x" gives ("K1", 0) because a failed TryParse writes
        /// 0. Parts after the second are ignored. The input must not be null; callers pass
        /// GetMostConfidentValue results.
        /// </summary>
        protected static void ExtractKtoTaxAndSteuerSl(string accountingPredictionContraAccountIdentification, out string ktoTaxonomy, out int steuerSl)
        {
            ktoTaxonomy = "";
            steuerSl = 0;

            var parts = accountingPredictionContraAccountIdentification.Split('@');

            // Split always returns at least one element, so this branch always runs; an empty
            // input gives an empty account part.
            if (parts.Length >= 1)
            {
                ktoTaxonomy = parts[0];
            }

            if (parts.Length >= 2)
            {
                int.TryParse(parts[1], out steuerSl);
            }
        }

        private IList<Accounting> ExtractAccountingPositions(Rootobject rootobject)
        {
            // ToList builds a new list, and a missing chain yields an empty list, so the caller
            // can test Count without a null check.
            return rootobject?.document?.doc_details?.prediction?.accounting?.ToList() ?? new List<Accounting>();
        }

        /// <summary>
        /// Reduces the candidates pairwise from left to right; the literal string "null" marks a
        /// candidate without confidence, and such candidates lose to any with a confidence. Returns
        /// an empty string for a null or empty array.
        /// </summary>
        private string GetMostConfidentValue(KiValue[] kiValues)
        {
            if (kiValues != null && kiValues.Length > 0)
            {
                // A one-element array is returned by Aggregate without calling the lambda,
                // whatever its confidence.
                var theOne = kiValues.Aggregate((kiValue1, kiValue2) =>
                {
                    if (kiValue1.confidence != "null"
                     && kiValue2.confidence != "null")
                    {
                        // A confidence that is a real null passes the "null" text check but fails
                        // TryParse, so the other candidate wins. Under en-US, "0.8" against "0.95"
                        // picks the second.
                        if (!float.TryParse(kiValue1.confidence, NumberStyles.Float, _cultureInfoCoraixx, out var c1))
                        {
                            return kiValue2;
                        }

                        if (!float.TryParse(kiValue2.confidence, NumberStyles.Float, _cultureInfoCoraixx, out var c2))
                        {
                            return kiValue1;
                        }

                        // On equal confidences the later candidate wins: "0.5" and "0.5" keep the
                        // second.
                        return c1 > c2 ? kiValue1 : kiValue2;
                    }

                    if (kiValue1.confidence != "null")
                    {
                        return kiValue1;
                    }

                    if (kiValue2.confidence != "null")
                    {
                        return kiValue2;
                    }

                    // When neither has a confidence the earlier one is kept, so an all-"null"
                    // array yields its first element.
                    return kiValue1;
                });

                if (theOne != null)
                {
                    // A chosen candidate with a null value still gives an empty string.
                    return theOne.value ?? string.Empty;
                }
            }

            return string.Empty;
        }

        private static Debtor ExtractDebtor(Rootobject rootobject)
        {
            return rootobject?.document?.doc_details?.extraction?.debtor;
        }

        private static Creditor ExtractCreditor(Rootobject rootobject)
        {
            return rootobject?.document?.doc_details?.extraction?.creditor;
        }

        /// <summary>
        /// Accepts only the exact year-month-day form with dashes; any other form returns null,
        /// which makes GetPredictedInvoiceAccountingData return null.
        /// </summary>
        private DateTime? ExtractInvoiceDate(Rootobject rootobject)
        {
            var invoiceDetails = ExtractInvoiceDetails(rootobject);

            if (invoiceDetails != null)
            {
                if (DateTime.TryParseExact(GetMostConfidentValue(invoiceDetails.invoice_date), "yyyy-MM-dd", _cultureInfoCoraixx, DateTimeStyles.AssumeLocal, out var resultDt))
                {
                    return resultDt;
                }
            }

            return null;
        }

        /// <summary>
        /// Empty string when the invoice details block is missing.
        /// </summary>
        private string ExtractInvoiceNumber(Rootobject rootobject)
        {
            var invoiceDetails = ExtractInvoiceDetails(rootobject);

            return invoiceDetails != null
                ? GetMostConfidentValue(invoiceDetails.invoice_number)
                : string.Empty;
        }

        /// <summary>
        /// Uses the same exact date format as the invoice date; null when the due block, its date
        /// array or a parseable value is missing.
        /// </summary>
        private DateTime? ExtractDueDate(Rootobject rootobject)
        {
            var invoiceDetails = ExtractInvoiceDetails(rootobject);

            if (invoiceDetails?.due != null)
            {
                if (invoiceDetails.due.due_date != null)
                {
                    if (DateTime.TryParseExact(GetMostConfidentValue(invoiceDetails.due.due_date), "yyyy-MM-dd", _cultureInfoCoraixx, DateTimeStyles.AssumeLocal, out var dt))
                    {
                        return dt;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Empty string when the invoice details block is missing.
        /// </summary>
        private string ExtractInvoiceCurrency(Rootobject rootobject)
        {
            var invoiceDetails = ExtractInvoiceDetails(rootobject);

            return invoiceDetails != null
                ? GetMostConfidentValue(invoiceDetails.currency)
                : string.Empty;
        }

        /// <summary>
        /// Uses the same currency parsing as line amounts; returns 0 when missing or unparseable,
        /// so 0 cannot be told apart from absence.
        /// </summary>
        private decimal ExtractGrossTotal(Rootobject rootobject)
        {
            var invoiceDetails = ExtractInvoiceDetails(rootobject);

            if (invoiceDetails != null)
            {
                if (decimal.TryParse(GetMostConfidentValue(invoiceDetails.gross_total), NumberStyles.Currency, _cultureInfoCoraixx, out var result))
                {
                    return result;
                }
            }

            return 0.0M;
        }

        /// <summary>
        /// Collects one IBAN per bank account, the most confident candidate, in array order;
        /// accounts without an IBAN array or with an empty chosen value are skipped. The creditor
        /// must not be null, which the caller checks.
        /// </summary>
        private IList<string> ExtractCreditorIbans(Creditor creditor)
        {
            IList<string> result = new List<string>();
                
            // A creditor without a bank-account array gives an empty list.
            if (creditor.creditor_bank_account == null)
            {
                return result;
            }

            foreach (var creditorBankAccount in creditor.creditor_bank_account)
            {
                if (creditorBankAccount.creditor_iban != null)
                {
                    var iban = GetMostConfidentValue(creditorBankAccount.creditor_iban);
                    if (iban.Length > 0)
                    {
                        result.Add(iban);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Debtor counterpart of ExtractCreditorIbans with the same skipping rules; the debtor must
        /// not be null.
        /// </summary>
        private IList<string> ExtractDebtorIbans(Debtor debtor)
        {
            IList<string> result = new List<string>();

            // As with creditors, a missing debtor bank-account array gives an empty list.
            if (debtor.debtor_bank_account == null)
            {
                return result;
            }

            foreach (var debtorBankAccount in debtor.debtor_bank_account)
            {
                if (debtorBankAccount.debtor_iban != null)
                {
                    var iban = GetMostConfidentValue(debtorBankAccount.debtor_iban);
                    if (iban.Length > 0)
                    {
                        result.Add(iban);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Shared lookup used by every invoice-detail extractor; returns null when any level is
        /// missing and is repeated on each call.
        /// </summary>
        private static Invoice_Details ExtractInvoiceDetails(Rootobject rootobject)
        {
            return rootobject?.document?.doc_details?.extraction?.invoice_details;
        }
    }
}
