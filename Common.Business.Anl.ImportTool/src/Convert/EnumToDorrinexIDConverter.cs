/*
 * Keeps two-way lookup tables between integer enum values and their text IDs, with one table for
 * each category. Each table is built on the first read of its static property and is then cached
 * for the rest of the process. Callers pick a table through that property and call GetDorrinexID
 * to turn an int into its ID, as Foerdergeber does for the funding type, or GetEnumVal to go back.
 * Only the private Add method fills the maps, so a table does not change after it is built.
 */
using System.Collections.Generic;

namespace Common.Business.Anl.ImportTool.Convert
{
	public class EnumToDorrinexIDConverter
	{
		/// <summary>
		/// Each cached table stays null until its property below is first read.
		/// </summary>
		private static EnumToDorrinexIDConverter _zugangsArtConverter;
		private static EnumToDorrinexIDConverter _gueterKlasseConverter;
		private static EnumToDorrinexIDConverter _kostKreisConverter;
		private static EnumToDorrinexIDConverter _foerdergeberArtConverter;
		private static EnumToDorrinexIDConverter _rundungConverter;
		private static EnumToDorrinexIDConverter _afaAbgangConverter;
		private static EnumToDorrinexIDConverter _akhkAbzugArtConverter;

		/// <summary>
		/// Add fills the forward and reverse maps together, so every entry appears in both and each
		/// map is the exact inverse of the other.
		/// </summary>
		private Dictionary<int, string> _enumToString = new Dictionary<int, string>();
		private Dictionary<string, int> _stringToEnum = new Dictionary<string, int>();

		/// <summary>
		/// Dictionary.Add throws ArgumentException on a key that is already present, so a repeated
		/// enum value or a repeated ID within one table fails while the table is built. The same ID
		/// in two different tables is fine because each table has its own dictionaries.
		/// </summary>
		private void Add(int enumVal, string dorrinexID)
		{
			_enumToString.Add(enumVal, dorrinexID);
			_stringToEnum.Add(dorrinexID, enumVal);
		}

		/// <summary>
		/// Returns null for a value that has no entry, e.g. GueterklasseConverter.GetDorrinexID(1),
		/// because TryGetValue leaves the out string at its default.
		/// </summary>
		public string GetDorrinexID(int enumVal)
		{
			_enumToString.TryGetValue(enumVal, out string s);
			return s;
		}

		/// <summary>
		/// Returns 0 for an unknown ID, which is the same result as for the ID mapped to 0 (e.g.
		/// "RUNDUNG_KEINE"), so the result alone cannot tell the two apart. A null ID makes
		/// TryGetValue throw ArgumentNullException.
		/// </summary>
		public int GetEnumVal(string dorrinexID)
		{
			_stringToEnum.TryGetValue(dorrinexID, out int val);
			return val;
		}

		/// <summary>
		/// The table is built on the first read and returned from the cache after that. The order
		/// of the Add calls has no effect on lookups.
		/// </summary>
		public static EnumToDorrinexIDConverter ZugangsArtConverter
		{
			get
			{
				if (_zugangsArtConverter == null)
				{
					_zugangsArtConverter = new EnumToDorrinexIDConverter();

					_zugangsArtConverter.Add(2, "WG_ZUGANGSART_BESTANDSUEBERNAHME");
					_zugangsArtConverter.Add(6, "WG_ZUGANGSART_EIGENFERTIGUNG");
					_zugangsArtConverter.Add(1, "WG_ZUGANGSART_KAUF");
					_zugangsArtConverter.Add(0, "WG_ZUGANGSART_KEINE");
					_zugangsArtConverter.Add(5, "WG_ZUGANGSART_NACHBELASTUNG");
					_zugangsArtConverter.Add(7, "WG_ZUGANGSART_PRIVATVERMOEGEN");
					_zugangsArtConverter.Add(3, "WG_ZUGANGSART_SCHENKUNG");
					_zugangsArtConverter.Add(4, "WG_ZUGANGSART_TEILZUGANG");
				}
				return _zugangsArtConverter;
			}
		}

