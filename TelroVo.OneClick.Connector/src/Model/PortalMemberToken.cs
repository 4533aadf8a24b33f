using System;

namespace TelroVo.OneClick.Connector.Model
{
    /// <summary>
    /// The <see cref="PortalMemberToken"/> data structure stores all information needed for a portal member
    /// to access the OneClick platform.
    /// </summary>
   
    public class PortalMemberToken : PortalUser
    {
        /// <summary>
        /// When was the token initially requested.
        /// </summary>
        public DateTime CreatedOn { get; set; }

        /// <summary>
        /// The valid time. The token is invalid after the expiration time.
        /// </summary>
        public DateTime ExpiresOn { get; set; }

        /// <summary>
        /// The identity token represents the authentication of the user without the connection to any client.
        /// </summary>
        public string IdentityToken { get; set; }

        /// <summary>
        /// The access token give permission to resources in any client connection.
        /// This is the required token when accessing HTTP resources (web resources). 
        /// </summary>
        public string AccessToken { get; set; }

        /// <summary>
        /// If the access token expire there is a mechanism to renew it. 
        /// </summary>
        public string RefreshToken { get; set; }

        /// <summary>
        /// The client secret to sign in to the identity service.
        /// </summary>
        public Secret ClientSecret { get; set; }

        /// <summary>
        /// Check if the token is still valid.
        /// </summary>
        public bool IsValid()
        {
            // Needs a non-empty access token and a UTC ExpiresOn still in the future. A token
            // exactly at ExpiresOn counts as invalid, and there is no margin before expiry.
            return !string.IsNullOrEmpty(AccessToken) && DateTime.UtcNow < ExpiresOn;
        }
    }
}
