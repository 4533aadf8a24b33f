/*
 * IAuswInfo for KKE. Per Auswertungsart it lists positions and Gesellschafter, gives a KKEModus
 * per year index, and maps transient shareholder accounts as strings.
 */
namespace WeldeVia.Definitions.Fibu
{
    using System.Collections.Generic;

    public interface IKKEInfo : IAuswInfo
    {
        List<IKKEPosition> GetBilanzPositionen(Auswertungsart art);
        List<KKEGesellschafter> GetKKEGesellschafter(Auswertungsart art);
        KKEModus GetModus(int jahresIndex);
        Dictionary<string, string> GetTransientShareholderAccounts();
    }
}
