/*
 * Holds the shared data types for the accounting evaluations: report parameter objects, column and
 * schema descriptions, per-account and per-position values, and the enumerations and interfaces
 * that evaluation providers implement. Callers fill an AuswInfoParameter subclass, and an
 * IAuswInfo or IBilanzInfo implementation returns positions and KontenInfo rows whose values are
 * PositionsWert lists. Each value points back to the AuswertungSpaltendefinition that produced it,
 * and Auswertungsart groups those column definitions and works out from them how many prior years
 * are needed. SchemaTaxonomyInfo derives XBRL taxonomy, schema file and identifier strings from a
 * schema's display name. KKEGesellschafter owns its IKKEPosition objects and disposes them when it
 * is disposed itself.
 */
using WeldeVia.Definitions;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;


namespace WeldeVia.Definitions.Fibu
{ 
	#region SonstigeKlassen
	/// <summary>
	/// A named set of report columns; the number of prior years it needs is derived from the
	/// columns, not passed in.
	/// </summary>
	public class Auswertungsart
	{
		/// <summary>
		/// The spalten list must not be null, because the foreach would throw; null entries inside
		/// it are skipped.
		/// </summary>
		public Auswertungsart(int art, string bezeichnung, List<AuswertungSpaltendefinition> spalten)
		{
			this.Bezeichnung = bezeichnung;
			this.Spalten = spalten;
			// Starting at 0 keeps AnzahlVorjahre non-negative, so negative year indices are
			// ignored. Example: columns with Jahresindex 0, 1 and 2 give 2; an empty list gives 0.
			var anzVorjahre = 0;
			foreach (var spalte in spalten)
			{
				if (spalte == null) continue;
				// Jahresindex is the upper end of a column's year range (see the ranged
				// AuswertungSpaltendefinition constructor), so a range column counts with its
				// furthest year.
				anzVorjahre = Math.Max(anzVorjahre, spalte.Jahresindex);
			}
			this.Art = art;
			this.AnzahlVorjahre = anzVorjahre;
			// Every instance built here is marked as a system evaluation; UniqueId is left null
			// until a caller sets it.
			this.Systemauswertung = true;
		}
		public bool Systemauswertung { get; set; }
		public int Art { get; private set; }
		public string UniqueId { get; set; }
		public string Bezeichnung { get; private set; }
		public int AnzahlVorjahre { get; private set; }
		public List<AuswertungSpaltendefinition> Spalten { get; private set; }
	}
	/// <summary>
	/// Describes one evaluation schema by frame number, density, name and scope; the constructors
	/// build on each other, so the set of fields filled depends on the overload used.
	/// </summary>
	public class AuswSchemaInfos
	{
		/// <summary>
		/// AuswSchemaInfos Konstruktor.
		/// </summary>
		/// <param name="bezeichnung">Bezeichnung.</param>
		/// <param name="rahmen">Rahmen (z.B. BilanzRahmen=1).</param>
		/// <param name="dichte">Dichte (z.B. StandardSchema= 2).</param>
		/// <param name="mandantenSpezifisch">true = das Schema ist für den Mandanten,
		/// false = das Schema ist für den Kontenrahmen.</param>
		public AuswSchemaInfos(string bezeichnung, int rahmen, int dichte, bool mandantenSpezifisch)
		{
			this.MandantenSpezifisch = mandantenSpezifisch;
			this.RahmenNr = rahmen;
			this.Dichte = dichte;
			this.Bezeichnung = bezeichnung;
		}

		/// <summary>
		/// Sets the same fields as the first constructor plus KanzleiSpezifisch; with the first
		/// constructor KanzleiSpezifisch stays false.
		/// </summary>
		public AuswSchemaInfos(string bezeichnung, int rahmen, int dichte, bool mandantenSpezifisch, bool kanzleiSpezifisch)
		{
			this.MandantenSpezifisch = mandantenSpezifisch;
			this.KanzleiSpezifisch = kanzleiSpezifisch;
			this.RahmenNr = rahmen;
			this.Dichte = dichte;
			this.Bezeichnung = bezeichnung;
		}

		/// <summary>
		/// Chains to the four-argument constructor, so KanzleiSpezifisch stays false here and only
		/// UniqueId is added.
		/// </summary>
		public AuswSchemaInfos(string bezeichnung, int rahmen, int dichte, bool mandantenSpezifisch, string uId)
			: this(bezeichnung, rahmen, dichte, mandantenSpezifisch)
		{
			this.UniqueId = uId;
		}

		/// <summary>
		/// With any other constructor BilanzschemaKennzeichen keeps the enum default 0, which is
		/// Alle.
		/// </summary>
		public AuswSchemaInfos(string bezeichnung, int rahmen, int dichte, bool mandantenSpezifisch, bool kanzleiSpezifisch, BilanzSchemaKennzeichen BilanzschemaKennzeichen)
			: this(bezeichnung, rahmen, dichte, mandantenSpezifisch, kanzleiSpezifisch)
		{
			this.BilanzschemaKennzeichen = BilanzschemaKennzeichen;
		}

		/// <summary>
		/// Only the constructor that takes uId fills this; all other overloads leave it null.
		/// </summary>
		public string UniqueId { get; private set; }

		/// <summary>
		/// <para>Eigenschaft</para>
		/// <para>Bezeichnung: Bilanz</para>
		/// <para>Herkunft / Wirkung: grundsätzliche Eigenschaft des Schemas</para>
		/// <para>Wertemenge / Datentyp: Attribut ist nur zum Lesen, Wert wird mit Setzen bestückt</para>
		/// </summary>
		public string Bezeichnung { get; private set; }

		/// <summary>
		/// <para>Eigenschaft</para>
		/// <para>Bezeichnung: BilanzRahmen</para>
		/// <para>Herkunft / Wirkung: grundsätzliche Eigenschaft des Schemas</para>
		/// <para>Wertemenge / Datentyp: Attribut ist nur zum Lesen, Wert wird mit Setzen bestückt</para>
		/// </summary>
		public int RahmenNr { get; private set; }

		public int Dichte { get; private set; }

		public bool MandantenSpezifisch { get; private set; }

		public bool KanzleiSpezifisch { get; private set; }

		public BilanzSchemaKennzeichen BilanzschemaKennzeichen { get; private set; }

		/// <summary>
		/// Not filled by any constructor; it stays null until a caller assigns it.
		/// </summary>
		public SchemaTaxonomyInfo TaxonomyInfo { get; set; }
	}

