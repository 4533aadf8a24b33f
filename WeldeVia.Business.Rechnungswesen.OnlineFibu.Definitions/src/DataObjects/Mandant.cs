/*
 * Describes a client with its firm address, bank details for transfers and direct debits,
 * fiscal-year start and its bank and cash accounts. The cleanup walks the whole object graph: its
 * own strings, the nested address, and each account in both lists, skipping any null. It is
 * internal, so the Mandant overload of OnlineFibuSerializer.Serialize calls it just before writing
 * the list to XML.
 */
using System.Collections.Generic;

namespace WeldeVia.Business.Rechnungswesen.OnlineFibu.Definitions.DataObjects
{
	public class Mandant
	{
		/// <summary>
		/// This is uint here, while MandantNr in KontoBase is ulong.
		/// </summary>
		public uint MandantNr { get; set; }
		public bool IsKanzlei { get; set; }
		public string FirmaBezeichnung { get; set; }
		public Anschrift FirmaAnschrift { get; set; }
		public string TelefonNr { get; set; }
		public string FaxNr { get; set; }
		public uint ZustKanzlei { get; set; }
		public string UeberweisungBLZ { get; set; }
		public string UeberweisungKontoNr { get; set; }
		public string UeberweisungIBAN { get; set; }
		public string UeberweisungSwiftBIC { get; set; }
		public string LastschriftBLZ { get; set; }
		public string LastschriftKontoNr { get; set; }
		public string LastschriftIBAN { get; set; }
		public string LastschriftSwiftBIC { get; set; }
		public int BeginnMonatWj { get; set; }
		/// <summary>
		/// Both lists stay null unless set, since no constructor creates them; the cleanup checks
		/// for that.
		/// </summary>
		public List<KontoStammdaten> Bankkonten { get; set; }
		public List<KontoStammdaten> Kassenkonten { get; set; }
		public int KontenrahmenNr { get; set; }
		public string Stichtag { get; set; }


		/// <summary>
		/// Numeric fields such as ZustKanzlei, BeginnMonatWj and KontenrahmenNr need no filtering
		/// and are skipped.
		/// </summary>
		internal void ReplaceNonValidXmlCharacters()
		{
			FirmaBezeichnung = Static.ReplaceNonValidXmlCharacters(FirmaBezeichnung);
			if (FirmaAnschrift != null)
			{
				FirmaAnschrift.ReplaceNonValidXmlCharacters();
			}

			TelefonNr = Static.ReplaceNonValidXmlCharacters(TelefonNr);
			FaxNr = Static.ReplaceNonValidXmlCharacters(FaxNr);
			UeberweisungBLZ = Static.ReplaceNonValidXmlCharacters(UeberweisungBLZ);
			UeberweisungIBAN = Static.ReplaceNonValidXmlCharacters(UeberweisungIBAN);
			UeberweisungKontoNr = Static.ReplaceNonValidXmlCharacters(UeberweisungKontoNr);
			UeberweisungSwiftBIC = Static.ReplaceNonValidXmlCharacters(UeberweisungSwiftBIC);
			LastschriftBLZ = Static.ReplaceNonValidXmlCharacters(LastschriftBLZ);
			LastschriftIBAN = Static.ReplaceNonValidXmlCharacters(LastschriftIBAN);
			LastschriftKontoNr = Static.ReplaceNonValidXmlCharacters(LastschriftKontoNr);
			LastschriftSwiftBIC = Static.ReplaceNonValidXmlCharacters(LastschriftSwiftBIC);
			Stichtag = Static.ReplaceNonValidXmlCharacters(Stichtag);
			if (Bankkonten != null)
			{
				foreach (var konto in Bankkonten)
				{
					if (konto != null)
					{
						// Calls KontoBase's virtual cleanup, so for these accounts only
						// LangBezeichnung is filtered.
						konto.ReplaceNonValidXmlCharacters();
					}
				}
			}

			if (Kassenkonten != null)
			{
				foreach (var konto in Kassenkonten)
				{
					if (konto != null)
					{
						konto.ReplaceNonValidXmlCharacters();
					}
				}
			}
		}
	}
}
