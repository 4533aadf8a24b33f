/*
 * Converts the booking details of an IKontierungen collection into Kontobuchung records and
 * collects them in one list that grows with every Add call. Each detail's signed amount is split
 * into an absolute Umsatz and a credit flag. Its period is mapped to a calendar month and year
 * using the fiscal year passed to the constructor. Every record is also stamped with the Mandant
 * number and the Kanzlei flag.
 */
using WeldeVia.Definitions.Fibu;
using System;
using System.Collections.Generic;
using WeldeVia.Business.Rechnungswesen.OnlineFibu.Definitions.DataObjects;

namespace WeldeVia.Business.Rechnungswesen.OnlineFibu
{
    internal class KontobuchungHelper
    {
        private readonly ulong _MandantNr;
        private readonly bool _IsKanzlei;
        private readonly IWirtschaftsjahr _Wirtschaftsjahr;
        /// <summary>
        /// Created once in the constructor and never cleared; Kontobuchungen returns this same
        /// instance, so callers see later additions.
        /// </summary>
        private readonly List<Kontobuchung> _Kontobuchungen;

        public KontobuchungHelper(ulong mandantNr, bool isKanzlei, IWirtschaftsjahr wirtschaftsjahr)
        {
            _MandantNr = mandantNr;
            _IsKanzlei = isKanzlei;
            _Wirtschaftsjahr = wirtschaftsjahr;

            _Kontobuchungen = new List<Kontobuchung>();
        }

        public List<Kontobuchung> Kontobuchungen
        {
            get { return _Kontobuchungen; }
        }

        public void Add(IKontierungen kontierungen)
        {
            foreach (IBuchungsDetail kontierung in kontierungen)
            {
                var datum = BuchungsZeitraum(kontierung.Buchung.Periode);

                var kto = new Kontobuchung()
                {
                    MandantNr = _MandantNr,
                    IsKanzlei = _IsKanzlei,
                    Beleg1 = kontierung.BelegNr1,
                    Beleg2 = kontierung.BelegNr2,
                    Umsatz = Math.Abs(kontierung.Betrag),
                    IsHaben = kontierung.Betrag < 0,
                    BelegDatum = kontierung.Buchung.BelegDatum,
                    BuchungskreisNr = kontierung.Buchung.BuchungskreisNr,
                    Buchungstext = kontierung.Buchungstext,
                    BuSatzNr = kontierung.Buchung.BuchungsNr,
                    GegenKontoNr = kontierung.GegenKontoNr,
                    KontoNr = kontierung.KontoNr,
                    KalenderMonat = datum.Month,
                    KalenderJahr = datum.Year
                };

                _Kontobuchungen.Add(kto);
            }
        }

        /// <summary>
        /// Periods up to 12 are month offsets from the fiscal year start; with Beginn in July,
        /// period 3 gives September. Any period above 12 maps to the fiscal year end date.
        /// </summary>
        private DateTime BuchungsZeitraum(int periode)
        {
            if (periode > 12)
            {
                return _Wirtschaftsjahr.Ende;
            }
            else
            {
                return _Wirtschaftsjahr.Beginn.AddMonths(periode - 1);
            }
        }
    }
}
