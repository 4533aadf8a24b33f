using System;
using System.Net.Http;
using System.Threading.Tasks;
using TelroVo.OneClick.Connector.Model;

namespace TelroVo.OneClick.Connector
{
    /// <summary>
    /// The client interface provides functionality to communicate with the OneClick platform.
    /// </summary>
   
    public interface IClient
    {
        /// <summary>
        /// Information about the user that is requested from the web resource.
        /// This Information is only available after a successful login to the platform.
        /// </summary>
        PortalUser User { get; }

        /// <summary>
        /// Sign in the client on the platform.
        /// </summary>
        /// <returns>If sign in is successful or not. </returns>
        Task<Boolean> SignInAsync();

        /// <summary>
        /// Sign out the client from the platform.
        /// </summary>
        /// <returns>If sign out is successful or not.</returns>
        Task<Boolean> SignOutAsync();

        /// <summary>
        /// Changes the data profile context from the current platform context.
        /// </summary>
        /// <param name="profileId">Desired data profile</param>
        /// <returns>If the switch was successful</returns>
        Task<bool> SwitchProfile(Guid profileId);

        /// <summary>
        /// Build a REST Client with appropriate header for authentication and authorization for the platform.
        /// </summary>
        /// <returns>The http client configured for platform communication.</returns>
        Task<HttpClient> BuildRestClientAsync();


        /// <summary>
        /// The method opens the user's default browser and navigates to the portal.
        /// </summary>
        /// <param name="path">Optional path details</param>
        /// <returns>The task and filling with data async.</returns>
        Task OpenPortalAsync(string path = "");
    }
}
