/*
 * Builds a detached snapshot of the current client: GetCurrentMandant takes the number from
 * CurrentMandantNr, opens the business-object library and that client, copies the short name, the
 * company contact's name and its first address into a Firma, and returns them in a private Mandant
 * after library and client have been disposed.
 */
using System;
using WeldeVia.Definitions;

namespace Dorrinex.Business.Global.Base
{
    /// <summary>
    /// Der Mandant, mit dem das Rahmenprogramm gerade arbeitet: Nummer und Firmendaten aus der BO-Library.
    /// </summary>
    public static class MandantFactory
    {
        /// <summary>Nummer des aktuellen Mandanten; setzt das Rahmenprogramm beim Mandantenwechsel.</summary>
        public static uint? CurrentMandantNr { get; set; }

        /// <summary>0, wenn ein aktueller Mandant gesetzt ist und die BO-Library ihn kennt, sonst -1.</summary>
        public static int GetCurrentMandant(out IMandant mandant)
        {
            // Set first so every -1 path leaves mandant null; it is assigned only after all
            // lookups succeed.
            mandant = null;
            if (CurrentMandantNr == null)
                return -1;
            IBOLibrary library = ResourceConnection.ConnectToLibrary();
            if (library == null)
                return -1;
            using (library)
            {
                // Qualified because the IMandant declared in this file is a different type.
                WeldeVia.Definitions.IMandant boMandant = library.GetMandant(CurrentMandantNr.Value, false);
                if (boMandant == null)
                    return -1;
                using (boMandant)
                {
                    var firma = new Firma { KurzName = boMandant.GetKurzbezeichnung() ?? "" };
                    // A missing data interface or company contact is tolerated: Name and Adresse
                    // then keep Firma's empty defaults, and each copied string falls back to empty
                    // when null.
                    using (IMandantenDaten daten = boMandant.GetMandantenInterface(null))
                    using (IKontakt kontakt = daten?.GetKontaktInterface(Enums.KontaktType.Firma))
                    {
                        if (kontakt != null)
                        {
                            firma.Name = kontakt.Name ?? "";
                            // Only the first address is taken; a null or empty list keeps the
                            // default empty address.
                            Adresse adresse = kontakt.Adresse?.Count > 0 ? kontakt.Adresse[0] : null;
                            if (adresse != null)
                                firma.Adresse = new FirmenAdresse { Strasse = adresse.Strasse ?? "", Plz = adresse.Plz ?? "", Ort = adresse.Ort ?? "" };
                        }
                    }
                    mandant = new Mandant { Nr = CurrentMandantNr.Value, Firma = firma };
                }
            }
            return 0;
        }

        private class Mandant : IMandant
        {
            public uint Nr { get; set; }
            public Firma Firma { get; set; }
        }
    }

    public interface IMandant
    {
        uint Nr { get; }
        Firma Firma { get; }
    }

    public class Firma
    {
        public string KurzName { get; set; } = "";
        public string Name { get; set; } = "";
        public FirmenAdresse Adresse { get; set; } = new FirmenAdresse();
    }

    public class FirmenAdresse
    {
        public string Strasse { get; set; } = "";
        public string Plz { get; set; } = "";
        public string Ort { get; set; } = "";
    }
}
