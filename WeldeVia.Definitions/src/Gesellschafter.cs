/*
 * Models a company's partner, who can be a person or a firm, with names, tax numbers, addresses,
 * bank accounts, dates of holding and participation details. The constructor creates the four
 * lists, so they are non-null until a caller assigns null. Bezeichnung returns the stored text for
 * firms and builds the text from the name fields for persons. Beteiligung holds one dated share
 * entry, and GesellschafterBilanzParams points at the client and evaluation circle used for
 * special and supplementary balance sheets.
 */
using System;
using System.Collections.Generic;

namespace WeldeVia.Definitions
{
	public class Gesellschafter
	{
		/// <summary>
		/// All four lists start empty, so callers can call Add right away without a null check.
		/// </summary>
		public Gesellschafter()
		{
			SteuernummerFinanzamtListe = new List<SteuernummerFinanzamt>();
			Adressen = new List<Adresse>();
			Bankverbindungen = new List<Bankverbindung>();
			BeteiligungsListe = new List<Beteiligung>();
		}

		public Boolean IsFirma                                       { get; set; }

		public String Name                                           { get; set; }

		public String Vorname                                         { get; set; }

		public String Titel                                          { get; set; }

		public String AkademischerGrad                               { get; set; }

		public String Namenszusatz                                   { get; set; }

		/// <summary>
		/// Read back only while IsFirma is true. For persons the getter ignores this field.
		/// </summary>
		private String _bezeichnung                                   = null;
		/// <summary>
		/// For a person with Name N, Titel T and Vorname V the result is "N, T V". With only a
		/// Titel it is "N, T", and with neither it is just "N".
		/// </summary>
		public  String Bezeichnung
		{
			get
			{
				if (IsFirma)
				{
					return _bezeichnung;
				}
				else
				{
					String buf = Titel;
					// The space goes in only when both Titel and Vorname are non-empty, so a
					// missing first name leaves no trailing space.
					if (!String.IsNullOrEmpty(buf) && !String.IsNullOrEmpty(Vorname)) buf += " ";
					buf += Vorname;

					String ret = Name;
					// The comma is added only when buf has text. If Name is null, concatenation
					// treats it as empty and the result starts with ", ".
					if (!String.IsNullOrEmpty(buf) || !String.IsNullOrEmpty(Titel)) ret += ", ";
					ret += buf;
					return ret;
				}
			}
			// Stores the value whatever IsFirma is, so switching IsFirma later changes what the
			// getter returns.
			set
			{
				_bezeichnung = value;
			}
		}

		public Int32 LfdNummer { get; set; }

		public String Identifikationsnummer                          { get; set; }

		public String Zeichnernummer                                 { get; set; }

		public UInt32 MandantNr                                      { get; set; }

		public GesellschafterRechtsform Rechtsform                   { get; set; }

		public List<SteuernummerFinanzamt> SteuernummerFinanzamtListe{ get; set; }

		public List<Adresse> Adressen                                { get; set; }

		public List<Bankverbindung> Bankverbindungen                 { get; set; }

		public List<Beteiligung> BeteiligungsListe                   { get; set; }

		public String GesellschafterID                               { get; set; }

		public DateTime? GesellschafterSeit                          { get; set; }

		public DateTime? GesellschafterBis                           { get; set; }

		public String Telefon                                        { get; set; }

		public String Mobiltelefon                                   { get; set; }

		public String Telefax                                        { get; set; }

		public String Anrede                                         { get; set; }

		public String Briefanrede                                    { get; set; }

		public String Grussformel                                    { get; set; }

		public String Notiz                                          { get; set; }

		public DateTime? Geburtsdatum                                { get; set; }

		public BeteiligungsArt ArtDerBeteiligung                     { get; set; }

		public BeteiligtenArt ArtDesBeteiligten                      { get; set; }

		public BeteiligungsZuordnung GehoertZum                      { get; set; }

		public Anteilsverteilung Anteilsverteilung                   { get; set; }

		public GesellschafterTyp GesellschafterTyp                   { get; set; }

		public Boolean BeschraenktStpfl                              { get; set; }

		public Boolean AnteileVererbt                                { get; set; }

		public Boolean AnteileVerschenkt                             { get; set; }

		public Boolean Verstorben                                    { get; set; }

		public Boolean Vollhafter                                    { get; set; }

		/// <summary>
		/// A Decimal share. The code does not fix whether it is a percentage number or a fraction.
		/// </summary>
		public Decimal BeteiligteKapGesProzent                       { get; set; }

		public Decimal EinlageltHandelsregister                      { get; set; }

		public String RefID                                          { get; set; }

		public GesellschafterBilanzParams Sonderbilanz               { get; set; }

		public GesellschafterBilanzParams Ergaenzungsbilanz          { get; set; }
	}

	/// <summary>
	/// Holds the share as a value, a percentage, a Zaehler/Nenner pair and capital. Nothing in this
	/// class keeps these fields consistent with one another.
	/// </summary>
	public class Beteiligung
	{
		public DateTime Date { get; set; }

		public DateTime GueltigBis { get; set; }

		public Decimal Value { get; set; }

		public Decimal Percentage { get; set; }

		public UInt64 Zaehler { get; set; }

		public UInt64 Nenner { get; set; }

		public Decimal Kapital { get; set; }

		public String Notiz { get; set; }
	}

	public class GesellschafterBilanzParams
	{
		/// <summary>
		/// This is Int64, while Gesellschafter.MandantNr is UInt32, so moving a number between them
		/// needs an explicit conversion.
		/// </summary>
		public Int64 MandantNr { get; set; }

		public Int32 AuswertungskreisNr { get; set; }
	}
}
