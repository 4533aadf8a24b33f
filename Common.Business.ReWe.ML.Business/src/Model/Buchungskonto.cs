/*
 * Plain data model of an account with number, kind, short name, taxonomy values, address, tax
 * identifiers and IBAN list. KontoTyp separates general, debtor and creditor accounts, and
 * Undefined is its default value.
 */
using System.Collections.Generic;


namespace Common.Business.ReWe.ML.Business.Model
{
	public class Buchungskonto
	{
		public enum KontoTyp
		{
			Undefined,
			SachKonto,
			DebitorKonto,
			KreditorKonto
		}

		public ulong KontoNr { get; set; }
		public KontoTyp BuchungskontoTyp { get; set; }
		public string KontoKurzBezeichnung { get; set; }
		public string KontoTaxonomy { get; set; }
		public string KontoTaxonomySL;
		public string StrasseHausNr { get; set; }
		public string Plz { get; set; }
		public string Ort { get; set; }
		public string UStId { get; set; }
		public string Steuernummer { get; set; }
		public IList<string> Ibans { get; set; } = new List<string>();
	}
}
