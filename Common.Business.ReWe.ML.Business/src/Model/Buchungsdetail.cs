/*
 * Plain data model of one booking line: amount, text, account and contra account, tax key and
 * rate, two document numbers, UStId and ISO currency code.
 */
namespace Common.Business.ReWe.ML.Business.Model
{
	public class Buchungsdetail
	{
		public decimal Betrag { get; set; }
		public string Buchungstext { get; set; }
		public Buchungskonto Konto;
		public Buchungskonto GegenKonto;
		public int SteuerschluesselNrTorderel { get; set; }
		public decimal SteuerProzentsatz { get; set; }
		public string BelegNr1 { get; set; }
		public string BelegNr2 { get; set; }
		public string UStId { get; set; }
		public string WaehrungISO { get; set; }
	}
}
