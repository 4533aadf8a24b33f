using TelroVo.OneClick.Connector.Services;
using System.Collections.Generic;

namespace TelroVo.OneClick.Connector.Model
{
    /// <summary>
    /// The <see cref="Configuration"/> class should contain the details for the connection
    /// to the corporate portal based on the OneClick platform.
    /// </summary>
    public class Configuration
    {

        /// <summary>
        /// ClientName defaults to "OnPremise". Scopes, ClientId and ClientSecret stay null here,
        /// and token requests join Scopes, so set them before use.
        /// </summary>
        public Configuration()
        {
            this.ClientName = "OnPremise";
        }

        /// <summary>
        /// Domain of the portal we want to connect to.
        /// Should be in the form <code>myDomain.YOU.IANA.TDL</code>
        /// </summary>
        public string Domain { get; set; }

        /// <summary>
        /// Name of the client description from the <see cref="IClientFactory"/>.  
        /// </summary>
        public string ClientName { get; set; }

        /// <summary>
        /// The client identifier as received from the corporate portal team.
        /// </summary>
        public string ClientId { get; set; }

        /// <summary>
        /// The client secret as received from the corporate portal team.
        /// </summary>
        public string ClientSecret { get; set; }
        /// <summary>
        /// The list of scopes the token is valid for as received from the corporate portal team.
        /// </summary>
        public List<string> Scopes { get; set; }


        /// <summary>
        /// All environment factories share client id, secret and scopes. Only Domain differs. The
        /// offline_access scope requests a refresh token.
        /// </summary>
        private static Configuration Default(string domain)
        {
            return new Configuration
            {
                Domain = domain,
                ClientId = "<client-id>",
                ClientSecret = "<client-secret>",
                Scopes = new List<string> { "oneclick", "offline_access" },

            };
        }

        /// <summary>
        /// Creates a preconfigure configuration for the Developer environment.
        /// </summary>
        public static Configuration ForDeveloper()
        {
            return Default("env-dev.example");
        }

        /// <summary>
        /// Creates a preconfigure configuration for the Test environment.
        /// </summary>
        public static Configuration ForTest()
        {
            return Default("env-qa.example");
        }

        /// <summary>
        /// Creates a preconfigure configuration for the staging environment.
        /// </summary>
        public static Configuration ForStaging()
        {
            return Default("env-stage.example");
        }

        /// <summary>
        /// Creates a preconfigure configuration for the Live environment.
        /// </summary>
        public static Configuration ForLive()
        {
            return Default("env-prod.example");
        }
    }
}
