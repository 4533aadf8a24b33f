/*
 * Carries the depreciation-variant data of one asset between imported rows, the target software
 * and the validation: start date, distribution rule, display, special depreciation, shift usage
 * and negative flag. ReadDataRow and MergeFromDbObject fill the object from rows. ImportToSoftware
 * writes it into an IWirtschaftsgut inside one BeginUpdate/CommitUpdate bracket, and
 * ImportSonderAfA handles the special depreciation. GetValueFromSoftware turns software values
 * back into the import's text codes for the base comparison. CompareToSoftware adds a check of the
 * linked redevelopment-area building asset.
 */
namespace Common.Business.Anl.ImportTool.Convert
{
using AnlConnect = Dorrinex.BusinessModel.Anl.AnlConnect;
using System;
using System.Collections.Generic;
using WeldeVia.Definitions.Anl;

using Common.Business.Anl.ImportTool.Properties;
using Common.Business.Anl.ImportTool.Configuration;
using Common.Business.Anl.ImportTool.Validation;
using Common.Business.Anl.ImportTool.IndividualSoftwareHacks;



internal class VariantenDaten : VistaDBObject
{
	#region VistaDBObject Implementation
	private ulong _uniqueWGId;
	internal static VistaDBCol[] Columns { get { return _columns; } }

	public override VistaDBCol[] GetCols()
	{
		return _columns;
	}

	public override string TableName { get { return TABLE_NAME; } }
	public VariantenDaten(ulong uniqueWgId)
	{
		_uniqueWGId = uniqueWgId;
	}

	public ulong UniqueDorrinexWgId { get {return _uniqueWGId; } set { _uniqueWGId = value; } }
	public ulong? Id { get; set; }
	public ulong? Nummer { get; set; }
	public DateTime? AfABeginnDatum { get; set; }
	public string AfAVerteilung { get; set; }
	public string AfAAusweis { get; set; }
	public string SonderAfAArt { get; set; }
	public int? SonderAfABGZ { get; set; }
	public int? SonderAfABGZJahre { get; set; }
	public int? SonderAfARestBGZJahre { get; set; }
	public double? SonderAfASatz { get; set; }
	public string SonderAfAName { get; set; }
	public string SonderAfAText { get; set; }
	public string NegativesWG { get; set; }
	public ulong? SanierungsGebietUmbuchungWgId { get; set; }
	public string SanierungsGebietUmbuchungWgDisplayString { get; set; }

	private VistaDBList _schichtItemList;
	public VistaDBList SchichtItemList
	{
		get
		{
			// Created on first access, so the getter never returns null and the list can be filled
			// through it.
			if(_schichtItemList == null)
			{
				_schichtItemList = new VistaDBList(typeof(SchichtItem));
			}
			return _schichtItemList;
		}
		set { }
	}



	public override void ReadDataRow(DataRow row, ulong afaVariante, DataSource dataSource)
	{
		base.ReadDataRow(row, afaVariante, dataSource);

		// A non-zero variant number fills a missing Nummer and Id, e.g. afaVariante 2 with no
		// AFAVAR_NUMMER in the row gives Nummer 2 and Id 2; values read from the row are kept.
		if(afaVariante != 0)
		{
			if(Nummer == null) { Nummer = afaVariante; }
			if(Id == null) { Id = afaVariante; }
		}

		// Rows without a special-depreciation type are passed to the current
		// IndividualSoftwareHacksBase instance for handling.
		if(string.IsNullOrEmpty(SonderAfAArt))
		{
			IndividualSoftwareHacksBase.Instance.HandleMissingSonderAfAArt(this);
		}
	}

	public override void MergeFromDbObject(VistaDBObject obj2)
	{
        // If the merge leaves the type empty, the previous non-empty type is restored, so an empty
        // value never replaces a known one.
        string origSonderAfAArt = this.SonderAfAArt;
		base.MergeFromDbObject(obj2);

        if (!string.IsNullOrEmpty(origSonderAfAArt) && string.IsNullOrEmpty(this.SonderAfAArt))
        {
            SonderAfAArt = origSonderAfAArt;
        }
	}

