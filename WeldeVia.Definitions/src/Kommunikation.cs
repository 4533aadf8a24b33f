/*
 * Holds one contact channel, such as a phone number, email or web address, with a short dial code,
 * a note, a preferred flag and a tax type.
 */
using System;

namespace WeldeVia.Definitions
{
	public class Kommunikation
	{
		/// <summary>
		/// Can be set only through the constructor. The string KommunikationTyp is a separate value
		/// and is not kept in step with it.
		/// </summary>
		public Enums.KommunikationsTyp Typ { get; private set; }

		public String KommunikationTyp { get; set; }

		public String Nummer { get; set; }

		public String Kurzwahl { get; set; }

		public String Notiz { get; set; }

		public Boolean Bevorzugt { get; set; }

		public Enums.Steuerart Steuerart { get; set; }

		public Kommunikation(String sKommunikationTyp, String sNummer, String sKurzwahl, String sNotiz, Enums.KommunikationsTyp typ, Boolean bevorzugt, Enums.Steuerart steuerart)
		{
			Typ                  = typ;
			KommunikationTyp     = sKommunikationTyp;
			Nummer               = sNummer;
			Kurzwahl             = sKurzwahl;
			Notiz                = sNotiz;
			Bevorzugt            = bevorzugt;
			Steuerart            = steuerart;
		}
	}
}
