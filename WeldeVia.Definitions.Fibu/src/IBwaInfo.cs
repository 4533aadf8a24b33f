/*
 * Extends IAuswInfo with BWA parameters and with positions, listed per Auswertungsart or looked up
 * by number or taxonomy.
 */
namespace WeldeVia.Definitions.Fibu
{
    public interface IBwaInfo : IAuswInfo
    {
        BwaInfoParameter GetParameter();
        System.Collections.Generic.List<IBwaPosition> GetBwaPositionen(Auswertungsart art);
        IBwaPosition GetPosition(uint position, Auswertungsart art);
        IBwaPosition GetPosition(string taxonomie, Auswertungsart art);
    }
}
