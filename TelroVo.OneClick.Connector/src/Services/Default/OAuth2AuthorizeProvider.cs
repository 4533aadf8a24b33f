/*
 * Performs the OAuth2 token exchanges against the portal's identity service using the
 * IdentityModel request helpers. Sign-in shows a login view from the dialog service and hands it a
 * callback that requests a password token and checks the returned user id. The token from the
 * accepted attempt is returned. Profile switching, refresh and sign-out each send one HTTP request
 * built from the shared Configuration. Failures surface as PortalException, except inside the
 * login callback, where they become an error response for the view.
 */
using IdentityModel.Client;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Net.Http;
using System.Threading.Tasks;
using TelroVo.OneClick.Connector.Exceptions;
using TelroVo.OneClick.Connector.Model;

namespace TelroVo.OneClick.Connector.Services.Default
{
    internal class OAuth2AuthorizeProvider : IAuthorizeProvider
    {
        private Configuration _configuration;
        /// <summary>
        /// Supplies the dialog service and the logger factory; DialogService is read again on each
        /// sign-in, so replacing it in the collection takes effect on the next call.
        /// </summary>
        private ServiceCollection _services;
        private readonly ILogger _logger;

        public OAuth2AuthorizeProvider(Configuration configuration, ServiceCollection services)
        {
            _configuration = configuration;
            _services = services;
            _logger = services.LoggerFactory.CreateLogger<OAuth2AuthorizeProvider>();
        }

        public Task<PortalMemberToken> SignInAsync(Credentials credentials)
        {
            // Written by the login callback on every attempt; a failed attempt resets it to null,
            // so the token returned is the one from the latest callback run.
            PortalMemberToken token = null;
            using (var login = _services.DialogService.CreateLoginView())
            {
                _logger.LogInformation("Showing LoginDialog to fetch credentials from user.");
                // Show receives the callback, not the token; the captured token is returned only
                // when Show returns false is not the case, that is when it returns true; otherwise
                // the view is disposed and the cancellation exception is thrown.
                if (login.Show(async (loginData) => { var result = await ValidateAsync(loginData, credentials); token = result.Item2; return result.Item1; }))
                    return Task.FromResult(token);
            }
            _logger.LogInformation("Authorization process was cancelled.");
            throw new PortalException("Authorization process was cancelled.");
        }

        public async Task<PortalMemberToken> SwitchProfile(string identityName, Credentials credentials)
        {
            HttpClient http_client = new HttpClient();
            // Uses the custom "identityprofile" grant with its own client id and secret instead of
            // the configured ones.
            TokenRequest request = BuildProfileTokenRequest(_configuration, identityName, credentials);
            return (await http_client.RequestTokenAsync(request)).ToPortalMemberToken();
        }

        /// <summary>
        /// Updates the caller's token object in place and returns nothing; on an error response a
        /// PortalException with the server error is thrown before any field is changed.
        /// </summary>
        public async Task RefreshTokenAsync(PortalMemberToken memberToken)
        {
            HttpClient http_client = new HttpClient();
            RefreshTokenRequest request = BuildRefreshTokenRequest(_configuration, memberToken.RefreshToken);
            TokenResponse response = await http_client.RequestRefreshTokenAsync(request);
            if (response.IsError)
            {
                throw new PortalException(response.Error);
            }
            memberToken.CreatedOn = DateTime.UtcNow;
            memberToken.RefreshToken = response.RefreshToken;
            memberToken.AccessToken = response.AccessToken;
            // ExpiresIn is in seconds, so a response with 3600 sets expiry one hour after now,
            // which IsValid compares against UtcNow.
            memberToken.ExpiresOn = DateTime.UtcNow.AddSeconds(response.ExpiresIn);

        }
        public async Task SignOutAsync(PortalMemberToken memberToken)
        {
            HttpClient httpClient = new HttpClient();

            string body = JsonConvert.SerializeObject(new
            {
                client_id = _configuration.ClientId,
                client_secret = _configuration.ClientSecret,
                TokenTypeHint = "AccessToken",
                Token = memberToken.AccessToken
            });
            // The access token is escaped because it goes into a query string, and state is a
            // fresh Guid on each call, giving "endpoint?id_token_hint=abc&state=<new guid>".
            string requestUrl = string.Format(
                         "{0}?id_token_hint={1}&state={2}",
                         _configuration.EndSessionEndpoint(),
                         Uri.EscapeDataString(memberToken.AccessToken),
                         Guid.NewGuid());
            var signoutResult = await httpClient.GetAsync(requestUrl);
            // Any non-success status becomes a PortalException carrying the HTTP reason phrase.
            if (!signoutResult.IsSuccessStatusCode)
            {
                throw new PortalException(signoutResult.ReasonPhrase);
            }
        }