	public override bool GetValueFromSoftware(out object val, IAnlWirtschaftsjahr wj, IWirtschaftsgut wg, string dorrinexID, ref CompareOptions compareOptions)
	{
		val = null;
		bool retVal = true;

		switch(dorrinexID)
		{
			case "AFAVAR_AFABEGINN":
			{
				DateTime dateBeginn = wg.GetAbschreibungsBeginn();
				// The software start date is cut to the first of its month and the comparison
				// looks at month and year only, so 17 March and 1 March count as equal; a
				// difference is reported only alongside other errors.
				dateBeginn = new DateTime(dateBeginn.Year, dateBeginn.Month, 1);

				compareOptions.DateTimeCompareMonthAndYearOnly = true;
				compareOptions.ValidationType = VistaDBCol.ValidationTypeEnum.DifferenceOnlyOnOtherErrors;
				val = dateBeginn;
			}break;

			case "AFAVAR_AFAVERTEILUNG":
			{
				AfAVerteilung afaVerteilung = wg.GetAfAVerteilung();
				switch(afaVerteilung)
				{
					// Software enums map to the same text codes that ImportToSoftware accepts; the
					// simplification rule uses AFAVERTEILUNG_VEREINFACHUNG. Other values return
					// false.
					case WeldeVia.Definitions.Anl.AfAVerteilung.AFAVERRECHNUNG_VEREINFACHUNGSREGEL: val = "AFAVERTEILUNG_VEREINFACHUNG"; break;
					case WeldeVia.Definitions.Anl.AfAVerteilung.AFAVERTEILUNG_JAHRESREGEL: val = "AFAVERTEILUNG_JAHRESREGEL"; break;
					case WeldeVia.Definitions.Anl.AfAVerteilung.AFAVERTEILUNG_PRO_RATA_TEMPORIS: val = "AFAVERTEILUNG_PRO_RATA_TEMPORIS"; break;

					default: retVal = false; break;
				}

				compareOptions.ValidationType = VistaDBCol.ValidationTypeEnum.DifferenceOnlyOnOtherErrors;

				// For pro rata temporis a difference becomes a warning when acquisition lies
				// between the start date and the window end and is on or after the fixed cutoff.
				// The window ends on 30 June for a January start and on 31 December otherwise,
				// e.g. start 1 July and acquisition 20 August of a year after the cutoff gives a
				// warning. ImportToSoftware checks the same window on the other side of the
				// cutoff.
				if(afaVerteilung == WeldeVia.Definitions.Anl.AfAVerteilung.AFAVERTEILUNG_PRO_RATA_TEMPORIS)
				{
					DateTime anschaffungsDatum = wg.GetAnschaffungsDatum();
					DateTime abschreibungsBeginn = wg.GetAbschreibungsBeginn();
					DateTime? warningDateIfAnschaffungOrBeginnIsLessAs = null;

					if(abschreibungsBeginn.Month == 1)
					{ // Halbjahresabschreibung
						warningDateIfAnschaffungOrBeginnIsLessAs = new DateTime(abschreibungsBeginn.Year, 6, 30);
					}
					else
					{ // Quartalsabschreibung
						warningDateIfAnschaffungOrBeginnIsLessAs = new DateTime(abschreibungsBeginn.Year, 12, 31);
					}

					if((abschreibungsBeginn <= anschaffungsDatum && warningDateIfAnschaffungOrBeginnIsLessAs >= anschaffungsDatum) // zeitgleich
						&& (anschaffungsDatum >= new DateTime(2004, 1, 1)))
					{
						compareOptions.ValidationType = VistaDBCol.ValidationTypeEnum.DifferenceCausesWarning;
						compareOptions.WarningMessage = Resources.HINWEIS_WECHSEL_PRO_RATA_TEMPORIS;
					}
				}
			} break;

			case "AFAVAR_AFA_AUSWEIS":
				// Values other than direct and indirect leave val null while still returning true.
				switch(wg.GetAfAAusweis())
				{
					case WeldeVia.Definitions.Anl.AfAAusweis.DIREKT: val = "AFAVAR_AFA_AUSWEIS_DIREKT"; break;
					case WeldeVia.Definitions.Anl.AfAAusweis.INDIREKT: val = "AFAVAR_AFA_AUSWEIS_INDIREKT"; break;
				}break;

			case "AFAVAR_SONDERAFA_ART":
				if(wg.SonderAfA != null)
				{
					switch(wg.SonderAfA.SonderAfAArt)
					{
						case WeldeVia.Definitions.Anl.SonderAfAArt.G7: val = "SAFAART_PAR7G"; break;
						case WeldeVia.Definitions.Anl.SonderAfAArt.ANSTELLE_NORMAL_AFA: val = "SAFAART_ANSTELLE_NORMAL_AFA"; break;
						case WeldeVia.Definitions.Anl.SonderAfAArt.ZUSAETZLICH_NORMAL_AFA: val = "SAFAART_ZUSAETZLICH_NORMAL_AFA"; break;
                        case WeldeVia.Definitions.Anl.SonderAfAArt.BGB_MIETWOHNUNGSNEUBAU: val = "SAFAART_PAR7B_ESTG_MIETWOHNUNGSNEUBAU"; break;
                        case WeldeVia.Definitions.Anl.SonderAfAArt.CSCHEDULE_ELEKTRO_NUTZFAHRZEUGE: val = "SAFAART_PAR7C_ESTG_ELEKTRO_NUTZFAHRZEUGE"; break;
						// An unlisted type is logged and reported as not comparable.
						default: SoftwareImportHelper.ANLINTERNALLOG("Typ wird nicht unterstützt."); retVal = false; break;
					}
				}
				else
				{
					retVal = false;
				}
				break;

			case "AFAVAR_PARAM_SAFAART_BGZ":
				if(wg.SonderAfA != null)
				{
					// The software keeps the period in years; multiplying by 12 gives months,
					// matching the month-based AFAVAR_PARAM_SAFAART_BGZ column, e.g. 5 years
					// compares as 60.
					val = wg.SonderAfA.GetBGZ()*12;
				}
				else
				{
					retVal = false;
				}
				break;

			// Without special depreciation, name and text return true with a null value, while
			// rate and period return false.
			case "AFAVAR_PARAM_SAFAART_NAME": if(wg.SonderAfA != null) { val = wg.SonderAfA.GetName(); } break;
			case "AFAVAR_PARAM_SAFAART_SATZ": if(wg.SonderAfA != null) { val = wg.SonderAfA.GetSonderAfASatz(); } else { retVal = false; } break;
			case "AFAVAR_PARAM_SAFAART_TEXT": if(wg.SonderAfA != null) { val = wg.SonderAfA.GetBeschreibung(); } break;

			case "AFAVAR_NEGATIVES_WG":
				val = wg.IsNegativ() ? "AFAVAR_NEGATIVES_WG_TRUE" : "AFAVAR_NEGATIVES_WG_FALSE";
				break;

			default: retVal = false; break;
		}

		return retVal;
	}

