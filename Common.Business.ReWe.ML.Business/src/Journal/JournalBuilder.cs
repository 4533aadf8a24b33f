/*
 * Marks existing bookings of a client's accounting project for upload to machine-learning systems.
 * It does this by writing a journal file per qualifying booking and task into each system's
 * ToUpload directory. BuildCompleteJournal checks that some system needs an initial upload, opens
 * the library under a lock, resolves the Fibu project and hands it to WriteBuchungen. That method
 * walks the accounting years other than opening balances. It keeps bookings that touch a creditor
 * account and carry a loadable document link, then passes each to JournalWriter once per task
 * whose system still needs supply and whose start fits the year.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common.Business.ReWe.ML.Business.Tools;
using Dorrinex.Framework.Base;
using WeldeVia.Definitions;
using WeldeVia.Definitions.Fibu;


namespace Common.Business.ReWe.ML.Business.Journal
{
	public class JournalBuilder
	{
		/// <summary>
		/// Input for one run; the defaults only avoid nulls, so a caller fills MandantIdent and at
		/// least one task before calling BuildCompleteJournal.
		/// </summary>
		public class Properties
		{
			public Tools.SystemStates SystemStates { get; set; } = new Tools.SystemStates();
			public Tools.MandantStates MandantStates { get; set; } = new Tools.MandantStates();
			public Tools.MandantIdent MandantIdent { get; set; } = new Tools.MandantIdent(0, false);
			public IList<JournalBuilderTask> JournalBuilderTasks { get; set; } = new List<JournalBuilderTask>();
		}

		private readonly Properties _properties;

		public JournalBuilder(Properties properties)
		{
			_properties = properties;
		}

		/// <summary>
		/// If any guard fails, the run ends with only the start and end traces: no system needs
		/// supply, or the project is missing, abstract or not a Fibu project.
		/// </summary>
		public void BuildCompleteJournal()
		{
			Static.Trace.TraceInformation("BuildCompleteJournal: Start");
			if (_properties != null)
			{
				if (Common.Business.ReWe.ML.Business.Tools.Tools.HasSystemsSupplyNeededForInitialUpload(_properties.SystemStates, _properties.MandantStates))
				{
					using (IBOLibrary iboLibrary = ResourceConnection.ConnectToLibrary())
					{
						// The lock stays held until every year and booking has been journaled,
						// since WriteBuchungen runs inside it.
						using (iboLibrary.Lock())
						{
							IMandant mandant = iboLibrary.GetMandant(_properties.MandantIdent.MandantenNr, _properties.MandantIdent.IsKanzleiMandant);
							using (IProject project = mandant.GetProject(ProjektSachgebiet.Fibu, 0))
							{
								if (project != null && !project.IsAbstract)
								{
									if (project is IFibuProject fibuProject)
									{
										WriteBuchungen(fibuProject);
									}
								}
							}
						}
					}
				}
			}
			else
			{
				Static.Trace.TraceInformation("JournalOneBuchung: Properties not set!");
			}
			Static.Trace.TraceInformation("BuildCompleteJournal: End");
		}

		private void WriteBuchungen(IFibuProject fibuProject)
		{
			if (fibuProject != null)
			{
				// Progress runs against a maximum of 1000 and advances one step per 100 analysed
				// bookings within a year.
				ProgressEventArgs fibuProgressEventArgs = new ProgressEventArgs("","", "Buchungen für Übertragung vermerken...", 0, 1000);
				// Enumerable.Min throws InvalidOperationException on an empty task list, so at
				// least one task is required.
				DateTime minWjBeginn = _properties.JournalBuilderTasks.Min(m => m.WjBeginn);
				uint analyzedBuchungsCount = 0;
				uint forUploadMarkedBuchungsCount = 0;
				foreach (IWirtschaftsjahr wirtschaftsjahr in fibuProject)
				{
					// Opening-balance years are disposed here because continue skips the Dispose
					// at the end of the loop body.
					if (wirtschaftsjahr.Typ == WirtschaftsjahrTyp.ErföfnungsBilanz)
					{
						wirtschaftsjahr.Dispose();
						continue;
					}

					// Years ending before the earliest task's start are never read; each task
					// filters again below against its own start.
					if (minWjBeginn <= wirtschaftsjahr.Ende)
					{
						using (IBuchungen buchungen = wirtschaftsjahr.GetBuchungen())
						{
							if (buchungen != null)
							{
								// counter restarts for each year, so the progress step fires on
								// each year's 100th, 200th, and later bookings;
								// analyzedBuchungsCount keeps the running total shown in the
								// message.
								int counter = 0;
								foreach (IBuchung buchung in buchungen)
								{
									if (IsBuchungRelevantForMlSystem(wirtschaftsjahr, buchung))
									{
										forUploadMarkedBuchungsCount++;
										// One content object per relevant booking, holding only
										// this booking's Guid and the year's start; the same
										// object is serialized for every matching task.
										JournalWriter.JournalContent journalContent = new JournalWriter.JournalContent()
										{
											MandantIdent = _properties.MandantIdent,
											WjBeginn = wirtschaftsjahr.Beginn
										};
										journalContent.BuchungsIds.Add(buchung.GetCreateBuchungsGuid(true));
										foreach (JournalBuilderTask journalBuilderTask in _properties.JournalBuilderTasks)
										{
											// Each task's system is checked again, so a task whose
											// system no longer needs initial supply gets no file
											// even though the booking qualified.
											if (Tools.Tools.IsSystemSupplyNeededForInitialUpload(_properties.SystemStates, _properties.MandantStates, journalBuilderTask.MachineLearningSystem))
											{
												// Example: a task starting after the year's start
												// but on or before its end still receives that
												// year's bookings; a task starting after the year's
												// end receives none.
												if (journalBuilderTask.WjBeginn <= wirtschaftsjahr.Beginn || journalBuilderTask.WjBeginn <= wirtschaftsjahr.Ende)
												{
													JournalWriter.Write(journalBuilderTask.GetPathFinder(_properties.MandantIdent), buchung, MachineLearningSystemTask.Learn, journalContent);
												}
											}
										}
									}

									counter++;
									analyzedBuchungsCount++;
									if (counter % 100 == 0)
									{
										fibuProgressEventArgs.Message = $"Buchungen aus Wirtschaftsjahr {wirtschaftsjahr.Beginn:d}-{wirtschaftsjahr.Ende:d} für Übertragung vermerken ({forUploadMarkedBuchungsCount} vermerkt/{analyzedBuchungsCount} analysiert";
										fibuProgressEventArgs.Current++;
										ApplicationFactory.Application.OnRaiseProgress(this, fibuProgressEventArgs);
									}

									buchung.Dispose();
								}
							}
						}
					}

					wirtschaftsjahr.Dispose();
				}

				// After the walk, MaxCount is set to 0 and the progress event is raised once more.
				fibuProgressEventArgs.MaxCount = 0;
				ApplicationFactory.Application.OnRaiseProgress(this, fibuProgressEventArgs);
			}
		}

		/// <summary>
		/// IsKreditorBuchung runs first, and &amp;&amp; skips the document-link check when it
		/// fails.
		/// </summary>
		private static bool IsBuchungRelevantForMlSystem(IWirtschaftsjahr wj, IBuchung buchung)
		{
			bool relevantForMachineLearning = false;
			///
			/// ein Buchung ist relevant für die MachineLearningSysteme wenn der Beleg einen ladbaren Scan enthält und es sich um eine Kreditoren Buchung handelt
			///
			if (IsKreditorBuchung( wj, buchung) && HasLoadableBelegFile(buchung))
			{
				relevantForMachineLearning = true;
			}
			return relevantForMachineLearning;
		}

		/// <summary>
		/// True once any link starts with one of the five prefixes, matched case-sensitively; an
		/// empty link list gives false.
		/// </summary>
		private static bool HasLoadableBelegFile(IBuchung buchung)
		{
			/// file kann auch auf ein FibuPro Mandanten oder Teildokument zeigen, daher müssen hier auch die angegebenen Protokolle geprüft werden
			return buchung.Beleglinks.Any(link => link.StartsWith("fileappend://") ||
			                                      link.StartsWith("file://") ||
			                                      link.StartsWith("exec://:ADD:") ||
			                                      link.StartsWith("buchidex://") ||
			                                      link.StartsWith("Akte:UA:"));
		}

		/// <summary>
		/// True if any detail's account or contra account is a creditor account in that year; the
		/// loop stops at the first hit, and a booking with no details gives false.
		/// </summary>
		private static bool IsKreditorBuchung(IWirtschaftsjahr wj, IBuchung buchung)
		{
			bool isKreditorBuchung = false;
			foreach (IBuchungsDetail buchungsDetail in buchung)
			{
				if (wj.IsKreditorKonto(buchungsDetail.KontoNr) || wj.IsKreditorKonto(buchungsDetail.GegenKontoNr))
				{
					isKreditorBuchung = true;
					break;
				}
			}
			return isKreditorBuchung;
		}
	}

	/// <summary>
	/// Pairs a machine-learning system with the accounting-year start from which it receives
	/// bookings, and holds its JournalPathFinder once created.
	/// </summary>
	public class JournalBuilderTask
	{
		private JournalPathFinder _pathFinder;

		public Tools.MachineLearningSystem MachineLearningSystem { get; }
		public DateTime WjBeginn { get; }

		public JournalBuilderTask(Tools.MachineLearningSystem machineLearningSystem, DateTime wjBeginn)
		{
			MachineLearningSystem = machineLearningSystem;
			WjBeginn = wjBeginn;
		}

		/// <summary>
		/// The first call creates and caches the finder; later calls return it unchanged and ignore
		/// their mandantIdent, so one task serves one client.
		/// </summary>
		public JournalPathFinder GetPathFinder(Tools.MandantIdent mandantIdent)
		{
			if (_pathFinder == null)
			{
				_pathFinder = new JournalPathFinder(MachineLearningSystem, mandantIdent);
			}
			return _pathFinder;
		}
	}
}
