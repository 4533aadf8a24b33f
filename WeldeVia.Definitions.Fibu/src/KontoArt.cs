/*
 * Account kind, Sach, Debitor or Kreditor, implicitly numbered 0 to 2.
 */
namespace WeldeVia.Definitions.Fibu
{
    public enum KontoArt
    {
        SachKonto,
        DebitorKonto,
        KreditorKonto,
    }
}
