// Stand-in for the OneClick portal's sign-in service (the authority under services.{Domain}/servicehosts) and its
// alternate-credentials REST routes, which TelroVo.OneClick.Connector talks to; the portal itself is not rebuilt.
// An HTTPS listener for the host of the connector's Local environment signs the members of data/members.json in
// (password grant, refresh, the identityprofile grant), issues JWT access tokens signed with a key of this run that
// carry the member claims, ends sessions and keeps the members' client secrets in memory.
// stubs/Portal/setup.sh makes the host name and the certificate.
using System;
using System.Collections.Generic;
using System.IdentityModel.Tokens.Jwt;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Claims;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using Microsoft.IdentityModel.Tokens;
using Newtonsoft.Json;

namespace Portal
{
    public class PortalServer : IDisposable
    {
        /// <summary>The services host of the connector's Local environment (domain env-dev.example).</summary>
        public const string Prefix = "https://services.env-dev.example/servicehosts/";

        private const string Issuer = Prefix + "authority";

        private const string Audience = "oneclick";

        private const string ClaimBase = "http://claims.dorrinex.de/";

        private readonly HttpListener _listener;

        private readonly PortalData _data;

        private readonly int _lifetime;

        private readonly SymmetricSecurityKey _key = new SymmetricSecurityKey(NewBytes(32));

        private readonly object _lock = new object();

        private readonly HashSet<string> _sessions = new HashSet<string>();

        private readonly Dictionary<string, Session> _refreshTokens = new Dictionary<string, Session>();

        private readonly Dictionary<string, string> _secrets = new Dictionary<string, string>();

        public PortalServer(X509Certificate2 certificate, PortalData data, int lifetime)
        {
            _data = data;
            _lifetime = lifetime;
            _listener = Mono.Security.Interface.MonoTlsProviderFactory.CreateHttpListener(certificate, null, null);
            _listener.Prefixes.Add(Prefix);
        }