        /// <summary>
        /// Never throws: every failure, including the rejections raised inside the try, comes back
        /// as an AuthorizationResponse with Error set and a null token, which the login view
        /// receives through the callback.
        /// </summary>
        private async Task<Tuple<AuthorizationResponse, PortalMemberToken>> ValidateAsync(LoginData loginData, Credentials credentials)
        {
            try
            {
                // With a profile the user name is prefixed, so profile P and user "jdoe" give
                // "P@@jdoe", which becomes the last segment of the identity name.
                string identityToken = credentials.ProfileId.HasValue ? $"{credentials.ProfileId}@@{loginData.UserName}" : loginData.UserName;
                // Url "dorrinex", ClientNumber "1234", user "jdoe" gives "dorrinex\1234\jdoe". With
                // an empty ClientNumber, "dorrinex\\jdoe" is collapsed to "dorrinex\jdoe".
                string identityName = $"{loginData.Url}\\{loginData.ClientNumber}\\{(identityToken)}".Replace("\\\\", "\\");
                string password = loginData.Password;

                HttpClient http_client = new HttpClient();
                PasswordTokenRequest request = BuildPasswordTokenRequest(_configuration, identityName, password);
                _logger.LogInformation($"Request starting for {loginData.UserName}.");
                TokenResponse response = await http_client.RequestPasswordTokenAsync(request);
                // The server's error and description go into the exception message, which the
                // catch below passes to the view as the response Error.
                if (response.IsError)
                {
                    throw new PortalException($"Request error for {loginData.UserName} with info: {response.Error}:{response.ErrorDescription}.");
                }
                _logger.LogInformation($"Request starting UserInfo from Server for {loginData.UserName}.");
                var token = response.ToPortalMemberToken();
                // The authenticated identity must be the user named in Credentials.UserId, so a
                // valid password for another user is rejected.
                if (token.Id != credentials.UserId)
                {
                    throw new PortalException("UserId is not matching credentials id.");
                }
                return new Tuple<AuthorizationResponse, PortalMemberToken>(new AuthorizationResponse(), token);
            }
            catch (Exception ex)
            {
                return new Tuple<AuthorizationResponse, PortalMemberToken>(new AuthorizationResponse() { Error = ex.Message }, null);
            }
        }

        /// <summary>
        /// Scopes are joined with spaces, so "oneclick" and "offline_access" give "oneclick
        /// offline_access"; a null ProfileId is sent as an empty string.
        /// </summary>
        private TokenRequest BuildProfileTokenRequest(Configuration configuration, string identityName, Credentials credentials)
        {
            return new TokenRequest()
            {
                Address = string.Format("{0}", configuration.TokenEndpoint()),
                GrantType = "identityprofile",
                ClientId = "<profile-client-id>",
                ClientSecret = "<profile-client-secret>",
                Parameters = {
                    { "scope", String.Join(" ", configuration.Scopes) },
                    { "username", identityName },
                    { "profileid", credentials.ProfileId.ToString() },
                    { "userid", credentials.UserId.ToString() },
                    { "url", credentials.Url }
                }
            };
        }
        /// <summary>
        /// Builds the password request with the configured client credentials; userName here is the
        /// composed identity name, not the raw login name.
        /// </summary>
        private PasswordTokenRequest BuildPasswordTokenRequest(Configuration configuration, string userName, string password)
        {

            return new PasswordTokenRequest()
            {
                Address = string.Format("{0}", configuration.TokenEndpoint()),
                GrantType = "password",
                Scope = String.Join(" ", configuration.Scopes),
                ClientId = configuration.ClientId,
                ClientSecret = configuration.ClientSecret,
                UserName = userName,
                Password = password
            };
        }
        /// <summary>
        /// Sends the stored refresh token together with the configured client credentials and
        /// scopes.
        /// </summary>
        private RefreshTokenRequest BuildRefreshTokenRequest(Configuration configuration, string refreshToken)
        {

            return new RefreshTokenRequest()
            {
                Address = string.Format("{0}", configuration.TokenEndpoint()),
                GrantType = "password",
                Scope = String.Join(" ", configuration.Scopes),
                ClientId = configuration.ClientId,
                ClientSecret = configuration.ClientSecret,
                RefreshToken = refreshToken
            };
        }

        /// <summary>
        /// Describes an end-session call that carries the token as a parameter with an AccessToken
        /// type hint.
        /// </summary>
        private ProtocolRequest BuildEndSessionRequest(Configuration configuration, string token)
        {
            var request = new ProtocolRequest()
            {
                Address = string.Format("{0}", configuration.EndSessionEndpoint()),
                ClientId = configuration.ClientId,
                ClientSecret = configuration.ClientSecret,
                Parameters = { { "TokenTypeHint", "AccessToken" },
                    { "Token", token } }
            };
            return request;
        }
        /// <summary>
        /// Describes a user-info call authorized with the access token taken from a token response.
        /// </summary>
        private UserInfoRequest BuildUserInfoRequest(Configuration configuration, TokenResponse tokenResponse)
        {
            var request = new UserInfoRequest()
            {
                Address = string.Format("{0}", configuration.UserInfoEndpoint()),
                Token = tokenResponse.AccessToken
            };
            return request;
        }
    }
}
