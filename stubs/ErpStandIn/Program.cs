// Stand-ins for the ERP web page and the ERP server, to drive the extension by hand:
//   ErpStandIn.exe server <port> <data folder>
//   ErpStandIn.exe page <socket address> <message file> [seconds to wait for replies, 5]
using System;
using System.IO;
using System.Threading;

namespace ErpStandIn
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length >= 3 && args[0] == "server")
            {
                using (var server = new ErpServer(int.Parse(args[1]), args[2]))
                {
                    server.Start();
                    Console.WriteLine("Listening on 127.0.0.1:" + args[1] + "; Ctrl+C stops.");
                    Thread.Sleep(Timeout.Infinite);
                }
                return 0;
            }
            if (args.Length >= 3 && args[0] == "page")
            {
                ErpPage.Send(args[1], File.ReadAllText(args[2]), args.Length > 3 ? int.Parse(args[3]) : 5, reply => Console.WriteLine("reply: " + reply));
                Console.WriteLine("closed");
                return 0;
            }
            Console.Error.WriteLine("usage: ErpStandIn server <port> <data folder> | page <socket address> <message file> [seconds]");
            return 2;
        }
    }
}
