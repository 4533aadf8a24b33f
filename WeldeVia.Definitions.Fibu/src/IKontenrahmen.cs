namespace WeldeVia.Definitions.Fibu
{
    using System;
    using System.Collections.Generic;
    /// <summary>
    /// Chart of accounts; account lists depend on the validity date passed in.
    /// </summary>
    public interface IKontenrahmen : IDisposable
    {
        /// <summary>
        /// die Kontenrahmennummer
        /// </summary>
        int Nummer { get; }
        string Bezeichnung { get; }

        /// <summary>
        /// die Kontenrahmennummer auf dessen Basis dieser Kontenrahmen im Stamm angelegt wurde
        /// </summary>
        /// <remarks>Default: 1001 SKR 03</remarks>
        int UrsprungsKontenrahmenNr { get; }

        /// <summary>
        /// Each getter filters by gueltigAm, so accounts can differ between dates.
        /// </summary>
        IKRKonten GetSachKonten(DateTime gueltigAm);
        IKRKonten GetDebitorKonten(DateTime gueltigAm);
        IKRKonten GetKreditorKonten(DateTime gueltigAm);
        IKRKontoSuche GetKontoSuche(DateTime gueltigAm);
        IKontenrahmenDaten GetDaten();
        System.Collections.Generic.List<Gruppensumme> GetGruppensummen();
    }
}
