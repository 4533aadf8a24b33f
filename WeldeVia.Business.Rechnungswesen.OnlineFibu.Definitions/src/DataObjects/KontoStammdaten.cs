/*
 * Adds tax and opening-balance data to a ledger account, built from a base account or copied from
 * another one.
 */
namespace WeldeVia.Business.Rechnungswesen.OnlineFibu.Definitions.DataObjects
{
	public class KontoStammdaten : KontoBase
	{
		public KontoStammdaten()
		{
		}

		public KontoStammdaten(KontoBase konto)
		{
			MandantNr = konto.MandantNr;
			IsKanzlei = konto.IsKanzlei;
			Nummer = konto.Nummer;
			LangBezeichnung = konto.LangBezeichnung;
			UStId = konto.UStId;
			KontoArt = konto.KontoArt;
			SachkontoArt = konto.SachkontoArt;
		}

		/// <summary>
		/// The cast selects the KontoBase overload; without it, overload resolution would pick this
		/// same constructor again, a circular call the compiler rejects.
		/// </summary>
		public KontoStammdaten(KontoStammdaten kontoStammdaten) : this(kontoStammdaten as KontoBase)
		{
			HasSteuerAutomatik = kontoStammdaten.HasSteuerAutomatik;
			Steuersatz = kontoStammdaten.Steuersatz;
			Anfangsbestand = kontoStammdaten.Anfangsbestand;
		}

		public bool HasSteuerAutomatik { get; set; }
		public decimal? Steuersatz { get; set; }
		public decimal? Anfangsbestand { get; set; }
	}
}
