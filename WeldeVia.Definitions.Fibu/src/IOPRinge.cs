/*
 * Enumerable IOPRing groups, narrowed by an OPRingFilter that holds one account number.
 */
using System;
using System.Collections.Generic;

namespace WeldeVia.Definitions.Fibu
{
    public interface IOPRinge : IDisposable, IEnumerable<IOPRing>
    {
        void SetFilter(OPRingFilter filter);
    }
}
