/*
 * Collects the AppFakturaItem entries billed under one formula and period and keeps PreisTotal as
 * the running sum of their Preis values. The Add overloads and AddUnique are the members that
 * adjust PreisTotal; assigning EinzelPosten or PreisTotal directly bypasses that bookkeeping.
 * Count is stored on each entry but is not multiplied into the total.
 */
using System.Collections.Generic;
using System.Linq;


namespace WeldeVia.Definitions.OneClickFakturaDaten
{
    /// <summary>
    /// Beschreibt eine abgerechnete Position mit ihren App-Einzelposten
    /// </summary>
    public class FakturaItem
    {
        public string Formelname { get; set; }
        public string FormelDescription { get; set; }
        public Zeitraum FlZeitraum { get; set; }
        public string Hinweis { get; set; }
        public int PreisTotal { get; set; }
        /// <summary>
        /// PreisTotal is divided by 100.0, so 1999 becomes 19.99.
        /// </summary>
        public double PreisTotalInEuro { get { return PreisTotal / 100.0; } }
        public int GGWBerechnungsCode { get; set; }
        public List<AppFakturaItem> EinzelPosten{ get; set; }
        public bool OneClickAktiviert { get; set; }

        // ---------------------------------------------------------------------------------------------
        public FakturaItem()
        {
            Formelname = "";
            FormelDescription = "";
            Hinweis = "";
            PreisTotal = 0;
            GGWBerechnungsCode = 0;
            FlZeitraum = new Zeitraum();
            EinzelPosten = new List<AppFakturaItem>();
            OneClickAktiviert = false;
        }

        // ---------------------------------------------------------------------------------------------
        public FakturaItem(string name, string description, Zeitraum zr, int ggwCode)
        {
            Formelname = name;
            FormelDescription = description;
            Hinweis = string.Empty;
            PreisTotal = 0;
            GGWBerechnungsCode = ggwCode;
            // zr is stored by reference and may be null; because Zeitraum's ++ changes the
            // instance in place, incrementing the caller's object also moves this item's period.
            FlZeitraum = zr;
            EinzelPosten = new List<AppFakturaItem>();
			OneClickAktiviert = false;
        }

        // ---------------------------------------------------------------------------------------------
        public AppFakturaItem Add(string officialAppName, int preis, System.DateTime abrechnungsDatum, int count)
        {
            // Delegates with no hiding and an empty internal name.
            return this.Add(officialAppName, preis, abrechnungsDatum, count, AppFakturaItem.HideOptions._HIDE_NOTHING, string.Empty);
        }

        public AppFakturaItem Add(string officialAppName, int preis, System.DateTime abrechnungsDatum, int count, AppFakturaItem.HideOptions hideEntry, string internalAppName)
        {
            AppFakturaItem it = new AppFakturaItem { OfficialAppName = officialAppName, Preis = preis, AbrechnungsDatum = abrechnungsDatum, Count = count, HideEntry = hideEntry, InternalAppName = internalAppName };
            EinzelPosten.Add(it);
            // Adds the price once regardless of count, e.g. preis 500 with count 3 raises
            // PreisTotal by 500.
            PreisTotal += preis;
            return it;
        }

        // ---------------------------------------------------------------------------------------------
        public void Add(AppFakturaItem anItem)
        {
            EinzelPosten.Add(anItem);
            PreisTotal += anItem.Preis;
        }

        public void AddUnique(AppFakturaItem anItem, bool bPrefer)
        {
            // When entries with the same OfficialAppName exist and bPrefer is true, all of them
            // are replaced by anItem and their prices leave the total; with bPrefer false anItem
            // is discarded. Example: entries A 500 and A 300 (total 800) followed by AddUnique(A
            // 200, true) leave one A and a total of 200.
            if (EinzelPosten.Where(p => p.OfficialAppName == anItem.OfficialAppName).Count() > 0)
            {
                if (bPrefer)
                {
                    // Subtracts before RemoveAll, because after removal the old prices can no
                    // longer be reached.
                    this.EinzelPosten.ForEach(p => { if (p.OfficialAppName == anItem.OfficialAppName) { this.PreisTotal -= p.Preis; } });
                    this.EinzelPosten.RemoveAll(p => p.OfficialAppName == anItem.OfficialAppName);
                    this.Add(anItem);
                }
                 
            }
            else { this.Add(anItem); } 
        }
    }

}
