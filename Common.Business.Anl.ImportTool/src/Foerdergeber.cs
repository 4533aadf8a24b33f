/*
 * Maps one row of the Foerdergeber table onto properties, writes it into the software's
 * IFoerdergeber store, and compares the stored record with the row. The static column list ties
 * each table column to a property, and GetCols and TableName hand that list to the base class.
 * ImportToSoftware finds or creates the record by Nummer and copies the name, type, address, web
 * and telecommunication data into it. CompareToSoftware puts the found record into
 * _tmpFoerdergeber, lets the base comparison pull each column's software value through
 * GetValueFromSoftware, then clears the field and turns the differences into master-data lines.
 * GetValueFromSoftware only returns data while that field is set.
 */
using System.Collections.Generic;
using Common.Business.Anl.ImportTool.Configuration;
using Common.Business.Anl.ImportTool.Convert;
using VistaDBDataType = Common.Business.Anl.ImportTool.Convert.KnownTypes;
using Common.Business.Anl.ImportTool.Validation;
using WeldeVia.Definitions.Anl;

namespace Common.Business.Anl.ImportTool
{
	internal class Foerdergeber : VistaDBObject
	{
		private const string _TABLE_NAME = "Foerdergeber";
		/// <summary>
		/// Each entry pairs a column name with the name of the property that holds its value. The
		/// column name is also the ID that GetValueFromSoftware switches on. Only the first entry
		/// passes the two extra flags.
		/// </summary>
		private static readonly VistaDBCol[] _columns = new VistaDBCol[]
		{
			new VistaDBCol("FOERDERGEBER_NUMMER", "Nummer", VistaDBDataType.BigInt, false, true),
			new VistaDBCol("FOERDERGEBER_NAME", "Name", VistaDBDataType.Text),
			new VistaDBCol("FOERDERGEBER_NAME_KURZ", "NameKurz", VistaDBDataType.Text),
			new VistaDBCol("FOERDERGEBER_ART", "Art", VistaDBDataType.Text),
			new VistaDBCol("FOERDERGEBER_BTX", "Btx", VistaDBDataType.Text),
			new VistaDBCol("FOERDERGEBER_BTX_KURZ", "BtxKurz", VistaDBDataType.Text),
			new VistaDBCol("FOERDERGEBER_DFUE", "Dfue", VistaDBDataType.Text),
			new VistaDBCol("FOERDERGEBER_DFUE_KURZ", "DfueKurz", VistaDBDataType.Text),
			new VistaDBCol("FOERDERGEBER_EMAIL", "Email", VistaDBDataType.Text),
			new VistaDBCol("FOERDERGEBER_LAND", "Land", VistaDBDataType.Text),
			new VistaDBCol("FOERDERGEBER_MOBILTELEFON", "Mobiltelefon", VistaDBDataType.Text),
			new VistaDBCol("FOERDERGEBER_MOBILTELEFON_KURZ", "MobiltelefonKurz", VistaDBDataType.Text),
			new VistaDBCol("FOERDERGEBER_ORT", "Ort", VistaDBDataType.Text),
			new VistaDBCol("FOERDERGEBER_PLZ", "Plz", VistaDBDataType.Text),
			new VistaDBCol("FOERDERGEBER_PLZ_GROSSEMPF", "PlzGrossempf", VistaDBDataType.Text),
			new VistaDBCol("FOERDERGEBER_PLZ_POSTFACH", "PlzPostfach", VistaDBDataType.Text),
			new VistaDBCol("FOERDERGEBER_POSTFACH", "Postfach", VistaDBDataType.Text),
			new VistaDBCol("FOERDERGEBER_STRASSE", "Strasse", VistaDBDataType.Text),
			new VistaDBCol("FOERDERGEBER_TELEFAX", "Telefax", VistaDBDataType.Text),
			new VistaDBCol("FOERDERGEBER_TELEFAX_KURZ", "TelefaxKurz", VistaDBDataType.Text),
			new VistaDBCol("FOERDERGEBER_TELEFON1", "Telefon1", VistaDBDataType.Text),
			new VistaDBCol("FOERDERGEBER_TELEFON1_KURZ", "Telefon1Kurz", VistaDBDataType.Text),
			new VistaDBCol("FOERDERGEBER_TELEFON2", "Telefon2", VistaDBDataType.Text),
			new VistaDBCol("FOERDERGEBER_TELEFON2_KURZ", "Telefon2Kurz", VistaDBDataType.Text),
			new VistaDBCol("FOERDERGEBER_TELETEX", "Teletex", VistaDBDataType.Text),
			new VistaDBCol("FOERDERGEBER_TELETEX_KURZ", "TeletexKurz", VistaDBDataType.Text),
			new VistaDBCol("FOERDERGEBER_URL", "Url", VistaDBDataType.Text)
		};

