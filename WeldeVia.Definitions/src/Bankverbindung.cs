/*
 * Holds one bank account record for a person or company: bank name, BLZ, account, IBAN, SWIFT/BIC,
 * a private flag, a different account holder and a FiBu account number.
 */
using System;

namespace WeldeVia.Definitions
{
	public class Bankverbindung
	{
		//-------Properties----------------------------------------------------
		public String Bankbezeichnung { set; get; }

		public UInt64 BLZ { set; get; }

		public String Konto { set; get; }

		public String IBAN { set; get; }

		public String SwiftBIC { set; get; }

		public Boolean Privat { set; get; }

		public String AbwKontoinhaber { set; get; }

		public UInt64 FibuKontoNr { set; get; }
	}
}
