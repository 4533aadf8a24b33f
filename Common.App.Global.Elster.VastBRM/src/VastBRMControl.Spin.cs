using System;

namespace Common.App.Global.Elster.VastBRM
{
    public partial class VastBRMControl
    {
        /// <summary>
        /// Das Jahr des Belegabrufs wird bei Bedarf aus barEditItem1 gelesen; eine Änderung löst nichts aus.
        /// </summary>
        private void repositoryItemSpinEdit1_ValueChanged(object sender, EventArgs e)
        {
        }
    }
}
