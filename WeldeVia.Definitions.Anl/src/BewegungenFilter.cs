/*
 * Holds a date range plus an optional BuchungTyp for selecting movements; chaining to this()
 * leaves Typ null.
 */
using System;

namespace WeldeVia.Definitions.Anl
{
    public struct BewegungenFilter
    {
        public BewegungenFilter(DateTime datumVon, DateTime datumBis)
            : this()
        {
            DatumVon = datumVon;
            DatumBis = datumBis;
        }

        public BuchungTyp? Typ { get; set; }
        public DateTime DatumVon { get; set; }
        public DateTime DatumBis { get; set; }
    }
}
