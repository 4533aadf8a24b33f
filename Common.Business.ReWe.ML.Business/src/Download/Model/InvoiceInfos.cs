/*
 * Plain data holders for one invoice used with accounting predictions. They hold the recipient and
 * issuer addresses, head data such as dates, document number, gross amount and currency, and a
 * list of predicted postings with accounts, tax key and gross amount. InvoiceAccountingData
 * creates every nested object and the list up front, so a new instance has no null parts until a
 * caller assigns one.
 */
using System;
using System.Collections.Generic;
using Common.Business.ReWe.ML.Business.DbAccess;
using static Common.Business.ReWe.ML.Business.Model.Buchungskonto;

namespace Common.Business.ReWe.ML.Business.Download.Model
{
    internal class InvoiceAddress
    {
        public KontoTyp XBuchungskontoTyp { get; set; }

        public string KontoKurzBezeichnung { get; set; }

        public string StrasseHausNr { get; set; }

        public string Plz { get; set; }

        public string Ort { get; set; }

        public string UStId { get; set; }

        public string Steuernummer { get; set; }

        /// <summary>
        /// Starts as an empty list, so a party without IBANs has no entries rather than null.
        /// </summary>
        public IList<string> Ibans { get; set; } = new List<string>();
    }
    
    internal class InvoiceHead
    {
        public Guid BuchungsId { get; set; }

        public DateTime BelegDatum { get; set; }

        public DateTime BuchungsDatum { get; set; }

        public string BelegNr1 { get; set; }
        
        public DateTime NettoFaelligkeit { get; set; }

        public decimal GesamtBruttoBetrag { get; set; }

        public string WaehrungIso { get; set; }
    }
    
    internal class AccountingPrediction
    {
        public int Position { get; set; }

        /// <summary>
        /// Both taxonomy strings default to empty rather than null on a new prediction.
        /// </summary>
        public string AccountTaxonomy { get; set; } = string.Empty;

        public int SteuerSl { get; set; }

        public string ContraAccountTaxonomy { get; set; } = string.Empty;
        
        public decimal GrossAmount { get; set; }
    }

    internal class InvoiceAccountingData
    {
        public InvoiceAddress Recipient { get; set; } = new InvoiceAddress();

        public InvoiceAddress InvoiceIssuer { get; set; } = new InvoiceAddress();

        public InvoiceHead InvoiceHead { get; set; } = new InvoiceHead();

        public List<AccountingPrediction> AccountingPredictions { get; set; } = new List<AccountingPrediction>();
    }
}
