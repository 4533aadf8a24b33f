/*
 * Shows a modal list of organisations as radio buttons, one per entry, and records which one the
 * user picked. The constructor builds the buttons in list order, stacked vertically, and checks
 * the first one. The OK button, whose DialogResult is OK, copies the checked button's Tag into
 * IndexDialogAuswahl. A caller reads that field after the dialog closes.
 */
using DevExpress.XtraEditors;
using Common.Business.Global.Elster.VdbVvw.Models;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;


namespace Common.Business.Global.Elster.VdbVvw;
public partial class OrganisationDialog : DevExpress.XtraEditors.XtraForm
{
    /// <summary>
    /// Holds the Id of the chosen organisation, taken from the button's Tag, not the list position.
    /// It stays 0 until OK is clicked.
    /// </summary>
    public int IndexDialogAuswahl;

    public OrganisationDialog(IList<Organisation> orgListe)
    {
        StartPosition = FormStartPosition.CenterScreen;
        InitializeComponent();

        var buttonen = new RadioButton[Enumerable.Count(orgListe)];

        var i = 0;
        foreach (var item in orgListe)			
        {
            var adresse = item.Street + ", " + item.ZipCode + " " + item.City;

            string organisationsNameVerkuerzt = string.Empty;
            if (item.OrganisationName != null)
            {
                // Names longer than 60 characters are cut to their first 60, so a 75-character
                // name shows only characters 0 to 59.
                organisationsNameVerkuerzt = Enumerable.Count(item.OrganisationName) <= 60
                    ? item.OrganisationName
                    : item.OrganisationName.Substring(0, 60);
            }

            buttonen[i] = new RadioButton();
            buttonen[i].Text = item.OrganisationIdChamber + "\n" + organisationsNameVerkuerzt + "\n" + adresse;
            // Rows start 85 pixels apart, so the third entry (i = 2) begins at y = 12 + 170 = 182.
            buttonen[i].Location = new System.Drawing.Point(12, 12 + (i * 85));
            buttonen[i].TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            buttonen[i].Size = new System.Drawing.Size(550, 90);
            // The OK handler unboxes this with (int), which only succeeds if the boxed Id is an
            // int.
            buttonen[i].Tag = item.Id;
            Controls.Add(buttonen[i]);

            i++;
        }

        // Preselecting the first entry, if there is one, ensures OK finds a checked button.
        if (buttonen.Length > 0)
            buttonen[0].Checked = true; 
    }

    private void btnOrganisationOk_Click(object sender, System.EventArgs e)
    {
        var wert = Controls.OfType<RadioButton>().FirstOrDefault(n => n.Checked);
        IndexDialogAuswahl = (int)wert.Tag;
    }

    private void btnOrganisationAbbrechen_Click(object sender, System.EventArgs e)
    {
    }
} 
