// Stand-in for the game's server as a console program: serves on http://localhost:8090/ (or the port given) until Enter or Ctrl+C.
using System;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8090;
            Server server = Server.Start(port);
            Console.WriteLine("GameServer: listening on http://localhost:" + port + "/ (Enter or Ctrl+C stops)");

            ManualResetEventSlim done = new ManualResetEventSlim();
            Console.CancelKeyPress += (sender, e) => { e.Cancel = true; done.Set(); };
            new Thread(() => { if (Console.In.ReadLine() != null) done.Set(); }) { IsBackground = true }.Start();
            done.Wait();
            server.Stop();
        }
    }
}
