// Stand-in for the VDB authorisation API (Vollmachtsdatenbank of the tax-advisor chambers): starts VdbServer on
// 127.0.0.1 until a line is typed or stdin ends.
// Usage: mono Vdb.exe [--port 18733]
using System;

namespace Vdb
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            int port = 18733;
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] != "--port")
                {
                    Console.Error.WriteLine("Unknown argument " + args[i]);
                    return 1;
                }
                port = int.Parse(args[i + 1]);
            }
            using (var server = new VdbServer(port))
            {
                server.Start();
                Console.WriteLine($"VDB stand-in listening on {server.BaseUrl}");
                Console.ReadLine();
            }
            return 0;
        }
    }
}
