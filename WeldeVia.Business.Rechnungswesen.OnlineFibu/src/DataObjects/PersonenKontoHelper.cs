/*
 * Builds the master data of a personal account from an IKonto and its IPersKonto, all inside the
 * constructor; the public property only returns the finished object. The VAT id is always copied.
 * Address, contact person, bank connection, e-mail and a direct-debit flag are filled only when an
 * IPersKonto exists. BuildUpBankverbindung must run before SetzeBankVerbindung, because the latter
 * maps the source entry that the former stores in _Bankverbindung.
 */
using WeldeVia.Definitions;
using static WeldeVia.Definitions.Enums;
using WeldeVia.Definitions.Fibu;
using WeldeVia.Business.Rechnungswesen.OnlineFibu.Definitions.DataObjects;

namespace WeldeVia.Business.Rechnungswesen.OnlineFibu.DataObjects
{
    internal class PersonenKontoHelper : KontoHelper
    {
        private readonly PersonenKontoStammdaten _PersonenKonto;
        /// <summary>
        /// _Bankverbindung is the source entry taken from the IPersKonto, and _BankVerbindung is
        /// the mapped copy handed to the result; the two names differ only in the case of one
        /// letter.
        /// </summary>
        private Bankverbindung _Bankverbindung = null;
        private BankVerbindung _BankVerbindung = null;

        public PersonenKontoHelper(ulong mandantNr, bool isKanzlei, IKonto personenkonto)
            : base(mandantNr, isKanzlei, personenkonto)
        {
            _PersonenKonto = new PersonenKontoStammdaten(KontoBase);

            _PersonenKonto.UStId = personenkonto.UStId;

            IPersKonto perskonto = personenkonto.GetPersKonto();
            // Without an IPersKonto the result keeps only the base data and UStId, and
            // LastschriftVerfahren stays at its default.
            if (perskonto == null)
                return;

            _PersonenKonto.Anschrift = BuildUpAnschrift(perskonto);
            _PersonenKonto.Ansprechpartner = BuildUpAnsprechpartner(perskonto);
            BuildUpBankverbindung(perskonto);
            SetzeBankVerbindung();
            _PersonenKonto.EMail = BuildUpKommunikation(perskonto);
            // The flag is true for the four direct-debit payment methods: for example,
            // SEPABasislastschrift gives true and any other Zahlungsart gives false.
            _PersonenKonto.LastschriftVerfahren = (perskonto.Zahlungsart == Zahlungsart.Einzugsermaechtigungsverfahren)
                                    || (perskonto.Zahlungsart == Zahlungsart.Abbuchungsauftragsverfahren)
                                    || (perskonto.Zahlungsart == Zahlungsart.SEPABasislastschrift)
                                    || (perskonto.Zahlungsart == Zahlungsart.SEPAFirmenlastschrift);
        }

        private void BuildUpBankverbindung(IPersKonto perskonto)
        {
            _Bankverbindung = null;
            if (perskonto.Bankverbindungen == null)
                return;

            // Both branches take index 0, so any non-empty list yields its first entry, and an
            // empty or null list leaves the field null.
            if ((_Bankverbindung == null) && (perskonto.Bankverbindungen.Count == 1))
            {
                _Bankverbindung = perskonto.Bankverbindungen[0];
            }

            if ((_Bankverbindung == null) && (perskonto.Bankverbindungen.Count > 1))
            {
                _Bankverbindung = perskonto.Bankverbindungen[0];
            }
        }

        private string BuildUpKommunikation(IPersKonto perskonto)
        {
            IKontakt kontakt = perskonto.GetKontakt();
            if (kontakt == null)
                return string.Empty;

            if (kontakt.Kommunikation == null)
                return string.Empty;

            // Only the first entry of type Email is used, and its Nummer field holds the address.
            // A missing contact, list or entry each give an empty string rather than null.
            Kommunikation eMail = kontakt.Kommunikation.Find(kom => kom.Typ == KommunikationsTyp.Email);
            if (eMail == null)
                return string.Empty;

            return eMail.Nummer;
        }

        private Anschrift BuildUpAnschrift(IPersKonto perskonto)
        {
            IKontakt kontakt = perskonto.GetKontakt();
            if (kontakt == null)
                return null;

            if (kontakt.Adresse == null)
                return null;

            // Both lookups run up front, so that the delivery address can stand in when no billing
            // address exists. If neither is present, null is passed on to Static.GetAnschrift.
            Adresse rechnunsAdresse = kontakt.Adresse.Find(adr => adr.AdressTyp == AdressTyp.Rechnungsanschrift);
            Adresse lieferAdresse = kontakt.Adresse.Find(adr => adr.AdressTyp == AdressTyp.Lieferanschrift);

            if (rechnunsAdresse == null)
                rechnunsAdresse = lieferAdresse;

            return Static.GetAnschrift(rechnunsAdresse);
        }

        /// <summary>
        /// Only the first Ansprechpartner counts: a person yields PersonDaten.Name and a company
        /// yields FirmenDaten.Bezeichnung. Any missing part, or a contact that is neither, yields
        /// an empty string.
        /// </summary>
        private string BuildUpAnsprechpartner(IPersKonto personenkonto)
        {
            string nameAnsprechpartner = string.Empty;

            if (personenkonto.Ansprechpartner == null)
                return nameAnsprechpartner;

            if (personenkonto.Ansprechpartner.Count == 0)
                return nameAnsprechpartner;

            IKontakt kontakt = personenkonto.Ansprechpartner[0];
            if (kontakt == null)
                return nameAnsprechpartner;

            if (kontakt.IsPerson)
            {
                if (kontakt.PersonDaten == null)
                    return nameAnsprechpartner;
                
                nameAnsprechpartner = kontakt.PersonDaten.Name;
                return nameAnsprechpartner;
            }

            if (kontakt.IsFirma)
            {
                if (kontakt.FirmenDaten == null)
                    return nameAnsprechpartner;

                nameAnsprechpartner = kontakt.FirmenDaten.Bezeichnung;
                return nameAnsprechpartner;
            }

            return nameAnsprechpartner;
        }

        public PersonenKontoStammdaten PersonenKontoStammdaten
        {
            get
            {
                return _PersonenKonto;
            }
        }

        private void SetzeBankVerbindung()
        {
            // When the constructor makes its single call, the field is still null, so the value
            // comes from the mapping property below.
            _BankVerbindung = _BankVerbindung ?? BankVerbindung;
            _PersonenKonto.BankVerbindung = _BankVerbindung;
        }

        /// <summary>
        /// Each read builds a new BankVerbindung by copying the five fields of the source entry,
        /// and it returns null when there is no source entry.
        /// </summary>
        private BankVerbindung BankVerbindung
        {
            get
            {
                if (_Bankverbindung == null)
                    return null;

                return new BankVerbindung
                {
                    Bezeichnung = _Bankverbindung.Bankbezeichnung,
                    BLZ = _Bankverbindung.BLZ,
                    IBAN = _Bankverbindung.IBAN,
                    KontoNummer = _Bankverbindung.Konto,
                    SwiftBIC = _Bankverbindung.SwiftBIC
                };
            }
        }
    }
}
