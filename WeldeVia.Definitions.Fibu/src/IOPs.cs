/*
 * Enumerable IOP entries, narrowed by SetFilter with an OPFilter.
 */
using System;
using System.Collections.Generic;

namespace WeldeVia.Definitions.Fibu
{
    public interface IOPs : IEnumerable<IOP>, IDisposable
    {
        void SetFilter(OPFilter filter);
    }
}