	/// <summary>
	/// Builds the display string of the building asset linked for redevelopment-area rebooking, or
	/// an empty string. It applies only when GetAfAArt returns 0 for the fiscal-year start and
	/// reports the rebooking type. A separate AnlConnect connection, disposed at the end, finds the
	/// same fiscal year by start date, the same asset by account, number and extra number, and its
	/// variant by BuchungsKreisOderVariante. The stored linked id is then resolved to an asset. Any
	/// lookup that finds nothing leaves the empty string.
	/// </summary>
	private static string GetSanierungsUmbuchungsWgDisplayStringFromSoftware(IAnlWirtschaftsjahr wj, IWirtschaftsgut wg)
	{
		string retVal = "";

		AfAArt afaArt;
		if(wg.GetAfAArt(wj.Beginn, out afaArt) == 0 && afaArt == AfAArt.NACHTRAEGLICHE_ANSCHAFFUNGSHERSTELLUNGSKOSTEN_UMBUCHUNG)
		{
            using (AnlConnect.IAnlConnection anlConnection = AnlConnect.AnlConnectionManager.CreateConnection())
            {
                AnlConnect.IAnlWirtschaftsjahr wjNew = anlConnection.GetAnlProject().FindWj(wj.Beginn);

                if (wjNew != null)
                {
                    AnlConnect.IWirtschaftsgut umbWgNew = wjNew.WirtschaftsgutVerwaltung.FindWirtschaftsgut(wg.FibuKonto, wg.Nummer, wg.ZusatzNummer);

                    if (umbWgNew != null)
                    {
                        AnlConnect.IWgVariante umbWgVarNew = umbWgNew.Varianten.Find((ulong)wg.BuchungsKreisOderVariante);

                        if (umbWgVarNew != null)
                        {
                            ulong? sanUmbuchungsWgId = umbWgVarNew.GetSanierungUmbuchungsWgId();

                            if (sanUmbuchungsWgId != null)
                            {
                                AnlConnect.IWirtschaftsgut sanUmbuchungsWgNew = wjNew.WirtschaftsgutVerwaltung.FindWirtschaftsgutById(sanUmbuchungsWgId.Value);

                                if (sanUmbuchungsWgNew != null)
                                {
                                    // Format is account-number/extra number, e.g. account 440,
                                    // number 7 and extra number 0 give 440-7/0.
                                    retVal = sanUmbuchungsWgNew.FibuKonto + "-" + sanUmbuchungsWgNew.Nummer + "/" + sanUmbuchungsWgNew.ZusatzNummer;
                                }
                            }
                        }
                    }
                }
            }
		}

		return retVal;
	}


