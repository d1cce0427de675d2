// Stand-ins for the outside systems of the WCS, on loopback: the PLC behind the OPC server (PlcHost),
// the WMS web service (WmsHost) and the robot system (RobotHost). Not part of the product.
using System;
using System.Configuration;
using System.Threading;

namespace Hosts
{
    internal static class Program
    {
        private static void Main(string[] args)
        {
            PlcHost.Start(int.Parse(ConfigurationManager.AppSettings["PlcPort"]));
            WmsHost.Start(ConfigurationManager.AppSettings["WmsPrefix"]);
            RobotHost.Start(ConfigurationManager.AppSettings["RobotPrefix"], ConfigurationManager.AppSettings["WcsCallbackUrl"]);
            Console.WriteLine("Hosts running; Ctrl+C ends them.");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