        /// <summary>
        /// The certificate from PORTAL_CERT or /etc/ssl/dorrinex-portal/portal.pfx, the members from data/members.json
        /// in the program folder.
        /// </summary>
        public static PortalServer Create(int lifetime)
        {
            var certificate = new X509Certificate2(Environment.GetEnvironmentVariable("PORTAL_CERT") ?? "/etc/ssl/dorrinex-portal/portal.pfx", "");
            return new PortalServer(certificate, PortalData.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "members.json")), lifetime);
        }

        public void Start()
        {
            _listener.Start();
            new Thread(() =>
            {
                while (true)
                {
                    HttpListenerContext context;
                    try
                    {
                        context = _listener.GetContext();
                    }
                    catch (Exception)
                    {
                        return;
                    }
                    ThreadPool.QueueUserWorkItem(_ => Handle(context));
                }
            }) { IsBackground = true }.Start();
        }

        public void Dispose()
        {
            _listener.Close();
        }

        private void Handle(HttpListenerContext context)
        {
            var request = context.Request;
            int status;
            object body;
            try
            {
                lock (_lock)
                {
                    status = Route(request, request.Url.AbsolutePath.Substring("/servicehosts/".Length), out body);
                }
            }
            catch (Exception e)
            {
                status = 500;
                body = e.Message;
            }
            Console.WriteLine($"{request.HttpMethod} {request.Url.AbsolutePath} -> {status}");
            var bytes = body == null ? new byte[0] : Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(body));
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/json";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        private int Route(HttpListenerRequest request, string path, out object body)
        {
            body = null;
            if (path == "authority/connect/token" && request.HttpMethod == "POST")
            {
                return Token(request, out body);
            }
            if (path == "authority/connect/endsession")
            {
                return EndSession(request.QueryString["id_token_hint"]);
            }
            // oneclick/api/network/{members|useridentities}/{id}/alternatecredentials/{client name}
            var route = path.Split('/');
            if (route.Length == 7 && path.StartsWith("oneclick/api/network/") && route[5] == "alternatecredentials")
            {
                return AlternateCredentials(request, route[3], route[4], route[6], out body);
            }
            return 404;
        }

        private int Token(HttpListenerRequest request, out object body)
        {
            var form = ReadForm(request);
            var client = Authenticate(request, form);
            var grant = Get(form, "grant_type");
            Session session = null;
            string error = "invalid_grant", description = null;
            if (client == null)
            {
                // A failed client check ends in the 400 answer below even when the client sent its
                // credentials in a Basic Authorization header. OAuth 2.0 asks for a 401 with a
                // WWW-Authenticate header in that case.
                error = "invalid_client";
            }
            else if (!client.Grants.Contains(grant))
            {
                error = "unauthorized_client";
            }
            else if (grant == "password")
            {
                session = SignIn(Get(form, "username"), Get(form, "password"), out description);
            }
            else if (grant == "refresh_token")
            {
                var refreshToken = Get(form, "refresh_token") ?? "";
                description = "invalid_refresh_token";
                if (_refreshTokens.TryGetValue(refreshToken, out session))
                {
                    _refreshTokens.Remove(refreshToken);
                }
            }
            else if (grant == "identityprofile")
            {
                session = SwitchProfile(form, out description);
            }
            Console.WriteLine($"token: grant {grant}, client {client?.ClientId}: {(session == null ? error + " " + description : "issued")}");
            if (session == null)
            {
                body = new Dictionary<string, string> { { "error", error }, { "error_description", description } };
                return 400;
            }
            // A refresh request that leaves out scope reaches Issue with a null scope, so its
            // answer carries no scope and no new refresh token. Under OAuth 2.0, an omitted scope
            // on refresh counts as the scope first granted.
            body = Issue(session, Get(form, "scope"));
            return 200;
        }

        /// <summary>The user name is "{Url}\{ClientNumber}\{[ProfileId@@]UserName}".</summary>
        private Session SignIn(string userName, string password, out string description)
        {
            description = "invalid_username_or_password";
            var parts = (userName ?? "").Split('\\');
            var user = parts[parts.Length - 1];
            Guid? profileId = null;
            var at = user.IndexOf("@@", StringComparison.Ordinal);
            if (at >= 0)
            {
                profileId = Guid.TryParse(user.Substring(0, at), out var id) ? id : Guid.Empty;
                parts[parts.Length - 1] = user.Substring(at + 2);
            }
            var identityName = string.Join("\\", parts);
            var member = _data.Members.FirstOrDefault(m => string.Equals(m.IdentityName, identityName, StringComparison.OrdinalIgnoreCase));
            if (member == null || member.Password != password)
            {
                return null;
            }
            return NewSession(member, profileId, out description);
        }

        /// <summary>The identityprofile grant: the member of the identity name and user id in the given profile.</summary>
        private Session SwitchProfile(Dictionary<string, string> form, out string description)
        {
            description = "unknown_identity";
            Guid.TryParse(Get(form, "userid"), out var userId);
            var member = _data.Members.FirstOrDefault(m => m.Id == userId && m.Url == Get(form, "url")
                && string.Equals(m.IdentityName, Get(form, "username"), StringComparison.OrdinalIgnoreCase));
            if (member == null)
            {
                return null;
            }
            var profile = Get(form, "profileid");
            return NewSession(member, string.IsNullOrEmpty(profile) ? (Guid?)null : Guid.TryParse(profile, out var id) ? id : Guid.Empty, out description);
        }

        private Session NewSession(Member member, Guid? profileId, out string description)
        {
            description = "unknown_profile";
            var profile = member.Profiles.FirstOrDefault(p => p.Id == profileId);
            if (profileId.HasValue && profile == null)
            {
                return null;
            }
            var session = new Session { Id = Guid.NewGuid().ToString("N"), Member = member, Profile = profile };
            _sessions.Add(session.Id);
            return session;
        }

        /// <summary>
        /// In a profile the member claims are those of the profile, and identityguid names the member signed in.
        /// </summary>
        private Dictionary<string, object> Issue(Session session, string scope)
        {
            var claims = new List<Claim>
            {
                new Claim(ClaimBase + "memberguid", (session.Profile?.Id ?? session.Member.Id).ToString()),
                new Claim(ClaimBase + "membername", session.Profile?.Name ?? session.Member.Name),
                new Claim(ClaimBase + "membertype", session.Profile?.Type ?? session.Member.Type),
                new Claim(ClaimBase + "identityname", session.Member.IdentityName),
                new Claim("sid", session.Id),
                new Claim("jti", Guid.NewGuid().ToString("N"))
            };
            if (session.Profile != null)
            {
                claims.Add(new Claim(ClaimBase + "identityguid", session.Member.Id.ToString()));
            }
            var now = DateTime.UtcNow;
            var token = new JwtSecurityToken(Issuer, Audience, claims, now, now.AddSeconds(_lifetime), new SigningCredentials(_key, SecurityAlgorithms.HmacSha256));
            var response = new Dictionary<string, object>
            {
                { "access_token", new JwtSecurityTokenHandler().WriteToken(token) },
                { "token_type", "Bearer" },
                { "expires_in", _lifetime },
                { "scope", scope }
            };
            if ((scope ?? "").Split(' ').Contains("offline_access"))
            {
                var refreshToken = Convert.ToBase64String(NewBytes(32));
                _refreshTokens[refreshToken] = session;
                response["refresh_token"] = refreshToken;
            }
            return response;
        }

        /// <summary>Ends the session of the token given as hint, with its refresh tokens.</summary>
        private int EndSession(string idTokenHint)
        {
            var token = Validate(idTokenHint, false);
            if (token == null)
            {
                return 400;
            }
            var session = ClaimOf(token, "sid");
            _sessions.Remove(session);
            foreach (var refreshToken in _refreshTokens.Where(r => r.Value.Id == session).Select(r => r.Key).ToList())
            {
                _refreshTokens.Remove(refreshToken);
            }
            return 200;
        }

        /// <summary>
        /// The secret of a member (members, signed in without profile) or of a user identity (useridentities, in a
        /// profile) for a client name: GET reads it, PUT changes it, POST makes it.
        /// </summary>
        private int AlternateCredentials(HttpListenerRequest request, string branch, string id, string clientName, out object body)
        {
            body = null;
            var header = request.Headers["Authorization"] ?? "";
            var token = header.StartsWith("Bearer ") ? Validate(header.Substring(7), true) : null;
            if (token == null)
            {
                return 401;
            }
            var identity = ClaimOf(token, ClaimBase + "identityguid");
            if (branch != (identity == null ? "members" : "useridentities") || !Guid.TryParse(id, out var guid) || guid.ToString() != (identity ?? ClaimOf(token, ClaimBase + "memberguid")))
            {
                return 403;
            }
            var key = $"{branch}/{guid}/{clientName}";
            var exists = _secrets.TryGetValue(key, out var secret);
            switch (request.HttpMethod)
            {
                case "GET":
                    body = secret;
                    return exists ? 200 : 404;
                case "PUT":
                    if (!exists)
                    {
                        return 404;
                    }
                    break;
                case "POST":
                    if (exists)
                    {
                        return 409;
                    }
                    break;
                default:
                    return 405;
            }
            using (var reader = new StreamReader(request.InputStream, request.ContentEncoding))
            {
                _secrets[key] = JsonConvert.DeserializeObject<Dictionary<string, object>>(reader.ReadToEnd())["Secret"]?.ToString();
            }
            return exists ? 200 : 201;
        }

        /// <summary>A token of this run for a session not ended; lifetime checked when asked.</summary>
        private JwtSecurityToken Validate(string token, bool lifetime)
        {
            try
            {
                var parameters = new TokenValidationParameters { ValidIssuer = Issuer, ValidAudience = Audience, IssuerSigningKey = _key, ValidateLifetime = lifetime, ClockSkew = TimeSpan.Zero };
                new JwtSecurityTokenHandler().ValidateToken(token, parameters, out var validated);
                var jwt = (JwtSecurityToken)validated;
                return _sessions.Contains(ClaimOf(jwt, "sid")) ? jwt : null;
            }
            catch (Exception e) when (e is SecurityTokenException || e is ArgumentException)
            {
                return null;
            }
        }

        private PortalClient Authenticate(HttpListenerRequest request, Dictionary<string, string> form)
        {
            string id = Get(form, "client_id"), secret = Get(form, "client_secret");
            var header = request.Headers["Authorization"];
            if (header != null && header.StartsWith("Basic "))
            {
                var pair = Encoding.UTF8.GetString(Convert.FromBase64String(header.Substring(6))).Split(new[] { ':' }, 2);
                id = Decode(pair[0]);
                secret = pair.Length > 1 ? Decode(pair[1]) : null;
            }
            return _data.Clients.FirstOrDefault(c => c.ClientId == id && c.ClientSecret == secret);
        }

        private static Dictionary<string, string> ReadForm(HttpListenerRequest request)
        {
            var form = new Dictionary<string, string>();
            using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
            {
                foreach (var pair in reader.ReadToEnd().Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    var parts = pair.Split(new[] { '=' }, 2);
                    form[Decode(parts[0])] = parts.Length > 1 ? Decode(parts[1]) : "";
                }
            }
            return form;
        }

        private static string Decode(string value) => Uri.UnescapeDataString(value.Replace('+', ' '));

        private static string Get(Dictionary<string, string> form, string key) => form.TryGetValue(key, out var value) ? value : null;

        private static string ClaimOf(JwtSecurityToken token, string type) => token.Claims.FirstOrDefault(c => c.Type == type)?.Value;

        private static byte[] NewBytes(int count)
        {
            var bytes = new byte[count];
            using (var rng = RandomNumberGenerator.Create())
            {
                rng.GetBytes(bytes);
            }
            return bytes;
        }

        private class Session
        {
            public string Id;

            public Member Member;

            public Profile Profile;
        }
    }
}
