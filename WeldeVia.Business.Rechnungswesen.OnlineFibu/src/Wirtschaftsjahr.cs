/*
 * Wraps one fiscal year together with its client and Fibu project and converts its accounts into
 * online master-data lists. The account-list methods either walk all Sachkonten and then append
 * debtor and creditor accounts through AddPersonenkonten, or walk a KontoSuche filtered by account
 * ranges. They skip customer and supplier summary accounts through IsBebuchbar and map each
 * account through StammKontoHelper with the fiscal-year end as date. The customer and supplier
 * methods map debtor and creditor accounts through KundeHelper and LieferantHelper, optionally
 * only those changed since a date. Rahmenkonten reads the chart of accounts at a given validity
 * date instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WeldeVia.Business.Rechnungswesen.OnlineFibu.Definitions.DataObjects;
using WeldeVia.Definitions;
using WeldeVia.Definitions.Fibu;

namespace WeldeVia.Business.Rechnungswesen.OnlineFibu
{
    public class Wirtschaftsjahr
    {
        /// <summary>
        /// Set once in the constructor; apart from Rahmenkonten, every method dereferences it
        /// directly, so it must be non-null.
        /// </summary>
        private IWirtschaftsjahr _Wirtschaftsjahr;
        private IMandant _Mandant;
        private IFibuProject _FibuProject;

        internal Wirtschaftsjahr(IFibuProject fibuProject, IMandant mandant, IWirtschaftsjahr wj)
        {
            _FibuProject = fibuProject;
            _Mandant = mandant;
            _Wirtschaftsjahr = wj;
        }

        /// <summary>
        /// Das Geschäftsjahr beginnt an diesem Tag
        /// </summary>
        public DateTime Beginn
        {
            get { return _Wirtschaftsjahr.Beginn; }
        }

        /// <summary>
        /// Liefert alle Sachkonton nach OnlineAPI-Stammdaten
        /// </summary>
        public List<KontoStammdaten> KontenStammdaten()
        {
            // Result order is Sachkonten first, then debtors, then creditors; each account
            // collection is disposed right after it is read.
            var onlineKonten = new List<KontoStammdaten>();
            IKonten sachkonten = _Wirtschaftsjahr.GetSachkonten();
            // The list is filled in place through the ref parameter.
            BuildUpOnlineStammkonten(ref onlineKonten, ref sachkonten);
            ((IDisposable)sachkonten).Dispose();
            onlineKonten = AddPersonenkonten(onlineKonten);

            return onlineKonten;
        }

        /// <summary>
        /// Liefert alle Sachkonton nach OnlineAPI-Stammdaten
        /// </summary>
        private List<KontoStammdaten> KontenStammdatenMitUnterkonten()
        {
            // Same sequence as KontenStammdaten, except that each Sachkonto is expanded together
            // with its sub-accounts; person accounts are still added without sub-accounts.
            var onlineKonten = new List<KontoStammdaten>();
            IKonten sachkonten = _Wirtschaftsjahr.GetSachkonten();
            BuildUpOnlineStammkontenMitUnterkonten(ref onlineKonten, ref sachkonten);
            ((IDisposable)sachkonten).Dispose();
            onlineKonten = AddPersonenkonten(onlineKonten);

            return onlineKonten;
        }

        /// <summary>
        /// Liefert nach SachkonteNr Filter Sachonten nach OnlineAPI-Stammdaten
        /// </summary>
        public List<KontoStammdaten> KontenStammdaten(List<Kontenbereich> kontenbereiche)
        {
            // With null or empty ranges the full list, including person accounts, is returned;
            // with ranges, only matching accounts are returned and no person accounts are
            // appended.
            if (kontenbereiche == null || kontenbereiche.Any() == false)
                return KontenStammdaten();

            var onlineKonten = new List<KontoStammdaten>();
            IKontoSuche search = _Wirtschaftsjahr.GetKontoSuche();
            // A negative return from SetFilter ends with an empty list rather than an unfiltered
            // one.
            if (search.SetFilter(kontenbereiche) < 0)
                return onlineKonten;

            foreach (IKonto konto in search)
            {
                if (IsBebuchbar(konto))
                {
                    var stammkontohelper = new StammKontoHelper((ulong)_Mandant.MandantNr, _Mandant.IsKanzlei(), konto, _Wirtschaftsjahr.Ende);
                    onlineKonten.Add(stammkontohelper.KontoStammdaten);
                }
            }
            return onlineKonten;
        }

        /// <summary>
        /// Liefert alle Sachkonton nach OnlineAPI-Stammdaten
        /// </summary>
        /// <param name="kontenbereiche">Optional. Liefert alle Sachkonton nach OnlineAPI-Stammdaten</param>
        public List<KontoStammdaten> KontenStammdatenMitUnterkonten(List<Kontenbereich> kontenbereiche)
        {
            if (kontenbereiche == null || kontenbereiche.Any() == false)
                return KontenStammdatenMitUnterkonten();

            var onlineKonten = new List<KontoStammdaten>();
            IKontoSuche search = _Wirtschaftsjahr.GetKontoSuche();
            int result = 0;
            if (kontenbereiche != null && kontenbereiche.Any())
                result = search.SetFilter(kontenbereiche);
            // A negative filter result ends with an empty list, as in KontenStammdaten.
            if (result < 0)
                return onlineKonten;

            foreach (IKonto konto in search)
            {
                if (IsBebuchbar(konto))
                {
                    var stammkontohelper = new StammKontoHelper((ulong)_Mandant.MandantNr, _Mandant.IsKanzlei(), konto, _Wirtschaftsjahr.Ende);
                    // Each bookable account contributes itself plus its sub-accounts, so one
                    // account can add several entries.
                    onlineKonten.AddRange(stammkontohelper.KontoStammdatenMitUnterkonten);
                }
            }
            return onlineKonten;
        }


        /// <summary>
        /// Returns an empty list when the fiscal year or its chart of accounts is missing. Null or
        /// empty ranges leave the search unfiltered, and here the SetFilter result is ignored.
        /// Accounts are dated with gueltigAm, not with the fiscal-year end.
        /// </summary>
        public List<KontoStammdaten> Rahmenkonten(DateTime gueltigAm, List<Kontenbereich> kontenbereiche)
        {
            var onlineKonten = new List<KontoStammdaten>();
            if (_Wirtschaftsjahr == null) return onlineKonten;
            IKontenrahmen krm = _Wirtschaftsjahr.GetKontenrahmen();
            if (krm == null) return onlineKonten;
            IKRKontoSuche search = krm.GetKontoSuche(gueltigAm);
            if (kontenbereiche != null && kontenbereiche.Count > 0)
            {
                search.SetFilter(kontenbereiche);
            }
            foreach (IKRKonto krkonto in search)
            {
                if (IsBebuchbar(krkonto))
                {
                    var stammkontohelper = new StammKontoHelper((ulong)_Mandant.MandantNr, _Mandant.IsKanzlei(), krkonto, gueltigAm);
                    onlineKonten.Add(stammkontohelper.KontoStammdaten);
                }
            }
            return onlineKonten;
        }

        /// <summary>
        /// Liefert alle Kunden nach OnlineAPI-Stammdaten
        /// </summary>
        public List<KundeStammdaten> KundenStammdaten()
        {
            IKonten kunden = _Wirtschaftsjahr.GetDebitorkonten();
            // Passing null makes BuildUpOnlineKunden use DateTime(1,1,1), so every debtor is
            // included.
            return BuildUpOnlineKunden(kunden, null);
        }

        /// <summary>
        /// Liefert alle Kunden nach OnlineAPI-Stammdaten
        /// </summary>
        /// <param name="seit">Nach diesem Datum geänderte Kundenstammdaten</param>
        public List<KundeStammdaten> KundenStammdaten(DateTime seit)
        {
            IKonten kunden = _Wirtschaftsjahr.GetDebitorkonten();
            // Only debtors whose last master-data change is on or after seit are returned.
            return BuildUpOnlineKunden(kunden, seit);
        }

        /// <summary>
        /// Liefert alle Lieferanten nach OnlineAPI-Stammdaten
        /// </summary>
        public List<LieferantStammdaten> LieferantenStammdaten()
        {
            IKonten lieferanten = _Wirtschaftsjahr.GetKreditorkonten();
            return BuildUpOnlineLieferanten(lieferanten, null);
        }

        /// <summary>
        /// Liefert alle Lieferanten nach OnlineAPI-Stammdaten
        /// </summary>
        /// <param name="seit">Nach diesem Datum geänderte Lieferantenstammdaten</param>
        public List<LieferantStammdaten> LieferantenStammdaten(DateTime seit)
        {
            IKonten lieferanten = _Wirtschaftsjahr.GetKreditorkonten();
            return BuildUpOnlineLieferanten(lieferanten, seit);
        }

        /// <summary>
        /// Liefert alle Buchungen aus allen Sachkonten enes WJ als GET-Objekt
        /// Für Mandantenübergabe vwendet. Für OnlineBuchungen wird diese Methode nicht empfohlen, da in OnlineBuchungen das WJ in dem sich das BuDatum des Kontos befindet zu ermitteln ist,
        /// was bei dieser Methode nicht unterstüzt wird.
        /// </summary>
        /// <returns>Kontobuchungen nach Online-Fibu Definition</returns>
        [Obsolete("Diese Methode wird für MU nicht mehr benötigt. Bitte nicht verwenden.")]
        public List<Kontobuchung> GetKontobuchungen(int periode)
        {
            // Collects, for one period, the postings of all Sachkonten into a single
            // KontobuchungHelper and returns its combined list.
            var onlineKontobuchungen = new List<Kontobuchung>();
            var sachkonten = _Wirtschaftsjahr.GetSachkonten();

            KontobuchungHelper kontobuchungHelper = new KontobuchungHelper(_Mandant.MandantNr, _Mandant.IsKanzlei(), _Wirtschaftsjahr);

            foreach (IKonto konto in sachkonten)
            {
                IKontierungen kontierungen = konto.GetKontierungen();
                // Each account's Kontierungen are restricted to the requested period before they
                // are handed to the helper.
                kontierungen.SetFilter(periode);
                kontobuchungHelper.Add(kontierungen);
            }

            onlineKontobuchungen.AddRange(kontobuchungHelper.Kontobuchungen);

            return onlineKontobuchungen;
        }

        // Helper methods

        private void BuildUpOnlineStammkonten(ref List<KontoStammdaten> onlineKonten, ref IKonten konten)
        {
            // Adds one entry per bookable account, without sub-accounts, to the caller's list.
            foreach (IKonto konto in konten)
            {
                if (IsBebuchbar(konto))
                {
                    var stammkontohelper = new StammKontoHelper((ulong)_Mandant.MandantNr, _Mandant.IsKanzlei(), konto, _Wirtschaftsjahr.Ende);
                    onlineKonten.Add(stammkontohelper.KontoStammdaten);
                }
            }
        }

        private List<KundeStammdaten> BuildUpOnlineKunden(IKonten kunden, DateTime? seit)
        {
            // A missing date becomes the smallest DateTime, so no account is excluded; because the
            // comparison is strict, changes made exactly at seit are kept.
            if (seit == null)
                seit = new DateTime(1, 1, 1);
            var onlineKunden = new List<KundeStammdaten>();
            foreach (IKonto debkonto in kunden)
            {
                if (debkonto.LetzteStammdatenAenderungAm < seit) continue;
                var onlineKunde = new KundeHelper(_Mandant.MandantNr, _Mandant.IsKanzlei(), debkonto);
                onlineKunden.Add(onlineKunde.KundeStammdaten);
            }
            return onlineKunden;
        }

        private List<LieferantStammdaten> BuildUpOnlineLieferanten(IKonten lieferanten, DateTime? seit)
        {
            // Same rule as for customers: null includes all suppliers, and a change at exactly
            // seit is kept.
            if (seit == null)
                seit = new DateTime(1, 1, 1);
            var onlineLieferanten = new List<LieferantStammdaten>();
            foreach (IKonto lieferant in lieferanten)
            {
                if (lieferant.LetzteStammdatenAenderungAm < seit) continue;
                var onlineLieferant = new LieferantHelper(_Mandant.MandantNr, _Mandant.IsKanzlei(), lieferant);
                onlineLieferanten.Add(onlineLieferant.LieferantStammdaten);
            }
            return onlineLieferanten;
        }

        private void BuildUpOnlineStammkontenMitUnterkonten(ref List<KontoStammdaten> onlineKonten, ref IKonten konten)
        {
            foreach (IKonto konto in konten)
            {
                if (IsBebuchbar(konto))
                {
                    var stammkontohelper = new StammKontoHelper((ulong)_Mandant.MandantNr, _Mandant.IsKanzlei(), konto, _Wirtschaftsjahr.Ende);
                    onlineKonten.AddRange(stammkontohelper.KontoStammdatenMitUnterkonten);
                }
            }
        }

        /// <summary>
        /// Appends debtors, then creditors, to the same list instance and returns that instance;
        /// each collection is disposed after it is read.
        /// </summary>
        private List<KontoStammdaten> AddPersonenkonten(List<KontoStammdaten> onlineKonten)
        {
            IKonten debitorkonten = _Wirtschaftsjahr.GetDebitorkonten();
            BuildUpOnlineStammkonten(ref onlineKonten, ref debitorkonten);
            ((IDisposable)debitorkonten).Dispose();
            IKonten kreditorkonten = _Wirtschaftsjahr.GetKreditorkonten();
            BuildUpOnlineStammkonten(ref onlineKonten, ref kreditorkonten);
            ((IDisposable)kreditorkonten).Dispose();

            return onlineKonten;
        }

        /// <summary>
        /// Prüft ob auf das Konto selbst gebucht werden darf
        /// </summary>
        private static bool IsBebuchbar(IKonto konto)
        {
            // Only customer and supplier summary accounts are excluded; an account without a
            // Sachkonto counts as bookable.
            var sachK = konto.GetSachKonto();
            if (sachK != null)
            {
                if (sachK.IsKundenVerdichtungskonto())
                    return false;
                if (sachK.IsLieferantenVerdichtungskonto())
                    return false;
            }
            return true;
        }

        private static bool IsBebuchbar(IKRKonto konto)
        {
            // Chart-of-accounts entries are checked directly, with the same two exclusions as for
            // fiscal-year accounts.
            if (konto.IsKundenVerdichtungskonto())
                return false;
            if (konto.IsLieferantenVerdichtungskonto())
                return false;
            return true;
        }
    }
}
