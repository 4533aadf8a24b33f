/*
 * Builds online master-data records (Mandant) for clients or offices from the business-object
 * library, and offers two month helpers. MandantenStammdaten and KanzleiStammdaten share
 * GetStammdaten, which looks up each number, skips ones that yield null and converts the rest
 * through GetMandant. GetMandant first reads contact data, then resolves a fiscal year for the
 * given date and, if one is found, fills the chart-of-accounts number, start month, and bank and
 * cash accounts. Last, it fills bank details from the client's first Bankverbindung.
 * GetAnfangsbestand and GetBuchungsmonatByKalendermonat are standalone virtual helpers that use no
 * instance state.
 */
using System;
using System.Collections.Generic;
using WeldeVia.Business.Rechnungswesen.OnlineFibu.Definitions.DataObjects;
using WeldeVia.Business.Rechnungswesen.OnlineFibu.Definitions.OnlineFibuEnums;
using WeldeVia.Definitions;
using static WeldeVia.Definitions.Enums;
using WeldeVia.Definitions.Fibu;

namespace WeldeVia.Business.Rechnungswesen.OnlineFibu
{
    /// <summary>
    /// MU / Mandantenübergabe
    /// </summary>
    public class OnlineMandanten
    {
        /// <summary>
        /// Source for every lookup; it may be null, in which case GetStammdaten returns an empty
        /// list instead of throwing.
        /// </summary>
        private readonly IBOLibrary _boLibrary;

        /// <summary>
        /// ctor
        /// </summary>
        public OnlineMandanten(IBOLibrary boLibrary)
        {
            _boLibrary = boLibrary;
        }

        /// <summary>
        /// Aufruf in TAS DLL: CAL OnlineConnectAPI/OnlineConnectAPI KorMandantenStammdaten /argument
        /// </summary>
        public List<Mandant> MandantenStammdaten(DateTime date, List<uint> mandantNrn)
        {
            // Takes the same path as KanzleiStammdaten; only the boolean passed to GetMandant
            // differs (false here, true there).
            return GetStammdaten(date, mandantNrn, (nr) => _boLibrary.GetMandant(nr, false));
        }

        /// <summary>
        /// Aufruf in TAS DLL: CAL OnlineConnectAPI/OnlineConnectAPI KorMandantenStammdaten /argument
        /// </summary>
        public List<Mandant> KanzleiStammdaten(DateTime date, List<uint> kanzleiNrn)
        {
            return GetStammdaten(date, kanzleiNrn, (nr) => _boLibrary.GetMandant(nr, true));
        }

        /// <summary>
        /// Berechnet für den angegebenen (LaufenderBuchungsmonat) Monat den Anfangsbestand eines Kontos.
        /// Als Anfangsbestand wird bei Aufruf für den 1. Buchungsmonat (normalerweise Januar) der Anfangsbestand genommen. 
        /// Ab Februar wird für monat = Monat-1 der Saldo verwendet.
        /// </summary>
        /// <param name="konto">Mandantenkonto oder Kanzleikonto</param>
        /// <param name="laufenderBuchungsmonat">laufender Monat (Für Jänner:1, ... für Dezember:12)</param>
        /// <returns>Anfangsbestand für den gegebenen Monat</returns>
        public virtual decimal? GetAnfangsbestand(IKonto konto, int laufenderBuchungsmonat)
        {
            // Month 1 takes the opening balance of month 1, and any other month takes the closing
            // balance of the previous month, e.g. month 4 reads Saldo(3, false); the range of the
            // month is not checked here.
            if (laufenderBuchungsmonat == 1)
            {
                return konto.AB(laufenderBuchungsmonat, false);
            }
            else
            {
                return konto.Saldo(laufenderBuchungsmonat - 1, false);
            }
        }

        /// <summary>
        /// Ermittelt den Buchungsmonat für einen angegebenen Kalendermonat. Muss 1-Basiert sein.
        /// Für das Wirtschaftsjahr Mai 2014-April 2015 würde für den Kalendermonat August der Buchungsmonat 
        /// 4 (4. Monat des Wirtschaftsjahres) ermittelt werden.
        /// </summary>
        /// <param name="wjBeginnMonat">1-Basierte Nummer des Monats in dem das Wj beginnt (zB Jänner=1, Dezember=12). Zum zB 
        /// für 03/2008-02/2009 = 3</param>
        /// <param name="ausgewaehlterKalenderMonat">1-Basierte Nummer des Kalendermonats. Zum zB August=8</param>
        /// <returns>1-Basierter Buchungsmonat</returns>
        public virtual int GetBuchungsmonatByKalendermonat(int wjBeginnMonat, int ausgewaehlterKalenderMonat)
        {
            // Shifts the calendar month so the fiscal-year start becomes 1, e.g. start 5 (May) and
            // August 8 gives 8 - 4 = 4; March 3 gives 3 - 4 = -1, which wraps to 11 below. For
            // inputs 1..12 the result stays in 1..12 (start 12, November 11 gives 0, wrapped to
            // 12).
            var laufenderBuchungsmonat = ausgewaehlterKalenderMonat - (wjBeginnMonat - 1);
            if (laufenderBuchungsmonat <= 0)
            {
                laufenderBuchungsmonat += 12;
            }
            return laufenderBuchungsmonat;
        }

