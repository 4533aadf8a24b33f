/*
 * Carries one booking line with its period, accounts, amount and cost-accounting fields; it is
 * marked obsolete, so any use raises a compiler warning.
 */
using System;

namespace WeldeVia.Business.Rechnungswesen.OnlineFibu.Definitions.DataObjects
{
	/// <summary>
	/// Unlike the master-data classes it has no XML cleanup, so the serializer writes Buchungstext
	/// and the other strings unchanged.
	/// </summary>
	[System.Obsolete("Diese Klasse wird für MU nicht mehr benötigt. Bitte nicht verwenden.")]
	public class Kontobuchung
	{
		public ulong MandantNr { get; set; }
		public bool IsKanzlei { get; set; }
		public string Beleg1 { get; set; }
		public string Beleg2 { get; set; }
		public DateTime BelegDatum { get; set; }
		public ulong BuSatzNr { get; set; }
		public int BuchungskreisNr { get; set; }
		public string Buchungstext { get; set; }
		public ulong GegenKontoNr { get; set; }
		public bool IsHaben { get; set; }
		public int KalenderJahr { get; set; }
		public int KalenderMonat { get; set; }
		public ulong KontoNr { get; set; }
		public decimal KostMenge { get; set; }
		public string Kostenstelle { get; set; }
		public string Kostentraeger { get; set; }
		public decimal Umsatz { get; set; }
	}
}
