/*
 * Disposable, enumerable set of IKonto entries with lookup by account number.
 */
using System;
using System.Collections;

namespace WeldeVia.Definitions.Fibu
{
    public interface IKonten : IEnumerable, IDisposable
    {
        IKonto GetKonto(ulong kontonr);
    }
}
