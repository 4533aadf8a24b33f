/*
 * Describes staff: Mitarbeiter holds number, cost centre, names, location and a list of
 * working-time entries. MitarbeiterEx adds a network member id and contact channels. The two
 * Kanzleistempel classes hold an office stamp per client and the stamp's address data.
 */
using System;
using System.Collections.Generic;

namespace WeldeVia.Definitions
{
	public class Mitarbeiter
	{
		public UInt32 MitarbeiterNr { get; set; }

		public String Kostenstelle    { get; set; }

		public String Kurzbezeichnung { get; set; }
		public String Vorname         { get; set; }
		public String Nachname        { get; set; }
		public String Bundesland      { get; set; }
		public String Team            { get; set; }
		public String Standort        { get; set; }

		public DateTime? Eintritt { get; set; }
		public DateTime? Austritt { get; set; }

		public List<MitarbeiterArbeitszeiten> MitarbeiterArbeitszeiten { get; set; }

		/// <summary>
		/// Creates the list so that working times can be added right away.
		/// </summary>
		public Mitarbeiter()
		{
			MitarbeiterArbeitszeiten = new List<MitarbeiterArbeitszeiten>();
		}
	}

	public class MitarbeiterEx : Mitarbeiter
	{
		public Guid? NetworkmemberId { get; set; }
		public List<Kommunikation> Kommunikation { get; set; }

		/// <summary>
		/// The base constructor runs first, so both MitarbeiterArbeitszeiten and Kommunikation are
		/// initialised.
		/// </summary>
		public MitarbeiterEx()
		{
			Kommunikation = new List<Kommunikation>();
		}
	}

  public class KanzleistempelPerMandant
  {
    public KanzleistempelPerMandant()
    {
      ProjektEnums = new List<KanzleistempelProjektEnum>();
    }
    public UInt32 MandantNr { get; set; }
    /// <summary>
    /// The setter is private, so callers change the contents of the list created in the constructor
    /// rather than replacing it.
    /// </summary>
    public List<KanzleistempelProjektEnum> ProjektEnums { get; private set; }
  }

  public class KanzleistempelItem
  {
    public string   Name1 { get; set; }
    public string   Name2 { get; set; }
    public string   Name3 { get; set; }
    public string Strasse { get; set; }
    public string    PLZ  { get; set; }
    public string    Ort { get; set; }
    public string Telefon { get; set; }
    public string    Fax { get; set; }
    public string BeraterNummer { get; set; }
    public KanzleistempelTypeEnum Type { get; set; }
    public int KanzleiNr { get; set; }
    public int StandortNr { get; set; }
    public string Email { get; set; }
    public string StempelPos { get; set; }
    public bool HideText { get; set; }
    public int LogoType { get; set; }
    public string Internet { get; set; }

    /// <summary>
    /// Combines office and location, for example KanzleiNr 3 and StandortNr 2 give 30002. The
    /// result is distinct only while StandortNr is below 10000, and KanzleiNr above 214748 exceeds
    /// Int32.
    /// </summary>
    public int ID { get { return KanzleiNr * 10000 + StandortNr; } }
    /// <summary>
    /// Always points at location 1 of the same office, so office 3 gives 30001. For location 1
    /// itself, ID equals ParentID.
    /// </summary>
    public int ParentID{ get { return KanzleiNr * 10000 + 1; } }
  }
}
