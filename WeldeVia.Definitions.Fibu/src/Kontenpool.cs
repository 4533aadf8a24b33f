/*
 * Pool passed to GetKontonummernViaTaxonomie; the values are numbered 0 to 2 implicitly.
 */
namespace WeldeVia.Definitions.Fibu
{
    public enum Kontenpool
    {
        Kontenrahmen,
        Wirtschaftsjahr,
        Merged,
    }
}
