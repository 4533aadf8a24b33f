using System;

namespace Dorrinex.BusinessModel.Anl.AnlConnect
{
    /// <summary>
    /// Kontext einer Änderungstransaktion (IAnlProject.GetContext, BeginUpdate).
    /// </summary>
    public interface IAnlTransactionContext : IDisposable
    {
    }
}
