/*
 * Turns an account, given either as IKonto or IKRKonto, into a KontoBase record carrying the
 * client number and office flag. Both constructors fill the same fields: the account number
 * becomes a string, and the account type and ledger kind are mapped onto the OnlineFibu enums. The
 * IKonto path first fetches ledger data through GetSachKonto, while the IKRKonto path reads
 * balance area and taxonomy key straight from the account; both end in the shared three-argument
 * mapping. The record is built once in the constructor and only read afterwards.
 */
using WeldeVia.Business.Rechnungswesen.OnlineFibu.Definitions.DataObjects;
using WeldeVia.Business.Rechnungswesen.OnlineFibu.Definitions;
using OnlineFibuEnums = WeldeVia.Business.Rechnungswesen.OnlineFibu.Definitions.OnlineFibuEnums;
using WeldeVia.Definitions.Fibu;
using System;

namespace WeldeVia.Business.Rechnungswesen.OnlineFibu
{
    internal class KontoHelper
    {
        /// <summary>
        /// Set only in a constructor and handed out through the KontoBase property; nothing in this
        /// class changes it later.
        /// </summary>
        private readonly KontoBase _KontoBase;

        /// <summary>
        /// The account is dereferenced directly for every field, so it must not be null.
        /// </summary>
        public KontoHelper(ulong mandantNr, bool isKanzlei, IKonto konto)
        {
            _KontoBase = new KontoBase()
            {
                MandantNr = mandantNr,
                IsKanzlei = isKanzlei,
                Nummer = konto.Nummer.ToString(),
                LangBezeichnung = konto.Langbezeichnung,
                KontoArt = BuildUpKontoArt(konto.KontoArt),
                SachkontoArt = BuildUpSachkontoArt(konto)
            };
        }

        /// <summary>
        /// Fills the same fields as the IKonto constructor; only the source of balance area and
        /// taxonomy key differs.
        /// </summary>
        public KontoHelper(ulong mandantNr, bool isKanzlei, IKRKonto konto)
        {
            _KontoBase = new KontoBase()
            {
                MandantNr = mandantNr,
                IsKanzlei = isKanzlei,
                Nummer = konto.Nummer.ToString(),
                LangBezeichnung = konto.Langbezeichnung,
                KontoArt = BuildUpKontoArt(konto.KontoArt),
                SachkontoArt = BuildUpSachkontoArt(konto)
            };
        }

        public KontoBase KontoBase
        {
            get { return _KontoBase; }
        }

        /// <summary>
        /// Only general ledger accounts get a specific kind; every other account type stays
        /// general.
        /// </summary>
        private static OnlineFibuEnums.SachkontoArten BuildUpSachkontoArt(KontoArt kontoArt,
                                                                   KontoBilanzBereich bereich,
                                                                   string ktoTaxonomie)
        {
            // Balance areas without a case in the switch below keep this value, so a ledger
            // account outside expense, income and balance ends up with no specific kind.
            var sachkontoart = OnlineFibuEnums.SachkontoArten.None;

            if (kontoArt != KontoArt.SachKonto)
                return OnlineFibuEnums.SachkontoArten.None;

            switch (bereich)
            {
                case KontoBilanzBereich.Aufwand:
                    sachkontoart = OnlineFibuEnums.SachkontoArten.Aufwand;
                    break;
                case KontoBilanzBereich.Ertrag:
                    sachkontoart = OnlineFibuEnums.SachkontoArten.Ertrag;
                    break;
                case KontoBilanzBereich.Bilanz:
                    // The bank check runs after the cash check, so a key matching both ends up as
                    // bank.
                    sachkontoart = OnlineFibuEnums.SachkontoArten.Bestand; //Hierbei handelt es sich um Bankkonten bzw. Kassenkonten
                    // Matches the exact cash key or any key that continues it after a dot; a key
                    // that only starts with the same characters but has no dot stays Bestand. The
                    // key must not be null here, as StartsWith is called on it.
                    if (ktoTaxonomie.StartsWith($"{Const.KtoTaxonomieKasse}.") || ktoTaxonomie == Const.KtoTaxonomieKasse)
                        sachkontoart = OnlineFibuEnums.SachkontoArten.Kasse;
                    if (ktoTaxonomie.StartsWith($"{Const.KtoTaxonomieBank}.") || ktoTaxonomie == Const.KtoTaxonomieBank)
                        sachkontoart = OnlineFibuEnums.SachkontoArten.Bank;
                    break;
            }

            return sachkontoart;
        }

        /// <summary>
        /// An account without ledger data counts as general.
        /// </summary>
        private static OnlineFibuEnums.SachkontoArten BuildUpSachkontoArt(IKonto konto)
        {
            // A missing ledger record ends the mapping early; the account type is checked only
            // later, in the three-argument overload.
            var sachKto = konto.GetSachKonto();

            if (sachKto == null)
                return OnlineFibuEnums.SachkontoArten.None;

            return BuildUpSachkontoArt(konto.KontoArt,
                                       sachKto.BilanzBereich,
                                       sachKto.KtoTaxonomyID);
        }

        private static OnlineFibuEnums.SachkontoArten BuildUpSachkontoArt(IKRKonto konto)
        {
            // Both values come straight from the account, with no lookup step that could return
            // null.
            return BuildUpSachkontoArt(konto.KontoArt,
                                       konto.BilanzBereich,
                                       konto.KtoTaxonomyID);
        }

        /// <summary>
        /// Unknown account types fall back to a general ledger account rather than being rejected.
        /// </summary>
        private static OnlineFibuEnums.KontoArten BuildUpKontoArt(KontoArt kontoart)
        {
            switch (kontoart)
            {
                case (KontoArt.SachKonto):
                    return OnlineFibuEnums.KontoArten.Sachkonto;
                case (KontoArt.DebitorKonto):
                    return OnlineFibuEnums.KontoArten.Kunde;
                case (KontoArt.KreditorKonto):
                    return OnlineFibuEnums.KontoArten.Lieferant;
                default:
                    return OnlineFibuEnums.KontoArten.Sachkonto;
            }
        }
    }
}
