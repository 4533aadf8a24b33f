/*
 * Column kind; IstSpalte is 0 and the default, SollSpalte is 1.
 */
namespace WeldeVia.Definitions.Fibu
{
    public enum SpaltenTyp
    {
        IstSpalte = 0,
        SollSpalte = 1
    }
}
