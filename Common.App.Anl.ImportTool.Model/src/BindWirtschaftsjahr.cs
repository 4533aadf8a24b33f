/*
 * Wraps a ConfigWirtschaftsjahr for data binding and maps its state to display text through the
 * shared WjStateDict. The copy constructor shares the same underlying object, so edits through
 * either wrapper change the same fiscal year.
 */
using System;
using System.Collections.Generic;
using Common.Business.Anl.ImportTool.Configuration;

namespace Common.App.Anl.ImportTool.Model {
	public class BindWirtschaftsjahr {
		private ConfigWirtschaftsjahr _wj;

		public static Dictionary<ConfigWirtschaftsjahr.WjState, string> WjStateDict = new Dictionary<ConfigWirtschaftsjahr.WjState, string>() {
			{ConfigWirtschaftsjahr.WjState.Open, "Bilanz offen"},
			{ConfigWirtschaftsjahr.WjState.Fertig, "Bilanz fertig"}};

		public static IEnumerable<string> WjStateList => WjStateDict.Values;

		public ConfigWirtschaftsjahr ConfigWJ { get => _wj; set => _wj = value; }

		public BindWirtschaftsjahr(ConfigWirtschaftsjahr wj) {
			this._wj = wj;
		}
		public BindWirtschaftsjahr(BindWirtschaftsjahr wj) {
			this._wj = wj._wj;
		}

		/// <summary>
		/// The setters of Von and Bis discard the assigned value, so the dates can only be read
		/// through this wrapper.
		/// </summary>
		public DateTime Von { get { return _wj.Von; } set { } }
		public DateTime Bis { get { return _wj.Bis; } set { } }
		public bool? TransferWj { get { return _wj.TransferWj; } set { _wj.TransferWj = value; } }
		public ConfigWirtschaftsjahr.WjState WjStatus { get { return _wj.State; } set { _wj.State = value; } }
		public string Status {
			get {
                string status = "";
                // A state missing from WjStateDict gives null, because TryGetValue resets the out
                // value to its default on failure.
                WjStateDict.TryGetValue(this._wj.State, out status);
				return status;
			}
			set {
				// A text that matches no dictionary value, compared case-sensitively, leaves the
				// state unchanged.
				foreach (KeyValuePair<ConfigWirtschaftsjahr.WjState, string> kvPair in WjStateDict) {
					if (kvPair.Value.Equals(value)) {
						_wj.State = kvPair.Key;
						return;
					}
				}
			}
		}
	}
}
