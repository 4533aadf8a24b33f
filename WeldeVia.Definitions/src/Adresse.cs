using System;

namespace WeldeVia.Definitions
{
    /// <summary>
    /// Address record; street, house number and suffix can be set directly or derived on demand
    /// from the full street string.
    /// </summary>
    public class Adresse
    {
        private string _strasseOhneHausNr;
        private string _hausnummer;
        private string _zusatz;


        public WeldeVia.Definitions.Enums.AdressTyp AdressTyp { get; set; }


        public string Land { get; set; }
        public string Bundesland { get; set; }
        public string Plz { get; set; }
        public string Ort { get; set; }

        /// <summary>
        /// Enthält die vollständige Strasse. Hausnummern und Zusätze können aus diesem Feld extrahiert werden, wenn <see cref="Strasse"/> mit einer Hausnummer endet.
        /// </summary>
        public string Strasse { get; set; }

        /// <summary>
        /// Dieses Feld enthält nur die Strasse, ohne Hausnummer (auch ohne Hausnummerzusatz). Ist kein Wert gesetzt, wird er aus <see cref="Strasse"/> ermittelt.
        /// </summary>
        public string StrasseOhneHausNr
        {
            get
            {
                // Derives lazily only while the backing field is null or empty; the split result
                // is cached in the field, so an explicit empty value is recomputed from Strasse on
                // the next read.
                if (String.IsNullOrEmpty(_strasseOhneHausNr) && !String.IsNullOrEmpty(Strasse))
                {
                    string hausnummer, hausnummerZusatz;
                    SplitStrasseHausnummer(Strasse, out _strasseOhneHausNr, out hausnummer, out hausnummerZusatz);
                }

                return _strasseOhneHausNr;
            }
            set { _strasseOhneHausNr = value; }
        }

        /// <summary>
        /// Enthält die Hausnummer (ohne Hausnummerzusatz).
        /// </summary>
        public string Hausnummer
        {
            get
            {
                // Same lazy rule as StrasseOhneHausNr; only the number part is kept, the other
                // split outputs are discarded.
                if (string.IsNullOrEmpty(_hausnummer) && !string.IsNullOrEmpty(Strasse))
                {
                    string straßeOhne, hausnummerZusatz;
                    SplitStrasseHausnummer(Strasse, out straßeOhne, out _hausnummer, out hausnummerZusatz);
                }

                return _hausnummer;
            }
            set { _hausnummer = value; }
        }

        /// <summary>
        /// Zusatz zur Hausnummer (bspw. "n").
        /// </summary>
        public string Hausnummerzusatz
        {
            get
            {
                // Trailing text after the digits is cached here, e.g. "Hauptstr. 12 a" yields "a".
                if (string.IsNullOrEmpty(_zusatz) && !string.IsNullOrEmpty(Strasse))
                {
                    string straßeOhne, hausnummer;
                    SplitStrasseHausnummer(Strasse, out straßeOhne, out hausnummer, out _zusatz);
                }

                return _zusatz;
            }
            set { _zusatz = value; }
        }

        public string Adressergaenzung { get; set; }


        /// <summary>
        /// Aus einem kompleten String einer Straße mit Hausnummer, sollen Straße ohne Hausnummer, Hausnummer und HausnummerZusatz getrennt werden. Erfolgt aber keine Trennung, wird die originale Straße übernommen und Hausnummer sowie HausnummerZusatz bleibt einfach leer.
        /// </summary>
        /// <param name="strasseMitHausNr">Enthält Straße mit Hausnummer.</param>
        /// <param name="strasseOhneHausNr">Enthält Straße OHNE Hausnummer.</param>
        /// <param name="hausnummer">Enthält die gefundene Hausnummer.</param>
        /// <param name="hausnummerzusatz">Enthält den evtl. gefundnen Hausnummerzusatz.</param>
        public void SplitStrasseHausnummer(string strasseMitHausNr, out string strasseOhneHausNr, out string hausnummer, out string hausnummerzusatz)
        {
            // All outputs start empty so a failed or skipped split never leaves them unassigned or
            // null.
            strasseOhneHausNr = "";
            hausnummer = "";
            hausnummerzusatz = "";

            try
            {
                // A null argument throws here and lands in the catch, which then sets
                // strasseOhneHausNr to null.
                if (strasseMitHausNr.Length > 0)
                {
                    int i = 0;
                    // i becomes the index of the first digit, or the full length when there is
                    // none.
                    foreach (char c in strasseMitHausNr.ToCharArray())
                    {
                        if (System.Char.IsDigit(c)) break;
                        i++;
                    }

                    int j = 0;
                    // Everything from the first digit on; empty when the input holds no digit.
                    string restHausnummer = strasseMitHausNr.Substring(i, strasseMitHausNr.Length - i);
                    if (restHausnummer.Length > 0)
                    {
                        // j counts the leading digits only, so "12a" gives j = 2.
                        foreach (char c in restHausnummer.ToCharArray())
                        {
                            if (!System.Char.IsDigit(c)) break;
                            j++;
                        }
                    }

                    // Example: "Hauptstr. 12a" gives i = 10, street "Hauptstr.", number "12",
                    // suffix "a".
                    strasseOhneHausNr = strasseMitHausNr.Substring(0, i);
                    // A string starting with a digit would give an empty street, so the whole
                    // input is kept as street instead; number and suffix are still split from it.
                    if (i == 0) strasseOhneHausNr = strasseMitHausNr; //hausnr kommt weiter vorne
                    strasseOhneHausNr = strasseOhneHausNr.Trim();

                    hausnummer = restHausnummer.Substring(0, j);
                    hausnummerzusatz = restHausnummer.Substring(j, restHausnummer.Length - j);
                    if (hausnummerzusatz.Length > 0)
                    {
                        hausnummerzusatz = hausnummerzusatz.Trim();
                    }
                }
            }
            catch (Exception)
            {
                // Fallback keeps the input as street; number and suffix stay empty.
                strasseOhneHausNr = strasseMitHausNr;
            }
        }

    }
}
