using System;
using System.Collections.Generic;

namespace WeldeVia.Definitions.Controlling
{
    /// <summary>
    /// Controlling project of a client: its cost circles (index 0 cost centres, 1 cost units).
    /// </summary>
    public interface IControllingProject : IProject
    {
        int AnzahlWJ { get; }
        int AnzahlKostkreise { get; }
        IKostkreis GetKostkreisAt(int pos);
    }

    public interface IKostkreis
    {
        /// <summary>
        /// Kostenstellen des Kreises, gültig am angegebenen Tag; null für alle.
        /// </summary>
        IKostenstellenVerwaltung GetKostenstellen(DateTime? gueltigAm);
    }

    public interface IKostenstellenVerwaltung : IEnumerable<IKostenstelle>
    {
    }

    /// <summary>
    /// Kostenstelle oder Kostenträger; die Nummer kann negativ sein.
    /// </summary>
    public interface IKostenstelle
    {
        long Nummer { get; }
        string GetBezeichnung();
    }
}
