/*
 * Shows the default options for the Torderel GDPdU import in a modal dialog and binds each control
 * to one property of the BindImportOptions it is given, so edits go straight into that object. The
 * status radio group enables the field for the number of open business years only for its first
 * choice.
 */
using System.Windows.Forms;

namespace Common.App.Anl.ImportTool.ImportConfiguration.TorderelGDPdU;

using System;
using Common.App.Anl.ImportTool.Model;
using DevExpress.XtraEditors;

public partial class OptionsDialog : XtraForm
{
    BindImportOptions _options;

    public OptionsDialog(BindImportOptions options)
    {
        _options = options;
        // Set before the controls are built and bound, whatever value the caller passed in.
        _options.WirtschaftsjahreAusDorrinexFibu = true;

        InitializeComponent();
        // Must follow InitializeComponent, since the bindings need the controls it creates.
        InitDataBindings();
    }

    private void InitDataBindings()
    {
        chkBeleguebergabeAktivieren.DataBindings.Add("Checked", _options, "AfABelegeUebergabe", false, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged);
        txtErinnerungswert.DataBindings.Add("EditValue", _options, "Erinnerungswert", false, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged);
        radioGroupAfAAusweis.DataBindings.Add("EditValue", _options, "AfAAusweis", false, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged);
        radioGroupStatus.DataBindings.Add("EditValue", _options, "StatusVorbelegungsoption", false, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged);
        textEditStatusOffenWirtschaftsjahre.DataBindings.Add("EditValue", _options, "StatusAnzahlOffeneWirtschaftsjahre", false, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged);
        txtUebernahmeAbWj.DataBindings.Add("EditValue", _options, "UebernahmeAbWj", false, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged);
        radioGroupGWGInAuswertungen.DataBindings.Add("EditValue", _options, "GWGAbgangsfiktion", false, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged);
        // Binds the list position, not the text: 0 is Darstellung als Abgang, 1 is Darstellung als
        // Zugang.
        comboDarstellungZuschuss.DataBindings.Add("SelectedIndex", _options, "DarstellungZuschuss", false, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged);
    }

    private void radioGroupStatus_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Any index but 0, including -1 when nothing is selected, disables the year count.
        if (radioGroupStatus.SelectedIndex != 0)
        {
            textEditStatusOffenWirtschaftsjahre.Enabled = false;
        }
        else
        {
            textEditStatusOffenWirtschaftsjahre.Enabled = true;
        }
    }
}
