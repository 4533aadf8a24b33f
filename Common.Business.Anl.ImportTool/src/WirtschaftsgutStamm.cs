/*
 * Holds one asset master record of the WirtschaftsgutStamm table and moves its values between a
 * data row and the software's wirtschaftsgut object. The static column table, exposed through
 * GetCols and Columns, pairs each DB column with a property and a type name; two entries gather
 * several sub-columns into list properties. ReadDataRow fills the object, adjusts VistaDB rows,
 * picks the free-field category and name and then takes the snapshot. ImportToSoftware writes the
 * values between BeginUpdate and CommitUpdate, replacing cost allocations per cost circle and the
 * free fields. GetValueFromSoftware and CompareToSoftware read values back for comparison.
 */
using System;
using System.Collections.Generic;
using Common.Business.Anl.ImportTool.Configuration;
using WeldeVia.Definitions.Anl;
using Common.Business.Anl.ImportTool.Convert;
using VistaDBType = Common.Business.Anl.ImportTool.Convert.KnownTypes;
using Dorrinex.Diagnostics;
using Common.Business.Anl.ImportTool.Properties;
using Common.Business.Anl.ImportTool.Validation;
using Common.Business.Anl.ImportTool.IndividualSoftwareHacks;
using System.Globalization;
using CompareOptions = Common.Business.Anl.ImportTool.Convert.CompareOptions;


namespace Common.Business.Anl.ImportTool
{
	/// <summary>
	/// Business objekt für Wirtschaftsgut-Stamm. Direktes Abbild der WirtschaftsgutStamm für VistaDB
	/// </summary>
	public class WirtschaftsgutStamm : VistaDBObject
	{
		#region db definition
		/// <summary>
		/// Each entry gives the DB column, the property name via nameof so renames stay in step,
		/// and a KnownTypes name; the free-field and cost-allocation entries also list the
		/// sub-columns that make up one item of their VistaDBList.
		/// </summary>
		private static readonly VistaDBCol[] _columns = new VistaDBCol[] 
      {
        // DB      -   Col                 -
        new VistaDBCol("WG_UNIQUE_ID"               , nameof(UniqueID                     ), nameof(VistaDBType.BigInt  )),
				new VistaDBCol("WG_ID"                      , nameof(ExternalWGId                 ), nameof(VistaDBType.BigInt  )),
        new VistaDBCol("WG_FIBUKONTO"               , nameof(FibuKonto                    ), nameof(VistaDBType.BigInt  )),
				new VistaDBCol("WG_ORIGINAL_FIBUKONTO"      , nameof(OriginalFibuKonto            ), nameof(VistaDBType.BigInt  )),
        new VistaDBCol("WG_NUMMER"                  , nameof(Nummer                       ), nameof(VistaDBType.BigInt  )),
				new VistaDBCol("WG_NUMMER_ORIGINAL"         , nameof(OriginalNummer               ), nameof(VistaDBType.BigInt  )),
				new VistaDBCol("WG_ZUSATZNUMMER"            , nameof(ZusatzNummer                 ), nameof(VistaDBType.BigInt  )),
				new VistaDBCol("WG_ZUSATZNUMMER_ORIGINAL"   , nameof(OriginalZusatzNummer         ), nameof(VistaDBType.BigInt  )),
        new VistaDBCol("WG_BEZEICHNUNG"             , nameof(Bezeichnung                  ), nameof(VistaDBType.Text    )),
        new VistaDBCol("WG_KURZBEZEICHNUNG"         , nameof(KurzBezeichnung              ), nameof(VistaDBType.Text    )),
        new VistaDBCol("WG_ANSCHAFFUNGS_DATUM"      , nameof(AnschaffungsDatum            ), nameof(VistaDBType.DateTime)),
				new VistaDBCol("WG_ABGANGS_DATUM"           , nameof(AbgangsDatum                 ), nameof(VistaDBType.DateTime)),
				new VistaDBCol("WG_ZUSATZTEXT"              , nameof(Zusatztext                   ), nameof(VistaDBType.Text    )),
				new VistaDBCol("WG_BAUJAHR"                 , nameof(Baujahr                      ), nameof(VistaDBType.DateTime)),
				new VistaDBCol("WG_MENGE"                   , nameof(Menge                        ), nameof(VistaDBType.BigInt  )),
				new VistaDBCol("WG_EINHEITSWERT"            , nameof(EinheitsWert                 ), nameof(VistaDBType.Money   )),
				new VistaDBCol("WG_ZUGANGSART"              , nameof(Zugangsart                   ), nameof(VistaDBType.Text    )),
				new VistaDBCol("WG_GUETERKLASSE"            , nameof(Gueterklasse                 ), nameof(VistaDBType.Text    )),
				new VistaDBCol("WG_INVENTARNUMMER"          , nameof(Inventarnummer               ), nameof(VistaDBType.Text    )),
        new VistaDBCol("WG_FREIES_FELD_KATEGORIE"   , nameof(FreiesFeldKategorie          ), nameof(VistaDBType.Text    )),
        new VistaDBCol("WG_FREIES_FELD_NAME"        , nameof(FreiesFeldName               ), nameof(VistaDBType.Text    )),
				new VistaDBCol("WG_FREIES_FELD_VALUE"       , new string[] { "WG_FREIES_FELD_KATEGORIE", "WG_FREIES_FELD_NAME", "WG_FREIES_FELD_VALUE" }, nameof(FreiesFeldValueList), nameof(VistaDBType.Text    )),
        new VistaDBCol("WG_KOSTAUFTEILUNG"          , new string[] { "WG_KOSTAUFTEILUNG_BEGINN", "WG_KOSTAUFTEILUNG_ENDE", "WG_KOSTAUFTEILUNG_KOSTKREIS", "WG_KOSTAUFTEILUNG_PROZENT", "WG_KOSTAUFTEILUNG_STELLE" }, nameof(KostAufteilungList), nameof(VistaDBType.Text    )),
				new VistaDBCol("WJ_ID"                      , nameof(WirtschaftsJahrID            ), nameof(VistaDBType.BigInt  )),
				new VistaDBCol("WG_AFA_VARIANTE"            , nameof(Variante                     ), nameof(VistaDBType.BigInt  )),
      }; 
		#endregion

