using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Common.Business.Global.Elster.ElsterVdb;
using Common.Business.Global.Elster.ElsterVdb.Contracts;
using Common.UI.Global.Elster;
using DevExpress.Data;
using DevExpress.XtraSplashScreen;
using WeldeVia.Definitions;

namespace Common.App.Global.Elster.VdbVvw
{
    internal class DivaAbrufHelper
    {
        private readonly IRechteDataProvider _RechteDataProvider;
        private IList<CertInfo> _CertInfos;

        public DivaAbrufHelper()
        {
            _RechteDataProvider = new RechteDataProvider();
        }

        private void Notify(string text)
        {
            // This updates the caption of the wait form currently managed by
            // SplashScreenManager.Default.
            SplashScreenManager.Default.SetWaitFormCaption(text);
        }

        private void WerteFehlerlisteAus(IList<string> fehlerliste)
        {
            // A null list and an empty list both count as success and show the confirmation
            // message.
            if (fehlerliste == null || !fehlerliste.Any())
            {
                MessageBox.Show("Die Aktion wurde erfolgreich ausgeführt");
                return;
            }

            var dialog = new FehlerDialog("Elster Aktion", fehlerliste);
            // ShowDialog is modal, so this call blocks until the user closes the error dialog.
            dialog.ShowDialog();
        }
    }
}
