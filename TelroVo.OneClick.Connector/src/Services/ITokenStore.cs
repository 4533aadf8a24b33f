using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using TelroVo.OneClick.Connector.Model;

namespace TelroVo.OneClick.Connector.Services
{
    /// <summary>
    /// The <see cref="ITokenStore"/> let us manage the <see cref="PortalMemberToken"/> storage life time and access.
    /// </summary>
    public interface ITokenStore
    {
        /// <summary>
        /// Stores the <see cref="PortalMemberToken"/> as a token to communicate with the platform.
        /// </summary>
        /// <param name="memberId">The user id the token belongs to.</param>
        /// <param name="token">The portal member token created by the authentication process.</param>
        Task StoreAsync(Guid memberId, PortalMemberToken token);

        /// <summary>
        /// Deletes the <see cref="PortalMemberToken"/>.
        /// </summary>
        /// <param name="memberId">The user id the token belongs to.</param>
        Task DeleteAsync(Guid memberId);

        /// <summary>
        /// Returns all <see cref="PortalMemberToken"/>.
        /// </summary>
        Task<IEnumerable<PortalMemberToken>> AllAsync();

        /// <summary>
        /// Returns the <see cref="PortalMemberToken"/> for the user id.
        /// </summary>
        /// <param name="memberId">The user id the token belongs to.</param>
        Task<PortalMemberToken> ReadAsync(Guid memberId);

    }
}
