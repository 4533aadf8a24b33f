/*
 * Writes and reads lists of client, account, supplier, customer, cost-centre and booking data as
 * XML files with XmlSerializer. Each master-data Serialize overload first runs the elements' own
 * cleanup, which rewrites their strings in place, so the caller's objects change too.
 * SerializeData then writes the file. Reading deserializes the matching list type without undoing
 * the replacement, so a replaced control character comes back as U+FFFD.
 */
using WeldeVia.Business.Rechnungswesen.OnlineFibu.Definitions.DataObjects;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace WeldeVia.Business.Rechnungswesen.OnlineFibu.Definitions
{
	public static class OnlineFibuSerializer
	{
		public static void Serialize(string fileNameXml, List<Mandant> mandanten)
		{
			// A null list or null element throws NullReferenceException here, before any file is
			// created.
			foreach (var machtant in mandanten)
			{
				machtant.ReplaceNonValidXmlCharacters();
			}

			SerializeData(fileNameXml, mandanten);
		}

		public static List<Mandant> DeSerializeMandantenStammdaten(string fileName)
		{
			var xmlSer = new XmlSerializer(typeof(List<Mandant>));
			FileStream theFileStream;

			// FileMode.Open requires an existing file; a missing one throws FileNotFoundException.
			theFileStream = new System.IO.FileStream(fileName, FileMode.Open);
			// The file's root must match List<Mandant>, as written by the Mandant Serialize
			// overload.
			var result = (List<Mandant>) xmlSer.Deserialize(theFileStream);
			theFileStream.Close();
			return result;
		}

		/// <summary>
		/// KontoStammdaten does not override the cleanup, so only LangBezeichnung is filtered.
		/// </summary>
		public static void Serialize(string fileNameXml, List<KontoStammdaten> konten)
		{
			foreach (var konto in konten)
			{
				konto.ReplaceNonValidXmlCharacters();
			}

			SerializeData(fileNameXml, konten);
		}

		public static List<KontoStammdaten> DeSerializeKontoStammdaten(string fileName)
		{
			var xmlSer = new XmlSerializer(typeof(List<KontoStammdaten>));
			FileStream theFileStream;

			theFileStream = new System.IO.FileStream(fileName, FileMode.Open);
			var result = (List<KontoStammdaten>) xmlSer.Deserialize(theFileStream);
			theFileStream.Close();
			return result;
		}

		/// <summary>
		/// The virtual call reaches LieferantStammdaten's override, which also cleans the person
		/// account fields and the nested address and bank data.
		/// </summary>
		public static void Serialize(string fileNameXml, List<LieferantStammdaten> lieferanten)
		{
			foreach (var lieferant in lieferanten)
			{
				lieferant.ReplaceNonValidXmlCharacters();
			}

			SerializeData(fileNameXml, lieferanten);
		}

		public static List<LieferantStammdaten> DeSerializeLieferantenStammdaten(string fileName)
		{
			var xmlSer = new XmlSerializer(typeof(List<LieferantStammdaten>));
			FileStream theFileStream;

			theFileStream = new System.IO.FileStream(fileName, FileMode.Open);
			var result = (List<LieferantStammdaten>) xmlSer.Deserialize(theFileStream);
			theFileStream.Close();
			return result;
		}

		/// <summary>
		/// Cleans the customer names and Info1 on top of the person account fields.
		/// </summary>
		public static void Serialize(string fileNameXml, List<KundeStammdaten> kunden)
		{
			foreach (var kunde in kunden)
			{
				kunde.ReplaceNonValidXmlCharacters();
			}

			SerializeData(fileNameXml, kunden);
		}

		public static List<KundeStammdaten> DeSerializeKundenStammdaten(string fileName)
		{
			var xmlSer = new XmlSerializer(typeof(List<KundeStammdaten>));
			FileStream theFileStream;

			theFileStream = new System.IO.FileStream(fileName, FileMode.Open);
			var result = (List<KundeStammdaten>) xmlSer.Deserialize(theFileStream);
			theFileStream.Close();
			return result;
		}

		[System.Obsolete("Diese Methode wird für MU nicht mehr benötigt. Bitte nicht verwenden.")]
		public static void Serialize(string fileNameXml, List<Kontobuchung> buchungen)
		{
			// Writes the list without cleanup, because Kontobuchung has none; false makes the
			// StreamWriter overwrite an existing file.
			var writer = new StreamWriter(fileNameXml, false);
			var mySerializer = new XmlSerializer(typeof(List<Kontobuchung>));
			mySerializer.Serialize(writer, buchungen);
			writer.Close();
		}

		[System.Obsolete("Diese Methode wird für MU nicht mehr benötigt. Bitte nicht verwenden.")]
		public static List<Kontobuchung> DeSerializeBuchungen(string fileName)
		{
			var xmlSer = new XmlSerializer(typeof(List<Kontobuchung>));
			FileStream theFileStream;

			theFileStream = new System.IO.FileStream(fileName, FileMode.Open);
			var result = (List<Kontobuchung>) xmlSer.Deserialize(theFileStream);
			theFileStream.Close();
			return result;
		}

		/// <summary>
		/// Only Bezeichnung is filtered; the numbers and public fields are written as they are.
		/// </summary>
		public static void Serialize(string fileNameXml, List<KostenstelleStammdaten> kostenstellen)
		{
			foreach (var kostenstelle in kostenstellen)
			{
				kostenstelle.ReplaceNonValidXmlCharacters();
			}

			SerializeData(fileNameXml, kostenstellen);
		}

		public static List<KostenstelleStammdaten> DeSerializeKostenstellenStammdaten(string fileName)
		{
			var xmlSer = new XmlSerializer(typeof(List<KostenstelleStammdaten>));
			FileStream theFileStream;

			theFileStream = new System.IO.FileStream(fileName, FileMode.Open);
			var result = (List<KostenstelleStammdaten>) xmlSer.Deserialize(theFileStream);
			theFileStream.Close();
			return result;
		}

		/// <summary>
		/// GetType yields the runtime list type, for example List&lt;KundeStammdaten&gt;, so the
		/// root element matches what the typed deserializer expects; false overwrites an existing
		/// file.
		/// </summary>
		private static void SerializeData(string fileNameXml, object daten)
		{
			var writer = new StreamWriter(fileNameXml, false);
			var mySerializer = new XmlSerializer(daten.GetType());
			mySerializer.Serialize(writer, daten);
			writer.Close();
		}
	}
}