		#region Fields
		/// <summary>
		/// Returned both by the instance TableName and by the static TABLE_NAME, so the two always
		/// agree.
		/// </summary>
		private const string _TABLE_NAME       = "WirtschaftsgutStamm";

		/// <summary>
		/// Backing fields for the two list properties, created lazily by their getters.
		/// </summary>
		VistaDBList _freiesFeldValueList;
		VistaDBList _kostAufteilungList;
		#endregion

		#region VistaDBObject
		/// <summary>
		/// Returns the shared static array itself, so a change to one element would affect every
		/// instance and the static Columns property.
		/// </summary>
		public override VistaDBCol[] GetCols()
		{
			return _columns;
		}

		/// <summary>
		/// Must name the same column that feeds UniqueID in the table above, because PrimaryKey
		/// reads and writes UniqueID.
		/// </summary>
		public override string PrimaryKeyColumn
		{
			get { return "WG_UNIQUE_ID"; }
		}

		public override ulong PrimaryKey
		{
			get { return this.UniqueID; }
			set { this.UniqueID = value; }
		}

		public override string TableName
		{
			get { return _TABLE_NAME; }
		}
		#endregion

		#region ctor
		/// <summary>
		/// Only the key is set here; every other property stays null or false until ReadDataRow or
		/// a caller sets it.
		/// </summary>
		public WirtschaftsgutStamm(ulong uniqueID)
		{
			this.UniqueID = uniqueID;
		}
		#endregion

		#region static members
		public static string TABLE_NAME
		{
			get { return _TABLE_NAME; }
		}


		internal static VistaDBCol[] Columns
		{
			get { return _columns; }
		}
		#endregion
		#region Properties
		public bool? HasDiffToDorrinex { get; set; }

