using System;
using System.Collections.Generic;
using Enums = WeldeVia.Definitions.Enums;

namespace WeldeVia.Definitions.Fibu
{
    /// <summary>
    /// Master data of a customer or supplier account.
    /// </summary>
    public interface IPersKonto : IDisposable
    {
        IKontakt GetKontakt();

        List<Bankverbindung> Bankverbindungen { get; }
        IZahlungsKondition GetZahlungsKondition();
        Enums.Zahlungsart Zahlungsart { get; }
        /// <summary>
        /// die vom Kunden/vom Lieferanten vergebene Ordnungsnummer
        /// </summary>
        /// <remarks>auch Kundenordnungsnummer</remarks>
        string Kundennummer { get; }
        string Steuernummer { get; }
        List<IKontakt> Ansprechpartner { get; }
        /// <summary>
        /// die Kontonr eines Verdichtungskontos
        /// </summary>
        ulong VerdichtungsKontoNr { get; }
        DebitorDaten GetDebitorDaten();
        KreditorDaten GetKreditorDaten();

        /// <summary>
        /// Wenn im Debitoren- und Kreditorenstamm für ein FiBu-Personenkonto 
        /// unterschiedliche Kreditlimite eingetragen wurden, wird standardmäßig 
        /// der Kreditorenstammeintrag zurückgeliefert.
        /// Wenn in diesem Konto kein Kreditlimit eingetragen wurde, wird 0 zurückgeliefert.
        /// </summary>
        decimal KreditLimit { get; }

        /// <summary>
        /// index selects one of several sort keys.
        /// </summary>
        SortierSchl GetSortierSchl(int index);
    }
}
