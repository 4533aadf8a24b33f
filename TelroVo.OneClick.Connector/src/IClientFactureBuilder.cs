using TelroVo.OneClick.Connector.Services.Default;
using TelroVo.OneClick.Connector.Services;
using System;
using TelroVo.OneClick.Connector.Model;

namespace TelroVo.OneClick.Connector
{
    /// <summary>
    /// Manages the execution of service building process.
    /// </summary>
    public interface IClientFactoryBuilder
    {
        /// <summary>
        /// Fills the service container with dependency services.
        /// </summary>
        IClientFactoryBuilder Set(Action<IServiceCollection> services);

        /// <summary>
        /// Builds the client factory that creates the platform clients. 
        /// </summary>
        ClientFactory Build();
    }
}

namespace TelroVo.OneClick.Connector.Model
{
    /// <summary>
    /// The enum <see cref="Environments"/> let you define the targeting environment.
    /// </summary>
    public enum Environments
    {
        /// <summary>
        /// Local developer
        /// </summary>
        Local,

        /// <summary>
        /// Test environment.
        /// </summary>
        Test,

        /// <summary>
        /// Staging environment
        /// </summary>
        Staging,

        /// <summary>
        /// Live (PRODUCTION) environment.
        /// </summary>
        Live
    }
}