		public ulong UniqueID { get; set; }
		/// <summary>
		/// The Original* values are copied from their counterparts in ReadDataRow for VistaDB rows,
		/// so they keep the values as read even if Nummer, ZusatzNummer or FibuKonto change later.
		/// </summary>
		public ulong? Nummer { get; set; }
		public ulong? OriginalNummer { get; set; }
		public ulong? ZusatzNummer { get; set; }
		public ulong? OriginalZusatzNummer{ get; set; }
		public ulong? FibuKonto { get; set; }
		public ulong? OriginalFibuKonto { get; set; }
		public string Bezeichnung { get; set; }
    public string KurzBezeichnung { get; set; }
		public DateTime? AnschaffungsDatum { get; set; }
    public DateTime? AbgangsDatum { get; set; }
    public string Zusatztext { get; set; }
		public DateTime? Baujahr { get; set; }
		public int? Menge { get; set; }
		public double? EinheitsWert { get; set; }
		public string Zugangsart { get; set; }
		public string Gueterklasse { get; set; }
		public string Inventarnummer { get; set; }
		public string FreiesFeldKategorie { get; set; }
		public string FreiesFeldName { get; set; }
    /// <summary>
    /// The getter never returns null: on first access, or after null was assigned, it creates an
    /// empty list of FreiesFeld items.
    /// </summary>
    public VistaDBList FreiesFeldValueList
    { 
			get 
			{
				if(_freiesFeldValueList == null)
					_freiesFeldValueList = new VistaDBList(typeof(FreiesFeld));
				return _freiesFeldValueList; 
			} 
			set 
			{
				_freiesFeldValueList = value; 
			} 
    }
		/// <summary>
		/// Set in ReadDataRow by casting the ulong AfA variant to uint, which in the default
		/// unchecked context drops bits above the uint range.
		/// </summary>
		public uint? Variante { get; set; }
		public ulong? WirtschaftsJahrID { get; set; }
		public ulong? MandantID { get; set; }
		public ulong? ExternalWGId { get; set; }

		/// <summary>
		/// Like FreiesFeldValueList, the getter replaces null with a new empty list, here of
		/// KostAufteilungItem.
		/// </summary>
		public VistaDBList KostAufteilungList
		{
			get
			{
				if(_kostAufteilungList == null)
					_kostAufteilungList = new VistaDBList(typeof(KostAufteilungItem));
				return _kostAufteilungList;
			}
			set { _kostAufteilungList = value; }
		}

		/// <summary>
		/// When true, GetValueFromSoftware returns false for WG_ANSCHAFFUNGS_DATUM instead of
		/// reading the date.
		/// </summary>
		public bool IsVirtuellesUmbuchungsWgTemp { get; set; }

    public bool HasBeenImported { get; set; }
    #endregion

    /// <summary>
    /// weist alle Datenbankfelder einer WirtschaftsgutStamm-Instanz zu.
    /// </summary>
    /// <param name="row">DataRow mit den Daten aus VistaDB</param>
    /// <param name="afaVariante">Die Afa Variante, s. a. IVariantenDefinition.AfAVariante</param>
    public override void ReadDataRow(DataRow row, ulong afaVariante, DataSource dataSource)
		{
			// The base reading runs first; the VistaDB branch below then works on the designations
			// and numbers as they stand after it.
			base.ReadDataRow(row, afaVariante, dataSource);

			// Only VistaDB rows get the variant, the Original* copies and the designation
			// fallback; external rows keep what the base call set.
			if(dataSource == DataSource.VistaDB)
			{
				this.Variante = (uint)afaVariante;
				this.OriginalFibuKonto = this.FibuKonto;
				this.OriginalNummer = this.Nummer;
				this.OriginalZusatzNummer = this.ZusatzNummer;

        // Each designation falls back to the other: Bezeichnung empty and KurzBezeichnung "Pkw"
        // gives "Pkw" for both; if both are empty, both stay empty.
        if (string.IsNullOrEmpty(this.Bezeichnung))
        {
          this.Bezeichnung = this.KurzBezeichnung;
        }

        if (string.IsNullOrEmpty(this.KurzBezeichnung))
        {
          this.KurzBezeichnung = this.Bezeichnung;
        }
      }

      // col starts null and is passed back into each later GetValue call, so each round asks for
      // the next WG_FREIES_FELD_VALUE column; the loop ends when GetValue returns null.
      IColumn col = null;
			object currentVal = row.GetValue("WG_FREIES_FELD_VALUE", afaVariante,
				dataSource == DataSource.ExternalData, null, out col, out DataFieldCondition condition);
			while (currentVal != null) // Wert des currentVal abfragen
			{
				// DBNull values are skipped; the first non-DBNull value ends the loop whether or
				// not category and name could be read.
				if (currentVal.GetType() != typeof(DBNull))
				{
					DataColumn dataColumn = col as DataColumn;
					if (dataColumn == null)
						break;

					// The category and name come from the assigned data field's options, not from
					// the value itself.
					CustomDataFieldParameter optFreiesFeldKategorie = dataColumn.AssignedDataField.CustomDataFieldOptions.FindParamByDorrinexID("OPT_FREIES_FELD_KATEGORIE");
					CustomDataFieldParameter optFreiesFeldName =      dataColumn.AssignedDataField.CustomDataFieldOptions.FindParamByDorrinexID("OPT_FREIES_FELD_NAME");

					if (optFreiesFeldKategorie == null)
						break;

					// Value as string yields null when the parameter's value is not a string.
					this.FreiesFeldKategorie = optFreiesFeldKategorie.Value as string;		
					this.FreiesFeldName = optFreiesFeldName.Value as string;
					break;
				}
				currentVal = row.GetValue("WG_FREIES_FELD_VALUE", afaVariante, dataSource == DataSource.ExternalData, col, out col, out DataFieldCondition condition2);
			}

			// Called after all adjustments above, so whatever it records already includes the
			// fallbacks, Original* copies and free-field settings.
			this.TakeInitialVistaDbValueSnapshot();
		}

