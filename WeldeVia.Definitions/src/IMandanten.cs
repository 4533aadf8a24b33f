using System;
using System.Collections.Generic;

namespace WeldeVia.Definitions
{
    /// <summary>
    /// Repräsentiert eine List von Mandanten.
    /// </summary>
    public interface IMandanten : System.Collections.IEnumerable, IDisposable
    {
        /// <summary>
        /// Liefert true, wenn in Kanzleistruktur.
        /// </summary>
        bool Kanzlei{ get; }

        /// <summary>
        /// Anzahl der in der Datenbank gelisteten Mandanten.
        /// </summary>
        UInt32 Count { get; }

    };
}
