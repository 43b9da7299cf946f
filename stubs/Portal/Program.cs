// Stand-in for the health-insurance portal that the record cleaner works on (stubs/Portal): its start.
using System;
using System.Threading;

namespace Portal
{
    public static class Program
    {
        /// <summary>
        /// Portal.exe PORT RECORDS_FILE: serves until it is stopped.
        /// </summary>
        public static int Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.Error.WriteLine("usage: Portal.exe PORT RECORDS_FILE");
                return 1;
            }
            using (var server = new PortalServer(int.Parse(args[0]), args[1]))
            {
                server.Start();
                Console.WriteLine("Portal on http://127.0.0.1:" + args[0] + "/ with " + server.RecordIds.Count + " records");
                Thread.Sleep(Timeout.Infinite);
            }
            return 0;
        }
    }
}
