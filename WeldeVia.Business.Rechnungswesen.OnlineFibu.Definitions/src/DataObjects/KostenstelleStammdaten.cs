/*
 * Holds one cost centre's master data and filters its Bezeichnung for XML.
 */
namespace WeldeVia.Business.Rechnungswesen.OnlineFibu.Definitions.DataObjects
{
	public class KostenstelleStammdaten
	{
		public KostenstelleStammdaten()
		{
		}

		public string Bezeichnung { get; set; }
		public int KostenKreisNr { get; set; }
		public ulong Nummer { get; set; }
		/// <summary>
		/// MandantNr and IsKanzlei are public fields, which XmlSerializer writes just like the
		/// properties.
		/// </summary>
		public ulong MandantNr;
		public bool IsKanzlei;

		public void ReplaceNonValidXmlCharacters()
		{
			Bezeichnung = Static.ReplaceNonValidXmlCharacters(Bezeichnung);
		}
	}
}
