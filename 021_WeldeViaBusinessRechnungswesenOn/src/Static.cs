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
        /// becomes Unbekannt. Null input gives null.
        /// </summary>
        internal static Anschrift GetAnschrift(Adresse adresse)
        {
            if (adresse == null) return null;

            AnschriftTyp adrTyp;
            switch (adresse.AdressTyp)
            {
                case AdressTyp.HauptAdresse:
                    adrTyp = AnschriftTyp.Hauptadresse;
                    break;
                case AdressTyp.PostAdresse:
                    adrTyp = AnschriftTyp.Postadresse;
                    break;
                default:
                    adrTyp = AnschriftTyp.Unbekannt;
                    break;
            }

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
