/*
 * Holds one billed app line: a price in hundredths of a euro, a quantity, official and internal
 * names, a billing date and a HideOptions value for reports.
 */
namespace WeldeVia.Definitions.OneClickFakturaDaten
{
    /// <summary>
    /// Beschreibt eine abgerechnete App
    /// </summary>
    public class AppFakturaItem 
    {
        /// <summary>
        /// _HIDE_NOTHING is 0 and is the constructor's default.
        /// </summary>
        public enum HideOptions { _HIDE_NOTHING, _HIDE_DETAILS_REPORT, _HIDE_GENERAL_REPORT, _HIDE_BOTH_REPORTS };

        public int Preis{ get; set; }
        public int Count{ get; set; }
        public string OfficialAppName{ get; set; }
        public string InternalAppName{ get; set; }
        public System.DateTime AbrechnungsDatum{ get; set; }
        public HideOptions HideEntry { get; set; }
        /// <summary>
        /// Divides by 100.0, so Preis 1250 gives 12.5.
        /// </summary>
        public double PreisInEuro { get { return Preis / 100.0; } }
        public string Hinweis { get; set; }

        public AppFakturaItem()
        {
            Preis = 0;
            Count = 1;
            OfficialAppName = string.Empty;
            InternalAppName = string.Empty;
            Hinweis = string.Empty;
            HideEntry = HideOptions._HIDE_NOTHING;
        }
    }
}
