/*
 * Writes journal files for a single booking at booking time, one per machine-learning system and
 * task that the system and client states call for. Journal builds a content object with the
 * client, the accounting-year start and the booking Guid. It then asks
 * GetMachineLearningSystemsSupplyNeededWhenBooking for system/task pairs and passes each pair to
 * JournalWriter with a new JournalPathFinder. An empty pair list writes no file.
 */
using System;
using System.Collections.Generic;
using Common.Business.ReWe.ML.Business.Tools;
using WeldeVia.Definitions.Fibu;

namespace Common.Business.ReWe.ML.Business.Journal
{
	internal class JournalOneBuchung
	{
		internal class Properties
		{
			public MandantIdent MandantIdent { get; set; } = new MandantIdent(0, false);
			public DateTime WjBeginn { get; set; } = DateTime.MinValue;
			/// <summary>
			/// Left at Guid.Empty, JournalWriter.Write traces and writes nothing for any pair.
			/// </summary>
			public Guid BuchungsId { get; set; } = Guid.Empty;
			public BuchungsherkunftDetail BuchungsherkunftStufe1 { get; set; }
		}

		private readonly Properties _properties;

		internal JournalOneBuchung(Properties properties)
		{
			_properties = properties;
		}

		internal void Journal()
		{
			Static.Trace.TraceInformation("JournalOneBuchung: Start");
			if (_properties != null)
			{
				var journalContent = new JournalWriter.JournalContent
				{
					MandantIdent = _properties.MandantIdent,
					WjBeginn = _properties.WjBeginn
				};
				journalContent.BuchungsIds.Add(_properties.BuchungsId);
				IList<Tuple<Tools.MachineLearningSystem, MachineLearningSystemTask>> machineLearningSystemsSupplyNeededWhenBooking = GetMachineLearningSystemsSupplyNeededWhenBooking();
				foreach (Tuple<Tools.MachineLearningSystem, MachineLearningSystemTask> machineLearningSystemTuple in machineLearningSystemsSupplyNeededWhenBooking)
				{
					// A Predict pair and its added Learn pair both go to the same ToUpload
					// directory under the same Guid, each with the extension
					// GetJournalFileExtension returns for its task.
					JournalWriter.Write(new JournalPathFinder(machineLearningSystemTuple.Item1, _properties.MandantIdent), _properties.BuchungsId, machineLearningSystemTuple.Item2, journalContent);
				}
			}
			else
			{
				Static.Trace.TraceInformation("JournalOneBuchung: Properties not set!");
			}
			Static.Trace.TraceInformation("JournalOneBuchung: End");
		}

		/// <summary>
		/// A system yields pairs only if all of these hold: both state sets load, both of its
		/// states exist, the client's supply is Active, the effective phase is one of the three
		/// below, and supply started no later than this booking's year. If either state set is
		/// missing, the list is empty.
		/// </summary>
		private IList<Tuple<Tools.MachineLearningSystem, MachineLearningSystemTask>> GetMachineLearningSystemsSupplyNeededWhenBooking()
		{
			IList<Tuple<Tools.MachineLearningSystem, MachineLearningSystemTask>> mandantMachineLearningSystemsWithTask = new List<Tuple<Tools.MachineLearningSystem, MachineLearningSystemTask>>();
			SystemStates systemstates = SystemStates.GetSystemStates();
			MandantStates mandantStates = MandantStates.GetMandantStates(_properties.MandantIdent);
			if (systemstates != null && mandantStates != null)
			{
				foreach (Tools.MachineLearningSystem machineLearningsystem in Tools.Tools.GetAvailableMachineLearningSystems())
				{
					MandantStates.State mandantState = mandantStates.GetSystemState(machineLearningsystem);
					SystemStates.State systemState = systemstates.GetSystemState(machineLearningsystem);
					if (mandantState != null && systemState != null && mandantState.SupplyState == MandantSupplyState.Active)
					{
						SystemPhase effektivePhase = Tools.Tools.GetEffektivePhase(mandantState.MandantPhase, systemState.SystemPhase);
						if (effektivePhase == SystemPhase.Learn || effektivePhase == SystemPhase.PredictAndValidate || effektivePhase == SystemPhase.PredictAndBook)
						{
							// A client supplied only from a later year than this booking's year
							// gets nothing for this system.
							if (mandantState.SupplySinceWjBeginn <= _properties.WjBeginn)
							{
								// Phase maps to task as follows: Learn gives Learn,
								// PredictAndValidate gives Predict plus Learn, and PredictAndBook
								// gives Correct only for a customer correction. Any other origin
								// leaves Undefined and skips the system. Example:
								// PredictAndValidate yields two pairs, while PredictAndBook with a
								// non-correction origin yields none.
								MachineLearningSystemTask task = MachineLearningSystemTask.Undefined;
								if (effektivePhase == SystemPhase.Learn)
								{
									task = MachineLearningSystemTask.Learn;
								}
								else if (effektivePhase == SystemPhase.PredictAndValidate)
								{
									task = MachineLearningSystemTask.Predict;
								}
								else if (effektivePhase == SystemPhase.PredictAndBook && _properties.BuchungsherkunftStufe1 == BuchungsherkunftDetail.CustomerCorrection)
								{
									task = MachineLearningSystemTask.Correct;
								}

								if (task != MachineLearningSystemTask.Undefined)
								{
									mandantMachineLearningSystemsWithTask.Add(new Tuple<Tools.MachineLearningSystem, MachineLearningSystemTask>(machineLearningsystem, task));
									if (task == MachineLearningSystemTask.Predict)
									{
										//wenn der Task Predict ist, also Validiert wird, dann parallel auch noch einen Learn Task hinzufügen. Mit diesem soll die Datenbasis für die Validierung gelernt werden und es schon früher in den PredictAndValidation Modus zu schalten. Sonst dauert das bei den Systemen zu lange!
										mandantMachineLearningSystemsWithTask.Add(new Tuple<Tools.MachineLearningSystem, MachineLearningSystemTask>(machineLearningsystem, MachineLearningSystemTask.Learn));
									}
								}
							}
						}
					}
				}
			}
			return mandantMachineLearningSystemsWithTask;
		}
	}
}