		/// <summary>
		/// Only the acquisition date is checked: null or DateTime.MinValue makes the object
		/// invalid.
		/// </summary>
		public bool IsValid()
		{
			bool isValid = true;
			if (!AnschaffungsDatum.HasValue || AnschaffungsDatum.Value == DateTime.MinValue)
			{
				isValid = false;
			}
			return isValid;
		}

		/// <summary>
		/// Any string other than the two IDs, null included, falls into default and yields
		/// KKREIS_KOSTENSTELLEN, so an unknown item is treated as a cost-centre allocation.
		/// </summary>
		private WeldeVia.Definitions.Anl.KostKreis ConvertStringToKostKreis(string dorrinexID)
		{
			WeldeVia.Definitions.Anl.KostKreis result = WeldeVia.Definitions.Anl.KostKreis.KKREIS_KOSTENSTELLEN;
			switch(dorrinexID)
			{
				case "KOSTKREIS_KOSTENSTELLEN":
					result =  WeldeVia.Definitions.Anl.KostKreis.KKREIS_KOSTENSTELLEN;
					break;
				case "KOSTKREIS_KOSTENTRAEGER":
					result =  WeldeVia.Definitions.Anl.KostKreis.KKREIS_KOSTENTRAEGER;
					break;
				default:
					break;
			}
			return result;
		}
		private bool ImportKostAufteilungList(WeldeVia.Definitions.Anl.KostKreis kostKreis, IWirtschaftsgut wg, IAnlWirtschaftsjahr wj)
		{
			bool result = true;

			// Unless the hook allows overwriting with empty data, a list without items for this
			// cost circle leaves the existing allocations untouched and returns false.
			if(!IndividualSoftwareHacksBase.Instance.OverwriteDataIfImportDataIsEmpty())
			{
				bool hasItemsForKostKreis = false;
				if(this.KostAufteilungList != null)
				{
					foreach(KostAufteilungItem item in this.KostAufteilungList)
					{
						if(this.ConvertStringToKostKreis(item.KostKreis) == kostKreis)
							hasItemsForKostKreis = true;
					}
				}
				if(!hasItemsForKostKreis)
				{
					return false;
				}
			}
			
			//remove
			IKostVerteilungList kostAnlageverteilungenList = wg.GetKostVerteilungen(kostKreis, wj.Beginn, wj.Ende);
			// The existing entries are first copied into a separate list, so the deletion loop
			// does not change the collection it is iterating; only entries of this cost circle
			// within wj.Beginn to wj.Ende are removed.
			List<IKostVerteilung> kostAnlageverteilungen = new List<IKostVerteilung>();
			foreach(IKostVerteilung kVert in kostAnlageverteilungenList)
			{
				kostAnlageverteilungen.Add(kVert);
			}
			foreach(IKostVerteilung kV in kostAnlageverteilungen)
			{
				kostAnlageverteilungenList.DeleteKostVerteilung(kV);
			}

			//import
			Dictionary<DateTime, IKostVerteilung> iKmap =
				new Dictionary<DateTime, IKostVerteilung>();
			// Items are grouped by Beginn: the first item with a start date creates the
			// distribution with its own Beginn and Ende, and later items with the same Beginn only
			// add shares to it. Example: (Beginn B, Ende E, K100, 60) and (Beginn B, Ende F, K200,
			// 40) give one distribution B to E with shares 60 and 40.
			foreach(KostAufteilungItem kostAufteilungItem in this.KostAufteilungList)
			{
				if(this.ConvertStringToKostKreis(kostAufteilungItem.KostKreis) != kostKreis)
					continue;

				IKostVerteilung iKV = null;
				if(!iKmap.TryGetValue(kostAufteilungItem.Beginn, out iKV))
				{
					iKV = kostAnlageverteilungenList.CreateKostVerteilung(kostAufteilungItem.Beginn, kostAufteilungItem.Ende);
					iKmap.Add(kostAufteilungItem.Beginn, iKV);
				}

				// A null result from CreateKostVerteilung is also stored in the map, so every
				// later item with that Beginn is skipped too.
				if(iKV != null)
					iKV.CreateAufteilung(kostAufteilungItem.Kostenstelle, kostAufteilungItem.Prozent);
			}

			// Always true here; false comes only from the early return above.
			return result;
		}

