// A plain stand-in for the game's login server: the command line entry.
// Usage: dotnet run --project stubs/LoginServer -- --port 8090 [--game-port 9250]
using System;
using System.Threading;

namespace LoginServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = 8090;
            int gamePort = 9250;
            for (int i = 0; i + 1 < args.Length; i++)
            {
                if (args[i] == "--port") port = int.Parse(args[++i]);
                else if (args[i] == "--game-port") gamePort = int.Parse(args[++i]);
            }
            var server = Server.Start(port, gamePort);
            Console.WriteLine("LoginServer listening on 127.0.0.1:" + server.Port);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
