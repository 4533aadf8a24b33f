/*
 * A read-only pair of Nummer and Bezeichnung that callers dispose.
 */
using System;

namespace WeldeVia.Definitions.Anl
{
    public interface IKostenStelle : IDisposable
    {
        #region properties

        ulong Nummer { get; }

        String Bezeichnung { get; }
        #endregion
    }
}
