/*
 * Builds one KostenstelleStammdaten record at construction from a cost centre, tagging it with the
 * Mandant number, the Kanzlei flag and the cost circle number the caller passes in.
 */
using WeldeVia.Business.Rechnungswesen.OnlineFibu.Definitions.DataObjects;
using WeldeVia.Definitions.Controlling;
using System;

namespace WeldeVia.Business.Rechnungswesen.OnlineFibu
{
    internal class KostenstelleHelper
    {
        private readonly KostenstelleStammdaten _Kostenstelle;

        public KostenstelleHelper(ulong mandantNr, bool isKanzlei, int kostKreisNr, IKostenstelle kostenstelle)
        {
            _Kostenstelle = new KostenstelleStammdaten()
            {
                MandantNr = mandantNr,
                IsKanzlei = isKanzlei,
                //Da wir in WeldeVia auch negative Kostenstellen haben
                Nummer = (ulong)Math.Abs(kostenstelle.Nummer),
                Bezeichnung = kostenstelle.GetBezeichnung(),
                KostenKreisNr = kostKreisNr
            };
        }

        public KostenstelleStammdaten KostenstelleStammdaten
        {
            get { return _Kostenstelle; }
        }
    }
}