		public static string TABLE_NAME => _TABLE_NAME;

		internal static VistaDBCol[] Columns => _columns;

		public override VistaDBCol[] GetCols()
		{
			return _columns;
		}

		public override string TableName => _TABLE_NAME;

		/// <summary>
		/// Nullable: a row without a number is skipped by both ImportToSoftware and
		/// CompareToSoftware.
		/// </summary>
		public ulong? Nummer { get; set; }

		public string Name { get; set; }

		public string NameKurz { get; set; }

		public string Art { get; set; }

		public string Btx { get; set; }

		public string BtxKurz { get; set; }

		public string Dfue { get; set; }

		public string DfueKurz { get; set; }

		public string Email { get; set; }

		public string Land { get; set; }

		public string Mobiltelefon { get; set; }

		public string MobiltelefonKurz { get; set; }

		public string Ort { get; set; }

		public string Plz { get; set; }

		public string PlzGrossempf { get; set; }

		public string PlzPostfach { get; set; }

		public string Postfach { get; set; }

		public string Strasse { get; set; }

		public string Telefax { get; set; }

		public string TelefaxKurz { get; set; }

		public string Telefon1 { get; set; }

		public string Telefon1Kurz { get; set; }

		public string Telefon2 { get; set; }

		public string Telefon2Kurz { get; set; }

		public string Teletex { get; set; }

		public string TeletexKurz { get; set; }

		public string Url { get; set; }

		/// <summary>
		/// Returns true only when a record was found or created and then filled. It returns false
		/// when Nummer is null, when the record already exists and bOverwrite is false, or when
		/// creation gives back null.
		/// </summary>
		public bool ImportToSoftware(IFoerdergeberVerwaltung verwaltung, bool bOverwrite)
		{
			bool ret = false;

			if (this.Nummer != null)
			{
				IFoerdergeber oFoerdergeber = verwaltung.Find((ulong)this.Nummer);
				if (oFoerdergeber == null)
				{
					// If creation leaves oFoerdergeber null, the null check below skips every
					// setter and the method returns false.
					verwaltung.CreateFoerdergeber((ulong)this.Nummer, out oFoerdergeber);
				}
				else if (!bOverwrite)
				{
					return false; // nicht überschreiben
				}

				if (oFoerdergeber != null)
				{
					ret = true;

					oFoerdergeber.SetName(this.Name);
					// A null or empty short name falls back to the full name, so the short name is
					// never left empty while Name has a value.
					if (string.IsNullOrEmpty(this.NameKurz))
					{
						oFoerdergeber.SetKurzName(this.Name);
					}
					else
					{
						oFoerdergeber.SetKurzName(this.NameKurz);
					}

					// Starts at the enum's zero value. An Art text that matches neither case,
					// including null, keeps that value.
					FoerderArt eFoerdergeberArt = 0;
					switch (this.Art)
					{
						case "FOERDERGEBER_ART_OEFFENTLICH":
							eFoerdergeberArt = FoerderArt.Oeffentlich;
							break;
						case "FOERDERGEBER_ART_SONSTIGE":
							eFoerdergeberArt = FoerderArt.InAnspBeteiligteBetr;
							break;
					}

					oFoerdergeber.SetFoerderArt(eFoerdergeberArt);
					// The order Strasse, Land, Plz, Ort, Postfach, PlzPostfach, PlzGrossempf is
					// the same order in which GetAnschrift returns the parts, and
					// GetValueFromSoftware relies on it.
					oFoerdergeber.SetAnschrift(this.Strasse, this.Land, this.Plz, this.Ort, this.Postfach, this.PlzPostfach,
										this.PlzGrossempf);
					oFoerdergeber.SetWeb(this.Email, this.Url);
					// Each channel is stored as a value plus a short form. GetTelekommunikation
					// returns them in the same order, value first and short form second.
					oFoerdergeber.SetTelekommunikation(FoerdergeberTelekommunikationArt.Btx, this.Btx, this.BtxKurz);
					oFoerdergeber.SetTelekommunikation(FoerdergeberTelekommunikationArt.Dfue, this.Dfue, this.DfueKurz);
					oFoerdergeber.SetTelekommunikation(FoerdergeberTelekommunikationArt.Mobiltelefon, this.Mobiltelefon,
												this.MobiltelefonKurz);
					oFoerdergeber.SetTelekommunikation(FoerdergeberTelekommunikationArt.Telefax, this.Telefax, this.TelefaxKurz);
					oFoerdergeber.SetTelekommunikation(FoerdergeberTelekommunikationArt.Telefon1, this.Telefon1,
												this.Telefon1Kurz);
					oFoerdergeber.SetTelekommunikation(FoerdergeberTelekommunikationArt.Telefon2, this.Telefon2,
												this.Telefon2Kurz);
					oFoerdergeber.SetTelekommunikation(FoerdergeberTelekommunikationArt.Teletex, this.Teletex, this.TeletexKurz);
				}
			}

			return ret;
		}

