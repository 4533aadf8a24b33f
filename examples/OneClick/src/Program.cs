// Example of the caller's part of TelroVo.OneClick.Connector against the Local environment (stubs/Portal):
//   OneClick.exe <member id> <profile id> [seconds to wait before signing in again from the stored token]
// Signs in (typed login), calls a REST route, switches profile, signs in again from the stored token (refreshed
// once it has expired) and signs out.
using System;
using System.Threading.Tasks;
using TelroVo.OneClick.Connector;
using TelroVo.OneClick.Connector.Exceptions;
using TelroVo.OneClick.Connector.Model;
using TelroVo.OneClick.Connector.Services.Default;

namespace Dorrinex.Examples.OneClick
{
    public static class Program
    {
        /// <summary>
        /// With fewer than two arguments the usage line is printed and the exit code is 2. Bad
        /// GUIDs or a bad number are not caught. Only PortalException becomes exit code 1.
        /// GetAwaiter().GetResult() rethrows the task's exception itself rather than an
        /// AggregateException, so the catch matches.
        /// </summary>
        public static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.WriteLine("OneClick.exe <member id> <profile id> [seconds to wait before signing in again from the stored token]");
                return 2;
            }
            try
            {
                RunAsync(Guid.Parse(args[0]), Guid.Parse(args[1]), args.Length > 2 ? int.Parse(args[2]) : 0).GetAwaiter().GetResult();
                return 0;
            }
            catch (PortalException e)
            {
                Console.WriteLine($"Portal: {e.Message}");
                return 1;
            }
        }

        private static async Task RunAsync(Guid userId, Guid profileId, int wait)
        {
            // One token store is handed to the factory and read here as well. The second client
            // therefore signs in from the token that the first sign-in stored.
            var tokenStore = new TransientTokenStore();
            var factory = ClientFactory.Prepare(Environments.Local)
                .Set(s => { s.Add(new ConsoleLoginView("dorrinex", Console.In, Console.Out)); s.Add(tokenStore); })
                .Build();

            // Only the user id is given, so the sign-in goes through ConsoleLoginView.
            var client = factory.CreateClient(new Credentials { UserId = userId });
            Console.WriteLine($"Signed in: {await client.SignInAsync()}");
            Show(client.User);

            // The route uses the id of the signed-in user, so it is built after SignInAsync.
            var route = $"oneclick/api/network/members/{client.User.Id}/alternatecredentials/{Configuration.ForDeveloper().ClientName}";
            using (var http = await client.BuildRestClientAsync())
            {
                Console.WriteLine($"GET {route}: {await http.GetStringAsync(route)}");
            }

            Console.WriteLine($"Profile switched: {await client.SwitchProfile(profileId)}");
            Show(client.User);

            // The stored expiry is printed before the wait and read again after the second
            // sign-in, so the two times show whether the token was renewed.
            var stored = await tokenStore.ReadAsync(userId);
            Console.WriteLine($"Stored token valid until {stored.ExpiresOn:u}");
            await Task.Delay(TimeSpan.FromSeconds(wait));
            // The second client gets the switched profile id along with the user id.
            var again = factory.CreateClient(new Credentials { UserId = userId, ProfileId = profileId });
            Console.WriteLine($"Signed in again from the stored token: {await again.SignInAsync()}, valid until {(await tokenStore.ReadAsync(userId)).ExpiresOn:u}");
            Show(again.User);

            Console.WriteLine($"Signed out: {await again.SignOutAsync()}");
        }

        private static void Show(PortalUser user)
        {
            // ProfileId may be null, and then "-" is printed.
            Console.WriteLine($"  {user.Name} ({user.Type}), id {user.Id}, profile {user.ProfileId?.ToString() ?? "-"}, identity {user.IdentityName}");
        }
    }
}
