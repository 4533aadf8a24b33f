/*
 * Converts three kinds of login result into PortalMemberToken, reading member data from claims.
 * Only the first overload handles identity logins: it reads claims from the decoded access token,
 * and when an identity guid is present it uses that as the token Id and the member guid as the
 * ProfileId. The other two overloads take the member guid from user-info or login claims and never
 * set ProfileId or IdentityName. Expiry is computed from the response lifetime at conversion time,
 * except for LoginResult, which copies its own times.
 */
using IdentityModel.Client;
using IdentityModel.OidcClient;
using System;
using System.Collections.Generic;
using System.IdentityModel.Tokens.Jwt;
using System.Linq;
using System.Security.Claims;
using TelroVo.OneClick.Connector.Model;

namespace TelroVo.OneClick.Connector
{
    internal static class TokenResponseExtensions
    {
        public static PortalMemberToken ToPortalMemberToken(this TokenResponse source)
        {
            var claims = source.ExtractClaims();

            var memberIdentityGuid = claims.FirstOrDefault(x => x.Type == CommonClaims.IdentityGuid)?.Value;

            var identityName = claims.FirstOrDefault(x => x.Type == CommonClaims.IdentityName)?.Value;

            // The member guid, name and type claims must be present, because .Value on a missing
            // claim throws NullReferenceException; the identity claims above may be absent.
            var memberGuid = claims.FirstOrDefault(x => x.Type == CommonClaims.MemberGuid).Value;

            var memberName = claims.FirstOrDefault(x => x.Type == CommonClaims.MemberName).Value;

            var memberType = claims.FirstOrDefault(x => x.Type == CommonClaims.MemberType).Value;

            return new PortalMemberToken
            {
                Id = String.IsNullOrEmpty(memberIdentityGuid) ? Guid.Parse(memberGuid) : Guid.Parse(memberIdentityGuid),
                ProfileId = String.IsNullOrEmpty(memberIdentityGuid) ? new Guid?() : Guid.Parse(memberGuid),
                Name = memberName,
                Type = memberType,
                IdentityName = identityName,
                AccessToken = source.AccessToken,
                RefreshToken = source.RefreshToken,
                IdentityToken = source.IdentityToken,

                CreatedOn = DateTime.UtcNow,
                ExpiresOn = DateTime.UtcNow.AddSeconds(source.ExpiresIn),
            };
        }

        /// <summary>
        /// Identity data comes from the user-info claims rather than the access token, and
        /// ProfileId stays null, so the result always counts as a member login.
        /// </summary>
        public static PortalMemberToken ToPortalMemberToken(this TokenResponse source, UserInfoResponse userInfo, Guid memberId)
        {
            var memberGuid = userInfo.Claims.FirstOrDefault(x => x.Type == CommonClaims.MemberGuid).Value;

            var memberType = userInfo.Claims.FirstOrDefault(x => x.Type == CommonClaims.MemberType).Value;

            var memberName = userInfo.Claims.FirstOrDefault(x => x.Type == CommonClaims.MemberName).Value;

            return new PortalMemberToken
            {
                Id = Guid.Parse(memberGuid),
                Name = memberName,
                Type = memberType,
                AccessToken = source.AccessToken,
                RefreshToken = source.RefreshToken,
                IdentityToken = source.IdentityToken,

                CreatedOn = DateTime.UtcNow,
                ExpiresOn = DateTime.UtcNow.AddSeconds(source.ExpiresIn),
            };
        }

        /// <summary>
        /// Creation and expiry times come from the login result, not the clock, and the name comes
        /// from the principal's identity.
        /// </summary>
        public static PortalMemberToken ToPortalMemberToken(this LoginResult source, Guid memberId)
        {
            var memberGuid = source.User.Claims.FirstOrDefault(x => x.Type == CommonClaims.MemberGuid).Value;

            var memberType = source.User.Claims.FirstOrDefault(x => x.Type == CommonClaims.MemberType).Value;

            var memberName = source.User.Identity.Name;

            return new PortalMemberToken
            {
                Id = Guid.Parse(memberGuid),
                Name = memberName,
                Type = memberType,
                IdentityToken = source.IdentityToken,
                AccessToken = source.AccessToken,
                RefreshToken = source.RefreshToken,

                CreatedOn = source.AuthenticationTime,
                ExpiresOn = source.AccessTokenExpiration
            };
        }

        /// <summary>
        /// Reads the access token as a JWT without validating it, only to get at its claims.
        /// </summary>
        public static IEnumerable<Claim> ExtractClaims(this TokenResponse source)
        {
            var handler = new JwtSecurityTokenHandler();

            var token = handler.ReadToken(source.AccessToken) as JwtSecurityToken;

            return token.Claims;
        }
    }
}
