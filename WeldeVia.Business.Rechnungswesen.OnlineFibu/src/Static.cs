/*
 * Converts an internal Adresse into the Anschrift data object from the Definitions data objects,
 * translating the address type through an explicit switch and copying the remaining address fields
 * one to one.
 */
using WeldeVia.Business.Rechnungswesen.OnlineFibu.Definitions.DataObjects;
using WeldeVia.Business.Rechnungswesen.OnlineFibu.Definitions.OnlineFibuEnums;
using WeldeVia.Definitions;
using static WeldeVia.Definitions.Enums;

namespace WeldeVia.Business.Rechnungswesen.OnlineFibu
{
    internal class Static
    {
        /// <summary>
        /// Maps the internal address type onto the export type; any type other than main or postal
        /// becomes None. Null input gives null.
        /// </summary>
        internal static Anschrift GetAnschrift(Adresse adresse)
        {
            if (adresse == null) return null;

            // Every switch branch, default included, assigns adrTyp, so it is definitely assigned
            // before the object initializer reads it.
            AnschriftTyp adrTyp;
            switch (adresse.AdressTyp)
            {
                case AdressTyp.Hausanschrift:
                    adrTyp = AnschriftTyp.Hausanschrift;
                    break;
                case AdressTyp.Postanschrift:
                    adrTyp = AnschriftTyp.Postanschrift;
                    break;
                default:
                    adrTyp = AnschriftTyp.None;
                    break;
            }

            // Strasse, Plz, Ort and Land are copied as they are, with no trimming or checks, so a
            // null field stays null.
            return new Anschrift
            {
                AnschriftTyp = adrTyp,
                Strasse = adresse.Strasse,
                Plz = adresse.Plz,
                Ort = adresse.Ort,
                Land = adresse.Land
            };
        }
    }
}
