/*
 * Identifies a client by its number and Kanzlei flag and gives it value equality. Two instances
 * with the same pair therefore compare equal and hash alike, as dictionary and set keys require.
 */
using System;

namespace Common.Business.ReWe.ML.Business.Tools
{
    public class MandantIdent : IEquatable<MandantIdent>
    {
        public uint MandantenNr { get; set; }
        public bool IsKanzleiMandant { get; set; }

        public MandantIdent(uint mandantenNr, bool isKanzleiMandant)
        {
            MandantenNr = mandantenNr;
            IsKanzleiMandant = isKanzleiMandant;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as MandantIdent);
        }

        public bool Equals(MandantIdent other)
        {
            if (other is null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return MandantenNr.Equals(other.MandantenNr) && IsKanzleiMandant.Equals(other.IsKanzleiMandant);
        }

        public override int GetHashCode()
        {
            // Collisions are allowed because Equals decides: number 5 with true and number 4 with
            // false both hash to 4 (5 ^ 1 = 4 ^ 0). The properties are settable, so changing one
            // while the object is used as a key breaks lookup.
            return MandantenNr.GetHashCode() ^ IsKanzleiMandant.GetHashCode();
        }
    }
}