		/// <summary>
		/// Returns false without touching the asset when there is nothing to import and the hook
		/// does not allow overwriting with empty data; otherwise it returns true.
		/// </summary>
		private bool ImportFreieFelder(IWirtschaftsgut wg)
		{
			if(!IndividualSoftwareHacksBase.Instance.OverwriteDataIfImportDataIsEmpty())
			{
				if(this.FreiesFeldValueList == null || this.FreiesFeldValueList.Count == 0)
				{
					return false;
				}
			}

			//clear
			wg.StammDaten.SetFreiesFeldWert(null, null, null);			
			
			// import
			if(this.FreiesFeldValueList != null && this.FreiesFeldValueList.Count > 0)
			{
				// Entries with an empty Wert are not written, so after the clearing call above
				// their fields stay empty.
				foreach(FreiesFeld ffValue in this.FreiesFeldValueList)
				{
					if(!string.IsNullOrEmpty(ffValue.Wert))
					{
						wg.StammDaten.SetFreiesFeldWert(ffValue.Kategorie, ffValue.Name, ffValue.Wert);	
					}
				}
			}
			return true;
		}
		/// <summary>
		/// Scalar fields are written only when present: numbers when they have a value (FibuKonto,
		/// Nummer and ZusatzNummer also only when different), strings only when not empty, so this
		/// import never blanks a field. Only cost allocations and free fields are replaced. A
		/// BeginUpdate result other than 0 skips all writes and only traces an error; the method
		/// returns true in both branches.
		/// </summary>
		public bool ImportToSoftware(WeldeVia.Definitions.Anl.IWirtschaftsgut wirtschaftsgut, WeldeVia.Definitions.Anl.IAnlWirtschaftsjahr wj)
		{
			bool result = true;

			if(wirtschaftsgut.BeginUpdate() == 0)
			{
        ////1
				if(this.FibuKonto.HasValue)
				{
					if(wirtschaftsgut.FibuKonto != this.FibuKonto.Value)
						wirtschaftsgut.SetFibuKonto(this.FibuKonto.Value);
				}

        ////2
				if(this.Nummer.HasValue)
				{
					if(wirtschaftsgut.Nummer != this.Nummer.Value)
						wirtschaftsgut.SetNummer(this.Nummer.Value);
				}

				////3
				if(this.ZusatzNummer.HasValue)
				{
					if(wirtschaftsgut.ZusatzNummer != this.ZusatzNummer.Value)
						wirtschaftsgut.SetZusatzNummer(this.ZusatzNummer.Value);
				}

        ////4
				if(!string.IsNullOrEmpty(this.Zusatztext))
				{
					wirtschaftsgut.StammDaten.SetZusatzText(this.Zusatztext);
				}

        //////5
				if(!string.IsNullOrEmpty(this.Inventarnummer))
				{
					wirtschaftsgut.StammDaten.SetInventarNummer(this.Inventarnummer);
				}

				//////6
				if (this.Menge.HasValue)
				{
					wirtschaftsgut.StammDaten.SetMenge(this.Menge.Value);
				}


        ////7

        if (this.EinheitsWert.HasValue)
        {
          wirtschaftsgut.StammDaten.SetEinheitswert(this.EinheitsWert.Value);
        }

        ////8
				if(!string.IsNullOrEmpty(this.Zugangsart))
				{
					WirtschaftsgutZugangsart zugangsartType = WirtschaftsgutZugangsart.WG_ZUGANGSART_KEINE;
					// The stored ID string is turned into the enum through the converter's
					// GetEnumVal; the KEINE default is overwritten right away.
					zugangsartType = (WirtschaftsgutZugangsart)EnumToDorrinexIDConverter.ZugangsArtConverter.GetEnumVal(this.Zugangsart);
					wirtschaftsgut.StammDaten.SetZugangsart(zugangsartType);
				}

				////9
				if(!string.IsNullOrEmpty(this.Gueterklasse))
				{
					WeldeVia.Definitions.Anl.Gueterklasse gueterklasseType = WeldeVia.Definitions.Anl.Gueterklasse.Gut_keine;
					gueterklasseType = (WeldeVia.Definitions.Anl.Gueterklasse)EnumToDorrinexIDConverter.GueterklasseConverter.GetEnumVal(this.Gueterklasse);
					wirtschaftsgut.StammDaten.SetGueterklasse(gueterklasseType);
				}

				////10
				if (this.Baujahr.HasValue)
				{
					wirtschaftsgut.StammDaten.SetBaujahr(this.Baujahr.Value);
				}

				////11
        if (this.AbgangsDatum.HasValue)
        {
          wirtschaftsgut.SetAbgangsDatum(this.AbgangsDatum.Value);
        }

        ////12
				if (this.AnschaffungsDatum.HasValue)
				{
					wirtschaftsgut.SetAnschaffungsDatum(this.AnschaffungsDatum.Value);
				}

        ////13
				if (!string.IsNullOrEmpty(this.Bezeichnung))
				{
					wirtschaftsgut.SetBezeichnung(this.Bezeichnung);
				}

        ////13
        if (!string.IsNullOrEmpty(this.KurzBezeichnung))
        {
          wirtschaftsgut.SetKurzBezeichnung(this.KurzBezeichnung);
        }

        ////kostverteilungen
      
        ImportKostAufteilungList(KostKreis.KKREIS_KOSTENSTELLEN, wirtschaftsgut, wj);
				ImportKostAufteilungList(KostKreis.KKREIS_KOSTENTRAEGER, wirtschaftsgut, wj);

				// The return values of the list imports are not evaluated; a false result from
				// them does not stop the commit.
				ImportFreieFelder(wirtschaftsgut);

				// Reached only after every setter and both list imports; an exception thrown
				// before this line leaves the update neither committed nor otherwise closed here.
				wirtschaftsgut.CommitUpdate();
				return result;
			}
			else
			{
				TraceHelper.AddError(string.Format("Wirtschaftsgut {0}/{1} konnte nicht in Transaktion gesetzt werden", wirtschaftsgut.Nummer, wirtschaftsgut.ZusatzNummer));
			}

			return result;
		}

