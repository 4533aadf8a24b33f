/*
 * Disposable source of Sachkonten KontenInfo lists, requested per Auswertungsart.
 */
namespace WeldeVia.Definitions.Fibu
{
    using System;
    using System.Collections.Generic;

    public interface IKumulierung : IDisposable
    {
        List<KontenInfo> GetSachkonten(Auswertungsart art);
    }
}
