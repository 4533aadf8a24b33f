using System;

namespace Dorrinex.BusinessModel.Anl.AnlConnect
{
    /// <summary>
    /// Filter for IAB lists; a null date applies no fiscal-year restriction.
    /// </summary>
    public class IABFilter
    {
        /// <summary>
        /// Nur Iabs anzeigen die in Wj vorkommen
        /// </summary>
        public DateTime? DateInWj { get; set; }
    }
}
