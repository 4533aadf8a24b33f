using System;

namespace WeldeVia.Definitions
{
	public enum ProjektSachgebiet : Byte
	{
		/// <summary>
		/// \~ German 	
		/// Buchhaltung (SKR04)
		/// \~English
		/// Business Accounts (SKR04)
		/// </summary>
		SKR04 = 0,

		/// <summary>
		/// \~ German 	
		/// Buchhaltung (SKR03) 
		/// \~English
		/// Business Accounts (SKR03) 
		/// </summary>
		SKR03 = 1,

		/// <summary>
		/// \~ German 	
		/// Kasse- und Rechnungsbuch 
		/// \~English
		/// Cash and bill accounts 
		/// </summary>
		KuR = 2,

		/// <summary>
		/// \~ German 	
		/// Kassenführung 
		/// \~English
		/// Cash management 
		/// </summary>
		Kasse = 3,

		/// <summary>
		/// \~ German 	
		/// Bilanz mit Perioden
		/// \~English
		/// Profit and Loss Statement 
		/// </summary>
		BilPer = 4,

		/// <summary>
		/// \~ German 	
		/// Anlagenverwaltung (BS)
		/// \~English
		/// Assets management (BS) 
		/// </summary>
		AnLaBs = 5,

		/// <summary>
		/// \~ German 	
		/// Anlagenverwaltung (BAB) 
		/// \~English
		/// Asstes management (BAB) 
		/// </summary>
		AnLaBab = 6,

		/// <summary>
		/// \~ German 	
		/// Gehalt- und Lohnabrechnung 
		/// \~English
		/// Salary and wage calculation 
		/// </summary>
		GL = 7
				
	}

	/// <summary>
	/// A value type, so copies are independent. KontoNummer is a Double: very large account numbers
	/// can lose precision, and whole numbers may print with a decimal separator.
	/// </summary>
	public struct WA_AuskunftsData
	{
		public WA_Modus Modus { get; set; }
		public UInt32 Mandant { get; set; }
		public ProjektSachgebiet Projekt { get; set; }
		/// <summary>
		/// Stored as a floating-point value, so account numbers above 2^53 cannot be represented
		/// exactly.
		/// </summary>
		public Double KontoNummer { get; set; }
		public String IdentNummer { get; set; }
		public String Name { get; set; }
		public String Strasse { get; set; }
		public String PLZOrt { get; set; }
		public Int16 AuskunftVersion { get; set; }
		public String Referencenumber { get; set; }
		public DateTime Abrufdatum { get; set; }
		public String PDFPfad { get; set; }
	}
}
