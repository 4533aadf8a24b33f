/*
 * Holds the services the connector uses, starting with a default dialog service, an in-memory
 * token store and a new logger factory.
 */
using Microsoft.Extensions.Logging;
using TelroVo.OneClick.Connector.Services;

namespace TelroVo.OneClick.Connector.Services.Default
{
    internal class ServiceCollection : IServiceCollection
    {
        public ServiceCollection()
        {
            this.DialogService = new DefaultDialogService();
            this.TokenStore = new TransientTokenStore();
            this.LoggerFactory = new LoggerFactory();
        }

        public IDialogService DialogService { get; private set; }

        public ITokenStore TokenStore { get; private set; }

        public ILoggerFactory LoggerFactory { get; private set; }

        /// <summary>
        /// Adding a dialog service or a token store replaces the current instance, so the last call
        /// wins.
        /// </summary>
        public void Add(IDialogService dialogService)
        {
            DialogService = dialogService;
        }
        public void Add(ITokenStore tokenStore)
        {
            TokenStore = tokenStore;
        }
        /// <summary>
        /// Logger providers accumulate, because each call adds one more provider to the same
        /// factory.
        /// </summary>
        public void Add(ILoggerProvider loggerProvider)
        {
            LoggerFactory.AddProvider(loggerProvider);
        }
    }
}