	/// <summary>
	/// Derives the version, XBRL taxonomy name, schema file name and identifier from a free-text
	/// schema name; properties stay null whenever the name is not recognised.
	/// </summary>
	public class SchemaTaxonomyInfo
	{
		public string Name { get; private set; }

		public string Version { get; private set; }

		public string Date { get; private set; }

		public string Taxonomy { get; private set; }

		public string Schema { get; private set; }

		public string ID { get; private set; }

		/// <summary>
		/// name must not be null, because Contains is called on it at once.
		/// </summary>
		public SchemaTaxonomyInfo(string name)
		{
			this.Name = name;

			// The version chain runs in this order and stops at the first match, so a name
			// containing several version strings gets the earliest one in the chain. Each version
			// also sets a fixed Date string, which later becomes part of Taxonomy, Schema and ID.
			if (name.Contains("1.0"))
			{
				this.Version = "1.0";
				this.Date = "2015-12-03";
			}
			else if (name.Contains("2.0"))
			{
				this.Version = "2.0";
				this.Date = "2006-12-01";
			}
			else if (name.Contains("3.0"))
			{
				this.Version = "3.0";
				this.Date = "2007-12-01";
			}
			else if (name.Contains("4.0"))
			{
				this.Version = "4.0";
				this.Date = "2010-01-31";
			}
			else if (name.Contains("4.1"))
			{
				this.Version = "4.1";
				this.Date = "2011-02-28";
			}
			else if (name.Contains("5.0"))
			{
				this.Version = "5.0";
				this.Date = "2011-09-14";
			}
			else if (name.Contains("5.1"))
			{
				this.Version = "5.1";
				this.Date = "2012-06-01";
			}
			else if (name.Contains("5.2"))
			{
				this.Version = "5.2";
				this.Date = "2013-04-30";
			}
			else if (name.Contains("5.3"))
			{
				this.Version = "5.3";
				this.Date = "2014-04-02";
			}
			else if (name.Contains("5.4"))
			{
				this.Version = "5.4";
				this.Date = "2015-04-03";
			}
			else if (name.Contains("6.0"))
			{
				this.Version = "6.0";
				this.Date = "2016-04-01";
			}
			else if (name.Contains("6.1"))
			{
				this.Version = "6.1";
				this.Date = "2017-04-01";
			}
			else
				return;

			// From here on the version is known; an unknown version has already returned with
			// every property except Name still null.
			string taxonomieName = "";
			// Only the taxonomy keywords are compared in lower case; the version tests above work
			// on the unchanged name.
			name = name.ToLower();

			// The keyword order matters in the same way: the first keyword found picks the
			// taxonomy prefix, the schema suffix and the ID prefix.
			if (name.Contains("standard xbrl"))
			{
				taxonomieName = "de-gaap-ci";
				if (name.Contains("microbilg"))
				{
					this.Schema = "shell-microbilg";
					this.ID = "mi";
				}
				else if (this.Version == "4.0" || this.Version == "4.1")
				{
					// Versions 4.0 and 4.1 of the standard taxonomy use the plain shell schema
					// with ID prefix hgb; every later or earlier standard version uses
					// shell-fiscal with no ID prefix.
					this.Schema = "shell";
					this.ID = "hgb";
				}
				else
				{
					this.Schema = "shell-fiscal";
					this.ID = "";
				}
			}
			else if (name.Contains("eür"))
			{
				taxonomieName = "de-euer";
				this.Schema = String.Format("shell");
				this.ID = "euer";
			}
			else if (name.Contains("branchentaxonomie"))
			{
				taxonomieName = "de-bra";
				this.Schema = "shell-fiscal";
				this.ID = "bra";
			}
			else if (name.Contains("banken"))
			{
				taxonomieName = "de-fi";
				this.Schema = "shell-staffelform-fiscal";
				this.ID = "fi";
			}
			else if (name.Contains("zahlungsinstitute"))
			{
				taxonomieName = "de-pi";
				this.Schema = "shell-staffelform-fiscal";
				this.ID = "pi";
			}
			else if (name.Contains("versicherer"))
			{
				taxonomieName = "de-ins";
				this.Schema = "shell-fiscal";
				this.ID = "ins";
			}
			else
			{
				// With no known keyword, Version and Date stay set but Taxonomy, Schema and ID
				// remain null.
				return;
			}
			// Example: "Standard XBRL 5.3" leads to taxonomy prefix de-gaap-ci and suffix
			// shell-fiscal, so Taxonomy becomes de-gaap-ci-<date of 5.3> and Schema becomes that
			// value followed by -shell-fiscal.xsd.
			this.Taxonomy = String.Format("{0}-{1}", taxonomieName, this.Date);
			// Schema is read here while it still holds only the shell suffix chosen above, then
			// overwritten with the full file name.
			this.Schema = String.Format("{0}-{1}.xsd", this.Taxonomy, this.Schema);
			// An empty ID prefix, as for standard shell-fiscal schemas, makes ID just the date;
			// otherwise the date is added after a hyphen, for example euer-<date>.
			if (string.IsNullOrEmpty(ID))
			{
				ID = this.Date;
			}
			else
			{
				ID += String.Format("-{0}", this.Date);
			}
		}
	}
	/// <summary>
	/// Common parameter set for all evaluations; the Bilanz, BWA and cumulation subclasses add
	/// their own options.
	/// </summary>
	public class AuswInfoParameter
	{
		public AuswInfoParameter()
		{
			// The list starts empty rather than null so callers can add mandants straight away.
			this.KumulierungsMandanten = new List<IMandant>();
		}

		public int Periode { get; set; }

		public List<IMandant> KumulierungsMandanten { get; set; }

		public Auswertungskreis Auswertungskreis { get; set; }

		public string Waehrung { get; set; }

		public bool MitNullwert { get; set; }

		/// <summary>
		/// Abruf gebuchter Buchungen im Einzelabruf 
		/// </summary>
		public Buchungszustand BuchungszustandAbruf { get; set; }

		public bool FremdKonten { get; set; }

		public bool UnterKonten { get; set; }

		public bool UnterKontenMerged { get; set; }

		public bool PersonenKonten { get; set; }

		public decimal KursBasis { get; set; }

		public decimal KursFremd { get; set; }

