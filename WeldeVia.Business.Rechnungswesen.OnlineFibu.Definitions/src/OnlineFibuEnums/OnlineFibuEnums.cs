/*
 * Defines account kinds, ledger subtypes and address kinds; each first member is 0, the default of
 * an unset field.
 */
namespace WeldeVia.Business.Rechnungswesen.OnlineFibu.Definitions.OnlineFibuEnums
{
	public enum SachkontoArten
	{
		None,
		Bestand,
		Kasse,
		Bank,
		Aufwand,
		Ertrag
	}

	public enum KontoArten
	{
		Sachkonto,
		Kunde,
		Lieferant
	}

	public enum AnschriftTyp
	{
		None,
		Hausanschrift,
		Postanschrift,
		Mahnanschrift
	}
}
