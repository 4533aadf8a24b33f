/*
 * Carries one person's Mandant number, name, tax identification number, birth date and hint value
 * for the Vast application, and reports through IsValid whether the tax number and birth date are
 * usable.
 */
using System;

namespace Common.Business.Global.Elster.VastBRM
{
    /// <summary>
    /// View Model der Personendaten, die in den Vast-Antrag übertragen werden
    /// </summary>
    public class PersonDataViewModel
    {
        public uint MandantNr { get; set; }

        public string Name { get; set; }

        public string SteuerIdentnummer { get; set; }

        public DateTime? Geburtsdatum { get; set; }

        public short Hinweis { get; set; }

        /// <summary>
        /// True only with a non-blank tax number and a birth date later than DateTime.MinValue; for
        /// example, a whitespace tax number or a null birth date gives false.
        /// </summary>
        public bool IsValid
        {
            get
            {
                if (string.IsNullOrWhiteSpace(SteuerIdentnummer))
                {
                    return false;
                }

                if (Geburtsdatum == null)
                {
                    return false;
                }

                return Geburtsdatum.Value > DateTime.MinValue;
            }
        }

        /// <summary>
        /// Stores the arguments unchanged; no check happens here, so validity is only known by
        /// reading IsValid.
        /// </summary>
        public PersonDataViewModel(uint mandantNr, string name, string steuerIdentummer, DateTime? geburtsDatum, short hinweis)
        {
            MandantNr = mandantNr;
            Name = name;
            SteuerIdentnummer = steuerIdentummer;
            Geburtsdatum = geburtsDatum;
            Hinweis = hinweis;
        }
    }
}