		public bool Mandantenspezifisch { get; set; }
		/// <summary>
		/// Pfad zum Standardberichtverzeichnis
		/// </summary>
		public string Berichtspfad { get; set; }
	}

	/// <summary>
	/// Balance sheet parameters; the constructor fixes defaults that differ from the plain field
	/// defaults.
	/// </summary>
	public class BilanzInfoParameter : AuswInfoParameter
	{
		public BilanzInfoParameter()
		{
			this.BilanzschemaKennzeichen = BilanzSchemaKennzeichen.Alle;
			// null means no choice was made for showing negative equity on the assets side, as
			// distinct from an explicit true or false.
			this.NegativesEigenkapitalAktivischAusweisen = null;
			CacheVerwerfen = false;
			// Needed because Alle has the value 1; without this line the property would default to
			// 0, which is NurPflicht.
			DavonPositionenAusweisen = DavonPositionsAusweis.Alle;
		}
		public int BilanzRahmen { get; set; }

		public int BilanzDichte { get; set; }

		public BilanzArt Bilart { get; set; }

		public bool VorjahrAbgegrenztPeriode { get; set; }

		public bool PersonenKontenUmgliedern { get; set; }

		public bool KontenErlaeuterung { get; set; }

		public bool KontentaxonomieNutzen { get; set; }

		public BilanzSchemaKennzeichen BilanzschemaKennzeichen { get; set; }

		/// <summary>
		/// issue 21415
		/// </summary>
		public bool? NegativesEigenkapitalAktivischAusweisen { get; set; }

		/// <summary>
		/// Im Anschluss an die Ermittlung der Auswertung wird stets der Bilanz-Cache verworfen
		/// issue 23303
		/// </summary>
		public bool CacheVerwerfen { get; set; }

		/// <summary>
		/// Auswahl der XBRL-Version für E-Bilanzen
		///  "2.0", "3.0", "4.0", "4.1", "5.0", "5.1", "5.2", "5.3", "5.4", "6.0", "6.1"
		/// </summary>
		public string XBRLVersion { get; set; }

		/// <summary>
		/// Chooses whether only mandatory or all "davon" positions are shown; defaults to Alle
		/// through the constructor.
		/// </summary>
		public DavonPositionsAusweis DavonPositionenAusweisen { get; set; }


	}

	/// <summary>
	/// BWA parameters; the constructor sets nothing, so WareneinsatzErmittlung starts as Buchungen
	/// (value 0) and the numeric fields start at zero.
	/// </summary>
	public class BwaInfoParameter : AuswInfoParameter
	{
		public int BwaRahmen { get; set; }

		public int BwaDichte { get; set; }

		public string Vermerk { get; set; }

		public bool MitVermerk { get; set; }

		/// <summary>
		/// PM 20231, bestehendes Interface um Eigenschaft erweitert
		/// </summary>
		public EnumWareneinsatzErmittlung WareneinsatzErmittlung { get; set; }

		/// <summary>
		/// PM 20231
		/// </summary>
		public decimal WareneinsatzProzent { get; set; }

		/// <summary>
		/// PM 20231
		/// </summary>
		public uint WareneinsatzBasisZeile { get; set; }

		/// <summary>
		/// PM 20231
		/// </summary>
		public uint WareneinsatzZeile { get; set; }

		/// <summary>
		/// PM 20231
		/// </summary>
		public bool MitZeileNichtAndrucken { get; set; }

		public BwaInfoParameter()
		{
		}
	}

	/// <summary>
	/// Cumulation parameters; Wertabgriff is set to Saldo explicitly when the object is created.
	/// </summary>
	public class KumulierungsInfoParameter : AuswInfoParameter
	{
		public KumulierungsInfoParameter()
		{
			this.Wertabgriff = CubeWertabgriff.Saldo;
		}


		public CubeWertabgriff Wertabgriff { get; set; }
	}

	/// <summary>
	/// Defines one report column: headings, a year range, a period range, and whether values are
	/// cumulative.
	/// </summary>
	public class AuswertungSpaltendefinition
	{
		/// <summary>
		/// Single-year form: JahresindexVon and Jahresindex get the same value, so the range covers
		/// one year.
		/// </summary>
		public AuswertungSpaltendefinition(string ueberschrift1, string ueberschrift2, string ueberschrift3, bool kumuliert, int jahresindex, int periodeVon, int periodeBis)
		{
			this.PeriodeBis = periodeBis;
			this.PeriodeVon = periodeVon;
			this.Jahresindex = jahresindex;
			this.JahresindexVon = jahresindex;
			this.Kumuliert = kumuliert;
			this.Ueberschrift3 = ueberschrift3;
			this.Ueberschrift2 = ueberschrift2;
			this.Ueberschrift1 = ueberschrift1;
			// Columns are actual-value columns and not charted unless a caller changes these
			// settable properties.
			this.SollIstSpalte = SpaltenTyp.IstSpalte;
			this.Grafik = false;
		}

		/// <summary>
		/// Ranged form: jahresindexBis is passed on as Jahresindex and jahresindexVon then replaces
		/// the start, so Jahresindex always holds the upper end of the range.
		/// </summary>
		public AuswertungSpaltendefinition(string ueberschrift1, string ueberschrift2, string ueberschrift3, bool kumuliert, int jahresindexVon, int jahresindexBis, int periodeVon, int periodeBis, SpaltenTyp sollIst)
			: this(ueberschrift1, ueberschrift2, ueberschrift3, kumuliert, jahresindexBis, periodeVon, periodeBis)
		{
			this.JahresindexVon = jahresindexVon;
			this.SollIstSpalte = sollIst;
		}

		public string Ueberschrift1 { get; set; }
		public string Ueberschrift2 { get; set; }
		public string Ueberschrift3 { get; set; }

		public bool Kumuliert { get; private set; }

		public int PeriodeVon { get; private set; }

		public int PeriodeBis { get; private set; }

        /// <summary>
        /// Periods are 1-based; these give 0-based indexes. Example: PeriodeVon 1 and PeriodeBis 12
        /// give indexes 0 and 11.
        /// </summary>
        public int PeriodenIndexVon => this.PeriodeVon - 1;

        public int PeriodenIndexBis => this.PeriodeBis - 1;

        /// <summary>
        /// Auswertungsart reads this value to work out how many prior years an evaluation needs.
        /// </summary>
        public int Jahresindex { get; private set; }

		public int JahresindexVon { get; private set; }

