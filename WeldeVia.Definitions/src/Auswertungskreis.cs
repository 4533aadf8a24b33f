/*
 * Describes an Auswertungskreis: an ID and name fixed at construction, its list of Buchungskreis
 * entries, start-up flags, a balance-sheet type and an optional RGB display color.
 */
using System.Collections.Generic;
using static WeldeVia.Definitions.Enums;


namespace WeldeVia.Definitions
{
    public class Auswertungskreis
    {
        /// <summary>
        /// Without arguments the circle gets ID 0 and the name "Standard", but Buchungskreise stays
        /// null, so callers must check it before iterating.
        /// </summary>
        public Auswertungskreis()
        {
            Bezeichnung = "Standard";
            AuswertungskreisID = 0;
        }

        public Auswertungskreis(string bezeichnung, int auswertungskreisID, List<Buchungskreis> buchungskreise)
        {
            this.AuswertungskreisID = auswertungskreisID;
            this.Bezeichnung = bezeichnung;
            this.Buchungskreise = buchungskreise;
        }


        /// <summary>
        /// Private setters: Bezeichnung and AuswertungskreisID can only be set through a
        /// constructor.
        /// </summary>
        public string Bezeichnung { get; private set; }
        public int AuswertungskreisID { get; private set; }
        public List<Buchungskreis> Buchungskreise { get; set; }
        public bool IsStartUp { get; set; }
        public bool IsStartUpBilanz { get; set; }

        public BilMog_BilanzierungsArt BilanzierungsArt { get; set; }

        public bool UseColor { get; set; }
        public short RGBColor_Red { get; set; }
        public short RGBColor_Green { get; set; }
        public short RGBColor_Blue { get; set; }
    }
}
