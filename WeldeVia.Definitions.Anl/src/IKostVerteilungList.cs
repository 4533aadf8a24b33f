/*
 * The KostVerteilung periods returned by IWirtschaftsgut.GetKostVerteilungen; a period is added
 * from a start and an optional end, and removed by reference.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace WeldeVia.Definitions.Anl
{
    public interface IKostVerteilungList : IEnumerable<IKostVerteilung>, IDisposable
    {
        #region creators and deletors

        IKostVerteilung CreateKostVerteilung(DateTime von, DateTime? bis);

        bool DeleteKostVerteilung(IKostVerteilung verteilung);

        #endregion
        #region properties

        int Count { get; }

        #endregion
    }
}
