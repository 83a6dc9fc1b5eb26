// Starts the stand-in server by hand: StandInServer.exe <root folder> <port>. Runs until killed.
using System;
using System.Threading;

namespace Stubs.StandInServer
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.Error.WriteLine("usage: StandInServer.exe <root folder> <port>");
                return 2;
            }
            cStandInServer oServer = new cStandInServer(args[0], int.Parse(args[1]));
            oServer.Start();
            Console.WriteLine("Serving {0} on port {1}; posts go to {2}", args[0], args[1], oServer.PostedFolder);
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
