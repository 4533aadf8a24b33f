using System.Threading.Tasks;
using TelroVo.OneClick.Connector.Model;

namespace TelroVo.OneClick.Connector.Services
{
    /// <summary>
    /// The default implementation throws PortalException on failure instead of returning null.
    /// RefreshTokenAsync updates the given token in place rather than returning a new one.
    /// </summary>
    internal interface IAuthorizeProvider
    {
        /// <summary>
        /// Starts a login process.
        /// </summary>
        Task<PortalMemberToken> SignInAsync(Credentials credentials);

        /// <summary>
        /// Changes the user profile context from the current platform context.
        /// </summary>
        Task<PortalMemberToken> SwitchProfile(string identityName, Credentials credentials);

        /// <summary>
        /// Performs the sign out with the corporate Identity Service.
        /// </summary>
        Task SignOutAsync(PortalMemberToken memberToken);

        /// <summary>
        /// Renews the platform security token.
        /// </summary>
        Task RefreshTokenAsync(PortalMemberToken memberToken);
    }
}