		/// <summary>
		/// This field is set only for the span of one CompareToSoftware call. It lets the base
		/// comparison reach the software record through GetValueFromSoftware, whose signature has
		/// no parameter for it.
		/// </summary>
		private IFoerdergeber _tmpFoerdergeber;

		/// <summary>
		/// Returns true with val null when no record is held. Returns false with val null for any
		/// column not listed, including FOERDERGEBER_NUMMER. Otherwise val is the software's text
		/// for the column. The parameters wj, wg and compareOptions are not read.
		/// </summary>
		public override bool GetValueFromSoftware(out object val, IAnlWirtschaftsjahr wj, IWirtschaftsgut wg,
												string dorrinexID, ref CompareOptions compareOptions)
		{
			val = null;
			bool ret = true;
			// v2 takes every output that is not wanted, so each case routes only the requested
			// part into v1. v1 starts empty so it is assigned on every path.
			string v1, v2 = null;

			if (_tmpFoerdergeber != null)
			{
				v1 = "";

				switch (dorrinexID)
				{
					case "FOERDERGEBER_ART":
						// The enum is cast to int and mapped to its text form; for example, an int
						// value of 0 gives "FOERDERGEBER_ART_OEFFENTLICH". A value with no entry
						// gives null.
						v1 = EnumToDorrinexIDConverter.FoerdergeberArtConverter.GetDorrinexID((int)_tmpFoerdergeber.GetFoerderArt());
						break;
					case "FOERDERGEBER_BTX":
						_tmpFoerdergeber.GetTelekommunikation(FoerdergeberTelekommunikationArt.Btx, out v1, out v2);
						break;
					case "FOERDERGEBER_BTX_KURZ":
						// For a _KURZ column the two out arguments are swapped, so the short form
						// lands in v1 and the full value goes into v2.
						_tmpFoerdergeber.GetTelekommunikation(FoerdergeberTelekommunikationArt.Btx, out v2, out v1);
						break;
					case "FOERDERGEBER_DFUE":
						_tmpFoerdergeber.GetTelekommunikation(FoerdergeberTelekommunikationArt.Dfue, out v1, out v2);
						break;
					case "FOERDERGEBER_DFUE_KURZ":
						_tmpFoerdergeber.GetTelekommunikation(FoerdergeberTelekommunikationArt.Dfue, out v2, out v1);
						break;
					case "FOERDERGEBER_EMAIL":
						// GetWeb returns the email first and the URL second. The FOERDERGEBER_URL
						// case swaps them.
						_tmpFoerdergeber.GetWeb(out v1, out v2);
						break;
					case "FOERDERGEBER_MOBILTELEFON":
						_tmpFoerdergeber.GetTelekommunikation(FoerdergeberTelekommunikationArt.Mobiltelefon, out v1, out v2);
						break;
					case "FOERDERGEBER_MOBILTELEFON_KURZ":
						_tmpFoerdergeber.GetTelekommunikation(FoerdergeberTelekommunikationArt.Mobiltelefon, out v2, out v1);
						break;
					case "FOERDERGEBER_NAME":
						v1 = _tmpFoerdergeber.GetName();
						break;
					case "FOERDERGEBER_NAME_KURZ":
						v1 = _tmpFoerdergeber.GetKurzName();
						break;
					case "FOERDERGEBER_LAND":
						// The position of v1 picks the address part: first Strasse, second Land,
						// third Plz, fourth Ort, fifth Postfach, sixth PlzPostfach, seventh
						// PlzGrossempf. This mirrors SetAnschrift.
						_tmpFoerdergeber.GetAnschrift(out v2, out v1, out v2, out v2, out v2, out v2, out v2);
						break;
					case "FOERDERGEBER_ORT":
						_tmpFoerdergeber.GetAnschrift(out v2, out v2, out v2, out v1, out v2, out v2, out v2);
						break;
					case "FOERDERGEBER_PLZ":
						_tmpFoerdergeber.GetAnschrift(out v2, out v2, out v1, out v2, out v2, out v2, out v2);
						break;
					case "FOERDERGEBER_PLZ_GROSSEMPF":
						_tmpFoerdergeber.GetAnschrift(out v2, out v2, out v2, out v2, out v2, out v2, out v1);
						break;
					case "FOERDERGEBER_PLZ_POSTFACH":
						_tmpFoerdergeber.GetAnschrift(out v2, out v2, out v2, out v2, out v2, out v1, out v2);
						break;
					case "FOERDERGEBER_POSTFACH":
						_tmpFoerdergeber.GetAnschrift(out v2, out v2, out v2, out v2, out v1, out v2, out v2);
						break;
					case "FOERDERGEBER_STRASSE":
						_tmpFoerdergeber.GetAnschrift(out v1, out v2, out v2, out v2, out v2, out v2, out v2);
						break;
					case "FOERDERGEBER_TELEFAX":
						_tmpFoerdergeber.GetTelekommunikation(FoerdergeberTelekommunikationArt.Telefax, out v1, out v2);
						break;
					case "FOERDERGEBER_TELEFAX_KURZ":
						_tmpFoerdergeber.GetTelekommunikation(FoerdergeberTelekommunikationArt.Telefax, out v2, out v1);
						break;
					case "FOERDERGEBER_TELEFON1":
						_tmpFoerdergeber.GetTelekommunikation(FoerdergeberTelekommunikationArt.Telefon1, out v1, out v2);
						break;
					case "FOERDERGEBER_TELEFON1_KURZ":
						_tmpFoerdergeber.GetTelekommunikation(FoerdergeberTelekommunikationArt.Telefon1, out v2, out v1);
						break;
					case "FOERDERGEBER_TELEFON2":
						_tmpFoerdergeber.GetTelekommunikation(FoerdergeberTelekommunikationArt.Telefon2, out v1, out v2);
						break;
					case "FOERDERGEBER_TELEFON2_KURZ":
						_tmpFoerdergeber.GetTelekommunikation(FoerdergeberTelekommunikationArt.Telefon2, out v2, out v1);
						break;
					case "FOERDERGEBER_TELETEX":
						_tmpFoerdergeber.GetTelekommunikation(FoerdergeberTelekommunikationArt.Teletex, out v1, out v2);
						break;
					case "FOERDERGEBER_TELETEX_KURZ":
						_tmpFoerdergeber.GetTelekommunikation(FoerdergeberTelekommunikationArt.Teletex, out v2, out v1);
						break;
					case "FOERDERGEBER_URL":
						_tmpFoerdergeber.GetWeb(out v2, out v1);
						break;
					default:
						ret = false;
						break;
				}

				if (ret == true)
				{
					val = v1;
				}
			}

			return ret;
		}

