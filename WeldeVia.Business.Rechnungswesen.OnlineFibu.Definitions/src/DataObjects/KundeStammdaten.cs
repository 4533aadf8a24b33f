/*
 * Extends person account data with customer name, dunning flag and info text, and extends the
 * cleanup to those strings.
 */
namespace WeldeVia.Business.Rechnungswesen.OnlineFibu.Definitions.DataObjects
{
	public class KundeStammdaten : PersonenKontoStammdaten
	{
		public KundeStammdaten()
		{
		}

		/// <summary>
		/// The base call copies the seven KontoBase fields; Anschrift and BankVerbindung are then
		/// shared references, so cleaning this object also changes the source's objects, while the
		/// customer fields keep their defaults.
		/// </summary>
		public KundeStammdaten(PersonenKontoStammdaten personenKonto) : base(personenKonto)
		{
			Anschrift = personenKonto.Anschrift;
			Ansprechpartner = personenKonto.Ansprechpartner;
			BankVerbindung = personenKonto.BankVerbindung;
			EMail = personenKonto.EMail;
			LastschriftVerfahren = personenKonto.LastschriftVerfahren;
		}

		public string AdressAnrede { get; set; }
		public string Name { get; set; }
		public string Vorname { get; set; }
		public bool Mahnen { get; set; }
		public string Info1 { get; set; }


		public override void ReplaceNonValidXmlCharacters()
		{
			base.ReplaceNonValidXmlCharacters();
			AdressAnrede = Static.ReplaceNonValidXmlCharacters(AdressAnrede);
			Name = Static.ReplaceNonValidXmlCharacters(Name);
			Vorname = Static.ReplaceNonValidXmlCharacters(Vorname);
			Info1 = Static.ReplaceNonValidXmlCharacters(Info1);
		}
	}
}