	/// <summary>
	/// Sets the special depreciation type and, where the software then exposes a SonderAfA object,
	/// its period, rate, name and text.
	/// </summary>
	private void ImportSonderAfA(IWirtschaftsgut anlWirtschaftsgut, IAnlWirtschaftsjahr wj)
	{
		// When overwriting with empty import data is allowed, an empty type goes on and maps to
		// KEINE below.
		if(string.IsNullOrEmpty(this.SonderAfAArt) && IndividualSoftwareHacksBase.Instance.OverwriteDataIfImportDataIsEmpty() == false)
		{ // es wird einfach ignoriert und bleibt unverändert
			return;
		}

		WeldeVia.Definitions.Anl.SonderAfAArt anlSonderAfAArt= WeldeVia.Definitions.Anl.SonderAfAArt.KEINE;
		// A null or unlisted type falls to default: it is logged, and KEINE is still set below.
		switch(SonderAfAArt)
		{
			case "SAFAART_ANSTELLE_NORMAL_AFA": anlSonderAfAArt = WeldeVia.Definitions.Anl.SonderAfAArt.ANSTELLE_NORMAL_AFA; break;
			case "SAFAART_PAR7G": anlSonderAfAArt = WeldeVia.Definitions.Anl.SonderAfAArt.G7; break;
			case "SAFAART_ZUSAETZLICH_NORMAL_AFA": anlSonderAfAArt = WeldeVia.Definitions.Anl.SonderAfAArt.ZUSAETZLICH_NORMAL_AFA; break;

			case "SAFAART_PAR7B_ESTG_MIETWOHNUNGSNEUBAU": anlSonderAfAArt = WeldeVia.Definitions.Anl.SonderAfAArt.BGB_MIETWOHNUNGSNEUBAU; break;
			case "SAFAART_PAR7C_ESTG_ELEKTRO_NUTZFAHRZEUGE": anlSonderAfAArt = WeldeVia.Definitions.Anl.SonderAfAArt.CSCHEDULE_ELEKTRO_NUTZFAHRZEUGE; break;
			
			case "": anlSonderAfAArt = WeldeVia.Definitions.Anl.SonderAfAArt.KEINE; break;
			default: SoftwareImportHelper.ANLINTERNALLOG("Typ wird nicht unterstützt."); break;
		}

		anlWirtschaftsgut.SetSonderAfAArt(anlSonderAfAArt);

		if(anlWirtschaftsgut.SonderAfA != null)
		{
			// An explicit period wins over the remaining period. Months are cut to whole years by
			// integer division and added to the year field, e.g. BGZ 30 and BGZ_JAHRE 2 give 2 + 2
			// = 4 years.
			if(SonderAfABGZ != null || SonderAfABGZJahre != null)
			{
				// Fieldname suggests BGZ is in Months
				// SoftwareAPI reuturns/wants years
				int bgzInYears = SonderAfABGZJahre.GetValueOrDefault();
                if(SonderAfABGZ!=null)
                {
                    bgzInYears += (int)SonderAfABGZ / 12;
                }
				anlWirtschaftsgut.SonderAfA.SetBGZ(bgzInYears);
			}
			else if(SonderAfARestBGZJahre != null)
			{
				// The remaining period is used only when it is positive and the software period is
				// still 0, so an existing period is not replaced.
				if(SonderAfARestBGZJahre > 0 && anlWirtschaftsgut.SonderAfA.GetBGZ() == 0)
				{
					DateTime anschaffungsDatum = anlWirtschaftsgut.GetAnschaffungsDatum();
					DateTime wjBeginn = wj.Beginn;

					if(anschaffungsDatum < wjBeginn)
					{
						// For an asset bought before the fiscal year, one year is added each time
						// the year start moves back, until it is at or before acquisition. E.g. a
						// remaining 3 years with acquisition 18 months before the year start gives
						// 3 + 2 = 5; exactly 12 months before gives 4.
						int gesamtBGZ = (int)SonderAfARestBGZJahre;
						// tatsächlichen BGZ ermitteln
						while(anschaffungsDatum < wjBeginn)
						{
							gesamtBGZ += 1;
							wjBeginn = wjBeginn.AddYears(-1);
						}

						anlWirtschaftsgut.SonderAfA.SetBGZ(gesamtBGZ);
					}
					else
					{
						// For an asset acquired at or after the year start, the remaining period
						// is taken as the whole period.
						anlWirtschaftsgut.SonderAfA.SetBGZ(SonderAfARestBGZJahre.Value);
					}
				}
			}

			if(this.SonderAfASatz != null)
			{
				anlWirtschaftsgut.SonderAfA.SetSonderAfASatz(this.SonderAfASatz.Value);
			}

			// Name and text are set even when null.
			anlWirtschaftsgut.SonderAfA.SetName(this.SonderAfAName);
			anlWirtschaftsgut.SonderAfA.SetBeschreibung(this.SonderAfAText);
		}
	}