		public SpaltenTyp SollIstSpalte { get; set; }

		public bool Grafik { get; set; }
	}

	/// <summary>
	/// A named group total over an account range, together with the account it goes to; the
	/// constructor takes NachKonto before the range bounds.
	/// </summary>
	public class Gruppensumme
	{
		public Gruppensumme(string bezeichnung, ulong nachKonto, ulong vonKonto, ulong bisKonto)
		{
			this.Bezeichnung = bezeichnung;
			this.NachKonto = nachKonto;
			this.VonKonto = vonKonto;
			this.BisKonto = bisKonto;
		}


		public string Bezeichnung { get; private set; }
		public ulong NachKonto { get; private set; }
		public ulong VonKonto { get; private set; }
		public ulong BisKonto { get; private set; }
	}

	/// <summary>
	/// Filter on schema flag, company type and specification; the parameterless form leaves all
	/// three at enum value 0 (Alle, Undefiniert, Alle).
	/// </summary>
	public class BilanzSchemenFilter
	{
		public BilanzSchemaKennzeichen Kennzeichen { get; set; }

		public BilanzSchemaGesellschaftstyp Gesellschaftstyp { get; set; }

		public BilanzSchemaSpezifikation Spezifikation { get; set; }

		public BilanzSchemenFilter()
		{

		}

		public BilanzSchemenFilter(BilanzSchemaKennzeichen kennzeichen, BilanzSchemaGesellschaftstyp gesellschaftstyp, BilanzSchemaSpezifikation spezifikation)
		{
			this.Kennzeichen = kennzeichen;
			this.Gesellschaftstyp = gesellschaftstyp;
			this.Spezifikation = spezifikation;
		}
	}

	public class oldBuchungskreis
	{
		public int Nummer { get; set; }

		public string Bezeichnung { get; set; }
	}

	/// <summary>
	/// Plain carrier of evaluation settings with public lower-case properties and no logic.
	/// </summary>
	public class AuswertungsEigenschaften
	{

		public int wjId { get; set; }

		public int periode { get; set; }

		public int rahmen { get; set; }

		public int dichte { get; set; }
		/// <summary>
		/// Unlike the other members this is a public field with no initializer, so it starts null.
		/// </summary>
		public List<Buchungskreis> buKreise;

		public Buchungszustand buchungszustand { get; set; }

		public int[] kumMandanten { get; set; }

		public bool fremdKonten { get; set; }

		public bool unterKonten { get; set; }

		public bool personenKonten { get; set; }

		public int Waehrung { get; set; }

		public int art { get; set; }

		public int AnzahlVorjahre { get; set; }

		public bool ebWerte { get; set; }

		public AuswertungsEigenschaften()
		{
		}
	}

	/// <summary>
	/// Adds balance sheet settings to AuswertungsEigenschaften; no defaults are set.
	/// </summary>
	public class BilanzEigenschaften : AuswertungsEigenschaften
	{
		public int bilart { get; set; }
		public bool persKontenUmgliedern { get; set; }
		public int[] kontenGruppierung { get; set; }
		public int auffangPosten { get; set; }
		public int kapitalAusweis { get; set; }
		public bool davonPlicht { get; set; }
		public bool davonWahl { get; set; }
		public DateTime abwStichtag { get; set; }
		public Bereich[] bilBereich { get; set; }
		public BilanzUmfang bilUmfang { get; set; }
	}

	/// <summary>
	/// A column for one partner in the KKE evaluation, always cumulative from period 1 and always
	/// an actual-value column.
	/// </summary>
	public class KKESpaltenDefinition : AuswertungSpaltendefinition
	{
		/// <summary>
		/// The base call sets Jahresindex to jahr and JahresindexVon to 0, so the column covers
		/// year indexes 0 to jahr. Example: jahr 1 and periodeBis 6 give years 0 to 1, periods 1 to
		/// 6, with period indexes 0 to 5.
		/// </summary>
		public KKESpaltenDefinition(string ueberschrift1, string ueberschrift2, string ueberschrift3, int jahr, int periodeBis, string guid, long laufendeNummer, string bezeichnung, bool vollhafter, string kontoendnummer)
			: base(ueberschrift1, ueberschrift2, ueberschrift3,  true, 0, jahr, 1, periodeBis, SpaltenTyp.IstSpalte)
		{
			LaufendeNummer = laufendeNummer;
			Bezeichnung = bezeichnung;
			Vollhafter = vollhafter;
			KontoEndnummer = kontoendnummer;
			ID = guid;
		}

		/// <summary>
		/// PM 18464 welche Informationenart: Planung/Workingpapier
		/// </summary>
		/// <param name="transient">durch eine Transientengesellschaft kann ggf. die KKE-Spalte mit der Summe der vorherigen KKE-Spalten verglichen werden</param>
		public KKESpaltenDefinition(string ueberschrift1, string ueberschrift2, string ueberschrift3, int jahr, int periodeBis, string guid, long laufendeNummer, string bezeichnung, bool vollhafter, string kontoendnummer, bool transient)
			: this(ueberschrift1, ueberschrift2, ueberschrift3, jahr, periodeBis, guid, laufendeNummer, bezeichnung, vollhafter, kontoendnummer)
		{
			// Chains to the ten-argument constructor first; with that constructor alone Transient
			// stays false.
			Transient = transient;
		}

		public string ID { get; private set; }

		public long LaufendeNummer { get; private set; }

		public string Bezeichnung { get; private set; }

		public bool Vollhafter { get; private set; }

		/// <summary>
		/// Wenn nicht null, dann nur Konten bis einschlßl. KontoEndnummer relevant
		/// </summary>
		public string KontoEndnummer { get; private set; }
		/// <summary>
		/// PM 18464 welche Informationenart: Planung/Workingpapier
		/// </summary>
		public bool Transient { get; private set; }
	}

	/// <summary>
	/// A value tied to a KKE column; the base PositionsWert is given no column definition.
	/// </summary>
	public class KKEWert : PositionsWert
	{
		public KKEWert(KKESpaltenDefinition spaltendefinition, decimal betrag, bool undefiniert)
			: base(null, betrag, undefiniert)
		{
			Spaltendefinition = spaltendefinition;
		}

		/// <summary>
		/// This property hides the base one, so through a PositionsWert reference Spaltendefinition
		/// returns null and only through a KKEWert reference does it return the KKE column.
		/// </summary>
		public KKESpaltenDefinition Spaltendefinition { get; private set; }
	}

