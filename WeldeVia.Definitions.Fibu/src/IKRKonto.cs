/*
 * One account in the Kontenrahmen, with its number, names, KontoArt, taxonomy id and Bilanz area.
 * It also checks for Steuerautomatik and for customer or supplier Verdichtung. GetSteuersatz takes
 * a date and returns a nullable Steuersatz.
 */
using System;

namespace WeldeVia.Definitions.Fibu
{
    /// <summary>
    /// Interface eines Kontos im Kontenrahmen
    /// </summary>
    public interface IKRKonto : IDisposable
    {
        ulong Nummer { get; }
        string Kurzbezeichnung { get; }
        string Langbezeichnung { get; }

        KontoArt KontoArt { get; }

        string KtoTaxonomyID { get; }

        KontoBilanzBereich BilanzBereich { get; }

        bool HasSteuerautomatik();

        Steuersatz? GetSteuersatz(DateTime gueltigAm);

        bool IsKundenVerdichtungskonto();

        bool IsLieferantenVerdichtungskonto();
    }
}
