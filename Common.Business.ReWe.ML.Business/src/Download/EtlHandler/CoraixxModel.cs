/*
 * Object shape for the JSON response, filled by Json.NET by matching property names. Every leaf
 * field is an array of candidates derived from KiValue, each with a text value and a text
 * confidence, and the handler reduces each array to one string. Parties, invoice details and line
 * items sit under doc_details.extraction, and the predicted accounting lines under
 * doc_details.prediction.
 */
namespace Common.Business.ReWe.ML.Business.Download.EtlHandler
{
    /// <summary>
    /// Base of every candidate type; the empty subclasses add no members, so any of their arrays
    /// can be passed where KiValue[] is expected.
    /// </summary>
    public class KiValue
    {
        /// <summary>
        /// Raw text of the candidate; dates and amounts are parsed from it by the handler.
        /// </summary>
        public string value { get; set; }
        /// <summary>
        /// Kept as text: the handler parses it as an en-US float and treats the literal "null" as
        /// having no confidence.
        /// </summary>
        public string confidence { get; set; }
        public string comment { get; set; }
    }

    /// <summary>
    /// Root of the response; null as a whole when the JSON text is the literal null.
    /// </summary>
    public class Rootobject
    {
        public Document document { get; set;}
    }

    public class Document
    {
        /// <summary>
        /// Candidates for the document type; the handler only continues when the winning value is
        /// "Rechnung".
        /// </summary>
        public Doc_Type[] doc_type { get; set; }
        public Doc_Details doc_details { get; set; }
    }

    /// <summary>
    /// Splits values read from the document (extraction) from predicted bookings (prediction).
    /// </summary>
    public class Doc_Details
    {
        public Extraction extraction { get; set; }
        public Prediction prediction { get; set; }
    }

    public class Extraction
    {
        public Invoice_Details invoice_details { get; set; }
        public Creditor creditor { get; set; }
        public Debtor debtor { get; set; }
        public Line_Items[] line_items { get; set; }
    }

    public class Invoice_Details
    {
        public Invoice_Number[] invoice_number { get; set; }
        public Invoice_Date[] invoice_date { get; set; }
        /// <summary>
        /// Single object, not an array, so its due_date and due_days arrays are reached one level
        /// deeper.
        /// </summary>
        public Due due { get; set; }
        public Currency[] currency { get; set; }
        public Gross_Total[] gross_total { get; set; }
        public Net_Total[] net_total { get; set; }
        public Tax_Total[] tax_total { get; set; }
        public Tax_Details[] tax_details { get; set; }
        public Cash_Discount cash_discount { get; set; }
    }

    public class Due
    {
        public Due_Date[] due_date { get; set; }
        public Due_Days[] due_days { get; set; }
    }

    public class Due_Date: KiValue
    {
    }
    public class Due_Days: KiValue
    {
    }
    public class Invoice_Number : KiValue
    {
    }

    public class Invoice_Date : KiValue
    {
    }

    public class Currency : KiValue
    {
    }

    public class Gross_Total : KiValue
    {
    }

    public class Net_Total : KiValue
    {
    }

    public class Tax_Total : KiValue
    {
    }

    /// <summary>
    /// Tax values grouped per entry; each member is one candidate, not an array.
    /// </summary>
    public class Tax_Details
    {
        public Tax_Value tax_value { get; set; }
        public Tax_Rate tax_rate { get; set; }
        public Tax_Bracket tax_bracket { get; set; }
    }

    public class Tax_Value : KiValue
    {
    }

    public class Tax_Rate : KiValue
    {
    }

    public class Tax_Bracket : KiValue
    {
    }

    /// <summary>
    /// Discount rate and due terms, each as a candidate array.
    /// </summary>
    public class Cash_Discount
    {
        public Cash_Discount_Rate[] cash_discount_rate { get; set; }
        public Cash_Discount_Date[] cash_discount_due_date { get; set; }
        public Cash_Discount_Days[] cash_discount_due_days { get; set; }
    }

    public class Cash_Discount_Rate : KiValue
    {
    }

    public class Cash_Discount_Date : KiValue
    {
    }

    public class Cash_Discount_Days : KiValue
    {
    }

    public class Creditor
    {
        public Creditor_Name[] creditor_name { get; set; }
        public Creditor_Street[] creditor_street { get; set; }
        public Creditor_Postcode[] creditor_postcode { get; set; }
        public Creditor_City[] creditor_city { get; set; }
        public Creditor_Country[] creditor_country { get; set; }
        public Creditor_Vat_Id[] creditor_vat_id { get; set; }
        public Creditor_Bank_Account[] creditor_bank_account { get; set; }

    }

    public class Creditor_Name : KiValue
    {
    }

    public class Creditor_Street : KiValue
    {
    }

    public class Creditor_Postcode : KiValue
    {
    }

    public class Creditor_City : KiValue
    {
    }

    public class Creditor_Country : KiValue
    {
    }

    public class Creditor_Vat_Id : KiValue
    {
    }

    /// <summary>
    /// One bank account of the creditor; its IBAN and BIC are each candidate arrays.
    /// </summary>
    public class Creditor_Bank_Account
    {
        public Creditor_Iban[] creditor_iban { get; set; }
        public Creditor_Bic[] creditor_bic { get; set; }
    }

    public class Creditor_Iban : KiValue
    {
    }

    public class Creditor_Bic : KiValue
    {
    }

    public class Debtor
    {
        public Debtor_Name[] debtor_name { get; set; }
        public Debtor_Street[] debtor_street { get; set; }
        public Debtor_Postcode[] debtor_postcode { get; set; }
        public Debtor_City[] debtor_city { get; set; }
        public Debtor_Country[] debtor_country { get; set; }
		public Debtor_Vat_Id[] debtor_vat_id { get; set; }
		public Debtor_Bank_Account[] debtor_bank_account { get; set; }
    }

    public class Debtor_Name : KiValue
    {
    }

    public class Debtor_Street : KiValue
    {
    }

    public class Debtor_Postcode : KiValue
    {
    }

    public class Debtor_City : KiValue
    {
    }

    public class Debtor_Country : KiValue
    {
    }

    public class Debtor_Vat_Id : KiValue
    {
    }

    /// <summary>
    /// Debtor counterpart of Creditor_Bank_Account.
    /// </summary>
    public class Debtor_Bank_Account
    {
        public Debtor_Iban[] debtor_iban { get; set; }
        public Debtor_Bic[] debtor_bic { get; set; }
    }

    public class Debtor_Iban : KiValue
    {
    }

    public class Debtor_Bic : KiValue
    {
    }

    public class Line_Items
    {
        public Item_Name[] item_name { get; set; }
        public Item_Net_Total[] item_net_total { get; set; }
    }

    public class Item_Name : KiValue
    {
    }

    public class Item_Net_Total : KiValue
    {
    }

    public class Prediction
    {
        public Accounting[] accounting { get; set; }
    }

    /// <summary>
    /// One predicted accounting line; the handler sorts lines by the integer value of position.
    /// </summary>
    public class Accounting
    {
        public Position[] position { get; set; }
        public Amount[] amount { get; set; }
        /// <summary>
        /// Text of the form account or account@taxkey, split at '@' by the handler.
        /// </summary>
        public Account[] account { get; set; }
        public Contra_Account[] contra_account { get; set; }
    }

    public class Position : KiValue
    {
    }

    public class Amount : KiValue
    {
    }

    public class Account : KiValue
    {
    }

    public class Contra_Account : KiValue
    {
    }

    public class Doc_Type : KiValue
    {
    }
}
