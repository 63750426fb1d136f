// A plain stand-in for the game's login server: the command line entry.
// Usage: dotnet run --project stubs/LoginServer -- --port 8090 [--game-port 9250] [--ca-file PATH]
// The CA of its https certificates is written to the CA file (default: loginserver-ca.pem in the
// temp folder), for the client's SSL_CERT_FILE setting.
using System;
using System.IO;
using System.Threading;

namespace LoginServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = 8090;
            int gamePort = 9250;
            string caFile = Path.Combine(Path.GetTempPath(), "loginserver-ca.pem");
            for (int i = 0; i + 1 < args.Length; i++)
            {
                if (args[i] == "--port") port = int.Parse(args[++i]);
                else if (args[i] == "--game-port") gamePort = int.Parse(args[++i]);
                else if (args[i] == "--ca-file") caFile = args[++i];
            }
            var server = Server.Start(port, gamePort);
            File.WriteAllText(caFile, server.CaPem);
            Console.WriteLine("LoginServer listening on 127.0.0.1:" + server.Port + ", CA written to " + caFile);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
