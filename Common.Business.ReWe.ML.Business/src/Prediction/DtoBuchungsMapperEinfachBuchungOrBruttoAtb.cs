/*
 * Turns one invoice's accounting predictions into bookings. The invoice issuer becomes a Kreditor
 * account, and each prediction becomes a detail that carries its gross amount and tax key.
 * Whichever side of a prediction has the taxonomy "Kreditor" gets the issuer account, and the
 * other side gets a SachKonto that holds only a taxonomy. Account numbers stay 0 here;
 * KontoNrResolver fills them in afterwards, resolving the Kreditor by UStId, Ibans or Steuernummer
 * and each SachKonto by taxonomy. A single prediction and several predictions take separate
 * branches, but both produce exactly one Buchung.
 */
using Common.Business.ReWe.ML.Business.Model;
using System.Collections.Generic;
using System.Linq;
// ReSharper disable InconsistentNaming

namespace Common.Business.ReWe.ML.Business.Prediction
{
    internal class DtoBuchungsMapperEinfachBuchungOrBruttoAtb : DtoBuchungsMapper

    {
        /// <summary>
        /// Both branches add exactly one Buchung to the list. With zero predictions the else branch
        /// runs, and the loop adds nothing, so the Buchung has no details.
        /// </summary>
        internal override List<Buchung> ConvertPredictionToBuchungen(Download.Model.InvoiceAccountingData invoiceAccountingData)
        {
            var buchungen = new List<Buchung>();
            // This branch has no Undefined counter-account case. An empty ContraAccountTaxonomy
            // here still becomes a SachKonto with an empty taxonomy.
            if (invoiceAccountingData.AccountingPredictions.Count == 1)
            {
                var prediction = invoiceAccountingData.AccountingPredictions.First();
                // Built from InvoiceIssuer with KontoNr left at 0, so that KontoNrResolver looks
                // the number up from UStId or Ibans.
                var erKontoHeader = new Buchungskonto
                {
                    BuchungskontoTyp = Buchungskonto.KontoTyp.KreditorKonto,
                    KontoKurzBezeichnung = invoiceAccountingData.InvoiceIssuer.KontoKurzBezeichnung,
                    StrasseHausNr = invoiceAccountingData.InvoiceIssuer.StrasseHausNr,
                    Plz = invoiceAccountingData.InvoiceIssuer.Plz,
                    Ort = invoiceAccountingData.InvoiceIssuer.Ort,
                    UStId = invoiceAccountingData.InvoiceIssuer.UStId,
                    Ibans = invoiceAccountingData.InvoiceIssuer.Ibans
                };
                var buchungsdetail = new Buchungsdetail
                {
                    BelegNr1 = invoiceAccountingData.InvoiceHead.BelegNr1,
                    WaehrungISO = invoiceAccountingData.InvoiceHead.WaehrungIso,
                }; 
                // BuchungsDatum is set from BelegDatum, so the booking date equals the document
                // date.
                var buchung = new Buchung()
                {
                    BuchungsGuid = invoiceAccountingData.InvoiceHead.BuchungsId,
                    BelegDatum = invoiceAccountingData.InvoiceHead.BelegDatum,
                    BuchungsDatum = invoiceAccountingData.InvoiceHead.BelegDatum,
                    NettoFaelligkeit = invoiceAccountingData.InvoiceHead.NettoFaelligkeit,
                };
                // Equals(string) compares ordinally and case-sensitively, so only an exact
                // "Kreditor" selects the issuer. If both taxonomies are "Kreditor", this first
                // test wins and the counter account becomes a SachKonto with taxonomy "Kreditor".
                if (prediction.AccountTaxonomy.Equals("Kreditor"))
                {
                    buchungsdetail.Konto = erKontoHeader;
                    buchungsdetail.GegenKonto = new Buchungskonto()
                    {
                        BuchungskontoTyp = Buchungskonto.KontoTyp.SachKonto,
                        KontoTaxonomy = prediction.ContraAccountTaxonomy
                    };
                }
                else if (prediction.ContraAccountTaxonomy.Equals("Kreditor"))
                {
                    buchungsdetail.Konto = new Buchungskonto()
                    {
                        BuchungskontoTyp = Buchungskonto.KontoTyp.SachKonto,
                        KontoTaxonomy = prediction.AccountTaxonomy
                    };
                    buchungsdetail.GegenKonto = erKontoHeader;
                }
                else
                {
                    // Neither side names the issuer, so both become SachKonten and the issuer data
                    // is not used in this detail.
                    buchungsdetail.Konto = new Buchungskonto()
                    {
                        BuchungskontoTyp = Buchungskonto.KontoTyp.SachKonto,
                        KontoTaxonomy = prediction.AccountTaxonomy
                    };
                    buchungsdetail.GegenKonto = new Buchungskonto()
                    {
                        BuchungskontoTyp = Buchungskonto.KontoTyp.SachKonto,
                        KontoTaxonomy = prediction.ContraAccountTaxonomy
                    };
                }

                // GrossAmount is booked as it is; no net or tax split happens in this mapper.
                buchungsdetail.Betrag = prediction.GrossAmount;
                buchungsdetail.SteuerschluesselNrTorderel = prediction.SteuerSl;
                buchung.Buchungsdetails.Add(buchungsdetail);
                buchungen.Add(buchung);
            }
            else
            {
                // One issuer account instance is shared by every detail that references it. Once
                // KontoNrResolver sets its KontoNr for the first such detail, later details see a
                // nonzero KontoNr and skip the lookup.
                var erKontoHeader = new Buchungskonto
                {
                    BuchungskontoTyp = Buchungskonto.KontoTyp.KreditorKonto,
                    KontoKurzBezeichnung = invoiceAccountingData.InvoiceIssuer.KontoKurzBezeichnung,
                    StrasseHausNr = invoiceAccountingData.InvoiceIssuer.StrasseHausNr,
                    Plz = invoiceAccountingData.InvoiceIssuer.Plz,
                    Ort = invoiceAccountingData.InvoiceIssuer.Ort,
                    UStId = invoiceAccountingData.InvoiceIssuer.UStId,
                    Ibans = invoiceAccountingData.InvoiceIssuer.Ibans
                };

                var buchung = new Buchung()
                {
                    BuchungsGuid = invoiceAccountingData.InvoiceHead.BuchungsId,
                    BelegDatum = invoiceAccountingData.InvoiceHead.BelegDatum,
                    BuchungsDatum = invoiceAccountingData.InvoiceHead.BelegDatum,
                    NettoFaelligkeit = invoiceAccountingData.InvoiceHead.NettoFaelligkeit,
                };
                // index is incremented before use, so it starts at 1 and index == 1 marks the
                // first prediction.
                var index = 0;
                foreach (var prediction in invoiceAccountingData.AccountingPredictions)
                {
                    index++;
                    var buchungsdetail = new Buchungsdetail
                    {
                        BelegNr1 = invoiceAccountingData.InvoiceHead.BelegNr1,
                        WaehrungISO = invoiceAccountingData.InvoiceHead.WaehrungIso,
                    };

                    if (prediction.AccountTaxonomy.Equals("Kreditor"))
                    {
                        buchungsdetail.Konto = erKontoHeader;
                        // Only the first prediction may be a Kreditor line without a counter
                        // taxonomy; its GegenKonto becomes Undefined, which KontoNrResolver skips.
                        // Later predictions with an empty ContraAccountTaxonomy still get a
                        // SachKonto that must resolve. Example: predictions (Kreditor, "") and
                        // (Kreditor, "") give an Undefined GegenKonto for the first and a
                        // SachKonto with "" for the second.
                        if (index == 1 && prediction.ContraAccountTaxonomy.Length == 0)
                        {
                            buchungsdetail.GegenKonto = new Buchungskonto()
                            {
                                BuchungskontoTyp = Buchungskonto.KontoTyp.Undefined
                            };
                        }
                        else
                        {
                            buchungsdetail.GegenKonto = new Buchungskonto()
                            {
                                BuchungskontoTyp = Buchungskonto.KontoTyp.SachKonto,
                                KontoTaxonomy = prediction.ContraAccountTaxonomy
                            };
                        }

                    }
                    else if (prediction.ContraAccountTaxonomy.Equals("Kreditor"))
                    {
                        buchungsdetail.Konto = new Buchungskonto()
                        {
                            BuchungskontoTyp = Buchungskonto.KontoTyp.SachKonto,
                            KontoTaxonomy = prediction.AccountTaxonomy
                        };
                        buchungsdetail.GegenKonto = erKontoHeader;
                    }
                    else
                    {
                        buchungsdetail.Konto = new Buchungskonto()
                        {
                            BuchungskontoTyp = Buchungskonto.KontoTyp.SachKonto,
                            KontoTaxonomy = prediction.AccountTaxonomy
                        };
                        buchungsdetail.GegenKonto = new Buchungskonto()
                        {
                            BuchungskontoTyp = Buchungskonto.KontoTyp.SachKonto,
                            KontoTaxonomy = prediction.ContraAccountTaxonomy
                        };
                    }

                    buchungsdetail.Betrag = prediction.GrossAmount;
                    buchungsdetail.SteuerschluesselNrTorderel = prediction.SteuerSl;
                    buchung.Buchungsdetails.Add(buchungsdetail);
                }
                // All details go into the one Buchung. A three-prediction invoice therefore yields
                // one Buchung with three details that share BelegNr1 and the currency.
                buchungen.Add(buchung);
            }

            return buchungen;
        }
    }
}
