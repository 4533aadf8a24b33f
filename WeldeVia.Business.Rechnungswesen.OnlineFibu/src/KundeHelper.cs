/*
 * Builds customer master data on top of the personal-account base record. It copies the dunning
 * flag from the debitor data and, for contacts that are persons, the name, first name and
 * salutation. Each missing piece ends the lookup early, so fields already set are kept and later
 * ones stay as the base record left them.
 */
using WeldeVia.Business.Rechnungswesen.OnlineFibu.DataObjects;
using WeldeVia.Business.Rechnungswesen.OnlineFibu.Definitions.DataObjects;
using WeldeVia.Definitions.Fibu;

namespace WeldeVia.Business.Rechnungswesen.OnlineFibu
{
    internal class KundeHelper : PersonenKontoHelper
    {
        private readonly KundeStammdaten _Kunde;

        public KundeHelper(ulong mandantNr, bool isKanzlei, IKonto kunde) : base(mandantNr, isKanzlei, kunde)
        {
            _Kunde = new KundeStammdaten(PersonenKontoStammdaten);

            IPersKonto persKunde = kunde.GetPersKonto();
            if (persKunde == null)
                return;

            DebitorDaten debitor = persKunde.GetDebitorDaten();
            if (debitor != null)
            {
                _Kunde.Mahnen = debitor.KannGemahntWerden;
            }

            var kontakt = persKunde.GetKontakt();
            // Contacts that are not persons fall through without any name data being copied.
            if (kontakt == null)
                return;
            if (kontakt.IsPerson)
            {
                // A person without PersonDaten still keeps the Mahnen value set above.
                if (kontakt.PersonDaten == null)
                    return;

                _Kunde.Name = kontakt.PersonDaten.Name;
                _Kunde.Vorname = kontakt.PersonDaten.Vorname;
                _Kunde.AdressAnrede = kontakt.PersonDaten.Anrede;
            }
        }

        public KundeStammdaten KundeStammdaten
        {
            get { return _Kunde; }
        }
    }
}
