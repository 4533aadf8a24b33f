/*
 * Carries the settings for starting an evaluation: period, scope, a position filter made of
 * PositionFilterItem entries, and presentation options. The constructor takes the period from an
 * IAnlWirtschaftsjahr and gives defaults for the rest.
 */
using System;
using System.Collections.Generic;

namespace WeldeVia.Definitions.Anl
{
    /// <summary>
    /// PositionFilterItem
    /// </summary>
    public class PositionFilterItem
    {
        /// <summary>
        /// A filter entry uses either Nummer or the Von/Bis pair, and each constructor sets the
        /// unused side to 0.
        /// </summary>
        public ulong Nummer { get; set; }
        public ulong Von { get; set; }
        public ulong Bis { get; set; }

        public PositionFilterItem(ulong nummer)
        {
            Nummer = nummer;
            Von = 0;
            Bis = 0;
        }

        /// <summary>
        /// new PositionFilterItem(3, 7) yields Nummer 0, Von 3, Bis 7, while new
        /// PositionFilterItem(5) yields Nummer 5 with both bounds 0; a von above bis is not
        /// rejected.
        /// </summary>
        public PositionFilterItem(ulong von, ulong bis)
        {
            Nummer = 0;
            Von = von;
            Bis = bis;
        }
    }

    /// <summary>
    /// Parameter für Auswertungsanstoß
    /// </summary>
    public class AuswertungsParameter
    {
        /// <summary>
        /// Nach diesen Positionen soll der Filter greifen!
        /// </summary>
        public PositionsArt FilterNach { get; set; }
        /// <summary>
        /// Bilanzart
        /// </summary>
        public enum BilanzArt
        {
           Eroeffnungsbilanz = 0,
           Bilanz = 1
        }
        /// <summary>
        /// Bilanzschemakennzeichen
        /// </summary>
        public enum BilanzSchemaKennzeichen
        {
            Alle = 0,
            EBilanz = 1,
            StandardSchema = 2
        }
        public DateTime AuswBeginn { get; set; }
        public DateTime AuswEnde { get; set; }
        public List<PositionFilterItem> PositionenFilter { get; set; }
        public Auswertungskreis AuswertungsKreis { get; set; }
        public List<PositionsArt> GliederungsEbenen { get; set; }
        public int AnlagenRahmen { get; set; }
        public int AnlagenDichte { get; set; }
        public bool Mandantenspezifisch { get; set; }
        public BilanzArt Bilart { get; set; }
        public List<IMandant> KumulierungsMandanten { get; set; }
        public BilanzSchemaKennzeichen BilanzschemaKennzeichen { get; set; }
        public int AfAVariante { get; set; }
        public bool KontentaxonomieNutzen { get; set; }

        /// <summary>
        /// Reads Beginn and Ende immediately, so a null wirtschaftsJahr throws
        /// NullReferenceException.
        /// </summary>
        public AuswertungsParameter(IAnlWirtschaftsjahr wirtschaftsJahr,
                                    Auswertungskreis auswertungsKreis,
                                    int anlagenRahmen, int anlagenDichte)
        {
            AuswBeginn = wirtschaftsJahr.Beginn;
            AuswEnde = wirtschaftsJahr.Ende;
            FilterNach = PositionsArt.Fibukonto;
            AuswertungsKreis = auswertungsKreis;
            AnlagenRahmen = anlagenRahmen;
            AnlagenDichte = anlagenDichte;
            // The lists start empty rather than null, so callers can Add to them directly.
            GliederungsEbenen = new List<PositionsArt>();
            PositionenFilter = new List<PositionFilterItem>();
            KumulierungsMandanten = new List<IMandant>();
            // Bilart becomes Bilanz (1), not the zero value Eroeffnungsbilanz;
            // BilanzschemaKennzeichen stays Alle, AfAVariante stays 0 and both flags stay false.
            Bilart = BilanzArt.Bilanz;
        }
    }
}
