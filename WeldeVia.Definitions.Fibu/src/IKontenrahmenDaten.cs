/*
 * Read-only special account numbers of a Kontenrahmen: the opening-balance accounts for Sach,
 * Debitor and Kreditor, the two Verdichtung account lists and the Vortrag account.
 */
using System.Collections.Generic;

namespace WeldeVia.Definitions.Fibu
{
    public interface IKontenrahmenDaten
    {
        ulong BilanzEroeffnungsSachKonto { get; }
        ulong BilanzEroeffnungsDebitorKonto { get; }
        ulong BilanzEroeffnungsKreditorKonto { get; }
        List<ulong> VerdichtungForderungen { get; }
        List<ulong> VerdichtungVerbindlichkeiten { get; }
        ulong VortragsKonto { get; }
    }
}
