// Stand-in for the ML document service (REST API of the document recognition and accounting prediction):
// starts CoraixxServer on 127.0.0.1 until a line is typed or stdin ends.
// Usage: mono Coraixx.exe [--port 18716] [--user mlqueue] [--password mlqueue-pw]
using System;

namespace Coraixx
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            int port = 18716;
            string user = "mlqueue", password = "mlqueue-pw";
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "--port": port = int.Parse(args[i + 1]); break;
                    case "--user": user = args[i + 1]; break;
                    case "--password": password = args[i + 1]; break;
                    default: Console.Error.WriteLine("Unknown argument " + args[i]); return 1;
                }
            }
            using (var server = new CoraixxServer(port, user, password))
            {
                server.Start();
                Console.WriteLine($"Coraixx stand-in listening on {server.BaseUrl}");
                Console.ReadLine();
            }
            return 0;
        }
    }
}