	public void ImportToSoftware(IWirtschaftsgut anlWirtschaftsgut, PeriodenDaten periodenDaten, IAnlWirtschaftsjahr wj)
	{
		// All changes run only when BeginUpdate returns 0 and are committed together by
		// CommitUpdate at the end; otherwise the asset is left untouched.
		if(anlWirtschaftsgut.BeginUpdate() == 0)
		{
			// Unknown display codes are ignored, as are unknown distribution and negative-flag
			// codes below.
			if(!string.IsNullOrEmpty(AfAAusweis))
			switch(AfAAusweis)
			{
				case "AFAVAR_AFA_AUSWEIS_DIREKT": anlWirtschaftsgut.SetAfAAusweis(WeldeVia.Definitions.Anl.AfAAusweis.DIREKT); break;
				case "AFAVAR_AFA_AUSWEIS_INDIREKT": anlWirtschaftsgut.SetAfAAusweis(WeldeVia.Definitions.Anl.AfAAusweis.INDIREKT); break;
			}

			if(!string.IsNullOrEmpty(AfAVerteilung))
			{
				switch(AfAVerteilung)
				{
					case "AFAVERTEILUNG_JAHRESREGEL": anlWirtschaftsgut.SetAfAVerteilung(WeldeVia.Definitions.Anl.AfAVerteilung.AFAVERTEILUNG_JAHRESREGEL); break;
					case "AFAVERTEILUNG_PRO_RATA_TEMPORIS": anlWirtschaftsgut.SetAfAVerteilung(WeldeVia.Definitions.Anl.AfAVerteilung.AFAVERTEILUNG_PRO_RATA_TEMPORIS); break;
					case "AFAVERTEILUNG_VEREINFACHUNG": anlWirtschaftsgut.SetAfAVerteilung(WeldeVia.Definitions.Anl.AfAVerteilung.AFAVERRECHNUNG_VEREINFACHUNGSREGEL); break;
				}
			}
			else if(AfABeginnDatum != null)
			{
				AfAVerteilung afaVerteilung = WeldeVia.Definitions.Anl.AfAVerteilung.AFAVERTEILUNG_PRO_RATA_TEMPORIS;

				if(AfABeginnDatum.Value.Day == 1 && (AfABeginnDatum.Value.Month == 1 || AfABeginnDatum.Value.Month == 7))
				{ // neue pro rata temporis regeln/routinen werden verwendet
					DateTime vierteljahresDatum;
					if(AfABeginnDatum.Value.Month == 1) 
					{
						vierteljahresDatum = new DateTime(AfABeginnDatum.Value.Year, 6, 30);
					}
					else
					{
						vierteljahresDatum = new DateTime(AfABeginnDatum.Value.Year, 12, 31);
					}

					DateTime anschaffung = anlWirtschaftsgut.GetAnschaffungsDatum();

					if((AfABeginnDatum.Value <= anschaffung) && (vierteljahresDatum >= anschaffung) // zeitgleich
						&& (anschaffung < new DateTime(2004, 1, 1)))
					{ // ab 2004 haben Änderungen in der variantenreiche schutz durch formeln erhalten ==> darum gibt es hier eine unterscheidung
						// nur davor muss noch auf vereinfachung umgestellt werden, ansonsten führt es zu falschen ergebnissen
						afaVerteilung = WeldeVia.Definitions.Anl.AfAVerteilung.AFAVERRECHNUNG_VEREINFACHUNGSREGEL;
					}
				}

				anlWirtschaftsgut.SetAfAVerteilung(afaVerteilung);
			}

			if(this.AfABeginnDatum!= null)
			{
				anlWirtschaftsgut.SetAbschreibungsBeginn((DateTime)this.AfABeginnDatum);
			}

			ImportSonderAfA(anlWirtschaftsgut, wj);

			if(!string.IsNullOrEmpty(NegativesWG))
			{
				switch(NegativesWG)
				{
					case "AFAVAR_NEGATIVES_WG_FALSE": anlWirtschaftsgut.SetNegativ(false); break;
					case "AFAVAR_NEGATIVES_WG_TRUE": anlWirtschaftsgut.SetNegativ(true); break;
				}
			}

            // Unless shift surcharges come from movements, the software's shift items are
            // replaced. All existing ones are deleted, even when the import has none, and then the
            // imported ones are added.
            if (IndividualSoftwareHacksBase.Instance.IsSchichtZuschlagByBewegung() == false)
            {
                List<ISchichtItem> itemsToDelete = new List<ISchichtItem>();
                // erstmal löschen
                foreach (ISchichtItem schichtItem in anlWirtschaftsgut.SchichtNutzung)
                {
                    // Items are collected first so that deleting does not change the collection
                    // being enumerated.
                    itemsToDelete.Add(schichtItem);
                }
                foreach (ISchichtItem schichtItem in itemsToDelete)
                {
                    anlWirtschaftsgut.SchichtNutzung.DeleteSchichtItem(schichtItem);
                }

                if (this.SchichtItemList != null && this.SchichtItemList.Count > 0)
                {
                    // dann importeren
                    foreach (SchichtItem schichtItem in this.SchichtItemList)
                    {
                        // Items missing a start, an end or a usage text are skipped.
                        if (schichtItem.Beginn != null && schichtItem.Ende != null && string.IsNullOrEmpty(schichtItem.Nutzung) == false)
                        {
                            anlWirtschaftsgut.SchichtNutzung.AddSchichtItem((DateTime)schichtItem.Beginn,
                                schichtItem.Ende,
                                schichtItem.Satz,
                                SchichtItem.ConvertSchichtNutzungStringToSchichtNutzungArt(schichtItem.Nutzung));
                        }
                    }
                }
            }

			anlWirtschaftsgut.CommitUpdate();
		}
	}

