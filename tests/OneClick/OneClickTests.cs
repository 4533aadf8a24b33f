/*
 * Runs the OneClick connector's sign-in, token refresh, REST call, profile switch and sign-out
 * against a portal server in this process. PortalFixture starts that server once for the test
 * class and tolerates the port already being in use. Each test builds clients through Factory: its
 * console login view reads scripted lines and writes prompts and errors to _output. All clients of
 * a test share one in-memory token store, so a later client can sign in from the stored token
 * without input.
 */
using System;
using System.IO;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Dorrinex.Examples.OneClick;
using Portal;
using TelroVo.OneClick.Connector;
using TelroVo.OneClick.Connector.Model;
using TelroVo.OneClick.Connector.Services.Default;
using Xunit;

/// <summary>The portal stand-in in this process, unless one runs already (started by hand).</summary>
public class PortalFixture : IDisposable
{
    private readonly PortalServer _server;

    public PortalFixture()
    {
        try
        {
            // Port 3600. If it is taken, the SocketException leaves _server null and the tests use
            // the server already listening there.
            _server = PortalServer.Create(3600);
            _server.Start();
        }
        catch (SocketException)
        {
            _server = null;
        }
    }

    public void Dispose() => _server?.Dispose();
}

/// <summary>The connector's jobs as the example calls them, against stubs/Portal (member jdoe of data/members.json).</summary>
public class OneClickTests : IClassFixture<PortalFixture>
{
    private static readonly Guid UserId = Guid.Parse("f202f89d-f836-489d-ad9e-a9c7c2495b72");

    private static readonly Guid ProfileId = Guid.Parse("c175147b-6909-420e-81bf-8fe4ed3e9e21");

    /// <summary>
    /// One complete login as the console view reads it, ending with the password geheim for jdoe.
    /// </summary>
    private const string Login = "1234\njdoe\ngeheim\n";

    /// <summary>
    /// Shared by every client a test builds, so a second client finds the token the first one
    /// stored.
    /// </summary>
    private readonly TransientTokenStore _tokenStore = new TransientTokenStore();

    /// <summary>
    /// Collects the login view's prompts and error messages for the assertions.
    /// </summary>
    private readonly StringWriter _output = new StringWriter();

    /// <summary>A factory for the Local environment whose login view reads the given input; empty input cancels.</summary>
    private ClientFactory Factory(string input) => ClientFactory.Prepare(Environments.Local)
        .Set(s => { s.Add(new ConsoleLoginView("dorrinex", new StringReader(input), _output)); s.Add(_tokenStore); })
        .Build();

    [Fact]
    public async Task AnmeldungMeldetFalschesPasswortUndGelingtMitDemRichtigen()
    {
        // The first attempt uses a wrong password. The view reports the portal's error and reads
        // the next three lines, so sign-in still succeeds.
        var client = Factory("1234\njdoe\nfalsch\n" + Login).CreateClient(new Credentials { UserId = UserId });

        Assert.True(await client.SignInAsync());
        Assert.Contains("Request error for jdoe with info: invalid_grant:invalid_username_or_password.", _output.ToString());
        Assert.Equal(UserId, client.User.Id);
        Assert.Equal("Jana Doe", client.User.Name);
        // No profile is set until SwitchProfile is called.
        Assert.Null(client.User.ProfileId);
    }

    [Fact]
    public async Task AbgelaufenerGespeicherterTokenWirdErneuert()
    {
        await Factory(Login).CreateClient(new Credentials { UserId = UserId }).SignInAsync();
        var stored = await _tokenStore.ReadAsync(UserId);
        var accessToken = stored.AccessToken;
        // An expired token plus empty input forces a refresh rather than a new login, and the
        // refresh yields a different access token.
        stored.ExpiresOn = DateTime.UtcNow.AddMinutes(-1);

        Assert.True(await Factory("").CreateClient(new Credentials { UserId = UserId }).SignInAsync());
        Assert.NotEqual(accessToken, (await _tokenStore.ReadAsync(UserId)).AccessToken);
    }

    [Fact]
    public async Task RestClientRuftDasGeheimnisDesMitgliedsAb()
    {
        var client = Factory(Login).CreateClient(new Credentials { UserId = UserId });

        using (var http = await client.BuildRestClientAsync())
        {
            var secret = await http.GetStringAsync($"oneclick/api/network/members/{UserId}/alternatecredentials/OnPremise");
            // The portal returns the member's client secret as a JSON string, hence the quotes.
            Assert.Equal($"\"{(await _tokenStore.ReadAsync(UserId)).ClientSecret.Value}\"", secret);
        }
    }

    [Fact]
    public async Task ProfilwechselGiltAuchFuerDenGespeichertenToken()
    {
        var client = Factory(Login).CreateClient(new Credentials { UserId = UserId });
        await client.SignInAsync();

        Assert.True(await client.SwitchProfile(ProfileId));
        Assert.Equal("Steuerbüro Doe", client.User.Name);
        // With empty input this sign-in can only use the stored token, which must now carry the
        // switched profile.
        var again = Factory("").CreateClient(new Credentials { UserId = UserId, ProfileId = ProfileId });
        Assert.True(await again.SignInAsync());
        Assert.Equal(UserId, again.User.Id);
        Assert.Equal(ProfileId, again.User.ProfileId);
    }

    [Fact]
    public async Task AbmeldenBeendetDieSitzungUndVerlangtNeueAnmeldung()
    {
        var client = Factory(Login).CreateClient(new Credentials { UserId = UserId });
        await client.SignInAsync();

        Assert.True(await client.SignOutAsync());
        (await _tokenStore.ReadAsync(UserId)).ExpiresOn = DateTime.UtcNow.AddMinutes(-1);
        // After sign-out and expiry the new client must log in again. Two Password: prompts in the
        // output show that both logins asked.
        Assert.True(await Factory(Login).CreateClient(new Credentials { UserId = UserId }).SignInAsync());
        Assert.Equal(2, Regex.Matches(_output.ToString(), "Password: ").Count);
    }
}
