/*
 * Holds the request and result data of one information query: mode, client, project, account,
 * identity, address, version, reference, fetch date and PDF path.
 */
using System;

namespace WeldeVia.Definitions
{

	public struct WA_AuskunftsData
	{
		public WA_Modus Modus { get; set; }
		public UInt32 Mandant { get; set; }
		public ProjektSachgebiet Projekt { get; set; }
		/// <summary>
		/// The account number is stored as a Double, not as an integer type.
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
