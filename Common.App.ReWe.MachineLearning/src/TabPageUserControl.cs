/*
 * Shows one mandant's data-supply state for one machine-learning system, with two monthly quality
 * charts: one for the mandant and one across all mandants. MandantStates and MlSystem must be set
 * before Load, because the Load handler reads the state through them without a null check;
 * StatisticAccess is optional there. Load fills the toggle, date box and phase combo from the
 * state object and binds the charts. The toggle and combo handlers then change that same object,
 * persist it with MandantStates.Write and refresh the controls. Ctrl-clicking the two labels
 * reprocesses the JSON files downloaded for the mandant.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Common.Business.Global.QueueWatcher;
using Common.Business.ReWe.ML.Business.Download.Api;
using Common.Business.ReWe.ML.Business.Journal;
using Common.Business.ReWe.ML.Business.Statistic;
using Common.Business.ReWe.ML.Business.Tools;
using DevExpress.Utils;
using DevExpress.XtraCharts;
using DevExpress.XtraEditors;

namespace Common.App.ReWe.MachineLearning
{
	public partial class TabPageUserControl : XtraUserControl
	{
		public MandantIdent MandantIdent { get; set; }
		public MachineLearningSystem MlSystem { get; set; }
		public StatisticAccess StatisticAccess { get; set; }
		/// <summary>
		/// Both series are cached by Load and reloaded by the Ctrl-click on the phase label.
		/// </summary>
		private QualitySeries _qualitySeriesSystem;
		private QualitySeries _qualitySeriesMandant;
		public MandantStates MandantStates { get; set; }
		public SystemStates SystemStates { get; set; }

		/// <summary>
		/// Set just before the code itself switches the toggle back off, so that the resulting
		/// Toggled call is swallowed and clears the flag again.
		/// </summary>
		private bool _toggleSwitchMandantStateToggledFromWithinMessage;

		public TabPageUserControl()
		{
			InitializeComponent();
		}

		/// <summary>
		/// If GetSystemState returns null, the toggle, date box and combo keep their designer
		/// defaults, and only the charts are filled.
		/// </summary>
		private void TabPageUserControl_Load(object sender, EventArgs e)
		{
			var state = MandantStates.GetSystemState(MlSystem);
			if (state != null)
			{
				// Replaces the designer placeholder text with the start date formatted as
				// day.month.four-digit year.
				textEditSupplySinceWjBeginn.Text = $"{state.SupplySinceWjBeginn:dd.MM.yyyy}";
				switch (state.SupplyState)
				{
					case MandantSupplyState.NotSupplied:
						// If setting IsOn raises Toggled here, the handler finds the switch
						// already matching the state in every case and writes nothing.
						toggleSwitchMandantState.IsOn = false;
						toggleSwitchMandantState.Properties.OffText = "Aus";
						break;
					case MandantSupplyState.Active:
						toggleSwitchMandantState.IsOn = true;
						toggleSwitchMandantState.Properties.OffText = "Aktiv";
						break;
					case MandantSupplyState.Inactive:
						toggleSwitchMandantState.IsOn = false;
						toggleSwitchMandantState.Properties.OffText = "Inaktiv";
						break;
					default:
						throw new ArgumentOutOfRangeException();
				}

				RefreshToggleSwitchText(state.SupplyState);
				RefreshMandantPhaseControl(state.MandantPhase);
			}

			if (StatisticAccess != null)
			{
				_qualitySeriesMandant = StatisticAccess.ReadMandantStatistics(MlSystem, MandantIdent);
				CustomizeChartControl(chartControlMandant, _qualitySeriesMandant);
				_qualitySeriesSystem = StatisticAccess.ReadSystemStatistics(MlSystem);
				// With no system-wide months, only the mandant panel stays visible; the system
				// chart is still passed on and gets hidden there.
				if (_qualitySeriesSystem.MonthlyQualities.Count == 0)
				{
					splitContainerControl.PanelVisibility = SplitPanelVisibility.Panel1;
				}

				CustomizeChartControl(chartControlSystem, _qualitySeriesSystem);
			}
		}

		/// <summary>
		/// Only the OffText changes per state; any enum value not listed throws.
		/// </summary>
		private void RefreshToggleSwitchText(MandantSupplyState supplyState)
		{
			switch (supplyState)
			{
				case MandantSupplyState.NotSupplied:
					toggleSwitchMandantState.Properties.OffText = "Aus";
					break;
				case MandantSupplyState.Active:
					toggleSwitchMandantState.Properties.OffText = "Aktiv";
					break;
				case MandantSupplyState.Inactive:
					toggleSwitchMandantState.Properties.OffText = "Inaktiv";
					break;
				default:
					throw new ArgumentOutOfRangeException();
			}
		}

		/// <summary>
		/// Rebuilds the combo from the phases reachable from the given one. Item i of the combo is
		/// the display text (Item2) of entry i of the list, and the SelectedIndexChanged handler
		/// relies on this order to map an index back to a phase.
		/// </summary>
		private void RefreshMandantPhaseControl(MandantPhase mandantPhase)
		{
			var possibleMlPhaseEnumeration = Tools.GetPossibleMandantPhases(mandantPhase);
			comboBoxMandantPhase.Properties.Items.Clear();
			possibleMlPhaseEnumeration.ForEach(t => { comboBoxMandantPhase.Properties.Items.Add(t.Item2); });

			comboBoxMandantPhase.SelectedItem =
				Tools.GetMachineLearningSystemPhase(mandantPhase, SystemPhase.PredictAndBook);
			comboBoxMandantPhase.ToolTip =
				Tools.GetMachineLearningSystemPhaseVerbose(mandantPhase, SystemPhase.PredictAndBook);
			// Only enable if entries are available.
			comboBoxMandantPhase.Enabled = possibleMlPhaseEnumeration.Count != 0;
		}

		/// <summary>
		/// An empty series hides the chart. Otherwise, for charts with at least two series, it
		/// rebinds to a new BindingList over the months and switches the X axis to a manual monthly
		/// date scale. The designer binding source is then no longer used by that chart.
		/// </summary>
		private static void CustomizeChartControl(ChartControl chartControl, QualitySeries qualitySeries)
		{
			if (qualitySeries.MonthlyQualities.Count != 0)
			{
				if (chartControl.Series.Count >= 2)
				{
					foreach (Series series in chartControl.Series)
					{
						series.ArgumentScaleType = ScaleType.DateTime;
					}

					chartControl.DataSource = new BindingList<MonthlyQuality>(qualitySeries.MonthlyQualities);
					if (chartControl.Diagram is XYDiagram diagram)
					{
						diagram.AxisX.DateTimeScaleOptions.ScaleMode = ScaleMode.Manual;
						diagram.AxisX.DateTimeScaleOptions.MeasureUnit = DateTimeMeasureUnit.Month;
						diagram.AxisX.DateTimeScaleOptions.GridAlignment = DateTimeGridAlignment.Month;
						// With more than 12 months the initial window is the newest month and the
						// 12 months before it. For example, with 18 months of data the 5 oldest
						// fall outside the window and are reached by scrolling or zooming.
						if (qualitySeries.MonthlyQualities.Count > 12)
						{
							var maxDate =
								qualitySeries.MonthlyQualities.Max(p => p.MonthYear);
							var minDate = maxDate.AddMonths(-12);
							diagram.AxisX.VisualRange.Auto = false;
							diagram.AxisX.VisualRange.SetMinMaxValues(minDate, maxDate);
						}

						diagram.EnableAxisXZooming = true;
						diagram.ZoomingOptions.UseKeyboard = true;
						diagram.ZoomingOptions.UseKeyboardWithMouse = true;
						diagram.ZoomingOptions.UseMouseWheel = true;
						// Lets the Y range follow the points in the visible X range, so older high
						// bars outside the window do not flatten the visible ones.
						diagram.DependentAxesYRange = DefaultBoolean.True;
					}

					chartControl.RefreshData();
				}
			}
			else
			{
				chartControl.Visible = false;
			}
		}

		/// <summary>
		/// Maps each user flip against the stored supply state. NotSupplied switched on asks for
		/// confirmation and then starts supply; declining turns the switch back off. Active
		/// switched off becomes Inactive, and Inactive switched on becomes Active. Any other
		/// combination writes nothing, and the controls are refreshed in every case.
		/// </summary>
		private void toggleSwitchMandantState_Toggled(object sender, EventArgs e)
		{
			if (sender is ToggleSwitch toggleSwitch)
			{
				if (_toggleSwitchMandantStateToggledFromWithinMessage == false)
				{
					var state = MandantStates.GetSystemState(MlSystem);
					if (state != null)
					{
						switch (state.SupplyState)
						{
							case MandantSupplyState.NotSupplied:
								if (toggleSwitch.IsOn)
								{
									if (DialogResult.Yes == MessageBox.Show("Sollen die Buchungen ab dem " + textEditSupplySinceWjBeginn.Text + " an das Machine-Learning-System übertragen werden?\r\nDies kann in Abhängigkeit der Buchungszahl einige Zeit in Anspruch nehmen.", "Machine-Learning-Dashboard", MessageBoxButtons.YesNo, MessageBoxIcon.Question))
									{
										// The state is set to Active/Learn before the
										// builder runs, because the builder receives
										// MandantStates. It is written only after the complete
										// journal has been built, on the UI thread.
										state.SupplyState = MandantSupplyState.Active;
										state.MandantPhase = MandantPhase.Learn;
										var properties = new JournalBuilder.Properties
											{ MandantIdent = MandantIdent, SystemStates = SystemStates, MandantStates = MandantStates };
										var journalBuilderTask =
											new JournalBuilderTask(MlSystem, state.SupplySinceWjBeginn);
										properties.JournalBuilderTasks.Add(journalBuilderTask);
										var builder = new JournalBuilder(properties);
										// The journal is built synchronously on the UI thread. If
										// it throws, Write below is skipped, while the in-memory
										// state already reads Active/Learn.
										builder.BuildCompleteJournal();
										MandantStates.Write();
									}
									else
									{
										_toggleSwitchMandantStateToggledFromWithinMessage = true;
										toggleSwitchMandantState.IsOn = false;
									}
								}

								break;
							case MandantSupplyState.Active:
								if (toggleSwitch.IsOn == false)
								{
									state.SupplyState = MandantSupplyState.Inactive;
									MandantStates.Write();
								}

								break;
							case MandantSupplyState.Inactive:
								if (toggleSwitch.IsOn)
								{
									state.SupplyState = MandantSupplyState.Active;
									MandantStates.Write();
								}

								break;
							default:
								throw new ArgumentOutOfRangeException();
						}

						RefreshToggleSwitchText(state.SupplyState);
						// The phase may now be Learn, so the combo entries are rebuilt.
						RefreshMandantPhaseControl(state.MandantPhase);
					}
				}
				else
				{
					_toggleSwitchMandantStateToggledFromWithinMessage = false;
				}
			}
		}

		/// <summary>
		/// Wired to both charts by the designer. It replaces a stacked-bar label with a percentage
		/// taken from the point's MonthlyQuality. Stack group "0" uses the Ml percentages and group
		/// "1" the Sba ones. A series name containing "korrekt" picks the successful value, and any
		/// other name the incorrect one. For example, "falsch vorgeschlagen" with
		/// IncorrectValidatedMlBuchungenPercent 12 is labelled "12%".
		/// </summary>
		private void chartControlSystem_CustomDrawSeriesPoint(object sender, CustomDrawSeriesPointEventArgs e)
		{
			if (e != null && e.Series != null && e.Series.View != null)
			{
				var isSbaChart =
					e.Series.View as SideBySideStackedBarSeriesView;
				if (isSbaChart != null)
				{
					if (e.SeriesPoint.Tag is MonthlyQuality monthlyQuality)
					{
						if ((string) isSbaChart.StackedGroup == "0")
						{
							e.LabelText = (e.Series.Name.Contains("korrekt") ? $"{monthlyQuality.SuccessfullyValidatedMlBuchungenPercent}%" : $"{monthlyQuality.IncorrectValidatedMlBuchungenPercent}%");
						}
						else if ((string) isSbaChart.StackedGroup == "1")
						{
							e.LabelText = (e.Series.Name.Contains("korrekt") ? $"{monthlyQuality.SuccessfullyValidatedSbaBuchungenPercent}%" : $"{monthlyQuality.IncorrectValidatedSbaBuchungenPercent}%");
						}
					}
				}
			}
		}

		/// <summary>
		/// The list is recomputed from the current phase, so the index matches the order
		/// RefreshMandantPhaseControl used. An index outside the list, such as -1 while the items
		/// are cleared, is ignored.
		/// </summary>
		private void comboBoxMandantPhase_SelectedIndexChanged(object sender, EventArgs e)
		{
			var state = MandantStates.GetSystemState(MlSystem);
			if (state != null)
			{
				var phaseEnumeration = Tools.GetPossibleMandantPhases(state.MandantPhase);
				if (comboBoxMandantPhase.SelectedIndex >= 0 && comboBoxMandantPhase.SelectedIndex < phaseEnumeration.Count)
				{
					// Write only on changed only.
					if (state.MandantPhase != phaseEnumeration[comboBoxMandantPhase.SelectedIndex].Item1)
					{
						state.MandantPhase = phaseEnumeration[comboBoxMandantPhase.SelectedIndex].Item1;
						MandantStates.Write();
					}

					// Rebuilding is needed because the reachable phases depend on the newly stored
					// phase.
					RefreshMandantPhaseControl(state.MandantPhase);
				}
			}
		}

		private void labelControlMandantPhase_Click(object sender, EventArgs e)
		{
			// Only Ctrl alone counts; Ctrl with Shift or Alt does nothing.
			if (ModifierKeys == Keys.Control)
			{
				// DEBUG (Use for reimporting validations (debug) in case of migrating status from system to mandant or other reasons.) 
				using (var connection = DBConnection.GetInstance())
				{
					var validator = new PredictionsValidator(connection, MlSystem);
					var predictions = new Dictionary<MandantIdent, List<Tuple<Guid, string>>>();
					var jsons = new List<Tuple<Guid, string>>();
					var downloadPath = Tools.GetMandantDownloadedPath(MandantIdent, MlSystem);
					if (!string.IsNullOrWhiteSpace(downloadPath))
					{
						foreach (var jsonFile in Directory.EnumerateFiles(downloadPath, "*.json"))
						{
							// Removing the extension text and then the extension again turns
							// "dir\<guid>.json" into "<guid>". Files whose name does not parse as
							// a Guid are skipped.
							var guid = Path.GetFileNameWithoutExtension(
								jsonFile.Replace(new FileInfo(jsonFile).Extension, string.Empty));
							var json = File.ReadAllText(jsonFile);
							if (Guid.TryParse(guid, out var guidResult))
							{
								var predictionJson = new Tuple<Guid, string>(guidResult, json);
								jsons.Add(predictionJson);
							}
						}

						predictions.Add(MandantIdent, jsons);
						validator.Process(predictions);
						// Statistics are reread after validation so both charts show the
						// reprocessed results.
						_qualitySeriesMandant = StatisticAccess.ReadMandantStatistics(MlSystem, MandantIdent);
						_qualitySeriesSystem = StatisticAccess.ReadSystemStatistics(MlSystem);

						CustomizeChartControl(chartControlMandant, _qualitySeriesMandant);
						CustomizeChartControl(chartControlSystem, _qualitySeriesSystem);
					}
				}
			}
		}

		/// <summary>
		/// Same file scan as the phase label, but the files go to PredictionsImporter and the
		/// charts are not refreshed.
		/// </summary>
		private void labelControlSupplySinceWjBeginn_Click(object sender, EventArgs e)
		{
			if (ModifierKeys == Keys.Control)
			{
				// DEBUG (Use for reimporting providings (debug) in case of migrating status from mandant to. system or other reasons.) 
				using (var connection = DBConnection.GetInstance())
				{
					var validator = new PredictionsImporter(connection, MlSystem);
					var predictions = new Dictionary<MandantIdent, List<Tuple<Guid, string>>>();
					var jsons = new List<Tuple<Guid, string>>();

					var downloadPath =
						Tools.GetMandantDownloadedPath(MandantIdent,
							MlSystem);
					if (!string.IsNullOrWhiteSpace(downloadPath))
					{
						foreach (var jsonFile in Directory.EnumerateFiles(downloadPath, "*.json"))
						{
							var guid = Path.GetFileNameWithoutExtension(jsonFile);
							var json = File.ReadAllText(jsonFile);
							if (Guid.TryParse(guid, out var guidResult))
							{
								var predictionJson = new Tuple<Guid, string>(guidResult, json);
								jsons.Add(predictionJson);
							}
						}

						predictions.Add(MandantIdent, jsons);
						validator.Process(predictions);
					}
				}
			}
		}
	}
}
