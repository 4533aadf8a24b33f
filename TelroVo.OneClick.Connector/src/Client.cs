/*
 * Keeps one signed-in portal session for a set of credentials. A member token is taken from the
 * token store or obtained through the OAuth2 provider, and it is refreshed when it is no longer
 * valid. Each token obtained, switched or refreshed here is given a client secret, fetched or
 * created over the portal REST API, and then written back to the token store under the user id.
 * _currentMemberToken starts null, so SignInAsync runs first, either directly or lazily from
 * BuildRestClientAsync and OpenPortalAsync. The token's access token becomes the bearer header of
 * every HttpClient built here, and OpenPortalAsync passes the secret to the browser authorize
 * endpoint.
 */
using IdentityModel.Client;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Cryptography;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using TelroVo.OneClick.Connector.Model;
using TelroVo.OneClick.Connector.Exceptions;
using TelroVo.OneClick.Connector.Services;
using TelroVo.OneClick.Connector.Services.Default;

namespace TelroVo.OneClick.Connector
{
    internal class Client : IClient
    {
        private readonly Configuration _configuration;

        private readonly ServiceCollection _services;

        private ILogger _logger;

        /// <summary>
        /// Null until SignInAsync or SwitchProfile assigns it; User, SignOutAsync and
        /// OpenPortalAsync read it without signing in first.
        /// </summary>
        private PortalMemberToken _currentMemberToken;

        /// <summary>
        /// SwitchProfile replaces this with a copy that keeps Url and UserId and carries the new
        /// profile id.
        /// </summary>
        private Credentials _credentials;
        
        public Client(Configuration configuration, ServiceCollection services, Credentials credentials)
        {
            _services = services;

            _configuration = configuration;

            _credentials = credentials;

            _logger = _services.LoggerFactory.CreateLogger<Client>();

            _logger.LogInformation($"Creating new Client for {credentials.Url}.{configuration.Domain}.");
        }

        /// <summary>
        /// Exposes the current token as a PortalUser, so this is null before the first sign-in.
        /// </summary>
        public PortalUser User => _currentMemberToken;

        /// <summary>
        /// A stored token is preferred over a new provider sign-in, and validity is checked only
        /// afterwards, so an invalid stored token is refreshed rather than thrown away. Returns
        /// whether the token is valid at the end.
        /// </summary>
        public async Task<bool> SignInAsync()
        {
            if (_currentMemberToken == null)
            {
                // May throw PortalException when the stored token belongs to another user, and may
                // switch the profile when the stored profile differs from the requested one.
                var tokenFromStore = await ReadTokenAsync(_credentials);

                if (tokenFromStore == null)
                {
                    tokenFromStore = await InternalSignInAsync();
                }

                _currentMemberToken = tokenFromStore;
            }

            // If the refresh fails with a PortalException, InternalRefreshAsync falls back to a
            // full sign-in.
            if (!_currentMemberToken.IsValid())
            {
                await InternalRefreshAsync();
            }

            return _currentMemberToken.IsValid();
        }

        /// <summary>
        /// Returns true after the provider call, and the local token stays in place.
        /// </summary>
        public async Task<bool> SignOutAsync()
        {
            var provider = BuildProvider(_configuration, _services);

            await provider.SignOutAsync(_currentMemberToken);

            return true;
        }

        public async Task<bool> SwitchProfile(Guid profileId)
        {
            var credentials = new Credentials
            {
                Url = _credentials.Url,
                UserId = _credentials.UserId,
                ProfileId = profileId
            };

            // _credentials is replaced only after this call succeeds, so an exception keeps the
            // old profile id and the old token.
            _currentMemberToken = await InternalSwitchProfile(_currentMemberToken, credentials);

            _credentials = credentials;

            return _currentMemberToken.IsValid();
        }

        /// <summary>
        /// Signs in when there is no token or it is invalid. The caller owns the returned
        /// HttpClient, which carries the access token as its bearer.
        /// </summary>
        public async Task<HttpClient> BuildRestClientAsync()
        {
            if (_currentMemberToken == null || !_currentMemberToken.IsValid())
            {
                await SignInAsync();
            }
            return BuildHttpClient(_currentMemberToken, _configuration);
        }

