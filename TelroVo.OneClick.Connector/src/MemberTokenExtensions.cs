/*
 * A token with a profile id counts as an identity login, which selects the useridentities API
 * branch and the pr login hint.
 */
using TelroVo.OneClick.Connector.Model;

namespace TelroVo.OneClick.Connector
{
    internal static class MemberTokenExtensions
    {
        public static bool IsIdentityLogin(this PortalMemberToken source)
        {
            return source.ProfileId.HasValue;
        }
    }
}
