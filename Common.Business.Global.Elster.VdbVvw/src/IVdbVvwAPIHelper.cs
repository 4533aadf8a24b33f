/*
 * Contract for a disposable helper that submits rights records to VDB. It returns the resulting
 * records for a named action.
 */
namespace Common.Business.Global.Elster.VdbVvw
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    
    /// <summary>
    /// Defines the <see cref="IVdbVvwAPIHelper" />
    /// </summary>
    public interface  IVdbVvwAPIHelper : IDisposable
    {
        Task<IEnumerable<WeldeVia.Definitions.IVdbVvwRecht>> VDBLogInAsync(
            IEnumerable<WeldeVia.Definitions.IVdbVvwRecht> listVdbVvwRecht,
            string aktion);
    }
}