        public async Task OpenPortalAsync(string path = "")
        {
            if (_currentMemberToken == null || !_currentMemberToken.IsValid())
            {
                await SignInAsync();
            }

            // The 16 random bytes become a 32-character uppercase hex nonce: BitConverter gives
            // "0A-1B-…", and the dashes are removed.
            var id = new byte[16];

            using (var rng = RandomNumberGenerator.Create())
            {
                rng.GetBytes(id);
            }

            var url = _configuration.SsoUrl();

            // The requested path travels through the authorize round trip as Base64 of its ASCII
            // bytes; the default "" gives an empty state.
            var state = Convert.ToBase64String(System.Text.Encoding.ASCII.GetBytes(path));

            var nonce = BitConverter.ToString(id).Replace("-", "");

            // For identity logins, the profile id is sent Base64-encoded as pr; member logins send
            // an empty string.
            var isIdentityLogin = _currentMemberToken.IsIdentityLogin() ? Convert.ToBase64String(System.Text.Encoding.ASCII.GetBytes(_currentMemberToken.ProfileId.Value.ToString())) : "";

            // The hint is a JSON object, URL-encoded, holding the client secret prefixed with
            // "Secret:" as un and the client name as pw.
            var loginHint = WebUtility.UrlEncode(JsonConvert.SerializeObject(new Dictionary<string, string> { { "un", $"Secret:{_currentMemberToken.ClientSecret.Value}" }, { "pw", _configuration.ClientName }, { "pr", isIdentityLogin } }));

            // The redirect URI uses the credentials' Url as a subdomain of the configured domain.
            ProcessHelper.OpenBrowser($"{url}?client_id=implicitportal&redirect_uri=https://{_credentials.Url}.{_configuration.Domain}/html/&response_type=id_token token&scope=openid oneclick&state={state}&nonce={nonce}&login_hint={loginHint}");
        }

        /// <summary>
        /// A full sign-in gets its client secret before it is stored, so the stored token and the
        /// returned token are the same object.
        /// </summary>
        private async Task<PortalMemberToken> InternalSignInAsync()
        {
            var tokenFromPortal = await BuildProvider(_configuration, _services).SignInAsync(_credentials);

            tokenFromPortal.ClientSecret = await GetClientSecretAsync(tokenFromPortal, _configuration);

            await _services.TokenStore.StoreAsync(_credentials.UserId, tokenFromPortal);

            return tokenFromPortal;
        }

        /// <summary>
        /// Refreshes _currentMemberToken in place. A PortalException from the refresh, the secret
        /// lookup or the store deletes the stored token and replaces the current token with a new
        /// sign-in. Other exceptions propagate.
        /// </summary>
        private async Task InternalRefreshAsync()
        {
            var provider = BuildProvider(_configuration, _services);

            try
            {
                await provider.RefreshTokenAsync(_currentMemberToken);

                _currentMemberToken.ClientSecret = await GetClientSecretAsync(_currentMemberToken, _configuration);

                await _services.TokenStore.StoreAsync(_credentials.UserId, _currentMemberToken);
            }
            catch (PortalException e)
            {
                _logger.LogInformation($"Error fetching Token from RefreshToken ({e.Message}).");

                await _services.TokenStore.DeleteAsync(_credentials.UserId);

                _currentMemberToken = await InternalSignInAsync();
            }
        }

        /// <summary>
        /// When no token is loaded yet, the stored token supplies the identity name that the
        /// provider needs. The result replaces the stored token.
        /// </summary>
        private async Task<PortalMemberToken> InternalSwitchProfile(PortalMemberToken memberToken, Credentials credentials)
        {
            if (memberToken == null)
            {
                memberToken = await _services.TokenStore.ReadAsync(credentials.UserId);
            }

            var tokenFromPortal = await BuildProvider(_configuration, _services).SwitchProfile(memberToken.IdentityName, credentials);

            tokenFromPortal.ClientSecret = await GetClientSecretAsync(tokenFromPortal, _configuration);

            await _services.TokenStore.StoreAsync(_credentials.UserId, tokenFromPortal);

            return tokenFromPortal;
        }

