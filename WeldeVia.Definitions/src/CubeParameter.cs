using System;
using System.Collections.Generic;

namespace WeldeVia.Definitions
{
    /// <summary>
    /// Query parameters for a cube report. Optional settings default to the widest, unmodified
    /// query.
    /// </summary>
    public class CubeParameter
    {
        public enum Buchungszustand { Vorlaeufig, Endgueltig, All }

        public string Bereich { set; get; }
        public DateTime Datum { set; get; }
        public Auswertungskreis Auswertungskreis { set; get; }
        public IList<IMandant> Kumulierungsmandanten { set; get; }
        public Buchungszustand BuchungszustandAbruf { set; get; }
        public bool Abschlussbuchungen { set; get; }
        public bool Personenkontenumgliederung { set; get; }
        public bool Unterkonten { set; get; }

        /// <summary>
        /// AfaVariante and Bilanzschema are not set by the constructors, so they stay 0 unless
        /// assigned.
        /// </summary>
        public int AfaVariante { set; get; }

        public int Bilanzschema { set; get; }

        /// <summary>
        /// Initialisiert ein neues Feldobjekt mit den angegebenen Werten.
        /// </summary>
        /// <param name="bereich">Gibt hier den XML-Namen der Berichtsart an</param>
        /// <param name="datum">Datum</param>
        /// <param name="auswertungskreis">Auswertungskreis</param>
        public CubeParameter(string bereich, DateTime datum, Auswertungskreis auswertungskreis)
        {
            Bereich = bereich;
            Datum = datum;
            Auswertungskreis = auswertungskreis;
            // Null means no consolidated clients. Consumers must handle null, not an empty list.
            Kumulierungsmandanten = null;
            // All requests both provisional and final bookings by default.
            BuchungszustandAbruf = Buchungszustand.All;
            Abschlussbuchungen = false;
            Personenkontenumgliederung = false;
            Unterkonten = false;
        }

        /// <summary>
        /// Initialisiert ein neues Feldobjekt mit den angegebenen Werten.
        /// </summary>
        /// <param name="bereich">Gibt hier den XML-Namen der Berichtsart an</param>
        /// <param name="datum">Datum</param>
        public CubeParameter(string bereich, DateTime datum)
            : this(bereich, datum, null)
        {
        }
    }
}