		/// <summary>
		/// Returns false with val null for any ID not listed; enum fields are returned as ID
		/// strings through the same converters ImportToSoftware uses, so they have the same form as
		/// Zugangsart and Gueterklasse.
		/// </summary>
		public override bool GetValueFromSoftware(out object val, IAnlWirtschaftsjahr wj, IWirtschaftsgut wg, string dorrinexID, ref CompareOptions compareOptions)
		{
			val = null;
			bool result = true;
			switch (dorrinexID)
			{
				case "WG_BEZEICHNUNG"           : val = wg.GetBezeichnung()                                                                                                               ; break;
				case "WG_KURZBEZEICHNUNG"       : val = wg.GetKurzBezeichnung();                                                                                                           ; break;
				case "WG_ANSCHAFFUNGS_DATUM"    :
          if (IsVirtuellesUmbuchungsWgTemp)
          {
            return false;
          }
          val = wg.GetAnschaffungsDatum();                                                                                                                          ; break;
				case "WG_ZUSATZTEXT"            : val = wg.StammDaten.GetZusatzText();                                                                                                     ; break;
				case "WG_MENGE"                 : val = wg.StammDaten.GetMenge();                                                                                                          ; break;
				case "WG_EINHEITSWERT"          : val = wg.StammDaten.GetEinheitswert();                                                                                                   ; break;
				case "WG_ZUGANGSART"            : val = EnumToDorrinexIDConverter.ZugangsArtConverter.GetDorrinexID((int)wg.StammDaten.GetZugangsart());                                   ; break;
				case "WG_GUETERKLASSE"          : val = EnumToDorrinexIDConverter.GueterklasseConverter.GetDorrinexID((int)wg.StammDaten.GetGueterklasse());                                ; break;
				case "WG_BAUJAHR"               : val = wg.StammDaten.GetBaujahr();                                                                                                        ; break;
				default:
					result = false;
					break;
			}

			return result;
		}