		/// <summary>
		/// Returns the base comparison's result when the record exists, and false otherwise. Lines
		/// are only appended to the two lists; the lists are never cleared here.
		/// </summary>
		public bool CompareToSoftware(IAnlProject project, ImportConfigurationBase configuration,
									List<ValidationLineStammDaten> stammDatenDiffLines,
									List<ValidationLineStammDaten> fehlendeStammDatenLines)
		{
			bool ret = false;

			if (Nummer != null)
			{
				_tmpFoerdergeber = project.GetFoerdergeberVerwaltung().Find((ulong)Nummer);
				if (_tmpFoerdergeber != null)
				{
					ValidationInfoBase info = new ValidationInfoBase();
					// wj and wg are passed as null because GetValueFromSoftware here never reads
					// them.
					ret = base.CompareToSoftware(null, null, configuration, info);

					foreach (ValidationLineValueDiff line in info.DiffLines)
					{
						ValidationLineStammDaten stammLine = new ValidationLineStammDaten();

						// Prefixes the field with the number so that lines from different funding
						// sources stay apart, e.g. "Fördergeber 17 (<field>)" for number 17.
						stammLine.PruefFeld = string.Format("Fördergeber {0} ({1})", Nummer, line.GetPruefFeld());
						stammLine.ValueSoftware = line.GetValueSoftware();
						stammLine.ValueVistaDB = line.GetValueExtern();

						stammDatenDiffLines.Add(stammLine);
					}

					// Cleared so that a later GetValueFromSoftware call outside a comparison finds
					// no record and returns no values.
					_tmpFoerdergeber = null;
				}
				else
				{
					// A number that the software does not have is reported once, with the row's
					// short name, instead of as field differences, and the method returns false.
					ValidationLineStammDaten line = new ValidationLineStammDaten();

					line.PruefFeld = string.Format("Fördergeber {0}", (ulong)Nummer);
					line.ValueSoftware = "nicht vorhanden";
					line.ValueVistaDB = NameKurz;

					fehlendeStammDatenLines.Add(line);
				}
			}

			return ret;
		}
	}
}