	/// <summary>
	/// Runs the base comparison, then compares the display strings of the linked building asset; a
	/// mismatch makes the result false even when no validationInfo is given to record it.
	/// </summary>
	public override bool CompareToSoftware(IAnlWirtschaftsjahr wj, IWirtschaftsgut wg, ImportConfigurationBase configuration, ValidationInfoBase validationInfo = null)
	{ // vistaDB == "us" and software == "wg"
		bool retVal = base.CompareToSoftware(wj, wg, configuration, validationInfo);

		string umwandlungsFeldDisplayStringSoftware = GetSanierungsUmbuchungsWgDisplayStringFromSoftware(wj, wg);

		// Skipped when both sides are empty, so null on one side and an empty string on the other
		// is no difference.
		if(!string.IsNullOrEmpty(umwandlungsFeldDisplayStringSoftware) || !string.IsNullOrEmpty(this.SanierungsGebietUmbuchungWgDisplayString))
		{
			if(string.Compare(SanierungsGebietUmbuchungWgDisplayString, umwandlungsFeldDisplayStringSoftware) != 0)
			{
                if(validationInfo!=null)
                {
				    validationInfo.DiffLines.Add(
					    new ValidationLineValueDiff(wg, wj,
					    "Sanierungsgebiet - Gebäude-WG", SanierungsGebietUmbuchungWgDisplayString, umwandlungsFeldDisplayStringSoftware));
                }
				retVal = false;
			}
		}

		return retVal;
	}


