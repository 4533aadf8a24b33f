/*
 * Claim type URIs that TokenResponseExtensions looks up in tokens and user info when it builds
 * member tokens.
 */
namespace TelroVo.OneClick.Connector
{
    internal class CommonClaims
    {
        public const string MemberGuid = "http://claims.dorrinex.de/memberguid";
        /// <summary>
        /// When this claim is present, the token is treated as an identity login.
        /// </summary>
        public const string IdentityGuid = "http://claims.dorrinex.de/identityguid";
        public const string OrganizationGuid = "http://claims.dorrinex.de/organizationguid";
        public const string MemberType = "http://claims.dorrinex.de/membertype";
        public const string MemberName = "http://claims.dorrinex.de/membername";
        public const string IdentityName = "http://claims.dorrinex.de/identityname";
    }
}
