// Starts the small working replacement of the online rates service on 127.0.0.1.
//   RatesService <port> [rates data file] [--key KEY]... [--parent PID]
// It stops on a "stop" line on its input, on Ctrl+C or a TERM signal, or when the parent process ends.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace RatesService
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 1 || !int.TryParse(args[0], out int port))
            {
                Console.Error.WriteLine("usage: RatesService <port> [rates data file] [--key KEY]... [--parent PID]");
                return 2;
            }
            string dataFile = Path.Combine(AppContext.BaseDirectory, "rates.txt");
            List<string> keys = new List<string>();
            int parent = 0;
            for (int i = 1; i < args.Length; i++)
            {
                if (args[i] == "--key") keys.Add(args[++i]);
                else if (args[i] == "--parent") parent = int.Parse(args[++i]);
                else dataFile = args[i];
            }

            RatesServer server = new RatesServer(dataFile, keys);
            server.Start(port);
            Console.WriteLine("Rates service listening on http://127.0.0.1:" + port);

            ManualResetEventSlim stop = new ManualResetEventSlim();
            Console.CancelKeyPress += (_, e) => { e.Cancel = true; stop.Set(); };
            new Thread(() => { string line; while ((line = Console.ReadLine()) != null) { if (line.Trim() == "stop") stop.Set(); } }) { IsBackground = true }.Start();
            if (parent != 0)
            {
                new Thread(() => { try { Process.GetProcessById(parent).WaitForExit(); } catch (ArgumentException) { } stop.Set(); }) { IsBackground = true }.Start();
            }
            stop.Wait();
            server.Stop();
            return 0;
        }
    }
}