	/// <summary>
	/// One partner with its KKE positions; it owns those positions and disposes them in Dispose.
	/// </summary>
	public class KKEGesellschafter : IDisposable
	{
		private KKESpaltenDefinition _spaltenDefinition;
		private List<IKKEPosition> _listPositionen;

		/// <summary>
		/// These properties read through to the column definition, so the constructor argument must
		/// not be null or every getter throws.
		/// </summary>
		public string ID { get { return _spaltenDefinition.ID; } }
		public long LaufendeNummer { get { return _spaltenDefinition.LaufendeNummer; } }
		public string Bezeichnung { get { return _spaltenDefinition.Bezeichnung; } }

		public bool Vollhafter { get { return _spaltenDefinition.Vollhafter; } }

		/// <summary>
		/// Konstruktor
		/// </summary>
		public KKEGesellschafter(KKESpaltenDefinition spaltenDefinition)
		{
			_spaltenDefinition = spaltenDefinition;
			_listPositionen = new List<IKKEPosition>();
		}

		/// <summary>
		/// Duplicates are not checked, so a position added twice is also disposed twice.
		/// </summary>
		public void AddKKEPosition(IKKEPosition position)
		{
			_listPositionen.Add(position);
		}

		/// <summary>
		/// Returns the internal list itself, so adding a position while a caller enumerates it
		/// throws, and after Dispose the sequence is empty.
		/// </summary>
		public IEnumerable<IKKEPosition> GetKKEPositionen()
		{
			return _listPositionen;
		}

		#region IDisposable-Eingang
		/// <summary>
		/// Disposes every position and then empties the list, so a second call finds nothing left
		/// to dispose.
		/// </summary>
		public void Dispose()
		{
			foreach (var position in _listPositionen)
			{
				position.Dispose();
			}
			_listPositionen.Clear();
		}
		#endregion IDisposable-Eingang
	}

	/// <summary>
	/// An account range from KontoVon to KontoBis; the constructor does not check that the bounds
	/// are in order.
	/// </summary>
	public class Kontenbereich
	{
		public Kontenbereich(ulong kontoVon, ulong kontoBis)
		{
			KontoVon = kontoVon;
			KontoBis = kontoBis;
		}

		public ulong KontoVon { get; private set; }

		public ulong KontoBis { get; private set; }
	}

	public class DebitorDaten
	{
		public bool KannGemahntWerden = false;
	}
	public class KreditorDaten
	{
		/// <summary>
		/// Kundennummer beim Lieferanten
		/// </summary>
		public string KundenNrBeimLieferanten = null;
	}
	public class SortierSchl
	{
		/// <summary>
		/// Sortierschlüsselnummer
		/// </summary>
		public int Schluessel = 0;

		/// <summary>
		/// Sortierschlüsselbezeichnung
		/// </summary>
		public string Bezeichnung = null;
	}

	/// <summary>
	/// Group thresholds for the ABC analysis of debtors and creditors, plus whether each side is
	/// evaluated gross.
	/// </summary>
	public class AbcAnalyseEinstellung
	{
		/// <summary>
		/// Default form: all eight thresholds are zero and both gross flags are false.
		/// </summary>
		public AbcAnalyseEinstellung()
			: this(decimal.Zero, decimal.Zero, decimal.Zero, decimal.Zero, false,
			decimal.Zero, decimal.Zero, decimal.Zero, decimal.Zero, false)
		{
		}

		/// <summary>
		/// The parameter order is debtor A to D, debtor gross, then creditor A to D, creditor
		/// gross; mixing up the two halves compiles without error because the types match.
		/// </summary>
		public AbcAnalyseEinstellung(
			decimal debitorGruppeA, decimal debitorGruppeB, decimal debitorGruppeC, decimal debitorGruppeD, bool debitorBrutto,
			decimal kreditorGruppeA, decimal kreditorGruppeB, decimal kreditorGruppeC, decimal kreditorGruppeD, bool kreditorBrutto)
		{
			// Debitor
			DebitorGruppeA = debitorGruppeA;
			DebitorGruppeB = debitorGruppeB;
			DebitorGruppeC = debitorGruppeC;
			DebitorGruppeD = debitorGruppeD;

			DebitorBrutto = debitorBrutto;

			// Kreditor
			KreditorGruppeA = kreditorGruppeA;
			KreditorGruppeB = kreditorGruppeB;
			KreditorGruppeC = kreditorGruppeC;
			KreditorGruppeD = kreditorGruppeD;

			KreditorBrutto = kreditorBrutto;
		}

		/// <summary>
		/// Grenzwert für die Debitorengruppe A
		/// </summary>
		public decimal DebitorGruppeA { get; private set; }

		/// <summary>
		/// Grenzwert für die Debitorengruppe B
		/// </summary>
		public decimal DebitorGruppeB { get; private set; }

		/// <summary>
		/// Grenzwert für die Debitorengruppe C
		/// </summary>
		public decimal DebitorGruppeC { get; private set; }

		/// <summary>
		/// Grenzwert für die Debitorengruppe D
		/// </summary>
		public decimal DebitorGruppeD { get; private set; }

		/// <summary>
		/// Grenzwert für die Kreditorengruppe A
		/// </summary>
		public decimal KreditorGruppeA { get; private set; }

		/// <summary>
		/// Grenzwert für die Kreditorengruppe B
		/// </summary>
		public decimal KreditorGruppeB { get; private set; }

		/// <summary>
		/// Grenzwert für die Kreditorengruppe C
		/// </summary>
		public decimal KreditorGruppeC { get; private set; }

		/// <summary>
		/// Grenzwert für die Kreditorengruppe D
		/// </summary>
		public decimal KreditorGruppeD { get; private set; }

		/// <summary>
		/// Debitoren Brutto (inkl. USt).
		/// </summary>
		public bool DebitorBrutto { get; private set; }

		/// <summary>
		/// Kreditoren Brutto (inkl. USt).
		/// </summary>
		public bool KreditorBrutto { get; private set; }
	}
	/// <summary>
	/// One account row of an evaluation: account, optional sub-account, mandant number and one
	/// value per column.
	/// </summary>
	public struct KontenInfo
	{
		/// <summary>
		/// Each struct constructor calls this() first so that all fields behind the auto-properties
		/// start at their defaults before they are assigned. Overloads with fewer arguments use
		/// Unterkonto 0, IsUnterkonto false, MandantNummer 0 and HaftungsartUebergreifend false.
		/// </summary>
		public KontenInfo(ulong konto, string bezeichnung, List<PositionsWert> werte)
			: this()
		{
			Werte = werte;
			Bezeichnung = bezeichnung;
			Konto = konto;
			Unterkonto = 0;
			IsUnterkonto = false;
			MandantNummer = 0;
			HaftungsartUebergreifend = false;
		}

