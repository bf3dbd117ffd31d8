// Stands in for the game's web service (ranking and score registration): the command
// `dotnet run --project stubs/ScoreServer -- PORT` serves Service1.asmx on 127.0.0.1:PORT until
// stopped (Ctrl+C).
using System;
using System.Threading;

namespace GameService
{
    static class Program
    {
        static int Main(string[] args)
        {
            int port;
            if (args.Length != 1 || !int.TryParse(args[0], out port) || port < 1 || port > 65535)
            {
                Console.Error.WriteLine("usage: dotnet run --project stubs/ScoreServer -- PORT");
                return 2;
            }
            ManualResetEvent stop = new ManualResetEvent(false);
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
            using (ScoreServer.Start(port, Console.Out))
                stop.WaitOne();
            return 0;
        }
    }
}
