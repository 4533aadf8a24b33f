/*
 * Builds supplier master data on top of the personal-account base record. It takes the customer
 * number at the supplier from the creditor data, and the payment days and discount percent from
 * the payment condition of the same personal account.
 */
using WeldeVia.Business.Rechnungswesen.OnlineFibu.DataObjects;
using WeldeVia.Business.Rechnungswesen.OnlineFibu.Definitions.DataObjects;
using WeldeVia.Definitions.Fibu;

namespace WeldeVia.Business.Rechnungswesen.OnlineFibu
{
    internal class LieferantHelper : PersonenKontoHelper
    {
        private readonly LieferantStammdaten _Lieferant;

        public LieferantHelper(ulong mandantNr, bool isKanzlei, IKonto lieferant) : base(mandantNr, isKanzlei, lieferant)
        {
            _Lieferant = new LieferantStammdaten(PersonenKontoStammdaten);
            IPersKonto persLieferant = lieferant.GetPersKonto();

            // Returning here skips GetZahlungsKondition, so ZahlungsZielTage and SkontoProzent are
            // not reset to 0 on this path.
            if (persLieferant == null)
                return;

            KreditorDaten kreditor = persLieferant.GetKreditorDaten();
            if (kreditor != null)
            {
                _Lieferant.KundenNrBeimLieferanten = kreditor.KundenNrBeimLieferanten;
            }
            // Runs whether or not creditor data exists, because the payment condition is read
            // separately.
            GetZahlungsKondition(lieferant);
        }

        public LieferantStammdaten LieferantStammdaten
        {
            get { return _Lieferant; }
        }

        /// <summary>
        /// Sets both payment fields to 0 first, so a missing personal account or payment condition
        /// yields 0 days and 0 percent.
        /// </summary>
        private void GetZahlungsKondition(IKonto lieferant)
        {
            _Lieferant.ZahlungsZielTage = 0;
            _Lieferant.SkontoProzent = 0;
            IPersKonto persLieferant = lieferant.GetPersKonto();

            if (persLieferant == null)
                return;

            IZahlungsKondition kondition = persLieferant.GetZahlungsKondition();
            if (kondition == null)
                return;

            _Lieferant.ZahlungsZielTage = kondition.NettoTage;
            _Lieferant.SkontoProzent = kondition.SkontoProzent;
        }
    }
}
