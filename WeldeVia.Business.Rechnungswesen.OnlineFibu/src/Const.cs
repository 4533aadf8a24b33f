/*
 * Holds two string constants that serve as account taxonomy codes.
 */
namespace WeldeVia.Business.Rechnungswesen.OnlineFibu
{
    internal class Const
    {
        public const string KtoTaxonomieBank = "KBGS.B";
        public const string KtoTaxonomieKasse = "KBGS.KS";
    }
}
