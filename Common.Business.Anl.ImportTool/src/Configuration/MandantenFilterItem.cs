/*
 * Holds one filter entry: a mandant number and id, plus an optional BeraterNummer that stays null
 * when the constructor is not given one.
 */
using System;

namespace Common.Business.Anl.ImportTool.Configuration
{
    public class MandantenFilterItem
    {
        public UInt64 MandantNummer { get; set; }
        public UInt64 MandantId { get; set; }
        public UInt64? BeraterNummer { get; set; }

        public MandantenFilterItem(UInt64 nummer, UInt64 id, UInt64? beraterNummer = null)
        {
            MandantNummer = nummer;
            MandantId = id;
            BeraterNummer = beraterNummer;
        }
    }
}
