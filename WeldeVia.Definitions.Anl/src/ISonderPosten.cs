/*
 * One SonderPosten, identified by Art and Nummer, with an Erlaeuterung text and amounts stored per
 * AnlWert kind and per IAnlWirtschaftsjahr.
 */
using System;

namespace WeldeVia.Definitions.Anl
{
    public interface ISonderPosten : IDisposable
    {
        #region properties

        ulong Nummer { get; }

        SonderPostenArt Art { get; }

        #endregion
        #region method

        string GetErlaeuterung();

        int SetErlaeuterung(string text);

        decimal GetWert(AnlWert wertArt, IAnlWirtschaftsjahr wj);

        int SetWert(AnlWert wertArt, decimal betrag, IAnlWirtschaftsjahr wj);

        #endregion
    }
}
