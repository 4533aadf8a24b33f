/*
 * Maps one row of the Foerderung table onto the ISonderPosten of type Foerderung that wg holds for
 * FoerdergeberNummer. ReadDataRow fills the properties through the base class and uses the
 * caller's variant when the row has none. ImportToSoftware finds that item, or creates it through
 * a Vortrag movement when it is missing, then writes four amounts and the note for one wj.
 * GetValueFromSoftware reads the same values back for the base comparison, and
 * FormatDiffLineValues labels the difference lines with the funding source number.
 */
using Common.Business.Anl.ImportTool.Convert;
using VistaDBDataType = Common.Business.Anl.ImportTool.Convert.KnownTypes;
using Common.Business.Anl.ImportTool.Configuration;
using WeldeVia.Definitions.Anl;

namespace Common.Business.Anl.ImportTool
{
	public class Foerderung : VistaDBObject
	{
		private static readonly string _TABLE_NAME = "Foerderung";
		private static readonly VistaDBCol[] _columns = new VistaDBCol[]
		{
			new VistaDBCol("WG_ID", "UniqueWgId", VistaDBDataType.BigInt, false, true),
			new VistaDBCol("AFAVAR_NUMMER", "Variante", VistaDBDataType.BigInt, false, true),
			new VistaDBCol("FOERDERGEBER_NUMMER", "FoerdergeberNummer", VistaDBDataType.BigInt, false, true),
			new VistaDBCol("FOERDERUNG_AKHK_BEGINN", "AKHKBeginn", VistaDBDataType.Money),
			new VistaDBCol("FOERDERUNG_AKHK_ENDE", "AKHKEnde", VistaDBDataType.Money),
			new VistaDBCol("FOERDERUNG_AUFLOESUNG_BEGINN", "AufloesungBeginn", VistaDBDataType.Money),
			new VistaDBCol("FOERDERUNG_AUFLOESUNG_WJ", "AufloesungWj", VistaDBDataType.Money),
			new VistaDBCol("FOERDERUNG_AUFLOESUNG_WJ_MANUELL", "AufloesungManuell", VistaDBDataType.Money),
			new VistaDBCol("FOERDERUNG_ERLAUETERUNG", "Erlaeuterung", VistaDBDataType.Text)
		};

		internal static string TABLE_NAME => _TABLE_NAME;

		internal static VistaDBCol[] Columns => _columns;

		public override VistaDBCol[] GetCols()
		{
			return _columns;
		}

		public override string TableName => _TABLE_NAME;

		public ulong UniqueWgId { get; set; }

		public ulong Variante { get; set; }

		public ulong FoerdergeberNummer { get; set; }

		public decimal? AKHKBeginn { get; set; }
		public decimal? AKHKEnde { get; set; }
		public decimal? AufloesungBeginn { get; set; }
		public decimal? AufloesungWj { get; set; }
		public decimal? AufloesungManuell { get; set; }
		public string Erlaeuterung { get; set; }

		/// <summary>
		/// For example, afaVariante 3 with a row Variante of 0 gives 3, while a row value of 2
		/// stays 2. An afaVariante of 0 leaves the row value as it is.
		/// </summary>
		public override void ReadDataRow(DataRow row, ulong afaVariante, DataSource dataSource)
		{
			base.ReadDataRow(row, afaVariante, dataSource);

			if (afaVariante != 0 && Variante == 0)
			{
				Variante = afaVariante;
			}
		}

