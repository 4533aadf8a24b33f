/*
 * Holds one staff member's plan figures for a year and optional month: targets, salary, total wage
 * cost, paid, present and billable values.
 */
using System;

namespace WeldeVia.Definitions
{
	public class MitarbeiterPlandaten
	{
		public Int32 PlanungId { get; set; }
		public Int32 PlanJahr  { get; set; }
		/// <summary>
		/// Nullable, so a plan row may have no month set.
		/// </summary>
		public Int32? PlanMonat { get; set; }
		public Int32 MitarbeiterNr { get; set; }

		public Int32 KanzleiNr { get; set; }

		public String PlanungName { get; set; }
		public String MitarbeiterName { get; set; }

		public Boolean PlanungAktiv { get; set; }

		public Double ZielUmsatz { get; set; }
		public Double ZielKosten { get; set; }
		public Double ZielStunden { get; set; }
		public Double Gehalt { get; set; }
		public Double GesamtLohnKosten { get; set; }
		public Double BezahlteStunden { get; set; }
		public Double AnwesenheitsStunden { get; set; }
		public Double VerrechenbareKosten { get; set; }
	}
}
