/*
 * Fetches DIVA receipts for every authorised person from the tax service and reports the outcome
 * in message boxes. GetDivaDaten loads the current user's certificates, lets the user pick one
 * when several exist, and turns stored rights into one request each. It sends all requests in a
 * single AbholungPOZ call, which fills an error list by reference. WerteFehlerlisteAus then shows
 * either a success message or the remaining error lines.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Common.UI.Global.Elster;
using DevExpress.Data;
using Common.Business.Global.Elster.VdbVvw;
using DevExpress.XtraSplashScreen;
using WeldeVia.Definitions;

namespace Common.App.Global.Elster.VdbVvw
{
    internal class DivaAbrufHelper
    {
        private readonly IRechteDataProvider _RechteDataProvider;
        /// <summary>
        /// Overwritten on each GetDivaDaten call; no other method reads it.
        /// </summary>
        private IList<CertInfo> _CertInfos;

        public DivaAbrufHelper()
        {
            _RechteDataProvider = new RechteDataProvider();
        }

        /// <summary>
        /// Fetches the DIVA receipts the tax authority holds for the persons of the transferred authorisations with
        /// the chosen ELSTER certificate and shows the answer lines.
        /// </summary>
        public void GetDivaDaten()
        {
            using (var helper = new VdbVvwHelper())
            {
                _CertInfos = helper.SelectCert(Dorrinex.Framework.Base.ApplicationFactory.Application.UserName, CertScope.Elstbank);
                if (_CertInfos.Count == 0)
                {
                    MessageBox.Show("Es wurden keine Zertifikate gefunden! Bitte legen sie in der Elster-Verwaltung ein entsprechendes Zertifikat an!", "Keine Zertifikate vorhanden", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                // The first certificate is used without asking when only one exists.
                CertInfo certificate = _CertInfos[0];
                if (_CertInfos.Count > 1)
                    using (var dialog = new ZertifikatsAuswahlDialog(_CertInfos))
                    {
                        // Cancelling the choice ends the run before any request is built or sent.
                        if (dialog.ShowDialog() != DialogResult.OK)
                            return;
                        certificate = dialog.Certificate;
                    }
                // Only rights with a nonzero AuthorisationId and a non-empty SteuerId become
                // requests, each asking for the previous calendar year (Now.Year - 1).
                var abholung = _RechteDataProvider.LoadVdbVvwRechte(new Dictionary<string, string>())
                    .Where(r => r.AuthorisationId != 0 && !string.IsNullOrEmpty(r.SteuerId))
                    .Select(r => new AbholungAttribute { MandantNr = r.MandantNr, Idnr = r.SteuerId, Belegart = "DIVA", PeriodOfAssessment = (System.DateTime.Now.Year - 1).ToString() })
                    .ToList();
                Notify("DIVA-Belege werden abgeholt");
                IList<string> fehler = new List<string>();
                string returnXml = null;
                // Both the library connection and the vast object are disposed right after the
                // single call.
                using (IBOLibrary boLib = ResourceConnection.ConnectToLibrary(ResourceConnection.DetectConnectionType(), "", ""))
                using (IVast vast = boLib.GetGlobalDataFactory().GetVast())
                    vast.AbholungPOZ(abholung, ref returnXml, ref fehler, certificate);
                // Error lines starting with "0;" are dropped, so a list holding only such lines
                // counts as success.
                WerteFehlerlisteAus(fehler.Where(f => !f.StartsWith("0;")).ToList());
            }
        }

        private void Notify(string text)
        {
            SplashScreenManager.Default.SetWaitFormCaption(text);
        }

        private void WerteFehlerlisteAus(IList<string> fehlerliste)
        {
            // A null or empty list means success.
            if (fehlerliste == null || !fehlerliste.Any())
            {
                MessageBox.Show("Die Aktion wurde erfolgreich ausgeführt");
                return;
            }

            var dialog = new FehlerDialog("Elster Aktion", fehlerliste);
            dialog.ShowDialog();
        }
    }
}
