/*
 * Carries one bank connection of a person account and filters its string fields for characters
 * that XML 1.0 does not allow.
 */
namespace WeldeVia.Business.Rechnungswesen.OnlineFibu.Definitions.DataObjects
{
	public class BankVerbindung
	{
		public ulong BLZ { get; set; }
		public string Bezeichnung { get; set; }
		public string SwiftBIC { get; set; }
		public string KontoNummer { get; set; }
		public string IBAN { get; set; }
		public string Land { get; set; }

		/// <summary>
		/// BLZ is numeric and skipped; each string, null included, goes through Static's filter.
		/// </summary>
		public void ReplaceNonValidXmlCharacters()
		{
			Bezeichnung = Static.ReplaceNonValidXmlCharacters(Bezeichnung);
			SwiftBIC = Static.ReplaceNonValidXmlCharacters(SwiftBIC);
			KontoNummer = Static.ReplaceNonValidXmlCharacters(KontoNummer);
			IBAN = Static.ReplaceNonValidXmlCharacters(IBAN);
			Land = Static.ReplaceNonValidXmlCharacters(Land);
		}
	}
}