	#endregion VistaDBObject Implementation

	public static string TABLE_NAME = "VariantenDaten";
	/// <summary>
	/// Each entry ties a column id, the same ids GetValueFromSoftware switches on, to the property
	/// filled from it; AFAVAR_SCHICHT gathers four sub-columns into SchichtItemList entries.
	/// </summary>
	public readonly static VistaDBCol[] _columns =
	{
		new VistaDBCol("WG_UNIQUE_ID", nameof(UniqueDorrinexWgId), KnownTypes.BigInt, 1, true, false, VistaDBCol.ValidationTypeEnum.Undefined ), // nicht einlesen sondern handmäßig im VariantenDaten object setzen

		new VistaDBCol("AFAVAR_ID", nameof(Id), KnownTypes.BigInt, 1 ),
		new VistaDBCol("AFAVAR_NUMMER", nameof(Nummer), KnownTypes.BigInt, 1 ),

		new VistaDBCol("AFAVAR_AFABEGINN", nameof(AfABeginnDatum), KnownTypes.DateTime, 1 ),
		new VistaDBCol("AFAVAR_AFAVERTEILUNG", nameof(AfAVerteilung), KnownTypes.Text, 1 ),

		new VistaDBCol("AFAVAR_SONDERAFA_ART", nameof(SonderAfAArt), KnownTypes.Text, 1 ), // = "SAFAART_ANSTELLE_NORMAL_AFA"
		new VistaDBCol("AFAVAR_PARAM_SAFAART_BGZ", nameof(SonderAfABGZ), KnownTypes.BigInt, 1 ),
		new VistaDBCol("AFAVAR_PARAM_SAFAART_BGZ_JAHRE", nameof(SonderAfABGZJahre), KnownTypes.BigInt, 1 ),
		new VistaDBCol("AFAVAR_PARAM_SAFAART_REST_BGZ_JAHRE", nameof(SonderAfARestBGZJahre), KnownTypes.BigInt, 1 ),
		new VistaDBCol("AFAVAR_PARAM_SAFAART_NAME", nameof(SonderAfAName), KnownTypes.Text, 1 ),
		new VistaDBCol("AFAVAR_PARAM_SAFAART_SATZ", nameof(SonderAfASatz), KnownTypes.Text, 1 ),
		new VistaDBCol("AFAVAR_PARAM_SAFAART_TEXT", nameof(SonderAfAText), KnownTypes.Text, 1 ),

		new VistaDBCol("AFAVAR_AFA_AUSWEIS", nameof(AfAAusweis), KnownTypes.Text, 1 ), // = "AFAVAR_AFA_AUSWEIS_INDIREKT"
		new VistaDBCol("AFAVAR_SCHICHT", new string[] { "AFAVAR_SCHICHT_BEGINN", "AFAVAR_SCHICHT_ENDE", "AFAVAR_SCHICHT_NUTZUNG", "AFAVAR_SCHICHT_ZUSCHLAGSSATZ" }, nameof(SchichtItemList), KnownTypes.Text, 1),
		new VistaDBCol("AFAVAR_NEGATIVES_WG", nameof(NegativesWG), KnownTypes.Text, 1 ),
		new VistaDBCol("AFAVAR_SANIERUNGSGEBIET_UMBUCHUNG_WG_ID", nameof(SanierungsGebietUmbuchungWgId), KnownTypes.BigInt, 1 )
	};

}

}
