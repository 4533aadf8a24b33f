/*
 * Wraps a ValidationReport for display by flattening its per-variant, per-fiscal-year asset
 * results into lists of BindValidationLine and BindValidationWjInfo objects. A variant number of
 * zero combines all variants of the report; any other number limits most queries to that one
 * variant, while HasWgAnzahlDiff and the master data lists always ignore it. Each public getter
 * builds a fresh list on every call through a private Update or Calc helper and sorts it where
 * needed. Nothing is cached, so the results follow the report's current contents. The
 * HatDifferenzen family combines these lists into yes/no answers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common.Business.Anl.ImportTool.Validation;

namespace Common.App.Anl.ImportTool.Model {
	public class BindValidationReport {
		/// <summary>
		/// Variant filter: 0 selects all variants, and any other value is looked up with
		/// GetValidationVariante.
		/// </summary>
		private ulong _variante;
		private readonly ValidationReport _validationReport;

		public BindValidationReport(ValidationReport report, ulong variante) {
			this._variante = variante;
			this._validationReport = report;
        }

		public string MandantKurzBez => _validationReport.MandantKurzBez;

        public List<BindValidationWjInfo> WjList {
			get {
				var retList = new List<BindValidationWjInfo>();

				// With one variant selected, that variant's fiscal years are listed. Otherwise,
				// years with the same begin date from different variants are merged into one entry
				// by UpdateWjList.
				if (_variante != 0) {
					var variante = _validationReport.GetValidationVariante(_variante);
					UpdateWjList(variante, ref retList);
				}
				else {
					foreach (var variante in _validationReport.ValidationVarianten) {
						UpdateWjList(variante, ref retList);
					}
				}
				// Newest fiscal year first, ordered by begin date.
				retList = retList.OrderByDescending(wj => wj.Beginn).ToList();
				return retList;
			}
		}

		public bool HatDifferenzen() {
			return HatDifferenzen(false);
        }
        /// <summary>
        /// With ignoreWgTooMuchInDorrinex set, surplus assets on the software side no longer count,
        /// but assets missing there and master data differences still do.
        /// </summary>
        public bool HatDifferenzen(bool ignoreWgTooMuchInDorrinex) {
			bool retVal = false;

			// GetWgsTooMuch(false) reads WgTooMuchInSoftware and GetWgsTooMuch(true) reads
			// WgMissingInSoftware, so the flag skips only the first list. Because the ||
			// short-circuits, later lists are not built once an earlier one is non-empty.
			if (GetDiffLines().Count > 0
				|| (!ignoreWgTooMuchInDorrinex && GetWgsTooMuch(false).Count > 0)
				|| GetWgsTooMuch(true).Count > 0
                || _validationReport.StammDatenDiffLines.Count > 0
                || _validationReport.StammDatenFehlendLines.Count > 0) {
				retVal = true;
			}
			return retVal;
		}

		public bool HatBestehendeStammdatenDifferenzen() {
			return _validationReport.StammDatenDiffLines.Count > 0;
        }

        public bool HatBestehendeWgDifferenzen() {
            return GetDiffLines().Count > 0;
        }

		/// <summary>
		/// Like HatDifferenzen, but leaves out both the too-much and the missing asset lists. It
		/// counts only differences in assets present on both sides plus master data lines.
		/// </summary>
		public bool HatDifferenzenNurBestehendeDaten() {
			bool retVal = false;

			if (GetDiffLines().Count > 0
			|| _validationReport.StammDatenDiffLines.Count > 0
			|| _validationReport.StammDatenFehlendLines.Count > 0) {
				retVal = true;
			}
			return retVal;
		}

		/// <summary>
		/// When true, bInFremdsystem collects WgMissingInSoftware; when false, it collects
		/// WgTooMuchInSoftware. Lines are gathered across every fiscal year of the selected variant
		/// or variants, and each line is tagged with its variant number.
		/// </summary>
		public List<BindValidationLine> GetWgsTooMuch(bool bInFremdsystem) {
			var retList = new List<BindValidationLine>();

			if (_variante != 0) {
				ValidationVariante variante = _validationReport.GetValidationVariante(_variante);
				foreach (ValidationWjInfo wjInfo in variante.Wirtschaftsjahre.Values) {
					UpdateWgTooMuchList(ref retList, wjInfo, bInFremdsystem, variante);
				}
			}
			else {
				foreach (var variante in _validationReport.ValidationVarianten) {
					foreach (var wjInfo in variante.Wirtschaftsjahre.Values) {
						UpdateWgTooMuchList(ref retList, wjInfo, bInFremdsystem, variante);
					}
				}
			}
			return retList;
		}

		/// <summary>
		/// Same as the overload above but limited to the fiscal year starting at wjBeginn; a
		/// variant without that year adds nothing.
		/// </summary>
		public List<BindValidationLine> GetWgsTooMuch(DateTime wjBeginn, bool bInFremdsystem) {
			var retList = new List<BindValidationLine>();

			if (_variante != 0) {
				ValidationVariante variante = _validationReport.GetValidationVariante(_variante);
				this.UpdateWgTooMuchList(variante, ref retList, wjBeginn, bInFremdsystem);
			}
			else {
				foreach (var variante in _validationReport.ValidationVarianten) {
					this.UpdateWgTooMuchList(variante, ref retList, wjBeginn, bInFremdsystem);
				}
			}
			return retList;
		}

		/// <summary>
		/// Counts assets with at least one difference line in the fiscal year starting at wjBeginn,
		/// summed over variants when none is selected. For example, variants with 3 and 1 such
		/// assets give 4, and an asset present in both variants counts once per variant.
		/// </summary>
		public int GetAnzahlWgsMitDiff(DateTime wjBeginn) {
			int anzahl = 0;

			if (_variante != 0) {
				ValidationVariante variante = _validationReport.GetValidationVariante(_variante);
				anzahl = CalcAnzahlWgsMitDiff(variante, wjBeginn);
			}
			else {
				foreach (var variante in _validationReport.ValidationVarianten) {
					anzahl += CalcAnzahlWgsMitDiff(variante, wjBeginn);
				}
			}
			return anzahl;
		}

		/// <summary>
		/// Counts only assets that have warnings but no differences, so no asset is counted both
		/// here and in GetAnzahlWgsMitDiff.
		/// </summary>
		public int GetAnzahlWgsMitHinweisen(DateTime wjBeginn) {
			int anzahl = 0;

			if (_variante != 0) {
				ValidationVariante variante = _validationReport.GetValidationVariante(_variante);
				anzahl = CalcAnzahlWgsMitHinweisen(variante, wjBeginn);
			}
			else {
				foreach (var variante in _validationReport.ValidationVarianten) {
					anzahl += CalcAnzahlWgsMitHinweisen(variante, wjBeginn);
				}
			}
			return anzahl;
		}

		/// <summary>
		/// Scans every variant regardless of _variante. The break leaves only the inner loop, so
		/// later variants are still scanned, but the result stays true once set.
		/// </summary>
		public bool HasWgAnzahlDiff() {
			bool retVal = false;

			foreach (ValidationVariante variante in _validationReport.ValidationVarianten) {
				foreach (var wjInfo in variante.Wirtschaftsjahre.Values) {
					if (wjInfo.AnzahlWgFremdsystem != wjInfo.AnzahlWgSoftware) {
						retVal = true;
						break;
					}
				}
			}
			return retVal;
		}

		public List<BindValidationLine> GetDiffLines() {
			var retList = new List<BindValidationLine>();

			if (_variante != 0) {
				var variante = _validationReport.GetValidationVariante(_variante);
				UpdateDiffLines(variante, ref retList);
			}
			else {
				foreach (var variante in _validationReport.ValidationVarianten) {
					UpdateDiffLines(variante, ref retList);
				}
			}
			// Ordered by account, then asset, then fiscal year, so lines for the same asset from
			// different years or variants end up next to each other.
			retList = retList.OrderBy(diff => diff.FibuKonto)
							 .ThenBy(diff => diff.Wirtschaftsgut)
							 .ThenBy(diff => diff.Wirtschaftsjahr).ToList();
			return retList;
		}

		public List<BindValidationLine> GetEqualWgLines() {
			var retList = new List<BindValidationLine>();

            if (_variante != 0) {
                var variante = _validationReport.GetValidationVariante(_variante);
				UpdateEqualWgLines(variante, ref retList);
			}
			else {
                foreach (var variante in _validationReport.ValidationVarianten) {
					UpdateEqualWgLines(variante, ref retList);
				}
			}
			// Uses the same ordering as GetDiffLines, so both lists line up by account and asset.
			retList = retList.OrderBy(line => line.FibuKonto).ThenBy(line => line.Wirtschaftsgut).ThenBy(line => line.Wirtschaftsjahr).ToList();
			return retList;
		}

		public List<BindValidationLine> GetStammDiffLines() {
			var retList = new List<BindValidationLine>();

			// Master data lines are not split by variant, so _variante has no effect here.
			foreach (ValidationLineStammDaten line in _validationReport.StammDatenDiffLines) {
				retList.Add(new BindValidationLine(line));
			}
			return retList;
		}

		public List<BindValidationLine> GetStammDatenFehlendLines() {
			var retList = new List<BindValidationLine>();

			foreach (ValidationLineStammDaten line in _validationReport.StammDatenFehlendLines) {
				retList.Add(new BindValidationLine(line));
			}
			return retList;
		}

		public List<BindValidationLine> GetWarningLines() {
			var retList = new List<BindValidationLine>();

			if (_variante != 0) {
				var variante = _validationReport.GetValidationVariante(_variante);
				UpdateWarningLines(variante, ref retList);
			}
			else {
				foreach (var variante in _validationReport.ValidationVarianten) {
					UpdateWarningLines(variante, ref retList);
				}
			}
			retList = retList.OrderBy(diff => diff.FibuKonto)
							 .ThenBy(diff => diff.Wirtschaftsgut)
							 .ThenBy(diff => diff.Wirtschaftsjahr).ToList();
			return retList;
		}

		/// <summary>
		/// Merges fiscal years by begin date. The first ValidationWjInfo for a date creates an
		/// entry, and later ones with the same date add their asset counts to it. For example, two
		/// variants each with 10 external and 8 software assets in one year give a single entry
		/// with 20 and 16.
		/// </summary>
		private void UpdateWjList(ValidationVariante variante,  ref List<BindValidationWjInfo> liste)
		{
			foreach (var info in variante.Wirtschaftsjahre.Values)
			{
				var wj = liste.Find(wjIter => wjIter.Beginn == info.WjBeginn);
				if (wj != null)
				{
					wj.Add(info);
				}
				else
				{
					liste.Add(new BindValidationWjInfo(info));
				}
			}
		}

		private void UpdateWgTooMuchList(ValidationVariante variante, ref List<BindValidationLine> liste, DateTime wjBeginn, bool bInFremdsystem) {
			if (variante != null) {
				ValidationWjInfo wjInfo = variante.GetWjInfo(wjBeginn);
				if (wjInfo != null) {
					UpdateWgTooMuchList(ref liste, wjInfo, bInFremdsystem, variante);
				}
			}
		}

		private void UpdateWgTooMuchList(ref List<BindValidationLine> liste, ValidationWjInfo wjInfo, bool bInFremdSystem, ValidationVariante variante) {
			// The flag picks which of the two lists is read. Convert.ToUInt32 throws if the
			// variant number is outside the uint range.
			foreach (ValidationLineWgZuViel valLine in bInFremdSystem ? wjInfo.WgMissingInSoftware : wjInfo.WgTooMuchInSoftware) {
				var valLineBind = new BindValidationLine(valLine);
				valLineBind.AfAVariante = Convert.ToUInt32(variante.Nummer);
				liste.Add(valLineBind);
			}
		}

		private int CalcAnzahlWgsMitDiff(ValidationVariante valVariante, DateTime wjBeginn) {
			int anzahl = 0;

			if (valVariante != null) {
				ValidationWjInfo wjInfo = null;
				// A variant without a fiscal year at wjBeginn adds 0. Each innermost
				// ValidationWgInfo of the nested ExterneWg dictionaries is counted at most once.
				if (valVariante.Wirtschaftsjahre.TryGetValue(wjBeginn, out wjInfo)) {
					foreach (var kontoIter in wjInfo.ExterneWg.Values) {
						foreach (var wgIter in kontoIter.Values) {
							foreach (ValidationWgInfo valWgInfo in wgIter.Values) {
								if (valWgInfo.DiffLines.Count > 0) {
									++anzahl;
								}
							}
						}
					}
				}
			}
			return anzahl;
		}

		private int CalcAnzahlWgsMitHinweisen(ValidationVariante valVariante, DateTime wjBeginn) {
			int anzahl = 0;

			if (valVariante != null) {
				ValidationWjInfo wjInfo = null;
				if (valVariante.Wirtschaftsjahre.TryGetValue(wjBeginn, out wjInfo)) {
					foreach (var kontoIter in wjInfo.ExterneWg.Values) {
						foreach (var wgIter in kontoIter.Values) {
							foreach (ValidationWgInfo valWgInfo in wgIter.Values) {
								if (valWgInfo.DiffLines.Count == 0 && valWgInfo.Warnings.Count > 0) {
									++anzahl;
								}
							}
						}
					}
				}
			}
			return anzahl;
		}

		private void UpdateEqualWgLines(ValidationVariante valVariante, ref List<BindValidationLine> retList) {
			// Flattens each fiscal year's nested ExterneWg dictionaries into pairs of fiscal year
			// info and asset info, so each output line can carry its year.
			var validationInfos = from wjInfo in valVariante.Wirtschaftsjahre.Values
								  from kontoIter in wjInfo.ExterneWg.Values
								  from anlNummerIter in kontoIter.Values
								  from wgIter in anlNummerIter.Values
								  select new Tuple<ValidationWjInfo, ValidationWgInfo>(wjInfo, wgIter as ValidationWgInfo);
			// An asset counts as equal only if it has no differences, no warnings and is not
			// flagged as missing in the software.
			var filteredInfos = from iter in validationInfos
								where iter.Item2.DiffLines.Count == 0 && iter.Item2.Warnings.Count == 0
								   && !iter.Item2.MissingInSoftware
								select iter;
			// The query is lazy and runs only when AddRange enumerates it.
			retList.AddRange(from iter in filteredInfos select new BindValidationLine(iter.Item1, iter.Item2));
		}

		private void UpdateDiffLines(ValidationVariante valVariante, ref List<BindValidationLine> retList) {
			if (valVariante != null) {
				foreach (var wjInfo in valVariante.Wirtschaftsjahre.Values) {
					foreach (var kontoIter in wjInfo.ExterneWg.Values) {
						foreach (var anlNummerIter in kontoIter.Values) {
							foreach (ValidationWgInfo valWgInfo in anlNummerIter.Values) {
								BindValidationLine bindLine = null;
								// For each asset with differences, the first diff line becomes the
								// parent bind line. Every diff line, including the first, is also
								// added as one of its sub-lines.
								if (valWgInfo.DiffLines.Count > 0) {
									foreach (ValidationLineBase valLine in valWgInfo.DiffLines) {
										if (bindLine == null) {
											bindLine = new BindValidationLine(valLine);
										}
										bindLine.SubLines.Add(new BindValidationLine(valLine));
									}

									// Processing-Warnings in einer gemeinsamen bindLine zusammenfassen
									foreach (ValidationLineBase valLine in valWgInfo.Warnings) {
										string sMessage = valLine.GetMessage();
										// Each warning text is appended to the parent's message,
										// skipping empty texts and any text already contained, so
										// a warning repeated on several lines appears once.
										if (!string.IsNullOrEmpty(sMessage) && !bindLine.Message.Contains(sMessage)) {
											bindLine.Message += sMessage;
										}
									}
									if (bindLine != null) {
										retList.Add(bindLine);
									}
								}
							}
						}
					}
				}
			}
		}

		private void UpdateWarningLines(ValidationVariante valVariante, ref List<BindValidationLine> retList) {
			if (valVariante != null) {
				foreach (var wjInfo in valVariante.Wirtschaftsjahre.Values) {
					foreach (var kontoIter in wjInfo.ExterneWg.Values) {
						foreach (var anlNummerIter in kontoIter.Values) {
							foreach (ValidationWgInfo valWgInfo in anlNummerIter.Values) {
								BindValidationLine bindLine = null;
								// Only assets without differences get warning lines here, because
								// UpdateDiffLines already folds the warnings of differing assets
								// into their difference line.
								if (valWgInfo.DiffLines.Count == 0) {
									foreach (ValidationLineBase valLine in valWgInfo.Warnings) {
										if (bindLine == null) {
											bindLine = new BindValidationLine(valLine);
										}
										else {
											// The messages of later warnings are appended to the
											// parent without the containment check used in
											// UpdateDiffLines, so repeated texts stay repeated.
											bindLine.Message += valLine.GetMessage();
										}
										bindLine.SubLines.Add(new BindValidationLine(valLine));
									}
									if (bindLine != null) {
										retList.Add(bindLine);
									}
								}
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Display row for one fiscal year. Asset counts are summed over every ValidationWjInfo passed
	/// to the constructor and to Add, while dates and status come from the first one.
	/// </summary>
	public class BindValidationWjInfo {
		private readonly ValidationWjInfo _wjInfo;

		public BindValidationWjInfo(ValidationWjInfo wjInfo) {
			this._wjInfo = wjInfo;
			this.Beginn = this._wjInfo.WjBeginn;
			this.Ende = this._wjInfo.WjEnde;

			// The constructor already counts its own argument, so callers must not Add the same
			// info again.
			this.Add(wjInfo);
		}

		public void Add(ValidationWjInfo wjInfo) {
			this.AnzahlWgFremdsystem += wjInfo.AnzahlWgFremdsystem;
			this.AnzahlWgSoftware += wjInfo.AnzahlWgSoftware;
		}

		public DateTime Beginn { get; set; }
		public DateTime Ende { get; set; }
		public ulong AnzahlWgFremdsystem { get; set; }
		public ulong AnzahlWgSoftware { get; set; }
		/// <summary>
		/// Positive when the external system holds more assets than the software; for example, 20
		/// and 16 give 4. Convert.ToInt32 throws an OverflowException for counts above
		/// int.MaxValue.
		/// </summary>
		public int DifferenzUebernommeneWG => Convert.ToInt32(AnzahlWgFremdsystem) - Convert.ToInt32(AnzahlWgSoftware);

		public string WjStatus {
			get {
                string retStatus = "";
				// Any state other than Open or Fertig gives an empty string.
				switch (_wjInfo.WjState) {
					case Common.Business.Anl.ImportTool.Configuration.ConfigWirtschaftsjahr.WjState.Open: {
						retStatus = "offen";
						break;
					}
					case Common.Business.Anl.ImportTool.Configuration.ConfigWirtschaftsjahr.WjState.Fertig: {
						retStatus = "festgeschrieben";
						break;
					}
				}
				return retStatus;
			}
		}

		public string AbgeschlBis => "";
	}
}
