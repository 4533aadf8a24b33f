/*
 * One KostVerteilung, valid from GueltigVon to an optional GueltigBis, enumerable as
 * KostVerteilungItem entries that CreateAufteilung and DeleteAufteilung add or remove by number.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace WeldeVia.Definitions.Anl
{
    public interface IKostVerteilung : IEnumerable<KostVerteilungItem>, IDisposable
    {
        #region creators and deletors

        bool CreateAufteilung(ulong nummer, double prozent);

        bool DeleteAufteilung(ulong nummer);

        #endregion
        #region properties

        DateTime GueltigVon { get; }

        DateTime? GueltigBis { get; }

        #endregion
    }
}
