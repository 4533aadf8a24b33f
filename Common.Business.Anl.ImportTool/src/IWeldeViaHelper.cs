using System;
using System.Collections.Generic;
using WeldeVia.Definitions;
using WeldeVia.Definitions.Anl;
using WeldeVia.Definitions.Fibu;
using IAnlWirtschaftsjahr = WeldeVia.Definitions.Anl.IAnlWirtschaftsjahr;

namespace Common.Business.Anl.ImportTool
{
    using Configuration;

    /// <summary>
    /// Access to the WeldeVia client, its projects and fiscal years. Dispose it when done.
    /// </summary>
    public interface IWeldeViaHelper : IDisposable
    {
        IMandant GetMandant();
        IAnlProject GetAnlProject(IMandant mandant);
        IAnlProject GetAnlProject();
        IFibuProject GetFibuProject(IMandant mandant);

        /// <summary>
        /// Gibt das Wirtschaftsjahr des Mandanten zurück für das der Datumswert der 
        /// eingestellten WeldeVia Periode passt.
        /// </summary>
        IWirtschaftsjahr GetCurrentFibuWJ();
        IAnlWirtschaftsjahr GetCurrentAnlWirtschaftsjahr();

        /// <summary>
        /// stateFromSoftware chooses whether the fiscal year states come from the accounting
        /// program.
        /// </summary>
        Dictionary<DateTime, ConfigWirtschaftsjahr> GetSoftwareFibuWjDict(bool stateFromSoftware);
    }
}
