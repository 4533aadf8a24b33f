/*
 * Enumerates ISchichtItem entries, adds one from a period, Satz and SchichtNutzungArt, deletes one
 * by reference, and sets a SchichtAfA amount for a given monat; all three return an int code.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace WeldeVia.Definitions.Anl
{
    public interface ISchichtNutzung : IEnumerable<ISchichtItem>, IDisposable
    {
        #region methods

        int AddSchichtItem(DateTime von, DateTime? bis, double schichtSatz, SchichtNutzungArt art);

        int DeleteSchichtItem(ISchichtItem item);

        int SetSchichtAfABetrag(decimal betrag, DateTime monat);

        #endregion
    }
}
