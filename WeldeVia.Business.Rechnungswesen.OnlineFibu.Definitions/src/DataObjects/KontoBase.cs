/*
 * Holds the fields shared by every account type, plus a virtual cleanup that subclasses extend.
 */
using WeldeVia.Business.Rechnungswesen.OnlineFibu.Definitions.OnlineFibuEnums;

namespace WeldeVia.Business.Rechnungswesen.OnlineFibu.Definitions.DataObjects
{
	public class KontoBase
	{
		public ulong MandantNr { get; set; }
		public bool IsKanzlei { get; set; }
		public string Nummer { get; set; }
		public string LangBezeichnung { get; set; }
		public string UStId { get; set; }
		public KontoArten KontoArt { get; set; }
		public SachkontoArten SachkontoArt { get; set; }

		/// <summary>
		/// Only LangBezeichnung is filtered here; Nummer and UStId are left to subclasses, and
		/// KontoStammdaten adds nothing.
		/// </summary>
		public virtual void ReplaceNonValidXmlCharacters()
		{
			LangBezeichnung = Static.ReplaceNonValidXmlCharacters(LangBezeichnung);
		}
	}
}
