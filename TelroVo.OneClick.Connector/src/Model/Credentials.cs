using TelroVo.OneClick.Connector.Services;
using System;

namespace TelroVo.OneClick.Connector.Model
{
    /// <summary>
    /// The <see cref="Credentials"/> class represents the information needed to switch the user on the identity service.
    /// </summary>
    public class Credentials
    {
        public Credentials()
        {
            Url = "dorrinex";
        }


        /// <summary>
        /// The url that addresses the clients `dorrinex online` instance.
        /// </summary>
        /// <example>
        ///  Example values: [<code>dorrinex</code>,  <code>dorrinex100</code>,  <code>memberaol</code>]. For productive systems the product would always be the last argument (in this example: dorrinex).
        /// </example>
        public string Url { get; set; }

        /// <summary>
        /// The client specific user identity number as it is defined in the configuration of `dorrinex online`. Formerly known as UserID.
        /// </summary>
        public Guid UserId { get; set; }

        /// <summary>
        /// The profile identifier will be used determinate a custom profile strategy for the logged in user.
        /// In OneClick portal a user can have multiple profiles and uses one at a time.
        /// Requesting data in a profile context will use therefore the logged users profile data.
        /// </summary>
        /// <see cref="TelroVo.OneClick.Connector.IClient.SwitchProfile(Guid)"/>
        public Guid? ProfileId { get; set; }
    }
}
