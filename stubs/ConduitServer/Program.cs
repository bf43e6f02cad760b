// Stand-in for the maker's servers (course service, content generator, its CDN and the wrapper
// page). Start: mono ConduitServer.exe [port], 8787 by default, the port of the settings file.
using System;

namespace ConduitServer
{
    static class Program
    {
        static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8787;
            var server = new StandInServer(AppDomain.CurrentDomain.BaseDirectory);
            server.Start(port);
            Console.WriteLine($"Listening at {server.BaseUrl}; press Enter to stop.");
            if (Console.ReadLine() == null)
            {
                // No console to read from (started in the background): serve until killed.
                System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
            }
            server.Stop();
        }
    }
}
