using Microsoft.Extensions.Logging;
using TelroVo.OneClick.Connector.Services.Default;

namespace TelroVo.OneClick.Connector.Services
{
    /// <summary>
    /// Interface that provides a service collection for the code execution process.
    /// </summary>
    public interface IServiceCollection
    {
        /// <summary>
        /// Provides access to the platform specific dialog service.
        /// </summary>
        void Add(IDialogService dialogService);

        /// <summary>
        /// Provides access to the token store.
        /// </summary>
        void Add(ITokenStore tokenStore);

        /// <summary>
        /// Provides a logger provider.
        /// </summary>
        void Add(ILoggerProvider loggerProvider);
    }
}
