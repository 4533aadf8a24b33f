/*
 * Disposable, enumerable set of IKRKonto entries with lookup by account number.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace WeldeVia.Definitions.Fibu
{
    public interface IKRKonten : IEnumerable, IDisposable
    {
        IKRKonto GetKonto(ulong kontonr);
    }
}
