// Starts the portal stand-in (PortalServer) until the process is stopped:
//   Portal.exe [--lifetime <seconds an access token is valid, default 3600>]
using System;
using System.Threading;

namespace Portal
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var lifetime = args.Length > 1 && args[0] == "--lifetime" ? int.Parse(args[1]) : 3600;
            using (var server = PortalServer.Create(lifetime))
            {
                server.Start();
                Console.WriteLine($"Portal listening on {PortalServer.Prefix} (access tokens valid {lifetime} s)");
                Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}
