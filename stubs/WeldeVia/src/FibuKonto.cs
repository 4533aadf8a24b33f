// Stand-in for the chart of accounts of a bookkeeping fiscal year: the stand-in keeps no standard
// chart of accounts, so GetKontenrahmen gives none (the accounts are in FibuBuchungen.cs).
using WeldeVia.Definitions.Fibu;

namespace weldevia
{
    public partial class FibuWj
    {
        public IKontenrahmen GetKontenrahmen() => null;
    }
}
