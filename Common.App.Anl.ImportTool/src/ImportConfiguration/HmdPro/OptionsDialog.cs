/*
 * Edits a BindImportOptions object in place through two-way data bindings on the form's controls.
 * Every binding uses OnPropertyChanged, so each change is written into the options object at once;
 * closing with Cancel does not undo it, and the caller reads DialogResult to decide whether to
 * accept. The constructor stores the object, sets one flag, builds the controls and only then
 * binds them. The status radio group turns the count box for open fiscal years on or off.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Common.App.Anl.ImportTool.Model;

namespace Common.App.Anl.ImportTool.ImportConfiguration.HmdPro
{
	public partial class OptionsDialog : DevExpress.XtraEditors.XtraForm
	{
		#region Declaration

		private BindImportOptions _options;
		#endregion // Declaration

		#region Constructor

		#region OptionsDialog(BindImportOptions options)
		public OptionsDialog(BindImportOptions options)
		{
			_options = options;
		  // Set before the dialog is shown and not bound to any control, so it ends up true
		  // whatever the user picks.
		  _options.WirtschaftsjahreAusDorrinexFibu = true;
			InitializeComponent();
			// Must follow InitializeComponent, because the controls are null until it creates
			// them.
			InitDataBindings();
		} // OptionsDialog(BindImportOptions options)
		#endregion // OptionsDialog(BindImportOptions options)
		#endregion // Constructor

		#region Misc

		#region InitDataBindings()
		private void InitDataBindings()
		{
		  chkBeleguebergabeAktivieren.DataBindings.Add("Checked", _options, "AfABelegeUebergabe", false, DataSourceUpdateMode.OnPropertyChanged);
			txtErinnerungswert.DataBindings.Add("EditValue", _options, "Erinnerungswert", false, DataSourceUpdateMode.OnPropertyChanged);
			radioGroupAfAAusweis.DataBindings.Add("EditValue", _options, "AfAAusweis", false, DataSourceUpdateMode.OnPropertyChanged);
			radioGroupStatus.DataBindings.Add("EditValue", _options, "StatusVorbelegungsoption", false, DataSourceUpdateMode.OnPropertyChanged);
			textEditStatusOffenWirtschaftsjahre.DataBindings.Add("EditValue", _options, "StatusAnzahlOffeneWirtschaftsjahre", false, DataSourceUpdateMode.OnPropertyChanged);
		} // InitDataBindings()
		#endregion // InitDataBindings()

		#region radioGroupStatus_SelectedIndexChanged(object sender, EventArgs e)
		private void radioGroupStatus_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Index 0 is the "Bilanz offen für … Wirtschaftsjahre" item, the only one that uses
			// the year count; the items at index 1 and 2 disable the box.
			if (radioGroupStatus.SelectedIndex != 0)
			{
				textEditStatusOffenWirtschaftsjahre.Enabled = false;
			}
			else
			{
				textEditStatusOffenWirtschaftsjahre.Enabled = true;
			}
		} // radioGroupStatus_SelectedIndexChanged(object sender, EventArgs e)
		#endregion // radioGroupStatus_SelectedIndexChanged(object sender, EventArgs e)
		#endregion // Misc

		#region Overrides

		#region Dispose(bool disposing)
		protected override void Dispose(bool disposing)
		{
			// Releases the designer container only on an explicit Dispose, not from a finalizer.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		} // Dispose(bool disposing)
		#endregion // Dispose(bool disposing)
		#endregion // Overrides
	}
}
