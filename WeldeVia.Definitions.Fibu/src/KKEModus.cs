/*
 * Mode returned by IKKEInfo.GetModus; here Undefined is 3, not 0.
 */
namespace WeldeVia.Definitions.Fibu
{
    public enum KKEModus
    {
        Sachkonten = 0,
        Unterkonten = 1,
        UnterkontenUebergreifend = 2,
        Undefined = 3
    }
}
