/*
 * Adds address, bank connection and contact data to an account for customers and suppliers, and
 * cascades the cleanup into the nested objects.
 */
namespace WeldeVia.Business.Rechnungswesen.OnlineFibu.Definitions.DataObjects
{
	public class PersonenKontoStammdaten : KontoBase
	{
		/// <summary>
		/// XmlSerializer needs a public parameterless constructor, and declaring the KontoBase
		/// constructor would otherwise remove the implicit one.
		/// </summary>
		public PersonenKontoStammdaten()
		{
		}

		public PersonenKontoStammdaten(KontoBase konto)
		{
			MandantNr = konto.MandantNr;
			Nummer = konto.Nummer;
			IsKanzlei = konto.IsKanzlei;
			KontoArt = konto.KontoArt;
			LangBezeichnung = konto.LangBezeichnung;
			SachkontoArt = konto.SachkontoArt;
			UStId = konto.UStId;
		}

		public Anschrift Anschrift { get; set; }
		public BankVerbindung BankVerbindung { get; set; }
		public string Ansprechpartner { get; set; }
		public string EMail { get; set; }
		public bool LastschriftVerfahren { get; set; }

		/// <summary>
		/// Also filters UStId, which the base leaves alone; a null nested object is skipped.
		/// </summary>
		public override void ReplaceNonValidXmlCharacters()
		{
			base.ReplaceNonValidXmlCharacters();
			Ansprechpartner = Static.ReplaceNonValidXmlCharacters(Ansprechpartner);
			if (BankVerbindung != null)
			{
				BankVerbindung.ReplaceNonValidXmlCharacters();
			}

			if (Anschrift != null)
			{
				Anschrift.ReplaceNonValidXmlCharacters();
			}

			EMail = Static.ReplaceNonValidXmlCharacters(EMail);
			UStId = Static.ReplaceNonValidXmlCharacters(UStId);
		}
	}
}
