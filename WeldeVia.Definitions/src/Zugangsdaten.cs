/*
 * Groups a membership number with two passwords as plain strings.
 */
using System;

namespace WeldeVia.Definitions
{
	public struct Zugangsdaten
	{
		public String  Mitgliedsnummer { get; set; }
		public String  AllgPasswort    { get; set; }
		public String  PersPasswort    { get; set; }
	}
}
