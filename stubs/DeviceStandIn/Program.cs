// Stands in for the tracker device: started by hand, it prints the port path to open and serves until Ctrl+C.
// Arguments: [--tcp <port>] [--data <directory with parameters.txt and info.txt>]
using System;
using System.Globalization;
using System.Threading;

namespace DeviceStandIn
{
    internal static class Program
    {
        private const string Host = "localhost";

        private static int Main(string[] args)
        {
            string data = null;
            int? port = null;
            for (var i = 0; i + 1 < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "--tcp":
                        port = int.Parse(args[i + 1], CultureInfo.InvariantCulture);
                        break;
                    case "--data":
                        data = args[i + 1];
                        break;
                    default:
                        Console.Error.WriteLine("Arguments: [--tcp <port>] [--data <directory>]");
                        return 1;
                }
            }

            using (var device = TrackerStandIn.Start(data))
            {
                Console.WriteLine($"Device stand-in serving on {device.PortName ?? "no pseudo-terminal here"}");
                if (port != null)
                {
                    Console.WriteLine($"and on {device.ListenTcp(Host, port.Value)}");
                }

                Console.WriteLine("Ctrl+C stops it.");
                var stop = new ManualResetEventSlim();
                Console.CancelKeyPress += (sender, e) =>
                {
                    e.Cancel = true;
                    stop.Set();
                };
                stop.Wait();
            }

            return 0;
        }
    }
}
