using Newtonsoft.Json;
using System;

namespace TelroVo.OneClick.Connector.Model
{
    /// <summary>
    /// The <see cref="Secret"/> represents the authentication method type used to verify the authenticity of the client.
    /// </summary>
    public class Secret
    {
        /// <summary>
        /// The value of the authentication method.
        /// </summary>
        [JsonProperty(PropertyName = "Secret")]
        public string Value { get; set; }

        /// <summary>
        /// How long the client secret will be valid.
        /// </summary>
        public DateTime ExpiresOn { get; set; }
    }
}
