/*
 * Picks the Elster certificate for the current application user and stores it on the given helper,
 * asking through a dialog only when several exist, and returns 0 on success or a negative code
 * otherwise.
 */
using System.Windows.Forms;

using Common.Business.Global.Elster.VastBRM;
using Common.UI.Global.Elster;

namespace Common.App.Global.Elster.VastBRM
{
	internal static class Static
	{
		public static int SelectCert(IWin32Window parent, IVastHelper vastHelper)
		{
			// Stays -98 only when no certificate is found; -97 marks a cancelled choice.
			var result = -98;
			var certificates = vastHelper.SelectCert(Dorrinex.Framework.Base.ApplicationFactory.Application.UserName, WeldeVia.Definitions.CertScope.Elstbank);
			// With more than one candidate the user must choose; exactly one is taken without
			// asking.
			if (certificates.Count > 1)
			{
				using (var zertifikatsAuswahlDialog = new ZertifikatsAuswahlDialog(certificates))
				{
					if (zertifikatsAuswahlDialog.ShowDialog(parent) == DialogResult.OK)
					{
						vastHelper.Certificate = zertifikatsAuswahlDialog.Certificate;
						result = 0;
					}
					else
					{
						MessageBox.Show("Sind Zertifikate vorhanden, muss vor dem Senden eines ausgewählt werden!", "Kein Zertifikat ausgewählt", MessageBoxButtons.OK, MessageBoxIcon.Error);
						result = -97;
					}
				}
			}
			else if (certificates.Count == 1)
			{
				vastHelper.Certificate = certificates[0];
				result = 0;
			}
			else
			{
				MessageBox.Show("Es wurden keine Zertifikate gefunden! Bitte legen sie in der Elster-Verwaltung ein entsprechendes Zertifikat an!", "Keine Zertifikate vorhanden", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			// Also runs on the failure paths, so it may log a certificate set before this call.
			if (vastHelper.Certificate != null)
			{
				Trace.TraceInformation("SelectCert() Certificate: {0} {1}", vastHelper.Certificate.Owner, vastHelper.Certificate.PathToKeystore);
			}
			return result;
		}

		#region Constant and Data Members

		/// <summary>
		/// Named after the executing assembly.
		/// </summary>
		internal static Dorrinex.Diagnostics.TraceSource Trace = new Dorrinex.Diagnostics.TraceSource(System.Reflection.Assembly.GetExecutingAssembly().GetName().Name);

		#endregion
	}
}
