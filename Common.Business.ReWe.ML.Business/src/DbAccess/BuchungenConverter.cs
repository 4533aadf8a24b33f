/*
 * Abstract base of the booking converters; the factory picks the subclass, and the subclass
 * implements ConvertBuchungen from the protected helpers. Header fields come from one booking, or
 * from a group merged field by field with a warning on disagreement. Detail lines resolve their
 * account numbers through the fiscal year into Buchungskonto objects with type, taxonomy and
 * person-account data. The remaining helpers decide which lines to skip, build taxonomy keys and
 * turn a tax key and date into a VAT percentage. Problems are traced against _target with the
 * client shown as "K12" for office client 12.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common.Business.Global.QueueWatcher;
using Common.Business.ReWe.ML.Business.Model;
using WeldeVia.Definitions;
using WeldeVia.Definitions.Fibu;

namespace Common.Business.ReWe.ML.Business.DbAccess
{
    /// <summary>
    /// Turns the bookings of one receipt from the engine into one Buchung; the source type picks the
    /// converter (DORRINEX: one booking per receipt, Akte: several bookings merged).
    /// </summary>
    public abstract class BuchungenConverter
    {
        /// <summary>
        /// Trace target for errors and warnings; the factory passes null when none is given.
        /// </summary>
        protected readonly Target _target;

        protected BuchungenConverter(bool officeClient, long clientNumber, bool printKontoNummer, Target target)
        {
            OfficeClient = officeClient;
            ClientNumber = clientNumber;
            PrintKontoNummer = printKontoNummer;
            _target = target;
        }

        public bool OfficeClient { get; }
        public long ClientNumber { get; }
        public bool PrintKontoNummer { get; }

        /// <summary>
        /// Any other source type throws ArgumentOutOfRangeException.
        /// </summary>
        public static BuchungenConverter GetSuitableConverter(Implementierung sourceType, bool officeClient, long clientNumber, bool printKontoNummer = false, Target target = null)
        {
            switch (sourceType)
            {
                case Implementierung.DORRINEX:
                    return new BuchungenConverterDorrinex(officeClient, clientNumber, printKontoNummer, target);
                case Implementierung.Akte:
                    return new BuchungenConverterAkte(officeClient, clientNumber, printKontoNummer, target);
                default:
                    throw new ArgumentOutOfRangeException(nameof(sourceType), sourceType, null);
            }
        }

        internal abstract Buchung ConvertBuchungen(IWirtschaftsjahr wj, List<IBuchung> dbBuchungen);

        /// <summary>
        /// The booking date is the first day of the booking month of the first booking.
        /// </summary>
        internal DateTime GetBuchungsdatum(List<IBuchung> dbBuchungen)
        {
            // First throws on an empty list, and a month outside 1..12 makes the DateTime
            // constructor throw. For year 2021, month 3 the result is 2021-03-01.
            IBuchung first = dbBuchungen.First();
            return new DateTime(first.BuchungsJahr, first.BuchungsMonat, 1);
        }

        protected Buchung ConvertBuchungOneToOneFlat(IBuchung dbBuchung)
        {
            var result = new Buchung
            {
                BuchungsGuid = dbBuchung.GetCreateBuchungsGuid(true),
                BuchungsNr = dbBuchung.BuchungsNr,
                BuchungsschluesselNr = dbBuchung.BuchungsschluesselNr,
                BelegDatum = dbBuchung.BelegDatum,
                BuchungsDatum = GetBuchungsdatum(new List<IBuchung> { dbBuchung })
            };
            // Null links add nothing.
            result.BelegLinks.AddRange(dbBuchung.Beleglinks ?? Enumerable.Empty<string>());
            return result;
        }

        protected Buchungsdetail ConvertBuchungsdetailOneToOne(IWirtschaftsjahr wj, IBuchungsDetail dbDetail)
        {
            // A zero account number gives a null Konto, which SkipOriginalBuchungsDetail then
            // drops.
            return new Buchungsdetail
            {
                Betrag = dbDetail.Betrag,
                Buchungstext = dbDetail.Buchungstext,
                Konto = ConvertKonto(wj, dbDetail.KontoNr),
                GegenKonto = ConvertKonto(wj, dbDetail.GegenKontoNr),
                SteuerschluesselNrTorderel = dbDetail.SteuerschluesselNr,
                BelegNr1 = dbDetail.BelegNr1,
                BelegNr2 = dbDetail.BelegNr2,
                UStId = dbDetail.UStId
            };
        }

        private Buchungskonto ConvertKonto(IWirtschaftsjahr wj, ulong kontoNr)
        {
            if (kontoNr == 0)
                return null;
            var result = new Buchungskonto { KontoNr = kontoNr };
            using (IKonto konto = wj.GetKonto(kontoNr))
            {
                // An account missing from the fiscal year is traced and returned with only KontoNr
                // set, leaving the type at its default and the taxonomy null.
                if (konto == null)
                {
                    Static.TraceError($"Can't load Konto {kontoNr} of client '{(OfficeClient ? "K" : "")}{ClientNumber}'", _target);
                    return result;
                }
                result.KontoKurzBezeichnung = konto.Kurzbezeichnung;
                result.UStId = konto.UStId;
                // Other account kinds leave BuchungskontoTyp at its default, and only ledger
                // accounts get a taxonomy.
                switch (konto.KontoArt)
                {
                    case KontoArt.SachKonto:
                        result.BuchungskontoTyp = Buchungskonto.KontoTyp.SachKonto;
                        result.KontoTaxonomy = konto.GetSachKonto()?.KtoTaxonomyID;
                        break;
                    case KontoArt.DebitorKonto:
                        result.BuchungskontoTyp = Buchungskonto.KontoTyp.DebitorKonto;
                        break;
                    case KontoArt.KreditorKonto:
                        result.BuchungskontoTyp = Buchungskonto.KontoTyp.KreditorKonto;
                        break;
                }
                // Person-account data: the tax number, the non-empty IBANs (an empty list when
                // there are no bank details) and the first address.
                IPersKonto persKonto = konto.GetPersKonto();
                if (persKonto != null)
                {
                    result.Steuernummer = persKonto.Steuernummer;
                    result.Ibans = persKonto.Bankverbindungen?.Select(b => b.IBAN).Where(i => !string.IsNullOrEmpty(i)).ToList() ?? new List<string>();
                    Adresse adresse = persKonto.GetKontakt()?.Adresse?.FirstOrDefault();
                    if (adresse != null)
                    {
                        result.StrasseHausNr = adresse.Strasse;
                        result.Plz = adresse.Plz;
                        result.Ort = adresse.Ort;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Lines without an account or with a zero amount carry nothing to learn.
        /// </summary>
        protected bool SkipOriginalBuchungsDetail(Buchungsdetail detail)
        {
            return detail.Konto == null || detail.Betrag == 0;
        }

        /// <summary>
        /// "taxonomy@taxkey", e.g. "AufwRHB.WarEK.5400@2".
        /// </summary>
        protected void BuildKontoTaxonomySlWithSl(Buchungskonto konto, int steuerschluesselNr)
        {
            // A null account is left alone. A creditor with key 9 gives "Kreditor@9", and a ledger
            // account without taxonomy gives "@9".
            if (konto != null)
                konto.KontoTaxonomySL = GetTaxonomy(konto) + "@" + steuerschluesselNr;
        }

        protected void BuildKontoTaxonomySlWithoutSl(Buchungskonto konto)
        {
            if (konto != null)
                konto.KontoTaxonomySL = GetTaxonomy(konto);
        }

        /// <summary>
        /// Person accounts have no taxonomy of their own: they stand as "Kreditor" or "Debitor".
        /// </summary>
        private static string GetTaxonomy(Buchungskonto konto)
        {
            switch (konto.BuchungskontoTyp)
            {
                case Buchungskonto.KontoTyp.KreditorKonto:
                    return "Kreditor";
                case Buchungskonto.KontoTyp.DebitorKonto:
                    return "Debitor";
                default:
                    // Ledger accounts and unset types use their own taxonomy, or "" when it is
                    // null.
                    return konto.KontoTaxonomy ?? "";
            }
        }

        /// <summary>
        /// The value of one field for a group of bookings; the bookings must agree on it.
        /// </summary>
        protected T MergeBuchungField<T>(List<IBuchung> dbBuchungen, string name, Func<IBuchung, T> field)
        {
            // Distinct uses default equality, and on disagreement the first value still wins after
            // the warning. An empty list makes First throw.
            List<T> values = dbBuchungen.Select(field).Distinct().ToList();
            if (values.Count > 1)
                Static.TraceWarning($"Different values of {name} in the bookings of one receipt of client '{(OfficeClient ? "K" : "")}{ClientNumber}'", _target);
            return values.First();
        }

        /// <summary>
        /// VAT percentage of a tax key on a date: 1 = reduced rate, 2 = standard rate (lowered from
        /// 1 July to 31 December 2020); other keys (50 = standard booking without tax) carry none.
        /// </summary>
        protected decimal ConvertTorderelSlToSteuersatzDict(DateTime datum, int steuerschluesselNr)
        {
            // Both bounds are inclusive. Key 2 on 2020-09-15 gives 16 and on 2021-01-01 gives 19,
            // and key 1 gives 5 or 7 in the same way.
            bool senkung2020 = datum >= new DateTime(2020, 7, 1) && datum <= new DateTime(2020, 12, 31);
            switch (steuerschluesselNr)
            {
                case 1:
                    return senkung2020 ? 5m : 7m;
                case 2:
                    return senkung2020 ? 16m : 19m;
                default:
                    return 0m;
            }
        }
    }
}
