/*
 * Weekly hours per weekday that apply from GueltigAb onward, plus a plannable percentage.
 */
using System;

namespace WeldeVia.Definitions
{
	public class MitarbeiterArbeitszeiten
	{
		public DateTime GueltigAb { get; set; }

		public Double Montag { get; set; }
		public Double Dienstag { get; set; }
		public Double Mittwoch { get; set; }
		public Double Donnerstag { get; set; }
		public Double Freitag { get; set; }
		public Double Samstag { get; set; }
		public Double Sonntag { get; set; }
		public Double PlanbarProzent { get; set; }

	}
}
