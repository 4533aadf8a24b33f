/*
 * Carries per-Mandant billing input: switches for generating a Faktura, using official app prices
 * and marking a test Mandant, the Kanzlei and Mandant ids, a name, a note and the FakturaItem
 * list. The constructor sets the strings to empty and creates an empty list, so callers can append
 * items without null checks.
 */
using System.Collections.Generic;

namespace WeldeVia.Definitions.OneClickFakturaDaten
{
    /// <summary>
    /// Fasst die abgerechneten Module und den zugehörigen FLZeitraum für einen Mandant zusammen
    /// </summary>
    public class MandantDaten
    {
        public bool GenerateFaktura { get; set; }
        public bool UseOfficialAppPrices { get; set; }
        public bool Testmandant { get; set; }
        public int KanzleiId { get; set; }
        public int MandantId { get; set; }
        public string MandantName { get; set; }
        public string Hinweis { get; set; }
        public List<FakturaItem> FakturaItems { get; set; }

        //---------------------------------------------------------------------
        public MandantDaten()
        {
            GenerateFaktura = false;
            UseOfficialAppPrices = false;
            Testmandant = false;
            KanzleiId = 0;
            MandantId = 0;
            MandantName = string.Empty;
            Hinweis = string.Empty;
            FakturaItems = new List<FakturaItem>();
        }
    }
}
