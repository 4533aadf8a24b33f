/*
 * Holds one typed postal address and can replace characters that XML 1.0 does not allow in its
 * text fields before the object is written as XML.
 */
using WeldeVia.Business.Rechnungswesen.OnlineFibu.Definitions.OnlineFibuEnums;

namespace WeldeVia.Business.Rechnungswesen.OnlineFibu.Definitions.DataObjects
{
	public class Anschrift
	{
		public Anschrift()
		{
			AnschriftTyp = AnschriftTyp.None;
		}

		public AnschriftTyp AnschriftTyp { get; set; }
		public string Strasse { get; set; }
		public string Plz { get; set; }
		public string Ort { get; set; }
		public string Zusatz { get; set; }
		public string Land { get; set; }

		/// <summary>
		/// Filters the five strings through Static's filter, where null or empty values come back
		/// unchanged; AnschriftTyp is an enum and needs no filtering.
		/// </summary>
		public void ReplaceNonValidXmlCharacters()
		{
			Strasse = Static.ReplaceNonValidXmlCharacters(Strasse);
			Plz = Static.ReplaceNonValidXmlCharacters(Plz);
			Ort = Static.ReplaceNonValidXmlCharacters(Ort);
			Zusatz = Static.ReplaceNonValidXmlCharacters(Zusatz);
			Land = Static.ReplaceNonValidXmlCharacters(Land);
		}
	}
}