		public KontenInfo(ulong konto, ulong unterkonto, bool isUnterkonto, string bezeichnung, List<PositionsWert> werte)
			: this()
		{
			Werte = werte;
			Bezeichnung = bezeichnung;
			Konto = konto;
			Unterkonto = unterkonto;
			IsUnterkonto = isUnterkonto;
			MandantNummer = 0;
			HaftungsartUebergreifend = false;
		}

		public KontenInfo(ulong konto, ulong unterkonto, bool isUnterkonto, string bezeichnung, List<PositionsWert> werte, int mandantNummer)
			: this()
		{
			Werte = werte;
			Bezeichnung = bezeichnung;
			Konto = konto;
			Unterkonto = unterkonto;
			IsUnterkonto = isUnterkonto;
			MandantNummer = mandantNummer;
			HaftungsartUebergreifend = false;
		}
		public KontenInfo(ulong konto, ulong unterkonto, bool isUnterkonto, string bezeichnung, List<PositionsWert> werte, int mandantNummer, bool haftungsartUebergreifend)
			: this()
		{
			Werte = werte;
			Bezeichnung = bezeichnung;
			Konto = konto;
			Unterkonto = unterkonto;
			IsUnterkonto = isUnterkonto;
			MandantNummer = mandantNummer;
			HaftungsartUebergreifend = haftungsartUebergreifend;
		}

		public ulong Konto { get; private set; }

		public ulong Unterkonto { get; private set; }

		public bool IsUnterkonto { get; private set; }

		public string Bezeichnung { get; private set; }

		public List<PositionsWert> Werte { get; private set; }

		public int MandantNummer { get; private set; }

		public bool HaftungsartUebergreifend { get; private set; }

		/// <summary>
		/// Returns the amount of the value at index, or 0 instead of throwing.
		/// </summary>
		public decimal GetWert(int index)
		{
			// Covers a negative index, a null Werte (as in default(KontenInfo)) and an index past
			// the end. Example: with three values, GetWert(2) returns the third amount while
			// GetWert(3) and GetWert(-1) return 0.
			if (index >= 0 && Werte != null && index < Werte.Count)
				return Werte[index].Betrag;
			else
				return 0;
		}

	}
	/// <summary>
	/// Describes a creditor's tax exemption; the constructor gives every field a non-null starting
	/// value.
	/// </summary>
	public class KreditorSteuerFreistellungInfo
	{
		public KreditorSteuerFreistellungInfo()
		{
			this.Kreditorkonto = 0;
			// Both validity dates start at DateTime.MinValue rather than being left unset or null.
			this.GueltigVon = DateTime.MinValue;
			this.GueltigBis = DateTime.MinValue;
			this.SicherheitsNr = "";
			this.Projekt = "";
			this.DateiVerk = "";
			this.Bauleistungen = false;
			this.Gebaeudereinigungsleistungen = false;
			this.Name_ohneKontoVerknuepfung = "";
			this.Steuernr_ohneKontoVerknuepfung = "";
			this.UStID_ohneKontoVerknuepfung = "";
		}
		public ulong Kreditorkonto { get; set; }

		public DateTime GueltigVon { get; set; }

		public DateTime GueltigBis { get; set; }
		public string SicherheitsNr { get; set; }

		public string Projekt { get; set; }

		public string DateiVerk { get; set; }
		public string Name_ohneKontoVerknuepfung { get; set; }

		public string Steuernr_ohneKontoVerknuepfung { get; set; }

		public string UStID_ohneKontoVerknuepfung { get; set; }

		public bool Bauleistungen { get; set; }

		public bool Gebaeudereinigungsleistungen { get; set; }

		/// <summary>
		/// ID is the only property the constructor does not set, so it starts null.
		/// </summary>
		public string ID { get; set; }


	}

	/// <summary>
	/// One amount in one report column; Undefiniert is kept next to Betrag so that a missing value
	/// can be told apart from an amount.
	/// </summary>
	public class PositionsWert
	{
		public PositionsWert(AuswertungSpaltendefinition spaltendefinition, decimal betrag, bool undefiniert)
		{
			this.Undefiniert = undefiniert;
			this.Betrag = betrag;
			this.Spaltendefinition = spaltendefinition;
		}

		public bool Undefiniert { get; private set; }

		public AuswertungSpaltendefinition Spaltendefinition { get; private set; }

		public decimal Betrag { get; private set; }
	}

	/// <summary>
	/// Filter for balance sheet positions; the default leaves out zero values and takes all areas.
	/// </summary>
	public class BilanzPositionsFilter
	{
		public BilanzPositionsFilter()
		{
			this.MitNullwert = false;
			this.Bereich = BilanzSchemaBereich.Alle;
		}
		public BilanzPositionsFilter(bool MitNullwert, BilanzSchemaBereich Bereich)
		{
			this.MitNullwert = MitNullwert;
			this.Bereich = Bereich;
		}
		public bool MitNullwert { get; set; }

		public BilanzSchemaBereich Bereich { get; set; }
	}

	/// <summary>
	/// A tax rate with its kind and a number; default(Steuersatz) has rate 0 and kind Undefiniert.
	/// </summary>
	public struct Steuersatz
	{
		public enum Steuerart { Undefiniert, Vorsteuer, Umsatzsteuer }

		public decimal SteuerProzentsatz
		{
			get;
			private set;
		}
		public Steuerart SteuerArt
		{
			get;
			private set;
		}
		public int OriginalNummer
		{
			get;
			private set;
		}
		/// <summary>
		/// this() is called first so that the struct's fields are all at their defaults before the
		/// auto-properties are assigned.
		/// </summary>
		public Steuersatz(decimal steuerProzentsatz, Steuerart art, int orgNummer)
			: this()
		{
			this.SteuerProzentsatz = steuerProzentsatz;
			this.SteuerArt = art;
			this.OriginalNummer = orgNummer;
		}

	}
	#endregion
	#region Enumerationen

