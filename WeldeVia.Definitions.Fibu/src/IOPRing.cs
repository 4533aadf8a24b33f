/*
 * Disposable, enumerable group of IOP entries that exposes a Count.
 */
using System;
using System.Collections.Generic;

namespace WeldeVia.Definitions.Fibu
{
    public interface IOPRing : IDisposable, IEnumerable<IOP>
    {

        int Count { get; }
    }
}
