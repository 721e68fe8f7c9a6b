// Stand-in for the Torlano server. Usage: TorlanoServer [prefix] [version]
// (default prefix http://127.0.0.1:5080/, default version the one in torlano-data.json).
using System;
using System.IO;

namespace TorlanoServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var prefix = args.Length > 0 ? args[0] : "http://127.0.0.1:5080/";
            var server = new Server(Path.Combine(AppContext.BaseDirectory, "torlano-data.json"), args.Length > 1 ? args[1] : null);
            server.Start(prefix);
            Console.WriteLine($"Torlano stand-in listening on {prefix}, version {server.Data.Version}. Enter ends it.");
            Console.ReadLine();
            server.Stop();
        }
    }
}
