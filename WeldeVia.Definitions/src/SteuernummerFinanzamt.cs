using System;

using WeldeVia.Definitions;

namespace WeldeVia.Definitions
{
	/// <summary>
	/// A tax number record tied to one tax office and one tax type.
	/// </summary>
	public class SteuernummerFinanzamt
	{
		//-----------Properties------------------------------
		public Enums.Steuerart Steuerart { set; get; }

		public Int32 FinanzamtsNr { set; get; }

		public String FinanzamtsName { set; get; }

		public String Steuernummer { set; get; }

		/// <summary>
		/// Der Mandant hat die Abfrage des Steuerkontos zu dieser Steuernummer genehmigt.
		/// </summary>
		public bool IsSteuerkontoabfrage { set; get; }
	}
}
