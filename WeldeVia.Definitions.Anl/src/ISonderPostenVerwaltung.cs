/*
 * Enumerates the ISonderPosten returned by IWirtschaftsgut.GetSonderpostenVerwaltung and finds one
 * by its Art and Nummer.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace WeldeVia.Definitions.Anl
{
    public interface ISonderPostenVerwaltung : IEnumerable<ISonderPosten>, IDisposable
    {
        #region methods

        ISonderPosten Find(SonderPostenArt art, ulong nummer);

        #endregion
    }
}