        /// <summary>
        /// Returns null when nothing is stored. A stored token whose Id differs from the
        /// credentials' UserId is rejected. When the credentials name a profile that differs from
        /// the stored one, the token is switched first. Credentials without a profile id accept
        /// whatever profile is stored.
        /// </summary>
        private async Task<PortalMemberToken> ReadTokenAsync(Credentials credentials)
        {
            var memberToken = await _services.TokenStore.ReadAsync(_credentials.UserId);

            if (memberToken != null)
            {
                if(memberToken.Id != credentials.UserId)
                {
                    throw new PortalException("UserId is not matching credentials id.");
                }
                if (credentials.ProfileId.HasValue)
                {
                    if (!credentials.ProfileId.Equals(memberToken.ProfileId))
                    {
                        memberToken = await InternalSwitchProfile(memberToken, _credentials);
                    }
                }
            }
            return memberToken;
        }

        /// <summary>
        /// The route uses useridentities or members depending on whether the token has a profile
        /// id. Any HttpRequestException from the GET, including a non-success status, leads to
        /// creating a new secret instead.
        /// </summary>
        private async Task<Secret> GetClientSecretAsync(PortalMemberToken memberToken, Configuration configuration)
        {
            using (var client = BuildHttpClient(memberToken, configuration))
            {
                var branch = memberToken.IsIdentityLogin() ? "useridentities" : "members";

                var route = $"oneclick/api/network/{branch}/{memberToken.Id}/alternatecredentials/{configuration.ClientName}";

                try
                {
                    if (memberToken.ClientSecret != null)
                    {
                        // An existing secret whose expiry year is above 9000 is replaced by a
                        // newly created one, without a GET.
                        if (memberToken.ClientSecret.ExpiresOn.Year > 9000)
                        {
                            return await CreateClientSecretAsync(memberToken, configuration);
                        }
                    }

                    var result = JsonConvert.DeserializeObject<string>(await client.GetStringAsync(route));

                    // The fetched secret takes the access token's expiry.
                    return new Secret { Value = result, ExpiresOn = memberToken.ExpiresOn };
                }
                catch (HttpRequestException)
                {
                    return await CreateClientSecretAsync(memberToken, configuration);
                }
            }
        }

        /// <summary>
        /// The secret value is the Base64 of a new GUID's text. PUT is tried first and POST is used
        /// only on a 404. The locally built Secret is returned whatever the responses were.
        /// </summary>
        private async Task<Secret> CreateClientSecretAsync(PortalMemberToken memberToken, Configuration configuration)
        {
            var branch = memberToken.IsIdentityLogin() ? "useridentities" : "members";

            var route = $"oneclick/api/network/{branch}/{memberToken.Id}/alternatecredentials/{configuration.ClientName}";

            using (var client = BuildHttpClient(memberToken, configuration))
            {
                var value = Convert.ToBase64String(System.Text.Encoding.ASCII.GetBytes((Guid.NewGuid()).ToString()));

                var data = new Secret { Value = value, ExpiresOn = memberToken.ExpiresOn };

                var content = JsonConvert.SerializeObject(data);

                var result = await client.PutAsync(route, new StringContent(content, System.Text.Encoding.ASCII, "application/json"));

                if (result.StatusCode == HttpStatusCode.NotFound)
                {
                    await client.PostAsync(route, new StringContent(content, System.Text.Encoding.ASCII, "application/json"));
                }

                return data;
            }
        }

        private IAuthorizeProvider BuildProvider(Configuration configuration, ServiceCollection services)
        {
            return new OAuth2AuthorizeProvider(configuration, services);
        }

        /// <summary>
        /// Each call creates a new HttpClient that the caller must dispose. BaseUrl ends in a
        /// slash, so a relative route such as "oneclick/api/…" resolves to
        /// ".../servicehosts/oneclick/api/…".
        /// </summary>
        private HttpClient BuildHttpClient(PortalMemberToken memberToken, Configuration configuration)
        {
            var client = new HttpClient
            {
                BaseAddress = new Uri($"{configuration.BaseUrl()}")
            };

            client.DefaultRequestHeaders.Accept.Clear();
            client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

            client.SetBearerToken(memberToken.AccessToken);

            return client;
        }
    }
}