        private List<Mandant> GetStammdaten(DateTime date, List<uint> nummern, Func<uint, IMandant> funcGetMandantOderKanzlei)
        {
            var mdl = new List<Mandant>();
            // Without a library an empty list is returned; a null number list would still throw at
            // the foreach.
            if (_boLibrary == null) return mdl;

            foreach (var nr in nummern)
            {
                var mandant = funcGetMandantOderKanzlei(nr);
                // Unknown numbers are skipped silently, so the result can be shorter than the
                // input and positions need not match; duplicate numbers produce duplicate records.
                if (mandant == null) continue;
                mdl.Add(GetMandant(mandant, date));
            }
            return mdl;
        }

        private Mandant GetMandant(IMandant mandant, DateTime date)
        {
            IMandantenDaten mandantenDaten = mandant.GetMandantenInterface(null);
            string bezeichnung;
            Kommunikation tel, fax;
            var anschrift = GetKontakt(mandantenDaten, out tel, out fax, out bezeichnung);

            // These defaults (start month 1, empty account lists, ZustKanzlei 0) stay in place
            // when no fiscal year is found; Stichtag is formatted with the current culture's short
            // date pattern.
            var onlineMandant = new Mandant
            {
                MandantNr = mandant.MandantNr,
                IsKanzlei = mandant.IsKanzlei(),
                FirmaBezeichnung = string.IsNullOrEmpty(bezeichnung) ? mandant.GetKurzbezeichnung() : bezeichnung,
                FirmaAnschrift = Static.GetAnschrift(anschrift),
                TelefonNr = tel == null ? string.Empty : tel.Nummer,
                FaxNr = fax == null ? string.Empty : fax.Nummer,
                BeginnMonatWj = 1,
                Bankkonten = new List<KontoStammdaten>(),
                Kassenkonten = new List<KontoStammdaten>(),
                ZustKanzlei = 0,
                Stichtag = date.ToShortDateString()
            };

            var wj = Wirtschaftsjahr(mandant, date);
            if (wj != null)
            {
                var kontenrahmen = wj.GetKontenrahmen();
                // Falls back to the fiscal year's KRNummer when there is no chart of accounts or
                // its origin number is 0.
                onlineMandant.KontenrahmenNr = kontenrahmen == null ? 0 : kontenrahmen.UrsprungsKontenrahmenNr;
                if (onlineMandant.KontenrahmenNr == 0)
                    onlineMandant.KontenrahmenNr = wj.KRNummer;

                onlineMandant.BeginnMonatWj = wj.Beginn.Month;

                var buchungsMonat = GetBuchungsmonatByKalendermonat(wj.Beginn.Month, date.Month);

                IKontoSuche search = wj.GetKontoSuche();

                search.SetFilter(new List<string> { "KBGS.B" }, false);
                onlineMandant.Bankkonten = new List<KontoStammdaten>();
                // Each matching account adds itself and its sub-accounts through StammKontoHelper,
                // with the fiscal-year end as reference date; the same search object is filtered
                // again for the cash accounts below.
                foreach (IKonto konto in search)
                {
                    var stammkontohelper = new StammKontoHelper((ulong)mandant.MandantNr, mandant.IsKanzlei(), konto, wj.Ende);
                    onlineMandant.Bankkonten.AddRange(stammkontohelper.KontoStammdatenMitUnterkonten);
                }

                search.SetFilter(new List<string> { "KBGS.KS" }, false);
                onlineMandant.Kassenkonten = new List<KontoStammdaten>();
                foreach (IKonto konto in search)
                {
                    var stammkontohelper = new StammKontoHelper((ulong)mandant.MandantNr, mandant.IsKanzlei(), konto, wj.Ende);
                    onlineMandant.Kassenkonten.AddRange(stammkontohelper.KontoStammdatenMitUnterkonten);
                }
            }

            //Bankverbindungen aus Mandant
            List<Bankverbindung> bankverbindungen = mandantenDaten.Bankverbindungen;
            // A null list returns the record without any bank fields; an empty list ends the same
            // way, because bvUeberweisung is then null.
            if (bankverbindungen == null)
            {
                return onlineMandant;
            }
            // Only the first entry is used, and it serves both transfer and direct debit, so both
            // field groups always get identical values; BLZ is formatted with the invariant
            // culture.
            Bankverbindung bvUeberweisung = bankverbindungen.Count > 0 ? bankverbindungen[0] : null;
            var bvLastschrift = bvUeberweisung;
            if (bvUeberweisung != null)
            {
                onlineMandant.UeberweisungBLZ = bvUeberweisung.BLZ.ToString(System.Globalization.CultureInfo.InvariantCulture);
                onlineMandant.UeberweisungKontoNr = bvUeberweisung.Konto;
                onlineMandant.UeberweisungIBAN = bvUeberweisung.IBAN;
                onlineMandant.UeberweisungSwiftBIC = bvUeberweisung.SwiftBIC;
            }
            if (bvLastschrift != null)
            {
                onlineMandant.LastschriftBLZ = bvLastschrift.BLZ.ToString(System.Globalization.CultureInfo.InvariantCulture);
                onlineMandant.LastschriftKontoNr = bvLastschrift.Konto;
                onlineMandant.LastschriftIBAN = bvLastschrift.IBAN;
                onlineMandant.LastschriftSwiftBIC = bvLastschrift.SwiftBIC;
            }
            return onlineMandant;
        }

