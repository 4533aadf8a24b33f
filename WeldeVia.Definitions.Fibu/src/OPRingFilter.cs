/*
 * Filter for IOPRinge.SetFilter that holds only an account number, 0 by default.
 */
namespace WeldeVia.Definitions.Fibu
{
    public struct OPRingFilter
    {
        public ulong KontoNr;
    }
}