	public enum AuswertungsDefinitionArt
	{
        Unbekannt = 0,
		Liste = 1,
		Formel = 2,
	}

	public enum Bereich
	{
		Aktiva = 0,
		Passiva = 1,
		GuV = 2
	}


	public enum BilanzArt
	{
		/// <summary>
		/// Eröffnungsbilanz
		/// </summary>
		Eroeffnungsbilanz = 0,
		/// <summary>
		/// Bilanz
		/// </summary>
		Bilanz = 1
	}

	public enum BilanzSchemaBereich
	{
		Alle = 0,
		AktivaPassiva = 1,
		Aktiva = 2,
		Passiva = 3,
		GuV = 4,
		Ergebnisverwendung = 5
	}

	public enum BilanzSchemaGesellschaftstyp
	{
		Undefiniert = 0,
		Kapitalgesellschaft = 1,
		Personengesellschaft = 2,
		Einzelunternehmen = 3,
		KapCoRiLiG_EK = 4,
		KapCoRiLiG_FK = 5,
		EUR = 6
	}

	public enum BilanzSchemaKennzeichen
	{
		Alle = 0,
		EBilanz = 1,
		StandardSchema = 2
	}

	public enum BilanzSchemaSpezifikation
	{
		Alle = 0,
		Kontenrahmen = 1,
		Mandant = 2
	}

	public enum BilanzUmfang
	{
		/// <summary>
		/// Nur notwendige Positionen
		/// </summary>
		MussSteuerlich = 0,

		/// <summary>
		/// Zusätzlich zu MussSteuerlich optionale Positionen
		/// </summary>
		KannSteuerlich = 1,

		/// <summary>
		/// Positionen, denen mindestens bereits ein Konto zugerodnet ist
		/// </summary>
		NurMitWert = 2,

		/// <summary>
		/// MussSteuerlich + KannSteuerlich + NurMitWert + Positionen ohne Ankerpositionen
		/// </summary>
		AllePositionen = 3
	}

	/// <summary>
	/// Chooses which bookings an IBuchungen collection returns after SetFilter.
	/// </summary>
	public enum BuchungenFilter
	{
		Alle = 0,
		Abschluss = 1,
		AnlAfa = 2,
		Lohn = 3
	}

	public enum Buchungsart
	{
		KeineBuchungsart = 0,

		Sollbuchung = 1,

		Habenbuchung = 2,

		Ausgangsrechnung = 3,

		Eingangsrechnung = 4,

		Ausgangsgutschrift = 5,

		Eingangsgutschrift = 6,

		Ausgangszahlung = 7,

		Eingangszahlung = 8,


		/// <summary>
		/// Lies apart from the other values at 90, so code must not assume the values are
		/// consecutive.
		/// </summary>
		Anpassungsbilanz = 90
	}

	public enum Buchungsherkunft
	{
		keineBuchungsherkunft = 0,

		Erfassung = 1,

		Import = 2,

		Banking = 3,

		SBA = 4,

		REB = 5,

		Anl = 6,

		Kanzlei = 7,

		Lohn = 8,
		Steuern = 9
	}

	/// <summary>
	/// All is a third value next to provisional and final, used where both kinds of booking are
	/// wanted.
	/// </summary>
	public enum Buchungszustand
	{
		Vorlaeufig = 0,
		Endgueltig = 1,
		All = 2
	}

	/// <summary>
	/// NurPflicht has the value 0, so an unset field of this type means mandatory positions only;
	/// BilanzInfoParameter therefore sets Alle explicitly.
	/// </summary>
	public enum DavonPositionsAusweis
	{
		NurPflicht = 0,

		Alle = 1
	}

	public enum EnumWareneinsatzErmittlung
	{
		/// <summary>
		/// GP1 Wareneinsatzermittlung Buchungen
		/// </summary>
		Buchungen = 0,
		/// <summary>
		/// GP2 Wareneinsatzermittlung Prozentual
		/// </summary>
		Prozentual = 1
	}

	#endregion
	#region Interfaces
	/// <summary>
	/// Contract for an evaluation provider: it lists its evaluation kinds and returns the account
	/// rows behind a position for a given kind.
	/// </summary>
	public interface IAuswInfo : IDisposable
	{
		List<Auswertungsart> GetAuswertungsArten();

		Auswertungsart GetDefaultAuswertungsart();

		/// <summary>
		/// Rückgabe der Auswertungsart zur Uniquekey
		/// </summary>
		Auswertungsart GetAuswertungsart(string uniqueKey);

		/// <summary>
		/// Returns the KontenInfo rows that make up one position's values for the given evaluation
		/// kind.
		/// </summary>
		List<KontenInfo> GetKontenZurPosition(IAuswPosition auswPosition, Auswertungsart art);
	}

	public interface IAuswItemDefinition
	{
		[Browsable(false)]
		string Bereich { get; }

		[Browsable(false)]
		ulong Von { get; }

		[Browsable(false)]
		ulong Bis { get; }

		/// <summary>
		/// Liefert die Taxonomie, falls die Definition aus der Kontentaxonomie stammt, null sonst.
		/// </summary>
		string Taxonomie { get; }

		/// <summary>
		/// Liefert die Wertart, die ausgewertet werden soll
		/// </summary>
		WertartAuswItemDefinition Wertart { get; }

		[DisplayName(@"Listendefinition")]
		[Category(@"Formel")]
		[Description(@"Beinhaltet die einzelnen Positionen bzw. den Rechenschematyp")]
		[Browsable(true)]
		List<IAuswItemDefinition> Listendefinition { get; }
	}


	/// <summary>
	/// A row of an evaluation with identifier, short name, name and one PositionsWert per column.
	/// </summary>
	public interface IAuswPosition : IDisposable
	{
		/// <summary>
		/// Eindeutige Identifikationsnummer bzw. die Zeilennummer der Bilanzposition. 
		/// </summary>
		uint Position { get; }

		string Kuerzel { get; }

		string Bezeichnung { get; }

		List<PositionsWert> Bilanzwerte { get; }

		/// <summary>
		/// Returns the value for the column at the given index of Bilanzwerte.
		/// </summary>
		decimal Wert(int index);

		PositionsArt PositionsArt { get; }
	}

	[Obsolete("Stattdessen IAuswPosition verwenden. Wird nicht mehr verwendet", false)]
	public interface IAuswPositionDefinition
	{
		/// <summary>
		/// Liefert die Art der Auswertung
		/// </summary>
		AuswertungsDefinitionArt AuswertungsDefinitionArt { get; }

