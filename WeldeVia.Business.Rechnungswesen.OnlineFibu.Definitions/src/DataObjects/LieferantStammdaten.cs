/*
 * Extends person account data with supplier payment terms and adds the supplier's customer number
 * to the cleanup.
 */
namespace WeldeVia.Business.Rechnungswesen.OnlineFibu.Definitions.DataObjects
{
	public class LieferantStammdaten : PersonenKontoStammdaten
	{
		/// <summary>
		/// Both constructors set KundenNrBeimLieferanten to empty, which the filter returns
		/// unchanged; ZahlungsZielTage and SkontoProzent start at 0.
		/// </summary>
		public LieferantStammdaten()
		{
			KundenNrBeimLieferanten = string.Empty;
		}

		/// <summary>
		/// As in KundeStammdaten, the source's Anschrift and BankVerbindung objects are shared, not
		/// copied.
		/// </summary>
		public LieferantStammdaten(PersonenKontoStammdaten personenKonto) : base(personenKonto)
		{
			Anschrift = personenKonto.Anschrift;
			Ansprechpartner = personenKonto.Ansprechpartner;
			BankVerbindung = personenKonto.BankVerbindung;
			EMail = personenKonto.EMail;
			LastschriftVerfahren = personenKonto.LastschriftVerfahren;
			KundenNrBeimLieferanten = string.Empty;
		}

		public string KundenNrBeimLieferanten { get; set; }
		public int ZahlungsZielTage { get; set; }
		public decimal SkontoProzent { get; set; }

		public override void ReplaceNonValidXmlCharacters()
		{
			base.ReplaceNonValidXmlCharacters();
			KundenNrBeimLieferanten = Static.ReplaceNonValidXmlCharacters(KundenNrBeimLieferanten);
		}
	}
}
