/*
 * COM-visible interface whose Journal method returns an error count and error message through ref
 * parameters.
 */
using System.Runtime.InteropServices;

namespace Common.Business.ReWe.ML.Business.Tools
{
    [ComVisible(true)]
    public interface IComWrapperJournalOneBuchung
    {
        void Journal(ref ComWrapperJournalOneProperties comProperties, 
                            ref int errors, ref string errormessage);
    }
}