		/// <summary>
		/// Returns true for the six value columns even when wg has no item for FoerdergeberNummer,
		/// in which case val stays null. The three key columns and any other ID return false. wg
		/// must not be null for those six IDs, and compareOptions is not read.
		/// </summary>
		public override bool GetValueFromSoftware(out object val, IAnlWirtschaftsjahr wj, IWirtschaftsgut wg,
												string dorrinexID, ref CompareOptions compareOptions)
		{
			val = null;
			bool ret = true;

			switch (dorrinexID)
			{
				case "FOERDERUNG_AKHK_BEGINN":
				case "FOERDERUNG_AKHK_ENDE":
				case "FOERDERUNG_AUFLOESUNG_BEGINN":
				case "FOERDERUNG_AUFLOESUNG_WJ":
				case "FOERDERUNG_AUFLOESUNG_WJ_MANUELL":
				case "FOERDERUNG_ERLAUETERUNG":
					// Amounts are fetched for the passed wj, but the note is read without it.
					ISonderPosten sonderPosten = wg.GetSonderpostenVerwaltung()
										.Find(SonderPostenArt.Foerderung, FoerdergeberNummer);
					if (sonderPosten != null)
					{
						switch (dorrinexID)
						{
							case "FOERDERUNG_AKHK_BEGINN":
								val = sonderPosten.GetWert(AnlWert.FoerderungAKHKBeginn, wj);
								break;
							case "FOERDERUNG_AKHK_ENDE":
								val = sonderPosten.GetWert(AnlWert.FoerderungAKHKEnde, wj);
								break;
							case "FOERDERUNG_AUFLOESUNG_BEGINN":
								val = sonderPosten.GetWert(AnlWert.FoerderungAufloesungBeginn, wj);
								break;
							case "FOERDERUNG_AUFLOESUNG_WJ":
								val = sonderPosten.GetWert(AnlWert.FoerderungAufloesungWj, wj);
								break;
							case "FOERDERUNG_AUFLOESUNG_WJ_MANUELL":
								val = sonderPosten.GetWert(AnlWert.FoerderungManuelleAufloesungWj, wj);
								break;
							case "FOERDERUNG_ERLAUETERUNG":
								val = sonderPosten.GetErlaeuterung();
								break;
						}
					}
					break;
				default:
					ret = false;
					break;
			}

			return ret;
		}

		/// <summary>
		/// Returns true on every path, including when no item exists and none could be created. A
		/// null amount is written as zero.
		/// </summary>
		public bool ImportToSoftware(IWirtschaftsgut wg, IAnlWirtschaftsjahr wj)
		{
			ISonderPostenVerwaltung sonderPosten = wg.GetSonderpostenVerwaltung();

			ISonderPosten posten = sonderPosten.Find(SonderPostenArt.Foerderung, FoerdergeberNummer);
			if (posten == null)
			{
				// Limits the movements to Vortrag bookings between wj's Beginn and Ende.
				BewegungenFilter filter = new BewegungenFilter(wj.Beginn, wj.Ende);
				filter.Typ = BuchungTyp.Vortrag;

				IBewegungenVerwaltung vwg = wg.GetBewegungenVerwaltung(filter);
				IBewegungVortrag bew = null;

				// The loop leaves bew as the cast of the last movement returned. If the list is
				// empty or that last movement is not an IBewegungVortrag, bew is null and nothing
				// is created.
				foreach (IBewegung b in vwg)
				{
					bew = b as IBewegungVortrag;
				}

				if (bew != null)
				{
					// The new entry carries only the two starting amounts and the source number.
					// The remaining values are set on the item further below.
					VortragFoerderung neu = new VortragFoerderung();

					neu.GefoerderteAKHK = AKHKBeginn.HasValue == true ? (decimal)AKHKBeginn : System.Decimal.Zero;
					neu.KumulierteAufgeloesteFoerderung = AufloesungBeginn.HasValue == true ? (decimal)AufloesungBeginn : System.Decimal.Zero;
					neu.NummerFoerdergeber = this.FoerdergeberNummer;

					bew.Foerderungen.Add(neu);
					// The item is looked up again after saving. If it is still missing, the value
					// writes below are skipped.
					vwg.SaveBewegung(bew);

					posten = sonderPosten.Find(SonderPostenArt.Foerderung, FoerdergeberNummer);
				}
			}

			if (posten != null)
			{
				posten.SetWert(AnlWert.FoerderungAKHKBeginn, AKHKBeginn.HasValue == true ? (decimal)AKHKBeginn : System.Decimal.Zero, wj);
				posten.SetWert(AnlWert.FoerderungAufloesungBeginn, AufloesungBeginn.HasValue == true ? (decimal)AufloesungBeginn : 0, wj);
				posten.SetWert(AnlWert.FoerderungAufloesungWj, AufloesungWj.HasValue == true ? (decimal)AufloesungWj : System.Decimal.Zero, wj);
				posten.SetWert(AnlWert.FoerderungManuelleAufloesungWj, AufloesungManuell.HasValue == true ? (decimal)AufloesungManuell : System.Decimal.Zero, wj);

				posten.SetErlaeuterung(this.Erlaeuterung);
			}

			return true;
		}

		/// <summary>
		/// Only the caption changes: for number 17 and caption X it becomes "Fördergeber 17 - X".
		/// Both values pass through unchanged.
		/// </summary>
		protected override void FormatDiffLineValues(ref string caption, ref object vistaDBVal, ref object dorrinexVal)
		{
			caption = string.Format("Fördergeber {0} - {1}", FoerdergeberNummer, caption);
		}
	}
}
