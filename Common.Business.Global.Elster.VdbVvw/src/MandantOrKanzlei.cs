/*
 * Holds a MandantNr with an IsKanzlei flag; both stay settable after construction.
 */
namespace Common.Business.Global.Elster.VdbVvw;

public class MandantOrKanzlei(uint mandantNr, bool isKanzlei)
{
    public uint MandantNr { get; set; } = mandantNr;
    public bool IsKanzlei { get; set; } = isKanzlei;
}
