/*
 * Filter for IOPs.SetFilter: one account number plus the Ausgeziffert flag; the defaults are 0 and
 * false.
 */
namespace WeldeVia.Definitions.Fibu
{
    public struct OPFilter
    {
        public ulong KontoNr;
        public bool Ausgeziffert;
    }
}
