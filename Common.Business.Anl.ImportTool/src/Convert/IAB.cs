/*
 * Holds one externally supplied IAB record, mapped column by column to a VistaDB table, and either
 * imports it into, or checks it against, an IIab object for one fiscal year. ImportToSoftware
 * opens an update on the IIab and writes the name and transfer amounts. It then fills missing AKHK
 * shares through CorrectAufloesung and creates acquisitions, through ImportAnschaffungen or
 * ImportEinzelAnschaffung, plus a reversal. It commits only if every step returned 0.
 * CompareToSoftware first moves the year-2 to year-4 dates into the slots their fiscal-year index
 * gives, then keeps the IIab in _tmpIAB while the base comparison runs, so that
 * GetValueFromSoftware can read software values per column ID.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Data;

using Dorrinex.BusinessModel.Anl.AnlConnect;
using VistaDB.DDA;
using VistaDB.DDLEngine;

using Common.Business.Anl.ImportTool.Configuration;
using Common.Business.Anl.ImportTool.Validation;
using Dorrinex.Diagnostics;
using IsolationLevel = VistaDB.DDA.IsolationLevel;

namespace Common.Business.Anl.ImportTool.Convert
{
	internal class IAB : VistaDBObject
	{
		/// <summary>
		/// Set only during CompareToSoftware; GetWert and GetValueFromSoftware read it, and while
		/// it is null GetValueFromSoftware returns true with a null value.
		/// </summary>
		private IIab _tmpIAB;

		//! Columns for VistaDB table item.
		static VistaDBCol[] _columns = new[]
		{
			new VistaDBCol("MDT_ID", "MdtId", "BigInt"),
			new VistaDBCol("WJ_ID", "WjId", "BigInt"),
			new VistaDBCol("IAB_EXTERNAL_ID", "Id", "Text"),
			new VistaDBCol("IAB_GUID", "Guid", "Text"),
			new VistaDBCol("IAB_NAME", "Name", "Text"),
			new VistaDBCol("IAB_DATUM_BILDUNG", "DatumBildung", "DateTime"),
			new VistaDBCol("IAB_BETRAG_WJ_BEGINN", "BetragWjBeginn", "Money"),
			new VistaDBCol("IAB_BETRAG_WJ_ENDE", "BetragWjEnde", "Money"),
			new VistaDBCol("IAB_GEPLANTE_AKHK_WJ_BEGINN", "GeplanteAKHKWjBeginn", "Money"),
			new VistaDBCol("IAB_GEPLANTE_AKHK_WJ_ENDE", "GeplanteAKHKWjEnde", "Money"),
			new VistaDBCol("IAB_BETRAG_ANSCHAFFUNG", "BetragAnschaffung", "Money"),
			new VistaDBCol("IAB_AKHK_ANSCHAFFUNG", "AKHKAnschaffung", "Money"),
			new VistaDBCol("IAB_BETRAG_RUECKGAENGIG", "BetragRueckgaengigMachung", "Money"),
			new VistaDBCol("IAB_AKHK_RUECKGAENGIG", "AKHKRueckgaengigMachung", "Money"),
			new VistaDBCol("IAB_DATUM_ANSCHAFFUNG_LFD_JAHR", "DatumAnschaffungLfdJahr", "DateTime"),
			new VistaDBCol("IAB_DATUM_ANSCHAFFUNG_JAHR_2", "DatumAnschaffungJahr2", "DateTime"),
			new VistaDBCol("IAB_DATUM_ANSCHAFFUNG_JAHR_3", "DatumAnschaffungJahr3", "DateTime"),
			new VistaDBCol("IAB_DATUM_ANSCHAFFUNG_JAHR_4", "DatumAnschaffungJahr4", "DateTime"),
			new VistaDBCol("IAB_DATUM_RUECKGAENGIG_LFD_JAHR", "DatumRueckgaengigLfdJahr", "DateTime"),
			new VistaDBCol("IAB_DATUM_RUECKGAENGIG_JAHR_2", "DatumRueckgaengigJahr2", "DateTime"),
			new VistaDBCol("IAB_DATUM_RUECKGAENGIG_JAHR_3", "DatumRueckgaengigJahr3", "DateTime"),
			new VistaDBCol("IAB_DATUM_RUECKGAENGIG_JAHR_4", "DatumRueckgaengigJahr4", "DateTime"),
			new VistaDBCol("IAB_WG_FIBUKONTO", "FibuKonto", "BigInt"),
			new VistaDBCol("IAB_WG_NUMMER", "WgNummer", "BigInt"),
			new VistaDBCol("IAB_WG_ZUSATZNUMMER", "WgZusatzNummer", "BigInt")
		};

		//! Constant for table name with columns definition. See also: TableName
		internal static VistaDBCol[] Columns
		{
			get { return _columns; }
		}

		//! Constant for table name used in VistaDB. See also: Columns and TableName
		public static string TABLE_NAME { get { return "IAB"; } }

		/// <summary>
		/// Returns the same static array for every instance; each entry pairs a column with the
		/// property named in its second value and a column type, e.g. IAB_BETRAG_WJ_ENDE with
		/// BetragWjEnde as Money.
		/// </summary>
		public override VistaDBCol[] GetCols()
		{
			return _columns;
		}

		public override string TableName { get { return TABLE_NAME; } }

		public ulong MdtId { get; set; }
		public ulong WjId { get; set; }
		public string Id { get; set; }
		public string Guid { get; set; }
		public string Name { get; set; }
		/// <summary>
		/// Nullable amounts and dates count as not supplied: the import leaves null amounts out of
		/// its sums and replaces null dates by fallbacks.
		/// </summary>
		public DateTime? DatumBildung { get; set; }
		public decimal? BetragWjBeginn { get; set; }
		public decimal? BetragWjEnde { get; set; }
		public decimal? GeplanteAKHKWjBeginn { get; set; }
		public decimal? GeplanteAKHKWjEnde { get; set; }
		public decimal? BetragAnschaffung { get; set; }
		public decimal? AKHKAnschaffung { get; set; }
		public decimal? BetragRueckgaengigMachung { get; set; }
		public decimal? AKHKRueckgaengigMachung { get; set; }
		public DateTime? DatumAnschaffungLfdJahr { get; set; }
		public DateTime? DatumAnschaffungJahr2 { get; set; }
		public DateTime? DatumAnschaffungJahr3 { get; set; }
		public DateTime? DatumAnschaffungJahr4 { get; set; }
		public DateTime? DatumRueckgaengigLfdJahr { get; set; }
		public DateTime? DatumRueckgaengigJahr2 { get; set; }
		public DateTime? DatumRueckgaengigJahr3 { get; set; }
		public DateTime? DatumRueckgaengigJahr4 { get; set; }
		/// <summary>
		/// FibuKonto and WgNummer must both be set for ImportEinzelAnschaffung to look up an asset;
		/// a null WgZusatzNummer is searched as 0.
		/// </summary>
		public ulong? FibuKonto { get; set; }
		public ulong? WgNummer { get; set; }
		public ulong? WgZusatzNummer { get; set; }

		/// <summary>
		/// Both outputs stay 0 unless both reads at wjBis return 0, and the AKHK read is skipped
		/// once the Bildung read fails. Example: a failed Bildung read yields 0 and 0, even if the
		/// AKHK value could have been read.
		/// </summary>
		public static void CalcIABKumWerte(IIab anlIAB, DateTime wjBis, out decimal bildungKum, out decimal akhkKum)
		{
			//Setze Standardwerte
			bildungKum = 0.0m;
			akhkKum = 0.0m;

			decimal cIabBildungKum = 0.0m;
			decimal cIabAKHKKum = 0.0m;

			bool hasError = false;

			// Für die Validierung den Stand am Ende des WJ vergleichen
			if (!hasError && anlIAB.GetWert(wjBis, IabWert.BildungKum, out cIabBildungKum) != 0)
			{
				hasError = true;
			}
			if (!hasError && anlIAB.GetWert(wjBis, IabWert.AKHKKum, out cIabAKHKKum) != 0)
			{
				hasError = true;
			}

			if (!hasError)
			{
				bildungKum = cIabBildungKum;
				akhkKum = cIabAKHKKum;
			}
		}


		/// <summary>
		/// When only a Bildung amount was supplied for an acquisition or reversal, derives its AKHK
		/// as the same share of the AKHK sum that the amount is of the Bildung sum at the fiscal
		/// year start.
		/// </summary>
		private void CorrectAufloesung(IIab dbIAB, IAnlWirtschaftsjahr anlWirtschaftsjahr)
		{
			// hole aktuellen Wert am Anfang des Wj:
			decimal cTransferAufloesungsBetragAnf;
			dbIAB.GetWert(anlWirtschaftsjahr.Beginn, IabWert.TransferAufloesungsBetrag, out cTransferAufloesungsBetragAnf);
			decimal cTransferBildungAnf;
			dbIAB.GetWert(anlWirtschaftsjahr.Beginn, IabWert.TransferBildung, out cTransferBildungAnf);

			decimal cTransferAufloesungAKHKAnf;
			dbIAB.GetWert(anlWirtschaftsjahr.Beginn, IabWert.TransferAufloesungAKHK, out cTransferAufloesungAKHKAnf);
			decimal cTransferAKHKAnf;
			dbIAB.GetWert(anlWirtschaftsjahr.Beginn, IabWert.TransferAKHK, out cTransferAKHKAnf);

			// Example: transfer Aufloesung 2000 plus transfer Bildung 8000 gives 10000; AKHK parts
			// 1000 plus 4000 give 5000.
			decimal cBildungKumAufloesung = cTransferAufloesungsBetragAnf + cTransferBildungAnf;
			decimal cAKHKKumAnf = cTransferAufloesungAKHKAnf + cTransferAKHKAnf;

			// Beider Werte müssen von der IAB Software aufgelöst werden
			if (BetragAnschaffung != null && AKHKAnschaffung == null)
			{
				// With BetragAnschaffung 2500 the factor is 0.25, so AKHKAnschaffung becomes 1250.
				// The Bildung sum must be non-zero, since decimal division by zero throws
				// DivideByZeroException.
				decimal cFactorAufloesung = BetragAnschaffung.Value/cBildungKumAufloesung;
				AKHKAnschaffung = cAKHKKumAnf*cFactorAufloesung;
			}
			if (BetragRueckgaengigMachung != null && AKHKRueckgaengigMachung == null)
			{
				decimal cFactorAufloesung = BetragRueckgaengigMachung.Value / cBildungKumAufloesung;
				AKHKRueckgaengigMachung = cAKHKKumAnf * cFactorAufloesung;
			}

		}

		/// <summary>
		/// Writes the external values for one fiscal year into the IAB inside one update. The
		/// update is committed only if every step returns 0, and aborted otherwise. Returns 0 on
		/// success, or the first non-zero code. If BeginUpdate fails, nothing is written, and its
		/// code is returned.
		/// </summary>
		public int ImportToSoftware(IIab anlIAB, IAnlWirtschaftsjahr anlWirtschaftsjahr, WirtschaftsjahrVerwaltung wjVerwaltung, WirtschaftsgutVerwaltung wgVerwaltung, ImportConfigurationBase configuration)
		{
			int iRC = 0;

			// Index of this fiscal year among the IAB's years; index n matches the Jahr(n+1) date
			// fields, as KorrigiereDatum computes, so 1 selects the Jahr2 dates.
			int iCurrentWjNummer = anlIAB.GetWjIndexByDatum(anlWirtschaftsjahr.Beginn);

			decimal transferAufloesungsBetragAnf = 0m;
			decimal transferAufloesungAKHKAnf = 0m;
			// Read before the update begins: the Aufloesung amount at the year start and the AKHK
			// Aufloesung at the year end.
			anlIAB.GetWert(anlWirtschaftsjahr.Beginn, IabWert.TransferAufloesungsBetrag, out transferAufloesungsBetragAnf);
			anlIAB.GetWert(anlWirtschaftsjahr.Ende, IabWert.TransferAufloesungAKHK, out transferAufloesungAKHKAnf);

			// Every write below happens inside this update; ImportAnschaffungen opens a further
			// update within it.
			iRC = anlIAB.BeginUpdate(anlIAB.GetContext());
			if (iRC == 0)
			{
				decimal transferBildung = 0m;
				decimal transferAKHK = 0m;

				// Only a non-blank name that differs from the current Bezeichnung is written.
				if (!String.IsNullOrWhiteSpace(Name) && !String.Equals(Name, anlIAB.Bezeichnung))
				{
					anlIAB.Bezeichnung = Name;
				}
				if (BetragWjEnde != null)
				{
					// Backs out the Aufloesung already in the IAB and adds the supplied
					// acquisition and reversal amounts. Example: end 10000, Aufloesung 2000,
					// Anschaffung 3000, no reversal gives 11000. Without an end amount it stays 0.
					transferBildung = BetragWjEnde.Value - transferAufloesungsBetragAnf;
					if(BetragRueckgaengigMachung!=null)
					{
						transferBildung += BetragRueckgaengigMachung.Value;
					}
					if(BetragAnschaffung!=null)
					{
						transferBildung += BetragAnschaffung.Value;
					}

				}
				if (GeplanteAKHKWjEnde != null)
				{
					// Same derivation for AKHK; shares that CorrectAufloesung fills in later are
					// not part of this sum.
					transferAKHK = GeplanteAKHKWjEnde.Value - transferAufloesungAKHKAnf;
					if (AKHKRueckgaengigMachung != null)
					{
						transferAKHK += AKHKRueckgaengigMachung.Value;
					}
					if (AKHKAnschaffung != null)
					{
						transferAKHK += AKHKAnschaffung.Value;
					}
				}

				// Transfer values are written only for index 2 or less; for later years the
				// computed sums are not stored.
				if(iCurrentWjNummer <= 2)
				{
					if (iRC == 0)
					{
						iRC = anlIAB.SetWert(anlWirtschaftsjahr.Beginn, IabWert.TransferBildung,
						                     transferBildung);
					}
					if (iRC == 0)
					{
						iRC = anlIAB.SetWert(anlWirtschaftsjahr.Beginn, IabWert.TransferAKHK, transferAKHK);
					}

				}
				
				// Runs after the transfer values are written, so it reads the new TransferBildung
				// and TransferAKHK, and it runs even when a SetWert failed.
				CorrectAufloesung(anlIAB, anlWirtschaftsjahr);

				if (iRC == 0)
				{
					// If the configuration maps an acquisition date field, acquisitions come as a
					// list keyed by MdtId, WjId and Id; otherwise this object's single acquisition
					// fields are used.
					if(configuration.GetAllTransferFields(false).ContainsKey("IAB_ANSCHAFFUNG_DATUM"))
					{
						List<IABAnschaffung> listAnschaffungen = wjVerwaltung.GetIABAnschaffungen(MdtId, WjId, Id);
						iRC = ImportAnschaffungen(anlIAB, anlWirtschaftsjahr, listAnschaffungen, wgVerwaltung, configuration);
					}
					else
					{
						iRC = ImportEinzelAnschaffung(anlIAB, (uint)iCurrentWjNummer, anlWirtschaftsjahr);
					}
				}


				if (iRC == 0)
				{
					// A reversal is created only if at least one reversal amount is positive.
					if ((BetragRueckgaengigMachung != null && BetragRueckgaengigMachung.Value > 0) || (AKHKRueckgaengigMachung != null && AKHKRueckgaengigMachung.Value>0))
					{
						// Date order: current-year date, then the slot for the index (1 to Jahr2,
						// 2 to Jahr3, 3 to Jahr4), then the fiscal year end; other indexes go
						// straight to the year end.
						DateTime? datumRueckgaengig = DatumRueckgaengigLfdJahr;
						if (datumRueckgaengig == null)
						{
							switch (iCurrentWjNummer)
							{
								case 1:
									datumRueckgaengig = DatumRueckgaengigJahr2;
									break;
								case 2:
									datumRueckgaengig = DatumRueckgaengigJahr3;
									break;
								case 3:
									datumRueckgaengig = DatumRueckgaengigJahr4;
									break;
							}
						}
						if (datumRueckgaengig==null)
						{
							datumRueckgaengig = anlWirtschaftsjahr.Ende;
						}

						if (datumRueckgaengig !=null)
						{
							// A missing amount is passed as 0, so a reversal with only a Bildung
							// amount gets AKHK 0.
							decimal akhkRueckgaengigMachung = AKHKRueckgaengigMachung != null
								                                  ? AKHKRueckgaengigMachung.Value
								                                  : 0.0m;
							decimal betragRueckgaengigMachung = BetragRueckgaengigMachung != null
								                                    ? BetragRueckgaengigMachung.Value
								                                    : 0.0m;
							iRC = anlIAB.CreateRueckgaengigmachung(datumRueckgaengig.Value, akhkRueckgaengigMachung,
							                                       betragRueckgaengigMachung);
						}
						
					}
				}


				// The first non-zero code from any step aborts the whole update, including the
				// name change and transfer values.
				if (iRC == 0)
				{
					anlIAB.CommitUpdate();
				}
				else
				{
					anlIAB.AbortUpdate();
				}
			}

			return iRC;
		}

		/// <summary>
		/// Replaces the acquisitions at the fiscal year start with the supplied list inside a
		/// nested update. Returns 0 on success, -1 when an acquisition import reports false, or the
		/// failing database code.
		/// </summary>
		private int ImportAnschaffungen(IIab dbIAB, IAnlWirtschaftsjahr wj, List<IABAnschaffung> anschaffungen, WirtschaftsgutVerwaltung wgVerwaltung, ImportConfigurationBase configuration )
		{
			int iRC = 0;
			iRC = dbIAB.BeginUpdate(dbIAB.GetContext());

			if (iRC == 0)
			{
				// Materialized with ToList before any deletion, so the loop walks a fixed list.
				List<IIabAnschaffung> listAnschaffungen = dbIAB.GetAnschaffungen(wj.Beginn).ToList();
				foreach (IIabAnschaffung iabAnschaffung in listAnschaffungen)
				{
					// Stops at the first deletion that fails; its non-zero code makes the import
					// loop below end at once and the update abort.
					iRC = dbIAB.DeleteAnschaffung(iabAnschaffung);
					if (iRC != 0)
					{
						TraceHelper.AddWarning("IAB " + Name + ": Anschaffung konnte nicht gelöscht werden");
						break;
					}
				}
				// The reversal at the year start is removed only when at least one acquisition
				// existed and all were deleted.
				if (iRC == 0 && listAnschaffungen.Count>0)
				{
					iRC = dbIAB.DeleteRueckgaengigmachung(wj.Beginn);
					if (iRC != 0)
					{
						TraceHelper.AddWarning("IAB " + Name + ": Rückgängigmachung konnte nicht gelöscht werden");
					}
				}

				foreach (IABAnschaffung abAnschaffung in anschaffungen)
				{
					// A failed deletion or a failed previous acquisition skips all remaining
					// entries.
					if (iRC != 0)
					{
						break;
					}

					IWirtschaftsgut wg = null;

					// Steht in den Extern Daten das Wirtschaftsgutmerkmal, kann kein Wirtschaftsgut zugeordnet werden
					if (abAnschaffung.TempWirtschaftsgut == null ||
						abAnschaffung.TempBewegung == null )
					{
						// IB eingelesene AfA-Variante staender in Haupdata als unveraenderte
						// Nummer. Ist wrongly. Nummer aus IAB muss auf die korrekte 
						// Dorrinex-Nummer gemappt werden!
						var hauptvariante = wj.AfAVarianten.GetSteuerrechtlicheAfAVariante();
						// Without a tax depreciation variant no asset is looked up, and the entry
						// is imported with a null asset.
						if (hauptvariante != null)
						{
							ulong hauptvarianteNr = hauptvariante.Nummer;
							ConfigAfAVariante va = configuration.ImportOptions.Variations.Find(iter => iter.DorrinexNumber == hauptvarianteNr);
							// A variant number missing from the configured variations only logs a
							// warning.
							if (va == null)
							{
								TraceHelper.AddWarning($"Die steuerliche AfA-Variante {hauptvarianteNr} konnte in den Fremddaten nicht gefunden werden");
							}
							else
							{
								hauptvarianteNr = va.ExternalID;
							}
							
							// Only a positive WgId is resolved: its master record gives FibuKonto,
							// Nummer and ZusatzNummer, each 0 when null, which find the asset in
							// this fiscal year.
							if (abAnschaffung.WgId != null && abAnschaffung.WgId > 0)
							{
								var stammWG = wgVerwaltung.FindWirtschaftsgutStamm((ulong) abAnschaffung.WgId);

								if (stammWG != null)
								{
									wg = wj.WirtschaftsgutVerwaltung.FindWirtschaftsgut(stammWG.FibuKonto ?? 0,
										stammWG.Nummer ?? 0, stammWG.ZusatzNummer ?? 0);
								}
								else
								{
									TraceHelper.AddWarning(string.Format("IAB {0}: Das Wirtschaftsgut mit der externen ID {1} konnte nicht für die Anschaffung ermittelt werden"
										, Name, abAnschaffung.WgId));
								}

							}
						}
					}

					// A false result sets -1, which ends the loop on the next pass and aborts the
					// update.
					if (!abAnschaffung.ImportToSoftware(dbIAB,wg))
					{
						iRC = -1;
					}

				}


				if (iRC == 0)
				{
					dbIAB.CommitUpdate();
				}
				else
				{
					dbIAB.AbortUpdate();
				}
			}
			return iRC;
		}

		/// <summary>
		/// Creates at most one acquisition from this object's own fields, and only when an
		/// acquisition amount was supplied; returns 0 when there is nothing to create, otherwise
		/// CreateAnschaffung's code.
		/// </summary>
		private int ImportEinzelAnschaffung(IIab anlIAB, uint nCurrentWjNummer, IAnlWirtschaftsjahr anlWj)
		{
			int iRC = 0;
			if (BetragAnschaffung !=null || AKHKAnschaffung!=null)
			{
				// Date order: current-year date, then the slot for the index (1 to Jahr2, 2 to
				// Jahr3, 3 to Jahr4), then the asset's first acquisition movement, then the fiscal
				// year end.
				DateTime? datumAnschaffung = DatumAnschaffungLfdJahr;
				if (datumAnschaffung == null)
				{

					switch (nCurrentWjNummer)
					{
						case 1:
							datumAnschaffung = DatumAnschaffungJahr2;
							break;
						case 2:
							datumAnschaffung = DatumAnschaffungJahr3;
							break;
						case 3:
							datumAnschaffung = DatumAnschaffungJahr4;
							break;
					}
				}

				IWirtschaftsgut wg = null;
				if (FibuKonto != null && WgNummer != null)
				{
					wg = anlWj.WirtschaftsgutVerwaltung.FindWirtschaftsgut(FibuKonto.Value, WgNummer.Value, WgZusatzNummer ?? 0);
				}


				// The movement search needs an asset; with one variant that variant is used, with
				// several the tax one.
				if (datumAnschaffung == null && wg!=null)
				{
					//Suche die erste Bewegung mit dem BuSchl Anschaffung
					IAnlAfAVariante afaVariante;
					if (anlWj.AfAVarianten.Count()==1)
					{
						afaVariante = anlWj.AfAVarianten.First();
					}
					else
					{
						afaVariante = anlWj.AfAVarianten.GetSteuerrechtlicheAfAVariante();
					}
					if (afaVariante != null)
					{
						IWgVariante wgVariante = wg.Varianten.Find(afaVariante.Nummer);
						if (wgVariante != null)
						{
							// First movement with booking key Anschaffung among those for the year
							// start; if none, the year end. If the asset lacks the variant, the
							// date stays null and the fallback below applies.
							var bwAnschaffung =
								wgVariante.GetBewegungen(anlWj.Beginn)
								          .FirstOrDefault(bewegung => bewegung.BuchungsSchl == BuSchl.Anschaffung);

							if (bwAnschaffung != null)
							{
								datumAnschaffung = bwAnschaffung.Datum;
							}
							else
							{
								datumAnschaffung = anlWj.Ende;
							}
						}
						
					}
					
				}

				if (datumAnschaffung == null)
				{
					datumAnschaffung = anlWj.Ende;
				}

				if (datumAnschaffung!=null)
				{
					// A missing amount is created as 0; no BA valuation is requested and its
					// amount is 0.
					decimal betragAnschaffung = BetragAnschaffung ?? 0.0m;
					decimal akhkAnschaffung = AKHKAnschaffung ?? 0.0m;

					var noBaBewertung = false;
					decimal baBetrag = 0.0m;
					iRC = anlIAB.CreateAnschaffung(datumAnschaffung.Value, wg?.Id, akhkAnschaffung, betragAnschaffung,
						noBaBewertung, baBetrag, out var anlIabAnschaffung);
				}
				
			}
			return iRC;
		}

		/// <summary>
		/// The flag is only ever cleared, never set, so callers start it at true and any failed
		/// read marks the result not found; the read value is still returned.
		/// </summary>
		private decimal GetWert(DateTime dateInWj,IabWert wertArt, ref bool bFound)
		{
			decimal dWert;
			if(_tmpIAB.GetWert(dateInWj, wertArt, out dWert) != 0)
			{
				bFound = false;
			}
			return dWert;
		}

		/// <summary>
		/// Maps a column ID to the software value at the fiscal year start. Returns false for IDs
		/// without a counterpart, for failed reads and for non-matching years; after a failed read
		/// val still holds what the read returned.
		/// </summary>
		public override bool GetValueFromSoftware(out object val, WeldeVia.Definitions.Anl.IAnlWirtschaftsjahr wj, WeldeVia.Definitions.Anl.IWirtschaftsgut wg, string dorrinexID, ref CompareOptions compareOptions)
		{
			val = null;
			bool bFound = true;
			if (_tmpIAB != null)
			{
				switch (dorrinexID)
				{
					// Acquisition columns compare against the Aufloesung values, reversal columns
					// against the RevDiff values at the year start.
					case "IAB_AKHK_ANSCHAFFUNG":
						val = GetWert(wj.Beginn, IabWert.AufloesungAKHK, ref bFound);
						break;
					case "IAB_BETRAG_ANSCHAFFUNG":
						val = GetWert(wj.Beginn, IabWert.AufloesungsBetrag, ref bFound);
						break;
					case "IAB_AKHK_RUECKGAENGIG":
						val = GetWert(wj.Beginn, IabWert.RevDiffAKHK, ref bFound);
						break;
					case "IAB_BETRAG_RUECKGAENGIG":
						val = GetWert(wj.Beginn, IabWert.RevDiffBildung, ref bFound);
						break;
					case "IAB_DATUM_RUECKGAENGIG_LFD_JAHR":
						val = _tmpIAB.GetRueckgaengigmachungDatum(wj.Beginn);
						break;
					case "IAB_DATUM_ANSCHAFFUNG_LFD_JAHR":
						bFound = false;
						break;
					case "IAB_BETRAG_WJ_ENDE":
					case "IAB_GEPLANTE_AKHK_WJ_ENDE":
						decimal BildungKum;
						decimal AKHKKum;
						// Cumulated values are read at wj.Beginn; both end-of-year columns come
						// from one call, which yields 0 for both if either read fails.
						CalcIABKumWerte(_tmpIAB,wj.Beginn,out BildungKum,out AKHKKum);

						switch (dorrinexID)
						{
							case "IAB_BETRAG_WJ_ENDE":
								val = BildungKum; 
								break;
							case "IAB_GEPLANTE_AKHK_WJ_ENDE":
								val = AKHKKum;
								break;
						}
						break;
					case "IAB_DATUM_BILDUNG":
						val = _tmpIAB.BildungsDatum;
						break;
					case "IAB_DATUM_RUECKGAENGIG_JAHR_2":
					case "IAB_DATUM_RUECKGAENGIG_JAHR_3":
					case "IAB_DATUM_RUECKGAENGIG_JAHR_4":
						// JAHR_2 maps to index 1, JAHR_3 to 2, JAHR_4 to 3. The date is compared
						// only when the checked year has that index; otherwise it counts as not
						// found.
						uint jahr = 0;
						switch (dorrinexID)
						{
							case "IAB_DATUM_RUECKGAENGIG_JAHR_2":
								jahr = 1;
								break;
							case "IAB_DATUM_RUECKGAENGIG_JAHR_3":
								jahr = 2;
								break;
							case "IAB_DATUM_RUECKGAENGIG_JAHR_4":
								jahr = 3;
								break;
						}
						if (_tmpIAB.GetWjIndexByDatum(wj.Beginn) == jahr)
						{
							switch (dorrinexID)
							{
								case "IAB_DATUM_RUECKGAENGIG_JAHR_2":
								case "IAB_DATUM_RUECKGAENGIG_JAHR_3":
								case "IAB_DATUM_RUECKGAENGIG_JAHR_4":
									val = _tmpIAB.GetRueckgaengigmachungDatum(wj.Beginn);
									break;
								default:
									bFound = false;
									break;
							}
						}
						else
						{
							bFound = false;
						}
						break;
					case "IAB_NAME":
						// The name is compared only when IndividualSoftwareHacksBase allows it for
						// this IAB and year start.
						if (IndividualSoftwareHacks.IndividualSoftwareHacksBase.Instance.CanValidateIABBezeichnung(_tmpIAB,wj.Beginn))
						{
							val = _tmpIAB.Bezeichnung;
						}
						else
						{
							bFound = false;
						}
						break;
					default:
						bFound = false;
						break;

				}
			}

			return bFound;
		}

		/// <summary>
		/// Compares external data to the database contents and provides information if values are different or not existing
		/// </summary>
		/// <param name="anlIAB">The anlIAB.</param>
		/// <param name="wj">The wj.</param>
		/// <param name="configuration">The configuration.</param>
		/// <param name="stammDatenDiffLines">The stamm daten diff lines.</param>
		/// <param name="fehlendeStammDatenLines">The fehlende stamm daten lines.</param>
		/// <returns>returns true if data is different or missing, false if everything is identical</returns>
		public bool CompareToSoftware(IIab anlIAB, WeldeVia.Definitions.Anl.IAnlWirtschaftsjahr wj,ImportConfigurationBase configuration ,List<ValidationLineStammDaten> stammDatenDiffLines, List<ValidationLineStammDaten> fehlendeStammDatenLines)
		{
			bool bIsInvalid = false;
			// Setze die temporäre IAB-Instanz die bei der Wertermittlung verwendet wird
			_tmpIAB = anlIAB;
			string sValidiere = "Investitionsabzugsbetrag";
			if (_tmpIAB != null)
			{
				// Moves the year-2 to year-4 dates into their proper slots before comparing; this
				// changes this object's properties.
				KorrigiereAnschaffungsRueckgaengigDaten(anlIAB);
				var validationInfo = new ValidationInfoBase();
				bIsInvalid = base.CompareToSoftware(wj, null, configuration, validationInfo);

				foreach (var diffLine in validationInfo.DiffLines)
				{
					var validationLineStammDaten = new ValidationLineStammDaten(wj)
						{
							PruefFeld = String.Format("{0} {1} ({2})",sValidiere, Name, diffLine.GetPruefFeld()),
							ValueSoftware = diffLine.GetValueSoftware(),
							ValueVistaDB = diffLine.GetValueExtern()
						};
					stammDatenDiffLines.Add(validationLineStammDaten);
				}
				// Setze die die temporäre IAB-Instanz wieder auf null
				_tmpIAB = null;
			}
			else
			{
				// No IAB in the software: one missing line carrying the external name is added,
				// and the return value stays false.
				var validationLineStammDaten = new ValidationLineStammDaten(wj)
										{
											ValueSoftware = "nicht vorhanden",
											PruefFeld = sValidiere,
											ValueVistaDB = Name
										};
				fehlendeStammDatenLines.Add(validationLineStammDaten);
			}
			
			return bIsInvalid;
		}

		/// <summary>
		/// Moves one year-2, 3 or 4 date to the slot given by its fiscal-year index plus 1 and
		/// clears the old slot. Example: DatumAnschaffungJahr2 holds a date with index 2, so it
		/// goes to DatumAnschaffungJahr3, replacing its value, and Jahr2 becomes null.
		/// </summary>
		private void KorrigiereDatum(IIab anlIAB,int jahr,bool anschaffung)
		{
			DateTime? datum=null;
			switch (jahr)
			{
				case 2:
					datum = anschaffung ? DatumAnschaffungJahr2 : DatumRueckgaengigJahr2;
					break;
				case 3:
					datum = anschaffung ? DatumAnschaffungJahr3 : DatumRueckgaengigJahr3;
					break;
				case 4:
					datum = anschaffung ? DatumAnschaffungJahr4 : DatumRueckgaengigJahr4;
					break;
			}

			if (datum != null)
			{
				// If jahrSoll is outside 2 to 4, e.g. for a first-year date, no slot takes the
				// date, but the old slot is still cleared.
				int jahrSoll = anlIAB.GetWjIndexByDatum(datum.Value)+1;
				if(jahrSoll!=jahr)
				{
					if(anschaffung)
					{
						switch (jahrSoll)
						{
							case 2:
								DatumAnschaffungJahr2 = datum;
								break;
							case 3:
								DatumAnschaffungJahr3 = datum;
								break;
							case 4:
								DatumAnschaffungJahr4 = datum;
								break;
						}
					}
					else
					{
						switch (jahrSoll)
						{
							case 2:
								DatumRueckgaengigJahr2 = datum;
								break;
							case 3:
								DatumRueckgaengigJahr3 = datum;
								break;
							case 4:
								DatumRueckgaengigJahr4 = datum;
								break;
						}
					}

					if(anschaffung)
					{
						switch (jahr)
						{
							case 2:
								DatumAnschaffungJahr2 = null;
								break;
							case 3:
								DatumAnschaffungJahr3 = null;
								break;
							case 4:
								DatumAnschaffungJahr4 = null;
								break;
						}

					}
					else
					{
						switch (jahr)
						{
							case 2:
								DatumRueckgaengigJahr2 = null;
								break;
							case 3:
								DatumRueckgaengigJahr3 = null;
								break;
							case 4:
								DatumRueckgaengigJahr4 = null;
								break;
						}

					}


				}
			}
		}

		/// <summary>
		/// Reversal dates are corrected before acquisition dates, each for years 2, 3 and 4 in that
		/// order; a date moved to a later slot is checked again on that slot's turn and stays,
		/// since it now matches.
		/// </summary>
		public void KorrigiereAnschaffungsRueckgaengigDaten(IIab anlIAB)
		{
			KorrigiereDatum(anlIAB, 2, false);
			KorrigiereDatum(anlIAB, 3, false);
			KorrigiereDatum(anlIAB, 4, false);
			KorrigiereDatum(anlIAB, 2, true);
			KorrigiereDatum(anlIAB, 3, true);
			KorrigiereDatum(anlIAB, 4, true);
		}
	}
}