		/// <summary>
		/// The missing acquisition date only adds a warning, and only when valInfo is given; the
		/// result stays whatever the base comparison returned.
		/// </summary>
		public override bool CompareToSoftware(IAnlWirtschaftsjahr wj, IWirtschaftsgut wg, ImportConfigurationBase configuration, ValidationInfoBase valInfo = null)
		{
			bool result = base.CompareToSoftware(wj, wg, configuration, valInfo);

			if(!this.AnschaffungsDatum.HasValue)
			{
				if(valInfo != null)
				{
					valInfo.Warnings.Add(new ValidationLineWarning(Resources.HINWEIS_KEIN_ANSCHAFFUNGSDATUM, wj, wg));
				}
			}
			
			return result;
		}

		/// <summary>
		/// An asset counts as departed only with an acquisition date and BWBeginn null or not above
		/// 0: for AFAART_GWG_ABGANGSFIKTION when acquired before wjVon, for
		/// AFAART_GWG_POOL_ABGANGSFIKTION when acquisition plus four years lies before wjVon.
		/// Example: acquired four years and one day before wjVon gives true for the pool type.
		/// </summary>
		internal bool IsAbgegangenesGWG(PeriodenDaten periodenDaten, DateTime wjVon)
		{
			if(periodenDaten == null)
				return false;

			if(periodenDaten.AfAArt == null)
				return false;

			// The cached result is reused only when AfAArt is AFAART_GWG, a type that never
			// computes true itself; it then returns whatever the last computation for another type
			// left.
			if(_isAbgegangenesGWG.HasValue && periodenDaten.AfAArt.Equals("AFAART_GWG"))
				return _isAbgegangenesGWG.Value;

			bool isAbgegangenesGWG = false;
			if(AnschaffungsDatum.HasValue)
			{
				if((!periodenDaten.BWBeginn.HasValue || periodenDaten.BWBeginn.Value <= 0))
				{
					if(periodenDaten.AfAArt.Equals("AFAART_GWG_ABGANGSFIKTION"))
					{
						if(AnschaffungsDatum.Value < wjVon)
						{
							isAbgegangenesGWG = true;
						}
					}
					if(periodenDaten.AfAArt.Equals("AFAART_GWG_POOL_ABGANGSFIKTION"))
					{
						if(AnschaffungsDatum.Value.AddYears(4) < wjVon)
						{
							isAbgegangenesGWG = true;
						}
					}
				}
			}

			// Every call that gets this far overwrites the cache, so the value depends on which
			// call came last.
			_isAbgegangenesGWG = isAbgegangenesGWG;
			return isAbgegangenesGWG; ;
		}
		#region Private Members
		/// <summary>
		/// Cache for IsAbgegangenesGWG, null until the first computation.
		/// </summary>
		bool? _isAbgegangenesGWG;
		#endregion
	}
}
