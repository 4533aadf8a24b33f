/*
 * Derives every service address from the configuration's domain alone. For a domain d, the
 * authority endpoints sit under services.d/servicehosts/authority/connect, and REST calls use
 * services.d/servicehosts/ as their base, so TokenEndpoint gives .../authority/connect/token.
 */
using TelroVo.OneClick.Connector.Model;

namespace TelroVo.OneClick.Connector
{
    internal static class ConfigurationExtensions
    {
        public static string ServiceUrl(this Configuration configuration)
        {
            return $"https://services.{configuration.Domain}/servicehosts/authority";
        }

        public static string TokenEndpoint(this Configuration configuration)
        {
            return $"{configuration.ServiceUrl()}/connect/token";
        }

        public static string UserInfoEndpoint(this Configuration configuration)
        {
            return $"{configuration.ServiceUrl()}/connect/userinfo";
        }

        public static string EndSessionEndpoint(this Configuration configuration)
        {
            return $"{configuration.ServiceUrl()}/connect/endsession";
        }

        /// <summary>
        /// The trailing slash matters: without it, relative routes would replace "servicehosts"
        /// instead of being appended after it.
        /// </summary>
        public static string BaseUrl(this Configuration configuration)
        {
            return $"https://services.{configuration.Domain}/servicehosts/";
        }

        public static string SsoUrl(this Configuration configuration)
        {
            return $"https://services.{configuration.Domain}/servicehosts/authority/connect/authorize";
        }
    }
}