		/// <summary>
		/// Liefert die Definition, die zur Auswertung herangezogen werden soll.
		/// </summary>
		List<IAuswItemDefinition> Listendefinition { get; }
	}


	/// <summary>
	/// Balance sheet provider; positions can be fetched all at once, filtered, by position number
	/// or by taxonomy string.
	/// </summary>
	public interface IBilanzInfo : IAuswInfo, IDisposable
	{
		BilanzInfoParameter GetParameter();

		List<IBilanzPosition> GetBilanzPositionen(Auswertungsart art);

		List<IBilanzPosition> GetBilanzPositionenFiltered(Auswertungsart art, BilanzPositionsFilter Filter);

		IBilanzPosition GetPosition(uint position, Auswertungsart art);

		IBilanzPosition GetPositionFiltered(uint position, Auswertungsart art, BilanzPositionsFilter Filter);

		/// <summary>
		/// Finds a position by its taxonomy string instead of its number, for the given evaluation
		/// kind.
		/// </summary>
		IBilanzPosition GetPosition(string taxonomie, Auswertungsart art);
	}

	public interface IBilanzOptionen : IDisposable
	{
		DateTime GetAbwErstellungsdatumBeginn();

		DateTime GetAbwErstellungsdatumEnde();
	}

	/// <summary>
	/// Balance sheet position with its outline label, XBRL taxonomy string and balance area.
	/// </summary>
	public interface IBilanzPosition : IAuswPosition, IDisposable
	{
		string Gliederung { get; }

		/// <example>
		/// http://www.xbrl.de/de-gcd-ci/2014-04-02/de-gcd-ci-abr-pfo-fs-aufst-gew-2014-04-02_role-ets_#d6e280_pre_schema-1-_Bilanz-Passiva-Eigenkapital-EigenkapitalVerschmelzung
		/// </example>
		string XBRLTaxonomie { get; }

		Bereich Bereich { get; }

		/// <summary>
		/// <para>Funktion</para>
		/// <para>Bezeichnung: GetDefinition</para>
		/// <para>Herkunft / Bedeutung: grundsätzliche Funktion des Schemas</para>
		/// <para>Parameter: -</para>
		/// <para>Returnwert: Auswertungsdefinitionsklasse</para>
		/// <para>Ausnahmen: keine</para>
		/// </summary>
		[Obsolete("Stattdessen IAuswPosition verwenden. Wird nicht mehr verwendet", false)]
		IAuswPositionDefinition GetDefinition();
	}

	/// <summary>
	/// Abstrakte Auflistung der Buchungen (nicht jedoch gleichzusetzen mit einem Tisch aus der Datenbank)
	/// </summary>
	public interface IBuchung : IEnumerable, IDisposable
	{
		/// <summary>
		/// Properties of a single booking; the interface is also enumerable, so a booking can be
		/// iterated itself.
		/// </summary>
		int Periode { get; }

		int BuchungsMonat { get; }

		int BuchungsJahr { get; }

		ulong BuchungsNr { get; }

		int BuchungskreisNr { get; }

		DateTime BelegDatum { get; }

		bool IsStornoBuchung { get; }

		bool IsABBuchung { get; }

		/// <summary>
		/// Ungleich 0, falls diese Buchung eine Aufhebungsbuchung zu
		/// einer Buchung mit Warenausgangswert ist.
		/// </summary>
		bool IsBuchungOhneWarenumsatz { get; }

		/// <summary>
		/// Ungleich 0, falls diese Buchung eine Aufhebungsbuchung zu
		/// einer Buchung mit einem Steuerschlüssel ist.
		/// </summary>
		bool IsAufhebungSteuerschluesselAutomatik { get; }

		bool IsAbschlussBuchung { get; }

		bool IsAnlAfaBuchung { get; }

		bool IsLohnBuchung { get; }

		/// <summary>
		/// With createIfNotExist false the call may only read an existing GUID; with true it asks
		/// the implementation to create one when none exists.
		/// </summary>
		Guid GetCreateBuchungsGuid(bool createIfNotExist);

		int BuchungsschluesselNr { get; }

		Buchungsherkunft Herkunft { get; }

		Buchungsart Art { get; }
		/// <summary>
		/// Liefert die Herkunft, in einem Klartext Format zurück.
		/// </summary>
		string Herkunftstext { get; }

		/// <summary>
		/// Wann wurde die Buchung erfasst
		/// </summary>
		DateTime? AnlageDatum { get; }

		/// <summary>
		/// Benutzer, der die Buchung erfasst
		/// </summary>
		string AnlageBenutzer { get; }

		/// <summary>
		/// Wann die Buchung das letzte Mal geändert wurde
		/// </summary>
		DateTime? LetzteAenderungDatum { get; }

		/// <summary>
		/// Benutzer, der die Buchung das letzte Mal geändert hat
		/// </summary>
		string LetzteAenderungBenutzer { get; }

		/// <summary>
		/// Eine Übersicht aller verlinkten Beleglinks
		/// </summary>
		IEnumerable<string> Beleglinks { get; }

		/// <summary>
		/// Gibt den Inhalt des freien Feldes zurück. 
		/// Freie Felder sind prinzipiell am Konto, sind aber in der UI am Buchungssatzkopf verfügbar
		/// </summary>
		string GetFreiesFeld(int nummer);


		/// <summary>
		/// Liefert die freie (Bewegungsdaten-)Kategorie der Buchung zurück, 
		/// falls dies innerhalb der ersten Ebene mit einheitlichen Werten belegt ist. 
		/// Ansonsten leerer Rückgabewert.
		/// </summary>
		/// <returns>Kategorie</returns>
		string GetFreiesFeldKategorie();
	}

	/// <summary>
	/// Abstrakte Auflistung der Buchung mit entsprechenden verwaltungstechnischen Methoden, 
	/// als dass man ggf. ein Recordset aus der Datenbanktabelle erhält.
	/// </summary>
	/// <seealso cref="WeldeVia.Definitions.Fibu.IBuchung"/>
	public interface IBuchungen : IEnumerable, IDisposable
	{
		/// <summary>
		/// Filter auf ein Bestimmtes setzen.
		/// </summary>
		void SetFilter(BuchungenFilter filter);
	}
	#endregion
}
