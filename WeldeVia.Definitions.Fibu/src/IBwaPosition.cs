/*
 * An IAuswPosition with a BWA taxonomy key, chart flags and print flags such as bold, shaded or
 * not printed.
 */
namespace WeldeVia.Definitions.Fibu
{
    public interface IBwaPosition : IAuswPosition
    {
        string BwaTaxonomie { get; }
        bool Grafik { get; }
        bool BalkenGrafik { get; }
        bool LinienGrafik { get; }
        bool GrafikVZUmkehren { get; }
        bool FormatBold { get; }
        bool FormatShaded { get; }
        bool ZeileNichtAndrucken { get; }
    }
}
