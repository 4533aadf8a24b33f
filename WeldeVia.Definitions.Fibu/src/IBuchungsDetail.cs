/*
 * Describes one detail line of an IBuchung: account, contra and sub account numbers, amount, two
 * document numbers, text, tax key and UStId. Cost splits are read per kreis, and the Buchung
 * property leads back to the parent. It is IDisposable, so holders release it after use.
 */
using System;
using System.Collections.Generic;

namespace WeldeVia.Definitions.Fibu
{
    public interface IBuchungsDetail : IDisposable
    {
        ulong KontoNr { get; }
        ulong GegenKontoNr { get; }
        ulong UnterKontoNr { get; }
        decimal Betrag { get; }
        string BelegNr1 { get; }
        string BelegNr2 { get; }
        string Buchungstext { get; }

        /// <summary>
        /// Kost1 to Kost3 and KostMenge are obsolete; new code reads the per-kreis splits from
        /// GetKostaufteilungen instead.
        /// </summary>
        [Obsolete("Verwende stattdessen GetKostAufteilungen(int kreis)")]
        string Kost1 { get; }

        [Obsolete("Verwende stattdessen GetKostAufteilungen(int kreis)")]
        string Kost2 { get; }

        [Obsolete("Verwende stattdessen GetKostAufteilungen(int kreis)")]
        string Kost3 { get; }

        [Obsolete("Verwende stattdessen GetKostAufteilungen(int kreis)")]
        decimal KostMenge { get; }

        string BuchungsDetailId { get; }

        Guid GetCreateBuchungsDetailId(bool createIfNotExist);
        int AbweichenderSortierschluessel { get; }

        int SteuerschluesselNr { get; }
        string UStId { get; }

        bool IsBrutto();
        bool IsKostRelevant();
        /// <summary>
        /// Returns a non-generic IEnumerable, so callers must cast each element.
        /// </summary>
        System.Collections.IEnumerable GetKostaufteilungen(int kreis);
        
        IBuchung Buchung { get; }
    }
}