        /// <summary>
        /// Prefers the Geschaeftspartner contact and falls back to Hauptprofil; all out values are
        /// set before the null check, so callers get null, null and an empty string when no contact
        /// exists.
        /// </summary>
        private static Adresse GetKontakt(IMandantenDaten mandantenDaten,
            out Kommunikation telefon, out Kommunikation fax, out string bezeichnung)
        {
            //Kontakt holen
            IKontakt kontakt = mandantenDaten.GetKontaktInterface(KontaktType.Geschaeftspartner) ??
                               mandantenDaten.GetKontaktInterface(KontaktType.Hauptprofil);
            telefon = null;
            fax = null;
            bezeichnung = string.Empty;
            if (kontakt == null)
                return null;

            // If a contact is both firm and person, the person name wins because it is checked
            // second.
            if (kontakt.IsFirma)
                bezeichnung = kontakt.FirmenDaten.Bezeichnung;
            if (kontakt.IsPerson)
                bezeichnung = kontakt.Name;

            // On client connections the contact name replaces whatever the firm or person checks
            // set.
            if (ResourceConnection.CurrentConnectionType == ResourceConnection.ConnectionType.Client)
                // Man beachte die Asymmetrie!
                bezeichnung = kontakt.Name;

            //Hauptadresse, bzw Postadresse
            Adresse anschrift = kontakt.Adresse.Find(adr => adr.AdressTyp ==
                                                            AdressTyp.Hausanschrift);
            // Hausanschrift is preferred over Postanschrift; the result is null if neither exists.
            if (anschrift == null)
                anschrift = kontakt.Adresse.Find(adr => adr.AdressTyp == AdressTyp.Postanschrift);

            //Hauptkommunikation
            telefon = kontakt.Kommunikation.Find(komm => komm.Typ == KommunikationsTyp.Telefon && komm.Bevorzugt);
            // Only entries flagged Bevorzugt count, and Find returns the first match; null leads
            // the caller to use an empty number.
            fax = kontakt.Kommunikation.Find(komm => komm.Typ == KommunikationsTyp.Fax && komm.Bevorzugt);

            return anschrift;
        }

        private IWirtschaftsjahr Wirtschaftsjahr(IMandant mandant, DateTime date)
        {
            // The project is requested for the calendar year of the date; without one, no
            // fiscal-year data is filled.
            var fib = (IFibuProject)mandant.GetProject(ProjektSachgebiet.Fibu, date.Year);
            if (fib == null) return null;
            try
            {
                // Tries three sources in order: the fiscal year containing the date, the last one
                // for that assessment year, then the latest one starting on or before the date.
                // Any exception yields null, so the record keeps its defaults.
                return fib.GetWJ(date) ?? fib.GetLastWJFuerVeranlagungsjahr(date.Year) ?? GetLastWj(fib, date);
            }
            catch (Exception)
            {
                return null;
            }
        }

        private static IWirtschaftsjahr GetLastWj(IFibuProject fibuProject, DateTime date)
        {
            // Scans from the newest index down and returns the first year starting on or before
            // the date, e.g. years starting 2019-05-01 and 2020-05-01 with date 2020-03-15 give
            // the 2019 year; with no years or only later ones, the result is null.
            for (var i = fibuProject.AnzahlWJ - 1; i >= 0; i--)
            {
                var wj = fibuProject.GetWJAt(i);
                if (wj.Beginn > date) continue;
                return wj;
            }
            return null;
        }
    }
}
