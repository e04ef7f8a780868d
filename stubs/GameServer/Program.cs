// Stands in for the game's server: the console program that runs it.
using System;
using System.IO;

namespace GameServer
{
    public static class Program
    {
        const string Usage = "usage: GameServer [--tcp PORT] [--http PORT] [--bundles DIR] [--data FILE]";

        public static int Main(string[] args)
        {
            int tcp = 7001, http = 7002;
            string bundles = "Bundles", data = Server.DefaultDataFile;
            for (int i = 0; i < args.Length; i++)
            {
                string value = i + 1 < args.Length ? args[i + 1] : null;
                switch (args[i])
                {
                    case "--tcp": tcp = int.Parse(value); i++; break;
                    case "--http": http = int.Parse(value); i++; break;
                    case "--bundles": bundles = value; i++; break;
                    case "--data": data = value; i++; break;
                    default:
                        Console.Error.WriteLine(Usage);
                        return 2;
                }
                if (value == null)
                {
                    Console.Error.WriteLine(Usage);
                    return 2;
                }
            }

            var server = new Server(data, bundles);
            server.Start(tcp, http);
            Console.WriteLine("GameServer listening on 127.0.0.1:{0}, assets on http://127.0.0.1:{1}/", server.TcpPort, server.HttpPort);
            if (!Directory.Exists(bundles))
            {
                Console.WriteLine("GameServer: no bundles folder at {0}", Path.GetFullPath(bundles));
            }

            // Runs until killed or until standard input closes.
            while (Console.In.ReadLine() != null)
            {
            }
            server.Stop();
            return 0;
        }
    }
}
