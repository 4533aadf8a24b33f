namespace TelroVo.OneClick.Connector.Model
{
    /// <summary>
    /// The <see cref="LoginData"/> represents the information need to be request from the OneClick authentication service.
    /// </summary>
    public class LoginData
    {
        /// <summary>
        /// The url that addresses the clients `dorrinex online` instance.
        /// </summary>
        /// <example>
        ///  Example values: [<code>dorrinex</code>, <code>dorrinex100</code>, <code>memberaol</code>]. For productive systems the product would always be the last argument (in this example: dorrinex).
        /// </example>
        public string Url { get; set; }

        /// <summary>
        /// The specific client identifier. Formerly known as CustomerNumber. 
        /// </summary>
        public string ClientNumber { get; set; }

        /// <summary>
        /// The user name that should be used for authentication.
        /// </summary>
        public string UserName { get; set; }

        /// <summary>
        /// A password corresponding to the UserName.
        /// </summary>
        public string Password { get; set; }
    }
}