		public static EnumToDorrinexIDConverter GueterklasseConverter
		{
			get
			{
				if (_gueterKlasseConverter == null)
				{
					_gueterKlasseConverter = new EnumToDorrinexIDConverter();

					// This table has no entries for 1, 3 or 7, so those values convert to null.
					_gueterKlasseConverter.Add(4, "WG_GUETERKLASSE_FESTWERTE");
					_gueterKlasseConverter.Add(8, "WG_GUETERKLASSE_GWG");
					_gueterKlasseConverter.Add(9, "WG_GUETERKLASSE_GWG_MEHRERE_JAHRE");
					_gueterKlasseConverter.Add(0, "WG_GUETERKLASSE_KEINE");
					_gueterKlasseConverter.Add(6, "WG_GUETERKLASSE_NICHT_ABGESCHRIEBENE_WG");
					_gueterKlasseConverter.Add(5, "WG_GUETERKLASSE_RECHTE_PATENTE_LIZENZEN");
					_gueterKlasseConverter.Add(2, "WG_GUETERKLASSE_SONSTIGE");
				}
				return _gueterKlasseConverter;
			}
		}

		public static EnumToDorrinexIDConverter KostKreisConverter
		{
			get
			{
				if (_kostKreisConverter == null)
				{
					_kostKreisConverter = new EnumToDorrinexIDConverter();

					_kostKreisConverter.Add(0, "KOSTKREIS_KOSTENSTELLEN");
					_kostKreisConverter.Add(1, "KOSTKREIS_KOSTENTRAEGER");
				}
				return _kostKreisConverter;
			}
		}

		public static EnumToDorrinexIDConverter FoerdergeberArtConverter
		{
			get
			{
				if (_foerdergeberArtConverter == null)
				{
					_foerdergeberArtConverter = new EnumToDorrinexIDConverter();

					// Foerdergeber.GetValueFromSoftware uses this table to turn the funding type
					// read from the software into the text form used for the FOERDERGEBER_ART
					// column.
					_foerdergeberArtConverter.Add(0, "FOERDERGEBER_ART_OEFFENTLICH");
					_foerdergeberArtConverter.Add(1, "FOERDERGEBER_ART_SONSTIGE");
				}
				return _foerdergeberArtConverter;
			}
		}

		public static EnumToDorrinexIDConverter RundungConverter
		{
			get
			{
				if (_rundungConverter == null)
				{
					_rundungConverter = new EnumToDorrinexIDConverter();

					_rundungConverter.Add(4, "RUNDUNG_ABRUNDEN");
					_rundungConverter.Add(3, "RUNDUNG_AUFRUNDEN");
					_rundungConverter.Add(1, "RUNDUNG_KAUFM");
					_rundungConverter.Add(0, "RUNDUNG_KEINE");
					_rundungConverter.Add(2, "RUNDUNG_OPTIMIERT");
				}
				return _rundungConverter;
			}
		}

		public static EnumToDorrinexIDConverter AfAAbgangConverter
		{
			get
			{
				if (_afaAbgangConverter == null)
				{
					_afaAbgangConverter = new EnumToDorrinexIDConverter();

					_afaAbgangConverter.Add(1, "AFA_ABGANG_AKT_MONAT");
					_afaAbgangConverter.Add(0, "AFA_ABGANG_KEIN");
					_afaAbgangConverter.Add(2, "AFA_ABGANG_VORMONAT");
				}
				return _afaAbgangConverter;
			}
		}

		public static EnumToDorrinexIDConverter AkhkAbzugArtConverter
		{
			get
			{
				if (_akhkAbzugArtConverter == null)
				{
					_akhkAbzugArtConverter = new EnumToDorrinexIDConverter();

					_akhkAbzugArtConverter.Add(2, "AKHKABZUG_INDIVIDUELL");
					_akhkAbzugArtConverter.Add(3, "AKHKABZUG_IAB");
					_akhkAbzugArtConverter.Add(0, "AKHKABZUG_STILLE_RESERVERN");
					_akhkAbzugArtConverter.Add(1, "AKHKABZUG_ZUSCHUSS");
				}
				return _akhkAbzugArtConverter;
			}
		}
	}
}
