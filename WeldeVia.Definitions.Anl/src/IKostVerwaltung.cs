/*
 * Enumerates the IKostenStelle entries of one KostKreis. Entries can be created, deleted or found
 * by ulong number, each call returning an int code with the entry passed through an out parameter.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace WeldeVia.Definitions.Anl
{
    public interface IKostVerwaltung : IEnumerable<IKostenStelle>, IDisposable
    {
        #region read-only table like behaviour

        int CreateKostenStelle(out IKostenStelle stelle, ulong nummer, string bezeichnung);

        int DeleteKostenStelle(IKostenStelle stelle);

        int FindKostenStelle(out IKostenStelle stelle, ulong nummer);

        #endregion
        #region properties

        KostKreis KostKreis { get; }

        #endregion
    }
}
