/*
 * A read-only ISchichtNutzung entry: a period from Von to an optional Bis, a SchichtNutzungArt and
 * a double Satz.
 */
using System;

namespace WeldeVia.Definitions.Anl
{
    public interface ISchichtItem : IDisposable
    {
        #region properties
        DateTime Von { get; }

        DateTime? Bis { get; }

        SchichtNutzungArt Nutzung { get; }

        double Satz { get; }

        #endregion
    }
}
