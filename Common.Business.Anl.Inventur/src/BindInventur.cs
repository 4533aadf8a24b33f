/*
 * Builds a stock-take comparison for one financial year by matching each fixed asset against the
 * entries recorded in its stock-takes, then writes accepted differences back to the assets. The
 * constructor first indexes all assets by a composite account/number key and by inventory number.
 * It then walks every stock-take entry and removes each matched asset from the key index, so
 * whatever is left becomes the not-captured list. WgActionAll, WgAction and WgNeuanlage each open
 * a connection with worker.BeginConnection and close it in a finally block, and WgActionAll calls
 * WgAction for each accepted change. Progress goes through OnRaiseProgress, and setting MaxCount
 * to 0 ends a progress phase.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dorrinex.Framework.Base;
using WeldeVia.Definitions.Anl;

namespace Common.Business.Anl.Inventur
{
	public class BindInventur
	{
		/// <summary>
		/// Selects the field WgAction copies from the stock-take onto the asset; VollabgangGUI
		/// opens a movement-entry screen through a link instead of setting a field.
		/// </summary>
		public enum WgActionType
		{
			Standort = 0,
			Inventarnummer = 1,
			Menge = 2,
			VollabgangGUI = 3
		}

		/// <summary>
		/// Status einer Inventur in der Inventurdatei der App
		/// </summary>
		public enum InventurStatusEnum
		{
			Offen,
			Übermittelt
		}

		/// <summary>
		/// Copied from the financial year start; WgAction passes it to SetStandort as the date the
		/// new location applies from.
		/// </summary>
		public DateTime WjBeginn { get; set; }

		/// <summary>
		/// An entry that matched an asset and also has no-label data is placed both here and in
		/// WgOhneEtikett.
		/// </summary>
		public List<BindInventurEntry> ErfassteWg { get; set; }
		public List<BindInventurEntry> WgOhneEtikett { get; set; }
		/// <summary>
		/// Filled only with assets that no stock-take entry matched, each flagged
		/// IsNichtInAppErfasst and given status NichtErfasst.
		/// </summary>
		public List<BindInventurEntry> NichtErfassteWg { get; set; }

		public String Name { get; set; }

		public BindInventur
		(
			IAnlWirtschaftsjahr wj,
			Worker worker
		)
		{
			WjBeginn = wj.Beginn;

			// Both indexes keep only the first asset seen for a duplicate key or inventory number;
			// assets with an empty inventory number go only into the key index.
			Dictionary<String, IWirtschaftsgut> forFind_nummer_wg = new Dictionary<string, IWirtschaftsgut>();
			Dictionary<String, IWirtschaftsgut> forFind_inventarnr_wg = new Dictionary<string, IWirtschaftsgut>();
			ProgressEventArgs progress = new ProgressEventArgs("", "", "Wirtschaftsgüter laden...");
			// The first report is raised before Current is incremented, so a year with 3 assets
			// reports 0 through 2 against a MaxCount of 4.
			progress.MaxCount = wj.WirtschaftsgutVerwaltung.GetAnzahl() + 1;
			foreach (IWirtschaftsgut wg in wj.WirtschaftsgutVerwaltung)
			{
				ApplicationFactory.Application.OnRaiseProgress(this, progress);
				progress.Current++;
				
				var key = GenerateWgKey(wg.FibuKonto, wg.Nummer, wg.ZusatzNummer);
				if (!forFind_nummer_wg.ContainsKey(key))
				{
					forFind_nummer_wg.Add(key, wg);
				}

				var inventarnr = wg.StammDaten.GetInventarNummer();
				if (!String.IsNullOrEmpty(inventarnr))
				{
					if (!forFind_inventarnr_wg.ContainsKey(inventarnr))
					{
						forFind_inventarnr_wg.Add(inventarnr, wg);
					}
				}
			}

			progress.MaxCount = 0;
			ApplicationFactory.Application.OnRaiseProgress(this, progress);

			ErfassteWg = new List<BindInventurEntry>();
			WgOhneEtikett = new List<BindInventurEntry>();
			NichtErfassteWg = new List<BindInventurEntry>();
			// Created lazily and stays null when no entry has status Mehrfachzuordnung, which the
			// note-merging step checks for.
			var wgMehrfachZuordnung = null as Dictionary<String, List<BindInventurEntry>>;

			var inventurVerwaltung = wj.GetInventurVerwaltung();
			if (inventurVerwaltung != null)
			{
				foreach (IAnlInventur inv in inventurVerwaltung)
				{
					//== Wg-Zeilen Combos zur Auswahl zusammenstellen.
					var wgOESList = inv.GetWgListOhneEtikett() as List<IAnlInventurWgOhneEtikett>;

					progress = new ProgressEventArgs("", "",
						String.Format("Lade {0}...", inv.GetBezeichnung()));
					progress.MaxCount = inv.Count() + 1;
					progress.Current = 0;
					ApplicationFactory.Application.OnRaiseProgress(this, progress);

					foreach (IAnlInventurEintrag entry in inv)
					{
						ApplicationFactory.Application.OnRaiseProgress(this, progress);
						progress.Current++;

						// Multiple-assignment entries are not matched here; they are grouped under
						// their composite key, and only their notes are used later, on the
						// unmatched asset with that key.
						if (entry.GetStatus() == InventurEintragStatusEnum.Mehrfachzuordnung)
						{
							//Mehrfachzuordnung sammeln und später verarbeiten, wenn feststeht zu welchem WG sie gehören.
							var nummerKey = GenerateWgKey(entry.GetFibukonto(), entry.GetAnlagennummer(), entry.GetZusatznummer());
							if (wgMehrfachZuordnung == null)
							{
								wgMehrfachZuordnung = new Dictionary<String, List<BindInventurEntry>>();
							}
							List<BindInventurEntry> wgMehrfachZuordnungEntries = null;
							if (!wgMehrfachZuordnung.TryGetValue(nummerKey, out wgMehrfachZuordnungEntries))
							{
								wgMehrfachZuordnungEntries = new List<BindInventurEntry>();
								wgMehrfachZuordnung.Add(nummerKey, wgMehrfachZuordnungEntries);
							}
							wgMehrfachZuordnungEntries.Add(new BindInventurEntry(inv, entry, wj, null, null, worker));
						}
						else
						{
							var nummerKey = GenerateWgKey(entry.GetFibukonto(), entry.GetAnlagennummer(), entry.GetZusatznummer());
							var found = false;
							IWirtschaftsgut wg;
							// Matching runs by composite key first, then by inventory number, then
							// by the stored assigned asset ID. Only the first two remove the asset
							// from the index and add to ErfassteWg; the ID path just supplies wg
							// and found for the no-label step.
							if (forFind_nummer_wg.TryGetValue(nummerKey, out wg))
							{
								found = true;
								forFind_nummer_wg.Remove(nummerKey);

								var bindEntry = new BindInventurEntry(inv, entry, wj, wg, null, worker);
								ErfassteWg.Add(bindEntry);
							}
							else if (forFind_inventarnr_wg.TryGetValue(entry.GetInventarnummer(), out wg))
							{
								found = true;

								// The asset's own key is rebuilt because the entry's key did not
								// match it; removing the entry's key would leave the asset in the
								// index and list it as not captured.
								var _nummerKey = GenerateWgKey(wg.FibuKonto, wg.Nummer, wg.ZusatzNummer);
								forFind_nummer_wg.Remove(_nummerKey);

								var bindEntry = new BindInventurEntry(inv, entry, wj, wg, null, worker);
								ErfassteWg.Add(bindEntry);
							}
							else
							{
								var wgKey = entry.GetZugeordnetesWgId();
								// An ID of 0 means no assigned asset, so wg stays null from the
								// failed lookups above.
								if (wgKey != 0)
								{
									wg = wj.WirtschaftsgutVerwaltung.FindWirtschaftsgutByID(wgKey, 0);
									if (wg != null)
									{
										found = true;
									}
								}
							}
							// If a no-label record shares this entry's key, the entry is listed in
							// WgOhneEtikett even when wg is null; removing the asset's key also
							// covers an asset found only by assigned ID.
							if (wgOESList != null)
							{
								//Nach Wg ohne Inventuretikett Daten suchen.
								IAnlInventurWgOhneEtikett wgOES = null;
								var eintragKey = entry.GetEintragKey();
								wgOES = wgOESList.Find(iterWg => iterWg.GetInventurEintragKey() == eintragKey);
								if (wgOES != null)
								{
									var bindEntry = new BindInventurEntry(inv, entry, wj,
										wg, wgOES, worker);
									//Wenn vorangehend das WG aus inventur gefunden wurde als autmatisch erfasst anzeigen.
									bindEntry.IsDorrinexErfasst = found;

									WgOhneEtikett.Add(bindEntry);

									if (wg != null)
									{
										forFind_nummer_wg.Remove(GenerateWgKey(wg.FibuKonto, wg.Nummer, wg.ZusatzNummer));
									}

								}
							}

						}
					}

					progress.MaxCount = 0;
					ApplicationFactory.Application.OnRaiseProgress(this, progress);
				}
			}

			//Nicht gefundene Wg-
			// Without a stock-take manager there is no default stock-take to list them in.
			if (inventurVerwaltung == null)
				return;
			// Every asset still in the index gets an entry built from the default stock-take,
			// looked up by account, number and additional number.
			foreach (var wg in forFind_nummer_wg.Values)
			{
				var inventureintrag = wj.GetInventurVerwaltung().DefaultInventur.Find(wg.FibuKonto, wg.Nummer, wg.ZusatzNummer);

				var bindEntry = new BindInventurEntry(wj.GetInventurVerwaltung().DefaultInventur,
					inventureintrag, wj, wg, null, worker);

				//Inventurnotiz übernehmen.
				List<BindInventurEntry> wgMehrfachZuordnungEntries = null;
				// Notes from multiple-assignment entries with the same key are joined with CRLF,
				// each prefixed "employee: " when both note and employee are non-blank. Starting
				// from an empty note, notes "A" by X and "B" with no employee give "X: A\r\nB".
				if (wgMehrfachZuordnung != null &&
					wgMehrfachZuordnung.TryGetValue(GenerateWgKey(wg.FibuKonto, wg.Nummer, wg.ZusatzNummer), out wgMehrfachZuordnungEntries))
				{
					foreach (BindInventurEntry iterWgMehrfachZuordnungEntriy in wgMehrfachZuordnungEntries)
					{
						if (!String.IsNullOrEmpty(bindEntry.InventurNotiz))
						{
							bindEntry.InventurNotiz += "\r\n";
						}
						if (!String.IsNullOrWhiteSpace(iterWgMehrfachZuordnungEntriy.InventurNotiz)
							&& !String.IsNullOrWhiteSpace(iterWgMehrfachZuordnungEntriy.Mitarbeiter))
						{
							bindEntry.InventurNotiz += iterWgMehrfachZuordnungEntriy.Mitarbeiter;
							bindEntry.InventurNotiz += ": ";
						}
						bindEntry.InventurNotiz += iterWgMehrfachZuordnungEntriy.InventurNotiz;
					}
				}

				bindEntry.IsNichtInAppErfasst = true;
				NichtErfassteWg.Add(bindEntry);
				bindEntry.InvStatus = BindInventurEntry.InventurStatusEnum.NichtErfasst;
			}
		}

		/// <summary>
		/// Shared by assets and entries, so both sides must format identically; account 4800,
		/// number 12, additional number 0 give "4800-12/0".
		/// </summary>
		private String GenerateWgKey(UInt64 fibuKonto, UInt64 anlNummer, UInt64 zusatznummer)
		{
			return String.Format("{0}-{1}/{2}", fibuKonto, anlNummer, zusatznummer);
		}

		/// <summary>
		/// Applies location, inventory number and quantity, in that order, to each entry; every
		/// step runs only if the previous one succeeded. wgCount counts entries with any applied
		/// field and entryCount counts checked-flag changes. Returns false when the connection
		/// cannot begin or the list is empty, because succ starts false.
		/// </summary>
		public bool WgActionAll(List<BindInventurEntry> entryList, Worker worker, out int wgCount, out int entryCount)
		{
			wgCount = 0;
			entryCount = 0;

			bool succ = false;
			ProgressEventArgs progress = new ProgressEventArgs("", "",
				"Aktualisiere Wirtschaftsgüter...", 0, entryList.Count + 1);
			if (worker.BeginConnection())
			{
				try
				{
					var invVerwaltung = worker.GetWirtschaftsjahr().GetInventurVerwaltung();

					foreach (var entry in entryList)
					{
						ApplicationFactory.Application.OnRaiseProgress(this, progress);
						progress.Current++;

						// Reset for each entry so that an entry with nothing to apply still counts
						// as successful.
						succ = true;
						var locChanges = false;

						if (succ && entry.StandortUebernehmen && entry.IsStandortDiff())
						{
							succ = WgAction(entry, worker, WgActionType.Standort);
							locChanges = true;
						}
						if (succ && entry.InventarnummerUebernehmen && entry.IsInventarnummerDiff())
						{
							succ = WgAction(entry, worker, WgActionType.Inventarnummer);
							locChanges = true;
						}
						if (succ && entry.MengeUebernehmen && entry.IsMengeDiff())
						{
							succ = WgAction(entry, worker, WgActionType.Menge);
							locChanges = true;
						}

						if (locChanges)
						{
							wgCount++;
						}
						// The checked flag is written to the stored stock-take entry. A missing
						// entry is created with additional number 0, but only when account and
						// asset number are both above 0; otherwise this throws. The local flag is
						// updated even when the stock-take is not found.
						if (succ && entry.MarkedGeprueft != entry.Geprueft)
						{
							var inv = invVerwaltung.Find(entry.DorrinexInventurId);
							if (inv != null)
							{

								var fiKonto = entry.DorrinexFibukonto;
								var anlNummer = entry.DorrinexAnlNummer;

								var invEntry = inv.FindByKey(entry.Key);
								if (invEntry == null)
								{
									//Bedigung anlegen von Eintrage
									if ((fiKonto > 0) && (anlNummer > 0))
									{
										if (inv.CreateEintrag(out invEntry) == 0)
										{
											invEntry.SetFibukonto(fiKonto);
											invEntry.SetAnlagennummer(anlNummer);
											invEntry.SetZusatznummer(0);
										}
									}
									else
									{
										throw new Exception("Kein Fibukonto und Anlagennummer");
									}
								}

								if (invEntry != null)
								{
									invEntry.SetGeprueft(entry.MarkedGeprueft);
								}
							}

							entry.Geprueft = entry.MarkedGeprueft;
							entryCount++;
						}

						// The progress phase is closed before throwing; the finally block still
						// ends the connection.
						if (!succ)
						{
							progress.MaxCount = 0;
							ApplicationFactory.Application.OnRaiseProgress(this, progress);
							throw new Exception(String.Format("Beim Bearbeiten des Wirtschaftsgut {0}-{1} ist ein Fehler aufgetreten",
								entry.DorrinexFibukonto, entry.DorrinexAnlagennummer));
						}
					}
				}
				finally
				{
					worker.EndConnection();
					progress.MaxCount = 0;
					ApplicationFactory.Application.OnRaiseProgress(this, progress);
				}
			}
			return succ;
		}

		/// <summary>
		/// Passes the entry's data as ten '?'-separated parameters to HandleLink. If the link is
		/// handled, it reloads the stock-take entry, its assigned asset and its no-label record,
		/// and refreshes the bound entry. Always returns true, including when the link is not
		/// handled or a lookup finds nothing.
		/// </summary>
		public bool WgNeuanlage(BindInventurEntry entry, Worker worker)
		{
			var link = String.Format(@"dorrinex://?Anl?StarteWgErfassen" +
				@"?mandant={0}" +
				@"?fibukonto={1}" +
				@"?anlagennummer={2}" +
				@"?zusatznummer={3}" +
				@"?bezeichnung={4}" +
				@"?standort={5}" +
				@"?inventarnummer={6}" +
				@"?menge={7}" +
				@"?inventurid={8}" +
				@"?inventureintragkey={9}"
				, worker.MandantNr //0
				, entry.DorrinexFibukonto //1
				, entry.DorrinexAnlNummer //2
				, entry.DorrinexZusatzNummer //3
				, entry.DorrinexBezeichnung //4
				, entry.InventurStandortNummer //5 
				, entry.DorrinexInventarnummer //6
				, entry.InventurMenge //7
				, entry.DorrinexInventurId //8
				, entry.Key //9
				);

			if (ApplicationFactory.Application.HandleLink(link))
			{
				if (worker.BeginConnection())
				{
					try
					{
						var wj = worker.GetWirtschaftsjahr();
						if (wj != null)
						{
							var inv = wj.GetInventurVerwaltung().Find(entry.DorrinexInventurId);
							if (inv != null)
							{
								var invEntry = inv.FindByKey(entry.Key);
								if (invEntry != null)
								{
									var wg = wj.WirtschaftsgutVerwaltung.FindWirtschaftsgutByID(invEntry.GetZugeordnetesWgId(), 0);
									if (wg != null)
									{
										var wgOES = inv.GetWgListOhneEtikett()
											.Where(iter => iter.GetInventurEintragKey() == invEntry.GetEintragKey())
											.FirstOrDefault();
										entry.RefreshData(wj, wg, wgOES, invEntry, worker);
									}
								}
							}
						}
					}
					finally
					{
						worker.EndConnection();
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Locks the asset with BeginUpdate, where 0 means success, and throws if it is locked.
		/// Returns false when the connection fails, the asset is not found or the setter returns
		/// non-zero.
		/// </summary>
		public bool WgAction(BindInventurEntry entry, Worker worker, WgActionType action)
		{
			bool succ = false;
			if (worker.BeginConnection())
			{
				try
				{
					var wg = worker.FindWirtschaftsgut(entry);
					if (wg != null)
					{
						if (wg.BeginUpdate() == 0)
						{
							int returnCode = -1;
							switch (action)
							{
								case WgActionType.Inventarnummer:
									returnCode = wg.StammDaten.SetInventarNummer(entry.InventurInventarnummer);
									// Each accept flag is cleared whatever the setter returns, so
									// a failed field is not retried by a later WgActionAll.
									entry.InventarnummerUebernehmen = false;
									break;
								case WgActionType.Standort:
									returnCode = wg.StammDaten.SetStandort(entry.InventurStandortNummer, WjBeginn);
									entry.StandortUebernehmen = false;
									break;
								case WgActionType.Menge:
									returnCode = wg.StammDaten.SetMenge(entry.InventurMenge);
									entry.MengeUebernehmen = false;
									break;
								// The return code becomes 0 only when the link is handled; no
								// accept flag is touched for this action.
								case WgActionType.VollabgangGUI:
									//starte Bewegung erfassen
									var link = String.Format(@"dorrinex://?Anl?StarteBewegungErfassen?mandant={0}?fibukonto={1}?anlagennummer={2}?zusatznummer={3}?custombuschllist=7,6", worker.GetMandant().MandantNr, wg.FibuKonto, wg.Nummer, wg.ZusatzNummer);
									if (ApplicationFactory.Application.HandleLink(link))
									{
										returnCode = 0;
									}
									break;
							}
							// The entry is refreshed only on success, but CommitUpdate runs either
							// way, so the lock taken by BeginUpdate is always released.
							if (returnCode == 0)
							{
								entry.RefreshDorrinexData(wg, worker.GetWirtschaftsjahr(), worker);
								succ = true;
							}
							wg.CommitUpdate();
						}
						else
						{
							throw new Exception("Wirtschaftsgut konnte nicht gesperrt werden.");
						}
					}
				}
				finally
				{
					worker.EndConnection();
				}
			}
			return succ;
		}
	}
}
