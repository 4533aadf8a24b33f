/*
 * Builds clients that share one configuration and one service collection. Prepare picks the
 * configuration for an environment, Set lets the caller change the services through the builder
 * interface, and Build returns the factory itself. Every client created afterwards gets the same
 * Configuration and ServiceCollection instances, so changes made through Set reach all of them.
 */
using TelroVo.OneClick.Connector.Model;
using TelroVo.OneClick.Connector.Services;
using TelroVo.OneClick.Connector.Services.Default;

namespace TelroVo.OneClick.Connector
{
    public class ClientFactory: IClientFactoryBuilder
    {
        private Configuration _configuration;

        private ServiceCollection _serviceCollection;

        /// <summary>
        /// The constructor is private, so instances come only from Prepare, which runs Configure
        /// before the factory is handed out.
        /// </summary>
        private ClientFactory()
        {
            _serviceCollection = new ServiceCollection();
        }

        public IClient CreateClient(Credentials credentials)
        {
            return new Client(_configuration, _serviceCollection, credentials);
        }

        public static IClientFactoryBuilder Prepare(Environments environment)
        {
            var clientFactory = new ClientFactory();

            clientFactory.Configure(environment);

            return clientFactory;
        }

        IClientFactoryBuilder IClientFactoryBuilder.Set(System.Action<IServiceCollection> services)
        {
            services(_serviceCollection);

            return this;
        }

        ClientFactory IClientFactoryBuilder.Build()
        {
            return this;
        }

        /// <summary>
        /// An environment value other than the four listed leaves _configuration null, and clients
        /// would then receive null.
        /// </summary>
        private void Configure(Environments environment)
        {
            switch (environment)
            {
                case Environments.Local:
                    _configuration = Configuration.ForDeveloper();
                    break;
                case Environments.Test:
                    _configuration = Configuration.ForTest();
                    break;
                case Environments.Staging:
                    _configuration = Configuration.ForStaging();
                    break;
                case Environments.Live:
                    _configuration = Configuration.ForLive();
                    break;
            }
        }
    }
}
